// Stand-in for UnityEngine.Graphics (copies pixels into render textures; nothing is drawn), written from what src/ calls.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (dest != null)
            {
                dest.CopyScaled(source, 0, 0, dest.width, dest.height);
            }
        }

        public static void DrawTexture(Rect screenRect, Texture texture)
        {
            RenderTexture.active?.CopyScaled(texture, (int)screenRect.x, (int)screenRect.y, (int)screenRect.width, (int)screenRect.height);
        }
    }
}
