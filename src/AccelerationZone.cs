/*
 * Speeds bodies inside this trigger rightwards until their x velocity reaches targetSpeed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GAF.Core;

public class AccelerationZone : MonoBehaviour {

	public float accelerationRate;
	public float targetSpeed;

	Collider2D collider;

	void Start () {
		collider = GetComponent<Collider2D> ();
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.attachedRigidbody.velocity.x < targetSpeed) {
			// The impulse is scaled by mass, so the velocity change for each physics step equals
			// accelerationRate whatever the body weighs.
			other.attachedRigidbody.AddForce (new Vector2 (accelerationRate * other.attachedRigidbody.mass, 0f), ForceMode2D.Impulse);
		}
	}
}
