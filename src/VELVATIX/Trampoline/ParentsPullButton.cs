/*
 * When pressed, logs, tells the top bar controller a view was pulled, sets its state to
 * ParentsBeingPulled and pulls the parents vertical scroll object.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class ParentsPullButton : Button
	{
		public TopBarButtonController topBarButtonController;
		public GameObject ParentsView;
		
		public override void Pressed ()
		{
			Debug.Log("Parents Pull Button Pressed");
			
			topBarButtonController.ViewWasPulled();
			
			topBarButtonController.state = TopBarButtonController.State.ParentsBeingPulled;
			topBarButtonController.topBarPull(topBarButtonController.verticalScrollObjectParents);
		}
	}
}
