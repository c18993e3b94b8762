/*
 * Keeps a body's speed between limits: it sets a start velocity on each enable and caps the speed
 * every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SpeedLimit : MonoBehaviour {

	private Rigidbody2D body;

	public Vector2 startVelocity;
	public float maxVelocity;
	public float minVelocity;
	public float jostleIntensity = 0.1f;

	// Use this for initialization
	void Awake () {
		body = GetComponent<Rigidbody2D> ();
	}

	void OnEnable() {
		// Awake runs before OnEnable, so body is set; re-enabling a pooled object restarts it at
		// startVelocity.
		body.velocity = startVelocity;
	}

	// Update is called once per frame
	void Update () {
		if (body.velocity.magnitude < minVelocity) {
			float e = UnityEngine.Random.value;
			// A random split e of the intensity goes to x and 1-e to y, so the nudge always points
			// up and right.
			body.AddForce (new Vector2 (jostleIntensity * e, jostleIntensity * (1f - e)));
			return;
		}
		body.velocity = Vector2.ClampMagnitude (body.velocity, maxVelocity);
	}
}
