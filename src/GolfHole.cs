/*
 * Relays trigger enter and exit to inspector events, for any collider at all.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GolfHole : MonoBehaviour {

	public UnityEvent enterHole;
	public UnityEvent exitHole;

	void OnTriggerEnter2D(Collider2D collider) {
		enterHole.Invoke ();
	}

	void OnTriggerExit2D(Collider2D collider) {
		exitHole.Invoke ();
	}
}
