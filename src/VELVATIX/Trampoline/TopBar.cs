/*
 * Places the bar at a y equal to the orthographic size and sets the background's z scale to the
 * configured bar height when the object starts.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
    public class TopBar : MonoBehaviour
    {
	public GameObject backgroundObject;

	void Start()
	{
	    transform.position = new Vector3(0.0f, ScreenSettings.currentSettings.orthographicSize, 0.0f);
	    Vector3 backgroundScale = backgroundObject.transform.localScale;
	    backgroundScale.z = ScreenSettings.currentSettings.topBarHeight;
	    backgroundObject.transform.localScale = backgroundScale;
	}

	// Update is called once per frame
	void Update()
	{
	}
    }
}
