/*
 * Collapsible menu entry: a header sized to its title and a body whose children are stacked in a
 * column. The item's own height is tweened with DOTween between header-only and header plus body.
 * Start applies the stored state with no animation. Init must be called once the item is in the
 * hierarchy to lay out the body, and SetTitle resizes the header and reapplies the current state.
 * Update and the layout coroutine share the initializing flag and the framesWaited counter.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AccordionMenuItem : MonoBehaviour
{
    public Text titleText;
    public Image indicator;
    public Sprite openSprite;
    public Sprite closeSprite;
    public RectTransform header;
    public RectTransform body;
    public Vector2 padding;
    private bool isOpen;

    public float openSpeed = 0.4f;
    public float headerPadding = 30;

    private RectTransform selfTransform;
    private Tween expansionTween;

    private bool initializing = false;
    private int framesWaited;

    void Start()
    {
        selfTransform = GetComponent<RectTransform>();
        SetOpen(isOpen, 0);
    }

    void Update()
    {
        if (initializing)
        {
            framesWaited++;
        }
    }

    // We're only going to lay out the body of each item after a call to Init(), as we need our object to be added to the tree to be accurate in our calculations.
    public void Init()
    {
        StartCoroutine(SetBodyHeight());
    }
    

    /// <summary>
    /// Places each body child below the previous one, padding.y apart, then sets the body height to
    /// the total. With padding.y 10 and children 50 and 30 tall, they land at -10 and -70 and the
    /// body becomes 110 tall. The waits let Update count frames first, so child sizes have settled
    /// before they are read.
    /// </summary>
    IEnumerator SetBodyHeight()
    {
        float currentPosition = -padding.y;
        initializing = true;
        yield return new WaitUntil(() => framesWaited > 1);
        foreach (RectTransform t in body)
        {
            t.anchoredPosition = new Vector2(0, currentPosition);
            currentPosition -= t.sizeDelta.y;
            currentPosition -= padding.y;
        }

        yield return new WaitUntil(() => framesWaited > 2);
        initializing = false;
        body.sizeDelta = new Vector2(body.sizeDelta.x, -currentPosition);
    }

    public void ToggleOpen()
    {
        isOpen = !isOpen;
        SetOpen(isOpen, openSpeed);
        indicator.sprite = isOpen ? closeSprite : openSprite;
        indicator.SetNativeSize();
    }

    /// <summary>
    /// Any running size tween is killed first so two tweens never drive sizeDelta at once; width is
    /// kept and only height changes, and a zero time gives no visible animation.
    /// </summary>
    private void SetOpen(bool open, float tweenTime)
    {
        if (expansionTween != null)
        {
            expansionTween.Kill();
        }

        Vector2 targetSize;
        if (open)
        {
            targetSize = new Vector2(selfTransform.sizeDelta.x, header.sizeDelta.y + body.sizeDelta.y);
        }

        else
        {
            targetSize = new Vector2(selfTransform.sizeDelta.x, header.sizeDelta.y);
        }

        expansionTween = selfTransform.DOSizeDelta(targetSize, tweenTime);
    }

    public void AddTextItem(GameObject newItem)
    {
        newItem.transform.SetParent(body, false);
    }

    public void SetTitle(string newTitle)
    {
        titleText.text = newTitle;
        StartCoroutine(WaitAndResizeContent());
    }

    IEnumerator WaitAndResizeContent()
    {
        yield return new WaitForEndOfFrame();
        // Header height is the title height plus headerPadding above and below: a 40-high title
        // with headerPadding 30 gives 100, and the body is moved to -100 so it starts under the
        // header.
        float headerSize = titleText.GetComponent<RectTransform>().sizeDelta.y + headerPadding * 2;
        header.sizeDelta = new Vector2(header.sizeDelta.x, headerSize);
        body.anchoredPosition = new Vector2(body.anchoredPosition.x, headerSize * -1);

        SetOpen(isOpen, 0);
    }

    public void TestTitleSet()
    {
        SetTitle(Random.value > 0.5f ? "Title" : "Title. Really long title. Really really super absurdly long title.");
    }
}
