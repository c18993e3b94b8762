/*
 * Lets the mouse carry a physics object. The object follows the pointer while held and stops dead
 * when grabbed and when released.
 */
using UnityEngine;

public class PhysicsObjectDrag : MonoBehaviour
{
	private float xPos, yPos;
	private bool isBeingDragged;
	private Rigidbody2D body;

	private Vector2 lastMousePos = Vector2.zero;
	private Vector2 adjustedWorldPos = Vector2.zero;

	// Use this for initialization
	void Start ()
	{
		xPos = this.transform.position.x;
		yPos = this.transform.position.y;
		body = this.GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isBeingDragged)
		{
			lastMousePos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			// The screen point has z 0; the object's own z is kept below.
			adjustedWorldPos = Camera.main.ScreenToWorldPoint (lastMousePos);
			xPos = adjustedWorldPos.x;
			yPos = adjustedWorldPos.y;
			// Position is set directly each frame, so the body keeps simulating but is dragged
			// back to the pointer.
			this.transform.position = new Vector3 (xPos, yPos, this.transform.position.z);
		}
	}

	/// <summary>
	/// OnMouseDown needs a collider on this object.
	/// </summary>
	private void OnMouseDown()
	{
		Grab ();
	}

	private void OnMouseUp()
	{
		Release ();
	}

	void Grab()
	{
		isBeingDragged = true;
		// Velocity is zeroed at both ends of a drag, so the object is never thrown.
		body.velocity = Vector2.zero;
		body.angularVelocity = 0f;
	}

	public void Release()
	{
		isBeingDragged = false;
		body.velocity = Vector2.zero;
		body.angularVelocity = 0f;
	}
}
