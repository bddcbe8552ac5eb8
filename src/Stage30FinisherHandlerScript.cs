/*
 * Plays the boss's finisher animations in step with the GameController finisher events. Started
 * sets BigJoe's isRunningFinisher and subscribes to animation completion and boss wake-up. Action
 * events select Scene01, Scene02 or Mash, and Done plays Scene03 if Mash was reached or Idle
 * otherwise. When Scene03 finishes, Wait03 loops; when the boss wakes up, it returns to Idle and
 * the BigJoe flag is cleared.
 */
using UnityEngine;

public class Stage30FinisherHandlerScript : MonoBehaviour {

	public LWFSprite bossFrontLWF;
	public LWFSprite bossBackLWF;
	public BigJoeController bigJoe;
	private bool finishedWholeAnimation;

	/// <summary>
	/// Indexes are used directly below: 0 Scene01, 2 Scene02, 3 Mash, 4 Scene03, 5 Wait03.
	/// </summary>
	private string[] animations = {
		"Scene01",
		"Wait01",
		"Scene02",
		"Mash",
		"Scene03",
		"Wait03"
	};
	
	void Start () {
		Singleton<GameController>.instance.BossFinisherActionCompleted += FinisherActionHandler;
		Singleton<GameController>.instance.BossFinisherStarted += FinisherStartedHandler;
		Singleton<GameController>.instance.BossFinisherDone += FinisherDoneHandler;
	}

	void OnDestroy() 
	{
		Singleton<GameController>.instance.BossFinisherActionCompleted -= FinisherActionHandler;
		Singleton<GameController>.instance.BossFinisherStarted -= FinisherStartedHandler;
		Singleton<GameController>.instance.BossFinisherDone -= FinisherDoneHandler;
	}
	
	/// <summary>
	/// Group 1 or 2 finishing starts its scene. Mash plays when group 3 has one action left, or on
	/// any group 4 action with at least one left. Only reaching Mash marks the finisher as fully
	/// animated.
	/// </summary>
	void FinisherActionHandler(int actionGroup, int actionsLeftInGroup)
	{
		if (actionGroup == 1 && actionsLeftInGroup == 0){
			bossFrontLWF.PlayAnimation(animations[0], LWFAnimationClipType.PlayOnce);
			bossBackLWF.PlayAnimation(animations[0], LWFAnimationClipType.PlayOnce);
		}
		else if(actionGroup == 2 && actionsLeftInGroup == 0){
			bossFrontLWF.PlayAnimation(animations[2], LWFAnimationClipType.PlayOnce);
			bossBackLWF.PlayAnimation(animations[2], LWFAnimationClipType.PlayOnce);
		}
		else if(actionGroup == 3 && actionsLeftInGroup == 1){
			bossFrontLWF.PlayAnimation(animations[3], LWFAnimationClipType.PlayOnce);
			bossBackLWF.PlayAnimation(animations[3], LWFAnimationClipType.PlayOnce);

			finishedWholeAnimation = true;
		}
		else if(actionGroup == 4 && actionsLeftInGroup >= 1){
			bossFrontLWF.PlayAnimation(animations[3], LWFAnimationClipType.PlayOnce);
			bossBackLWF.PlayAnimation(animations[3], LWFAnimationClipType.PlayOnce);
			
			finishedWholeAnimation = true;
		}
	}
	
	private void FinisherStartedHandler() {
		if(bigJoe != null){
			bigJoe.isRunningFinisher = true;
		}

		bossFrontLWF.animationCompleteDelegate += AnimationComplete;
		Singleton<BossController>.instance.bossWokeUpDelegate += BossRespawned;
	}
	
	/// <summary>
	/// Scene03 also hides the finisher controller's boss sprite; the flag is reset so the next
	/// finisher starts fresh.
	/// </summary>
	private void FinisherDoneHandler() {
		if(finishedWholeAnimation){
			bossFrontLWF.PlayAnimation("Scene03", LWFAnimationClipType.PlayOnce);
 			bossBackLWF.PlayAnimation("Scene03", LWFAnimationClipType.PlayOnce);
			
			Singleton<FinisherController>.instance.bossLWF.gameObject.SetActive(false);
			
			finishedWholeAnimation = false;
		}
		else{
			bossFrontLWF.PlayAnimation("Idle", LWFAnimationClipType.Loop);
			bossBackLWF.PlayAnimation("Idle", LWFAnimationClipType.Loop);
		}
	}
	
	void AnimationComplete(string animation){
		if(animation.Equals(animations[4])){
			bossFrontLWF.PlayAnimation(animations[5], LWFAnimationClipType.Loop);
			bossBackLWF.PlayAnimation(animations[5], LWFAnimationClipType.Loop);
		}
	}
	
	/// <summary>
	/// Unsubscribes itself so it runs once per finisher.
	/// </summary>
	void BossRespawned(string ownerId, bool isRespawn){
		bossFrontLWF.PlayAnimation("Idle", LWFAnimationClipType.Loop);
		bossBackLWF.PlayAnimation("Idle", LWFAnimationClipType.Loop);
		
		if(bigJoe != null){
			bigJoe.isRunningFinisher = false;
		}
		
		Singleton<BossController>.instance.bossWokeUpDelegate -= BossRespawned;
	}
}
