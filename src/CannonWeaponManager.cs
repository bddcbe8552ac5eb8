/*
 * A cannon that rolls in from beyond the screen edge on the first touch, aims at later touches,
 * and fires a weapon from its muzzle toward the touch after a fuse delay. Start works out the
 * on-screen and off-screen spots from the camera width and the top of the stage's bottom wall.
 * Each roll-in picks the left or right side at random, mirroring the cannon and setting leftSide;
 * that flag later flips the x of both the aim and the launch force. Firing starts a recoil that
 * Update animates until it ends, and deselecting rolls the cannon back out.
 */
using UnityEngine;
using System.Collections;

public class CannonWeaponManager : WeaponManager
{
	public GameObject cannon;
	public GameObject cannonWheel;
	public GameObject cannonFuse;
	public GameObject cannonFuseSpark;
	public Transform cannonAnchor;
	public Transform muzzle;
	public AudioClip fuseSound;
	public AudioClip rollingSound;
	public float cannonPosInOffsetX = -2;
	public float cannonPosOutOffsetX = 2;
	public float cannonMoveTime = 2;
	public float cannonWheelCircumference = 2;
	public float cannonFireTime = 1;
	public float fuseOffset = -1;
	public float[] recoilDist = new float[2];
	public float[] recoilTime = new float[2];

	private Vector3 fuseUpPos;
	private Vector3 fuseDownPos;
	
	private Vector3 aimVector;
	protected float recoilStart = -1;
	protected Vector3 recoilDir;
	protected Vector3 recoilOrigin;
	
	private bool cannonOnScreen = false;
	private bool cannonMoving = false;
	private bool leftSide = false;
	
	private Vector3 cannonInPosition;
	private Vector3 cannonOutPosition;
	
	protected virtual void Start()
	{
		// Orthographic size is half the view height, so camX is half the view width, and the x
		// offsets are measured from the right edge.
		float camY = Camera.main.orthographicSize;
		float camX = Camera.main.aspect * camY;
		StageScript curStage = Singleton<StageController>.instance.currentStage;
		float yPos = -camY;
		if (curStage != null)
		{
			BoxCollider bottomWall = curStage.bottomWallGO.GetComponent<BoxCollider>();
			if (bottomWall != null)
			{
				Vector3 p = bottomWall.transform.position;
				// Top face of the bottom wall: its centre plus half the box height. Without a
				// stage the cannon sits on the bottom screen edge.
				yPos = p.y + bottomWall.size.y/2f;
			}
		}
		fuseUpPos = cannonFuse.transform.localPosition;
		fuseDownPos = fuseUpPos;
		fuseDownPos.y += fuseOffset;
		cannonInPosition = new Vector3(camX + cannonPosInOffsetX, yPos, -5);
		cannonOutPosition = new Vector3(camX + cannonPosOutOffsetX, yPos, -5);
		// Unparented so the cannon keeps its own world position apart from this manager; for the
		// same reason OnDestroy destroys it explicitly.
		cannon.transform.parent = null;
		// Rest position of the anchor, which the recoil moves away from and back to.
		recoilOrigin = cannonAnchor.localPosition;
	}

	protected override void Update()
	{
		// recoilStart is -1 while idle and a Time.time stamp while a recoil runs.
		if (recoilStart > 0)
		{
			AnimateRecoil(-aimVector);
		}
		base.Update();
	}

	private IEnumerator MoveCanonIn()
	{
		AudioController.instance.PlaySound(rollingSound);
		Vector3 inPosition = cannonInPosition;
		Vector3 outPosition = cannonOutPosition;
		// With the defaults this gives 2 / (-2 - 2) * 360 = -180 degrees of wheel spin over the
		// roll-in.
		float rotateAmount = cannonWheelCircumference / (cannonPosInOffsetX - cannonPosOutOffsetX) * 360;
		// Half the roll-ins come from the left: the cannon is mirrored and both x positions are
		// negated.
		if (Random.value < 0.5f)
		{
			cannon.transform.localScale = new Vector3(-1, 1, 1);
			leftSide = true;
			inPosition.x = inPosition.x * -1;
			outPosition.x = outPosition.x * -1;
		}
		else
		{
			cannon.transform.localScale = new Vector3(1, 1, 1);
			leftSide = false;
		}
		// While cannonMoving is set, TouchAction ignores every touch.
		cannonMoving = true;
		Utils.Move(cannon, outPosition, inPosition, cannonMoveTime);
		Utils.RotateBy(cannonWheel, new Vector3(0, 0, rotateAmount), cannonMoveTime);
		yield return new WaitForSeconds(cannonMoveTime);
		cannonMoving = false;
		cannonOnScreen = true;
	}

