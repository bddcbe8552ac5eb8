using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Hits that reach the game through the engine's physics (J10): a thrown weapon meeting a body part
/// (OnCollisionEnter), an explosion finding the body parts around it and a first-person shot finding
/// the part at its target (Physics.OverlapSphere), on a beaten boss of the play scene. The thrown
/// weapons are the start's placeholders; the first-person shot, which no weapon of the shipped data
/// fires, is this test's own.
/// </summary>
public class CollisionTests : IDisposable
{
	public void Dispose()
	{
		EngineHost.Reset();
	}

	static BossScript SpawnBeatenBoss()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		BossScript boss = TestScene.Model<BossController>().SpawnLastBoss();
		EngineHost.Run(2);
		return boss;
	}

	static T Spawn<T>(GameObject prefab, Vector3 at) where T : WeaponScript
	{
		T weapon = UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<T>();
		weapon.InitWeapon(0);
		return weapon;
	}

	static List<int> GoldChanges()
	{
		List<int> changes = new List<int>();
		GameController.instance.GoldUpdatedDelegate += (total, change) => changes.Add(change);
		return changes;
	}

	/// <summary>
	/// The Pencil flicked at the boss's head flies into it and pays coinsPerHit x beginnerBonus; one
	/// falling on him too slowly pays nothing.
	/// </summary>
	[Fact]
	public void AFlickedWeaponFliesIntoTheBossAndPays()
	{
		BossScript boss = SpawnBeatenBoss();
		TestScene.Model<WeaponController>().SelectWeapon(WeaponID.Pencil);
		List<int> goldChanges = GoldChanges();
		float hp = boss.currentHP;
		Vector3 head = boss.head.transform.position;
		Vector3 from = Camera.main.WorldToScreenPoint(head + new Vector3(-5f, 0f, 0f));
		Vector3 to = Camera.main.WorldToScreenPoint(head + new Vector3(-3f, 0f, 0f));
		EngineHost.SetMouse(from, true);
		EngineHost.Step();
		EngineHost.SetMouse(to, true);
		EngineHost.Step();
		EngineHost.SetMouse(to, false);
		EngineHost.Step();
		Assert.Empty(goldChanges);

		EngineHost.Run(30);
		Assert.Equal(new List<int> { 2 }, goldChanges);
		Assert.Equal(hp - 1f, boss.currentHP);

		WeaponScript slow = Spawn<WeaponScript>(Resources.Load<GameObject>("Prefabs/Weapons/PencilWeapon"), head + new Vector3(0f, 1.5f, 0f));
		slow.GetComponent<Rigidbody>().velocity = new Vector3(0f, -10f, 0f);
		EngineHost.Run(30);
		Assert.Equal(new List<int> { 2 }, goldChanges);
	}

	/// <summary>
	/// A landmine lying beside the boss goes off when its fuse ends: the explosion finds the body
	/// parts within its radius and hurts him once for the weapon's coins; one farther away hurts
	/// nobody.
	/// </summary>
	[Fact]
	public void ALandmineExplosionBesideTheBossHurtsHim()
	{
		BossScript boss = SpawnBeatenBoss();
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Weapons/LandmineWeapon");
		List<int> goldChanges = GoldChanges();
		float hp = boss.currentHP;
		// It lies on the stage floor.
		Spawn<LandmineWeaponScript>(prefab, boss.body.transform.position + new Vector3(2f, 0f, 0f)).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
		EngineHost.RunSeconds(2.8f);
		Assert.Empty(goldChanges);

		EngineHost.RunSeconds(0.4f);
		Assert.Equal(new List<int> { 2 }, goldChanges);
		Assert.Equal(hp - 1f, boss.currentHP);

		Spawn<LandmineWeaponScript>(prefab, boss.body.transform.position + new Vector3(6f, 0f, 0f)).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
		EngineHost.RunSeconds(3.2f);
		Assert.Equal(new List<int> { 2 }, goldChanges);
	}

	/// <summary>
	/// A first-person shot (a script-moved weapon earning 3 coins and dealing 1 damage) flies to its
	/// target on the boss's head and attacks the part it lands on; one landing beside him strikes
	/// nothing.
	/// </summary>
	[Fact]
	public void AFirstPersonShotHitsThePartAtItsTarget()
	{
		BossScript boss = SpawnBeatenBoss();
		GameObject prefab = new GameObject("Shot");
		prefab.AddComponent<BoxCollider>();
		FPSWeaponScript shot = prefab.AddComponent<FPSWeaponScript>();
		shot.coinsPerHit = new float[] { 3f, 3f };
		foreach (FieldInfo field in typeof(FPSWeaponScript).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.FieldType.IsArray && field.GetValue(shot) == null)
			{
				field.SetValue(shot, Array.CreateInstance(field.FieldType.GetElementType(), 0));
			}
		}
		EngineHost.RegisterPrefab("Tests/CollisionTests/Shot", prefab);
		List<int> goldChanges = GoldChanges();
		float hp = boss.currentHP;
		Vector3 head = boss.head.transform.position;
		Vector3 muzzle = head + new Vector3(0f, -6f, 0f);
		Spawn<FPSWeaponScript>(prefab, muzzle).LaunchWeapon(muzzle, head);
		EngineHost.Run(12);
		Assert.Equal(new List<int> { 6 }, goldChanges);
		Assert.Equal(hp - 1f, boss.currentHP);

		Spawn<FPSWeaponScript>(prefab, muzzle).LaunchWeapon(muzzle, head + new Vector3(3f, 0f, 0f));
		EngineHost.Run(12);
		Assert.Equal(new List<int> { 6 }, goldChanges);
	}

	/// <summary>
	/// Pencils stuck in both hands and both feet complete the pencil objective: every trail, the last
	/// pencil's too, is coloured.
	/// </summary>
	[Fact]
	public void PencilsInAllFourLimbsColourTheirTrails()
	{
		BossScript boss = SpawnBeatenBoss();
		TestScene.Model<WeaponController>().SelectWeapon(WeaponID.Pencil);
		WeaponManager manager = TestScene.Model<WeaponController>().currentWeaponManager;
		List<TrailRenderer> trails = new List<TrailRenderer>();
		foreach (BodyPartType limb in new[] { BodyPartType.LeftHand, BodyPartType.RightHand, BodyPartType.LeftFoot, BodyPartType.RightFoot })
		{
			Vector3 at = boss.GetBodyPart(limb).transform.position;
			WeaponScript pencil = manager.CreateWeapon(at + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
			pencil.GetComponent<Rigidbody>().velocity = new Vector3(0f, -30f, 0f);
			trails.Add(pencil.GetComponent<TrailRenderer>());
			EngineHost.Run(10);
		}
		foreach (TrailRenderer trail in trails)
		{
			Assert.NotEqual(0f, trail.material.GetColor("_TintColor").a);
		}
	}
}
