/*
 * Base class for tappable objects that receive TrampolineTouch messages. A press fires on touch-up
 * only when all of these hold: the touch number matches the one that went down, the button is
 * enabled, and no linked carousel or vertical scroll is moving or snapping. Unless
 * ignoreParentGate is set, ParentsGate.state must also be Pulled. Subclasses override Pressed to
 * act.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class Button : MonoBehaviour
	{
		public enum ButtonLayer { None, TopBar, MoreApps, ParentGate }
		public ButtonLayer buttonLayer;
	
		public static ButtonLayer activeButtonLayer;
	
		public enum State { Enabled, Disabled }
		public State state;

		public VerticalScroll verticalScroll;
		public HorizontalCarousel horizontalCarousel;
		
		public bool ignoreParentGate;

		/// <summary>
		/// Touch number recorded at touch-down. A touch-up with a different number is ignored, so a
		/// release from a touch that began elsewhere does not press.
		/// </summary>
		int currentTouchNumber;

		// Use this for initialization
		void Start ()
		{
		
		}
	
		void LateUpdate()
		{

		}
		
		public void TrampolineTouchDown(TouchInputHandler.TouchInfo theTouchInfo)
		{
			currentTouchNumber = theTouchInfo.touchNumber;

		}
		
		public void TrampolineTouchDrag(TouchInputHandler.TouchInfo theTouchInfo)
		{

		}

		public void TrampolineTouchUp(TouchInputHandler.TouchInfo theTouchInfo) 
		{
			if(theTouchInfo.touchNumber != currentTouchNumber)
			{
				return;
			}
			
			if(state == State.Disabled)
			{
				return;
			}
			
		
			if(horizontalCarousel != null)
			{
				if(horizontalCarousel.state == HorizontalCarousel.State.Scrolling)
				{
					return;
				}
			
				if(horizontalCarousel.state == HorizontalCarousel.State.SnappingTowardsPanel)
				{
					return;
				}
				
			}
			
			if(verticalScroll != null)
			{
				if(verticalScroll.state == VerticalScroll.State.Scrolling)
				{
					return;
				}

				if(verticalScroll.state == VerticalScroll.State.Sliding)
				{
					return;
				}
				
			}
			
			if(ignoreParentGate)
			{
				Pressed();
			}
			else
			{
				if(ParentsGate.state == VELVATIX.Trampoline.ParentsGate.State.Pulled)
				{
					Pressed();
				
				}
			}
		}

		public virtual void Pressed()
		{


		}
		
	}
}
