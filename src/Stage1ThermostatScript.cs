/*
 * Runs a thermostat stage prop: touching it starts one of two timed coroutine sequences, picked at
 * random, that turn the dial, tint the thermostat sprite, recolour every boss and then repeatedly
 * freeze or burn them before undoing the visuals. HandleTouch is the only entry point. The
 * isDoingSequence flag is set on the first line of each coroutine and cleared on its last, so a
 * second sequence cannot start while one runs. Boss lists are fetched again from the
 * BossController singleton at each stage of a sequence rather than kept.
 */
using UnityEngine;
using System.Collections;

public class Stage1ThermostatScript : MonoBehaviour {
	public GameObject thermostatDial;
	public tk2dSprite thermostatColourSprite;
	public TouchableObject toucher;
	public Color coldColor;
	public Color hotColor;
	public Color bossColdColor;
	public Color bossHotColor;

	public ParticleSystem coldPS1;
	public ParticleSystem coldPS2;

	public ParticleSystem hotPS1;
	public ParticleSystem hotPS2;

	public GameObject firePrefab;

	/// <summary>
	/// True from the first line of either sequence until its final frame; HandleTouch ignores
	/// touches while it is set.
	/// </summary>
	bool isDoingSequence;

	// Use this for initialization
	void Start () {
		// Particle systems start stopped and the tint sprite fully transparent (all channels
		// zero), so the prop looks idle until a sequence plays.
		this.coldPS1.Stop();
		this.coldPS2.Stop();
		this.hotPS1.Stop();
		this.hotPS2.Stop();
		this.thermostatColourSprite.color = Vector4.zero;

		// Paired with the removal in OnDestroy.
		toucher.touchEventDelegate+=HandleTouch;
	}

	void OnDestroy() {
		toucher.touchEventDelegate-=HandleTouch;
	}

	void HandleTouch (int touchIndex, TouchType touchType, Vector3 position) {
		// Only the start of a touch counts. Random.value lies in [0,1], so each path is chosen
		// about half the time.
		if (touchType == TouchType.Began && !isDoingSequence) {
			if (Random.value>0.5f) {
				StartCoroutine(DoHotSequence());
			} else {
				StartCoroutine(DoColdSequence());
			}
		}
	}

