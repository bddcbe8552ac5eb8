/*
 * Every 15 seconds, unless BigJoe's finisher is running, slides open the left or right wall
 * blocker and pushes out a random wall weapon. The weapon fires at the boss for 3 seconds, then it
 * is retracted and destroyed and the blocker closes. Unlocking the stage feature fires the left
 * wall once straight away.
 */
using UnityEngine;
using System;
using System.Collections;

public class RandomWallWeaponScript : StageFeatureScript
{
	public GameObject[] weaponsAvailable;

	public GameObject leftWallBlocker;
	public GameObject rightWallBlocker;
	
	public BigJoeController bigJoe;

	// Use this for initialization
	void Start () {
		StartCoroutine("WaitAndFireWeapon");
	}

	override protected void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		
		if(!bigJoe.isRunningFinisher){
			StartCoroutine("FireLeftWall");
		}
	}
	
	/// <summary>
	/// Coin flip between sides; during a finisher neither side fires.
	/// </summary>
	IEnumerator WaitAndFireWeapon()
	{
		while (true){
			yield return new WaitForSeconds(15.0f);
			
			if(UnityEngine.Random.value > 0.5f && !bigJoe.isRunningFinisher){
				StartCoroutine("FireLeftWall");
			}
			else if(!bigJoe.isRunningFinisher){
				StartCoroutine("FireRightWall");
			}
		}
	}

	/// <summary>
	/// Coroutines are stopped by name, matching the string-based StartCoroutine calls.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
		
		StopCoroutine("WaitAndFireWeapon");
		StopCoroutine("FireLeftWall");
		StopCoroutine("FireRightWall");
	}

	/// <summary>
	/// The full sequence takes about 6.8 seconds: 1.5 s opening, 1 s slide-in of 2.5 units, 3 s
	/// firing, 0.3 s pause, 1 s slide-out. The weapon is parented to this object and given bigJoe
	/// so it can skip shots during a finisher.
	/// </summary>
	IEnumerator FireLeftWall(){
		Utils.MoveBy(leftWallBlocker, Vector3.left, 1f);

		yield return new WaitForSeconds(1.5f);
		
		WallWeaponScript script = CreateWeapon(true);
		script.gameObject.transform.parent = transform;
		script.bigJoe = bigJoe;
		
		Utils.MoveBy(script.gameObject, Vector3.right * 2.5f, 1f);
		
		yield return new WaitForSeconds(1f);

		script.StartFiring();
		yield return new WaitForSeconds(3f);
		script.StopFiring();
		
		yield return new WaitForSeconds(0.3f);

		Utils.MoveBy(script.gameObject, Vector3.left * 2.5f, 1f);
		yield return new WaitForSeconds(1f);
		
		Destroy(script.gameObject);
		
		Utils.MoveBy(leftWallBlocker, Vector3.right, 1f);
		
		yield return null;
	}

	/// <summary>
	/// Mirror of FireLeftWall with every direction reversed.
	/// </summary>
	IEnumerator FireRightWall(){
		Utils.MoveBy(rightWallBlocker, Vector3.right, 1f);
		
		yield return new WaitForSeconds(1.5f);
		
		WallWeaponScript script = CreateWeapon(false);
		script.gameObject.transform.parent = transform;
		script.bigJoe = bigJoe;
		
		Utils.MoveBy(script.gameObject, Vector3.left * 2.5f, 1f);
		
		yield return new WaitForSeconds(1f);

		script.StartFiring();
		yield return new WaitForSeconds(3f);
		script.StopFiring();
		
		yield return new WaitForSeconds(0.3f);

		Utils.MoveBy(script.gameObject, Vector3.right * 2.5f, 1f);
		yield return new WaitForSeconds(1f);
		
		Destroy(script.gameObject);
		
		Utils.MoveBy(rightWallBlocker, Vector3.left, 1f);
		
		yield return null;
	}
	
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so any prefab index can be chosen.
    /// The object spawns 100 units below and Init then moves it to its side. Returns null if the
    /// prefab has no WallWeaponScript.
    /// </summary>
    private WallWeaponScript CreateWeapon(bool leftSide)
	{
		GameObject weaponObj = Instantiate(weaponsAvailable[UnityEngine.Random.Range(0, weaponsAvailable.Length)], Vector3.down * 100f, Quaternion.identity) as GameObject;		
		WallWeaponScript script = null;

        if (weaponObj != null)
        {
            script = weaponObj.GetComponent<WallWeaponScript>();
        }

        if (script != null)
        {
            script.Init(leftSide);
        }
		
		return script;
	}
}
