// Stand-in for UnityEngine.SpriteRenderer (sprite, colour and flips kept; bounds from the sprite), written from what src/ calls.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                // Rotation is ignored, so a turned sprite keeps its unrotated box; Unity's bounds
                // enclose the rotated sprite.
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                var size = new Vector3(b.size.x * System.Math.Abs(s.x), b.size.y * System.Math.Abs(s.y), b.size.z);
                var center = new Vector3(b.center.x * s.x * (flipX ? -1 : 1), b.center.y * s.y * (flipY ? -1 : 1), 0f);
                return new Bounds(transform.position + center, size);
            }
        }
    }
}
