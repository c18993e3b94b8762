/*
 * On Start, scales the event system's drag threshold by screen density, never below its current
 * value: a threshold of 10 at 320 dpi becomes 20, and a dpi of 0 keeps 10.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		AdjustDragThreshold();
	}
	
	public void AdjustDragThreshold () {
		int defaultThreshold = EventSystem.current.pixelDragThreshold;
		EventSystem.current.pixelDragThreshold = Mathf.Max( defaultThreshold, (int)( defaultThreshold* Screen.dpi / 160) );
	}
	
}
