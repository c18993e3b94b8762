/*
 * One block of the More Apps view as the JSON describes it, and the view built for it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class MoreAppsViewBlock
	{
		/// <summary>
		/// Unknown is the default of a new block, since it comes first, and is also what
		/// SetTypeFromString gives for any string it does not list.
		/// </summary>
		public enum Type { Unknown, LargeFeature, SplitFeature, PanelSingleRow, PanelPreferTwoRows, PanelLargeIcons }
		public Type type;
		public int index;

		public string featureImageURL;
		public string featureLinkURL;
		public string featureButtonText;
		public Color featureButtonColor;

		public string splitLeftImageURL;
		public string splitLeftLinkURL;
		public string splitRightImageURL;
		public string splitRightLinkURL;

		public string headerText;
		public string descriptionText;
		public Color panelTitleColor;

		/// <summary>
		/// One app in a panel's list: the fields read for it, plus appIconView.
		/// </summary>
		public class AppListItemInfo
		{
			public string name;
			public string iconURL;
			public string linkURL;
			public string badgeURL;
			public string description;
			public AppIconView appIconView;
		}
		public List<AppListItemInfo> appList;

		public LargeFeatureView largeFeatureView;
		public SplitFeatureView splitFeatureView;
		public PanelView panelView;

		/// <summary>
		/// Matching is exact and case-sensitive, so "Large_Feature" or a null string falls to the
		/// default case and gives Unknown.
		/// </summary>
		public void SetTypeFromString(string theType)
		{
			switch (theType)
			{
				case "large_feature": type = Type.LargeFeature; break;
				case "split_feature": type = Type.SplitFeature; break;
				case "panel_single_row": type = Type.PanelSingleRow; break;
				case "panel_prefer_two_rows": type = Type.PanelPreferTwoRows; break;
				case "panel_large_icons": type = Type.PanelLargeIcons; break;
				default: type = Type.Unknown; break;
			}
		}
	}
}
