/*
 * Drives a sequence of drag gestures that scrub a DragonBones animation, where each touchData step
 * names a touch target, a gesture type and the drag length that completes it. Ready, on the
 * listened notification, or Start, when readyAwake is set, activates the current step's target and
 * shows a gesture tip. A press on the target calls TouchDown, UpdateTouch adds movement to
 * curMoveLength and sets the animation progress from it, and a finished step plays its finishing
 * animation. FinishedAnimation runs on that animation's COMPLETE event and either starts the next
 * step or posts postNotifyEventType after the last one.
 */
using UnityEngine;
using DragonBones;
using System;
using UnityEngine.EventSystems;

[System.Serializable]
public class FoodMakeTouchData
{
	public GameObject objTouch;
	public string animationName;
	public string finishedAnimationName;
	public float moveLength;
	public MoveType moveType;
}

public class FoodMake_Touch : Common_Item {
	public bool isContinue;
	public bool readyAwake = false;
	public bool destroyOnFinished = false;
	public string postNotifyEventType;
	public string listenNotifyEventType;
	public UnityArmatureComponent bone;
	public FoodMakeTouchData[] touchData;

	/// <summary>
	/// Distance dragged toward the current step, clamped to its moveLength and reset to 0 when a
	/// step completes or Ready starts it.
	/// </summary>
	float curMoveLength = 0;
	/// <summary>
	/// Index into touchData of the step in progress; it equals touchData.Length once the last step
	/// has finished.
	/// </summary>
	int index = 0;

	Vector2 startPos = Vector2.zero;
	/// <summary>
	/// World position where the previous drag in this step was released; Vector2.zero means no
	/// earlier release, which the direction checks treat as accepting any movement in the right
	/// direction.
	/// </summary>
	Vector2 lastPos = Vector2.zero;

	void Awake()
	{
		MyNotificationCenter.GetInstance ().RegisterObserver (listenNotifyEventType, Ready);
	}

	void Start () {
		// Starts the first step at once without waiting for the notification; unlike Ready, it
		// does not set the animation to progress 0.
		if (readyAwake) 
		{
			curMoveLength = 0;
			objTouch = touchData [index].objTouch;
			objTouch.SetActive (true);
			state = State.idle;

			Singleton<Tips_Touch>.Instance.Show (Vector2.zero, touchData [index].moveType);
		}
	}

	void OnDestroy()
	{
		MyNotificationCenter.GetInstance ().RemoveObserver (listenNotifyEventType, Ready);
	}

	void Ready(NotifyEvent evt)
	{
		// Acts only from the disabled state, so a repeated notification does not restart a step
		// that is already active.
		if (state != State.disable)
			return;
		
		curMoveLength = 0;
		objTouch = touchData[index].objTouch;
		objTouch.SetActive (true);
		state = State.idle;

		bone.animation.GotoAndStopByProgress (touchData[index].animationName, 0);
		Singleton<Tips_Touch>.Instance.Show (Vector2.zero, touchData[index].moveType);
	}

