/*
 * Drives a pressable UI button. Pressing swaps the sprite to downImage, shifts the icon by
 * iconPressedOffset, fires mouseDown and plays an optional AudioSource. Releasing undoes that and
 * fires mouseUp. ShowButton and HideButton slide the button with DOTween between its starting
 * anchored position and that position plus buttonHideOffset.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class BigPressyButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Sprite upImage;
    public Sprite downImage;
    public RectTransform buttonIcon;
    public Vector2 iconPressedOffset;
    RectTransform buttonTransform;
    public Vector2 buttonHideOffset;
    Vector2 initialPosition;
    Color initialTint;

    public bool stayPressed;
    bool isPressed;

    UnityEngine.UI.Image buttonImage;
    Vector2 iconInitialPosition;

    public UnityEvent mouseDown;
    public UnityEvent mouseUp;

    AudioSource source;

    /// <summary>
    /// Caches the icon position, anchored position and tint that the reset, show, hide and press
    /// methods return to, so calling those before Start uses zero vectors and a transparent black
    /// tint.
    /// </summary>
    void Start() {
        source = GetComponent<AudioSource>();
        buttonTransform = GetComponent<RectTransform>();
        buttonImage = GetComponent<UnityEngine.UI.Image>();
        iconInitialPosition = buttonIcon.transform.localPosition;
        initialPosition = buttonTransform.anchoredPosition;
        initialTint = buttonImage.color;
    }

    public void SetIconImage(Sprite newIcon) {
        buttonIcon.GetComponent<UnityEngine.UI.Image>().sprite = newIcon;
    }

    public void SetTint(Color newTint) {
        buttonImage.color = newTint;
    }

    public void ResetButton(bool show = true) {

        isPressed = false;
        buttonImage.sprite = upImage;
        SetTint(initialTint);
        buttonIcon.transform.localPosition = iconInitialPosition;

        if (show) {
            ShowButton();
        }
    }

    public void ShowButton(float duration = 1f) {
        // Killing any running tween on the transform first keeps a show and a hide from fighting,
        // so hiding mid-show starts from wherever the button currently is.
        DOTween.Kill(buttonTransform);
        buttonTransform.DOAnchorPos(initialPosition, duration)
                        .SetEase(Ease.OutBack);
    }
    public void HideButton(float duration = 1f) {
        DOTween.Kill(buttonTransform);
        // Example: initialPosition (0, -200) plus buttonHideOffset (0, -400) slides the button to
        // (0, -600).
        buttonTransform.DOAnchorPos(initialPosition + buttonHideOffset, duration)
                        .SetEase(Ease.InBack);
    }

    public void PressDown() {
        isPressed = true;
        buttonImage.sprite = downImage;
        buttonIcon.transform.localPosition = iconInitialPosition + iconPressedOffset;
    }
    public void PressRelease() {
        isPressed = false;
        buttonImage.sprite = upImage;
        buttonIcon.transform.localPosition = iconInitialPosition;
    }

    public void OnPointerDown(PointerEventData eventData) {

        // Ignores repeat presses while the button is held down, so mouseDown and the sound fire
        // once until PressRelease or ResetButton clears isPressed.
        if (isPressed) return;

        PressDown();

        mouseDown.Invoke();

        if (source != null) {
            source.Play();
        }
    }

    public void OnPointerUp(PointerEventData eventData) {

        // With stayPressed, the release is ignored, so the button stays down and mouseUp never
        // fires until ResetButton or PressRelease is called.
        if (isPressed && stayPressed) return;

        PressRelease();

        mouseUp.Invoke();
    }
}
