/*
 * Lays out the header once in Start, sizing every element from
 * ScreenSettings.currentSettings.moreAppsHeaderHeight. Each element is centred vertically at half
 * that height and placed 0.5 in front of the bar.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class MoreAppsHeader : MonoBehaviour
	{
		public GameObject headerBar;
		public GameObject velvatixLogo;
		public GameObject pullButton;
		public GameObject textObject;
		public TextMesh textMesh;

		private float headerHeight;

		// Use this for initialization
		void Start()
		{
			headerHeight = ScreenSettings.currentSettings.moreAppsHeaderHeight;

			headerBar.transform.localScale = new Vector3(50, 1, headerHeight);

			Vector3 tempScale = Vector3.one * headerHeight * 1f;
			velvatixLogo.transform.localScale = tempScale;
			
			Vector3 tempPosition;
			tempPosition = Vector3.zero;
			// For a height of 2, the logo sits at x 1.1 (half its width plus 0.1) and the text at
			// x 2.2 with character size 0.2. The pull button is scaled to 1.6 at x -1, and
			// everything sits at y -1.
			tempPosition.x = headerHeight / 2f + 0.1f;
			tempPosition.y = -(headerHeight / 2f);
			tempPosition.z = -0.5f;
			velvatixLogo.transform.localPosition = tempPosition;
			
			tempPosition = Vector3.zero;
			tempPosition.x = headerHeight + 0.2f;
			tempPosition.y = -(headerHeight / 2f);
			tempPosition.z = -0.5f;
			textObject.transform.localPosition = tempPosition;

			float tempCharaceterSize = 0.1f * headerHeight;
			textMesh.characterSize = tempCharaceterSize;

			tempScale = Vector3.one * headerHeight * 0.8f;
			pullButton.transform.localScale = tempScale;
			
			tempPosition = Vector3.zero;
			tempPosition.x = -(headerHeight / 2f);
			tempPosition.y = -(headerHeight / 2f);
			tempPosition.z = -0.5f;
			pullButton.transform.localPosition = tempPosition;
		}
		
		// Update is called once per frame
		void Update()
		{
		}
	}
}
