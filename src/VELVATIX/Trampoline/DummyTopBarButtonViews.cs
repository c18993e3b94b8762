/*
 * Listens to four static TopBarButtonController events while enabled and routes each of them to
 * TopBarButtonPressed. OnDisable unsubscribes all four, so a disabled or destroyed object drops
 * off the static invocation lists. Start looks up the controller by the object name "Top Bar
 * Button Controller".
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class DummyTopBarButtonViews : MonoBehaviour
	{
		private TopBarButtonController topBarButtonController;
	
		void OnEnable()
		{
			TopBarButtonController.onSettingsPushed += TopBarButtonPressed;
			TopBarButtonController.onSupervisionPushed += TopBarButtonPressed;
			TopBarButtonController.onInAppPurchasePushed += TopBarButtonPressed;
			TopBarButtonController.onParentsPushed += TopBarButtonPressed;
		}
		
		
		void OnDisable()
		{
			TopBarButtonController.onSettingsPushed -= TopBarButtonPressed;
			TopBarButtonController.onSupervisionPushed -= TopBarButtonPressed;
			TopBarButtonController.onInAppPurchasePushed -= TopBarButtonPressed;
			TopBarButtonController.onParentsPushed -= TopBarButtonPressed;
		}
		
		void Start()
		{
			topBarButtonController = GameObject.Find("Top Bar Button Controller").GetComponent<TopBarButtonController>();
		}
		
		void TopBarButtonPressed()
		{
		}
	}
}
