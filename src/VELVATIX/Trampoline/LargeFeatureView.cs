/*
 * Pushes button text, button colour and the feature image onto child renderers of one large
 * feature block. Start shows defaultTexture, replacing any texture that was set before Start ran.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class LargeFeatureView : MonoBehaviour
	{
		public GameObject imageObject;
		public GameObject buttonObject;
		public TextMesh buttonTextMesh;
		public Transform nextPosition;
		public Texture2D defaultTexture;

		// Use this for initialization
		void Start()
		{
			imageObject.GetComponent<Renderer>().material.mainTexture = defaultTexture;
		}

		public void SetButtonText(string theText)
		{
			buttonTextMesh.text = theText;
		}

		public void SetButtonColor(Color theColor)
		{
			buttonObject.GetComponent<Renderer>().material.color = theColor;
		}

		public void SetFeatureTexture(Texture2D theTexture)
		{
			imageObject.GetComponent<Renderer>().material.mainTexture = theTexture;
		}
	}
}
