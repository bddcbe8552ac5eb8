/*
 * Runs a mash action: each tap ends with a click sound and grows the circle. When the timer runs
 * out, the action completes as a win, paying the tap count times the reward.
 */
using UnityEngine;
using System.Collections.Generic;


public class MultiTapFinisherActionInput : FinisherActionInput
{
	public tk2dSprite circleSprite;
	public AudioSource clickSound;
	
	private int totalTaps;

	public float maxSize = 3.0f;
	public float minSize = 1.0f;
	public override void ActivateActionInput(Vector3 inPosition, float actionTime,
	                                         float actionReward, Dictionary<string, object> parameters)
	{
		base.ActivateActionInput(inPosition, actionTime, actionReward, parameters);
		inputLWF.PlayAnimation(FinisherInputAnimations.MultiTap, LWFAnimationClipType.Loop);
		circleSprite.scale = minSize * Vector3.one;
		totalTaps = 0;
		Debug.Log ("Multi tap engaged ");
	}

	void Start()
	{
		tutorialWaitTime = 0.75f;
	}

	/// <summary>
	/// Shows the tutorial only while no tap has landed, once actionTimer is below actionTime minus
	/// the 0.75 seconds set in Start.
	/// </summary>
	protected override void UpdateTutorialCheck()
	{
		if (totalTaps == 0 && tutorialGameObject != null && 
		    actionTimer < actionTime - tutorialWaitTime &&
		    !tutorialGameObject.activeInHierarchy)
		{
			tutorialGameObject.SetActive (true);
		}
	}
	

	protected override void TouchBegan(Vector3 touchPosition) 
	{
		base.TouchBegan(touchPosition);
	}
	
	protected override void TouchEnd(Vector3 touchPosition)
	{
		base.TouchEnd(touchPosition);
		totalTaps += 1;
		// Growth is linear and reaches maxSize at 25 taps. With the defaults, 10 taps give 1 + 0.4
		// * 2 = 1.8, and growth continues past 25 taps, so 50 taps give 5.
		float currentSize = minSize + (totalTaps/25.0f)*(maxSize-minSize);
		circleSprite.scale = currentSize*Vector3.one;

		clickSound.Play();
	}

	protected override void ActionTimerExpired()
	{
		Debug.Log("Multi tap tiemr expired ");
		CompleteActionWithAnimation(FinisherInputAnimations.Tap_Win);
	}

	protected override void ActionComplete()
	{
		// Pays per tap, truncated to an int; for example, 12 taps at 2.5 give 30 gold.
		float coinValue = (totalTaps) * actionReward + 0;
		Singleton<PlayerModel>.instance.AddGold((int)coinValue);
		Debug.Log ("Reward player "+((int) coinValue).ToString());
		ownerFinisherController.FinisherActionCompleted(this,endTouchPosition, (int) coinValue);
	}

	public override void FailActionInput (Vector3 outPosition, FinisherInputAnimations anim)
	{

	}
}
