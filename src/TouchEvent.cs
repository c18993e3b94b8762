/*
 * Forwards mouse down and up on this object's collider to UnityEvents, ignoring either one while
 * the pointer is over a UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchEvent : MonoBehaviour {

	public UnityEngine.Events.UnityEvent mouseDown;//passed in events
	public UnityEngine.Events.UnityEvent mouseUp;//passed in events

	void OnMouseDown()
	{
		if(EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		mouseDown.Invoke();
	}

	void OnMouseUp()
	{
		// A release over UI skips mouseUp, even if mouseDown was fired.
		if(EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		mouseUp.Invoke();
	}
}
