// Stand-in for UnityEngine.EventSystems.IEventSystemHandler (base of the UI event handlers), written from what src/ calls.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
