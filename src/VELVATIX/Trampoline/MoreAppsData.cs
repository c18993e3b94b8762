/*
 * The More Apps data shared in the scene: what JSONToData parsed, and the flags the builder and downloaders wait on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class MoreAppsData : MonoBehaviour
	{
		public List<MoreAppsViewBlock> viewBlocks;
		public string moreAppsButtonImageURL;
		public string moreAppsButtonBadgeURL;
		public Color headerColor;
		public Color backgroundColor;
		public Color panelTitleColor;
		public MoreAppsButton moreAppsButton;

		public bool hasFinishedPopulatingData;
		public bool hasFinishedGeneratingView;
		public bool hasFinishedPopulatingMoreAppsButtonTexture;
	}
}
