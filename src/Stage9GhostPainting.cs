/*
 * Every 15 to 25 seconds, plays the ghost's enter animation with its loop queued after it, plus a
 * sound. The nearest boss looks surprised 0.3 seconds later, and the exit animation plays after
 * another 1.1 seconds. A 2-second pause lets the exit finish before the next random wait.
 */
using System;
using System.Collections;
using UnityEngine;

public class Stage9GhostPainting : MonoBehaviour
{
	private void Start()
	{
		base.StartCoroutine(this.WaitToSpook());
	}

	private IEnumerator WaitToSpook()
	{
		for (;;)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(15f, 25f));
			this.ghostSprite.PlayAnimation(GhostPaintingAnimations.GhostEnter, LWFAnimationClipType.PlayOnce, 0);
			this.ghostSprite.QueueAnimation(GhostPaintingAnimations.GhostLoop, LWFAnimationClipType.Loop, 0);
			AudioController.instance.PlaySound(SoundEnum.MonsterEmerge, base.transform.position, 1f);
			yield return new WaitForSeconds(0.3f);
			BossScript theBoss = Singleton<BossController>.instance.GetClosestBoss(base.transform.position);
			theBoss.PlayExpression(BossExpression.Surprised, 1f, BossSound.Ah, true);
			yield return new WaitForSeconds(1.1f);
			this.ghostSprite.PlayAnimation(GhostPaintingAnimations.GhostExit, LWFAnimationClipType.PlayOnce, 0);
			yield return new WaitForSeconds(2f);
		}
	}

	public Stage9GhostLWFSprite ghostSprite;
}
