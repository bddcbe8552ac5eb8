/*
 * Chains laser beams between placed bases. Every new base is appended to laserBases, and once two
 * are present, a beam is drawn from the newest to the previous one. The beam is parented to the
 * previous base, which then leaves the list. The HUD reset button empties the list so the next
 * base starts a new chain.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserGridWeaponManagerScript : WeaponManager
{
	public LaserGridLineWeaponScript laserWeapon;

	private List<WeaponScript> laserBases = new List<WeaponScript>();

	protected override void Awake()
	{
		Singleton<HUD>.instance.resetButton.OnClick += ClearLaserBases;
		base.Awake();
	}

	public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation)
	{
		WeaponScript weaponScript = base.CreateWeapon(spawnPos, rotation);
		if (weaponScript != null)
		{
			laserBases.Add(weaponScript);
			if (laserBases.Count >= 2)
			{
				CreateLaser();
			}
		}
		return weaponScript;
	}

	public void CreateLaser()
	{
		Vector3 newestPosition = laserBases[laserBases.Count - 1].transform.position;
		Vector3 previousPosition = laserBases[laserBases.Count - 2].transform.position;
		LaserGridLineWeaponScript laserLine = Object.Instantiate(laserWeapon.gameObject, base.transform.position, Quaternion.identity).GetComponent<LaserGridLineWeaponScript>();
		Singleton<WeaponController>.instance.RegisterWeapon(laserLine.gameObject);
		laserLine.gameObject.SetActive(true);
		laserLine.transform.parent = laserBases[laserBases.Count - 2].transform;
		// Example: placing A then B draws B to A and leaves only B in the list; placing C then
		// draws C to B.
		laserBases.Remove(laserBases[laserBases.Count - 2].GetComponent<WeaponScript>());
		laserLine.InitWeapon(weaponLevel);
		laserLine.SetLinePositions(newestPosition, previousPosition);
	}

	public void ClearLaserBases()
	{
		laserBases.Clear();
	}

	public void RemoveLaserGridWeapon(GameObject ws)
	{
		laserBases.Remove(ws.GetComponent<WeaponScript>());
	}
}
