/*
 * Pushes any body that starts touching this object straight up in world space, once per contact,
 * using ForceMode2D's default Force mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ImpulseOnCollision : MonoBehaviour {

	public float impulseForce;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter2D(Collision2D other) {
		other.rigidbody.AddForce (Vector2.up * impulseForce);
	}
}
