/*
 * Scrolls its object vertically under touch, then lets it coast and clamps it between minPosition
 * and maxPosition. A touch down records the start and enters WaitingForDrag. A drag past
 * minChangeInPosition, made after scrollDelay, switches to Scrolling, where the object follows the
 * finger and velocity is smoothed. Touch up turns Scrolling into Sliding, which Update slows to a
 * stop. Disabled, an active ParentsGate or any child carousel that is Scrolling blocks the touch
 * handlers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VELVATIX.Trampoline
{
    public class VerticalScroll : MonoBehaviour
    {
	public enum State : int
	    {
		None = 0, WaitingForDrag, Scrolling, Sliding, Disabled
	    }
	
	// ** Objects in Inspector
	public State state;
	public List<HorizontalCarousel> childCarousels;
	public float minPosition = 7.0f;
	public float maxPosition = 20.0f;
	// ** Local variables
	private float startScrollPosition;
	private float currentScrollPosition;
	private Vector3 startWorldPosition;
	private float touchDownTime;
	private float velocity;
	private float velocityScrollDampVelocity;
	// ** Settings
	private float scrollDelay = 0.05f;
	private float velocityScrollDamp = 0.1f;
	private float slideResistance = 2.0f;
	private float minChangeInPosition = 0.25f;

	// Use this for initialization
	void Start()
	{
	    // When UICamera.aspectRatioRaw is below 1, the drag threshold doubles to 0.5.
	    if (UICamera.aspectRatioRaw < 1.0f)
		minChangeInPosition = 0.5f;
	}


	// Update is called once per frame
	void Update()
	{
	    if (this.state == State.Disabled || this.AnyChildIsScrolling())
	    {
		return;
	    }
	    else if (this.state == State.Sliding)
	    {
		// A Lerp with t = 2·deltaTime keeps about 97% of the velocity each frame at 60 fps; once
		// the speed falls below 0.5 the state returns to None.
		this.velocity = Mathf.Lerp(this.velocity, 0.0f, this.slideResistance * Time.deltaTime);
		Vector3 newLocalPosition = this.transform.position;
		newLocalPosition.y += this.velocity * Time.deltaTime;
		this.transform.position = newLocalPosition;

		float velocityThreshold = 0.5f;
		if (Mathf.Abs(this.velocity) < velocityThreshold)
		{
		    this.velocity = 0.0f;
		    this.velocityScrollDampVelocity = 0.0f;
		    this.state = State.None;
		}
	    }
	}

	void LateUpdate()
	{
	    if (this.state == State.Disabled)
	    {
		return;
	    }
	    // Clamping in LateUpdate corrects this frame's drag or slide before rendering, so y = 5
	    // with a minimum of 7 becomes 7; sliding is held at the edge until its velocity decays.
	    if (this.transform.position.y < minPosition)
	    {
		Vector3 moveAmount = transform.position;
		moveAmount.y = minPosition;
		transform.position = moveAmount;
	    }
	    else if (this.transform.position.y > maxPosition)
	    {
		Vector3 moveAmount = transform.position;
		moveAmount.y = maxPosition;
		transform.position = moveAmount;
	    }
	}

	void TrampolineTouchDown(TouchInputHandler.TouchInfo theTouchInfo)
	{
	    if (this.state == State.Disabled)
	    {
		return;
	    }
	    if (ParentsGate.state != ParentsGate.State.Inactive)
	    {
		return;
	    }
	    if (AnyChildIsScrolling())
	    {
		this.state = State.None;
		return;
	    }

	    this.touchDownTime = Time.realtimeSinceStartup;
	    this.startScrollPosition = theTouchInfo.position.y;
	    this.startWorldPosition = this.transform.position;
	    this.state = State.WaitingForDrag;
	    this.velocity = 0.0f;
	    this.velocityScrollDampVelocity = 0.0f;
	}

	void TrampolineTouchDrag(TouchInputHandler.TouchInfo theTouchInfo)
	{
	    if (this.state == State.Disabled)
	    {
		return;
	    }
	    if (ParentsGate.state != ParentsGate.State.Inactive)
	    {
		return;
	    }
	    if (AnyChildIsScrolling())
	    {
		this.state = State.None;
		return;
	    }

	    float oldPosition = currentScrollPosition;
	    this.currentScrollPosition = theTouchInfo.position.y;

	    if (this.state == State.WaitingForDrag)
	    {
		// With the defaults, a 0.3 move made more than 0.05 s after touch down starts Scrolling;
		// velocity stays 0 until then, so a slide never inherits an old value.
		float timeElapsed = Time.realtimeSinceStartup - touchDownTime;
		if (timeElapsed > scrollDelay)
		{
		    float scrollDifference = this.currentScrollPosition - this.startScrollPosition;
		    if (Mathf.Abs(scrollDifference) > minChangeInPosition)
		    {
			this.state = State.Scrolling;
		    }
		}
		this.velocity = 0.0f;
	    }
	    else if (this.state == State.Scrolling)
	    {
		// Position is the start plus the total finger offset rather than a running sum, so small
		// errors do not accumulate.
		Vector3 newPosition = this.startWorldPosition;
		newPosition.y += (this.currentScrollPosition - this.startScrollPosition);
		this.transform.position = newPosition;

		// Velocity
		float new_velocity = (this.currentScrollPosition - oldPosition)/Time.deltaTime;
		this.velocity = Mathf.SmoothDamp(this.velocity,
						 new_velocity,
						 ref this.velocityScrollDampVelocity,
						 this.velocityScrollDamp,
						 Mathf.Infinity,
						 Time.deltaTime);
	    }
	}

	void TrampolineTouchUp(TouchInputHandler.TouchInfo theTouchInfo)
	{
	    if (this.state == State.Disabled)
	    {
		return;
	    }
	    if (ParentsGate.state != ParentsGate.State.Inactive)
	    {
		return;
	    }

	    if (AnyChildIsScrolling())
	    {
		this.state = State.None;
		return;
	    }

	    // A touch that never became Scrolling counts as a tap and leaves the object still.
	    if (this.state == State.Scrolling)
	    {
		this.state = State.Sliding;
	    }
	    else
	    {
		this.state = State.None;
	    }
	}

	private bool AnyChildIsScrolling()
	{
	    foreach (HorizontalCarousel childCarousel in this.childCarousels)
	    {
		if (childCarousel.state == HorizontalCarousel.State.Scrolling)
		{
		    return true;
		}
	    }
	    return false;
	}
    }
}
