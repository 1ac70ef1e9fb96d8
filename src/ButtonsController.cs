/*
 * Relays button presses and horizontal swipes to subscribers through events. UI code calls the
 * Trigger methods, while Update detects swipes from the first touch and raises the swipe events
 * itself.
 */
using UnityEngine;

public class ButtonsController : MonoBehaviour {
	#region listeners
	public event ButtonDown onButtonDown;
	public event ButtonUp onButtonUp;
	public event ButtonPressed onButtonPressed;
	public event SwipeLeft onSwipeLeft;
	public event SwipeRight onSwipeRight;
	
	public void TriggerSwipeLeftEvent()
	{
		if(onSwipeLeft != null){
			onSwipeLeft();
		}
	}
	public void TriggerSwipeRightEvent()
	{
		if(onSwipeRight != null){
			onSwipeRight();
		}
	}
	
	public void TriggerButtonPressed(GameObject button)
	{
		if(onButtonPressed != null){
			onButtonPressed(button);
		}
	}
	public void TriggerButtonDown(GameObject button)
	{
		if(onButtonDown != null){
			onButtonDown(button);
		}
	}
	public void TriggerButtonUp(GameObject button)
	{
		if(onButtonUp != null){
			onButtonUp(button);
		}
	}
	#endregion
	
	
	
	#region swipe engine
	private Vector2 fingerStartPos = Vector2.zero;
	
	private float fingerStartTime;
	private bool  isSwipe;
	/// <summary>
	/// Distance is in screen pixels, as Touch.position is, and time is in seconds.
	/// </summary>
	private float minSwipeDist = 50f;
	private float maxSwipeTime = 0.5f;
	
	private float gestureDist;
	private float gestureTime;

	/// <summary>
	/// A touch that moves more than minSwipeDist within maxSwipeTime is a swipe, left or right by
	/// where it ends.
	/// </summary>
	void Update()
	{
		if (Input.touchCount == 0)
			return;
		Touch touch = Input.GetTouch(0);
		// Only touch index 0 is tracked; Moved and Stationary phases are ignored, and a Canceled
		// touch leaves isSwipe set until the next Began overwrites the start.
		if (touch.phase == TouchPhase.Began)
		{
			isSwipe = true;
			fingerStartTime = Time.time;
			fingerStartPos = touch.position;
		}
		else if (touch.phase == TouchPhase.Ended && isSwipe)
		{
			isSwipe = false;
			gestureTime = Time.time - fingerStartTime;
			gestureDist = (touch.position - fingerStartPos).magnitude;
			if (gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
			{
				// Direction comes from x alone, so a mostly vertical swipe also counts. E.g. start
				// (100,200), end (30,210) after 0.3 s: distance about 70.7 > 50 and time < 0.5,
				// and 30 < 100 gives a left swipe.
				if (touch.position.x < fingerStartPos.x)
					TriggerSwipeLeftEvent();
				else
					TriggerSwipeRightEvent();
			}
		}
	}
	#endregion
}
