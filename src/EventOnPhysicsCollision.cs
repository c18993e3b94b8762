/*
 * Forwards 2D collision enter, stay and exit callbacks to inspector events; EnableEvents and
 * DisableEvents turn all three on or off together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EventOnPhysicsCollision : MonoBehaviour {

	public UnityEvent enterEvent;
	public UnityEvent stayEvent;
	public UnityEvent exitEvent;

	public bool eventsEnabled = true;

	// Use this for initialization
	void Start () {
	
	}

	void OnCollisionEnter2D (Collision2D col) {
		if (!eventsEnabled) {
			return;
		}
		enterEvent.Invoke ();
	}

	void OnCollisionStay2D (Collision2D col) {
		if (!eventsEnabled) {
			return;
		}
		stayEvent.Invoke ();
	}

	void OnCollisionExit2D (Collision2D col) {
		if (!eventsEnabled) {
			return;
		}
		exitEvent.Invoke ();
	}

	public void EnableEvents() {
		eventsEnabled = true;
	}

	public void DisableEvents() {
		eventsEnabled = false;
	}
}
