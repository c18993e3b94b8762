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
            RenderTexture dest = RenderTexture.active;
            if (dest != null && GL.projection is Matrix4x4 m)
            {
                // The loaded projection takes the rect to -1..1, which spans the target's pixels.
                float sx = m.m00 * dest.width / 2f, sy = m.m11 * dest.height / 2f;
                screenRect = new Rect(screenRect.x * sx + (m.m03 + 1f) * dest.width / 2f, screenRect.y * sy + (m.m13 + 1f) * dest.height / 2f, screenRect.width * sx, screenRect.height * sy);
            }
            dest?.CopyScaled(texture, (int)screenRect.x, (int)screenRect.y, (int)screenRect.width, (int)screenRect.height);
        }
    }
}
