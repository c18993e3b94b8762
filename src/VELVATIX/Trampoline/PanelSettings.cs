/*
 * Holds the layout numbers for each PanelType: grid size, text sizes, margins and background
 * height. Initialize creates one instance per enum value from the field defaults below. A switch
 * then overrides only the fields that differ for each named type, so a type without a case keeps
 * the defaults. GetSettingsForType builds the map on first use and returns the shared instance for
 * a type, which PanelView reads to size text, place icons and stretch its background. Negative
 * vertical values move items down in local y.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VELVATIX.Trampoline
{
    /// <summary>
    /// Fields are public and mutable, and GetSettingsForType hands out the stored object rather
    /// than a copy, so editing it changes every later panel of that type.
    /// </summary>
    public class PanelSettings
    {
	// ** Universal settings
	public int rows = 1;
	public int columns = 4;
	public float headerTextSize =  0.07f;
	public bool useDescription = true;
	// ** Description settings
	public float descriptionTextSize = 0.16f;
	public float descriptionTextTopMargin =  -1.2f;
	/// <summary>
	/// Word-wrap width for the panel description; a description that wraps makes PanelView use
	/// iconTopMarginTwoDescriptionLines and grow the background.
	/// </summary>
	public int descriptionMaxCharactersPerLine = 65;
	// ** App icon grid settings
	public float iconTopMargin = -2.25f;
	/// <summary>
	/// Used instead of iconTopMargin when the description wraps, and the absolute gap between the
	/// two is added to the background height; with the defaults that is |−3.0 − (−2.25)| = 0.75.
	/// </summary>
	public float iconTopMarginTwoDescriptionLines = -3.0f;
	public float iconSize = 3.0f;
	public float iconNameTextSize = 0.14f;
	/// <summary>
	/// Vertical step between icon rows: row r sits at the top margin plus r times this value.
	/// </summary>
	public float iconRowOffset = -4.75f;
	// ** App icon in grid settings
	public int iconNameMaxCharactersPerLine = 12;
	public int iconDescriptionMaxCharactersPerLine = 14;
	// ** Big app icon settings
	public float iconNameTopMargin;
	/// <summary>
	/// The fields from here to backgroundHeight default to zero or false and are set only in the
	/// Large_ cases; useIconDescription picks a bold name with a description line over a plain
	/// name.
	/// </summary>
	public float iconNameXPosition;
	public bool useIconDescription;
	public float iconDescriptionTextSize;
	/// <summary>
	/// Used for a name with no line breaks; the TwoNameRows and ThreeNameRows values apply when the
	/// name holds one, or two or more, '\n' characters.
	/// </summary>
	public float iconDescriptionYPosition;
	public float iconDescriptionYPositionTwoNameRows;
	public float iconDescriptionYPositionThreeNameRows;
	public float backgroundHeight = 8.0f;

	/// <summary>
	/// Null until Initialize or the first GetSettingsForType call.
	/// </summary>
	private static Dictionary<PanelType, PanelSettings> settingsDictionary;

	/// <summary>
	/// Calling this again replaces the map with fresh instances, so objects handed out earlier are
	/// no longer the ones returned.
	/// </summary>
	public static void Initialize()
	{
	    settingsDictionary = new Dictionary<PanelType, PanelSettings>();
	    // Keys are the casts of 0 to N−1, N being the number of enum names, so lookups succeed
	    // only for types whose underlying value lies in that range.
	    int numberOfTypes = System.Enum.GetNames(typeof(PanelType)).Length;

	    for (int i = 0; i < numberOfTypes; ++i)
	    {
		PanelSettings newSettings = new PanelSettings();
		settingsDictionary.Add((PanelType)i, newSettings);
	    }

	    // Only fields of the stored objects change inside the loop, not the dictionary, so editing
	    // while enumerating is allowed.
	    foreach (KeyValuePair<PanelType, PanelSettings> setting in settingsDictionary)
	    {
		PanelSettings currentSetting = setting.Value;

		switch (setting.Key)
		{
		    // Example: when the description wraps, |−3.25 − (−2.4)| = 0.85 is added, so a height
		    // of 9.65 becomes 10.5.
		    case PanelType.ThreeColumn_OneRow:
			currentSetting.columns = 3;
			currentSetting.descriptionTextSize = 0.2f;
			currentSetting.descriptionMaxCharactersPerLine = 46;
			currentSetting.iconTopMargin = -2.4f;
			currentSetting.iconTopMarginTwoDescriptionLines = -3.25f;
			currentSetting.iconSize = 4.0f;
			currentSetting.iconNameTextSize = 0.18f;
			currentSetting.backgroundHeight = 9.65f;
			break;
		    case PanelType.ThreeColumn_TwoRows:
			currentSetting.columns = 3;
			currentSetting.rows = 2;
			currentSetting.descriptionTextSize = 0.2f;
			currentSetting.descriptionMaxCharactersPerLine = 46;
			currentSetting.iconTopMargin = -2.4f;
			currentSetting.iconTopMarginTwoDescriptionLines = -3.25f;
			currentSetting.iconSize = 4.0f;
			currentSetting.iconNameTextSize = 0.18f;
			currentSetting.iconRowOffset = -6.85f;
			currentSetting.backgroundHeight = 16.5f;
			break;
		    case PanelType.FiveColumn_OneRow:
			currentSetting.columns = 5;
			currentSetting.iconSize = 2.35f;
			currentSetting.iconNameTextSize = 0.115f;
			currentSetting.backgroundHeight = 7.0f;
			break;
		    case PanelType.FiveColumn_TwoRows:
			currentSetting.columns = 5;
			currentSetting.rows = 2;
			currentSetting.iconSize = 2.35f;
			currentSetting.iconNameTextSize = 0.115f;
			currentSetting.iconRowOffset = -4.25f;
			currentSetting.backgroundHeight = 11.3f;
			break;
		    case PanelType.SevenColumn_OneRow:
			currentSetting.columns = 7;
			currentSetting.headerTextSize = 0.05f;
			currentSetting.descriptionTextSize = 0.12f;
			currentSetting.descriptionTextTopMargin  = -1.0f;
			currentSetting.descriptionMaxCharactersPerLine = 85;
			currentSetting.iconSize = 1.75f;
			currentSetting.iconNameTextSize = 0.085f;
			currentSetting.iconTopMargin = -2.0f;
			currentSetting.iconTopMarginTwoDescriptionLines = -2.25f;
			currentSetting.backgroundHeight = 5.75f;
			break;
		    case PanelType.SevenColumn_TwoRows:
			currentSetting.columns = 7;
			currentSetting.rows = 2;
			currentSetting.headerTextSize = 0.05f;
			currentSetting.descriptionTextSize = 0.12f;
			currentSetting.descriptionTextTopMargin  = -1.0f;
			currentSetting.descriptionMaxCharactersPerLine = 85;
			currentSetting.iconSize = 1.75f;
			currentSetting.iconNameTextSize = 0.085f;
			currentSetting.iconTopMargin = -2.0f;
			currentSetting.iconTopMarginTwoDescriptionLines = -2.25f;
			currentSetting.iconRowOffset = -3.25f;
			currentSetting.backgroundHeight = 9.0f;
			break;
		    case PanelType.Large_TwoColumns_TwoRows:
			currentSetting.columns = 2;
			currentSetting.rows = 2;
			currentSetting.descriptionTextSize = 0.2f;
			currentSetting.descriptionMaxCharactersPerLine = 46;
			currentSetting.iconTopMargin = -2.4f;
			currentSetting.iconTopMarginTwoDescriptionLines = -3.25f;
			currentSetting.iconSize = 5.0f;
			currentSetting.iconRowOffset = -11.0f;
			currentSetting.iconNameTextSize = 0.2f;
			currentSetting.iconNameXPosition = -2.5f;
			currentSetting.useIconDescription = true;
			currentSetting.iconDescriptionTextSize = 0.18f;
			currentSetting.iconDescriptionYPosition = -1.05f;
			currentSetting.iconDescriptionYPositionTwoNameRows = -1.8f;
			currentSetting.iconDescriptionYPositionThreeNameRows = -2.55f;
			currentSetting.backgroundHeight = 24.65f;
			break;
		    case PanelType.Large_ThreeColumns_OneRow:
			currentSetting.columns = 3;
			currentSetting.iconSize = 3.5f;
			currentSetting.useIconDescription = true;
			currentSetting.iconNameXPosition = -1.75f;
			currentSetting.iconDescriptionTextSize = 0.13f;
			currentSetting.iconDescriptionYPosition = -0.85f;
			currentSetting.iconDescriptionYPositionTwoNameRows = -1.35f;
			currentSetting.iconDescriptionYPositionThreeNameRows = -1.85f;
			currentSetting.backgroundHeight = 10.5f;
			break;
		    case PanelType.Large_FourColumns_OneRow:
			currentSetting.columns = 4;
			currentSetting.backgroundHeight = 14.0f;
			currentSetting.iconRowOffset = -7.0f;
			currentSetting.useIconDescription = true;
			currentSetting.iconNameXPosition = -1.5f;
			currentSetting.iconDescriptionYPosition = -0.75f;
			currentSetting.iconDescriptionYPositionTwoNameRows = -1.3f;
			currentSetting.iconDescriptionYPositionThreeNameRows = -1.85f;
			currentSetting.iconDescriptionTextSize = 0.115f;
			currentSetting.backgroundHeight = 9.9f;
			break;
		    case PanelType.Large_FourColumns_TwoRows:
			currentSetting.columns = 4;
			currentSetting.rows = 2;
			currentSetting.backgroundHeight = 14.0f;
			currentSetting.iconRowOffset = -7.0f;
			currentSetting.useIconDescription = true;
			currentSetting.iconNameXPosition = -1.5f;
			currentSetting.iconDescriptionYPosition = -0.75f;
			currentSetting.iconDescriptionYPositionTwoNameRows = -1.3f;
			currentSetting.iconDescriptionYPositionThreeNameRows = -1.85f;
			currentSetting.iconDescriptionTextSize = 0.115f;
			currentSetting.backgroundHeight = 16.75f;
			break;
		    case PanelType.Large_FiveColumns_OneRow:
			currentSetting.columns = 5;
			currentSetting.headerTextSize = 0.05f;
			currentSetting.descriptionTextSize = 0.12f;
			currentSetting.descriptionMaxCharactersPerLine = 85;
			currentSetting.descriptionTextTopMargin = -1.0f;
			currentSetting.iconTopMargin = -2.0f;
			currentSetting.iconTopMarginTwoDescriptionLines = -2.25f;
			currentSetting.iconSize = 2.25f;
			currentSetting.iconRowOffset = -5.35f;
			currentSetting.useIconDescription = true;
			currentSetting.iconNameTextSize = 0.1f;
			currentSetting.iconNameXPosition = -1.125f;
			currentSetting.iconDescriptionYPosition = -0.6f;
			currentSetting.iconDescriptionYPositionTwoNameRows = -1.0f;
			currentSetting.iconDescriptionYPositionThreeNameRows = -1.4f;
			currentSetting.iconDescriptionTextSize = 0.09f;
			currentSetting.backgroundHeight = 8.0f;
			break;
		    case PanelType.Large_FiveColumns_TwoRows:
			currentSetting.columns = 5;
			currentSetting.rows = 2;
			currentSetting.headerTextSize = 0.05f;
			currentSetting.descriptionTextSize = 0.12f;
			currentSetting.descriptionMaxCharactersPerLine = 85;
			currentSetting.descriptionTextTopMargin = -1.0f;
			currentSetting.iconTopMargin = -2.0f;
			currentSetting.iconTopMarginTwoDescriptionLines = -2.25f;
			currentSetting.iconSize = 2.25f;
			currentSetting.iconRowOffset = -5.35f;
			currentSetting.useIconDescription = true;
			currentSetting.iconNameTextSize = 0.1f;
			currentSetting.iconNameXPosition = -1.125f;
			currentSetting.iconDescriptionYPosition = -0.6f;
			currentSetting.iconDescriptionYPositionTwoNameRows = -1.0f;
			currentSetting.iconDescriptionYPositionThreeNameRows = -1.4f;
			currentSetting.iconDescriptionTextSize = 0.09f;
			currentSetting.backgroundHeight = 13.25f;
			break;
		}
	    }
	}

	/// <summary>
	/// A value with no entry makes the indexer throw KeyNotFoundException.
	/// </summary>
	public static PanelSettings GetSettingsForType(PanelType theType)
	{
	    if (settingsDictionary == null)
	    {
		Initialize();
	    }

	    return settingsDictionary[theType];
	}

    }
}
