/*
 * Cycles a flower sprite between life and death forever. Each wait coroutine loops one state's
 * clip for a random 30–60 seconds, then plays a one-shot transition clip. When that transition
 * finishes, the completion handler starts the opposite wait, so LifeToDeath leads to WaitAndLive
 * and DeathToLife leads back to WaitAndDie.
 */
using System.Collections;
using UnityEngine;

public class Stage1FlowerLWF : LWFSprite
{
	void Start()
	{
		animationCompleteDelegate += AnimationCompleteHandler;
		
		StartCoroutine(WaitAndDie());
	}
	
	protected void AnimationCompleteHandler(string animationEnum)
	{
		// Only the two transition clip names restart the cycle; a completion reported under any
		// other name is ignored.
		if(animationEnum == "LifeToDeath")
		{
			StartCoroutine(WaitAndLive());
		}
		else if(animationEnum == "DeathToLife")
		{
			StartCoroutine(WaitAndDie());
		}
	}
	
	private IEnumerator WaitAndDie()
	{
		PlayAnimation(Stage1FlowerAnimations.Life, LWFAnimationClipType.Loop, 0);

		yield return new WaitForSeconds(Random.Range(30f, 60f));
		
		PlayAnimation(Stage1FlowerAnimations.LifeToDeath, LWFAnimationClipType.PlayOnce, 0);
	}
	
	private IEnumerator WaitAndLive()
	{
		PlayAnimation(Stage1FlowerAnimations.Death, LWFAnimationClipType.Loop, 0);
		
		yield return new WaitForSeconds(Random.Range(30f, 60f));
		
		PlayAnimation(Stage1FlowerAnimations.DeathToLife, LWFAnimationClipType.PlayOnce, 0);
	}
}
