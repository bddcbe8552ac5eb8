/*
 * Finisher input that asks for a swipe in one of eight directions. Activation reads the direction,
 * turns the arrow animation to match and plays its start. TouchBegan records the start point, and
 * TouchEnd completes the action only for a long enough swipe in the right direction. A failure
 * always plays Swipe_Fail, whatever animation is passed in.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwipeFinisherActionInput : FinisherActionInput
{
	private FinisherSwipeDirection currentSwipeDirection;
	private Vector3 startPosition;
	private float minimumSwipeDistance = 3f;

	public override void ActivateActionInput(Vector3 inPosition, float actionTime, float actionReward, Dictionary<string, object> parameters)
	{
		base.ActivateActionInput(inPosition, actionTime, actionReward, parameters);
		// parameters must hold a boxed int under "dir". A value that matches no case leaves the
		// rotation as it was.
		currentSwipeDirection = (FinisherSwipeDirection)((int)parameters["dir"]);
		// Each 45-degree step about Vector3.back turns the arrow clockwise from Up, so Right is 90
		// and UpLeft is 315.
		switch (currentSwipeDirection)
		{
		case FinisherSwipeDirection.Up:
			inputLWF.gameObject.transform.localRotation = Quaternion.identity;
			break;
		case FinisherSwipeDirection.UpRight:
			inputLWF.gameObject.transform.localRotation = Quaternion.Euler(45f * Vector3.back);
			break;
		case FinisherSwipeDirection.Right:
			inputLWF.gameObject.transform.localRotation = Quaternion.Euler(90f * Vector3.back);
			break;
		case FinisherSwipeDirection.DownRight:
			inputLWF.gameObject.transform.localRotation = Quaternion.Euler(135f * Vector3.back);
			break;
		case FinisherSwipeDirection.Down:
			inputLWF.gameObject.transform.localRotation = Quaternion.Euler(180f * Vector3.back);
			break;
		case FinisherSwipeDirection.DownLeft:
			inputLWF.gameObject.transform.localRotation = Quaternion.Euler(225f * Vector3.back);
			break;
		case FinisherSwipeDirection.Left:
			inputLWF.gameObject.transform.localRotation = Quaternion.Euler(270f * Vector3.back);
			break;
		case FinisherSwipeDirection.UpLeft:
			inputLWF.gameObject.transform.localRotation = Quaternion.Euler(315f * Vector3.back);
			break;
		}
		inputLWF.PlayAnimation(FinisherInputAnimations.Swipe_Init);
	}

	protected override void TouchBegan(Vector3 touchPosition)
	{
		base.TouchBegan(touchPosition);
		startPosition = touchPosition;
	}

	protected override void TouchEnd(Vector3 touchPosition)
	{
		base.TouchEnd(touchPosition);
		bool flag = false;
		// Comparing squared lengths avoids a square root: the swipe must cover at least 3 units,
		// which means a sqrMagnitude of 9 or more.
		if ((touchPosition - startPosition).sqrMagnitude >= minimumSwipeDistance * minimumSwipeDistance)
		{
			// Straight directions check only one axis, so a move from (0,0) to (3,3) passes for Up
			// and also for Right, while diagonals need both axes. For Up, (0,0) to (1,3.5) gives a
			// sqrMagnitude of 13.25 and succeeds.
			if (currentSwipeDirection == FinisherSwipeDirection.Up && touchPosition.y > startPosition.y)
			{
				flag = true;
			}
			else if (currentSwipeDirection == FinisherSwipeDirection.Right && touchPosition.x > startPosition.x)
			{
				flag = true;
			}
			else if (currentSwipeDirection == FinisherSwipeDirection.Down && touchPosition.y < startPosition.y)
			{
				flag = true;
			}
			else if (currentSwipeDirection == FinisherSwipeDirection.Left && touchPosition.x < startPosition.x)
			{
				flag = true;
			}
			else if (currentSwipeDirection == FinisherSwipeDirection.UpRight && touchPosition.y > startPosition.y && touchPosition.x > startPosition.x)
			{
				flag = true;
			}
			else if (currentSwipeDirection == FinisherSwipeDirection.DownRight && touchPosition.y < startPosition.y && touchPosition.x > startPosition.x)
			{
				flag = true;
			}
			else if (currentSwipeDirection == FinisherSwipeDirection.DownLeft && touchPosition.y < startPosition.y && touchPosition.x < startPosition.x)
			{
				flag = true;
			}
			else if (currentSwipeDirection == FinisherSwipeDirection.UpLeft && touchPosition.y > startPosition.y && touchPosition.x < startPosition.x)
			{
				flag = true;
			}
		}
		// A short or wrong swipe is not failed here; nothing happens beyond the base TouchEnd.
		if (flag)
		{
			CompleteActionWithAnimation(FinisherInputAnimations.Swipe_Win);
		}
	}

	public override void FailActionInput(Vector3 outPosition, FinisherInputAnimations anim)
	{
		anim = FinisherInputAnimations.Swipe_Fail;
		base.FailActionInput(outPosition, anim);
	}
}
