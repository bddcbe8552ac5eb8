/*
 * Finisher input that completes when the player touches within one unit of a target point given
 * under "pos". The tap animation is placed at that point, offset from the HUD.
 */
using System.Collections.Generic;
using UnityEngine;

public class TapFinisherActionInput : FinisherActionInput
{
	protected Vector3 tapPosition;

	private float tapRadius = 1f;

	public override void ActivateActionInput(Vector3 inPosition, float actionTime, float actionReward, Dictionary<string, object> parameters = null)
	{
		base.ActivateActionInput(inPosition, actionTime, actionReward, parameters);
		if (parameters == null)
		{
			Debug.LogError("Paramters are null on tap input, and thsi is bad");
		}
		// z is zeroed before the HUD position is added, so the animation takes the HUD's depth.
		tapPosition = (Vector3)parameters["pos"];
		tapPosition.z = 0f;
		inputLWF.transform.position = Singleton<HUD>.instance.transform.position + tapPosition;
		inputLWF.PlayAnimation(FinisherInputAnimations.Tap_Init);
	}

	protected override void TouchBegan(Vector3 touchPosition)
	{
		base.TouchBegan(touchPosition);
		Debug.Log("Tapped " + touchPosition);
		if (!isActive)
		{
			return;
		}
		// Success fires on touch down. base.TouchEnd is called here because this class's TouchEnd
		// override is empty, so releasing the touch does nothing.
		if ((tapPosition - touchPosition).magnitude <= tapRadius)
		{
			base.TouchEnd(touchPosition);
			CompleteActionWithAnimation(FinisherInputAnimations.Tap_Win);
		}
	}

	protected override void TouchEnd(Vector3 touchPosition)
	{
	}

	public override void FailActionInput(Vector3 outPosition, FinisherInputAnimations anim)
	{
		anim = FinisherInputAnimations.Tap_Fail;
		base.FailActionInput(outPosition, anim);
	}
}
