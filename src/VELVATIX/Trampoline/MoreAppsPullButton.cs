/*
 * When pressed, pulls the more-apps view away through its controller.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class MoreAppsPullButton : Button
	{
		public MoreAppsViewController moreAppsViewController;
		
		
		public override void Pressed ()
		{
			moreAppsViewController.Pull();
		}
	}
}
