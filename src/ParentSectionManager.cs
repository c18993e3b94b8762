/*
 * Drives the parents' area: it slides a panel on and off screen and fills it from XML text assets
 * chosen by the current activity, section and language. Every activity, section or language change
 * goes through the same path: update the selection fields, mark the selected buttons, fade a white
 * overlay in, rebuild the content from the XML, then fade the overlay out. The fade and slide
 * tweens are stored so that a new request can kill a running one. Each content rebuild depends on
 * the activity name, section name and language all being current when the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using DG.Tweening;

public class ParentSectionManager : MonoBehaviour {

	public MainMenuManager manager;

	public enum ParentActivitySection {
		TIPS = 0,
		ACTIVITIES = 1,
		JOURNAL = 2
	}

	[NonSerialized]
	public MainMenuManager.SubMenuSection currentActivity;
	[HideInInspector]
	public int currentActivityIndex;
	/// <summary>
	/// Part of the asset path; it matches activity index 0 until SwitchActivity runs.
	/// </summary>
	private string currentActivityName = "rampandroll";

	private ParentActivitySection currentSection = ParentActivitySection.ACTIVITIES;
	private int currentSectionIndex;
	/// <summary>
	/// Part of the asset path, e.g. "Parents/gearup_journal_" followed by the language.
	/// </summary>
	private string currentSectionName = "tips";

	public Button[] activityButtons;
	public Button[] sectionButtons;
	public string[] learningExperienceScenes;

	public RectTransform parentSectionPanel;
	public GameObject mainContent;
	public GameObject journalSection;
	public GameObject accordionItem;
	public GameObject headerText;
	public GameObject standardText;
	public GameObject bulletText;

	public ModalImage modal;

	XDocument xmlDoc;
	List<ActivityData> data = new List<ActivityData>();

	public Image fadeOverlay;
	Tween fadeTween;
	Tween slideTween;

	// Use this for initialization
	void Start () {
		// The overlay starts fully opaque, so nothing shows until the first section loads and the
		// overlay fades out.
		fadeOverlay.color = Color.white;

		// init position of content panel off-screen
		float panelHeight = GetComponent<RectTransform> ().sizeDelta.y;
		// Moves the panel down by this object's own height so it starts out of view;
		// HideParentSection uses the same offset.
		parentSectionPanel.anchoredPosition = new Vector2 (0, -panelHeight);
	}

	public void ShowParentSection(int activityIndex) {
		fadeOverlay.color = Color.white;
		SwitchActivity (activityIndex);
		// Kill(false) stops the old slide without completing it, so an interrupted close never
		// reaches manager.OnCloseComplete.
		if (slideTween != null) {
			slideTween.Kill (false);
		}
		slideTween = parentSectionPanel.DOAnchorPos (Vector2.zero, 0.5f);
		slideTween.OnComplete(manager.OnOpenComplete);
	}

	public void HideParentSection() {
		if (slideTween != null) {
			slideTween.Kill (false);
		}
		DismissActiveModals ();
		float panelHeight = GetComponent<RectTransform> ().sizeDelta.y;
		slideTween = parentSectionPanel.DOAnchorPos (new Vector2(0, -panelHeight), 0.5f);
		slideTween.OnComplete (manager.OnCloseComplete);
	}

	/// <summary>
	/// sectionIndex is expected to be 0 (tips), 1 (activities) or 2 (journal), in the same order as
	/// sectionButtons.
	/// </summary>
	public void SwitchSection(int sectionIndex) {
		currentSectionIndex = sectionIndex;
		switch (sectionIndex) {
		case 0:
			currentSection = ParentActivitySection.TIPS;
			currentSectionName = "tips";
			break;
		case 1:
			currentSection = ParentActivitySection.ACTIVITIES;
			currentSectionName = "activities";
			break;
		case 2:
			currentSection = ParentActivitySection.JOURNAL;
			currentSectionName = "journal";
			if (AnalyticsEventManager.Instance != null) {
				AnalyticsEventManager.Instance.SendEvent ("Parents", "Journal");
			}
			break;
		}

		SetButtonStates ();
		FadeAndLoadSection ();
	}

	/// <summary>
	/// activityIndex 0–4 follows the order of activityButtons; the chosen section is also shared
	/// with StickerBookManager.
	/// </summary>
	public void SwitchActivity(int activityIndex) {
		currentActivityIndex = activityIndex;
		switch (activityIndex) {
		case 0:
			currentActivity = MainMenuManager.SubMenuSection.RAMPANDROLL;
			currentActivityName = "rampandroll";
			break;
		case 1:
			currentActivity = MainMenuManager.SubMenuSection.SHADOWPLAY;
			currentActivityName = "shadowplay";
			break;
		case 2:
			currentActivity = MainMenuManager.SubMenuSection.GEARUP;
			currentActivityName = "gearup";
			break;
		case 3:
			currentActivity = MainMenuManager.SubMenuSection.WEATHERCONTROL;
			currentActivityName = "weathercontrol";
			break;
		case 4:
			currentActivity = MainMenuManager.SubMenuSection.WATERWAYS;
			currentActivityName = "waterways";
			break;
		}
		StickerBookManager.CurrentSection = currentActivity;

		if (AnalyticsEventManager.Instance != null) {
			string activityName = AnalyticsEventManager.Instance.GetSectionName (currentActivity);
			AnalyticsEventManager.Instance.SendEvent ("Parents", "Activity Buttons", activityName);
		}

		SetButtonStates ();
		DismissActiveModals ();
		FadeAndLoadSection ();
	}

	public void SwitchLanguage() {
		LocalizationManager.Instance.SwitchLanguage ();
		SetButtonStates ();
		FadeAndLoadSection ();
	}

	void SetButtonStates() {
		for (int i = 0; i < sectionButtons.Length; ++i) {
			sectionButtons [i].interactable = true;
		}
		// The current section's button is disabled so it reads as selected; each index must exist
		// in its array.
		sectionButtons [currentSectionIndex].interactable = false;

		for (int i = 0; i < activityButtons.Length; ++i) {
			activityButtons [i].interactable = true;
		}
		activityButtons [currentActivityIndex].interactable = false;
	}

	void FadeAndLoadSection() {
		if (fadeTween != null) {
			// Killing the previous fade drops its pending LoadSectionData, so quick repeated
			// switches load only the last selection.
			fadeTween.Kill (false);
		}
		fadeTween = fadeOverlay.DOColor (Color.white, 0.2f);
		fadeTween.OnComplete (LoadSectionData);
	}

	void LoadSectionData() {
		ClearSection ();
		// Resources.Load looks under a Resources folder, so the XML files must be stored as text
		// assets there.
		string filepath = "Parents/" + currentActivityName + "_" + currentSectionName + "_" + LocalizationManager.Instance.Language;
		TextAsset file = (TextAsset)Resources.Load (filepath, typeof(TextAsset));
		if (file == null) {
			Debug.LogError ("File " + filepath + " does not exist.");
			// On a missing file the content is already cleared and the overlay stays opaque.
			return;
		}
		xmlDoc = XDocument.Parse (file.text);

		PopulateSection ();

		// fade out
		fadeTween = fadeOverlay.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f).SetDelay(0.1f);
	}

	void ClearSection() {
		foreach (Transform child in mainContent.transform) {
			// Screenshots held by a journal are destroyed before the journal object itself.
			if (child.GetComponent<JournalSection> () != null) {
				child.GetComponent<JournalSection> ().DestroyScreenshots ();
			}
			// Only active children are removed, so inactive children placed under mainContent
			// stay. Destroy is deferred to the end of the frame, which keeps this loop stable.
			if (child.gameObject.activeInHierarchy) {
				Destroy (child.gameObject);
			}
		}
	}

	void PopulateSection() {
		IEnumerable<XElement> containers = xmlDoc.Descendants("Container");
		// Tips and activities share one layout: each Item element becomes one accordion entry.
		if (currentSection == ParentActivitySection.TIPS || currentSection == ParentActivitySection.ACTIVITIES) {
			IEnumerable<XElement> items = containers.Descendants ("Item");
			GenerateAccordionItems (mainContent.transform, items);
		} else if (currentSection == ParentActivitySection.JOURNAL) {
			IEnumerable<XElement> descriptions = containers.Descendants ("Description");
			IEnumerable<XElement> texts = containers.Descendants ("Text");

			GameObject newJournalSection = Instantiate (journalSection) as GameObject;
			newJournalSection.SetActive (true);
			newJournalSection.transform.SetParent (mainContent.transform, false);
			JournalSection section = newJournalSection.GetComponent<JournalSection> ();
			section.modal = this.modal;

			// With several Description elements, the last one sets the text.
			foreach (XElement description in descriptions) {
				section.description.text = description.Value;
			}
			foreach (XElement text in texts) {
				GameObject newComponent = GetNewUIComponent (text);
				newComponent.transform.SetParent (newJournalSection.transform, false);
			}
			// Init runs after all text children are attached.
			section.Init ();
		}
	}

	/// <summary>
	/// Maps "learning", "explore" and "upclose" to activity types; any other string falls back to
	/// EXPLORE.
	/// </summary>
	private ActivityType getActivityType(string type) {
		switch(type) {
		case "learning":
			return ActivityType.LEARNING;
		case "explore":
			return ActivityType.EXPLORE;
		case "upclose":
			return ActivityType.CLOSEUP;
		default:
			return ActivityType.EXPLORE;
		}
	}

	void GenerateAccordionItems(Transform parent, IEnumerable<XElement> items) {
		foreach (XElement item in items) {
			GameObject newItem = Instantiate (accordionItem) as GameObject;
			AccordionMenuItem menuItem = newItem.GetComponent<AccordionMenuItem> ();
			menuItem.transform.SetParent(parent, false);
			// Each Item needs Title and Body children; Element returns null for a missing one and
			// .Value then throws.
			menuItem.SetTitle (item.Element ("Title").Value);

			IEnumerable<XElement> texts = item.Element ("Body").Elements ("Text");
			foreach (XElement text in texts) {
				GameObject newComponent = GetNewUIComponent (text);
				menuItem.AddTextItem (newComponent);
			}
			menuItem.Init ();
		}
	}

	GameObject GetNewUIComponent(XElement item) {
		// A Text element needs a "type" attribute of header, standard or bullet; any other type
		// returns null.
		string itemType = item.Attribute ("type").Value;
		switch (itemType) {
		case "header":
			GameObject header = Instantiate (headerText) as GameObject;
			header.GetComponent<Text> ().text = item.Value;
			return header;
		case "standard":
			GameObject standard = Instantiate (standardText) as GameObject;
			standard.GetComponent<Text> ().text = item.Value;
			return standard;
		case "bullet":
			GameObject bullet = Instantiate (bulletText) as GameObject;
			bullet.GetComponent<Text> ().text = item.Value;
			return bullet;
		}
		return null;
	}

	private void DismissActiveModals() {
		// Only the journal owns modals, so nothing is hidden in the other sections.
		if (currentSection == ParentActivitySection.JOURNAL) {
			foreach (Transform child in mainContent.transform) {
				JournalSection section = child.GetComponent<JournalSection> ();
				if (section != null) {
					section.modal.HideModal ();
				}
			}
		}
	}
}
