/*
 * The parents' gate, the scene object "Parents Gate": URLButton pushes it before leaving the app. A touch held on it
 * for holdTime seconds passes (carries out successAction, then the gate pulls back to idle); a shorter one fails and
 * leaves it shut. Buttons press, carousels and scrolls move only while it is idle.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class ParentsGate : MonoBehaviour
	{
		public enum State { Inactive, Pulled = Inactive, Pushed, BeingPulled }
		public enum SuccessAction { OpenURL }

		public static State state;
		public string url;
		public SuccessAction successAction;
		public Vector3 pushedPosition;

		private Vector3 pulledPosition;
		private float holdTime = 3f;
		private int currentTouchNumber = -1;
		private float touchDownTime;

		void Awake()
		{
			state = State.Inactive;
		}

		public void Push()
		{
			if (state != State.Inactive)
			{
				return;
			}

			Analytics.LogParentGatePushed();
			state = State.Pushed;
			currentTouchNumber = -1;
			pulledPosition = transform.position;
			iTween.MoveTo(gameObject, iTween.Hash("position", pushedPosition, "time", 0.5f, "easetype", "easeoutback"));
		}

		public void Pull()
		{
			if (state != State.Pushed)
			{
				return;
			}

			Analytics.LogParentGatePulled();
			state = State.BeingPulled;
			iTween.MoveTo(gameObject, iTween.Hash("position", pulledPosition, "time", 0.75f, "easetype", "easeinoutcubic",
				"oncomplete", "PullAnimationFinished"));
		}

		private void PullAnimationFinished()
		{
			state = State.Inactive;
		}

		public void ToggleLanguage()
		{
			LocalizationManager.Instance.SwitchLanguage();
		}

		public void TrampolineTouchDown(TouchInputHandler.TouchInfo theTouchInfo)
		{
			if (state == State.Pushed)
			{
				currentTouchNumber = theTouchInfo.touchNumber;
				touchDownTime = Time.realtimeSinceStartup;
			}
		}

		public void TrampolineTouchUp(TouchInputHandler.TouchInfo theTouchInfo)
		{
			if (state != State.Pushed || theTouchInfo.touchNumber != currentTouchNumber)
			{
				return;
			}

			currentTouchNumber = -1;
			if (Time.realtimeSinceStartup - touchDownTime < holdTime)
			{
				Analytics.LogParentGateFailure();
				return;
			}

			Analytics.LogParentGateSuccess();
			if (successAction == SuccessAction.OpenURL)
			{
				Application.OpenURL(url);
			}
			Pull();
		}
	}
}
