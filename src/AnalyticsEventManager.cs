/*
 * Hands the menu's, parents' and journal's events and screen views on to Google Analytics, and
 * turns sections and level names into readable names for them. One instance kept across scenes.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class AnalyticsEventManager : MonoBehaviour {

	public static AnalyticsEventManager Instance;
	public GoogleAnalyticsV4 googleAnalytics;

	// In the order of MainMenuManager.SubMenuSection; the codes prefix the games' level names.
	static readonly string[] sectionNames = { "Ramp and Roll", "Shadow Play", "Gear Up", "Weather Control", "Waterways", "Space" };
	static readonly string[] sectionCodes = { "RR", "SP", "GU", "WC", "WW" };

	void Awake () {
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// The tracker set in the inspector, else the first one in the scenes.
	GoogleAnalyticsV4 Tracker () {
		if (googleAnalytics == null) {
			googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
		}
		return googleAnalytics;
	}

	public void SendEvent (string category, string action, string label = null, long value = 0) {
		if (Tracker() == null) return;
		EventHitBuilder hit = new EventHitBuilder().SetEventCategory(category).SetEventAction(action).SetEventValue(value);
		if (label != null) {
			hit.SetEventLabel(label);
		}
		googleAnalytics.LogEvent(hit);
	}

	public void SetScreen (string name) {
		if (Tracker() != null) {
			googleAnalytics.LogScreen(name);
		}
	}

	public string GetSectionName (MainMenuManager.SubMenuSection section) {
		int i = (int)section;
		return i >= 0 && i < sectionNames.Length ? sectionNames[i] : section.ToString();
	}

	// "RR_UpClose" gives "Ramp and Roll Up Close"; other parts are split at their capitals.
	public string GetGameName (string levelName) {
		List<string> words = new List<string>();
		foreach (string part in (levelName ?? "").Split('_', '-', ' ')) {
			if (part.Length == 0) continue;
			int code = System.Array.IndexOf(sectionCodes, part.ToUpperInvariant());
			words.Add(code >= 0 ? sectionNames[code] : Regex.Replace(part, "(?<=[a-z0-9])(?=[A-Z])", " "));
		}
		return string.Join(" ", words);
	}
}
