/*
 * Slides a UI panel between two anchored Y positions, and also moves the main camera between two Y
 * values when moveCamera is set. Toggle flips isOpen, reapplies both positions and inverts every
 * toggleItems entry.
 */
using UnityEngine;

public class ToggleDrawer : MonoBehaviour {

    public float openY;
    public float closedY;

    public bool moveCamera = false;
    public float camOpenY;
    public float camClosedY;

    RectTransform rTrans;

    public bool isOpen = true;

    public GameObject[] toggleItems;

    // Use this for initialization
    void Start () {
        rTrans = GetComponent<RectTransform>();
        SetPositions();
	}
	
	// Update is called once per frame
	void Update () {
    }

    public void Toggle() {
        isOpen = !isOpen;
        SetPositions();
        ToggleItems();
    }

    /// <summary>
    /// Only Y changes here; the panel's X and the camera's X and Z are kept.
    /// </summary>
    void SetPositions() {

        if (isOpen) {
            rTrans.anchoredPosition = new Vector2(rTrans.anchoredPosition.x, openY);

            if (moveCamera) {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, camOpenY, Camera.main.transform.position.z);
            }
        }
        else {
            rTrans.anchoredPosition = new Vector2(rTrans.anchoredPosition.x, closedY);

            if (moveCamera) {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, camClosedY, Camera.main.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Start never sets these items, so their scene state must already match the starting isOpen.
    /// Each one is inverted from what activeSelf reports.
    /// </summary>
    void ToggleItems() {
        for (int x = 0; x < toggleItems.Length; x++) {
            toggleItems[x].SetActive(!toggleItems[x].activeSelf);
        }
    }
}
