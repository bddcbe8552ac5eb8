/*
 * Zaps any body part that collides with the wire: one burn hit with an Electrocute reaction, then
 * a 2.5-second lockout before another collision can start a new zap.
 */
using UnityEngine;
using System.Collections;

public class Stage2WireFeature : MonoBehaviour
{
	public AudioClip[] zapSounds;
	
	private bool doingSequence;
	
	void OnCollisionEnter(Collision iCollision)
	{
		if (!doingSequence && iCollision.gameObject.tag == GameConstants.TAG_BODY_PART)
		{
			StartCoroutine(DoSequence(iCollision));
		}
	}
	
	private IEnumerator DoSequence(Collision iCollision)
	{
		doingSequence = true;
		
		BodyPart attackThis = iCollision.gameObject.GetComponent<BodyPart>();
		if (attackThis == null)
		{
			// Clears the flag at once so a tagged object without BodyPart doesn't block later
			// zaps.
			doingSequence = false;
			yield break;
		}
		
		AudioController.instance.PlaySound(zapSounds, null);
		attackThis.bossScript.AttackBoss(1.0f, 1.0f, WoundID.Burn, WeaponID.StageWeapon, attackThis, BossActionStateID.Electrocute);
		yield return new WaitForSeconds(2.5f);
		
		doingSequence = false;
	}
}
