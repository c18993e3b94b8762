/*
 * Keeps the ramp height between 1 and 8, starting at 4, and drives the animator's "height"
 * integer. Start, Up and Down report each height to the learning manager as a coroutine.
 */
using UnityEngine;
using DG.Tweening;

public class RampControls : MonoBehaviour
{
    public Animator rampAnimator;
    public RR_Learning_Manager manager;

    [HideInInspector]
    public int currentHeight = 4;
    int minHeight = 1;
    int maxHeight = 8;

    // Start is called before the first frame update
    void Start()
    {
        rampAnimator.SetInteger("height", currentHeight);
        NotifyManagerOfHeightChange();
    }

    public void Up() {
        // At 8, Up leaves the height at 8 but still notifies the manager.
        currentHeight = Mathf.Min(currentHeight + 1, maxHeight);
        rampAnimator.SetInteger("height", currentHeight);
        NotifyManagerOfHeightChange();
    }

    public void Down()
    {
        currentHeight = Mathf.Max(currentHeight - 1, minHeight);
        rampAnimator.SetInteger("height", currentHeight);
        NotifyManagerOfHeightChange();
    }

    /// <summary>
    /// Unlike Up and Down, this neither clamps the height nor notifies the manager.
    /// </summary>
    public void SetHeight(int newHeight) {
        currentHeight = newHeight;
        rampAnimator.SetInteger("height", currentHeight);
    }

    private void NotifyManagerOfHeightChange() {
        StartCoroutine(manager.OnRampHeightChange(currentHeight));
    }

}
