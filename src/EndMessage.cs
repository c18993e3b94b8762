/*
 * Shows a result panel: an icon and a clip picked by the same index, tinted with a success or fail
 * color.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent (typeof (AudioSource))]
public class EndMessage : MonoBehaviour {

	public GameObject resultContainer;

	/// <summary>
	/// resultIcons and resultClips are parallel arrays; an index must be valid in both.
	/// </summary>
	public Sprite[] resultIcons;
	public AudioClip[] resultClips;
	public Image resultIconDisplay;

	public Image colorCode;
	public Color successColor;
	public Color failColor;

	public GameObject logButton;
	public GameObject replayButton;

	AudioSource source;

	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource> ();
	}
	
	/// <summary>
	/// source is set in Start, so this must not be called before Start has run.
	/// </summary>
	public void SetSuccessState(int index) {
		resultIconDisplay.sprite = resultIcons [index];
		colorCode.color = successColor;
		source.clip = resultClips [index];
		source.Play ();
	}

	public void SetFailState(int index) {
		resultIconDisplay.sprite = resultIcons [index];
		colorCode.color = failColor;
		source.clip = resultClips [index];
		source.Play ();
	}

	public void SetResultsVisible(bool visible) {
		resultContainer.SetActive (visible);
	}
}
