using UnityEngine;

namespace VELVATIX.Trampoline
{
    public class ScreenFade : MonoBehaviour
    {

        public Texture2D fadeTexture;		// the texture that will overlay the screen. This can be a black image or a loading graphic
        public bool startClear;
        public int fadeDirection = -1;
        public static class FadeDirection { public const int In = 1; }
        private float alpha = 1.0f;			// the fading/transparency value
        private float fadeSpeed = 0.5f;		// the fading speed
        private int drawDepth = -1000;		// the texture's order in the draw hierarchy: a low number means it renders on top


        void Awake( )
        {
            if( startClear )
            {
                alpha = 0f;
                fadeDirection = -1;
            }
        }

        void OnGUI()
        {
            // fade out/in the alpha value using a direction, a speed and Time.deltaTime to convert the operation to seconds
            alpha += fadeDirection * fadeSpeed * Time.deltaTime;  
            // force (clamp) the number between 0 and 1 because GUI.color uses alpha values between 0 and 1
            alpha = Mathf.Clamp01( alpha );   

            // set color of our GUI (in this case our texture). All color values remain the same & the 'alpha' set to our alpha variable
            GUI.color = new Color( GUI.color.r, GUI.color.g, GUI.color.b, alpha );     // set the alpha value
            GUI.depth = drawDepth;                      // make the black texture render on top (drawn last)
            GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), fadeTexture );  // draw the texture to fit the entire screen area
        }

    }

}
