/*
 * Measures the screen at Awake and sorts its aspect ratio and size into shared static fields. It
 * then builds the ScreenSettings presets, selects one and applies its orthographic size to this
 * object's Camera. The sorting must run before SetCurrentSettings, which reads both static fields.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class UICamera : MonoBehaviour 
	{
		#region Variables
		public static AspectRatio aspectRatio = AspectRatio.Two_One;
		public static ScreenType screenType;
		public static float aspectRatioRaw;
		#endregion
		
		
		#region Built-in Methods
		void Awake()
		{
			SetAspectRatio();
			SetScreenType();
			
			ScreenSettings.Initialize();
			ScreenSettings.SetCurrentSettings(aspectRatio, screenType);
			
			this.GetComponent<UnityEngine.Camera>().orthographicSize = ScreenSettings.currentSettings.orthographicSize;
		}
		#endregion
		
		
		#region Custom Methods
		/// <summary>
		/// Each check overrides the one before, so the smallest threshold the ratio falls under
		/// wins: 1920x1080 gives 1.78, which is below 1.80 but not below 1.61, so the result is
		/// Sixteen_Nine.
		/// </summary>
		private void SetAspectRatio()
		{
			//store the raw value here, this seems like better practice than setting it in each curve
			aspectRatioRaw = (float)(UnityEngine.Screen.width)/(float)(UnityEngine.Screen.height);
		
			aspectRatio = AspectRatio.Two_One;
			
			if(aspectRatioRaw < 1.80f)
				aspectRatio = AspectRatio.Sixteen_Nine;
			
			if(aspectRatioRaw < 1.61f)
				aspectRatio = AspectRatio.Sixteen_Ten;
			
			if(aspectRatioRaw < 1.51f)
				aspectRatio = AspectRatio.Three_Two;
				
			if(aspectRatioRaw < 1.35f)
				aspectRatio = AspectRatio.Four_Three;
			
			if(aspectRatioRaw < 1.02)
				aspectRatio = AspectRatio.Square;
			
			if(aspectRatioRaw < 0.77f)
				aspectRatio = AspectRatio.Three_Four;
			
			if(aspectRatioRaw < 0.68f)
				aspectRatio = AspectRatio.Two_Three;
			
			if(aspectRatioRaw < 0.63f)
				aspectRatio = AspectRatio.Ten_Sixteen;
			
			if(aspectRatioRaw < 0.57f)
				aspectRatio = AspectRatio.Nine_Sixteen;
			
			if(aspectRatioRaw < 0.51f)
				aspectRatio = AspectRatio.One_Two;
		}
		
		private void SetScreenType()
		{
			float dpi = UnityEngine.Screen.dpi;
			// A dpi below 50, including the 0 Unity reports when it cannot read one, is replaced
			// by 200.
			if(dpi < 50f) { dpi = 200f; }//since when has there been a device with a dpi that low??

			// 1920x1080 at 400 dpi gives 4.8 by 2.7 inches, a diagonal of about 5.5 inches and so
			// Phone; a diagonal above 6 inches counts as Tablet.
			float screenWidthInInches = UnityEngine.Screen.width / dpi;
			float screenHeightInInches = UnityEngine.Screen.height / dpi;
			float screenDiagonalInInches = Mathf.Sqrt((screenWidthInInches * screenWidthInInches) + (screenHeightInInches * screenHeightInInches));
			float tabletSizeThreshold = 6f;
			
			if(screenDiagonalInInches > tabletSizeThreshold)
			{
				screenType = ScreenType.Tablet;
			}
			else
			{
				screenType = ScreenType.Phone;
			}
		}
		#endregion
		
		
	}
}
