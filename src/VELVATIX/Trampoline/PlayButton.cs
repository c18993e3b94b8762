/*
 * Starts the game once. A press counts only while the more-apps view is Pulled, the top bar
 * controller is Idle and no earlier press has been accepted. It then logs analytics, sets the
 * screen fade direction to In, swaps to the pressed texture and loads the MainMenu scene two
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class PlayButton : Button
	{
		public ScreenFade screenFade;
		
		public MoreAppsViewController moreAppsController;
		public TopBarButtonController topBarButtonController;
		
		public GameObject displayObject;
		public Texture2D pressedTexture;
		
		bool hasBeenPressed = false;
		
		public override void Pressed ()
		{
			if(moreAppsController.state != MoreAppsViewController.State.Pulled)
			{
				return;
			}
			
			if(topBarButtonController.state != TopBarButtonController.State.Idle)
			{
				return;
			}
			
			if(hasBeenPressed)
			{
				return;
			}
			
			hasBeenPressed = true;

			Analytics.LogPlayButtonPressed();
			
			screenFade.fadeDirection = ScreenFade.FadeDirection.In;
			
			displayObject.GetComponent<Renderer>().material.mainTexture = pressedTexture;
			
			StartCoroutine(LoadLevelDelayed());
		}
		
		IEnumerator LoadLevelDelayed()
		{
			yield return new WaitForSeconds(2);
			
			Application.LoadLevel("MainMenu");
		}
		
	}
}
