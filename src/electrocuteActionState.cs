/*
 * Shows the boss being electrocuted. EnterState may play a pain sound, spawns a wound overlay on
 * each of six body parts, and starts two coroutines on the boss script: one makes the parts twitch
 * and the other blinks the overlays. Both loop on stillElectrifying. LeaveState destroys the
 * overlays, restores the feet's mass and clears the flag. The blinking then stops at its next
 * check, and the twitching stops once it has done at least three twitches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gets electrocuted and does an electrocute anim.
/// </summary>
public class ElectrocuteActionState : BossActionState
{
	/// <summary>
	/// Holds only the overlays that were actually created; LeaveState destroys every entry.
	/// </summary>
	List<GameObject> spawnedWounds;
	/// <summary>
	/// Shared flag that keeps both coroutines running until LeaveState clears it.
	/// </summary>
	bool stillElectrifying;
	/// <summary>
	/// Read from the left foot alone, then written back to both feet on leave.
	/// </summary>
	float originalFootMass;
	
	
	public ElectrocuteActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		stateID = BossActionStateID.Electrocute;
		actionTime = 0.5f;
	}
	
	public override void EnterState(BossActionStateID previousState, Dictionary<string, object> parameters)
	{
		base.EnterState(previousState, parameters);
		
		float rand = UnityEngine.Random.value;
		// 40% plays Ouch0, 40% plays Ouch1, and the remaining 20% plays no sound.
		if(rand < 0.4f) {
			ownerBossScript.PlaySound(BossSound.Ouch0);
		} else if(rand < 0.8f) {
			ownerBossScript.PlaySound(BossSound.Ouch1);
		}
		
		spawnedWounds = new List<GameObject>();
		GameObject selectedWound;
		
		// do the head
		selectedWound = (GameObject)MonoBehaviour.Instantiate(ownerBossScript.head.woundPrefab, new Vector3(0,0,0), Quaternion.identity);
		// A null result is skipped and never added to the list.
		if(selectedWound != null) {
			selectedWound.transform.parent = ownerBossScript.head.spritesContainer.transform;
			selectedWound.transform.localScale = Vector3.one * 1.05f;
			// Set in world space to match the part's rotation. The local position then puts the
			// overlay at the container's origin, at depth GameConstants.WOUND_Z.
			selectedWound.transform.rotation = ownerBossScript.head.transform.rotation;
			selectedWound.transform.localPosition = new Vector3(0, 0, GameConstants.WOUND_Z);
			selectedWound.GetComponentInChildren<tk2dSprite>().SetSprite("Wound_Electrified_Head_0");
			
			spawnedWounds.Add(selectedWound);
		}
		
		// do the right hand
		selectedWound = (GameObject)MonoBehaviour.Instantiate(ownerBossScript.rightHand.woundPrefab, new Vector3(0,0,0), Quaternion.identity);
		if(selectedWound != null) {
			selectedWound.transform.parent = ownerBossScript.rightHand.spritesContainer.transform;
			// Hands and feet get a scale of 1.2, against 1.05 for the head; the body later uses a
			// non-uniform 1.1 by 1.2.
			selectedWound.transform.localScale = Vector3.one * 1.20f;
			selectedWound.transform.rotation = ownerBossScript.rightHand.transform.rotation;
			selectedWound.transform.localPosition = new Vector3(0, 0, GameConstants.WOUND_Z);
			selectedWound.GetComponentInChildren<tk2dSprite>().SetSprite("Wound_Electrified_RightHand_0");
			
			spawnedWounds.Add(selectedWound);
		}
		
		// do the right foot
		selectedWound = (GameObject)MonoBehaviour.Instantiate(ownerBossScript.rightFoot.woundPrefab, new Vector3(0,0,0), Quaternion.identity);
		if(selectedWound != null) {
			selectedWound.transform.parent = ownerBossScript.rightFoot.spritesContainer.transform;
			selectedWound.transform.localScale = Vector3.one * 1.20f;
			selectedWound.transform.rotation = ownerBossScript.rightFoot.transform.rotation;
			selectedWound.transform.localPosition = new Vector3(0, 0, GameConstants.WOUND_Z);
			selectedWound.GetComponentInChildren<tk2dSprite>().SetSprite("Wound_Electrified_RightFoot_0");
			
			spawnedWounds.Add(selectedWound);
		}
		
		// do the left foot
		selectedWound = (GameObject)MonoBehaviour.Instantiate(ownerBossScript.leftFoot.woundPrefab, new Vector3(0,0,0), Quaternion.identity);
		if(selectedWound != null) {
			selectedWound.transform.parent = ownerBossScript.leftFoot.spritesContainer.transform;
			selectedWound.transform.localScale = Vector3.one * 1.20f;
			selectedWound.transform.rotation = ownerBossScript.leftFoot.transform.rotation;
			selectedWound.transform.localPosition = new Vector3(0, 0, GameConstants.WOUND_Z);
			selectedWound.GetComponentInChildren<tk2dSprite>().SetSprite("Wound_Electrified_RightFoot_0");
			
			spawnedWounds.Add(selectedWound);
		}
		
		// do the left hand
		selectedWound = (GameObject)MonoBehaviour.Instantiate(ownerBossScript.leftHand.woundPrefab, new Vector3(0,0,0), Quaternion.identity);
		if(selectedWound != null) {
			selectedWound.transform.parent = ownerBossScript.leftHand.spritesContainer.transform;
			selectedWound.transform.localScale = Vector3.one * 1.20f;
			selectedWound.transform.rotation = ownerBossScript.leftHand.transform.rotation;
			selectedWound.transform.localPosition = new Vector3(0, 0, GameConstants.WOUND_Z);
			selectedWound.GetComponentInChildren<tk2dSprite>().SetSprite("Wound_Electrified_RightHand_0");
			
			spawnedWounds.Add(selectedWound);
		}
		
		// do the body
		selectedWound = (GameObject)MonoBehaviour.Instantiate(ownerBossScript.body.woundPrefab, new Vector3(0,0,0), Quaternion.identity);
		if(selectedWound != null) {
			selectedWound.transform.parent = ownerBossScript.body.spritesContainer.transform;
			selectedWound.transform.localScale = new Vector3(1.1f, 1.2f, 1f);
			selectedWound.transform.rotation = ownerBossScript.body.transform.rotation;
			selectedWound.transform.localPosition = new Vector3(0, 0, GameConstants.WOUND_Z);
			selectedWound.GetComponentInChildren<tk2dSprite>().SetSprite("Wound_Electrified_Body_0");
			
			spawnedWounds.Add(selectedWound);
		}
		
		// Set before the coroutines start, because each runs up to its first yield inside
		// StartCoroutine, and the blink loop would exit at once if the flag were still false.
		stillElectrifying = true;
		
		ownerBossScript.bossLWFSprite.SetBossExpression(BossExpression.Dizzy);
		// Both coroutines run on the boss's MonoBehaviour, so their lifetime is tied to that
		// component, not to this state object.
		ownerBossScript.StartCoroutine(ElectrocuteAnim(ownerBossScript));
		ownerBossScript.StartCoroutine(ElectrocuteAnim2());
	}
	
	private IEnumerator ElectrocuteAnim(BossScript boss)
	{
		Vector3 flapForceUp = new Vector3(3, 9, 0);
		Vector3 flapForceDown = new Vector3(-3, -11, 0);
		float twitchDur = 0.07f;
		float numTwitches = 3;
		float expressionDur = (twitchDur * 2) * numTwitches;
		
		// This line runs synchronously inside StartCoroutine, so the saved mass is in place before
		// EnterState returns. Both feet then weigh 100 while the twitching lasts.
		originalFootMass = boss.leftFoot.rigidbody.mass;
		boss.leftFoot.rigidbody.mass = 100;
		boss.rightFoot.rigidbody.mass = 100;
		
		// do a buncha twitches
		for(int i = 0; i < numTwitches || stillElectrifying; i++) {
			
			// VelocityChange alters velocity at once, whatever the mass. Head and body jump up
			// while the hands go down, then the directions swap. Because the down vector is
			// larger, each pair adds a net (0, -2, 0) in each part's local frame.
			boss.head.rigidbody.AddRelativeForce(flapForceUp, ForceMode.VelocityChange);
			boss.body.rigidbody.AddRelativeForce(flapForceUp, ForceMode.VelocityChange);
			boss.leftHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.VelocityChange);
			boss.rightHand.rigidbody.AddRelativeForce(flapForceDown, ForceMode.VelocityChange);
			
			yield return new WaitForSeconds(twitchDur);
			
			boss.head.rigidbody.AddRelativeForce(flapForceDown, ForceMode.VelocityChange);
			boss.body.rigidbody.AddRelativeForce(flapForceDown, ForceMode.VelocityChange);
			boss.leftHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.VelocityChange);
			boss.rightHand.rigidbody.AddRelativeForce(flapForceUp, ForceMode.VelocityChange);
			
			yield return new WaitForSeconds(twitchDur);
		}
	}
	
	private IEnumerator ElectrocuteAnim2 ()
	{
		// The first pass flips this to true, so the overlays show for 0.15 s, hide for 0.15 s, and
		// keep alternating.
		bool active = false;
		while(stillElectrifying) {
			active = !active;
			foreach(GameObject wound in spawnedWounds) {
				wound.SetActive(active);
			}
			
			yield return new WaitForSeconds(0.15f);
		}
	}
	
	public override void LeaveState(BossActionStateID nextState)
	{
		// The overlays are destroyed before the flag is cleared. The blink coroutine wakes at most
		// 0.15 s later and then exits on the cleared flag.
		foreach(GameObject wound in spawnedWounds) {
			MonoBehaviour.Destroy(wound);
		}
		
		stillElectrifying = false;
		ownerBossScript.leftFoot.rigidbody.mass = originalFootMass;
		ownerBossScript.rightFoot.rigidbody.mass = originalFootMass;
	}
}
