// Stand-in for UnityEngine.EventSystems.IEndDragHandler (UI event handler), written from what src/ calls.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
