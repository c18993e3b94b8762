// Stand-in for UnityEngine.EventSystems.IBeginDragHandler (UI event handler), written from what src/ calls.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
