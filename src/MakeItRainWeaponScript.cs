/*
 * A money bill that is launched from its own position toward a point just above the top of the
 * camera view, with its collider off. When the base class calls DoAttack, the bill jumps to a
 * random x near the original target, turns its collider on and falls with a random spin until it
 * passes the mirrored lower bound, where it is destroyed. A boss hit has a three-in-ten chance to
 * trigger a reaction, and every hit pushes the body part sideways and drops one coin.
 */
using UnityEngine;

public class MakeItRainWeaponScript : FPSWeaponScript {

	public tk2dSprite moneySprite;
	private bool isFalling;

	private float dropX;
	private float destroyY;
	/// <summary>
	/// Shared by all instances and computed once, by the first Awake: camera y plus orthographic
	/// half-height plus a 2-unit margin, so a camera at y 0 with size 10 gives 12. A value of zero
	/// means it has not been computed yet.
	/// </summary>
	private static float screenBoundary;


	protected override void Awake() {

		base.Awake();

		if(screenBoundary == 0) {
			screenBoundary = Camera.main.transform.position.y + Camera.main.orthographicSize + 2f;
		}
	}
		

	public override void InitWeapon(int weaponLevel = 0) {

		base.InitWeapon(weaponLevel);

		isFalling = false;
		collider.enabled = false;

		moneySprite.SetSprite("MakeItRain2");
		moneySprite.transform.localScale = Vector3.one * 1.3f;
	}

	public override void LaunchWeapon(Vector3 launchPosition, Vector3 targetPosition) {

		// pre-set drop X position
		dropX = targetPosition.x + Random.Range(-6f, 6f);

		// lanuch at bottom, target at top
		launchPosition = this.transform.position;
		launchPosition.z = -0.5f;
		targetPosition = launchPosition;
		targetPosition.y = screenBoundary;

		base.LaunchWeapon(launchPosition, targetPosition);
	}

	protected override void DoAttack() {

		isFalling = true;
		collider.enabled = true;

		// The integer Random.Range excludes its upper bound, so the sprite is MakeItRain3 or
		// MakeItRain4.
		moneySprite.SetSprite("MakeItRain" + (Random.Range(3,5)));
		moneySprite.transform.localScale = Vector3.one;

		// update x position to the dropX
		Vector3 pos = this.transform.position;
		pos.x = dropX;
		pos.z += 0.1f;
		this.transform.position = pos;

		Rigidbody rb = GetComponent<Rigidbody>();
		rb.rotation = Random.rotation;
		rb.velocity = Vector3.down * Random.Range(4f, 6f);
		rb.angularVelocity = Random.rotation.eulerAngles * Random.Range(2f, 10f);
	}

	protected override void Update() {

		base.Update();

		if(isFalling) {
			// The lower limit mirrors the top one, so a boundary of 12 destroys the bill below y
			// -12.
			if(transform.position.y < -screenBoundary) {
				DestroyWeapon();
			}
		}
	}


	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {

		if(bodyPart == null) {
			return false;
		}

		bool attackHit = base.AttackBoss(bodyPart, position);
		
		if(attackHit) {
			
			float ran = Random.value;

			// Random.value below 0.1 gives Happy, 0.1 to 0.2 gives Ehehe, and 0.2 to 0.3 gives
			// Surprised; the other 70% of hits play no reaction.
			if(ran < 0.1f) {
				bodyPart.bossScript.PlayExpression(BossExpression.Happy, 3f);
				bodyPart.bossScript.PlaySound(BossSound.ShortLaugh0);
			} else if(ran < 0.2f) {
				bodyPart.bossScript.PlayExpression(BossExpression.Ehehe, 3f);
				bodyPart.bossScript.PlaySound(BossSound.ShortLaugh1);
			} else if(ran < 0.3f) {
				bodyPart.bossScript.PlayExpression(BossExpression.Surprised, 3f);
				bodyPart.bossScript.PlaySound(BossSound.Ah);
			}

			// The range spans both signs, so the velocity change can push the part left or right
			// by up to 15.
			bodyPart.AddForce(Vector3.left * Random.Range(-15f, 15f), ForceMode.VelocityChange);
			Singleton<StageController>.instance.DropCoins(1, transform.position);
		}
		
		return attackHit;
	}
}
