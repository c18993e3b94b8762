/*
 * Draws a blue gizmo line from this object, showing its AreaEffector2D force as (cos angle, sin
 * angle) × magnitude. For example, an angle of 90 with a magnitude of 2 draws (0, 2).
 */
using UnityEngine;

public class ShowEffectorForce : MonoBehaviour {

	AreaEffector2D effector;
	void OnDrawGizmos(){
		effector = GetComponent<AreaEffector2D> ();
		Vector2 testForce = new Vector2 (Mathf.Sin ((effector.forceAngle + 90.0f) * Mathf.Deg2Rad) * effector.forceMagnitude, Mathf.Sin (effector.forceAngle * Mathf.Deg2Rad) * effector.forceMagnitude);

		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, (Vector2)transform.position + testForce);

	}
}
