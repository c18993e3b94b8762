/*
 * A drawer item the child drags out with the pointer. It follows the pointer while dragged; let go
 * over the drawer it goes back to its place, let go out of the drawer it leaves the drawer
 * (inactive, back in place for when it is shown again) and fires onRelease.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DraggableUIDrawerItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public UnityEvent onRelease = new UnityEvent();
	[Tooltip("The drawer's visible area; the parent's rect when unset.")]
	public RectTransform drawerArea;

	Vector2 dragStart;
	Vector3 startPosition;
	float distanceDragged;

	public void OnBeginDrag (PointerEventData eventData) {
		dragStart = eventData.position;
		startPosition = transform.position;
	}

	// A screen-space canvas: world units are pixels.
	public void OnDrag (PointerEventData eventData) {
		transform.position += (Vector3)eventData.delta;
	}

	public void OnEndDrag (PointerEventData eventData) {
		distanceDragged = Vector2.Distance(dragStart, eventData.position);
		transform.position = startPosition;
		if (!OverDrawer(eventData.position)) {
			gameObject.SetActive(false);
			onRelease.Invoke();
		}
	}

	public float GetDistanceDragged () {
		return distanceDragged;
	}

	bool OverDrawer (Vector2 screenPoint) {
		RectTransform area = drawerArea != null ? drawerArea : transform.parent as RectTransform;
		if (area == null) return false;
		Vector3[] corners = new Vector3[4];
		area.GetWorldCorners(corners);
		return screenPoint.x >= corners[0].x && screenPoint.x <= corners[2].x
			&& screenPoint.y >= corners[0].y && screenPoint.y <= corners[2].y;
	}
}
