/*
 * Exposes an inspector-wired UnityEvent that InvokeEvents fires on demand.
 */
using UnityEngine.Events;
using UnityEngine;

public class DespawnEvent : MonoBehaviour {

	public UnityEvent despawnEvent;


	public void InvokeEvents() {
		despawnEvent.Invoke();
	}

}
