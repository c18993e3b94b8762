/*
 * Slides the vertical scroll object on and off screen with iTween, guarded by a four-step state
 * cycle: Pulled, BeingPushed, Pushed, BeingPulled. Push and Pull are ignored unless the view rests
 * in the opposite end state. The scroll stays Disabled from Awake until a push animation
 * completes, and is disabled again as soon as a pull begins.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class MoreAppsViewController : MonoBehaviour
	{
		public enum State
		{
			Pushed,
			Pulled,
			BeingPushed,
			BeingPulled,
		}

		public GameObject verticalScrollObject;
		public VerticalScroll verticalScroll;

		public State state = State.Pulled;

		private Vector3 pushedPosition = Vector3.zero;
		private Vector3 pulledPosition = Vector3.zero;

		void Awake()
		{
			verticalScroll.state = VerticalScroll.State.Disabled;
		}

		// Use this for initialization
		void Start()
		{
			pushedPosition.y = ScreenSettings.currentSettings.orthographicSize;
			// With orthographic size 5, the pushed y is 5 and the pulled y is -6, one unit past
			// the lower edge of the screen.
			pulledPosition.y = -ScreenSettings.currentSettings.orthographicSize - 1;
			verticalScrollObject.transform.position = pulledPosition;
			verticalScroll.minPosition = pushedPosition.y;
			state = State.Pulled;
		}

		// Update is called once per frame
		void Update()
		{
		}

		public virtual void Push()
		{
			if (state != State.Pulled)
			{
				return;
			}

			Analytics.LogMoreAppsPushed();
			state = State.BeingPushed;

			float time = 0.5f;
			string type = "easeoutback";
			// iTween calls PushAnimationFinished by name on this gameObject when the move ends, so
			// renaming that method breaks the callback.
			iTween.MoveTo(
				verticalScrollObject,
				iTween.Hash("position", pushedPosition,
					"time", time,
					"easetype", type,
					"oncomplete", "PushAnimationFinished",
					"oncompleteTarget", gameObject)
			);
		}

		private void PushAnimationFinished()
		{
			state = State.Pushed;
			verticalScroll.state = VerticalScroll.State.None;
		}
		
		public void Pull()
		{
			if (state != State.Pushed)
			{
				return;
			}

			Analytics.LogMoreAppsPulled();
			state = State.BeingPulled;
			verticalScroll.state = VerticalScroll.State.Disabled;

			float time = 0.75f;
			string type = "easeinoutcubic";
			iTween.MoveTo(
				verticalScrollObject,
				iTween.Hash("position", pulledPosition,
					"time", time,
					"easetype", type,
					"oncomplete", "PullAnimationFinished",
					"oncompleteTarget", gameObject)
			);
		}
		
		private void PullAnimationFinished()
		{
			state = State.Pulled;
		}
	}
}