	private IEnumerator MoveCanonOut()
	{
		AudioController.instance.PlaySound(rollingSound);
		cannonMoving = true;
		Vector3 inPosition = cannonInPosition;
		Vector3 outPosition = cannonOutPosition;
		// Opposite in sign to the roll-in, and negated again on the left side.
		float rotateAmount = cannonWheelCircumference / (cannonPosOutOffsetX - cannonPosInOffsetX) * 360;
		if (leftSide)
		{
			inPosition.x = inPosition.x * -1;
			outPosition.x = outPosition.x * -1;
			rotateAmount *= -1;
		}
		Utils.Move(cannon, inPosition, outPosition, cannonMoveTime);
		Utils.RotateBy(cannonWheel, new Vector3(0, 0, rotateAmount), cannonMoveTime);
		yield return new WaitForSeconds(cannonMoveTime);
		cannonMoving = false;
		cannonOnScreen = false;
	}

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		if (cannonMoving)
		{
			return;
		}
		// A touch while the cannon is off-screen only brings it in; it does not fire.
		if (!cannonOnScreen)
		{
			StartCoroutine(MoveCanonIn());
			return;
		}
		bool fireLauncher = false;
		bool isAutoFire = false;
		if (touchType == TouchType.Began)
		{
			// Aim runs from the anchor to the touch in the XY plane. On the left side x is negated
			// to match the mirrored cannon, and StartFiring negates it back for the launch.
			aimVector = position - cannonAnchor.transform.position;
			aimVector.z = 0;
			if (leftSide)
			{
				aimVector.x *= -1;
			}
			RotateLauncher(aimVector);
			// Press and drag can fire only as auto fire, and only when autoFireTimer has run out.
			// Release fires only when canSingleFire is set.
			if (canAutoFire && autoFireTimer <= 0)
			{
				fireLauncher = true;
				isAutoFire = true;
			}
		}
		else if (touchType == TouchType.Moved)
		{
			aimVector = position - cannonAnchor.transform.position;
			aimVector.z = 0;
			if (leftSide)
			{
				aimVector.x *= -1;
			}
			RotateLauncher(aimVector);
			if (canAutoFire && autoFireTimer <= 0)
			{
				fireLauncher = true;
				isAutoFire = true;
			}
		}
		else if (touchType == TouchType.Ended)
		{
			if (canSingleFire)
			{
				fireLauncher = true;
			}
		}
		// Both fire modes share one cooldown. A shot goes out only after coolDownTimer runs out,
		// and the next cooldown comes from the auto or click table for the current level.
		if (fireLauncher && coolDownTimer <= 0)
		{
			if (isAutoFire)
			{
				coolDownTimer = coolDownAutoFire[weaponLevel];
			}
			else
			{
				coolDownTimer = coolDownClick[weaponLevel];
			}
			StartCoroutine(StartFiring());
		}
	}

	protected virtual void RotateLauncher(Vector3 direction)
	{
		// LookRotation with Vector3.back as up, then zeroing the x and y quaternion parts, keeps
		// only the turn about z.
		Quaternion targetRotation = Quaternion.LookRotation(direction, Vector3.back);
		targetRotation.x = 0;
		targetRotation.y = 0;
		cannonAnchor.transform.rotation = targetRotation;
	}

	protected virtual IEnumerator StartFiring()
    {
        // The fuse slides from its up to its down position over cannonFireTime, and the shot
        // leaves only after that wait.
        cannonFuseSpark.SetActive(true);
        AudioController.instance.PlaySound(fuseSound);
		cannonFuse.transform.localPosition = fuseUpPos;
		Utils.MoveTo(cannonFuse, fuseDownPos, cannonFireTime);
		yield return new WaitForSeconds(cannonFireTime);
		cannonFuseSpark.SetActive(false);
		WeaponScript weapon = CreateWeapon(muzzle.transform.position, Quaternion.identity);
		if (weapon != null)
		{
			// The stored aim is mirrored on the left side, so x is flipped back here. Its length
			// is the distance to the touch, so a farther touch launches faster.
			Vector3 forceDir = aimVector;
			if (leftSide)
			{
				forceDir.x *= -1;
			}
			Rigidbody rBody = weapon.GetComponent<Rigidbody>();
			if (rBody != null)
			{
				Vector3 force = forceDir * launchForceMultiplier;
				rBody.AddForce(force, ForceMode.VelocityChange);
			}
		}
		DoRecoil();
    }

	protected virtual void DoRecoil()
	{
		// Snaps the anchor back to rest first, so a shot during a running recoil restarts it from
		// rest.
		cannonAnchor.localPosition = recoilOrigin;
		recoilStart = Time.time;
	}

	protected virtual void AnimateRecoil(Vector3 direction)
	{
		// The given direction is tilted by a fifth of its XY perpendicular, then scaled to the
		// level's recoilDist.
		Vector3 aimDirSide = Vector3.Cross(direction, Vector3.back);
		recoilDir = (direction + 0.2f * aimDirSide).normalized * recoilDist[(int)weaponLevel];
		recoilDir.z = 0;
		// The first 30% of recoilTime moves out to full recoil and the other 70% moves back. For
		// example, recoilTime 1 gives 0.3 s out and 0.7 s back. After that, recoilStart returns to
		// -1 so Update stops calling this.
		if (Time.time <= recoilStart + recoilTime[(int)weaponLevel] * 0.3f)
		{
			cannonAnchor.localPosition = Vector3.Lerp(recoilOrigin, recoilOrigin + recoilDir, (Time.time - recoilStart) / (recoilTime[(int)weaponLevel]* 0.3f));
		}
		else if (Time.time <= recoilStart + recoilTime[(int)weaponLevel])
		{
			cannonAnchor.localPosition = Vector3.Lerp(recoilOrigin + recoilDir, recoilOrigin, (Time.time - (recoilStart + recoilTime[(int)weaponLevel] * 0.3f)) / (recoilTime[(int)weaponLevel] * 0.7f));
		}
		else if (Time.time > recoilStart + recoilTime[(int)weaponLevel])
		{
			cannonAnchor.localPosition = recoilOrigin;
			recoilStart = -1;
		}
	}

	public override void DeselectWeapon()
	{
		// The roll-out runs as a coroutine, while the base deselection happens at once.
		StartCoroutine(MoveCanonOut());
		base.DeselectWeapon();
	}

	protected override void OnDestroy()
	{
		Destroy(cannon);
		base.OnDestroy();
	}
}
