/*
 * Drives the top bar's buttons and the views they open. Each Push method does nothing while
 * moreAppsController is not Pulled; otherwise it records the new State, raises the matching static
 * event and logs analytics. The settings and parents views are also moved with iTween, and their
 * VerticalScroll is enabled only when that animation ends. topBarPull disables both scrolls and
 * moves a view below the screen, and ViewWasPulled logs which view closed before resetting State.
 * AddButton lays buttons out from right to left.
 */
using System.Collections.Generic;
using UnityEngine;


namespace VELVATIX.Trampoline
{
    public class TopBarButtonController : MonoBehaviour
    {
	public delegate void VoidDelegate();
	/// <summary>
	/// Static, so subscribers hear pushes from any instance; each event is null-checked because
	/// raising one with no subscribers would throw.
	/// </summary>
	public static event VoidDelegate onSettingsPushed;
	public static event VoidDelegate onSupervisionPushed;
	public static event VoidDelegate onParentsPushed;
	public static event VoidDelegate onInAppPurchasePushed;


	public enum State : int
	{
	    /// <summary>
	    /// Idle is another name for AllPulled, value 0.
	    /// </summary>
	    AllPulled = 0, Idle = AllPulled,
	    SupervisionPushed, SupervisionBeingPulled,
	    SettingsPushed, SettingsBeingPulled,
	    ParentsPushed, ParentsBeingPulled,
	    InAppPurchasePushed,
	}
	
	public class ButtonView
	{
	    public GameObject buttonObject;
	    public BarButtonBackground buttonBackground;
	    public TextMesh textMesh;
	}

	// ** Settings in inspector
	public GameObject verticalScrollObjectSettings;
	public VerticalScroll verticalScrollSettings;
	public GameObject verticalScrollObjectParents;
	public VerticalScroll verticalScrollParents;
	/// <summary>
	/// The Push methods check moreAppsController, not this field.
	/// </summary>
	public MoreAppsViewController moreAppsViewController;
	public VerticalScroll verticalScrollMore;
	public GameObject buttonPrefab;

	// ** State 
	public State state;

	// ** Controllers
	public MoreAppsViewController moreAppsController;   

	/// <summary>
	/// Starts at 0 and only decreases, so buttons line up leftward in the order they are added.
	/// </summary>
	private float currentXPosition;
	private List<ButtonView> buttonViews;
	private Vector3 pushedPosition = Vector3.zero;
	private Vector3 pulledPosition = Vector3.zero;
	private string inAppPurchaseButtonText = "Add-Ons";
	private float inAppPurchaseButtonWidth = 4.0f;
	
	/// <summary>
	/// Both scrolls start disabled so they ignore touches until their push animation finishes.
	/// </summary>
	void Awake()
	{
	    verticalScrollParents.state = VerticalScroll.State.Disabled;
	    verticalScrollSettings.state = VerticalScroll.State.Disabled;
	}

	void Start ()
	{
	    pushedPosition.y = ScreenSettings.currentSettings.orthographicSize;
	    pulledPosition.y = -ScreenSettings.currentSettings.orthographicSize - 1.0f;
	    transform.localPosition = new Vector3(0.0f, (-ScreenSettings.currentSettings.topBarHeight/2.0f), 6.0f);
	}

	private void AddButton(TopBarButtonType theType)
	{
	    TopBarButtonSettings settings = TopBarButtonSettings.GetSettingsByType(theType);

	    // Example: a bar height of 2 gives scale 1.4; a bar button with settings.width 3 is 4.2
	    // wide and moves the cursor left by 4.2 + 0.7 = 4.9, while a circle moves it by 1.4 + 0.7
	    // = 2.1.
	    float scale = ScreenSettings.currentSettings.topBarHeight * 0.7f;
	    float width = scale * settings.width;

	    if (settings.isCircle)
	    {
		 currentXPosition -= (scale + scale*0.5f);
	    }
	    else
	    {
		currentXPosition -= (width + scale*0.5f);
	    }

	    GameObject newButton = Instantiate(buttonPrefab);
	    newButton.transform.parent = transform;
	    newButton.transform.localPosition = new Vector3(currentXPosition, 0.0f, 0.0f);
	    TopBarButton nextBarButton = newButton.GetComponent<TopBarButton>();
	    nextBarButton.SetIcon(settings.icon);
	    nextBarButton.type = theType;
	    nextBarButton.buttonController = this;

	    if (settings.isCircle)
	    {
		nextBarButton.SetSizeAsCircle(scale);
	    }
	    else
	    {
		nextBarButton.SetText(settings.barText);
		nextBarButton.SetSizeAsBar(scale, width);
	    }
	}

