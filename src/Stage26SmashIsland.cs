/*
 * Drops a smashing island onto the boss. Smash places it at y 12 above the boss body's x, or x 0
 * with no boss, and tweens it down to -2.4 in 0.5 s, allowing one damaging collision. On landing
 * it plays an impact sound, shakes the camera and spawns an explosion. After stayOnGroundTime it
 * rises back to y 12 over 1 s.
 */
using UnityEngine;

public class Stage26SmashIsland : MonoBehaviour {

	public GameObject explosionPS;
	public Transform explosionPSTransform;

	private readonly float startY = 12f;
	private readonly float endY = -2.4f;

	/// <summary>
	/// Public because Stage26FloatingIslands uses it in its restore delay.
	/// </summary>
	public readonly float smashDownTime = 0.5f;

	private bool canDamage;

	public float damage;
	public float coin;

	public float stayOnGroundTime;

	private Collider collider;

	private void Awake() {
		this.collider = this.GetComponent<Collider>();
	}

	public void Smash() {
		float x = 0;
		BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
		if (boss != null) {
			x = boss.body.transform.position.x;
		}
		this.transform.localPosition = new Vector3(x, this.startY, -0.5f);

		LeanTween.moveLocalY(this.gameObject, this.endY, this.smashDownTime).setOnComplete(this.IslandSmashedGround);
		this.canDamage = true;
	}

	private void OnCollisionEnter(Collision collision) {
		if (this.canDamage) {
			if (collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
				BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();
				
				bodyPart.bossScript.AttackBoss(this.damage, this.coin, WoundID.Bruise, WeaponID.StageWeapon, bodyPart, 5f, BossActionStateID.Ouch);
			}
			// Any first collision after Smash ends the damage window, so each smash can hit at
			// most once.
			this.canDamage = false;
		}
	}

	private void IslandSmashedGround() {
		AudioController.instance.PlaySound(SoundEnum.soundBigImpact);
		Singleton<MainCameraScript>.instance.shakeCamera(0.8f, 0.1f);
		Vector3 psPos = this.explosionPSTransform.position;
		// Puts the explosion at z -1 whatever the z of its anchor.
		psPos.z = -1;
		Singleton<StageController>.instance.CreateManagedPS(this.explosionPS, psPos, Quaternion.identity);

		this.Invoke("Hide", this.stayOnGroundTime);
	}

	private void Hide() {
		LeanTween.moveLocalY(this.gameObject,
		                     this.startY,
		                     this.smashDownTime * 2);
	}
}
