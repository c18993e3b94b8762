/*
 * Slows bodies inside this trigger, on each enabled axis, only while they move in the drag
 * direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GAF.Core;

public class DirectionalDrag : MonoBehaviour {

	public bool useX;
	public bool useY;

	public Vector2 dragDirection;

	public float dragCoefficientX;
	public float dragCoefficientY;

	private float newXVelocity;
	private float newYVelocity;

	private float linearMultX;
	private float linearMultY;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerStay2D (Collider2D other) {
		Rigidbody2D body = other.attachedRigidbody;
		newXVelocity = body.velocity.x;
		newYVelocity = body.velocity.y;
		// For example, coefficient 2 with a 0.02 fixed step gives 0.96, a 4% loss of speed each
		// physics step.
		linearMultX = (1f - dragCoefficientX * Time.fixedDeltaTime);
		linearMultY = (1f - dragCoefficientY * Time.fixedDeltaTime);
		if (useX) {
			// A zero direction component drags both ways; Mathf.Sign(0) is 1, so a body at rest
			// counts as moving positive.
			if (dragDirection.x == 0f || Mathf.Sign (body.velocity.x) == Mathf.Sign (dragDirection.x)) {
				newXVelocity = newXVelocity * linearMultX;
			}
		}
		if (useY) {
			if (dragDirection.y == 0f || Mathf.Sign (body.velocity.y) == Mathf.Sign (dragDirection.y)) {
				newYVelocity = newYVelocity * linearMultY;
			}
		}
		body.velocity = new Vector2 (newXVelocity, newYVelocity);
	}
}
