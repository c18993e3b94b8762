/*
 * Runs a free-play scene. A shuffled set of fence objects is chosen: the first is placed in the
 * scene, and the rest wait in the drawer tray. Drag and drop callbacks return an item to the tray
 * when it is released near the bottom of its drag bounds while the drawer is open. A repeating
 * timeout coroutine plays voice prompts. Del wiggles until OnDelMove stops it. Bucket callbacks
 * trigger the empty prompt once every bucket is full.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ExtensionMethods;
using DG.Tweening;

public class WW_Explore_Manager : MonoBehaviour {

	/// <summary>
	/// Links a placeable scene object with its drawer counterpart. Placing or removing one toggles
	/// the other.
	/// </summary>
	[System.Serializable]
	public struct FenceObjectGroup {
		public WaterWallObject fenceItem;
		public GameObject trayItem;
	}
	public List<FenceObjectGroup> itemList;
	List<FenceObjectGroup> availableItems;

	public List<Bucket> bucketList;

	public float trayReturnZoneSize;
	public Color trayReturnIndicationColor;

	/// <summary>
	/// Must not exceed itemList.Count, or SetAvailableItems indexes past the end of the shuffled
	/// bag.
	/// </summary>
	public int availableFenceObjects = 8;

	public UniversalUIDrawer objectDrawer;

	public GameObject del;

	public GameObject[] delCallouts;
	Vector3 delInitialPosition;
	Sequence delWiggle;

	public VOManager vo;

	public float timeoutDelay = 5.0f;
	Coroutine toCoroutine;

	int objectsAddedToScene;
	int bucketsFilled;
	int bucketsEmptied;

	bool playedObjectPrompt;
	bool playedBucketPrompt;

	PointerEventData lastEventData;

	// Use this for initialization
	void Start () {
		delInitialPosition = del.transform.position;
		delWiggle = DOTween.Sequence ();
		delWiggle.Append (del.transform.DOMoveX (delInitialPosition.x - 0.1f, 0.2f));
		delWiggle.Append (del.transform.DOMoveX (delInitialPosition.x + 0.1f, 0.4f));
		delWiggle.Append (del.transform.DOMoveX (delInitialPosition.x, 0.2f));
		delWiggle.AppendInterval (2.0f);
		// A loop count of -1 repeats the wiggle with no end until OnDelMove kills it.
		delWiggle.SetLoops (-1);

		SetAvailableItems ();

		vo.PlayClip ("intro", 0.0f, true);
		StartTimeoutPrompt ();
	}

	void SetAvailableItems() {
		availableItems = new List<FenceObjectGroup> ();

		List<FenceObjectGroup> bag = new List<FenceObjectGroup> ();
		for (int i = 0; i < itemList.Count; i++) {
			// Every tray item is hidden first, so only the items picked below become visible.
			itemList [i].trayItem.SetActive (false);
			bag.Add (itemList [i]);
		}
		bag.Shuffle ();

		for (int i = 0; i < availableFenceObjects; i++) {
			// The first pick goes straight into the scene and its tray item stays hidden. Picks 2
			// to availableFenceObjects appear in the tray.
			if (i == 0) {
				bag [i].fenceItem.gameObject.SetActive (true);
			} else {
				bag [i].trayItem.SetActive (true);
			}
			availableItems.Add(bag[i]);
		}

	}

	public void OnDelMove() {
		// The null check makes repeat calls harmless after the first kill.
		if (delWiggle != null) {
			delWiggle.Kill (true);
			delWiggle = null;
		}

		for (int i = 0; i < delCallouts.Length; i++) {
			delCallouts [i].SetActive (false);
		}
    }

	public bool CheckForItemReturnToTray (WaterWallObject fenceItemRef) {
		bool inTray = true;

		// Example: with trayReturnZoneSize 0.5, bottomLeft.y -4 and the item at y -3.7, |0.3| ≤
		// 0.5. If the drawer is also open, the result is true.
		float yDelta = fenceItemRef.transform.position.y - fenceItemRef.DragScript.bottomLeft.y;
		return (Mathf.Abs (yDelta) <= trayReturnZoneSize && objectDrawer.IsOpen == inTray);
	}

	public void OnFenceItemDrag(WaterWallObject fenceItemRef) {
		bool inTray = CheckForItemReturnToTray (fenceItemRef);

		SpriteRenderer[] sprites = fenceItemRef.GetComponentsInChildren<SpriteRenderer> ();

		foreach (SpriteRenderer sprite in sprites) {
			float a = 1.0f;
			if (inTray) {
				// Half alpha shows, during the drag, that releasing here would return the item.
				a = 0.5f;
			}
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, a);
		}
	}

	public void OnFenceItemDrop(WaterWallObject fenceItemRef) {
		bool inTray = CheckForItemReturnToTray (fenceItemRef);

		SpriteRenderer[] sprites = fenceItemRef.GetComponentsInChildren<SpriteRenderer> ();

		foreach (SpriteRenderer sprite in sprites) {
			// Full alpha is restored first, so an item that stays in the scene does not keep the
			// drag fade.
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1.0f);
		}

		if (inTray) {
			RemoveItemFromScene (fenceItemRef);
		} 
	}

	public void AddItemToScene(GameObject trayItemRef) {
		float distDragged = trayItemRef.GetComponent<DraggableUIDrawerItem> ().GetDistanceDragged ();
		// The placement particle plays only when GetDistanceDragged reports more than 50.
		bool playParticle = distDragged > 50.0f;
		// FindAll covers any number of pairs sharing this tray object, including none.
		List<FenceObjectGroup> matches = itemList.FindAll (item => item.trayItem == trayItemRef);

		for (int i = 0; i < matches.Count; i++) {
			matches [i].trayItem.SetActive (false);
			matches [i].fenceItem.gameObject.SetActive (true);
			matches [i].fenceItem.Place (playParticle);
		}

		objectsAddedToScene++;
		// Every placement restarts the idle timer, pushing the next prompt back by timeoutDelay.
		StartTimeoutPrompt ();
	}

	public void RemoveItemFromScene(WaterWallObject fenceItemRef) {

		List<FenceObjectGroup> matches = itemList.FindAll (item => item.fenceItem == fenceItemRef);
		for (int i = 0; i < matches.Count; i++) {
			matches [i].trayItem.SetActive (true);
			matches [i].fenceItem.ResetObject ();
			matches [i].fenceItem.PlayParticleEffect ();
			matches [i].fenceItem.gameObject.SetActive (false);
		}

	}

	public void ResetScene() {
		// Matches are collected before removal, because RemoveItemFromScene deactivates the
		// objects the filter checks.
		List<FenceObjectGroup> matches = itemList.FindAll (item => item.fenceItem.gameObject.activeInHierarchy == true);
		for (int i = 0; i < matches.Count; i++) {
			RemoveItemFromScene (matches [i].fenceItem);
		}

		for (int i = 0; i < bucketList.Count; i++) {
			bucketList [i].ResetWaterLevel ();
		}
	}

	public void OnBucketFilled() {
		bool allBucketsFull = true;
		// With an empty bucketList, the flag stays true and the prompt can play.
		for (int i = 0; i < bucketList.Count; i++) {
			if (bucketList [i].isFull == false) {
				allBucketsFull = false;
			}
		}

		if (allBucketsFull) {
			// The prompt is skipped when a clip is already playing; it is not queued for later.
			if (!vo.isPlaying) {
				vo.PlayClip ("empty_prompt");
			}
		}
	}

	public void OnBucketEmptied(Bucket bucket) {
		// Counts the bucket only if it still reports full when this is called.
		if (bucket.isFull) {
			bucketsEmptied++;
		}
	}

	public void KillTimeoutPrompt() {
		if (toCoroutine != null) {
			StopCoroutine (toCoroutine);
			toCoroutine = null;
		}
	}

	public void StartTimeoutPrompt() {
		KillTimeoutPrompt ();
		toCoroutine = StartCoroutine (TimeoutPrompt ());
	}

	IEnumerator TimeoutPrompt() {
		yield return new WaitForSeconds (timeoutDelay);

		// A cycle where voice-over is already playing plays nothing, and the timer is simply
		// rescheduled.
		if (vo.isPlaying == true) {
			//wait for this to finish before playing next VO clip
		} else if (objectsAddedToScene == 0 && !playedObjectPrompt) {
			// The move prompt plays at most once, and only before any object has been placed.
			// Later cycles play q_containers.
			vo.PlayClip ("move_prompt");
			playedObjectPrompt = true;
		} else {
			vo.PlayClip ("q_containers");
		}

		// Rescheduling makes prompts repeat every timeoutDelay seconds until KillTimeoutPrompt or
		// another restart.
		StartTimeoutPrompt ();
	}

}
