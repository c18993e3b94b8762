/*
 * Clicking cycles which single object in the list is active. On Start, objectIndex is 0, so the
 * first entry is shown.
 */
using UnityEngine;

public class TappableFenceObject : MonoBehaviour {

	public GameObject[] swappableObjectList;
	int objectIndex;



	// Use this for initialization
	void Start () {
		SetCorrectItemActive ();
	}
	

    void OnMouseDown() {
		// With an empty list, the modulo by zero throws.
		objectIndex = (objectIndex + 1) % swappableObjectList.Length;
		SetCorrectItemActive ();
	}

	void SetCorrectItemActive() {
		for (int i = 0; i < swappableObjectList.Length; i++) {
			if (i == objectIndex) {
				swappableObjectList[i].SetActive (true);
			} else {
				swappableObjectList[i].SetActive (false);
			}
		}
	}
}
