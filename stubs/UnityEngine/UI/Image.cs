// Stand-in for UnityEngine.UI.Image (a sprite on the UI), written from what src/ calls.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;

        public override void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }
}
