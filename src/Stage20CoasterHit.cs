/*
 * Enables a damaging trigger collider only while the coaster's Coaster01 animation plays, and lets
 * it strike at most one boss body part per enable. Start moves the collider to z = -0.5 and hooks
 * the start and complete events from Stage20CoasterLWF. OnTriggerEnter damages the part, knocks
 * the boss body along +x and turns the collider off.
 */
using UnityEngine;

public class Stage20CoasterHit : MonoBehaviour
{
		private float damage = 10;
		public Stage20CoasterLWF coasterLWF;
		private bool canAttack;
		public Collider coasterCollider;
		private int dropCoins = 5;

		void Start ()
		{
				Vector3 pos = coasterCollider.transform.position;
				pos.z = -0.5f;
				coasterCollider.transform.position = pos;
				coasterLWF.animationStartDelegate += AnimationStartHelper;
				coasterLWF.animationCompleteDelegate += AnimationCompleteHelper;
		}

		void AnimationStartHelper (Stage20CoasterLWF.PlayerAnimations animation)
		{
		if (animation == Stage20CoasterLWF.PlayerAnimations.Coaster01) {
			TurnOnCollider ();
		}
		}

		void AnimationCompleteHelper (Stage20CoasterLWF.PlayerAnimations animation)
		{
				if (animation == Stage20CoasterLWF.PlayerAnimations.Coaster01) {
						TurnOffCollider ();
				}
		}

		void TurnOnCollider ()
		{
				this.canAttack = true;
				this.coasterCollider.enabled = true;
		}

		void TurnOffCollider ()
		{
				this.coasterCollider.enabled = false;
				this.canAttack = false;
		}

		protected virtual void OnTriggerEnter (Collider collider)
		{
				if (collider.gameObject.tag == GameConstants.TAG_BODY_PART && this.canAttack == true) {
						BodyPart bodyPart = collider.GetComponent <BodyPart> ();
			if (bodyPart != null && bodyPart.bossScript != null) {
				AudioController.instance.PlaySound (SoundEnum.Impact11);
				// Passes 10 damage, no extra value, a swollen wound and dropCoins (5) as the final
				// argument.
				bodyPart.bossScript.AttackBoss (this.damage, 0.0f, WoundID.Swollen, WeaponID.StageWeapon , bodyPart, (float)dropCoins);
				bodyPart.bossScript.body.AddForce(new Vector3(1000,0,0), ForceMode.Impulse);
			}
						
						// Runs for any body-part-tagged contact while armed, even one without a
						// BodyPart or boss, so each pass can hit only once.
						TurnOffCollider ();
				}
		}
}
