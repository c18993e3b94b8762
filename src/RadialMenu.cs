/*
 * Three-wedge spinning menu that shows a rotating window onto a longer list of activity sets. One
 * continuous value, totalRotation, drives it all: Update turns it into each wedge's angle. When a
 * wedge wraps from one end of the arc to the other, the content order shifts and activity sets are
 * reparented into the wedges. Drags change totalRotation directly, while releases and clicks tween
 * it to a snapped value. The middle entry of the content order is the current section, published
 * to the sticker book, the main menu and the title.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RadialMenu : MonoBehaviour
{
    public MainMenuManager manager;
    public GameObject[] activitySets;
    private int arrayPos = 0;
    private float[] dragDeltasX = new float[5];
    private float[] dragDeltasY = new float[5];
    private Vector2 lastWorldPos = Vector2.zero; // last position of drag, world space. Our x and y change a lot because of the camera's perspective, so we're only going to look at distance traveled.
    private Vector2 adjustedWorldPos = Vector2.zero;
    private Vector2 lastDelta = Vector2.zero;
    private GameObject[] sortedWedges = new GameObject[3];
    public float wedgeSpacing = 53; // angle in degrees between wedges.
    private float totalRotation = 0; // the equivalent overall rotation of the entire wheel
    private float lastRotation = 0; // last position from a state where we're not rotating, for what basic state we snap to
    public float rotationThreshold; // dividing our beginning and ending point to see if we should be locking in the rotation e.g. back to where we started or move to the next position.
    private Tween rotationTween;
    public GameObject[] wedges; // our wedges that we move around until they're at the right position
    public Image[] wedgeImages;
    public LocalizedUIElement sectionTitle;
    private float wedgeRotationRange;
    private float halfRotationRange;
    /// <summary>
    /// Order of activity-set indices: entries 0 to 2 fill the wedges from highest angle to lowest,
    /// so entry 1 is the centered one. The same array is held by GameManager, and Start reuses it
    /// when present.
    /// </summary>
    private int[] wedgeContentIndex;
    private int[] wedgeFullRotations = new int[3];
    private int[] wedgeCurrentRotations = new int[3];
    private float[] wedgeRotationOffsets;
    public Color activeWedgeColor;
    public Color inactiveWedgeColor;
    private float momentum;
    public float dragMovementRatio = 4.0f;
    private bool dragging = false;
    private bool isLoadingLevel;
    public void RotateOnClick(int direction)
    {
        if (dragging || isLoadingLevel)
        {
            return;
        }

        if (rotationTween != null)
        {
            rotationTween.Complete();
        }

        // A running tween is completed first so totalRotation starts from its destination.
        // lastRotation takes the new target at once, so snap and selection checks measure against
        // where the wheel is heading.
        float targetValue = totalRotation + wedgeSpacing * direction;
        rotationTween = DOTween.To(() => {return totalRotation;}, x => totalRotation = x, targetValue, 0.6f);
        lastRotation = targetValue;
    }

    void Start()
    {
        wedgeRotationRange = wedgeSpacing * 3;
        halfRotationRange = wedgeRotationRange / 2.0f;
        wedgeRotationOffsets = new float[3] {wedgeSpacing, 0, -wedgeSpacing};

        if (GameManager.instance.WedgeContentIndex != null)
        {
            wedgeContentIndex = GameManager.instance.WedgeContentIndex;
        }

        else
        {
            wedgeContentIndex = new int[activitySets.Length];
            
            for (int i = 0; i < activitySets.Length; i++)
            {
                wedgeContentIndex[i] = i;
            }

            GameManager.instance.WedgeContentIndex = wedgeContentIndex;
        }

        // With wedgeSpacing 53, the range is 159 and half is 79.5. 79.5 × 10001 = 795079.5, which
        // is 5000 ranges plus 79.5, so wedge 1 starts at 0°, wedge 0 at 53° and wedge 2 at -53°.
        // The large start keeps totalRotation positive through long backward spins, where C#'s %,
        // which keeps the dividend's sign, would give negative angles.
        totalRotation = (halfRotationRange) * 10001;
        lastRotation = totalRotation;
        rotationAtLastEffect = totalRotation;

        for (int i = 0; i < 3; i++)
        {
            sortedWedges[i] = wedges[i];
            wedgeCurrentRotations[i] = integerQuotient(totalRotation + wedgeRotationOffsets[i], wedgeRotationRange);
            wedgeFullRotations[i] = wedgeCurrentRotations[i];
            // Wedges begin in sorted order, highest angle first, so the first three content
            // entries go straight into them; at least three activity sets are required.
            activitySets[wedgeContentIndex[i]].transform.SetParent(wedges[i].transform, false);
            activitySets[wedgeContentIndex[i]].SetActive(true);
        }

        UpdateWedges();
        SetCurrentActivity();
    }

    void Update()
    {
        if (dragging)
        {
            RotateOnDrag();
        }

        UpdateWedges();
    }

    void RotateOnDrag()
    {
        // this lets us store our change in position when dragging and accumulate a bunch of different samples that we use for momentum. We also compensate for our physical adjustment because of the camera and match it to the wheel number change, kind of like a percentage change.
        adjustedWorldPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        lastDelta = adjustedWorldPos - lastWorldPos;
        dragDeltasX[arrayPos] = lastDelta.x;
        dragDeltasY[arrayPos] = lastDelta.y;
        // Samples fill a five-slot ring, overwriting the oldest once full; dragging right lowers
        // totalRotation.
        arrayPos = (arrayPos + 1) % dragDeltasX.Length;

        totalRotation -= lastDelta.x * dragMovementRatio; 

        lastWorldPos = adjustedWorldPos;
    }

    void UpdateWedges()
    {
        bool localWrap = false;
        for (int i = 0; i < 3; i++)
        {
            float lastWedgeRot = wedges[i].transform.localEulerAngles.z;
            // Each wedge's angle runs from -halfRotationRange up to just under +halfRotationRange.
            // Passing the top, it jumps to the bottom, which is how a wedge leaves one side and
            // reappears on the other.
            float newWedgeRot = (totalRotation + wedgeRotationOffsets[i]) % wedgeRotationRange - halfRotationRange;
            wedges[i].transform.localEulerAngles = new Vector3(0, 0, newWedgeRot);

            float rawDistance = Mathf.Abs(lastWedgeRot - wedges[i].transform.localEulerAngles.z);

            // localEulerAngles reads back in 0–360. A normal step such as 359 to 1 gives a
            // distance near 0 or 360, while a wrap such as 79 to about 280.5 (+79 jumping to
            // -79.5) falls between 90 and 270. A wrap toward a larger reading means rotation rose
            // and shifts the order forward; the opposite shifts it back.
            if (rawDistance > 90 && rawDistance < 270)
            {
                if (wedges[i].transform.localEulerAngles.z > lastWedgeRot)
                {
                    ShiftActivities(1);
                    localWrap = true;
                }
                else
                {
                    ShiftActivities(-1);
                    localWrap = true;
                }
            }

            // color gradation stuff
            if (wedges[i].transform.localEulerAngles.z < 180)
            {
                wedgeImages[i].color = Color.Lerp(activeWedgeColor, inactiveWedgeColor, wedges[i].transform.localEulerAngles.z / halfRotationRange);
            }

            else
            {
                wedgeImages[i].color = Color.Lerp(activeWedgeColor, inactiveWedgeColor, (360 - wedges[i].transform.localEulerAngles.z) / halfRotationRange);
            }
        }

        if (localWrap)
        {
            UpdateActivitiesInWedges();
        }

        // A drag sound plays each time the wheel has moved more than distanceBetweenEffects since
        // the last one.
        if (Mathf.Abs(totalRotation - rotationAtLastEffect) > distanceBetweenEffects)
        {
            PlayDragEffect();
        }
    }

    /// <summary>
    /// Orders sortedWedges by signed angle, highest first, repeating passes of adjacent swaps until
    /// a pass swaps nothing.
    /// </summary>
    void SortWedges () // bubble sort
    {
        bool sorted = false;
        bool swapped = false;
        while (!sorted)
        {
            swapped = false;
            for (int i = 0; i < sortedWedges.Length - 1; i++)
            {
                float firstWedgeRot = sortedWedges[i].transform.localEulerAngles.z;
                float secondWedgeRot = sortedWedges[i+1].transform.localEulerAngles.z;

                if (firstWedgeRot > 180)
                {
                    firstWedgeRot -= 360;
                }

                if (secondWedgeRot > 180)
                {
                    secondWedgeRot -= 360;
                }

                if (firstWedgeRot < secondWedgeRot)
                {
                    swapped = true;
                    GameObject temp = sortedWedges[i];
                    sortedWedges[i] = sortedWedges[i+1];
                    sortedWedges[i+1] = temp;

                }
            }
            
            sorted = !swapped;
        }
    }

    /// <summary>
    /// A positive dir rotates the order left, so [a,b,c,d] becomes [b,c,d,a]; a negative dir
    /// rotates it right, giving [d,a,b,c].
    /// </summary>
    void ShiftActivities(int dir)
    {
        int temp;

        if (dir > 0)
        {
            temp = wedgeContentIndex[0];

            for (int i = 1; i < wedgeContentIndex.Length; i++)
            {
                wedgeContentIndex[i-1] = wedgeContentIndex[i];
            }
            wedgeContentIndex[wedgeContentIndex.Length - 1] = temp;
        }

        else
        {
            temp = wedgeContentIndex[wedgeContentIndex.Length - 1];

            for (int i = wedgeContentIndex.Length - 2; i >= 0; i--)
            {
                wedgeContentIndex[i+1] = wedgeContentIndex[i];
            }
            
            wedgeContentIndex[0] = temp;
        }

        GameManager.instance.WedgeContentIndex = wedgeContentIndex;
    }

    /// <summary>
    /// After sorting, each wedge's current set is moved back under this menu's parent and
    /// deactivated, then the set for its position is parented in. After a forward wrap, the two
    /// sets still visible land back in the same wedges, and only the wedge that wrapped gets new
    /// content.
    /// </summary>
    void UpdateActivitiesInWedges()
    {
        SortWedges();

        for (int i = 0; i < 3; i++)
        {
            RadialMenuActivitySet oldActivitySet = sortedWedges[i].GetComponentInChildren<RadialMenuActivitySet>();
            if (oldActivitySet != null)
            {
                oldActivitySet.transform.SetParent(transform.parent, false);
                oldActivitySet.gameObject.SetActive(false);
            }
            activitySets[wedgeContentIndex[i]].transform.SetParent(sortedWedges[i].transform, false);
            activitySets[wedgeContentIndex[i]].SetActive(true);
        }
        SetCurrentActivity();
    }

    void SetCurrentActivity()
    {
        // An activity set without RadialMenuActivitySet leaves the current section and title
        // unchanged.
        RadialMenuActivitySet currentActivitySet = activitySets[wedgeContentIndex[1]].GetComponent<RadialMenuActivitySet>();
        if (currentActivitySet != null)
        {
            StickerBookManager.CurrentSection = currentActivitySet.section;
             manager.currentSubMenu = currentActivitySet.section;
             MenuActivityList currentActivityList = manager.GetActivitySetData(currentActivitySet.section);
             sectionTitle.englishText = currentActivityList.activityGroupNameEnglish;
             sectionTitle.spanishText = currentActivityList.activityGroupNameSpanish;
             sectionTitle.SetUI();
        }
    }

    #region Drag Methods 

    public void OnDragStart()
    {
        if (isLoadingLevel)
        {
            return;
        }
        dragging = true;
        momentum = 0f;

        adjustedWorldPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        lastWorldPos = adjustedWorldPos;

        if (rotationTween != null)
        {
            rotationTween.Kill();
        }
    }

    public void OnDrag()
    {

    }

    public void OnDragEnd()
    {
        dragging = false;

        // Momentum is the largest-magnitude horizontal sample of the last five, negated to match
        // the drag's effect on rotation and scaled by dragMovementRatio. The buffers are then
        // cleared so the next release sees only its own drag.
        foreach(float dragAmount in dragDeltasX)
        {
            if (Mathf.Abs(dragAmount) > Mathf.Abs(momentum)) // longest drag sample
            {
                momentum = -dragAmount;
            }
        }

        momentum = momentum * dragMovementRatio;

        dragDeltasX = new float[5];
        dragDeltasY = new float[5];
        SnapRotation();
    }

    #endregion

    private void SnapRotation()
    {
        float targetValue = 0;
        // A release closer than rotationThreshold to lastRotation falls back to it. Otherwise the
        // target is exactly one wedgeSpacing from lastRotation in the drag's direction, however
        // far the wheel was dragged.
        if (Mathf.Abs(totalRotation - lastRotation) < rotationThreshold)
        {
            targetValue = lastRotation;
        }

        else if (totalRotation - lastRotation > 0)
        {
            targetValue = lastRotation + wedgeSpacing;
        }

        else
        {
            targetValue = lastRotation - wedgeSpacing;
        }

        // Faster flicks snap quicker: momentum 4 gives 0.25 s, while any momentum below 1,
        // including 0 where 1/0 is infinity, gives the full second.
        float momentumTime = Mathf.Min(1.0f, 1.0f / Mathf.Abs(momentum));
        rotationTween = DOTween.To(() => {return totalRotation;}, x => totalRotation = x, targetValue, momentumTime);
        lastRotation = targetValue;
    }

    private float rotationAtLastEffect;
    private float distanceBetweenEffects = 7.0f;
    public AudioSource dragEffect;
    void PlayDragEffect()
    {
        rotationAtLastEffect = totalRotation;
        dragEffect.Play();
    }

    public int integerQuotient(float dividend, float divisor)
    {
        // Floors rather than truncating, so -1 / 159 gives -1, not 0.
        return (int)Mathf.Floor(dividend/divisor);
    }

    // make these angles easier to interpret
    public float signedAngle(float angle)
    {
        // Maps a 0–360 reading to -180–180, so 307 becomes -53.
        return angle > 180 ? angle - 360 : angle;
    }

    public void OnGameSelected(int gameIndex)
    {        
        // Only acts while the wheel is within rotationThreshold of its snapped target, so taps
        // mid-spin are ignored; isLoadingLevel then blocks further drags and click rotations.
        if (Mathf.Abs(totalRotation - lastRotation) < rotationThreshold && PersistentUI.Instance.CanLoadLevel)
        {
            // We know that our info is in the middle index
            RadialMenuActivitySet currentActivitySet = activitySets[wedgeContentIndex[1]].GetComponent<RadialMenuActivitySet>();
            MenuActivityList currentActivityList = manager.GetActivitySetData(currentActivitySet.section);
            isLoadingLevel = true;
            PersistentUI.Instance.LoadLevel(currentActivityList.activities[gameIndex]);
            
            if (AnalyticsEventManager.Instance != null)
            {
                string ga = AnalyticsEventManager.Instance.GetSectionName(currentActivitySet.section);
                string gaLabel = AnalyticsEventManager.Instance.GetGameName(currentActivityList.activities[gameIndex].levelName);
                AnalyticsEventManager.Instance.SendEvent("Learning Section", ga, gaLabel, 0);
            }
        }
    }

    public void LoadScene(string sceneName)
    {
        if (Mathf.Abs(totalRotation - lastRotation) < rotationThreshold)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        }
    }

}
