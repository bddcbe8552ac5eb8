using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Hits that reach the game through the engine's physics (J10): a thrown weapon meeting a body part
/// (OnCollisionEnter), an explosion finding the body parts around it and a first-person shot finding
/// the part at its target (Physics.OverlapSphere), on a beaten boss of the play scene. The weapons are
/// this test's own placeholders with their scripts, rigidbody and collider.
/// </summary>
public class CollisionTests : IDisposable
{
	const string PencilManagerPath = "Prefabs/Weapons/PencilWeaponManagerPrefab";

	public void Dispose()
	{
		EngineHost.RegisterPrefab(PencilManagerPath, null);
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

	/// <summary>
	/// A weapon prefab earning 3 coins and dealing 1 damage a hit; the arrays the inspector leaves
	/// empty are empty.
	/// </summary>
	static T MakeWeapon<T>(string name) where T : WeaponScript
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		T weapon = go.AddComponent<T>();
		weapon.coinsPerHit = new float[] { 3f, 3f };
		weapon.damage = new float[] { 1f, 1f };
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.FieldType.IsArray && field.GetValue(weapon) == null)
			{
				field.SetValue(weapon, Array.CreateInstance(field.FieldType.GetElementType(), 0));
			}
		}
		EngineHost.RegisterPrefab("Tests/CollisionTests/" + name, go);
		return weapon;
	}

	static T Spawn<T>(T prefab, Vector3 at) where T : WeaponScript
	{
		T weapon = UnityEngine.Object.Instantiate(prefab.gameObject, at, Quaternion.identity).GetComponent<T>();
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
		EngineHost.Build(() =>
		{
			WeaponManager manager = Resources.Load<GameObject>(PencilManagerPath).GetComponent<WeaponManager>();
			manager.weaponPrefab = MakeWeapon<WeaponScript>("Pencil").gameObject;
			manager.minimumLaunchForce = 25f;
		});
		TestScene.Model<WeaponController>().SelectWeapon(WeaponID.Pencil);
		List<int> goldChanges = GoldChanges();
		float hp = boss.currentHP;
		Vector3 head = boss.head.transform.position;
		Vector3 from = Camera.main.WorldToScreenPoint(head + new Vector3(-4f, 0f, 0f));
		Vector3 to = Camera.main.WorldToScreenPoint(head + new Vector3(-2f, 0f, 0f));
		EngineHost.SetMouse(from, true);
		EngineHost.Step();
		EngineHost.SetMouse(to, true);
		EngineHost.Step();
		EngineHost.SetMouse(to, false);
		EngineHost.Step();
		Assert.Empty(goldChanges);

		EngineHost.Run(30);
		Assert.Equal(new List<int> { 6 }, goldChanges);
		Assert.Equal(hp - 1f, boss.currentHP);

		WeaponScript slow = Spawn(MakeWeapon<WeaponScript>("SlowPencil"), head + new Vector3(0f, 1.5f, 0f));
		slow.GetComponent<Rigidbody>().velocity = new Vector3(0f, -10f, 0f);
		EngineHost.Run(30);
		Assert.Equal(new List<int> { 6 }, goldChanges);
	}

	/// <summary>
	/// A landmine lying beside the boss goes off when its fuse ends: the explosion finds the body
	/// parts within its radius and, damaging the boss, hurts him once for the weapon's coins.
	/// </summary>
	[Fact]
	public void ALandmineExplosionBesideTheBossHurtsHim()
	{
		BossScript boss = SpawnBeatenBoss();
		LandmineWeaponScript prefab = MakeWeapon<LandmineWeaponScript>("Landmine");
		prefab.explosionDamagesBoss = true;
		prefab.explosionTime = 0.5f;
		prefab.grenadeExplosionPrefabs = new GameObject[2];
		// It lies on the stage floor.
		prefab.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
		List<int> goldChanges = GoldChanges();
		float hp = boss.currentHP;
		Spawn(prefab, boss.body.transform.position + new Vector3(2f, 0f, 0f));
		EngineHost.RunSeconds(0.3f);
		Assert.Empty(goldChanges);

		EngineHost.RunSeconds(0.3f);
		Assert.Equal(new List<int> { 6 }, goldChanges);
		Assert.Equal(hp - 1f, boss.currentHP);

		// Out of the radius, the explosion hurts nobody.
		Spawn(prefab, boss.body.transform.position + new Vector3(6f, 0f, 0f));
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(new List<int> { 6 }, goldChanges);
	}

	/// <summary>
	/// A first-person shot flies to its target on the boss's head and attacks the part it lands on;
	/// one landing beside the boss strikes nothing.
	/// </summary>
	[Fact]
	public void AFirstPersonShotHitsThePartAtItsTarget()
	{
		BossScript boss = SpawnBeatenBoss();
		FPSWeaponScript prefab = MakeWeapon<FPSWeaponScript>("Shot");
		// Its script moves it.
		prefab.GetComponent<Rigidbody>().isKinematic = true;
		List<int> goldChanges = GoldChanges();
		float hp = boss.currentHP;
		Vector3 head = boss.head.transform.position;
		Vector3 muzzle = head + new Vector3(0f, -6f, 0f);
		Spawn(prefab, muzzle).LaunchWeapon(muzzle, head);
		EngineHost.Run(12);
		Assert.Equal(new List<int> { 6 }, goldChanges);
		Assert.Equal(hp - 1f, boss.currentHP);

		Spawn(prefab, muzzle).LaunchWeapon(muzzle, head + new Vector3(3f, 0f, 0f));
		EngineHost.Run(12);
		Assert.Equal(new List<int> { 6 }, goldChanges);
	}
}
