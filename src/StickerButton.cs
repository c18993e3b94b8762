using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class StickerButton : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
	private bool dragging;
	public UnityEvent onClick;

	private Vector3 startPos;

	public void OnBeginDrag(PointerEventData eventData)
	{
		bool newSticker = StickerBookManager.Instance.OnDraggedSticker(eventData);
		if(newSticker == false)
		{
			base.transform.parent.SendMessageUpwards("OnBeginDrag", eventData);

			// Set a flag so we can tell this event completed
			dragging = true;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Tell the ContentController to handle this event, in case it started or is in progress
		if (dragging)
		{
			base.transform.parent.SendMessageUpwards("OnDrag", eventData);
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		// Tell the ContentController to handle this event, in case it started or is in progress
		if (dragging)
		{
			base.transform.parent.SendMessageUpwards("OnEndDrag", eventData);
		}

		dragging = false;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// If this wasn't a drag event, handle this event here
		if (!dragging)
		{
			onClick.Invoke();
		}
	}
}
