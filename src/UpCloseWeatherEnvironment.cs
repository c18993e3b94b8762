/*
 * Switches a backdrop between neutral, hot and cold scene objects, and holds an animation clip
 * plus outfit and clip names for each of three characters. ResetScene, which also runs at Start,
 * shows only the neutral scene. SetScene hides the neutral scene and shows either the hot or the
 * cold one.
 */
using UnityEngine;
using GAF.Core;

public class UpCloseWeatherEnvironment : MonoBehaviour
{

	public GameObject hotScene;
	public GameObject neutralScene;
	public GameObject coldScene;

	public WCUCharacter dot;
	public WCUCharacter del;
	public WCUCharacter dee;

	public Transform characterPosition; //where the default item images are positioned before outfit is selected
	private string headItem = "default", bodyItem = "default", feetItem = "default";

	// Use this for initialization
	void Start()
	{
		ResetScene();
	}

	public void ResetScene()
	{
		neutralScene.SetActive(true);
		hotScene.SetActive(false);
		coldScene.SetActive(false);
	}


	public void ResetCharacters()
	{
		dot.clip.gameObject.SetActive(false);
		del.clip.gameObject.SetActive(false);
		dee.clip.gameObject.SetActive(false);
	}

	public void SetScene(WC_UpClose_Manager.EnvironmentType env)
	{
		// The neutral scene is hidden for any value, but only HOT and COLD switch a scene on, so
		// any other value leaves the hot and cold scenes as they were.
		neutralScene.SetActive(false);

		switch (env)
		{
			case WC_UpClose_Manager.EnvironmentType.HOT:
				hotScene.SetActive(true);
				coldScene.SetActive(false);
				break;

			case WC_UpClose_Manager.EnvironmentType.COLD:
				hotScene.SetActive(false);
				coldScene.SetActive(true);
				break;
		}
	}

	//organize structs by character (dot, del, dee)
	[System.Serializable]
	public struct WCUCharacter
	{
		/// <summary>
		/// Each entry pairs one character's animation clip with the names of its hot and cold
		/// outfits and clips.
		/// </summary>
		public GAFMovieClip clip;
		public string hotOutfit;
        public string hotClip;
		public string coldOutfit;
        public string coldClip;
	}
}
