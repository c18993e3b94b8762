/*
 * Runs a two-sided comparison scene that holds a random temperature and one animated character for
 * each side, and slides the whole group on and off screen. Start fixes the on-screen and
 * off-screen positions, subscribes every character's stop event to the idle handler, and then
 * calls RandomizeScene. RandomizeScene draws both temperatures, hides every character and advances
 * each side to its next character. A click plays a one-shot sequence, and when the clip's stop
 * event fires, that side returns to its looping idle sequence.
 */
using UnityEngine;
using DG.Tweening;
using GAF.Core;

public class TemperatureComparisonGroup : MonoBehaviour
{
    /// <summary>
    /// The world origin serves as the on-stage position that entries slide to and exits slide from.
    /// </summary>
    private Vector3 initialPosition;

	public float offStageDistance;
	private Vector3 rightPos, leftPos;
	public Vector2 leftTempRange, rightTempRange;
	public string leftWeather, rightWeather;
	private float leftSceneTemp;
	private float rightSceneTemp = 100;
	private int leftCharIndex = 0;
	private int rightCharIndex = 1;
	public GAFMovieClip[] leftSceneChars;
	public GAFMovieClip[] rightSceneChars;

	private Tween moveTween;

	void Start()
	{
		//set position values based on the evironment
		initialPosition = Vector3.zero;
		// Off-stage spots lie offStageDistance to the right and left of the origin on x, and the
		// group starts off stage to the right.
		rightPos = new Vector3(offStageDistance, 0.0f, 0.0f);
		leftPos = new Vector3(-offStageDistance, 0.0f, 0.0f);
        transform.position = rightPos;

		//set up initial characters
		leftCharIndex = Random.Range(0, leftSceneChars.Length);
		// The right index starts one past the left, wrapped by the right array's length. With
		// three characters each side and a left index of 2, the right index is 0. RandomizeScene
		// advances both before anything is shown, so the first pair shown is left 0 and right 1.
		rightCharIndex = (leftCharIndex + 1) % rightSceneChars.Length;

		for (int i = 0; i < leftSceneChars.Length; i++)
		{
			leftSceneChars[i].gameObject.SetActive(false);
			// The handler receives only the side flag, so whichever clip on a side stops, the
			// currently selected character on that side goes back to idle.
			leftSceneChars[i].on_stop_play += (a) => { OnCharacterIdle(true); };
		}

		for (int i = 0; i < rightSceneChars.Length; i++)
		{
			rightSceneChars[i].gameObject.SetActive(false);
			rightSceneChars[i].on_stop_play += (a) => { OnCharacterIdle(false); };
		}

		RandomizeScene();

	}

    //randomly pick temperatures within each side's range
	public void RandomizeScene()
	{
		// x is the low end and y the high end of each side's temperature range.
		leftSceneTemp = Random.Range(leftTempRange.x, leftTempRange.y);
		rightSceneTemp = Random.Range(rightTempRange.x, rightTempRange.y);

		//hide all characters
		for (int i = 0; i < leftSceneChars.Length; i++)
		{
			leftSceneChars[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < rightSceneChars.Length; i++)
		{
			rightSceneChars[i].gameObject.SetActive(false);
		}

		// Stepping by one with wrap-around cycles through the characters in order; with three
		// characters, index 2 becomes 0.
		leftCharIndex = (leftCharIndex + 1) % leftSceneChars.Length;
		leftSceneChars[leftCharIndex].gameObject.SetActive(true);
		OnCharacterIdle(true);
		
		rightCharIndex = (rightCharIndex + 1) % rightSceneChars.Length;
		rightSceneChars[rightCharIndex].gameObject.SetActive(true);
		OnCharacterIdle(false);
	}

    //toggle character sprite's idle animations
	void OnCharacterIdle(bool leftChar)
	{
		if (leftChar == true)
		{
			// The sequence name is built from the side's weather string, so a weather value W
			// plays the sequence "W_Idle".
			string sequenceString = leftWeather + "_Idle";
			leftSceneChars[leftCharIndex].setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
			leftSceneChars[leftCharIndex].setSequence(sequenceString, true);
		}
		else
		{
			string sequenceString = rightWeather + "_Idle";
			rightSceneChars[rightCharIndex].setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
			rightSceneChars[rightCharIndex].setSequence(sequenceString, true);
		}
	}

	//call when a character is clicked on, then fire the idle animation when the anim is finished
	public void OnCharacterClick(bool leftChar)
	{
		if (leftChar == true)
		{
			string sequenceString = leftWeather + "_click";
			// Once mode plays the click sequence a single time, and its stop event then restores
			// the idle loop.
			leftSceneChars[leftCharIndex].setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
			leftSceneChars[leftCharIndex].setSequence(sequenceString, true);
		}
		else
		{
			string sequenceString = rightWeather + "_click";
			rightSceneChars[rightCharIndex].setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
			rightSceneChars[rightCharIndex].setSequence(sequenceString, true);
		}

	}

	public void SceneEnter(int dir)
	{
		// Completing an unfinished slide snaps the group to that slide's end before the new slide
		// starts, so two tweens never move the transform together.
		if (moveTween != null)
			moveTween.Complete();

		// A dir above zero enters from the right; zero or below enters from the left.
		transform.position = (dir > 0) ? rightPos : leftPos;

		moveTween = transform.DOMove(initialPosition, 0.8f);
	}

	public void SceneExit(int dir)
	{
		if (moveTween != null)
			moveTween.Complete();

		transform.position = initialPosition;

		// Exits mirror entries: a dir above zero leaves to the left, so the group keeps moving the
		// same way it entered.
		moveTween = transform.DOMove((dir > 0) ? leftPos : rightPos, 0.8f);
	}

	public float LeftSceneTemp
	{
		get { return leftSceneTemp; }
	}

	public float RightSceneTemp
	{
		get { return rightSceneTemp; }
	}
}
