/*
 * Runs a crown boss fight. Once the model verifies it may begin, or in test mode, it spawns a
 * crown-flagged boss under the player's login name. A coroutine then watches that boss, triggers
 * random actions and reports the win when it dies. isCrownBattle stays true until
 * CleanUpCrownBossBattle respawns the previous boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrownBossController : Singleton<CrownBossController>
{
	public bool isCrownBattle { get; private set; }

	public void EngageCrownBossBattle()
	{
		if (GameModel.isTestMode || Singleton<CrownBossModel>.instance.VerifyCrownBossBegin())
		{
			StartCrownBossBattle();
		}
	}

	private void StartCrownBossBattle()
	{
		isCrownBattle = true;
		List<StageID> list = new List<StageID>();
		foreach (KeyValuePair<StageID, StageInfo> item in Singleton<StageModel>.instance.allStageInfo)
		{
			if (!item.Value.IsLocked())
			{
				list.Add(item.Key);
			}
		}
		// Spawned at the origin with the server-set crown health and keyed by login name, which is
		// how the lookup below finds it.
		BossScript bossScript = Singleton<BossController>.instance.SpawnBoss(Singleton<CrownBossModel>.instance.GetCurrentBossCustomization(), Singleton<AccountModel>.instance.loginName, Vector3.zero, ServerVarsModel.crownBossHealth);
		bossScript.SetCrownBoss(true);
		StartCoroutine(CrownBossBattleHelper(Singleton<BossController>.instance.GetBoss(Singleton<AccountModel>.instance.loginName)));
	}

	private IEnumerator CrownBossBattleHelper(BossScript crownBossScript)
	{
		// The first random action comes after 15 seconds and later ones every 10, counted per
		// frame with Time.deltaTime.
		float actionTimer = 15f;
		while (true)
		{
			if (crownBossScript != null)
			{
				if (crownBossScript.bossDead)
				{
					// Stops the boss's pending recovery before reporting the win; the loop then
					// ends.
					crownBossScript.StopCoroutine("StartRecoveringSoon");
					WinBattle();
					break;
				}
				actionTimer -= Time.deltaTime;
				if (actionTimer <= 0f)
				{
					actionTimer = 10f;
					if (crownBossScript.bossActionMachine != null)
					{
						if (Random.value < 0.5f)
						{
							crownBossScript.bossActionMachine.PlayState(BossActionStateID.BossDefend);
						}
						else
						{
							crownBossScript.bossActionMachine.PlayState(BossActionStateID.RunAroundScreen);
						}
					}
				}
				yield return null;
				continue;
			}
			// A null reference means the boss object is gone. The fight goes on only if the local
			// boss is a crown boss, and that case loops again without yielding.
			crownBossScript = Singleton<BossController>.instance.GetLocalBoss();
			if (crownBossScript == null)
			{
				if (GameModel.isTestMode)
				{
					Debug.Log("Boss remains null");
				}
				break;
			}
			if (!crownBossScript.IsCrownBoss())
			{
				if (GameModel.isTestMode)
				{
					Debug.Log("found a new boss but its not crown");
				}
				break;
			}
			if (GameModel.isTestMode)
			{
				Debug.Log("found a new crown boss, continue battle");
			}
		}
		Debug.Log("CROWN BATTLE OVER");
	}

	private void WinBattle()
	{
		Debug.Log("BEAT CROWN BOSS");
		Singleton<ObjectiveController>.instance.TryAndAddGroupProgress(ObjectiveCategory.CrownKill);
		Singleton<CrownBossModel>.instance.VerifyCrownBossBeat();
	}

	public void CleanUpCrownBossBattle()
	{
		Singleton<HUD>.instance.UpdateStorePanelNewIcon();
		Singleton<BossController>.instance.SpawnLastBoss();
		isCrownBattle = false;
	}
}
