/*
 * Builds one panel of app icons from a MoreAppsViewBlock, using the PanelSettings in
 * panelSettings. Generate first runs GeneratePanel, which sets the header and description text,
 * works out the background height and decides whether page indicators are needed. It then runs
 * GenerateIcons, which reads those results and lays the icons out in pages 20 units apart inside
 * the carousel. Each icon gets a URLButton carrying its link and its block, page and app indices.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VELVATIX.Trampoline
{
    public class PanelView : MonoBehaviour
    {
	// ** Objects in Inspector
	public Transform nextPosition;
	public TextMesh headerTextMesh;
	public TextMesh descriptionTextMesh;
	public GameObject iconPrefab;
	public VerticalScroll verticalScroll;
	public HorizontalCarousel carousel;
	public GameObject backgroundObject;
	/// <summary>
	/// Must be assigned before Generate; it supplies rows, columns and all sizes.
	/// </summary>
	public PanelSettings panelSettings;
	public GameObject leftBlocker;
	public GameObject rightBlocker;
	// ** Local variables
	private bool useTwoLineDescription = false;
	private float backgroundHeight;
	public List<AppIconView> appIconViews = new List<AppIconView>();
	// ** General Settings
	private int numberOfColumns = 4;
	private int numberOfRows = 1;
	/// <summary>
	/// Cleared in GeneratePanel when every app fits on one page, and GenerateIcons then creates no
	/// indicators.
	/// </summary>
	private bool useIndicators = true;

	public void Generate(MoreAppsViewBlock theViewBlock)
	{
	    numberOfColumns = panelSettings.columns;
	    numberOfRows = panelSettings.rows;

	    // GeneratePanel must run first, because it sets useTwoLineDescription, backgroundHeight
	    // and useIndicators, which GenerateIcons reads.
	    GeneratePanel(theViewBlock);
	    GenerateIcons(theViewBlock);

	    this.headerTextMesh.color = theViewBlock.panelTitleColor;
	}

	private void GeneratePanel(MoreAppsViewBlock theViewBlock)
	{
	    // ** SETUP
	    //
	    // * Text
	    headerTextMesh.text = theViewBlock.headerText;
	    headerTextMesh.characterSize = panelSettings.headerTextSize;

	    // With no description the text object is destroyed and the two-line flag stays false, so
	    // the icons keep the normal top margin.
	    if (!panelSettings.useDescription || theViewBlock.descriptionText == null)
	    {
		Destroy(descriptionTextMesh.gameObject);
	    }
	    else
	    {
		// Wrap text
		string wrappedText = WrappedText(theViewBlock.descriptionText, panelSettings.descriptionMaxCharactersPerLine);

		// Check text for two lines
		for (int i = 0; i < wrappedText.Length; ++i)
		{
		    // Any line break counts, so three or more lines still add only one margin gap to the
		    // background.
		    if (wrappedText[i] == '\n')
		    {
			useTwoLineDescription = true;
		    }
		}

		descriptionTextMesh.text = wrappedText;
		descriptionTextMesh.characterSize = panelSettings.descriptionTextSize;

		Vector3 newLocalPosition = descriptionTextMesh.gameObject.transform.localPosition;
		newLocalPosition.y = panelSettings.descriptionTextTopMargin;
		descriptionTextMesh.gameObject.transform.localPosition = newLocalPosition;
	    }


	    // * Background
	    backgroundHeight = panelSettings.backgroundHeight;
	    if (useTwoLineDescription)
	    {
		float descriptionOffset = Mathf.Abs(panelSettings.iconTopMarginTwoDescriptionLines - panelSettings.iconTopMargin);
		backgroundHeight += descriptionOffset;
	    }
	    backgroundObject.transform.localScale = new Vector3(18.0f, 1.0f, backgroundHeight);
	    // nextPosition goes 0.5 below the background's bottom edge, and the carousel's
	    // bottomTouchDownPoint goes onto that edge.
	    nextPosition.localPosition = new Vector3(0.0f, -backgroundHeight - 0.5f, 0.0f);
	    carousel.bottomTouchDownPoint.localPosition = new Vector3(0.0f, -backgroundHeight, 0.0f);

	    // * Blockers
	    Vector3 newScale = leftBlocker.transform.localScale;
	    newScale.z = backgroundHeight;
	    leftBlocker.transform.localScale = newScale;

	    newScale = rightBlocker.transform.localScale;
	    newScale.z = backgroundHeight;
	    rightBlocker.transform.localScale = newScale;

	    // Check if we need to remove indicators
	    if (theViewBlock.appList.Count <= panelSettings.rows * panelSettings.columns)
	    {
		const float INDICATOR_OFFSET = 0.5f;
		Vector3 newBackgroundScale = backgroundObject.transform.localScale;
		newBackgroundScale.z -= INDICATOR_OFFSET;
		backgroundObject.transform.localScale = newBackgroundScale;

		Vector3 newPosition = nextPosition.localPosition;
		newPosition.y += INDICATOR_OFFSET;
		nextPosition.localPosition = newPosition;

		useIndicators = false;
	    }
	}

	/// <summary>
	/// Greedy wrap on spaces: a word starts a new line when its length plus the current line plus
	/// one space exceeds the limit. With limit 10, "hello big world" builds "hello" (5), then
	/// "hello big" (9), then 5 + 9 + 1 = 15 &gt; 10 gives "hello big\nworld". A word longer than
	/// the limit is never split.
	/// </summary>
	private string WrappedText(string theString, int theMaxCharactersPerLine)
	{
	    string wrappedString = string.Empty;

	    string[] words = theString.Split(' ');
	    int currentCharactersForLine = 0;
	    foreach (var word in words)
	    {
		// Check if exceed max per line
		// Otherwise check if the string is empty
		// if not add a space before word
		if (word.Length + currentCharactersForLine + 1 > theMaxCharactersPerLine)
		{
		    wrappedString += '\n' + word;
		    currentCharactersForLine = word.Length;
		}
		else if (wrappedString.Length == 0)
		{
		    wrappedString = word;
		    currentCharactersForLine = word.Length;
		}
		else
		{
		    wrappedString += ' ' + word;
		    currentCharactersForLine += word.Length + 1;
		}
	    }

	    return wrappedString;
	}

	private void GenerateIcons(MoreAppsViewBlock theViewBlock)
	{
	    // ** Setup
	    // Calculate Variables
	    int apps_per_panel = numberOfRows * numberOfColumns;
	    float panel_width = 20.0f;
	    float iconTopMargin = panelSettings.iconTopMargin;
	    if (useTwoLineDescription)
	    {
		iconTopMargin = panelSettings.iconTopMarginTwoDescriptionLines;
	    }
	    float iconBarWidth = 16.0f;
	    float icon_row_offset = panelSettings.iconRowOffset;

	    for (int app_index = 0; app_index < theViewBlock.appList.Count; ++app_index)
	    {
		// Calculate Variables
		int panel_index = app_index / apps_per_panel;
		int app_index_in_panel = app_index % apps_per_panel;
		int column = app_index_in_panel % numberOfColumns;
		int row = app_index_in_panel / numberOfColumns;
		float column_width = iconBarWidth / numberOfColumns;


		// Create Appview
		// -------------
		MoreAppsViewBlock.AppListItemInfo localAppInfo = theViewBlock.appList[app_index];
		GameObject newIcon = Instantiate(iconPrefab);
		AppIconView appIconView = newIcon.GetComponent<AppIconView>();
		this.appIconViews.Add(appIconView);
		localAppInfo.appIconView = appIconView;


		// ** ICON GRID SETUP
		//
		appIconView.nameXPosition = panelSettings.iconNameXPosition;
		// Check number of lines in name for positioning
		string currentName = theViewBlock.appList[app_index].name;
		int newLineCounter = 0;
		for (int i = 0; i < currentName.Length; ++i)
		{
		    // Names carry explicit line breaks, and their count picks the description height below
		    // the name.
		    if (currentName[i] == '\n')
		    {
			++newLineCounter;
		    }
		}
		if (newLineCounter >= 2)
		{
		    appIconView.descriptionYPosition = panelSettings.iconDescriptionYPositionThreeNameRows;
		}
		else if (newLineCounter == 1)
		{
		    appIconView.descriptionYPosition = panelSettings.iconDescriptionYPositionTwoNameRows;
		}
		else
		{
		    appIconView.descriptionYPosition = panelSettings.iconDescriptionYPosition;
		}



		// ** GENERAL SETUP
		appIconView.SetIconSize(panelSettings.iconSize);
		appIconView.SetNameTextSize(panelSettings.iconNameTextSize);
		appIconView.SetDescriptionTextSize(panelSettings.iconDescriptionTextSize);

		if (panelSettings.useIconDescription)
		{
		    appIconView.AddDescription();
		    appIconView.boldNameTextMesh.text = theViewBlock.appList[app_index].name;
		    appIconView.descriptionTextMesh.text = theViewBlock.appList[app_index].description;

		}
		else
		{
		    appIconView.RemoveDescription();
		    appIconView.nameTextMesh.text = theViewBlock.appList[app_index].name;
		}



		// * Button setup
		URLButton button = newIcon.GetComponent<Button>() as URLButton;
		button.horizontalCarousel = carousel;
		button.verticalScroll = verticalScroll;
		button.url = theViewBlock.appList[app_index].linkURL;
		button.analyticsType = URLButton.AnalyticsType.AppIcon;
		button.blockIndex = theViewBlock.index;
		button.panelIndex = panel_index;
		button.appIndex = app_index;
		button.appName = theViewBlock.appList[app_index].name;


		// * Position
		Vector3 newPosition = Vector3.zero;
		// Account for column
		newPosition.x = column * column_width - (iconBarWidth - column_width) / 2.0f;
		newPosition.y = iconTopMargin + (icon_row_offset * row);
		newPosition.z = -0.5f;
		// Account for panel
		newPosition.x += panel_index * panel_width;


		// Parented first so the local position below is measured in the carousel's space.
		newIcon.transform.parent = carousel.gameObject.transform;
		newIcon.transform.localPosition = newPosition;
	    }

	    // ** Carousel finishing up
	    carousel.numberOfPanels = theViewBlock.appList.Count / apps_per_panel;
	    if (theViewBlock.appList.Count % apps_per_panel > 0)
		++carousel.numberOfPanels;
	    carousel.panelDistance = panel_width;
	    carousel.indicatorParent.localPosition = new Vector3(0.0f, -backgroundHeight + 0.5f, -2.0f);
	    if (useIndicators)
		carousel.CreateIndicators();
	}
    }
}
