/*
 * Drives a parasite weapon that is either swallowed by the boss or lands and wanders around. Awake
 * waits one frame before starting the idle animation and caching the sprite's renderer. Collisions
 * then choose the path. A wall hit starts the WalkAroundScreen loop, and a boss foot squashes a
 * parasite that is already walking. Any boss part touched before walking parents the parasite,
 * hidden, onto the boss, and PopoutParasite later reveals it and deals damage. The collision
 * handlers and the walking coroutine share the isWalking and isOnGround flags, and OnRecycle
 * resets these along with every physics and parenting change.
 */
using UnityEngine;
using System.Collections;

public class ParasiteWeaponScript : WeaponScript {
	public LWFSprite lwfSprite;

	private MeshRenderer lwfRenderer;
	private bool isWalking;
	private bool isOnGround;
	private Rigidbody rigidbody;
	private string[] animations = new string[] { "Worm1Enter", "Worm2Enter", "Worm3Enter" };
	private BodyPart attachedPart;
	/// <summary>
	/// Mirrored scale used while stepping right; stepping left restores Vector3.one.
	/// </summary>
	private Vector3 faceRight = new Vector3(-1, 1, 1);

	protected override void Awake () {
		base.Awake();

		rigidbody = GetComponent<Rigidbody>();
		lwfSprite.animationCompleteDelegate += LWFAnimationComplete;

		// Until this runs one frame later, lwfRenderer is null and GetEatenByBoss refuses to
		// attach.
		StartCoroutine("StartAnimation");
	}

	IEnumerator StartAnimation() {
		yield return null;

		lwfSprite.PlayAnimation("ParasiteIdle", LWFAnimationClipType.Loop);
		lwfRenderer = lwfSprite.GetComponentInChildren<MeshRenderer>();
	}

	protected override void OnRecycle() {
		lwfSprite.PlayAnimation("ParasiteIdle", LWFAnimationClipType.Loop);

		attachedPart = null;
		transform.parent = null;
		// Parks the recycled object 100 units to the left. The following lines undo the physics,
		// collider, rotation and scale changes made by GetEatenByBoss and the walking loop.
		transform.position = Vector3.left*100;
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().useGravity = true;
		lwfSprite.transform.localEulerAngles = Vector3.forward * 90;
		isWalking = false;
		isOnGround = false;
		collider.enabled = true;
		transform.localScale = Vector3.one;

		// Both coroutines were started by string, so they must be stopped by the same string;
		// otherwise a recycled parasite could keep walking or pop out on the boss.
		StopCoroutine ("WalkAroundScreen");
		StopCoroutine ("PopoutParasite");
	}

	protected override void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
			BodyPart bodyPart = collision.gameObject.GetComponent<BodyPart>();
			BossScript boss = collision.gameObject.GetComponentInParent<BossScript>();
			
