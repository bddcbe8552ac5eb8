/*
 * Shows a random hero sprite, Stage15Hero1 to Stage15Hero8 because the integer range excludes 9,
 * then alternates forever between two coroutines. MoveHeroOutAndChange slides the hero out by
 * moveAmount, swaps the sprite and slides it back. AttackBoss shows attackLine and burns the local
 * boss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroTubeScript : MonoBehaviour {
	public tk2dSprite heroSprite;
	public float moveAmount = 5;
	public float attackChance = 1;
	public LineAttackScript attackLine;
	
	void Start() {
		heroSprite.SetSprite ("Stage15Hero" + UnityEngine.Random.Range(1, 9));
		
		// Random.value above 1 - attackChance gives roughly attackChance odds; with 0.25, the
		// value must exceed 0.75.
		if (UnityEngine.Random.value > 1 - attackChance && attackLine != null) {
			StartCoroutine ("AttackBoss");
		} else {
			StartCoroutine ("MoveHeroOutAndChange");
		}
	}


	IEnumerator MoveHeroOutAndChange() {
		yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 20f));
		
		Utils.MoveBy (gameObject, Vector3.up * moveAmount, 0.3f, 0, EZAnimation.EASING_TYPE.BackIn, null, null);
		
		yield return new WaitForSeconds(0.3f);
		
		heroSprite.SetSprite ("Stage15Hero" + UnityEngine.Random.Range(1, 9));
		
		yield return new WaitForSeconds(3);
		Utils.MoveBy (gameObject, Vector3.down * moveAmount, 0.3f, 0, EZAnimation.EASING_TYPE.BackOut, null, null);
		
		if (UnityEngine.Random.value > 1 - attackChance && attackLine != null) {
			StartCoroutine ("AttackBoss");
		} else {
			StartCoroutine ("MoveHeroOutAndChange");
		}
		
	}



	IEnumerator AttackBoss() {
		yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));
		attackLine.gameObject.SetActive(true);
		attackLine.RandomizeColor();
		var audio = AudioController.instance.PlaySound (SoundEnum.LaserLoop, gameObject, 0.2f);
		audio.loop = true;
		BossScript boss = BossController.instance.GetLocalBoss();

		// Ten hits half a second apart deal 2 damage each, 20 in all, and the loop stops at once
		// if no local boss was found.
		for (int attackCount = 0; attackCount < 10; attackCount++) {

			yield return new WaitForSeconds (0.5f);
			if (boss == null) {
				break;
			}
			boss.AttackBoss(2, 0, WoundID.Burn, WeaponID.None, boss.head, BossActionStateID.Ouch);
		}

		audio.Stop ();
		Destroy (audio);
		attackLine.gameObject.SetActive(false);	
		StartCoroutine ("MoveHeroOutAndChange");
	}
	
}