	public void PushSettingsView()
	{
	    if (moreAppsController.state != MoreAppsViewController.State.Pulled)
	    {
		Debug.Log("moreAppsViewController Conflict");
		return;
	    }

	    state = State.SettingsPushed;
	    if (TopBarButtonController.onSettingsPushed != null)
	    {
		TopBarButtonController.onSettingsPushed();
	    }

	    Analytics.LogSettingsPushed();
	    AnimateViewPush(verticalScrollObjectSettings);
	}

	public void PushParentsView()
	{
	    if (moreAppsController.state != MoreAppsViewController.State.Pulled)
	    {
		Debug.Log("moreAppsViewController Conflict");
		return;
	    }

	    state = State.ParentsPushed;
	    if (TopBarButtonController.onParentsPushed != null)
	    {
		TopBarButtonController.onParentsPushed();
	    }

	    Analytics.LogParentsPushed();
	    AnimateViewPush(verticalScrollObjectParents);
	}

	/// <summary>
	/// Supervision and in-app purchase only set State, raise the event and log; no view is moved
	/// here.
	/// </summary>
	public void PushSupervisionView()
	{
	    if (moreAppsController.state != MoreAppsViewController.State.Pulled)
	    {
		return;
	    }

	    state = State.SupervisionPushed;
	    if (TopBarButtonController.onSupervisionPushed != null)
	    {
		TopBarButtonController.onSupervisionPushed();
	    }

	    Analytics.LogSupervisionPushed();
	}

	public void PushInAppPurchaseView()
	{
	    if (moreAppsController.state != MoreAppsViewController.State.Pulled)
	    {
		return;
	    }

	    state = State.InAppPurchasePushed;
	    if (TopBarButtonController.onInAppPurchasePushed != null)
	    {
		TopBarButtonController.onInAppPurchasePushed();
	    }

	    Analytics.LogInAppPurchasePushed();
	}

	/// <summary>
	/// Must run while State still names the pushed view; once PullAnimationFinished has reset it,
	/// nothing is logged.
	/// </summary>
	public void ViewWasPulled()
	{
	    if (this.state == State.SettingsPushed)
	    {
		Analytics.LogSettingsPulled();
	    }
	    else if (this.state == State.SupervisionPushed)
	    {
		Analytics.LogSupervisionPulled();
	    }
	    else if (this.state == State.ParentsPushed)
	    {
		Analytics.LogParentsPulled();
	    }
	    else if (this.state == State.InAppPurchasePushed)
	    {
		Analytics.LogInAppPurchasePulled();
	    }
	    this.state = State.AllPulled;
	}

	public void AnimateViewPush(GameObject view)
	{
	    float time = 0.5f;
	    string easeType = "easeoutback";
	    // iTween calls PushAnimationFinished by name on this object when the move ends, so
	    // renaming that method breaks the callback.
	    iTween.MoveTo(view, iTween.Hash("position", this.pushedPosition,
					    "time", time,
					    "easetype", easeType,
					    "oncomplete", "PushAnimationFinished",
					    "oncompleteTarget", gameObject));
	}

	private void PushAnimationFinished()
	{
	    // If State changed during the animation, neither scroll is enabled.
	    if (state == State.SettingsPushed)
	    {
		verticalScrollSettings.state = VerticalScroll.State.None;
	    }
	    else if (state == State.ParentsPushed)
	    {
		verticalScrollParents.state = VerticalScroll.State.None;
	    }
	}

	public void topBarPull(GameObject view)
	{
	    // Both scrolls are disabled at once so neither view scrolls while it moves away.
	    verticalScrollSettings.state = VerticalScroll.State.Disabled;
	    verticalScrollParents.state = VerticalScroll.State.Disabled;
	    float time = 0.75f;
	    string easeType = "easeinoutcubic";
	    iTween.MoveTo(view, iTween.Hash("position", this.pulledPosition,
					    "time", time,
					    "easetype", easeType,
					    "oncomplete", "PullAnimationFinished",
					    "oncompleteTarget", gameObject));
	}

	public void PullAnimationFinished()
	{
	    state = State.AllPulled;
	}
    }   
}
