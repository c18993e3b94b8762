/*
 * Captures the screen into PNG files in the data folder, filed under the section being played
 * (StickerBookManager.CurrentSection), for the parents' journal. A file's name holds its section,
 * its number and whether the child got it right: "screenshot_GEARUP_3_correct.png".
 * LoadAllImages gives the correct ones first, each group newest first.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class ScreenshotManager : MonoBehaviour {

	static ScreenshotManager _instance;
	public static ScreenshotManager Instance {
		get {
			if (_instance == null) {
				_instance = new GameObject("ScreenshotManager").AddComponent<ScreenshotManager>();
			}
			return _instance;
		}
	}

	Coroutine delayed;
	public string LastFile { get; private set; }

	// Belongs to the scene, so a capture still waiting dies with it.
	void Awake () {
		_instance = this;
	}

	public void TakeScreenshot (bool correct) {
		StartCoroutine(Capture(StickerBookManager.CurrentSection, correct));
	}

	// A new call replaces one still waiting, so a burst of changes gives one picture once it
	// settles; these scenes have no wrong answer, so it counts as correct.
	public void TakeScreenshotDelayed (float seconds) {
		if (delayed != null) {
			StopCoroutine(delayed);
		}
		delayed = StartCoroutine(CaptureDelayed(StickerBookManager.CurrentSection, seconds));
	}

	IEnumerator CaptureDelayed (MainMenuManager.SubMenuSection section, float seconds) {
		yield return new WaitForSeconds(seconds);
		delayed = null;
		yield return Capture(section, true);
	}

	IEnumerator Capture (MainMenuManager.SubMenuSection section, bool correct) {
		yield return new WaitForEndOfFrame();

		Texture2D tex = new Texture2D(Screen.width, Screen.height);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		int number = Files(section).Select(f => f.number).DefaultIfEmpty(0).Max() + 1;
		string name = "screenshot_" + section + "_" + number + (correct ? "_correct" : "_wrong") + ".png";
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), tex.EncodeToPNG());
		LastFile = name;
		Destroy(tex);
	}

	static IEnumerable<(string path, int number, bool correct)> Files (MainMenuManager.SubMenuSection section) {
		if (!Directory.Exists(Application.persistentDataPath)) yield break;
		foreach (string path in Directory.GetFiles(Application.persistentDataPath, "screenshot_" + section + "_*.png")) {
			string[] parts = Path.GetFileNameWithoutExtension(path).Split('_');
			int number;
			if (parts.Length == 4 && int.TryParse(parts[2], out number)) {
				yield return (path, number, parts[3] == "correct");
			}
		}
	}

	public static List<Texture2D> LoadAllImages (MainMenuManager.SubMenuSection section) {
		List<Texture2D> images = new List<Texture2D>();
		foreach (var file in Files(section).OrderByDescending(f => f.correct).ThenByDescending(f => f.number)) {
			Texture2D tex = new Texture2D(1, 1);
			tex.LoadImage(File.ReadAllBytes(file.path));
			images.Add(tex);
		}
		return images;
	}
}
