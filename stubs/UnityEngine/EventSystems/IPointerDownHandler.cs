// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (UI event handler), written from what src/ calls.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
