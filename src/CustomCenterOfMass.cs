/*
 * Sets the sibling Rigidbody2D's center of mass from the inspector value at start, and draws a
 * green sphere at that point when selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CustomCenterOfMass : MonoBehaviour {

	public Vector3 centerOfMass;
	Rigidbody2D body;

	void Start () {
		body = GetComponent<Rigidbody2D> ();
		if (body != null) {
			body.centerOfMass = centerOfMass;
		}
	}

	void OnDrawGizmosSelected () {
		Gizmos.color = Color.green;
		Gizmos.DrawSphere (this.transform.TransformPoint (this.centerOfMass), 0.1f);
	}
}
