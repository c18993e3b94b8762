// Stand-in for UnityEngine.GL (matrix calls accepted; nothing is drawn), written from what src/ calls.
namespace UnityEngine
{
    public static class GL
    {
        public static void LoadIdentity()
        {
        }

        public static void LoadProjectionMatrix(Matrix4x4 mat)
        {
        }
    }
}
