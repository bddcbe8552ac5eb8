/*
 * Makes the coaster vomit with about a one-in-three chance each time Coaster01 starts, spawning a
 * managed particle effect. The first body-part hit after that damages a boss, knocks the part left
 * and leaves remains attached to it. Vomit sets canHitBoss; VomitOnBoss, called from
 * Stage20VomitParticle collisions, clears it after one tagged hit. CreateRemains picks a randomly
 * scaled and rotated spot near the part for the spawned remains.
 */
using System;
using UnityEngine;

public class Stage20VomitScript : MonoBehaviour
{
		public Stage20CoasterLWF coasterLWF;
		public GameObject remainPrefab;
		public GameObject vomitPSPrefab;
		public Transform vomitPSPosition;
		public float bossHitForce  = 500f;
		private float damage = 20;

		bool canHitBoss;

		void Start ()
		{
				this.coasterLWF.animationStartDelegate += AnimationStartHelper;
		}

		void AnimationStartHelper (Stage20CoasterLWF.PlayerAnimations animation)
		{
		if (animation == Stage20CoasterLWF.PlayerAnimations.Coaster01) {
			// Random.value below 0.33 gives roughly a one-in-three chance per ride.
			if (UnityEngine.Random.value<0.33f) {
				this.Vomit ();
			}
		}
		}

		public void VomitOnBoss (GameObject collider)
		{
		if (collider.gameObject.tag == GameConstants.TAG_BODY_PART && this.canHitBoss) {
			BodyPart bodyPart = collider.GetComponent <BodyPart> ();
			if (bodyPart != null && bodyPart.bossScript != null) {
				// 20 damage, no wound, with 5 as the final argument.
				bodyPart.bossScript.AttackBoss (this.damage, 0.0f, WoundID.NoWound, WeaponID.StageWeapon , bodyPart, 5);
				bodyPart.rigidbody.AddForce (bossHitForce * Vector3.left, ForceMode.Impulse);
				Vector3 remainPos = bodyPart.transform.position;
				remainPos.z -= 1;
				GameObject remains = this.CreateRemains (bodyPart);
			}
				
			// Cleared after the first tagged contact, so one vomit hits at most one part.
			this.canHitBoss = false;
		}
		}

		void Vomit ()
		{
				this.canHitBoss = true;
				GameObject Vomit = Singleton<StageController>.instance.CreateManagedPS (this.vomitPSPrefab, this.vomitPSPosition.position, Quaternion.identity);
				if (Vomit != null) {
						Vomit.SetActive (true);
						AudioController.instance.PlaySound (SoundEnum.Vomit);
				}
		
		}

		protected virtual GameObject CreateRemains (BodyPart bodyPart)
		{
		// Returns null without a prefab or a part.
		if (this.remainPrefab == null || bodyPart == null) {
			return null;
		}
		float scale = UnityEngine.Random.Range (0.8f, 1.0f);
		Vector3 scaleVector = new Vector3 (scale, scale, scale);
		Quaternion groundOrientation = Quaternion.Euler (Vector3.forward * UnityEngine.Random.Range (0f, 360f)); 
		Vector2 randPos = UnityEngine.Random.insideUnitCircle * 0.2f;	
		Vector3 groundPosition = bodyPart.gameObject.transform.position + new Vector3 (randPos.x, randPos.y, 0);

		Collider partCollider = bodyPart.GetComponent<Collider> ();
	
			if (partCollider != null) {
				Vector3 closestPoint = partCollider.bounds.ClosestPoint (groundPosition);
				Vector3 bodyPos = bodyPart.transform.position;
				// Dividing the body-plus-closest-point sum by 1.7 to 2.2 instead of exactly 2
				// scatters the spot; x values 2 and 3 give 2.5 at a divisor of 2 and about 2.27 at
				// 2.2.
				float xValue = (bodyPos.x + closestPoint.x) / UnityEngine.Random.Range(1.7f, 2.2f);
				float yValue = (bodyPos.y + closestPoint.y) / UnityEngine.Random.Range(1.7f, 2.2f);

				groundPosition = new Vector3 (xValue, yValue, closestPoint.z);
			}

		Vector3 pos = bodyPart.transform.position;
		// Placed 0.05 units toward negative z from the part, whatever the closest-point z was.
		groundPosition.z = pos.z - 0.05f;

		GameObject remainsObject = Singleton<StageController>.instance.CreateManagedPS (this.remainPrefab, groundPosition, groundOrientation);
		if (remainsObject != null) {
			remainsObject.SetActive (true);
			remainsObject.transform.localScale = scaleVector;
			bodyPart.AttachGameObject (remainsObject, false);
		}
		return remainsObject;
		}
}
