/*
 * Puts the English or Spanish sprite on this object's SpriteRenderer. While the component is
 * enabled, it swaps the sprite again whenever the language manager reports a change.
 */
using UnityEngine;
using UnityEngine.UI;

//THIS SCRIPT SETS THE SPRITE FOR THE LANGUAGE
public class LocalizedSprite : MonoBehaviour
{
	public Sprite english;
	public Sprite spanish;
	SpriteRenderer rend;

	void OnEnable()
	{
		rend = GetComponent<SpriteRenderer> ();
		LocalizationManager.Instance.OnLanguageChange += SetSprite;
		SetSprite ();
	}

	void OnDisable()
	{
		LocalizationManager.Instance.OnLanguageChange -= SetSprite;
	}

	public void SetSprite()
	{
		if(rend != null)
		{
			// Any language other than "en" shows the Spanish sprite.
			rend.sprite = LocalizationManager.Instance.Language == "en" ? english : spanish;
		}
	}
}
