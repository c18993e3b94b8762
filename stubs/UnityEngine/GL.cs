// Stand-in for UnityEngine.GL (keeps the loaded projection for Graphics.DrawTexture; nothing is drawn), written from what src/ calls.
namespace UnityEngine
{
    public static class GL
    {
        internal static Matrix4x4? projection;

        public static void LoadIdentity()
        {
        }

        public static void LoadProjectionMatrix(Matrix4x4 mat)
        {
            projection = mat;
        }
    }
}