			if (boss != null) {
				// A walking parasite reacts only to the boss's feet, and contact with any other
				// part does nothing. Before it has touched a wall it is still airborne, so any
				// body part swallows it.
				if (isWalking && (bodyPart == boss.leftFoot || bodyPart == boss.rightFoot)) {
					GetSteppedOn();
				} else if (!isWalking) {
					GetEatenByBoss(boss);
				}
			}
		} else if (collision.gameObject.tag == GameConstants.TAG_WALL) {
			WallScript wall = collision.gameObject.GetComponent<WallScript>();
			// Only the bottom wall counts as ground, which WalkAroundScreen requires before
			// moving; side walls still switch walking on.
			if (wall.wallId == WallID.Bottom) {
				isOnGround = true;
			}
			if (!isWalking) {
				isWalking = true;
				StartCoroutine("WalkAroundScreen");
			}
		} else if (collision.relativeVelocity.sqrMagnitude >= collisionOtherVelocitySqr) {
			CollideOther(collision.collider, collision.contacts[0].point);
		}
	}

	protected virtual void OnCollisionExit(Collision collision) {
		if (collision.gameObject.tag.Equals(GameConstants.TAG_WALL)) {
			WallScript wall = collision.gameObject.GetComponent<WallScript>();
			if (wall.wallId == WallID.Bottom) {
				isOnGround = false;
			}
		}
	}

	private void GetEatenByBoss(BossScript boss) {
		if (boss == null) {
			Debug.LogError("Boss is NULL. Parasite weapon scrit");
			return;
		} else if (collider == null) {
			Debug.LogError("collider is NULL. Parasite weapon scrit");
			return;
		} else if (GetComponent<Rigidbody>() == null) {
			Debug.LogError("Rigidbody is NULL. Parasite weapon scrit");
			return;
		} else if (boss.bossActionMachine == null) {
			Debug.LogError("boss.bossActionMachine is NULL. Parasite weapon scrit");
			return;
		} else if (lwfRenderer == null) {
			Debug.LogError("boss.bossActionMachine is NULL. Parasite weapon scrit");
			return;
		}

		// Coin flip between targets. A roll of 0.7 lands on the body within ±0.3 x and ±0.25 y,
		// while 0.2 lands on the head with a ±0.75 spread; the negative z sets it slightly in
		// front of the part.
		float randFloat = Random.value;
		float randX = 0;
		float randY = 0;
		float randZ = 0;
		BodyPart newParent = null;
		if (randFloat >= 0.5f) {
			randX = Random.Range(-0.3f, 0.3f);
			randY = Random.Range(-0.25f, 0.25f);
			randZ = -0.15f;
			newParent = boss.body;
		} else if (randFloat < 0.5f) {
			randX = Random.Range(-0.75f, 0.75f);
			randY = Random.Range(-0.75f, 0.75f);
			randZ = -0.2f;
			newParent = boss.head;
		}

		attachedPart = newParent;

		if (attachedPart == null) {
			Debug.LogError("attachedPart is NULL. Parasite weapon scrit");
			return;
		}

		// The parasite rides the boss part hidden and without physics until PopoutParasite shows
		// it.
		collider.enabled = false;
		lwfRenderer.enabled = false;
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().useGravity = false;
		// Moving to the part before parenting keeps the world position, and localPosition then
		// applies the random offset in the part's space.
		transform.position = newParent.gameObject.transform.position;
		transform.parent = newParent.gameObject.transform;
		transform.localPosition = new Vector3(randX, randY, randZ);
		transform.localEulerAngles = Vector3.forward*(float)Random.Range(0, 360);
		StartCoroutine("PopoutParasite");
		boss.bossActionMachine.PlayState(BossActionStateID.Chew);
	}

	private void GetSteppedOn() {
		AudioController.instance.PlaySound(SoundEnum.Squish2);

		DoExplosion();
		Destroy(gameObject);
	}

	IEnumerator PopoutParasite() {
		// After 1 to 2 seconds inside the boss, the worm emerges and damages the part it is
		// attached to, at its current position.
		yield return new WaitForSeconds(Random.Range(1.0f, 2.0f));
		lwfSprite.PlayAnimation(animations[Random.Range(0, animations.Length-1)], LWFAnimationClipType.PlayOnce);
		lwfRenderer.enabled = true;
		AudioController.instance.PlaySound(SoundEnum.Squish2);
		AttackBoss(attachedPart, transform.position);
	}

	void LWFAnimationComplete(string animationName) {
		if (animationName == "Worm1Enter") {
			lwfSprite.PlayAnimation("Worm1Idle", LWFAnimationClipType.Loop);
		} else if (animationName == "Worm2Enter") {
			lwfSprite.PlayAnimation("Worm2Idle", LWFAnimationClipType.Loop);
		} else if (animationName == "Worm3Enter") {
			lwfSprite.PlayAnimation("Worm3Idle", LWFAnimationClipType.Loop);
		}
	}

	IEnumerator WalkAroundScreen() {
		while (isWalking) {
			// While dragged or off the ground it does not move, but it still takes the 1 to 3
			// second pause each pass.
			if (!isBeingDragged && isOnGround) {
				Vector3 eulerAngles = transform.localEulerAngles;
				if (eulerAngles.z != 0) {
					Utils.RotateTo(gameObject, Vector3.zero, 0.1f);
					yield return new WaitForSeconds(.1f);
				}

				bool moveRight = Random.value > 0.5f;
				// Past x of -5 or 5 the direction is forced back toward the middle. Inside that
				// band it is a coin flip, and each step covers 0 to 1 unit over 0.2 seconds.
				if (transform.position.x < -5) {
					moveRight = true;	
				} else if (transform.position.x > 5) {
					moveRight = false;
				}
				if (moveRight) {
					transform.localScale = faceRight;
					Utils.MoveBy(gameObject, Vector3.right * Random.value, 0.2f);
				} else {
					transform.localScale = Vector3.one;
					Utils.MoveBy(gameObject, Vector3.left * Random.value, 0.2f);
				}
				lwfSprite.PlayAnimation("ParasiteWalk", LWFAnimationClipType.Loop);
				yield return new WaitForSeconds(.2f);
				lwfSprite.PlayAnimation("ParasiteIdle", LWFAnimationClipType.Loop);
			}
			
			yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
		}
	}
}
