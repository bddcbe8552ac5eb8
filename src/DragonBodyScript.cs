/*
 * Loops the body idle clip; Attack plays the attack clip once, then queues the idle loop again.
 */
using UnityEngine;

public class DragonBodyScript : MonoBehaviour
{
	public LWFSprite lwf;

	void Start()
	{
		lwf.PlayAnimation("Idle_Body", LWFAnimationClipType.Loop);
	}

	void Destroy()
	{
	}

	public void Attack()
	{
		lwf.PlayAnimation("AttackHead_Body", LWFAnimationClipType.PlayOnce);
		lwf.QueueAnimation("Idle_Body", LWFAnimationClipType.Loop);
	}
}
