/*
 * Shows two textured images, each with a URL button; both start on defaultTexture and are replaced
 * through the two setters.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
    public class SplitFeatureView : MonoBehaviour
    {
	public GameObject leftImageObject;
	public GameObject rightImageObject;
	public URLButton leftButton;
	public URLButton rightButton;
	public Texture2D defaultTexture;

	/// <summary>
	/// Start runs before the first frame, so a texture set before then is overwritten by
	/// defaultTexture.
	/// </summary>
	void Start()
	{
		leftImageObject.GetComponent<Renderer>().material.mainTexture = defaultTexture;
		rightImageObject.GetComponent<Renderer>().material.mainTexture = defaultTexture;
	}

	public void SetLeftTexture(Texture2D theTexture)
	{
		leftImageObject.GetComponent<Renderer>().material.mainTexture = theTexture;
	}

	public void SetRightTexture(Texture2D theTexture)
	{
		rightImageObject.GetComponent<Renderer>().material.mainTexture = theTexture;
	}
    }
}
