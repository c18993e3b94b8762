/*
 * Turns one pointer into touch events for scene objects. Each frame it reads the first touch, or
 * the left mouse button in Mouse mode, and casts a ray from uiCamera. It sends
 * TrampolineTouchDown, Drag or Up with a TouchInfo to every object the ray hits. Each touch-down
 * increments currentTouchNumber, and drag and up reuse it, which lets receivers match a release to
 * its press. Awake sets Touch mode, and Start caps the frame rate at 60.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class TouchInputHandler : MonoBehaviour
	{
		public Camera uiCamera;
		public int currentTouchNumber;
		
		public enum InputMode
		{
			Mouse,
			Touch
		}
		
		public class TouchInfo
		{
			public int touchNumber;
			public Vector3 position;
			public Vector3 screenPosition;
		}
		
		private InputMode inputMode;
		
		void Awake()
		{
			inputMode = InputMode.Touch;
		}
		
		// Use this for initialization
		void Start () 
		{
			Application.targetFrameRate = 60;
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(inputMode == InputMode.Mouse)
			{
				if(Input.GetMouseButtonDown(0))
				{
					TouchDown(Input.mousePosition);
				}
				else if(Input.GetMouseButton(0))
				{
					TouchDrag(Input.mousePosition);
				}
				else if(Input.GetMouseButtonUp(0))
				{
					TouchUp(Input.mousePosition);
				}
			}
			else if(inputMode == InputMode.Touch && Input.touches.Length > 0)
			{
				// Only the first touch is read, so additional fingers send nothing.
				Touch touch = Input.touches[0];
				
				Vector3 touchPosition = new Vector3(touch.position.x,touch.position.y,0);
				
				if(touch.phase == TouchPhase.Began)
				{
					TouchDown(touchPosition);
				}
				else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					TouchDrag(touchPosition);
				}
				else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					TouchUp(touchPosition);
				}
			}
		}
		
		void TouchDown(Vector3 thePosition)
		{
			currentTouchNumber++;
			Ray ray = uiCamera.ScreenPointToRay(thePosition);
			var hits = Physics.RaycastAll(ray);
			
			foreach(RaycastHit hit in hits)
			{
				TouchInfo touchInfo = new TouchInfo();
				touchInfo.touchNumber = currentTouchNumber;
				touchInfo.position = hit.point;
				touchInfo.screenPosition = thePosition;
				
				// SendMessage reaches every component on the hit object with a matching method,
				// and DontRequireReceiver avoids an error when none has one.
				hit.transform.SendMessage("TrampolineTouchDown",touchInfo, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		void TouchDrag(Vector3 thePosition)
		{
			Ray ray = uiCamera.ScreenPointToRay(thePosition);
			var hits = Physics.RaycastAll(ray);
			
			foreach(RaycastHit hit in hits)
			{
				TouchInfo touchInfo = new TouchInfo();
				touchInfo.touchNumber = currentTouchNumber;
				touchInfo.position = hit.point;
				touchInfo.screenPosition = thePosition;

				hit.transform.SendMessage("TrampolineTouchDrag",touchInfo, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		void TouchUp(Vector3 thePosition)
		{
			Ray ray = uiCamera.ScreenPointToRay(thePosition);
			var hits = Physics.RaycastAll(ray);
			
			foreach(RaycastHit hit in hits)
			{
				TouchInfo touchInfo = new TouchInfo();
				touchInfo.touchNumber = currentTouchNumber;
				touchInfo.position = hit.point;
				touchInfo.screenPosition = thePosition;
			
				hit.transform.SendMessage("TrampolineTouchUp",touchInfo, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
