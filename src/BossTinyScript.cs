/*
 * Tiny boss that removes itself: after 240 seconds or on a stage reset it spawns a destroy effect
 * and destroys its object. Its kill path plays the Dead state, may show a comment, spawns the
 * effect and destroys the object ten seconds later.
 */
using System;
using UnityEngine;

public class BossTinyScript : BossScript
{
	public GameObject destroyPS;
	
	protected override void Start()
	{
		base.Start();
		Invoke("StageResetHandler", 240.0f);
		GameController.instance.StageResetDelegate += StageResetHandler;
	}
	
	private void StageResetHandler()
	{
		Instantiate(destroyPS, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
	
	private void OnDestroy()
	{
		// Unsubscribes so the controller's delegate no longer calls into this destroyed object.
		GameController.instance.StageResetDelegate -= StageResetHandler;
	}
	
	public override void KillBoss(bool playDeadEffects = true)
	{
		if(bossDead){ return; }
		
		if(isCrushed){ UncrushBoss(); }
		
		CameraController.instance.ActivateKillCam(head);
		
		currentHP = 0;
		lastKillTime = Time.time;
		bool isKilledByGod = false;
		
		if(bossActionMachine != null)
		{
			bossActionMachine.PlayState(BossActionStateID.Dead);
		}
			
		if(playDeadEffects && UnityEngine.Random.value < 0.5f)
		{
			if(UnityEngine.Random.value < 0.5f)
			{
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.DeadComment), 3f);
			}
			else
			{
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.MadComment), 3f);	
			}
		}
		
		bossDead = true;
		
		// Created at the prefab's own position, while StageResetHandler places it at the boss.
		Instantiate(destroyPS);
		
		Destroy(gameObject, 10f);
	}
	
	
}
