/*
 * Draws an editor gizmo sphere at the object's position with configurable colour and radius.
 */
using UnityEngine;

public class DrawDebugSphere : MonoBehaviour {

	public Color sphereColor = Color.red;
	public float sphereSize = 1;
	
	void OnDrawGizmos () {
		Gizmos.color = sphereColor;
		Gizmos.DrawSphere(transform.position, sphereSize);
	}

}