	IEnumerator DoColdSequence() {
		isDoingSequence=true;

		// Rotate Dial
		float adjustTime = 0.5f;
		float adjustTimer = 0f;
		// Turns the dial about z from 0 to 90 degrees over 0.5 s; for example, at 0.25 s the angle
		// is 0.25/0.5*90 = 45.
		while (adjustTimer<adjustTime) {
			adjustTimer+=Time.deltaTime;
			thermostatDial.transform.localRotation = Quaternion.Euler(adjustTimer/adjustTime*90f*Vector3.forward);
			yield return null;
		} 

		// Play particles 
		this.coldPS1.Play();
		this.coldPS2.Play();

		// Colour Tint on Thermostat
		adjustTime = 2.5f;
		adjustTimer = 0;
		while (adjustTimer<adjustTime) {
			adjustTimer+=Time.deltaTime;
			// Color.clear is all zeros, so this scales every channel of coldColor, alpha included,
			// by elapsed/total; at 1.25 of 2.5 s the sprite is coldColor at half strength and half
			// opacity.
			thermostatColourSprite.color = Color.clear+adjustTimer/adjustTime*coldColor;
			yield return null;
		} 	
		// Snaps to the exact target because the last frame's timer rarely lands on 2.5.
		thermostatColourSprite.color = coldColor;
		yield return new WaitForSeconds(2.5f);

		// Colour bosses cold
		BossScript[] bosses = Singleton<BossController>.instance.GetAllBosses();
		for (int i = 0; i < bosses.Length; i++) {
			BossScript boss = bosses[i];
			boss.head.SetSkinColorOverTime(bossColdColor, 5);
			boss.body.SetSkinColorOverTime(bossColdColor, 5);
			boss.leftFoot.SetSkinColorOverTime(bossColdColor, 5);
			boss.leftHand.SetSkinColorOverTime(bossColdColor, 5);
			boss.rightFoot.SetSkinColorOverTime(bossColdColor, 5);
			boss.rightHand.SetSkinColorOverTime(bossColdColor, 5);
		}
		// Waits half a second longer than the 5 passed to SetSkinColorOverTime before any wounds
		// start.
		yield return new WaitForSeconds(5.5f);

		// Apply freeze to the bosses
		int burnIterations = Random.Range(4, 8);
		for (int i = 0; i < burnIterations; i++) {
			// Fetched again each round, so the bosses present after each wait are the ones
			// affected.
			bosses = Singleton<BossController>.instance.GetAllBosses();
			for (int boss = 0; boss < bosses.Length; boss++) {
				// Each of the six parts of each boss is frozen independently, with a 75% chance
				// per round.
				if (Random.value>0.25f) {
					bosses[boss].head.ApplyWound(WoundID.Freeze);
				}
				if (Random.value>0.25f) {
					bosses[boss].body.ApplyWound(WoundID.Freeze);
				}
				if (Random.value>0.25f) {
					bosses[boss].leftFoot.ApplyWound(WoundID.Freeze);						
				}
				if (Random.value>0.25f) {
					bosses[boss].leftHand.ApplyWound(WoundID.Freeze);						
				}
				if (Random.value>0.25f) {
					bosses[boss].rightFoot.ApplyWound(WoundID.Freeze);						
				}
				if (Random.value>0.25f) {
					bosses[boss].rightHand.ApplyWound(WoundID.Freeze);						
				}
			}
			yield return new WaitForSeconds(Random.Range(0.5f, 1f));
		}

		yield return new WaitForSeconds(2.5f);

		// Stop particles
		this.coldPS1.Stop();
		this.coldPS2.Stop();

		// Set bosses back to normal
		bosses = Singleton<BossController>.instance.GetAllBosses();
		for (int i = 0; i < bosses.Length; i++) {
			BossScript boss = bosses[i];
			boss.head.SetSkinColorOverTime(Color.white, 2.5f);
			boss.body.SetSkinColorOverTime(Color.white, 2.5f);
			boss.leftFoot.SetSkinColorOverTime(Color.white, 2.5f);
			boss.leftHand.SetSkinColorOverTime(Color.white, 2.5f);
			boss.rightFoot.SetSkinColorOverTime(Color.white, 2.5f);
			boss.rightHand.SetSkinColorOverTime(Color.white, 2.5f);
		}

		// Colour Tint on Thermostat
		adjustTime = 2.5f;
		// Counts down from 2.5 s to fade the tint out by the same formula; once the timer reaches
		// zero or below, the loop ends and the colour is forced to transparent.
		adjustTimer = adjustTime;
		while (adjustTimer>0) {
			adjustTimer-=Time.deltaTime;
			thermostatColourSprite.color = Color.clear+adjustTimer/adjustTime*coldColor;
			yield return null;
		} 	
		thermostatColourSprite.color =  Vector4.zero;

		// Rotate Dial
		adjustTime = 0.5f;
		adjustTimer = adjustTime;
		while (adjustTimer>0) {
			adjustTimer-=Time.deltaTime;
			// Returns the dial from 90 degrees to 0, then snaps it to identity.
			thermostatDial.transform.localRotation = Quaternion.Euler(adjustTimer/adjustTime*90f*Vector3.forward);
			yield return null;
		} 
		thermostatDial.transform.localRotation = Quaternion.identity;

		// One more frame passes before the flag is cleared, so touches during that frame are still
		// ignored.
		yield return null;

		isDoingSequence=false;
	}

