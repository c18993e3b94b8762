/*
 * Shows the more-apps button tilted and raised off its rest spot. After Start, Update waits for
 * more than 0.1 s and for moreAppsData to report its view generated. It then waits a further 0.4 s
 * before iTween slides the button to local (0,0,6) and straightens it with elastic easing.
 * pushState goes from Pulled to BeingPushed in Update and reaches Pushed only in the oncomplete
 * callback. Pressed opens the more-apps view only when the button is Pushed and the top bar
 * controller is Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class MoreAppsButton : Button
	{
		public MoreAppsData moreAppsData;
		public MoreAppsViewController moreAppsViewController;
		public GameObject iconObject;
		public GameObject badgeObject;
		public TopBarButtonController topBarButtonController;
		
		public enum PushState { Pulled, BeingPushed, Pushed }
		
		private PushState pushState = PushState.Pulled;
		private float startTime;

		// Use this for initialization
		void Start ()
		{
			float theSize = ScreenSettings.currentSettings.moreAppsButtonSize;
			transform.localScale = new Vector3(theSize,theSize,theSize);
			// The start spot sits half the button size plus 0.5 above the rest position and 1 unit
			// left of it, e.g. size 2 gives y = 1.5.
			transform.localPosition = new Vector3(-1,theSize/2.0f + 0.5f,6);	
			transform.localEulerAngles = new Vector3(0,0,20);
			
			startTime = Time.realtimeSinceStartup;
			
			badgeObject.SetActive(false);
		}
		
		// Update is called once per frame
		void Update ()
		{
			float currentTime = Time.realtimeSinceStartup;
			float timePassed = currentTime-startTime;
		
			// Do the push animation after 0.1 seconds and if we've loaded the xml
			if(pushState == PushState.Pulled)
			{
				if(timePassed > 0.1f && moreAppsData.hasFinishedGeneratingView)
				{
					if(pushState == PushState.Pulled)
					{
						pushState = PushState.BeingPushed;
					
						StartCoroutine(Push()); 
					}
				}
			}
		}
		
		public override void Pressed ()
		{
			if(pushState == PushState.Pushed)
			{
				if(topBarButtonController.state == TopBarButtonController.State.Idle)
				{
					moreAppsViewController.Push();
				}
			}
		}
		
		IEnumerator Push()
		{
			yield return new WaitForSeconds(0.4f);
			
			float moveTime = 1.25f;
			string easetype = "easeoutelastic";
			Vector3 pushPosition = Vector3.zero;
			pushPosition.z = 6;
			
			// iTween finds PushAnimationFinished by name through its oncomplete message, so
			// renaming that method would leave pushState at BeingPushed and the button
			// unpressable.
			iTween.MoveTo(this.gameObject, iTween.Hash("position", pushPosition, "islocal", true, "time", moveTime,"easetype", easetype, "oncomplete", "PushAnimationFinished"));
			
			float rotationMoveTime = 1.25f;
			string rotationEasetype = "easeoutelastic";
			
			iTween.RotateTo(this.gameObject, iTween.Hash("rotation", Vector3.zero, "time", rotationMoveTime, "easetype", rotationEasetype));
		}
		
		void PushAnimationFinished()
		{
			pushState = PushState.Pushed;
		}
		
		public void SetIconTexture(Texture2D theTexture)
		{
			iconObject.GetComponent<Renderer>().material.mainTexture = theTexture;
		}
		
		public void SetBadgeTexture(Texture2D theTexture)
		{
			badgeObject.SetActive(true);
			badgeObject.GetComponent<Renderer>().material.mainTexture = theTexture;
		}
	}
}
