/*
 * Forwards 2D trigger enter, stay and exit to inspector events. With limitEvents set, each event
 * fires at most once between two Update calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EventOnPhysicsTrigger : MonoBehaviour {

	public bool limitEvents;

	public UnityEvent enterEvent;
	public UnityEvent stayEvent;
	public UnityEvent exitEvent;

	private bool enterTriggered = false;
	private bool stayTriggered = false;
	private bool exitTriggered = false;

	public bool eventsEnabled = true;

	// Use this for initialization
	void Start () {
	
	}

	void Update() {
		// Update clears the flags, so with several colliders or physics steps in one frame, only
		// the first callback of each kind gets through.
		enterTriggered = false;
		stayTriggered = false;
		exitTriggered = false;
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (!eventsEnabled || (limitEvents && enterTriggered)) {
			return;
		}
		enterTriggered = true;
		enterEvent.Invoke ();
	}

	void OnTriggerStay2D (Collider2D col) {
		if (!eventsEnabled || (limitEvents && stayTriggered)) {
			return;
		}
		stayTriggered = true;
		stayEvent.Invoke ();
	}

	void OnTriggerExit2D (Collider2D col) {
		if (!eventsEnabled || (limitEvents && exitTriggered)) {
			return;
		}
		exitTriggered = true;
		exitEvent.Invoke ();
	}

	public void EnableEvents() {
		eventsEnabled = true;
	}

	public void DisableEvents() {
		eventsEnabled = false;
	}
}
