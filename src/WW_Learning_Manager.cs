/*
 * Runs a looping sequence of learning rounds, one WaterwaysLearningScene at a time. Each round,
 * SetupScene resets the dog, drawer choices, hose and water dish, and Del's callouts, then
 * OnSceneReady plays the scene's setup clip and starts a hose reminder. OnSceneSuccess walks the
 * dog to the dish. On arrival it may play an end-of-round clip, takes a screenshot and starts a
 * timed wipe transition. The transition calls NextScene, then OnSceneReady, so rounds chain
 * without end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExtensionMethods;
using DG.Tweening;
using GAF.Core;

public class WW_Learning_Manager : MonoBehaviour {

	[System.Serializable]
	public struct FenceObjectGroup {
		public WaterWallObject fenceItem;
		public GameObject trayItem;
	}
		
	/// <summary>
	/// Must be a valid index into sceneList at Start. After the last scene, NextScene wraps it back
	/// to 0.
	/// </summary>
	public int sceneIndex;

	public WaterwaysLearningScene[] sceneList;

	WaterwaysLearningScene activeScene;
	public List<FenceObjectGroup> itemList;
		
	public float trayReturnZoneSize;

	public UniversalUIDrawer choiceDrawer;
	List<GameObject> currentObjects;

	public GameObject[] delCallouts;
	Vector2 delStartPosition;
	Sequence delWiggle;
	public GameObject del;

	public WaterSpawner waterSource;
	public Bucket waterDish;

	public GAFMovieClip dog;
	public Vector2 dogStartPosition;
	public Vector2 dogOffsetFromBowl;

	public VOManager vo;
	public MusicManager music;
	public string[] endOfRoundVo;
	/// <summary>
	/// Cycles through endOfRoundVo. With 3 clips, the order is 0, 1, 2, 0.
	/// </summary>
	int endVoIndex = 0;
	bool didPlayEndVoLastRound = false;

	public GAFMovieClip delSpray;
	float delSprayOffset;

	public Animator waterWipe;
	Coroutine hosePrompt;

	// Use this for initialization
	void Start () {
		
		currentObjects = new List<GameObject> ();
		for (int i = 0; i < sceneList.Length; i++) {
			// Every scene is disabled first, so only the selected one is active.
			sceneList [i].gameObject.SetActive (false);
		}

		activeScene = sceneList [sceneIndex];
		activeScene.gameObject.SetActive (true);

		// Horizontal offset from Del at which the wipe spray animation is placed.
		delSprayOffset = -6.72f;
		delSpray.gameObject.SetActive (false);

		SetupScene ();
		OnSceneReady ();
	}

	void NextScene () {
		sceneIndex++;
		if (sceneIndex >= sceneList.Length) {
			sceneIndex = 0;
		}

		activeScene.gameObject.SetActive (false);
		activeScene = sceneList [sceneIndex];
		activeScene.gameObject.SetActive (true);

		// NextScene also calls the scene's own SetupScene, which Start does not.
		activeScene.SetupScene ();
		SetupScene ();
	}

	void SetupScene () {
		dog.transform.position = dogStartPosition;
		dog.setSequence ("Idle", true);
		dog.setAnimationWrapMode (GAFInternal.Core.GAFWrapMode.Loop);

		SetCurrentChoices ();
		SetupWaterSource ();
		SetupWaterTarget ();
		StartDelWiggle ();
		SetDelCalloutsVisible (true);
	}

	void OnSceneReady () {
		vo.PlayClip (activeScene.setupVO);
        hosePrompt = StartCoroutine(PlayHosePrompt());
	}

	void SetupWaterSource () {
		waterSource.activated = true;
		music.EnableOverlayTrack ();
	}

	void SetupWaterTarget () {
		waterDish.ResetWaterLevel ();
		waterDish.transform.position = activeScene.waterTargetPosition.position;
	}

	void StartDelWiggle () {
		StopDelWiggle ();

		delStartPosition = del.transform.position;
		delWiggle = DOTween.Sequence ();
		delWiggle.Append (del.transform.DOMoveX (delStartPosition.x - 0.1f, 0.2f));
		delWiggle.Append (del.transform.DOMoveX (delStartPosition.x + 0.1f, 0.4f));
		delWiggle.Append (del.transform.DOMoveX (delStartPosition.x, 0.2f));
		delWiggle.AppendInterval (2.0f);
		delWiggle.SetLoops (-1);
	}

	void StopDelWiggle () {
		if (delWiggle != null) {
			delWiggle.Kill (true);
			delWiggle = null;
		}
	}

	void SetCurrentChoices() {

		// All drawer content is hidden. Then placed items are cleared without returning to the
		// tray, and only this scene's possibleObjects are shown again.
		foreach (Transform drawerItem in choiceDrawer.drawerContent) {
			drawerItem.gameObject.SetActive (false);
		}

		List<FenceObjectGroup> matches = itemList.FindAll (item => item.fenceItem.gameObject.activeInHierarchy == true);
		for (int i = 0; i < matches.Count; i++) {
			RemoveItemFromScene (matches [i].fenceItem);
		}

		// A scene with no choices closes the drawer, so CheckForItemReturnToTray is then always
		// false.
		if (activeScene.possibleObjects.Length == 0) {
			choiceDrawer.CloseDrawer ();
		} else {
			choiceDrawer.OpenDrawer ();
			for (int i = 0; i < activeScene.possibleObjects.Length; i++) {
				activeScene.possibleObjects [i].SetActive (true);
			}
		}

	}

	public bool CheckForItemReturnToTray (WaterWallObject fenceItemRef) {
		bool inTray = true;

		float yDelta = fenceItemRef.transform.position.y - fenceItemRef.DragScript.bottomLeft.y;
		// True only when the item is within trayReturnZoneSize vertically of its drag bottom and
		// the drawer is open.
		return (Mathf.Abs (yDelta) <= trayReturnZoneSize && choiceDrawer.IsOpen == inTray);
	}

	public void OnFenceItemDrag(WaterWallObject fenceItemRef) {
		bool inTray = CheckForItemReturnToTray (fenceItemRef);

		SpriteRenderer[] sprites = fenceItemRef.GetComponentsInChildren<SpriteRenderer> ();

		foreach (SpriteRenderer sprite in sprites) {
			float a = 1.0f;
			if (inTray) {
				a = 0.5f;
			}
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, a);
		}

	}

	public void OnFenceItemDrop(WaterWallObject fenceItemRef) {
		bool inTray = CheckForItemReturnToTray (fenceItemRef);

		SpriteRenderer[] sprites = fenceItemRef.GetComponentsInChildren<SpriteRenderer> ();

		foreach (SpriteRenderer sprite in sprites) {
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1.0f);
		}

		if (inTray) {
			// Only a user drop returns the tray item; scene changes pass false.
			RemoveItemFromScene (fenceItemRef, true);
		} 

	}

	public void AddItemToScene(GameObject trayItemRef) {
		float distDragged = trayItemRef.GetComponent<DraggableUIDrawerItem> ().GetDistanceDragged ();
		// The placement particle plays only when GetDistanceDragged reports more than 50.
		bool playParticle = distDragged > 50.0f;
		List<FenceObjectGroup> matches = itemList.FindAll (item => item.trayItem == trayItemRef);

		for (int i = 0; i < matches.Count; i++) {
			matches [i].trayItem.SetActive (false);
			matches [i].fenceItem.gameObject.SetActive (true);
			matches [i].fenceItem.Place (playParticle);
		}
	}

	public void RemoveItemFromScene(WaterWallObject fenceItemRef, bool returnToTray = false) {

		List<FenceObjectGroup> matches = itemList.FindAll (item => item.fenceItem == fenceItemRef);
		for (int i = 0; i < matches.Count; i++) {
			matches [i].fenceItem.gameObject.SetActive (false);

			if (returnToTray) {
				matches [i].trayItem.SetActive (true);
			}
		}

	}

	public void SetDelCalloutsVisible(bool isVisible) {
		for (int i = 0; i < delCallouts.Length; i++) {
			delCallouts [i].SetActive (isVisible);
		}
		// Hiding the callouts also stops the wiggle. Showing them again does not restart it;
		// SetupScene calls StartDelWiggle for that.
		if (!isVisible) {
			StopDelWiggle ();
		}
	}

	public void OnSceneSuccess() {

		dog.setSequence ("walk", true);
		dog.setAnimationWrapMode (GAFInternal.Core.GAFWrapMode.Loop);

		waterSource.activated = false;
		music.DisableOverlayTrack ();
		SetDelCalloutsVisible (false);		

		// Cancels the hose reminder if it is still waiting, so it cannot play during the walk.
		if (hosePrompt != null) {
			StopCoroutine (hosePrompt);
		}

		float finalPosX = waterDish.transform.position.x + dogOffsetFromBowl.x;
		float distanceX = finalPosX - dog.transform.position.x;
		// 0.4 s per unit. Example: dish at x 2, offset 1, dog at x -2 gives a final x of 3, a
		// distance of 5 and 2 s.
		float duration = 0.4f * distanceX;
		dog.transform.DOMoveX (finalPosX, duration).SetEase (Ease.Linear).OnComplete(OnDogReachBowl);

	}

	void OnDogReachBowl() {

		// After a silent round, a clip always plays. After a round with a clip, another plays only
		// when Random.value exceeds 0.25, about three times in four.
		if (didPlayEndVoLastRound == false || Random.value > 0.25f) {
			string clip = endOfRoundVo [endVoIndex];
			vo.PlayClip (clip, 3.0f);

			endVoIndex = (endVoIndex + 1) % endOfRoundVo.Length;
			didPlayEndVoLastRound = true;
		} else {
			didPlayEndVoLastRound = false;
		}

		dog.setSequence ("drink", true);
		dog.setAnimationWrapMode (GAFInternal.Core.GAFWrapMode.Once);
		// The dog switches to a single drink animation, and the screenshot is scheduled 2 s later.
		ScreenshotManager.Instance.TakeScreenshotDelayed (2.0f);

		StartCoroutine (WaitAndGoToNextScene ());
	}

	/// <summary>
	/// Timeline: 5 s of drinking, spray wipe, 1 s, wipe in, 1 s, wipe out, then the scene swap, and
	/// 1 s later the new round's voice-over.
	/// </summary>
	IEnumerator WaitAndGoToNextScene () {
		yield return new WaitForSeconds (5.0f);

		delSpray.gameObject.SetActive (true);
		delSpray.transform.position = new Vector2 (del.transform.position.x + delSprayOffset, delSpray.transform.position.y);
		delSpray.setSequence ("wipe", true);
		// Del is hidden while the spray animation plays in its place, and restored after the wipe.
		del.SetActive (false);

		yield return new WaitForSeconds (1.0f);

		waterWipe.SetTrigger ("wipeIn");

		yield return new WaitForSeconds (1.0f);

		waterWipe.SetTrigger ("wipeOut");

		delSpray.gameObject.SetActive (false);
		del.SetActive (true);

		// Waits one frame after the wipe and Del changes before swapping scenes.
		yield return new WaitForEndOfFrame ();

		NextScene ();

		yield return new WaitForSeconds (1.0f);

		OnSceneReady ();
	}

	IEnumerator PlayHosePrompt () {
		yield return new WaitForSeconds (15.0f);

		// The hose reminder plays once after 15 s, only if Del is still wiggling and the dish is
		// below a 0.25 water level.
		if (delWiggle != null && waterDish.currentWaterLevel < 0.25f) {
			vo.PlayClip ("prompt_hose");
		}
	}

}
