/*
 * Lets an object follow the pointer while it is held and fires UnityEvents on grab, on each
 * dragged frame and on release. Start picks how screen positions are converted: a RectTransform
 * uses raw pixels, an orthographic main camera uses ScreenToWorldPoint, and otherwise a ray hits
 * the plane at the object's z. Each frame of a drag, it clamps and locks axes, may rotate the
 * object, then moves it by transform or Rigidbody2D. On release it can tween the object to a
 * target, and it records grab and drop points for GetDistanceDragged.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TouchDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public enum TouchMode {PERSPECTIVE, ORTHOGRAPHIC, UI};
	private TouchMode mode;

	public bool uiBlocksInteraction;

	public bool interactable = true;

	public bool lockX;
	public bool lockY;
	public bool rotate;

	public bool useConstraints;
	public Vector2 bottomLeft;
	public Vector2 topRight;

	private bool isBeingDragged;

	/// <summary>
	/// xPos and yPos start at the Start position, so a locked axis keeps that value during drags.
	/// </summary>
	private float xPos;
	private float yPos;
	private float angle;
	Vector2 lastMousePos = Vector2.zero;
	Vector2 adjustedWorldPos = Vector2.zero;

	Vector3 finalAdjustedPosition = Vector3.zero;

	public bool useTarget;
	public Transform targetPosition;

	private Transform initialParent;
	private Vector3 initialPosition;
	private Vector3 lastGrabbedPosition;
	private Vector3 lastDroppedPosition;

	private Tween movementTween;

	public bool overrideRigidbody;
	private Rigidbody2D body;

	public bool usePhysicsMovement;

	public UnityEngine.Events.UnityEvent grabEvent;
	public UnityEngine.Events.UnityEvent dragEvent;
	public UnityEngine.Events.UnityEvent releaseEvent;

	// Use this for initialization
	void Start () {
		if(GetComponent<RectTransform>() != null)
		{
			mode = TouchMode.UI;
		}
		else if(Camera.main.orthographic)
		{
			mode = TouchMode.ORTHOGRAPHIC;
		}
		else
		{
			mode = TouchMode.PERSPECTIVE;
		}
		xPos = transform.position.x;
		yPos = transform.position.y;
		initialPosition = transform.position;
		initialParent = transform.parent;
		body = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if(isBeingDragged)
		{
			PlaceAtPointer();
			dragEvent.Invoke();
		}
	}

	/// <summary>
	/// Runs on both gaining and losing focus. Release fires releaseEvent whenever the object is
	/// interactable, even if no drag is in progress.
	/// </summary>
	void OnApplicationFocus(bool hasFocus)
	{
		Release();
	}

	public Vector2 GetWorldPosition()
	{
		lastMousePos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		if(mode == TouchMode.UI)
		{
			adjustedWorldPos = lastMousePos;
		}
		else if(mode == TouchMode.ORTHOGRAPHIC)
		{
			adjustedWorldPos = Camera.main.ScreenToWorldPoint(lastMousePos);
		}
		else
		{
			adjustedWorldPos = GetWorldPositionOnPlane(lastMousePos,transform.position.z);
		}
		return adjustedWorldPos;
	}

	private void GetAdjustedPosition()
	{
		GetWorldPosition();
		
		if(!lockX)
		{
			
			xPos = adjustedWorldPos.x;
			
			if(useConstraints == true)
			{
				// Clamping to topRight first and then to bottomLeft turns x = 12 into 10 when the
				// bounds are -10 and 10.
				xPos = Mathf.Min(xPos,topRight.x);
				xPos = Mathf.Max(xPos,bottomLeft.x);
			}
		}
		
		if(!lockY)
		{
			yPos = adjustedWorldPos.y;
			
			if(useConstraints == true)
			{
				yPos = Mathf.Min(yPos,topRight.y);
				yPos = Mathf.Max(yPos,bottomLeft.y);
			}
		}
		
		if(rotate)
		{
			// The angle is taken from the screen's bottom-left corner in pixels. For example, a
			// pointer at (100,100) gives 45 degrees and a z rotation of 25, and angles outside 20
			// to 70 degrees leave the rotation unchanged.
			angle = Mathf.Atan2(Input.mousePosition.y,Input.mousePosition.x);
			float rotateAngle = Mathf.Rad2Deg * angle;
			if(rotateAngle > 20f && rotateAngle < 70f)
			{
				transform.rotation = Quaternion.Euler(0,0,rotateAngle - 20f);
			}
		}

		finalAdjustedPosition = new Vector3(xPos,yPos,transform.position.z);
	}
	
	//This function tracks the mouse when it is pressed, allowing the object to follow the mouse
	void OnMouseDown () 
	{
		if(uiBlocksInteraction && EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		Grab();
		
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if(uiBlocksInteraction && EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		Grab();
	}
	public void PlaceAtPointer()
	{
		GetAdjustedPosition();
		if(usePhysicsMovement && body != null)
		{
			// MovePosition takes a Vector2, so the z of the adjusted position is dropped on this
			// path.
			body.MovePosition(finalAdjustedPosition);
		}
		else
		{
			transform.position = finalAdjustedPosition;
		}
	}
	
	//when the cursor is let go, let go of the object
	void OnMouseUp()
	{
		Release();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Release();
	}

	private void Grab()
	{
		if(interactable)
		{
			// Killing a running tween lets a grab take over an object that is still moving to its
			// target or initial position.
			if(movementTween != null)
			{
				movementTween.Kill();
			}
			if(overrideRigidbody && body != null)
			{
				// Making the body kinematic and zeroing its motion stops physics from pulling
				// against the drag. Release makes the body non-kinematic again.
				body.isKinematic = true;
				body.angularVelocity = 0f;
				body.velocity = Vector2.zero;
			}
			isBeingDragged = true;
			lastGrabbedPosition = transform.position;
			grabEvent.Invoke();
		}
	}

	private void Release()
	{
		// The drag always stops, even when the object is not interactable, but the release event
		// and target move need interactable.
		isBeingDragged = false;
		if(interactable)
		{
			lastDroppedPosition = transform.position;
			releaseEvent.Invoke();
			if(overrideRigidbody && body != null)
			{
				body.isKinematic = false;
			}
			if(useTarget)
			{
				SendToTargetPosition();
			}
		}
	}

	public void SendToTargetPosition()
	{
		movementTween = transform.DOMove(targetPosition.position,1f);
	}
	
	public void SendToTargetPosition(float duration)
	{
		movementTween = transform.DOMove(targetPosition.position,duration);
	}

	public void ReturnToInitialPosition()
	{
		movementTween = transform.DOMove(initialPosition,1f);
	}
	
	public void ReturnToInitialPosition(float duration)
	{
		movementTween = transform.DOMove(initialPosition,duration);
	}

	public void ResetParent()
	{
		// With worldPositionStays false, the local position is kept, so the world position may
		// change under the old parent.
		transform.SetParent(initialParent, false);
	}

	public void SetInteractiable(bool canInteract)
	{		
		interactable = canInteract;
	}

	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		// If the ray is parallel to the plane, Raycast gives a distance of 0 and the ray's origin
		// is returned.
		xy.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}

	public float GetDistanceDragged()
	{
		// Both points are recorded at grab and release, before any tween moves the object.
		return Vector3.Distance(lastGrabbedPosition,lastDroppedPosition);
	}
}
