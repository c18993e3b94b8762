// Stand-in for UnityEngine.UI.RawImage (a texture on the UI), written from what src/ calls.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture;

        public override void SetNativeSize()
        {
            if (texture != null)
            {
                rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
            }
        }
    }
}
