/*
 * Pages a row of panels sideways from touch callbacks, tracked by a small state machine in state.
 * TrampolineTouchDown arms WaitingForDrag for touches inside a vertical band. TrampolineTouchDrag
 * promotes that to Scrolling once the finger has moved far enough after a short delay, then
 * follows the finger. TrampolineTouchUp picks the next or previous panel and hands off to
 * SnappingTowardsPanel, which Update eases into place. Input is ignored while the linked
 * VerticalScroll is scrolling or the parents gate is active, and either condition also forces a
 * snap back to the current panel, which the indicator dots mirror.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class HorizontalCarousel : MonoBehaviour
	{
		public enum State
		{
			None,
			WaitingForDrag,
			Scrolling,
			SnappingTowardsPanel,
			Disabled,
		}

		public int numberOfPanels;
		public float panelDistance;

		private int currentPanel = 0;
		/// <summary>
		/// Touch that started the current gesture. It is -1 until a touch-down is accepted, and
		/// touch-up only finishes a scroll for this same number.
		/// </summary>
		private int currentTouchNumber = -1;

		private float startScrollPosition;
		private float currentScrollPosition;
		private Vector3 startLocalPosition;
		private float touchDownTime;
		private bool waitingForTouchUp;
		/// <summary>
		/// Seconds of real time a touch must be held before horizontal movement can start a scroll.
		/// </summary>
		private float scrollDelay = 0.05f;
		/// <summary>
		/// Horizontal movement, in touch-position units, needed to turn a press into a scroll;
		/// Start raises it to 1 on screens narrower than they are tall.
		/// </summary>
		private float minChangeInPositionToStart = 0.75f;
		/// <summary>
		/// Horizontal movement at release needed to change panels; shorter drags snap back to the
		/// same panel.
		/// </summary>
		private float minChangeInPositionToChangePanels = 2f;

		[HideInInspector]
		public State state;
		private VerticalScroll.State lastVerticalScrollState;

		public VerticalScroll verticalScroll;

		public Vector3 targetPosition;

		public Transform topTouchDownPoint;
		public Transform bottomTouchDownPoint;

		public GameObject indicatorPrefab;
		public Transform indicatorParent;
		private List<CarouselIndicator> indicators = new List<CarouselIndicator>();

		void Start()
		{
			if (UICamera.aspectRatioRaw < 1f)
			{
				minChangeInPositionToStart = 1f;
			}
		}

		/// <summary>
		/// Lays out one indicator per panel under indicatorParent, 0.5 apart and centred on zero,
		/// so 3 panels sit at x -0.5, 0 and 0.5. Each call appends a fresh set to indicators.
		/// </summary>
		public void CreateIndicators()
		{
			float spacing = 0.5f;

			for (int i = 0; i < numberOfPanels; i++)
			{
				GameObject tempObject = Instantiate(indicatorPrefab);
				tempObject.transform.parent = indicatorParent;

				Vector3 tempPosition = Vector3.zero;
				tempPosition.x = i * spacing;
				tempPosition.x -= (numberOfPanels - 1) * spacing / 2f;
				tempObject.transform.localPosition = tempPosition;

				CarouselIndicator indicator = tempObject.GetComponent<CarouselIndicator>();
				indicators.Add(indicator);
			}

			SetIndicatorHighlights();
		}

		void Update()
		{
			if (verticalScroll != null)
			{
				// A vertical fling (Scrolling followed by Sliding) cancels any half-done sideways
				// drag by snapping back to the current panel.
				if (lastVerticalScrollState == VerticalScroll.State.Scrolling &&
					verticalScroll.state == VerticalScroll.State.Sliding)
				{
					state = State.SnappingTowardsPanel;
				}

				lastVerticalScrollState = verticalScroll.state;
			}

			if (ParentsGate.state != ParentsGate.State.Inactive)
			{
				state = State.SnappingTowardsPanel;
			}

			if (state == State.SnappingTowardsPanel)
			{
				targetPosition = transform.localPosition;
				// Target x for panel n is n * -panelDistance, so panel 2 with a distance of 10
				// gives -20.
				targetPosition.x = currentPanel * -panelDistance;
				targetPosition.z = 0;
				float changeSpeed = 5f;
				// Slerp covers a fraction (deltaTime * 5) of the remaining gap each frame, so
				// motion slows near the target and needs the 0.05 cutoff below to finish.
				Vector3 tempPosition = Vector3.Slerp
					(transform.localPosition, targetPosition, Time.deltaTime * changeSpeed);
				tempPosition.z = 0;
				transform.localPosition = tempPosition;

				if (Vector3.Distance(transform.localPosition, targetPosition) < 0.05f)
				{
					transform.localPosition = targetPosition;
					state = State.None;
				}
			}
		}

		public void TrampolineTouchDown(TouchInputHandler.TouchInfo theTouchInfo)
		{
			if (state == State.Disabled ||
				verticalScroll.state == VerticalScroll.State.Scrolling)
			{
				return;
			}

			// make sure the touch occurred in the area that the carousel controls
			if (theTouchInfo.position.y > topTouchDownPoint.position.y ||
				theTouchInfo.position.y < bottomTouchDownPoint.position.y)
			{
				return;
			}

			if (ParentsGate.state != ParentsGate.State.Inactive)
			{
				return;
			}

			// Start values are captured so later drags are measured from them rather than
			// accumulated frame by frame.
			touchDownTime = Time.realtimeSinceStartup;
			startScrollPosition = theTouchInfo.position.x;
			startLocalPosition = transform.localPosition;
			state = State.WaitingForDrag;
			currentTouchNumber = theTouchInfo.touchNumber;
		}

		public void TrampolineTouchDrag(TouchInputHandler.TouchInfo theTouchInfo)
		{
			if (state == State.Disabled ||
				verticalScroll.state == VerticalScroll.State.Scrolling)
			{
				return;
			}

			if (ParentsGate.state != ParentsGate.State.Inactive)
			{
				return;
			}

			currentScrollPosition = theTouchInfo.position.x;

			if (state == State.WaitingForDrag)
			{
				float duration = Time.realtimeSinceStartup - touchDownTime;
				if (duration > scrollDelay)
				{
					float changeInPosition = currentScrollPosition - startScrollPosition;
					if (Mathf.Abs(changeInPosition) > minChangeInPositionToStart)
					{
						state = State.Scrolling;
					}
				}
			}
			else if (state == State.Scrolling)
			{
				// proceed with panel scroll
				Vector3 tempPosition = startLocalPosition;
				// Position is rebuilt from the touch-down offset on every call: a finger 1.5 units
				// right of its start puts the carousel 1.5 units right of where it began.
				tempPosition.x += currentScrollPosition - startScrollPosition;
				transform.localPosition = tempPosition;
			}
		}

		public void TrampolineTouchUp(TouchInputHandler.TouchInfo theTouchInfo)
		{
			// Touch-up is also ignored during a vertical slide, which Update already turns into a
			// snap.
			if (state == State.Disabled ||
				verticalScroll.state == VerticalScroll.State.Scrolling ||
				verticalScroll.state == VerticalScroll.State.Sliding)
			{
				return;
			}

			if (ParentsGate.state != ParentsGate.State.Inactive)
			{
				return;
			}

			// A release before the drag threshold counts as a tap and leaves the carousel where it
			// is.
			if (state == State.WaitingForDrag)
			{
				state = State.None;
				return;
			}

			// A release from a different finger leaves the scroll running.
			if (state != State.Scrolling || currentTouchNumber != theTouchInfo.touchNumber)
			{
				return;
			}

			float positionChange = theTouchInfo.position.x - startScrollPosition;

			// Releasing 3 units right of the start is positive and over 2, so the panel index
			// drops by one (clamped at 0); at 1.5 units it only snaps back.
			if (Mathf.Abs(positionChange) > minChangeInPositionToChangePanels)
			{
				// switch panels
				if (positionChange > 0)
				{
					currentPanel--;
					if (currentPanel < 0)
					{
						currentPanel = 0;
					}
				}
				else
				{
					currentPanel++;
					if (currentPanel > numberOfPanels - 1)
					{
						currentPanel = numberOfPanels - 1;
					}
				}
			}
			
			// Highlights are refreshed and the snap begins even when the panel did not change.
			SetIndicatorHighlights();
			state = State.SnappingTowardsPanel;
		}

		/// <summary>
		/// Highlights only the indicator whose index equals currentPanel and switches every other
		/// one off.
		/// </summary>
		private void SetIndicatorHighlights()
		{
			for (int i = 0; i < indicators.Count; i++)
			{
				if (i == currentPanel)
				{
					indicators[i].HighlightOn();
				}
				else
				{
					indicators[i].HighlightOff();
				}
			}
		}
	}
}
