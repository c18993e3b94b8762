/*
 * When pressed, logs, tells the top bar controller a view was pulled, sets its state to
 * SettingsBeingPulled and pulls the settings vertical scroll object.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class SettingsPullButton : Button
	{
		public TopBarButtonController topBarButtonController;
		public GameObject SettingsView;
		
		public override void Pressed ()
		{
			Debug.Log("Settings Pull Button Pressed");
			
			topBarButtonController.ViewWasPulled();
			
			topBarButtonController.state = TopBarButtonController.State.SettingsBeingPulled;
			topBarButtonController.topBarPull(topBarButtonController.verticalScrollObjectSettings);
		}
	}
}
