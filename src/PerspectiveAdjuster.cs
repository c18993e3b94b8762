/*
 * Turns this object about its Y axis and moves its local Z as the target travels between
 * targetMinX and targetMaxX. For example, with min 0, max 10 and target x 5, both values land
 * halfway; Mathf.Lerp clamps, so outside the range they hold their end values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PerspectiveAdjuster : MonoBehaviour {

	public Transform targetTransform;
	public float targetMinX;
	public float targetMaxX;

	public float minRot;
	public float maxRot;

	public float minZ;
	public float maxZ;

	void Update () {
		float targetXPos = (targetTransform.position.x - targetMinX) / (targetMaxX - targetMinX);

		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, Mathf.Lerp(minRot, maxRot, targetXPos), transform.localEulerAngles.z);
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, Mathf.Lerp (minZ, maxZ, targetXPos));
	}
}
