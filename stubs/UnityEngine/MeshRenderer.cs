// Stand-in for UnityEngine.MeshRenderer (a Renderer; nothing is drawn), written from what src/ calls.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
