/*
 * Localizes a UI Image sprite and a Text string on the same object, whichever of the two is
 * present. It refreshes them when enabled and on each language change, and unsubscribes when
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

//THIS SCRIPT SETS THE LANGUAGE FOR THE UI
public class LocalizedUIElement : MonoBehaviour
{
	public Sprite englishSprite;
	public Sprite spanishSprite;
	public bool setNative;
	public string englishText;
	public string spanishText;
	Image img;
	Text text;

	void OnEnable()
	{
		img = GetComponent<Image> ();
		text = GetComponent<Text> ();
		LocalizationManager.Instance.OnLanguageChange += SetUI;
		SetUI ();

	}

	void OnDisable()
	{
		LocalizationManager.Instance.OnLanguageChange -= SetUI;
	}
		
	//sets language for the UI text 
	public void SetUI()
	{
		if(img != null)
		{
			img.sprite = LocalizationManager.Instance.Language == "en" ? englishSprite : spanishSprite;

			// SetNativeSize resizes the Image to the new sprite's pixel size, which matters when
			// the English and Spanish sprites differ in size.
			if(setNative == true)
			{
				img.SetNativeSize();
			}
		}

		if(text != null)
		{
			text.text = LocalizationManager.Instance.Language == "en" ? englishText : spanishText;
		}
	}
}
