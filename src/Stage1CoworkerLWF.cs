/*
 * Starts the coworker's looping Idle animation when the component starts.
 */
using UnityEngine;

public class Stage1CoworkerLWF : LWFSprite
{
	void Start ()
	{
		PlayAnimation(Stage1CoworkerAnimations.Idle, LWFAnimationClipType.Loop, 0);
	}

	public void SetSheet(BossInfo bossInfo)
	{

	}
}
