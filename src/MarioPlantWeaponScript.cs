/*
 * A plant that moves to a fixed height, grows its stem, head and leaves, and then for
 * attackTime[weaponLevel] seconds turns its head toward the boss head and attacks on a timer: it
 * spits a fireball when the boss is beyond 5.5 units and bites when the boss is closer. Update
 * runs the timer and spawns the fireball after the Bite coroutine sets fireOne. A bite lands only
 * when MarioPlantBiteScript calls DoBiteDamage during the short window in which Bite holds canBite
 * true. UnGrow then shrinks the plant, drops it below the screen and destroys it. Fireballs are
 * reused from a recycle queue when one is available, and otherwise instantiated from
 * fireballPrefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MarioPlantWeaponScript : MeleeWeaponScript {

	public GameObject stem;
	public GameObject headJoint;
	public GameObject leafJointRight;
	public GameObject leafJointLeft;
	public GameObject leftMouth;
	public GameObject rightMouth;

	public GameObject headLevel1;
	public GameObject headLevel2;

	public GameObject fireballPrefab;
	/// <summary>
	/// These arrays, like attackTime, are indexed by weaponLevel, so the two defaults cover levels
	/// 0 and 1 only.
	/// </summary>
	public float[] biteTime = {0.2f, 0.1f};
	public float[] fireTime = {0.5f, 0.3f};
	public float[] attackTime;
	public AudioClip growSound;


	/// <summary>
	/// The two mouth halves rotate by this angle about z in opposite directions.
	/// </summary>
	private Vector3 biteDegree = new Vector3(0f, 0, 40f);
	private Vector3 currentDir = new Vector3();
	private Rigidbody rig;
	private bool fireOne;
	private bool canBite;
	private BossScript boss;
	private float currentTime ;
	private bool doneGrow;

	protected Queue<RecycleObject> recycleQueue = new Queue<RecycleObject>();
	void Start() {
		rig = GetComponent<Rigidbody>();

		boss = Singleton<BossController>.instance.GetLocalBoss();

		// The first attack waits the fire duration plus 0.2 s, counted from the moment growing
		// finishes.
		currentTime = fireTime[weaponLevel] + 0.2f;
	
		StartCoroutine("Grow");
	}
	
	protected override void Update() {

		base.Update();

		if(boss == null) {
			boss = Singleton<BossController>.instance.GetLocalBoss();
		}

		if(boss != null) {

			if(boss != null) {
				currentDir = boss.head.transform.position - headJoint.transform.position;
				Quaternion quat = Quaternion.LookRotation(currentDir, Vector3.back);
				// Zeroing x and y keeps only the z and w parts, so the head turns only within the
				// screen plane.
				quat.x = 0f;
				quat.y = 0f;
				headJoint.transform.rotation = quat;
			}

			if(doneGrow) {
				currentTime -= Time.deltaTime;
				if(currentTime <= 0) {
					// The distance is taken in 2D, ignoring z. Each attack stops any running Bite
					// and resets the timer to that attack's duration plus 0.2 s; at level 0 that
					// is 0.4 s between bites and 0.7 s between fireballs.
					if(Vector2.Distance(boss.head.transform.position, transform.position) > 5.5f) {
						StopCoroutine("Bite");
						StartCoroutine("Bite", true);
						currentTime = fireTime[weaponLevel] + 0.2f;
					} else {
						StopCoroutine("Bite");
						StartCoroutine("Bite", false);
						currentTime =  biteTime[weaponLevel] + 0.2f;
					}
				}
			}
		}

		if(fireOne) {
			fireOne = false;
			// The fireball starts at headLevel2 at z 0.1 and gets a velocity change of 10 along
			// the current aim direction.
			Vector3 pos = headLevel2.transform.position;
			pos.z = 0.1f;
			var s = CreateWeapon(pos, Quaternion.identity);
			Rigidbody ourRig = s.GetComponent<Rigidbody>();
			if(ourRig != null) {
				Vector3 force = currentDir.normalized * 10;
				ourRig.AddForce(force, ForceMode.VelocityChange);
			}

		}
	}
	
	IEnumerator Grow () {
		Vector3 pos = gameObject.transform.position;
		// Moves the plant to y -5 (or -6.5 on iPad) over one second, then snaps it there and makes
		// the body kinematic so physics no longer moves it.
		if(!GameModel.IsIPad()) {
			pos.y = -5f;
		} else {
			pos.y = -6.5f;
		}

		Utils.MoveTo(gameObject, pos, 1);
		yield return new WaitForSeconds(1);
		transform.position = pos;
		rig.isKinematic = true;

		pos = stem.transform.localPosition;
		pos.y = 2f;

		Utils.MoveTo(stem, pos, 1);
		yield return new WaitForSeconds(0.5f);
		AudioController.instance.PlaySound(growSound, gameObject);
		Utils.ScaleTo(headJoint, Vector3.one, 1);
		Utils.ScaleTo(leafJointLeft, Vector3.one, 1);
		Utils.ScaleTo(leafJointRight, Vector3.one, 1);

		yield return new WaitForSeconds(1f);
		// The leaves then sway until the object is destroyed; doneGrow lets Update start
		// attacking, and UnGrow begins timing the plant's lifetime only from this point.
		StartCoroutine("ShackLeaf", leafJointRight);
		StartCoroutine("ShackLeaf", leafJointLeft);
		doneGrow = true;

		StartCoroutine("UnGrow");
	}

	IEnumerator UnGrow() {

		yield return new WaitForSeconds(attackTime[weaponLevel]);
		// Clearing doneGrow stops Update from starting any new attacks while the plant shrinks.
		doneGrow = false;

		Utils.ScaleTo(headJoint, Vector3.zero, 1);
		Utils.ScaleTo(leafJointLeft, Vector3.zero, 1);
		Utils.ScaleTo(leafJointRight, Vector3.zero, 1);
		Vector3 pos = stem.transform.localPosition;
		pos.y = 0f;

		Utils.MoveTo(stem, pos, 1);

		yield return new WaitForSeconds(0.5f);

		// Physics is turned back on before the plant is moved to y -10, and the object is
		// destroyed one second later.
		rig.isKinematic = false;

		pos = gameObject.transform.position;
		pos.y = -10f;
		Utils.MoveTo(gameObject, pos, 1);

		yield return new WaitForSeconds(1);

		Destroy(gameObject);
	}

	IEnumerator ShackLeaf(GameObject iLeafJoint) {
		// The first half swing moves the leaf by +10, then it alternates -20 and +20 each second,
		// so it stays within 10 degrees either side of its start.
		Vector3 degree = new Vector3(0, 0, 20f);

		Utils.RotateBy(iLeafJoint, degree / 2, 0.5f);
		yield return new WaitForSeconds(0.5f);
		while(true) {
			Utils.RotateBy(iLeafJoint, -degree, 1, 0);
			yield return new WaitForSeconds(1);

			Utils.RotateBy(iLeafJoint, degree, 1, 0);
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// With duration t, the mouth closes over t/2 while the two head layers are hidden at t/4 and
	/// t/2. After 0.1 s canBite opens and the mouth reopens over t/2, and canBite closes t/2 later.
	/// For a level 0 bite (t = 0.2) the bite window lasts 0.1 s.
	/// </summary>
	IEnumerator Bite(bool iFireBall) {

		headLevel1.SetActive(true);
		headLevel2.SetActive(true);
		rightMouth.transform.localRotation = Quaternion.identity;
		leftMouth.transform.localRotation = Quaternion.identity;
		float theTime = 0;

		if(iFireBall) {
			theTime = fireTime[weaponLevel];
		} else {
			theTime = biteTime[weaponLevel];
		}

		Utils.RotateBy(rightMouth, -biteDegree, theTime / 2);
		Utils.RotateBy(leftMouth, biteDegree, theTime / 2);
		yield return new WaitForSeconds(theTime / 4);
		
		headLevel1.SetActive(false);
		yield return new WaitForSeconds(theTime / 4);

		headLevel2.SetActive(false);

		if(iFireBall) {
			// The next Update consumes this flag and spawns the fireball.
			fireOne = true;
		}

		yield return new WaitForSeconds(0.1f);
		canBite = true;

		Utils.RotateBy(rightMouth, biteDegree, theTime / 2);
		Utils.RotateBy(leftMouth, -biteDegree, theTime / 2);

		headLevel2.SetActive(true);
		yield return new WaitForSeconds(theTime / 4);
		
		headLevel1.SetActive(true);
		yield return new WaitForSeconds(theTime / 4);
		canBite = false;
	}

	public void DoBiteDamage(BodyPart iPart, Vector3 iPos) {
		if(canBite) {
			// Clearing the flag first means a trigger that fires every frame still deals only one
			// hit per window.
			canBite = false;
			AttackBoss(iPart, iPos);
		}
	}

	public virtual WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation) {

		// Can't Recycle Object, create a new one
		GameObject instance = null;
		WeaponScript weapon = null;

		if (recycleQueue.Count > 0) {
			var recycleObject = recycleQueue.Dequeue();
			if (recycleObject != null) {
				instance = recycleObject.Get(spawnPos, rotation);
			}
		}

		// The intance can be null because the above recycle object was still in used by the user
		// Just re-instanitate more completely

		if (instance == null) {

			// New instances hook RecycleObjectsHandler, so they return to the queue when they are
			// recycled.
			instance = Instantiate(fireballPrefab, spawnPos, rotation) ;
			if(instance != null) {

				var recycleObj = instance.GetComponent<RecycleObject>();
				if (recycleObj != null) {
					recycleObj.Init(RecycleObjectsHandler);
				}

			} else {
				Debug.LogError("Unable to instantiate <" + fireballPrefab + ">");
			}
		}

		// Setup
		if(instance != null) {
			// Both reused and new fireballs are initialised with the plant's level and
			// customization and registered with WeaponController.
			weapon = instance.GetComponent<WeaponScript>();
			if(weapon != null) {
				weapon.InitWeapon(weaponLevel);
				weapon.ApplyCustomization(currentCustomization);
				Singleton<WeaponController>.instance.RegisterWeapon(instance);
			} else {
				Debug.LogError("Unable to find WeaponScript in <" + instance + ">");
			}
		}

		return weapon;
	}

	public virtual void RecycleObjectsHandler(RecycleObject recycleObj) {
		// Can't reccycle, destroy
		if (recycleQueue != null) {
			recycleQueue.Enqueue(recycleObj);
		} 
		else {
			Destroy(recycleObj.gameObject);
		}
	} 



}
