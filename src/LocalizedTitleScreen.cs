/*
 * Chooses the English or Spanish textures for the play button's normal and pressed states and for
 * the background. The choice is made once in Start, so a language switch after that does not
 * change these textures.
 */
using UnityEngine;
using VELVATIX.Trampoline;

public class LocalizedTitleScreen : MonoBehaviour
{

	public PlayButton playButton;
	public MeshRenderer backgroundImage;
	public Texture2D playUpEn;
	public Texture2D playDownEn;
	public Texture2D playUpEs;
	public Texture2D playDownEs;
	public Texture2D backgroundEn;
	public Texture2D backgroundEs;
	
	void Start ()
	{
		// Every language other than "en" takes the Spanish branch.
		if(LocalizationManager.Instance.Language == "en")
		{
			playButton.displayObject.GetComponent<MeshRenderer>().material.mainTexture = playUpEn;
			playButton.pressedTexture = playDownEn;
			backgroundImage.material.mainTexture = backgroundEn;
		}
		else
		{
			playButton.displayObject.GetComponent<MeshRenderer>().material.mainTexture = playUpEs;
			playButton.pressedTexture = playDownEs;
			backgroundImage.material.mainTexture = backgroundEs;
		}
	}
}
