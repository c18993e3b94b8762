using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class BackgroundImage : MonoBehaviour
	{
		public float aspectRatio = 2.0f;

		// Use this for initialization
		void Start ()
		{
			Vector3 localScale = Vector3.one;

			localScale.x = ScreenSettings.currentSettings.orthographicSize * aspectRatio * 2;
			localScale.y = ScreenSettings.currentSettings.orthographicSize * 2;

			transform.localScale = localScale;
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}
	}
}
