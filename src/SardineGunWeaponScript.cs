/*
 * Drives a fired sardine. InitWeapon schedules a timed explosion, a repeating physics flop at a
 * random interval and a sprite flap every 0.375 seconds, and may add a random spin. OnDestroy
 * cancels all of these invokes.
 */
using System;
using UnityEngine;

public class SardineGunWeaponScript : GunWeaponScript
{
	public float explosionTime = 3f;

	public float flopUpForce = 5f;

	public float flopSpinForce = 1000f;

	public float minFlopTime = 4f;

	public float maxFlopTime = 4.5f;

	public float randomTorqueOnCreationMax;

	public GameObject[] grenadeExplosionPrefabs;

	private Rigidbody thisRigidbody;

	private tk2dSprite sprite;

	private bool flopUp;

	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		base.Invoke("DoExplosion", this.explosionTime);
		// One interval is drawn per sardine, so with the defaults it flops at a fixed rate
		// somewhere between every 4 and every 4.5 seconds.
		float num = UnityEngine.Random.Range(this.minFlopTime, this.maxFlopTime);
		base.InvokeRepeating("Flop", num, num);
		base.InvokeRepeating("FlopAnim", 0f, 0.375f);
		if (this.randomTorqueOnCreationMax != 0f)
		{
			this.thisRigidbody = base.GetComponent<Rigidbody>();
			if (this.thisRigidbody != null)
			{
				this.thisRigidbody.AddTorque(0f, 0f, UnityEngine.Random.Range(-this.randomTorqueOnCreationMax, this.randomTorqueOnCreationMax));
			}
		}
		this.sprite = base.GetComponent<tk2dSprite>();
	}

	public override GameObject DoExplosion()
	{
		// Cancelling the scheduled call keeps an early explicit explosion from being followed by a
		// second one.
		base.CancelInvoke("DoExplosion");
		// weaponLevel must be a valid index into grenadeExplosionPrefabs.
		GameObject iExplosionPrefab = this.grenadeExplosionPrefabs[this.weaponLevel];
		return this.DoExplosion(iExplosionPrefab, this.explosionForce, this.explosionTorque, this.explosionRadius, this.explosionUpwardMult, base.transform.position, this.explosionDamagesBoss, ForceMode.Force);
	}

	public void Flop()
	{
		// InitWeapon only fetches the Rigidbody when a random torque is set, so otherwise it is
		// looked up here.
		if (this.thisRigidbody == null)
		{
			this.thisRigidbody = base.GetComponent<Rigidbody>();
		}
		if (this.thisRigidbody != null)
		{
			this.thisRigidbody.AddForce(Vector3.up * this.flopUpForce);
			this.thisRigidbody.AddTorque(Vector3.forward * this.flopSpinForce);
		}
	}

	private void FlopAnim()
	{
		this.sprite.SetSprite("Sardine_flap" + ((!this.flopUp) ? "2" : "1"));
		this.flopUp = !this.flopUp;
	}

	protected override void OnDestroy()
	{
		base.CancelInvoke();
		base.OnDestroy();
	}
}
