// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (UI event handler), written from what src/ calls.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