	public override void UpdateIdle ()
	{
		base.UpdateIdle ();

		// With isContinue, holding the button while idle begins a drag whenever the pointer is
		// over objTouch, and any press over UI is ignored.
		if (isContinue) 
		{
			if (Input.GetMouseButton (0))
			{
				if (EventSystem.current.IsPointerOverGameObject ()) 
				{
					Debug.Log ("点击到UI返回");
					return;
				}

				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				// Only colliders on the mask layers within 1 unit along the camera ray are hit.
				RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 1, (int)mask);
				if (hit) {
					if (hit.collider.gameObject == objTouch) {
						TouchDown ();
					}
				}
			}
		}
	}

	public override void TouchDown ()
	{
		// UpdateTouch moves startPos to the current position every frame, so its vector is the
		// movement since the previous frame.
		startPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		state = State.touch;
		Debug.Log ("点中");
	}

	public override void UpdateTouch ()
	{
		Vector2 curPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		var vector = curPos - startPos;

		var curTouchData = touchData [index];

		switch (curTouchData.moveType) 
		{
		case MoveType.up:
			if (vector.y > 0) 
			{
				// After an earlier release, movement counts only past the release point: released
				// at y=2, a new upward drag starting at y=1 adds nothing until it rises above y=2.
				if (lastPos != Vector2.zero && curPos.y > lastPos.y) 
				{
					curMoveLength += Mathf.Abs (vector.y);
				} 
				else if (lastPos == Vector2.zero) 
				{
					curMoveLength += Mathf.Abs (vector.y);
				}
			}
			break;
		case MoveType.down:
			
			if (vector.y < 0) 
			{
				if (lastPos != Vector2.zero && curPos.y < lastPos.y) 
				{
					curMoveLength += Mathf.Abs (vector.y);
				} 
				else if (lastPos == Vector2.zero) 
				{
					curMoveLength += Mathf.Abs (vector.y);
				}
			}
			break;
		case MoveType.right:
			if (vector.x > 0) 
			{
				if (lastPos != Vector2.zero && curPos.x > lastPos.x) 
				{
					curMoveLength += Mathf.Abs (vector.x);
				} 
				else if (lastPos == Vector2.zero) 
				{
					curMoveLength += Mathf.Abs (vector.x);
				}
			}
			break;
		case MoveType.left:
			if (vector.x < 0) 
			{
				if (lastPos != Vector2.zero && curPos.x < lastPos.x) 
				{
					curMoveLength += Mathf.Abs (vector.x);
				} 
				else if (lastPos == Vector2.zero) 
				{
					curMoveLength += Mathf.Abs (vector.x);
				}
			}
			break;
		// Movement in either horizontal direction counts toward the length.
		case MoveType.leftRight:
			if(vector.x != 0)
			{
				curMoveLength += Mathf.Abs (vector.x);	
			}
			break;
		// Converts both positions to angles around this transform with acos, signed by y, in the
		// range -π to π. Only a decreasing angle within the same half-plane counts, so crossing
		// the x axis adds nothing that frame. For example, start 1.0 and cur 0.9 adds 0.1, so
		// moveLength is in radians here.
		case MoveType.rotateRight:
			var vectorStart = startPos - (Vector2)transform.position;
			var vectorCur = curPos - (Vector2)transform.position;
			float start = Mathf.Acos (vectorStart.x / vectorStart.magnitude);
			start = vectorStart.y < 0 ? -start : start;
			float cur = Mathf.Acos (vectorCur.x / vectorCur.magnitude);
			cur = vectorCur.y < 0 ? -cur : cur;
			if (start > 0 && cur > 0 && cur < start) 
			{
				curMoveLength += Mathf.Abs (start - cur);
			} 
			else if (start < 0 && cur < 0 && cur < start) 
			{
				curMoveLength += Mathf.Abs (start - cur);
			}
			break;
		}

		// The clamp keeps the animation progress ratio at most 1.
		curMoveLength = curMoveLength > curTouchData.moveLength?  curTouchData.moveLength : curMoveLength;
		bone.animation.GotoAndStopByProgress (curTouchData.animationName,curMoveLength / curTouchData.moveLength);
		startPos = curPos;

		// Completion hides the target and tip, sets wait so no further drags are taken, plays the
		// finishing animation once, and waits for its COMPLETE event.
		if (curMoveLength >= curTouchData.moveLength) 
		{
			curMoveLength = 0;
			objTouch.SetActive (false);
			Singleton<Tips_Touch>.Instance.Close ();
			state = State.wait;
			bone.animation.Play(curTouchData.finishedAnimationName, 1);
			bone.AddEventListener (EventObject.COMPLETE, FinishedAnimation);
			Singleton<AudioManager>.Instance.PlayEffect("刺2");

		}

		// On release, curMoveLength is kept, so the next drag continues the same step from where
		// it stopped.
		if (Input.GetMouseButtonUp (0))
		{
			lastPos = curPos;
			state = State.idle;
		}
	}

	void FinishedAnimation(string type, EventObject eventObject)
	{
		switch (type) 
		{
		case EventObject.COMPLETE:
			// Removing the listener here keeps each completed animation from advancing index more
			// than once.
			bone.RemoveEventListener (EventObject.COMPLETE, FinishedAnimation);
			index++;
			if (index >= touchData.Length) 
			{
				Debug.Log ("制作完毕");
				MyNotificationCenter.GetInstance ().PostNotification (new NotifyEvent (postNotifyEventType, gameObject));
				// Staying in wait after the last step keeps further touches from being processed.
				state = State.wait;
				if(destroyOnFinished)
					DestroyObject (gameObject);
			}
			else 
			{
				objTouch = touchData [index].objTouch;
				objTouch.SetActive (true);
				// Clears the release point so the new step's direction checks start fresh.
				lastPos = Vector2.zero;
				state = State.idle;

				Singleton<Tips_Touch>.Instance.Show (Vector2.zero, touchData [index].moveType);
			}
			break;
		}
	}
}
