// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (UI event handler), written from what src/ calls.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