	IEnumerator DoHotSequence() {
		isDoingSequence=true;

		// Rotate Dial
		float adjustTime = 0.5f;
		float adjustTimer = 0f;
		while (adjustTimer<adjustTime) {
			adjustTimer+=Time.deltaTime;
			// Same dial motion as the cold path, but toward -90 degrees.
			thermostatDial.transform.localRotation = Quaternion.Euler(adjustTimer/adjustTime*(-90f)*Vector3.forward);
			yield return null;
		} 

		// Play particles 
		this.hotPS1.Play();
		this.hotPS2.Play();

		// Colour Tint on Thermostat
		adjustTime = 2.5f;
		adjustTimer = 0f;
		while (adjustTimer<adjustTime) {
			adjustTimer+=Time.deltaTime;
			thermostatColourSprite.color = Color.clear+adjustTimer/adjustTime*hotColor;
			yield return null;
		} 	
		thermostatColourSprite.color = hotColor;
		yield return new WaitForSeconds(2.5f);

		// Colour bosses hot
		BossScript[] bosses = Singleton<BossController>.instance.GetAllBosses();
		for (int i = 0; i < bosses.Length; i++) {
			BossScript boss = bosses[i];
			boss.head.SetSkinColorOverTime(bossHotColor, 5);
			boss.body.SetSkinColorOverTime(bossHotColor, 5);
			boss.leftFoot.SetSkinColorOverTime(bossHotColor, 5);
			boss.leftHand.SetSkinColorOverTime(bossHotColor, 5);
			boss.rightFoot.SetSkinColorOverTime(bossHotColor, 5);
			boss.rightHand.SetSkinColorOverTime(bossHotColor, 5);
		}
		yield return new WaitForSeconds(5.5f);

		// Apply burn to the bosses
		int burnIterations = Random.Range(4, 8);
		for (int b = 0; b < burnIterations; b++) {
			bosses = Singleton<BossController>.instance.GetAllBosses();
			for (int i = 0; i < bosses.Length; i++) {
				BossScript boss = bosses[i];
				// Each round spawns a fire at the boss head, 0.1 units toward negative z plus a
				// random xy offset of up to 1 unit, and attaches it to the head.
				GameObject fire = (GameObject)Instantiate(firePrefab, boss.head.transform.position+0.1f*Vector3.back+(Vector3)Random.insideUnitCircle, Quaternion.identity);
				boss.head.AttachGameObject(fire, false);
				// Every boss takes a burn attack each round; the extra burn wound is added with a
				// 75% chance.
				boss.AttackBoss(1f,1f,WoundID.Burn,WeaponID.StageWeapon, boss.head);
				if (Random.value>0.25f) {
					bosses[i].head.ApplyWound(WoundID.Burn);	
				}
			}
			yield return new WaitForSeconds(Random.Range(0.5f, 1f));
		}

		// Unlike the cold path, particles stop straight after the last round, with no 2.5 s pause.
		this.hotPS1.Stop();
		this.hotPS2.Stop();

		// Set bosses back to normal
		bosses = Singleton<BossController>.instance.GetAllBosses();
		for (int i = 0; i < bosses.Length; i++) {
			BossScript boss = bosses[i];
			boss.head.SetSkinColorOverTime(Color.white, 2.5f);
			boss.body.SetSkinColorOverTime(Color.white, 2.5f);
			boss.leftFoot.SetSkinColorOverTime(Color.white, 2.5f);
			boss.leftHand.SetSkinColorOverTime(Color.white, 2.5f);
			boss.rightFoot.SetSkinColorOverTime(Color.white, 2.5f);
			boss.rightHand.SetSkinColorOverTime(Color.white, 2.5f);
		}

		// Colour Tint on Thermostat
		adjustTime = 2.5f;
		adjustTimer = adjustTime;
		while (adjustTimer>0) {
			adjustTimer-=Time.deltaTime;
			thermostatColourSprite.color = Color.clear+adjustTimer/adjustTime*hotColor;
			yield return null;
		} 	
		thermostatColourSprite.color =  Vector4.zero;

		// Rotate Dial
		adjustTime = 0.5f;
		adjustTimer = adjustTime;
		while (adjustTimer>0) {
			adjustTimer-=Time.deltaTime;
			thermostatDial.transform.localRotation = Quaternion.Euler(adjustTimer/adjustTime*(-90f)*Vector3.forward);
			yield return null;
		} 
		thermostatDial.transform.localRotation = Quaternion.identity;

		yield return null;

		isDoingSequence=false;
	}
}
