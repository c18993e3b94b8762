/*
 * Draws the bounds of the object's 2D collider as a gizmo.
 */
using UnityEngine;

public class ShowColliderBounds : MonoBehaviour {

	void OnDrawGizmos () {
		Collider2D col = GetComponent<Collider2D>();
		if (col == null) return;
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(col.bounds.center, col.bounds.size);
	}
}
