using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using DG.Tweening;

//This script persists through the entire game and keeps track of all the elements in the gamescene
//Can change what scene is being played

public class PersistentUI : MonoBehaviour
{
	public static PersistentUI Instance;
	public float fadeSpeed = 0.5f;//the speed that we fade out of a scene
	public GameObject backButton;
	public GameObject parentsButton;
	MainMenuManager menuManager;
	Scene activeScene;
	MenuActivity sceneData;
	public static event Action OnBackPressed;
	bool loading;
	public Image fadeOverlay;
	public GameObject loadingGraphic;
	public Color fadeOutColor;//the color that we fade out of
	public Color fadeInColor;//the color that we fade in
	Tween fadeTween;//the animation of the fade
	public DragThresholdUtil dragUtil;//the threshhold in which we drag the screen

	//Audio stuff for when we transition between scenes
	public AudioClip transitionInSound;
	public AudioClip transitionOutSound;
	AudioSource source;

	void Awake()
	{
		if(Instance == null){
			Instance = this;
			DontDestroyOnLoad (this);
		}else{
			if(this != Instance){
				Destroy (this.gameObject);
			}
		}
	}

	void Start()
	{
		source = GetComponent<AudioSource> ();//this gets the audiosource
		activeScene = SceneManager.GetActiveScene ();//this gets the current scene that is playing

			backButton.SetActive(false);//we don't need a back button here
			parentsButton.SetActive(true);//instead we need a parents button

		fadeOverlay.color = fadeInColor;//set color of the fade overlay here
		fadeTween = fadeOverlay.DOColor(fadeOutColor,fadeSpeed);//this is the animation of our fade
		loadingGraphic.SetActive (false);//we want the load graphic to be unactive right now

		if(AnalyticsEventManager.Instance != null)//if we have an instance of analytics
		{
			AnalyticsEventManager.Instance.SetScreen(activeScene.name);//set the scene that we are currently on
		}
	}

	public bool CanLoadLevel
	{
		get{return !loading;}
	}

	public bool Loading
	{
		get{return loading;}
	}

	public void LoadLevel(MenuActivity activity)//this loads the level, similar to the function below
	{
		if(loading == true)
		{
			return;
		}

		sceneData = activity;//we are storing the scenedata as the class Menuactivity

		loading = true;

		if(fadeTween != null)
		{
			fadeTween.Kill (true);//kill the current fade tween animation
		}
		fadeTween = fadeOverlay.DOColor(fadeInColor,fadeSpeed);//initiate our new scene with the fade in process
		source.clip = transitionInSound;
		source.Play ();

		fadeTween.OnComplete(FadeComplete);//we run this function when the animation is complete
	}

	//this function loads a new level, you can see the functions using OnComplete, this means when the fade is done it will call on other functions
	public void LoadLevel(string sceneName)
	{
		if(loading == true)
		{
			return;
		}

		sceneData = new MenuActivity();
		sceneData.levelName = sceneName;

		loading = true;

		if(fadeTween != null)
		{
			fadeTween.Kill (true);
		}
		fadeTween = fadeOverlay.DOColor(fadeInColor,fadeSpeed);
		source.clip = transitionInSound;
		source.Play ();
		fadeTween.OnComplete(FadeComplete);
	}

	//when fading is complete, you activate the coroutine of loading the scene asyncly (in the backgruond)
	void FadeComplete()
	{
		SetLoadingGraphicActive();
		StartCoroutine (LoadingCoroutine ());
	}

	//this coroutine activates the loading of a scene asyncly, until the scene is loaded or done, you activate the OnloadComplete function
	//which displays the new scene
	IEnumerator LoadingCoroutine()
	{
		activeScene = SceneManager.GetActiveScene ();

		AsyncOperation loadOp = SceneManager.LoadSceneAsync (sceneData.levelName);

		while(!loadOp.isDone){yield return loadOp.isDone;}//this waits until the load is finished to load the next scene

		OnLoadComplete ();

	}

	//the following functions setup the scene after the loading is complete
	void OnLoadComplete()
	{
        PlayIntroMovie();
		activeScene = SceneManager.GetActiveScene ();

		if(AnalyticsEventManager.Instance != null)
		{
			AnalyticsEventManager.Instance.SetScreen(activeScene.name);
		}

		loading = false;
		SetLoadingGraphicActive();//there is a little logo that goes by when the game loads a level

		SetButtonsForScene();//set the buttons for the current scene
		if(fadeTween != null)
		{
			fadeTween.Kill(true);
		}
		fadeTween = fadeOverlay.DOColor(fadeOutColor,fadeSpeed);//this fades the scene out to reveal the next scene
		source.clip = transitionOutSound;
		source.Play ();
		dragUtil.AdjustDragThreshold ();
	}

	void SetButtonsForScene()
	{
		//If we are back at the main menu
		if(activeScene.name == "MainMenu")
		{
			if(menuManager == null)
			{
				menuManager = MainMenuManager.Instance;
			}

			int parentState = PlayerPrefs.GetInt("ReturnToParents", 0);
			if(parentState > 0)
			{
				menuManager.OpenParentsMenu();

				int section = PlayerPrefs.GetInt("LastParentsSection", 0);

				menuManager.parentsSection.SwitchActivity(section);
				menuManager.parentsSection.SwitchSection(2);

				backButton.SetActive(true);
				parentsButton.SetActive(false);
			}
			//Hide back button
			else
			{
				backButton.SetActive(false);
				parentsButton.SetActive(true);
			}
			PlayerPrefs.SetInt("ReturnToParents", 0);
        }
		//Otherwise
		else
		{
			backButton.SetActive(true);
			parentsButton.SetActive(false);
		}
	}

    void PlayIntroMovie()
    {
        if (sceneData != null && sceneData.introMovie != null)
        {
            Handheld.PlayFullScreenMovie(sceneData.introMovie, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        }
    }

	void SetLoadingGraphicActive()
	{
		loadingGraphic.SetActive(loading);//we set the graphic active when we are loading
	}

	//this happens when the back button is pressed, you go back to the main menu or you go to the main menu
	public void OnBackButton()
	{
		if(loading == true)
		{
			return;
		}
		if(OnBackPressed != null)
		{
			OnBackPressed();
		}

		if(activeScene.name == "MainMenu")
		{
			if(menuManager == null)
			{
				menuManager = MainMenuManager.Instance;
			}
			menuManager.CloseParentsMenu();
		    //Hide back button
			backButton.SetActive(false);
			parentsButton.SetActive(true);
		}
		else
		{
			LoadLevel("MainMenu");
		}
	}

	public void OnInfoButton()
	{
		if(loading == true)
		{
			return;
		}

		PlayIntroMovie ();
	}

	public void OnParentsButton()
	{
		if(loading == true)
		{
			return;
		}

		if(menuManager == null)
		{
			menuManager = MainMenuManager.Instance;
		}
		menuManager.OpenParentsMenu();
		//Show back button
		//Hide Parents Button
		backButton.SetActive(true);
		parentsButton.SetActive(false);
	}
}
