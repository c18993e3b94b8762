using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ExtensionMethods;
using GAF.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SP_UpClose_Manager : MonoBehaviour
{
	// Characters
	public GAFMovieClip del;
	public GAFMovieClip mouse;

	// Light out sprites
	public GAFMovieClip delBlink;
	public GAFMovieClip mouseBlink;

	// The curtain that hides the shadow
	public GameObject curtain;

	// The color overlay for lights out mode
	public GameObject[] lightsOutOverlay;

	// The spot light for lights out mode
	public GameObject spotlight;

	// The buttons that contain the shadow choices
	public BigPressyButton[] choiceButtons;

	// Button you press after you found the correct shadow
	public BigPressyButton nextButton;

	// The shadow to move around
	public SpriteRenderer casterSideView;
	public Material casterFrontView;
	public GameObject casterGameObject;

	// For when offering alternate shadows
	public TouchDrag dragHandle;
	public GameObject dragArrowCallout;

	// The collection of objects to draw from
	public ShadowChoiceGroup level1Objects;
	public ShadowChoiceGroup level2Objects;
	public ShadowChoiceGroup level3Objects;

	// VO
	public VOManager vo;

	// Runtime coroutines holders
	private Coroutine toCoroutine;

	// The shuffled list of all the object choices
	private ShadowChoiceGroup combinedGroup;

	// The current 3 choices
	private ShadowChoiceGroup currentGroup;

	// Used to ensure we never repeat the same image
	private Sprite lastCorrectItem;

	// Should be set to 0 on every combine action, because we will reshuffle everything into a new list
	// Used to grab the next set of options
	private int lastCombinedIndex;

	// The index of the correct answer in the current choices
	private int correctAnswer;

	// Track how many rounds have been played
	private int currentRound;

	// Which level objects are included
	private int currentLevel = 1;

	// Which round you move from one level to the next
	public int[] levelUpRounds;

	// Control input
	private bool hasChosenCorrect;

	// Lights Out mode
	private bool isChangingLightState;
	private bool isDark;
	private Vector3 initialCurtainPosition;

	// Sound FX
	public AudioSource curtainFx;

	// Debug mode
	public bool debug;
	public GameObject debugUI;

	private void Start()
	{
		if (debug)
		{
			DebugSetup();
			return;
		}
		debugUI.SetActive(false);
		nextButton.HideButton(0f);
		CombineObjectSets();
		CreateNewGuess();
		dragHandle.enabled = false;
		dragHandle.transform.position = new Vector2(0, dragHandle.transform.position.y);
		initialCurtainPosition = curtain.transform.localPosition;

		// Makes the idle animation work
		del.stop();
		del.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);

		mouse.gameObject.SetActive(false);
		delBlink.gameObject.SetActive(false);
		mouseBlink.gameObject.SetActive(false);

		vo.PlayClip("intro", 0f, true);
	}

	public void SubmitGuess(int guess)
	{
		if (hasChosenCorrect)
		{
			return;
		}
		
		if (guess == correctAnswer)
		{
			choiceButtons[guess].SetTint(Color.green);
			StartCoroutine(OnCorrectAnswer());
		} else {
			choiceButtons[guess].SetTint(Color.red);
			OnIncorrectAnswer();
		}
	}

	private void OnIncorrectAnswer()
	{
		vo.PlayClip("wa_sfx", 0.2f, true);
	}

	private IEnumerator OnCorrectAnswer()
	{
		hasChosenCorrect = true;
		lastCorrectItem = currentGroup.shadows[correctAnswer].choiceFrontView;
		vo.PlayClip("ca_sfx", 0.2f, true);
		for (int i = 0; i < 3; i++)
		{
			choiceButtons[i].PressDown();
			choiceButtons[i].HideButton(1f);
		}

		del.gotoAndPlay(0);

		yield return new WaitForSeconds(0.4f);
		curtain.transform.DOMoveY(11f, 1f);
		curtainFx.Play();

		// Alternate between offering a backup shadow position, and not
		if (string.IsNullOrEmpty(currentGroup.shadows[correctAnswer].choiceAudio))
		{
			if (currentRound % 3 == 1)
			{
				vo.AddClip("look_prompt", 0f);
				vo.AddClip(UnityEngine.Random.value > 0.5f ? "move_closer" : "move_farther", 0f);
			}
		} else {
			vo.AddClip(currentGroup.shadows[correctAnswer].choiceAudio, 0f);
		}
		
		yield return new WaitForSeconds(0.8f);
		dragHandle.enabled = true;
		dragArrowCallout.SetActive(true);
		nextButton.ShowButton(1f);
		toCoroutine = StartCoroutine(NextSceneTimeout());
	}

	private void CreateNewGuess()
	{
		currentRound++;
		if (currentRound >= levelUpRounds[0] && currentLevel < 2)
		{
			currentLevel = 2;
			CombineObjectSets();
		}
		if (currentRound >= levelUpRounds[1] && currentLevel < 3)
		{
			currentLevel = 3;
			CombineObjectSets();
		}
		
		// One extra slot in case the last correct item has to be skipped
		if (lastCombinedIndex + 4 > combinedGroup.shadows.Count)
		{
			CombineObjectSets();
		}

		correctAnswer = UnityEngine.Random.Range(0, 3);
		currentGroup = new ShadowChoiceGroup();
		currentGroup.shadows = new List<ShadowChoice>();

		for (int i = 0; i < 3; i++)
		{
			if (combinedGroup.shadows[lastCombinedIndex].choiceFrontView == lastCorrectItem)
			{
				lastCombinedIndex++;
			}
			currentGroup.shadows.Add(combinedGroup.shadows[lastCombinedIndex]);
			lastCombinedIndex++;
		}

		for (int i = 0; i < 3; i++)
		{
			choiceButtons[i].ResetButton(true);
			choiceButtons[i].SetIconImage(currentGroup.shadows[i].choiceFrontView);
		}
		
		casterSideView.sprite = currentGroup.shadows[correctAnswer].choiceSideView;
		casterFrontView.mainTexture = currentGroup.shadows[correctAnswer].choiceFrontView.texture;
		SetCasterMeshSize(currentGroup.shadows[correctAnswer].choiceFrontView.texture);

		dragArrowCallout.SetActive(false);
	}

	// Scales mesh as a 1:1 aspect ratio for the texture provided
	private void SetCasterMeshSize(Texture2D tex)
	{
		int width = tex.width;
		int height = tex.height;

		casterGameObject.transform.localScale = new Vector3(width / 100f, height / 100f, 1);
		casterGameObject.transform.position = new Vector3(casterGameObject.transform.position.x, height / 100f / 2, casterGameObject.transform.position.z);
	}

	private void CombineObjectSets()
	{
		combinedGroup = new ShadowChoiceGroup();
		combinedGroup.shadows = new List<ShadowChoice>();
		lastCombinedIndex = 0;

		for (int i = 0; i < level1Objects.shadows.Count; i++)
		{
			combinedGroup.shadows.Add(level1Objects.shadows[i]);
		}

		if (currentLevel >= 2 || debug)
		{
			for (int i = 0; i < level2Objects.shadows.Count; i++)
			{
				combinedGroup.shadows.Add(level2Objects.shadows[i]);
			}
		}

		if (currentLevel >= 3 || debug)
		{
			for (int i = 0; i < level3Objects.shadows.Count; i++)
			{
				combinedGroup.shadows.Add(level3Objects.shadows[i]);
			}
		}
		
		combinedGroup.shadows.Shuffle();
	}

	public void StartNextItemSet()
	{
		if (!hasChosenCorrect)
		{
			return;
		}
		
		StartCoroutine(SetupNextRound());
	}

	private IEnumerator SetupNextRound()
	{
		dragHandle.enabled = false;
		dragHandle.transform.position = new Vector2(0, dragHandle.transform.position.y);
		dragArrowCallout.SetActive(false);

		curtain.transform.DOMoveY(4.3f, 1f);
		curtainFx.Play();
		vo.Stop();
		if (toCoroutine != null)
		{
			StopCoroutine(toCoroutine);
			toCoroutine = null;
		}

		nextButton.HideButton(1f);

		hasChosenCorrect = false;

		yield return new WaitForSeconds(2f);

		CreateNewGuess();
	}

	private IEnumerator NextSceneTimeout()
	{
		yield return new WaitForSeconds(10f);
		vo.PlayClip("to_arrow", 0f, true);
	}

	public void ToggleLightsOut()
	{
		if (isChangingLightState)
		{
			return;
		}

		StartCoroutine(WaitAndChangeLightState());
	}

	private IEnumerator WaitAndChangeLightState()
	{
		isChangingLightState = true;
		isDark = !isDark;
		if (isDark)
		{
			del.gotoAndPlay(0);
		
			yield return new WaitForSeconds(0.5f);
			del.gameObject.SetActive(false);
			mouse.gameObject.SetActive(false);
			delBlink.gameObject.SetActive(true);
			mouseBlink.gameObject.SetActive(true);
			dragArrowCallout.SetActive(false);
		}
		else
		{
			del.gameObject.SetActive(true);
			del.gotoAndPlay(0);
		
			yield return new WaitForSeconds(0.2f);
			mouse.gameObject.SetActive(true);
			mouse.gotoAndPlay(0);
		
			delBlink.gameObject.SetActive(false);
			mouseBlink.gameObject.SetActive(false);
		}

		for (int i = 0; i < lightsOutOverlay.Length; i++)
		{
			lightsOutOverlay[i].SetActive(isDark);
		}

		isChangingLightState = false;
	}

	private void DebugSetup()
	{
		CombineObjectSets();
		for (int i = 0; i < 3; i++)
		{
			choiceButtons[i].gameObject.SetActive(false);
		}

		nextButton.gameObject.SetActive(false);
		debugUI.SetActive(true);
		curtain.SetActive(false);
		
		casterSideView.sprite = combinedGroup.shadows[currentRound].choiceSideView;
		casterFrontView.mainTexture = combinedGroup.shadows[currentRound].choiceFrontView.texture;
		SetCasterMeshSize(combinedGroup.shadows[currentRound].choiceFrontView.texture);
	}

	public void OnDebugCycle(int dir)
	{
		currentRound += dir;
		if (currentRound < 0)
		{
			currentRound = combinedGroup.shadows.Count - 1;
		} else if (currentRound >= combinedGroup.shadows.Count)
		{
			currentRound = 0;
		}
		
		casterSideView.sprite = combinedGroup.shadows[currentRound].choiceSideView;
		casterFrontView.mainTexture = combinedGroup.shadows[currentRound].choiceFrontView.texture;
		SetCasterMeshSize(combinedGroup.shadows[currentRound].choiceFrontView.texture);
	}
}

[CreateAssetMenu]
public class ShadowChoiceGroup : ScriptableObject
{
	[SerializeField] public List<ShadowChoice> shadows;
}

[Serializable]
public class ShadowChoice
{
	public Sprite choiceFrontView;
	public Sprite choiceSideView;
	public string choiceAudio;
}
