/*
 * On any collision, fires the other object's DespawnEvent if it has one, then this object's event,
 * and returns the other object to SimplePool when despawn is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DespawnOnCollision : MonoBehaviour {

	public UnityEvent collisionEvent;
	public bool despawn = true;

	void OnCollisionEnter2D (Collision2D col) {
		DespawnEvent dEvent = col.gameObject.GetComponent<DespawnEvent> ();
		if (dEvent != null) {
			dEvent.InvokeEvents ();
		}
		collisionEvent.Invoke ();

		if (despawn) {
			SimplePool.Despawn (col.gameObject);
		}
	}
}
