/*
 * Shows and hides a UI button either instantly, by toggling its stroke, fill and icon objects, or
 * by tweening its scale between the size captured in Start and zero. Start must run before Show or
 * Hide, and only one scale tween is kept, so each new reveal replaces the last.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UniversalUIButton : MonoBehaviour
{
	
	public RevealMode mode;
	public Image stroke;
	public Image fill;
	public Image icon;
	
	public bool startHidden = true;
	public const float scaleDuration = 0.2f;
	
	private Tween scaleTween;
	
	[HideInInspector] public Button button;
	[HideInInspector] public RectTransform selfTransform;
	
	private Vector2 initialScale;
	private Vector2 initialPosition;
	
	// Use this for initialization
	void Start ()
	{
		
		button = GetComponent<Button>();
		
		selfTransform = GetComponent<RectTransform>();
		initialScale = selfTransform.localScale;
		initialPosition = selfTransform.anchoredPosition;
		
		if (startHidden) {
			// Zero duration and delay so a hidden button starts collapsed rather than visibly
			// shrinking.
			Hide(0, 0);
		}
		
	}
	
	public void SetIcon(Sprite sprite, bool setNative = true) {
		icon.sprite = sprite;
		if(setNative) {
			icon.SetNativeSize();
		}
	}
	
	public void SetColor(Color color) {
		fill.color = color;
	}
	
	public void SetStrokeColor(Color color) {
		stroke.color = color;
	}
	
	public void SetInteractive(bool interactable) {
		if (button != null) {
			button.interactable = interactable;
		}
	}
	
	public void Show(float duration = scaleDuration, float delay = 0) {
		SetInteractive(true);
		switch (mode) {
		case RevealMode.NONE:
			stroke.gameObject.SetActive(true);
			fill.gameObject.SetActive(true);
			icon.gameObject.SetActive(true);
			break;
		case RevealMode.SCALE:
			// Killing without completing leaves the scale where it was, so the new tween continues
			// from there instead of two tweens fighting over it.
			if (scaleTween != null) {
				scaleTween.Kill(false);
			}
			scaleTween = selfTransform.DOScale(initialScale, duration).SetDelay(delay);
			break;
		}
	}
	
	public void Hide(float duration = scaleDuration, float delay = 0) {
		SetInteractive(false);
		switch (mode) {
		case RevealMode.NONE:
			stroke.gameObject.SetActive(false);
			fill.gameObject.SetActive(false);
			icon.gameObject.SetActive(false);
			break;
		case RevealMode.SCALE:
			if (scaleTween != null) {
				scaleTween.Kill(false);
			}
			scaleTween = selfTransform.DOScale(Vector2.zero, duration).SetDelay(delay);
			break;
		}
	}
	
	/// <summary>
	/// Jumps the running scale tween to its end value; the drawer calls this before each Show or
	/// Hide so staggered reveals start from a settled scale.
	/// </summary>
	public void FinishTween() {
		if (scaleTween != null) {
			scaleTween.Complete();
		}
	}

	public enum RevealMode {
		
		NONE,
		SCALE
		
	}
	
}
