/*
 * Builds the scrollable more-apps page once its data has loaded. Update polls moreAppsData and
 * calls BuildView a single time. BuildView walks viewBlocks in order and stacks one prefab per
 * block downward from the header, using currentYPosition as a running cursor. Each Add method
 * places its prefab at the cursor, wires its URL buttons or panel to the shared VerticalScroll
 * with analytics indices, stores the created view on the block and moves the cursor down. Finally
 * the scroll range is set from the total height and moreAppsData.hasFinishedGeneratingView is
 * raised.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class MoreAppsViewBuilder : MonoBehaviour
	{
		public MoreAppsData moreAppsData;
		/// <summary>
		/// Running y of the next block's top in the scroll parent's local space; it grows more
		/// negative as blocks are added.
		/// </summary>
		private float currentYPosition = 0f;
		public GameObject verticalScrollParentObject;
		public VerticalScroll verticalScroll;
		public GameObject largeFeaturePrefab;
		public GameObject splitFeaturePrefab;
		public GameObject panelPrefab;

		private bool hasGenerated = false;

		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
			// hasGenerated is set before building, so the page is built at most once even though
			// the data flag stays true.
			if (!hasGenerated && moreAppsData.hasFinishedPopulatingData)
			{
				hasGenerated = true;
				BuildView();
			}
		}

		private void BuildView()
		{
			// Leaves room for the header plus a 0.5 gap, so a header height of 2 puts the first
			// block at y -2.5.
			currentYPosition -= ScreenSettings.currentSettings.moreAppsHeaderHeight + 0.5f;
			// Replaced before the loop so only carousels from this build are listed; AddPanelBlock
			// adds to it.
			verticalScroll.childCarousels = new List<HorizontalCarousel>();

			for (int i = 0; i < moreAppsData.viewBlocks.Count; i++)
			{
				MoreAppsViewBlock viewBlock = moreAppsData.viewBlocks[i];

				switch (viewBlock.type)
				{
				case MoreAppsViewBlock.Type.LargeFeature:
					AddLargeFeatureBlock(viewBlock);
					break;

				case MoreAppsViewBlock.Type.SplitFeature:
					AddSplitFeatureBlock(viewBlock);
					break;
				
				case MoreAppsViewBlock.Type.PanelSingleRow:
				case MoreAppsViewBlock.Type.PanelPreferTwoRows:
				case MoreAppsViewBlock.Type.PanelLargeIcons:
					AddPanelBlock(viewBlock);
					break;

				// Block types not listed here are skipped and take no vertical space.
				default:
					break;
				}
			}

			// This is the total content height minus the visible half-height: a cursor ending at
			// -30 with orthographic size 5 gives maxPosition 25.
			verticalScroll.maxPosition = -currentYPosition
				- ScreenSettings.currentSettings.orthographicSize;
			moreAppsData.hasFinishedGeneratingView = true;
		}

		private void AddLargeFeatureBlock(MoreAppsViewBlock theViewBlock)
		{
			GameObject tempObject = Instantiate(largeFeaturePrefab);
			tempObject.transform.parent = verticalScrollParentObject.transform;
			tempObject.transform.localPosition = new Vector3(0, currentYPosition, 0);
			LargeFeatureView largeFeatureView = tempObject.GetComponent<LargeFeatureView>();
			largeFeatureView.SetButtonText(theViewBlock.featureButtonText);
			largeFeatureView.SetButtonColor(theViewBlock.featureButtonColor);
			theViewBlock.largeFeatureView = largeFeatureView;
			
			URLButton urlButton = tempObject.GetComponent<URLButton>();
			urlButton.url = theViewBlock.featureLinkURL;
			urlButton.verticalScroll = verticalScroll;
			urlButton.analyticsType = URLButton.AnalyticsType.LargeFeature;
			urlButton.blockIndex = theViewBlock.index;
			
			// The prefab's nextPosition marker sets the block height. Its local y is added, so a
			// marker below the origin moves the cursor down.
			currentYPosition += largeFeatureView.nextPosition.localPosition.y;
		}

		private void AddSplitFeatureBlock(MoreAppsViewBlock theViewBlock)
		{
			GameObject tempObject = Instantiate(splitFeaturePrefab);
			tempObject.transform.parent = verticalScrollParentObject.transform;
			tempObject.transform.localPosition = new Vector3(0, currentYPosition, 0);
			SplitFeatureView splitFeatureView = tempObject.GetComponent<SplitFeatureView>();
			theViewBlock.splitFeatureView = splitFeatureView;

			splitFeatureView.leftButton.url = theViewBlock.splitLeftLinkURL;
			splitFeatureView.leftButton.verticalScroll = verticalScroll;
			splitFeatureView.rightButton.url = theViewBlock.splitRightLinkURL;
			splitFeatureView.rightButton.verticalScroll = verticalScroll;

			splitFeatureView.leftButton.analyticsType = URLButton.AnalyticsType.SplitFeature;
			splitFeatureView.leftButton.blockIndex = theViewBlock.index;
			// Panel indices 0 and 1 tell analytics which half of the split feature was clicked.
			splitFeatureView.leftButton.panelIndex = 0;
			splitFeatureView.rightButton.analyticsType = URLButton.AnalyticsType.SplitFeature;
			splitFeatureView.rightButton.blockIndex = theViewBlock.index;
			splitFeatureView.rightButton.panelIndex = 1;
			
			// Split features use a fixed height of 6.5 units instead of a marker.
			currentYPosition -= 6.5f;
		}


		private void AddPanelBlock(MoreAppsViewBlock theViewBlock)
		{
			GameObject tempObject = Instantiate(panelPrefab);
			tempObject.transform.parent = verticalScrollParentObject.transform;
			tempObject.transform.localPosition = new Vector3(0, currentYPosition, 0);
			PanelView panelView = tempObject.GetComponent<PanelView>();
			theViewBlock.panelView = panelView;
			panelView.verticalScroll = verticalScroll;

			// Stays None if the block type matches none of the cases below.
			PanelType panelType = PanelType.None;

			switch (theViewBlock.type)
			{
			case MoreAppsViewBlock.Type.PanelSingleRow:
				panelType = ScreenSettings.currentSettings.singleRowPanelType;
				break;
			
			case MoreAppsViewBlock.Type.PanelPreferTwoRows:
				panelType = ScreenSettings.currentSettings.preferDoubleRowPanelType;
				break;

			case MoreAppsViewBlock.Type.PanelLargeIcons:
				panelType = ScreenSettings.currentSettings.largeIconsPanelType;
				break;
			}

			// Two-row layouts fall back to one row when the apps fit in a single row: 3 apps with
			// ThreeColumn_TwoRows become ThreeColumn_OneRow, while 4 apps keep both rows.
			if (panelType == PanelType.ThreeColumn_TwoRows)
			{
				if (theViewBlock.appList.Count <= 3)
				{
					panelType = PanelType.ThreeColumn_OneRow;
				}
			} 
			else if (panelType == PanelType.FiveColumn_TwoRows)
			{
				if (theViewBlock.appList.Count <= 5)
				{
					panelType = PanelType.FiveColumn_OneRow;
				}
			}
			else if (panelType == PanelType.SevenColumn_TwoRows)
			{
				if (theViewBlock.appList.Count <= 7)
				{
					panelType = PanelType.SevenColumn_OneRow;
				}
			}
			else if (panelType == PanelType.Large_FourColumns_TwoRows)
			{
				if (theViewBlock.appList.Count <= 4)
				{
					panelType = PanelType.Large_FourColumns_OneRow;
				}
			}
			else if (panelType == PanelType.Large_FiveColumns_TwoRows)
			{
				if (theViewBlock.appList.Count <= 5)
				{
					panelType = PanelType.Large_FiveColumns_OneRow;
				}
			}

			panelView.panelSettings = PanelSettings.GetSettingsForType(panelType);
			panelView.Generate(theViewBlock);
			// carousel is read only after Generate, then linked to the shared scroll and listed in
			// childCarousels.
			panelView.carousel.verticalScroll = verticalScroll;
			verticalScroll.childCarousels.Add(panelView.carousel);

			currentYPosition += panelView.nextPosition.localPosition.y;
		}

		/// <summary>
		/// Draws a 200-unit horizontal line at theYPosition relative to this object's position,
		/// lasting 100 seconds without depth testing.
		/// </summary>
		private void DrawBlockDebugLine(float theYPosition, Color theColor)
		{
			Vector3 leftSide = new Vector3(-100f, theYPosition, 0f);
			Vector3 rightSide = new Vector3(100f, theYPosition, 0f);
			leftSide += transform.position;
			rightSide += transform.position;
			Debug.DrawLine(leftSide, rightSide, theColor, 100.0f, false);
		}
	}
}
