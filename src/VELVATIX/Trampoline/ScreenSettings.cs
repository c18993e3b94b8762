/*
 * Builds layout presets for each aspect ratio, one for phones and one for tablets, and exposes the
 * chosen one through the static currentSettings. Initialize must run first: it fills both
 * dictionaries with camera size, panel layouts, button size and top bar height for each ratio,
 * then copies the top bar height into both header heights. SetCurrentSettings then picks an entry
 * by screen type and ratio. Landscape and square ratios share one set of phone and tablet values
 * apart from camera size, and portrait ratios share another.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace VELVATIX.Trampoline
{
	public class ScreenSettings
	{	
		#region Properties
		/// <summary>
		/// Null until SetCurrentSettings finds a match; it refers to the stored dictionary entry,
		/// so changing its fields changes that preset.
		/// </summary>
		public static ScreenSettings currentSettings = null;
		#endregion
		
		
		#region Variables
		/// <summary>
		/// Keyed by aspect ratio; each Initialize call rebuilds both from scratch.
		/// </summary>
		private static Dictionary<AspectRatio,ScreenSettings> phoneSettingsDictionary;
		private static Dictionary<AspectRatio,ScreenSettings> tabletSettingsDictionary;
		
		//max height for text on the top bar at that AR
		//we don't want to set a default height because lots of panels need to line up with the top bar
		private const float phoneLandscapeTopBarHeight = 1.50f;
		/// <summary>
		/// Portrait bars are taller than landscape ones: 2.1 against 1.5 on phones, and 1.55
		/// against 1.25 on tablets.
		/// </summary>
		private const float phonePortraitTopBarHeight = 2.1f;
		private const float tabletLandscapeTopBarHeight = 1.25f;
		private const float tabletPortraitTopBarHeight = 1.55f;
		
		//max height for panels with either text or buttons used for navigation
		//eg more apps button, settings header, and more apps header
		//we don't want to set a default height because lots of panels need to line up with the top bar
		private const float moreAppsButtonSizeLandscapePhone = 5.75f;
		/// <summary>
		/// Button sizes follow the same split, with portrait values of 9 and 7 above landscape
		/// values of 5.75 and 5.
		/// </summary>
		private const float moreAppsButtonSizeLandscapeTablet = 5f;
		private const float moreAppsButtonSizePortraitPhone = 9f;
		private const float moreAppsButtonSizePortraitTablet = 7f;
		#endregion
		
		
		#region Member Fields
		/// <summary>
		/// These defaults survive only for a ratio that the switch in Initialize does not cover,
		/// and Initialize always overwrites the two header heights with topBarHeight.
		/// </summary>
		public float orthographicSize = 1f;
		
		/// <summary>
		/// The panel defaults match the landscape phone choices set in Initialize.
		/// </summary>
		public PanelType singleRowPanelType = PanelType.FourColumn_OneRow;
		public PanelType preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
		public PanelType largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
		
		public float moreAppsHeaderHeight = 1.25f;
		public float settingsHeaderHeight = 1.25f;
		
		public float moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
		public float topBarHeight = phoneLandscapeTopBarHeight;
		#endregion
		
		
		#region Public Methods
		/// <summary>
		/// Loops over indexes 0 to count−1 cast to AspectRatio, so it covers every member only if
		/// the enum's values run from 0 without gaps; each index gets a fresh phone instance and a
		/// fresh tablet instance.
		/// </summary>
		public static void Initialize()
		{
			phoneSettingsDictionary = new Dictionary<AspectRatio,ScreenSettings>();
			tabletSettingsDictionary = new Dictionary<AspectRatio,ScreenSettings>();
			
			int aspectRatioCount = Enum.GetNames(typeof(AspectRatio)).Length;
			for(int i = 0; i < aspectRatioCount; i++)
			{
				ScreenSettings phoneSettings = new ScreenSettings();
				ScreenSettings tabletSettings = new ScreenSettings();
				
				switch((AspectRatio)i)
				{
					// Orthographic size is half the visible height in world units, so wider
					// screens get smaller values: at 2:1 a size of 5.5 shows 11 units tall and
					// about 22 wide.
					case AspectRatio.Two_One:
						phoneSettings.orthographicSize = 5.5f;
						phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
						phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;
						
						// At the same ratio, tablets get a larger size, 6.5 against 5.5 here, and
						// use the seven-column panel layouts.
						tabletSettings.orthographicSize = 6.5f;
						tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
						tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
						
						break;
					// Same values as 2:1; at 16:9 a size of 5.5 shows 11 units tall and about 19.6
					// wide.
					case AspectRatio.Sixteen_Nine:
						phoneSettings.orthographicSize = 5.5f;
						phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
						phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;
						
						tabletSettings.orthographicSize = 6.5f;
						tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
						tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
						break;
					// From here the phone size rises for the narrower frame, 5.85 against 5.5,
					// while the panel, button and bar values stay at their landscape settings.
					case AspectRatio.Sixteen_Ten:
						phoneSettings.orthographicSize = 5.85f;
						phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
						phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;
						
						tabletSettings.orthographicSize = 6.75f;
						tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
						tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
						break;
					// At 3:2 a phone size of 6.25 shows 12.5 units tall and about 18.8 wide.
					case AspectRatio.Three_Two:
						phoneSettings.orthographicSize = 6.25f;
						phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
						phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;
						
						tabletSettings.orthographicSize = 6.75f;
						tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
						tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
						break;
					// 4:3 keeps the landscape panels on both devices, with sizes of 7 and 7.5.
					case AspectRatio.Four_Three:
						phoneSettings.orthographicSize = 7f;
						phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
						phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;
						
						tabletSettings.orthographicSize = 7.5f;
						tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
						tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
						break;
					// Square still uses the landscape panel, button and bar values, and phone and
					// tablet share a size of 9.5.
					case AspectRatio.Square:
						phoneSettings.orthographicSize = 9.5f;
						phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
						phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
						phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;
						
						tabletSettings.orthographicSize = 9.5f;
						tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
						tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
						break;
					// First portrait case: phones drop to three columns and tablets to five, the
					// portrait button and bar constants apply, and phone and tablet sizes are
					// equal from here on.
					case AspectRatio.Three_Four:
						phoneSettings.orthographicSize = 12.5f;
						phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
						phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
						phoneSettings.topBarHeight = phonePortraitTopBarHeight;
						
						tabletSettings.orthographicSize = 12.5f;
						tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
						tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
						break;
					// At 2:3 a size of 14 shows 28 units tall and about 18.7 wide, so the visible
					// width stays near the landscape widths as ratios narrow.
					case AspectRatio.Two_Three:
						phoneSettings.orthographicSize = 14f;
						phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
						phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
						phoneSettings.topBarHeight = phonePortraitTopBarHeight;
						
						tabletSettings.orthographicSize = 14f;
						tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
						tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
						break;
					// At 10:16 a size of 15 shows 30 units tall and 18.75 wide.
					case AspectRatio.Ten_Sixteen:
						phoneSettings.orthographicSize = 15f;
						phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
						phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
						phoneSettings.topBarHeight = phonePortraitTopBarHeight;
						
						tabletSettings.orthographicSize = 15f;
						tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
						tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
						break;
					// At 9:16 a size of 16.5 shows 33 units tall and about 18.6 wide.
					case AspectRatio.Nine_Sixteen:
						phoneSettings.orthographicSize = 16.5f;
						phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
						phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
						phoneSettings.topBarHeight = phonePortraitTopBarHeight;
						
						tabletSettings.orthographicSize = 16.5f;
						tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
						tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
						break;
					// Narrowest case: at 1:2 a size of 18.5 shows 37 units tall and 18.5 wide.
					case AspectRatio.One_Two:
						phoneSettings.orthographicSize = 18.5f;
						phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
						phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
						phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
						phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
						phoneSettings.topBarHeight = phonePortraitTopBarHeight;
						
						tabletSettings.orthographicSize = 18.5f;
						tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
						tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
						tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
						tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
						tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
						break;
				}
				
                // Headers are set after the switch, so they always match the bar of the chosen
                // preset, e.g. 2.1 for a portrait phone and 1.25 for a landscape tablet.
                phoneSettings.moreAppsHeaderHeight = phoneSettings.topBarHeight;
                tabletSettings.moreAppsHeaderHeight = tabletSettings.topBarHeight;

                phoneSettings.settingsHeaderHeight = phoneSettings.topBarHeight;
                tabletSettings.settingsHeaderHeight = tabletSettings.topBarHeight;
				
				//add to the dictionaries
				phoneSettingsDictionary.Add((AspectRatio)i, phoneSettings);
				// Add throws on a duplicate key, but each index is added once per call into newly
				// made dictionaries, so repeated Initialize calls do not collide.
				tabletSettingsDictionary.Add((AspectRatio)i, tabletSettings);
			}
		}
		
		/// <summary>
		/// Needs Initialize first, since the dictionaries start null. A ratio missing from them
		/// throws KeyNotFoundException, and a screen type other than Phone or Tablet leaves
		/// currentSettings as it was.
		/// </summary>
		public static void SetCurrentSettings(AspectRatio theApsectRatio, ScreenType theScreenType)
		{
			if(theScreenType == ScreenType.Phone)
			{
				currentSettings = phoneSettingsDictionary[theApsectRatio];
			}
			else if(theScreenType == ScreenType.Tablet)
			{
				currentSettings = tabletSettingsDictionary[theApsectRatio];
			}
		}
		#endregion

    }
}
