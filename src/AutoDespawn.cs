/*
 * Each frame, hands the object to SimplePool.Despawn once it is below despawnHeight.
 */
using UnityEngine;

public class AutoDespawn : MonoBehaviour {
	
	public float despawnHeight = -10f;
	
	void Update () {
		if (transform.position.y < despawnHeight) {
			SimplePool.Despawn(gameObject);
		}
	}
	
}
