/*
 * Switches a side panel between a wide scrollable drawer and a cascade of small reveal buttons:
 * closing the drawer staggers the buttons in, and opening it waits for them to hide. drawerOpen
 * and buttonsOpen record the target state while DOTween animates the drawer width and the button
 * scales. A coroutine separately blends the band and main-button colours.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;
public class UniversalUIDrawer : MonoBehaviour
{
	
	[Tooltip("All of the big main buttons on the left side of the UI.")]
	public UniversalUIButton[] mainButtons;
	public int activeMainButton;
	
	[Tooltip("The big scrollable item drawer.")]
	public RectTransform mainItemDrawer;
	[Tooltip("The transform that contains all of the drawer contents.")]
	public RectTransform drawerContent;
	
	public Image drawerFill;
	public Image drawerTab;
	
	[Tooltip("Width of the drawer when open")]
	public float drawerOpenSize = 450;
	public float drawerClosedSize = 75;
	[Tooltip("Time it takes for the drawer to open or close.")]
	public float drawerTweenDuration = 0.5f;
	
	private bool drawerOpen = true;
	private Tween drawerTween;

	[Tooltip("Array of little buttons that cascade out when the drawer is toggled closed.")]
	public UniversalUIButton[] subButtons;
	[Tooltip("Time it takes for each button to show or hide itself")]
	public float buttonTweenDuration = 0.2f;
	private float buttonTweenStagger = 0.1f;
	
	[Tooltip("Whether to scale up all of the interactables when the UI loads.")]
	public bool pulseOnStart = true;

	private bool buttonsOpen = false;

	void Start()
	{
		OpenDrawer(0);
		CloseButtons();
		SetMainButton(activeMainButton);
		
		if(pulseOnStart) {
			StartCoroutine(WaitAndPunch());
		}
	}

	/// <summary>
	/// Kept so that a new transition stops the running one instead of both writing colours.
	/// </summary>
	Coroutine colorTransition;
	public Coroutine TransitionColor(Color buttonColor, Color bandColor) {
		if (colorTransition != null) {
			StopCoroutine(colorTransition);
		}
		colorTransition = StartCoroutine(lerpToColors(buttonColor, bandColor));
		return colorTransition;
	}

	IEnumerator lerpToColors(Color buttonColor, Color bandColor) {

		// Start colours come from the current state, so an interrupted blend resumes from where it
		// stopped; the first main button stands in for all of them.
		Color fillStart = drawerFill.color;
		Color buttonStart = mainButtons[0].fill.color;
		yield return Timer.Create(0.6f, delegate (float t) {
			drawerFill.color = Color.Lerp(fillStart, bandColor, t);
			Color currButtonColor = Color.Lerp(buttonStart, buttonColor, t);
			foreach (UniversalUIButton button in mainButtons.ToArray()) {
				button.fill.color = currButtonColor;
			}
		});

	}

	IEnumerator WaitAndPunch() {
		yield return new WaitForSeconds(0.5f);
		if (mainButtons.Length > 0) {
			mainButtons[activeMainButton].transform.DOPunchScale(Vector3.one * 0.3f, 0.4f, 4, 1);
		}
		for (int i = 0; i < drawerContent.childCount; i++) {
			// Child i waits 0.1 s times (i + 1), so three children punch at 0.1, 0.2 and 0.3 s.
			drawerContent.GetChild(i).DOPunchScale(Vector3.one * 0.3f, 0.4f, 4, 1).SetDelay(0.1f * (i+1));
		}
	}
	
	public void SetMainButton(int index) {
		// An out-of-range index leaves every main button hidden but is still stored.
		for (int i = 0; i < mainButtons.Length; i++) {
			if (i == index) {
				mainButtons[i].gameObject.SetActive(true);
				continue;
			}
			mainButtons[i].gameObject.SetActive(false);
		}
		activeMainButton = index;
	}
	
	public void ToggleDrawer(bool syncButtons = true) {
		if (drawerOpen) {
			CloseDrawer();
			if (syncButtons) {
				OpenButtons(drawerTweenDuration);
			}
		}
		else {
			// Waits the stagger times the button count so the buttons finish hiding; with four
			// buttons and a 0.1 s stagger, the drawer starts opening after 0.4 s.
			OpenDrawer(buttonTweenStagger * subButtons.Length);
			CloseButtons();
		}
	}
	
	public bool IsOpen {
		get {
			return drawerOpen;
		}
	}
	
	public bool AreButtonsOpen {
		get {
			return buttonsOpen;
		}
	}
	
	public void OpenDrawer(float delay = 0) {
		// Completing the previous tween first snaps the width to its last target, so the new tween
		// starts from a known size.
		if (drawerTween != null) {
			drawerTween.Complete();
		}
		drawerOpen = true;
		drawerTween = mainItemDrawer.DOSizeDelta(new Vector2(drawerOpenSize, mainItemDrawer.sizeDelta.y), drawerTweenDuration).SetDelay(delay);
		if (drawerTab != null) {
			drawerTab.transform.localScale = new Vector2(1, 1);
		}
	}
	
	public void CloseDrawer() {
		if (drawerTween != null) {
			drawerTween.Complete();
		}
		drawerOpen = false;
		drawerTween = mainItemDrawer.DOSizeDelta(new Vector2(drawerClosedSize, mainItemDrawer.sizeDelta.y), drawerTweenDuration);
		if (drawerTab != null) {
			drawerTab.transform.localScale = new Vector2(-1, 1);
		}
	}

	public void EmptyDrawer() {
		List<GameObject> children = new List<GameObject>();
		// Destroy only takes effect at the end of the frame, so these children still count in
		// childCount and ObjectsActiveInDrawer until then.
		foreach (Transform child in drawerContent) {
			children.Add(child.gameObject);
		}
		children.ForEach(child => Destroy(child));
	}
	
	public void ToggleButtons() {
		if(buttonsOpen) {
			OpenDrawer(buttonTweenStagger * subButtons.Length);
			CloseButtons();
		}
		else {
			// Buttons wait a full drawer tween only if the drawer is open now; OpenButtons runs
			// before CloseDrawer so IsOpen still reflects the state before closing.
			OpenButtons(IsOpen ? drawerTweenDuration : 0);
			CloseDrawer();
		}
	}
	
	
	public void OpenButtons(float delay = 0) {
		buttonsOpen = true;
		for (int i = 0; i < subButtons.Length; i++) {
			subButtons[i].FinishTween();
			subButtons[i].Show(buttonTweenDuration , delay + buttonTweenStagger * i);
		}
	}
	
	public void CloseButtons() {
		buttonsOpen = false;
		for (int i = 0; i < subButtons.Length; i++) {
			subButtons[i].FinishTween();
			// Hiding runs in reverse order: with four buttons the delays are 0.3, 0.2, 0.1 and 0
			// s, so the last button hides first.
			subButtons[i].Hide(buttonTweenDuration, buttonTweenStagger * (subButtons.Length - 1 - i));
		}
	}
	
	public int ObjectsActiveInDrawer() {
		int objs = 0;
		foreach(Transform child in drawerContent) {
			if(child.gameObject.activeInHierarchy) {
				objs++;
			}
		}
		return objs;
	}
	
}
