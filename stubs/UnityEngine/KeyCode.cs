// Stand-in for UnityEngine.KeyCode (only the keys src/ names), written from what src/ calls.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32
    }
}
