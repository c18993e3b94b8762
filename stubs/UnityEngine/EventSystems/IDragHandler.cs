// Stand-in for UnityEngine.EventSystems.IDragHandler (UI event handler), written from what src/ calls.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
