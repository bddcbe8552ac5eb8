/*
 * Monkey that appears at a screen edge, flings one projectile at the boss's head and then returns
 * itself to the pool. InitPosition must follow spawning: it hides the sprite and starts
 * DoFlingingAnimation. When the start animation completes, the end animation plays and ThrowPoop
 * fires. When the end animation completes, the monkey is recycled and destroyWeaponDelegate is
 * raised.
 */
using UnityEngine;
using System.Collections;

public class PoopMonkeyWeaponScript : WeaponScript {

	public LWFSprite lwfSprite;
	public GameObject projectilePrefab;
	public Transform topThrowTransform;
	public Transform sideThrowTransform;
	public float projectileLaunchForce = 20.0f;

	public static float xPositionVariance = 4.0f;
	public static float yPositionVariance = 2.0f;
	/// <summary>
	/// Both stay negative until first use, when GetSpawnPosition fills them from the main camera's
	/// top-right corner and reuses them for every monkey.
	/// </summary>
	private static float topOfScreen = -1.0f;
	private static float sideOfScreen = -1.0f;

	private bool isOnTop;
	private bool isOnLeft;
	private AudioSource idleSound;
	
	virtual protected void Start() {
		lwfSprite.animationCompleteDelegate += LWFAnimationCompleteHandler;
	}

	override protected void OnDestroy() {
		lwfSprite.animationCompleteDelegate -= LWFAnimationCompleteHandler;
	}

	public static Vector3 GetSpawnPosition(bool isOnTop) {
		if (topOfScreen < 0.0f || sideOfScreen < 0.0f) {
			//Get top height of the screen
			Vector3 topRightCorner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0.0f));
			topOfScreen = topRightCorner.y;
			sideOfScreen = topRightCorner.x;
		}

		bool isOnLeft = Random.value > 0.5f;

		Vector3 spawnPosition = Vector3.zero;
		if (isOnTop) {
			float xPos = Random.Range(-xPositionVariance, xPositionVariance);
			// Top spawns sit 0.1 above the top edge with x within ±4. Side spawns sit 0.1 past a
			// randomly chosen side edge, with y within ±2.
			spawnPosition = new Vector3(xPos, topOfScreen + 0.1f, 0.0f);
		} else {
			float yPos = Random.Range(-yPositionVariance, yPositionVariance);
			spawnPosition = new Vector3(isOnLeft ? sideOfScreen + 0.1f : -(sideOfScreen + 0.1f), yPos, 0.0f);
		}
		return spawnPosition;
	}

	public virtual void InitPosition(bool isOnTop) {
		this.isOnTop = isOnTop;
		// Facing comes from the actual spawn x, so a monkey left of center is mirrored.
		isOnLeft = transform.position.x < 0.0f;
		
		//set left or right
		if (isOnLeft) {
			transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		} else {
			transform.localScale = Vector3.one;
		}
		
		lwfSprite.gameObject.SetActive (false);
		StartCoroutine("DoFlingingAnimation");
	}

	
	IEnumerator DoFlingingAnimation() {
		yield return new WaitForSeconds(Random.Range(0.2f, 1.0f));

		if (isOnTop) {
			lwfSprite.PlayAnimation("Throw1Start", LWFAnimationClipType.PlayOnce);
		} else {
			lwfSprite.PlayAnimation("Throw2Start", LWFAnimationClipType.PlayOnce);
		}

		lwfSprite.gameObject.SetActive (true);
		idleSound = AudioController.instance.PlaySound(SoundEnum.MonkeyIdle, gameObject);
	}

	private void LWFAnimationCompleteHandler(string completedAnimation) {
		if (completedAnimation.Equals("Throw2Start")) {
			lwfSprite.PlayAnimation("Throw2End", LWFAnimationClipType.PlayOnce);
			ThrowPoop();

		} else if (completedAnimation.Equals("Throw1Start")) {
			lwfSprite.PlayAnimation("Throw1End", LWFAnimationClipType.PlayOnce);
			ThrowPoop();

		}
		if (completedAnimation.Equals("Throw1End") || completedAnimation.Equals("Throw2End")) {
			// Holds the animation on a fixed frame and stops it before the object goes back to the
			// pool.
			lwfSprite.SetAnimationFrame(111);
			lwfSprite.Stop();
			GetComponent<RecycleObject>().Recycle();
			OnRecycle();
			if (destroyWeaponDelegate != null) {
				destroyWeaponDelegate(this);
			}
		}
	}

	void ThrowPoop() {
		if (idleSound != null) {
			idleSound.Stop();
			Destroy(idleSound);
		}
		Vector3 throwPosition = isOnTop ? topThrowTransform.position : sideThrowTransform.position;
		GameObject projectileGo = Instantiate(projectilePrefab, throwPosition, Quaternion.identity) as GameObject;
		projectileGo.SetActive(true);
		if (projectileGo != null) {
			WeaponScript weaponScript = projectileGo.GetComponent<WeaponScript>();
			// The projectile takes this monkey's weapon level.
			weaponScript.InitWeapon(weaponLevel);

			Rigidbody rigidbody = projectileGo.GetComponent<Rigidbody>();

			Vector3 throwDirection = (Singleton<BossController>.instance.GetLocalBoss().head.transform.position - throwPosition).normalized;
			// VelocityChange adds to the velocity directly, regardless of mass, so the unit
			// direction toward the head adds 20 units per second by default.
			rigidbody.AddForce(throwDirection * projectileLaunchForce, ForceMode.VelocityChange);
			
			AudioController.instance.PlaySound(SoundEnum.MonkeyScream, gameObject);
		}
	}
}
