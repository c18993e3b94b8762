/*
 * Overlay that fades a background color and a raw image in and out with DOTween. While shown, the
 * background catches raycasts so input beneath is blocked; while hidden, it lets them through. The
 * visible field only sets the starting state in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ModalImage : MonoBehaviour
{
    public RawImage imageElement;
    private RectTransform imageRect;
    private RectTransform rectTransform;
    private Image backgroundImage;
    public Color backgroundColor;
    public float imageInset = 0.9f;
    public float fadeTime = 0.3f;
    public bool visible = false;
    private Tween bgTween;
    private Tween imgTween;

    void Start()
    {
        backgroundImage = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
        imageRect = imageElement.GetComponent<RectTransform>();

        if (visible)
        {
            imageElement.color = Color.white;
            backgroundImage.color = backgroundColor;
        }

        else
        {
            imageElement.color = Color.clear;
            backgroundImage.color = Color.clear;
            backgroundImage.raycastTarget = false;
        }
    }

    public void ShowModal()
    {
        backgroundImage.raycastTarget = true;
        // Kill(true) completes the previous fades, jumping them to their end colors, before the
        // new ones start; imgTween is always set together with bgTween, so checking one covers
        // both.
        if (bgTween != null)
        {
            bgTween.Kill(true);
            imgTween.Kill(true);
        }

        bgTween = backgroundImage.DOColor(backgroundColor, fadeTime);
        imgTween = imageElement.DOColor(Color.white, fadeTime);
    }

    public void HideModal()
    {
        backgroundImage.raycastTarget = false;
        if (bgTween != null)
        {
            bgTween.Kill(true);
            imgTween.Kill(true);
        }

        bgTween = backgroundImage.DOColor(Color.clear, fadeTime);
        imgTween = imageElement.DOColor(Color.clear, fadeTime);
    }

    public void SetImage(Texture2D tex)
    {
        imageElement.transform.localScale = Vector3.one;
        imageElement.texture = tex;
        imageElement.SetNativeSize();

        // Fits the image to a fraction of the modal's width: a 2000-wide texture in a 1000-wide
        // modal with imageInset 0.9 is scaled uniformly by 0.45.
        float targetMultiplier = rectTransform.rect.width / imageRect.sizeDelta.x * imageInset;
        imageElement.transform.localScale = new Vector3(targetMultiplier, targetMultiplier, targetMultiplier);
    }
}
