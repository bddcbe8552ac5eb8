/*
 * Drives the nuke by touch. A touch that begins starts the reticle on the local boss's head, and a
 * touch that ends stops it. When any touch event finds the charge full and firing allowed, a nuke
 * spawns 6 units above the touch and the reticle resets. ChangeBoss then revives dead bosses and
 * blocks further fire until the revival completes. A full charge while blocked only stops and
 * later resets the reticle. On deselect, bosses tagged Skeleton are respawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NukeWeaponManager : WeaponManager {

	public NukeAimScript nas;
	private bool canFire = true;

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position) {

		if (touchType == TouchType.Began) {
			nas.StartAiming(Singleton<BossController>.instance.GetLocalBoss().head.transform);
		}else if(touchType == TouchType.Ended){
			nas.StopAiming();
		}

		// Checked on every touch event, not only at its start, so firing happens on the first
		// touch event after the charge fills.
		if (nas.timer >= nas.launchDuration && canFire) {
			CreateWeapon(position+Vector3.up*6.0f, Quaternion.identity);
			nas.ResetAiming();

			StartCoroutine(ChangeBoss());
		}else if(nas.timer >= nas.launchDuration){
			StartCoroutine (ResetAiming ());
		}
	}

	protected IEnumerator ReviveDeadBoss(BossScript b)
		{
			yield return new WaitForSeconds (5.5f);
			if (nas.timer >= 0.0f) {
				StartCoroutine (ResetAiming ());
				}

			// About 7.5 s after the revive began, the boss is respawned at the origin with its
			// saved owner, HP and kill time, and firing is allowed again.
			yield return new WaitForSeconds (2f);
			Singleton<BossController>.instance.SpawnBoss(b.currentBossInfo, b.ownerPlayerID, Vector3.zero, b.currentHP, b.lastKillTime, true);
			canFire = true;

		}
		
		

		private IEnumerator ResetAiming()
	{
		nas.StopAiming();
		yield return new WaitForSeconds(2);
		nas.ResetAiming();
	}

	protected IEnumerator ChangeBoss()
	{
		yield return new WaitForSeconds(4f);
		
		// After 4 s, each boss at zero HP or below gets its own revive coroutine, and firing stays
		// blocked until that revive finishes.
		BossScript[] a = Singleton<BossController>.instance.GetAllBosses();

		for(int i=0; i<a.Length; i++)
		{
            if (a[i].currentHP <= 0)
            {
                StartCoroutine(ReviveDeadBoss(a[i]));
                canFire = false;
            }
        }
		yield return new WaitForSeconds (7.5f);
	}

	public override void DeselectWeapon() {
		BossScript[] a = Singleton<BossController>.instance.GetAllBosses();
			
		for(int i=0; i<a.Length; i++)
		{
			// Skeleton-tagged bosses are respawned at their head position with their owner, HP and
			// last kill time before the base deselect runs.
			if(a[i] != null && a[i].tag == "Skeleton")
			{
				string oOwnerPlayerId = a[i].ownerPlayerID;
				float oCurrentHP = a[i].currentHP;
				float oLastKillTime= a[i].lastKillTime;
				Singleton<BossController>.instance.SpawnBoss (a[i].currentBossInfo, oOwnerPlayerId, a[i].head.transform.position, oCurrentHP, oLastKillTime, true);
			}
		}

		base.DeselectWeapon();
	}
}
