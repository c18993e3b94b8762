/*
 * Presses a moving body onto the ground below it by applying an impulse against the surface
 * normal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StickToSurface : MonoBehaviour {

	public float stickForce;
	public LayerMask collisionLayers;
	public float speedThreshold;

	private ConstantForce2D force2D;
	private Rigidbody2D body;

	private RaycastHit2D hit;
	void Start() {
		force2D = GetComponent<ConstantForce2D> ();
		body = GetComponent<Rigidbody2D> ();
	}

	void Update() {
		// Draws to the last hit point; before any hit, or after a miss, that point is zero.
		Debug.DrawLine (transform.position, hit.point, Color.red);
	}

	void FixedUpdate() {
		// Slow bodies are left alone, so a body at rest is not pinned.
		if (body.velocity.magnitude < speedThreshold) {
			return;
		}
		// Looks 10 units straight down, only against collisionLayers.
		hit = Physics2D.Raycast (transform.position, -Vector2.up, 10f, collisionLayers);
		if (hit.collider != null) {
			body.AddForce (hit.normal * stickForce * -1f, ForceMode2D.Impulse);
		}
	}

	void OnGUI() {
	}
}
