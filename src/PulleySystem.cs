/*
 * Draws two black ropes from a hook, one to a child point of this object and one to a child point
 * of the lifted object, updating their far ends every frame. Each trigger entry lowers this object
 * slightly and tilts the lifted object, until this object reaches y = -3.1.
 */
using UnityEngine;

public class PulleySystem : MonoBehaviour {

public GameObject liftedObject;
public GameObject weightedObject;
public GameObject hook;
private GameObject weightedPoint;
private GameObject liftedPoint;
private LineRenderer lineToWeight;
private LineRenderer lineToLift;
	// Use this for initialization
	void Start () {

		// Both LineRenderers need point 0 set once, at the hook; Update then moves only point 1 on
		// each.
		lineToWeight = GetComponent<LineRenderer>();
		lineToWeight.SetPosition(0,hook.transform.position);
		lineToWeight.SetWidth(0.05f,0.05f);
		lineToWeight.material.color = Color.black;

		lineToLift = liftedObject.GetComponent<LineRenderer>();
		lineToLift.SetPosition(0,hook.transform.position);
		lineToLift.SetWidth(0.05f,0.05f);
		lineToLift.material.color = Color.black;

		// Fixed child indices: this object needs at least 4 children and liftedObject at least 7,
		// or GetChild throws.
		weightedPoint = transform.GetChild(3).gameObject;
		liftedPoint = liftedObject.transform.GetChild(6).gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		lineToWeight.SetPosition(1,weightedPoint.transform.position);
		lineToLift.SetPosition(1,liftedPoint.transform.position);
	}

	void OnTriggerEnter2D (Collider2D other) {
		// Each drop is 0.015 units, so from y = 0 about 207 trigger entries reach the -3.1 limit.
		if(transform.position.y > -3.1) {
			Vector3 pos = transform.position;
			pos.y -= .015f;
			transform.position = pos;
		    liftObject(liftedObject);
			
		}
	}

	void liftObject (GameObject other){
	
		Quaternion rot = other.transform.rotation;
		// This changes the raw z component of the quaternion, not an Euler angle in degrees.
		rot.z -= .005f;
		other.transform.rotation = rot;

			
	}
}
