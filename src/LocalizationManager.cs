/*
 * Keeps one persistent instance that holds the current language code, read from the "Language"
 * player preference with "en" as the default. SwitchLanguage toggles the code between "en" and
 * "es", saves it and raises OnLanguageChange so that subscribed components can refresh themselves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//THIS SCRIPT ALLOWS US TO CHANGE LANGUAGES
public class LocalizationManager : MonoBehaviour
{
	static LocalizationManager _instance;
	public delegate void LanguageChangeAction();
	public static LocalizationManager Instance{
		get{
			// If no instance exists yet, one is built on a new GameObject. AddComponent runs
			// Awake, which loads the saved language before the getter returns.
			if(_instance == null){
				GameObject go = new GameObject ("LocalizationManager");
				go.AddComponent<LocalizationManager> ();
				DontDestroyOnLoad (go);
				_instance = go.GetComponent<LocalizationManager> ();
			}
			return _instance;
		}
	}
	string _language;
	public event LanguageChangeAction OnLanguageChange;

	void Awake()
	{
		if(_instance == null){
			_instance = this;
			DontDestroyOnLoad (this);
		}else{
			if(this != _instance){
				Destroy (this.gameObject);
			}
		}

		_language = PlayerPrefs.GetString ("Language", "en");
		// Writing the value back means the key exists in the preferences after the first run, even
		// when the default was used.
		PlayerPrefs.SetString ("Language",_language);
		PlayerPrefs.Save ();
	}

	//a switch in languages
	public void SwitchLanguage()
	{
		// Any code other than "en" becomes "en", so a stored "fr" switches to English rather than
		// Spanish.
		_language = _language == "en" ? "es" : "en";
		PlayerPrefs.SetString ("Language", _language);
		PlayerPrefs.Save ();

		if(OnLanguageChange != null){
			OnLanguageChange ();
		}
	}
	//getting the langauge
	public string Language{
		get {
			return _language;
		}
	}
}
