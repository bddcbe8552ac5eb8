using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Core play (jobs J9-J15): the intro, hitting the boss for gold, dropped items, reviving with a
/// heart, resetting the stage, the boss battle and the finisher, through the play
/// scene that TestScene builds. The Pencil's manager (a placeholder) is given a thrown weapon with
/// this test's values; the battle HUD and the finisher's inputs, which one job each needs, are built
/// here in their plainest working form.
/// </summary>
public class PlayTests : IDisposable
{
	const string PencilManagerPath = "Prefabs/Weapons/PencilWeaponManagerPrefab";
	const string BattleHUDPath = "Prefabs/HUD/BossBattleHUD";
	const string RedBorderPath = "Prefabs/BossBattleRedBorder";
	const string FinisherBlockerPath = "Prefabs/Finisher/Blocker";
	const string TapInputPath = "Prefabs/Finisher/TapFinisherActionInput";
	static readonly string[] RegisteredPaths = { PencilManagerPath, BattleHUDPath, RedBorderPath, FinisherBlockerPath, TapInputPath };

	public void Dispose()
	{
		foreach (string path in RegisteredPaths)
		{
			EngineHost.RegisterPrefab(path, null);
		}
		EngineHost.Reset();
	}

	#region Scene

	/// <summary>
	/// The play scene of a new game, before its first frame; the Pencil throws a weapon that earns 3
	/// coins a hit and deals 1 damage.
	/// </summary>
	static GameController BuildScene()
	{
		GameController gameController = TestScene.BuildPlayScene();
		EngineHost.Build(() => Resources.Load<GameObject>(PencilManagerPath).GetComponent<WeaponManager>().weaponPrefab = MakeWeapon<WeaponScript>(WeaponID.Pencil, 3f, 1f).gameObject);
		return gameController;
	}

	/// <summary>
	/// A weapon prefab: the script with its rigidbody and collider; the arrays the inspector leaves
	/// empty are empty.
	/// </summary>
	static T MakeWeapon<T>(WeaponID weaponID, float coinsPerHit, float damage) where T : WeaponScript
	{
		GameObject go = new GameObject(weaponID + "Weapon");
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		T weapon = go.AddComponent<T>();
		weapon.weaponID = weaponID;
		weapon.coinsPerHit = new float[] { coinsPerHit, coinsPerHit };
		weapon.damage = new float[] { damage, damage };
		foreach (FieldInfo field in typeof(WeaponScript).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.FieldType.IsArray && field.GetValue(weapon) == null)
			{
				field.SetValue(weapon, Array.CreateInstance(field.FieldType.GetElementType(), 0));
			}
		}
		EngineHost.RegisterPrefab("Tests/PlayTests/" + typeof(T).Name + weaponID + damage, go);
		return weapon;
	}

	/// <summary>
	/// What the physics engine tells a weapon that strikes a body part fast enough.
	/// </summary>
	static void Strike(WeaponScript weapon, BodyPart part)
	{
		Collision collision = new Collision();
		collision.collider = part.GetComponent<Collider>();
		collision.relativeVelocity = new Vector3(0f, -30f, 0f);
		ContactPoint contact = new ContactPoint();
		contact.point = part.transform.position;
		collision.contacts = new ContactPoint[] { contact };
		weapon.SendMessage("OnCollisionEnter", collision);
	}

	static Vector3 ScreenPoint(Vector3 world)
	{
		return Camera.main.WorldToScreenPoint(world);
	}

	/// <summary>
	/// A finger (the mouse) goes down at one world point, moves to another and lifts there.
	/// </summary>
	static void Swipe(Vector3 from, Vector3 to)
	{
		EngineHost.SetMouse(ScreenPoint(from), true);
		EngineHost.Step();
		EngineHost.SetMouse(ScreenPoint(to), true);
		EngineHost.Step();
		EngineHost.SetMouse(ScreenPoint(to), false);
		EngineHost.Step();
	}

	static void Tap(Vector3 at)
	{
		Swipe(at, at);
	}

	/// <summary>
	/// The local boss as the game spawns it after the intro: JoeOffice, who always counts as beaten,
	/// so no battle starts.
	/// </summary>
	static BossScript SpawnBeatenBoss()
	{
		BossScript boss = TestScene.Model<BossController>().SpawnLastBoss();
		EngineHost.Run(2);
		return boss;
	}

	#endregion

	/// <summary>
	/// J9: a new game opens on Stage1 with one feature, waits for the tap to start, and once the
	/// intro film hands over, spawns JoeOffice, shows the first message and gives
	/// the gold for the Pencil, marking the intro done.
	/// </summary>
	[Fact]
	public void NewGameRunsTheIntroUntilThePencilGold()
	{
		BuildScene();
		EngineHost.Run(2);
		Assert.Equal(StageID.Stage1, TestScene.Model<StageController>().currentStage.stageID);
		Assert.Equal(GameState.InGame, GameController.instance.currentGameState);
		Assert.Equal(1, TestScene.Model<StageModel>().GetStageInfo(StageID.Stage1).unlockedFeatures);
		GameObject tapToStartGO = GameObject.Find("NarratorTapToStartPrefab(Clone)");
		Assert.NotNull(tapToStartGO);
		Assert.False(TestScene.Model<NarratorModel>().isIntroSequenceCompleted());
		// The tap goes through the stage's touch handling to the tap-to-start object, which goes;
		// the film starts and, at the end of its second scene, hands over.
		PlayerModel player = TestScene.Model<PlayerModel>();
		int gold = player.gold;
		Tap(tapToStartGO.transform.position);
		Assert.True(tapToStartGO == null);
		EngineHost.RunSeconds(1f);
		BossScript boss = TestScene.Model<BossController>().GetLocalBoss();
		Assert.Equal(BossID.JoeOffice, boss.currentBossInfo.bossID);
		EngineHost.RunSeconds(4f);
		Assert.Equal(gold, (int)player.gold);
		// The player opens the menu as the first message asks.
		EngineHost.Press(TestScene.Model<HUD>().menuButton.gameObject);
		EngineHost.RunSeconds(1f);
		Assert.Equal(gold + TestScene.Model<WeaponModel>().GetWeaponInfo(WeaponID.Pencil).unlockCost, (int)player.gold);
		Assert.True(TestScene.Model<NarratorModel>().isIntroSequenceCompleted());
	}

	/// <summary>
	/// J10 and the touch input: the Pencil is chosen, a flick on the stage throws it from where the
	/// finger lifted in the flick's direction, and when it strikes the boss the player earns
	/// coinsPerHit x beginnerBonus; a blow past its HP kills it: the kill is counted and pays XP.
	/// </summary>
	[Fact]
	public void AThrownWeaponHitsTheBossForGoldAndItsKillCounts()
	{
		GameController gameController = BuildScene();
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		BossModel bossModel = TestScene.Model<BossModel>();
		BossScript boss = SpawnBeatenBoss();
		// A beaten boss starts no battle.
		Assert.False(TestScene.Model<BossBattleController>().isDoingBattleSequence);
		List<int> goldChanges = new List<int>();
		gameController.GoldUpdatedDelegate += (total, change) => goldChanges.Add(change);
		List<BossID> killed = new List<BossID>();
		gameController.BossKilledDelegate += killed.Add;

		TestScene.Model<WeaponController>().SelectWeapon(WeaponID.Pencil);
		Swipe(new Vector3(-3f, -2f, 0f), new Vector3(-1f, -2f, 0f));
		WeaponScript pencil = (WeaponScript)UnityEngine.Object.FindObjectOfType(typeof(WeaponScript));
		Assert.NotNull(pencil);
		Assert.Equal(-1f, pencil.transform.position.x, 3);
		Assert.Equal(-2f, pencil.transform.position.y, 3);
		Assert.True(pencil.GetComponent<Rigidbody>().velocity.x > 1f);
		Assert.Equal(0f, pencil.GetComponent<Rigidbody>().velocity.y, 3);

		int gold = player.gold;
		float hp = boss.currentHP;
		Strike(pencil, boss.head);
		Assert.Equal(2f, player.beginnerBonus);
		Assert.Equal(gold + 6, (int)player.gold);
		Assert.Equal(new List<int> { 6 }, goldChanges);
		Assert.Equal(hp - 1f, boss.currentHP);
		// A second strike on the same boss within the weapon's cooldown counts for nothing.
		Strike(pencil, boss.body);
		Assert.Equal(gold + 6, (int)player.gold);
		Assert.Equal(hp - 1f, boss.currentHP);

		int kills = bossModel.bossKills;
		int xp = player.xp;
		WeaponScript heavy = UnityEngine.Object.Instantiate(MakeWeapon<WeaponScript>(WeaponID.Pencil, 3f, 500f).gameObject).GetComponent<WeaponScript>();
		heavy.InitWeapon(0);
		Strike(heavy, boss.body);
		EngineHost.Run(1);
		Assert.True(boss.bossDead);
		Assert.Equal(new List<BossID> { BossID.JoeOffice }, killed);
		Assert.Equal(kills + 1, bossModel.bossKills);
		Assert.Equal(xp + GameConstants.XP_PER_BOSS_KILL, (int)player.xp);

		// A dead boss ignores hits.
		EngineHost.Run(10);
		int goldAtDeath = player.gold;
		float hpAtDeath = boss.currentHP;
		Strike(pencil, boss.head);
		Assert.Equal(goldAtDeath, (int)player.gold);
		Assert.Equal(hpAtDeath, boss.currentHP);
	}

	/// <summary>
	/// J11: dropped coins wait on the stage; a touch near one sends it to the counter, one out of
	/// reach is collected by its timer, each is credited once; past 20 the rest is credited at
	/// once; leaving collects all that wait.
	/// </summary>
	[Fact]
	public void DroppedCoinsAreCreditedOnceByTouchTimerOrCollectAll()
	{
		BuildScene();
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		StageController stage = TestScene.Model<StageController>();
		stage.DropCoins(1, new Vector2(-3f, 0f));
		stage.DropCoins(1, new Vector2(3f, 0f));
		EngineHost.Run(1);
		Assert.Equal(2, DroppedItem.allDroppedItems.Count);
		int gold = player.gold;

		Tap(new Vector3(-3f, 0f, 0f));
		EngineHost.RunSeconds(1f);
		Assert.Equal(gold + 1, (int)player.gold);
		Assert.Single(DroppedItem.allDroppedItems);
		EngineHost.RunSeconds(4f);
		Assert.Equal(gold + 2, (int)player.gold);
		Assert.Empty(DroppedItem.allDroppedItems);
		EngineHost.RunSeconds(11f);
		Assert.Equal(gold + 2, (int)player.gold);

		stage.DropCoins(23, Vector2.zero);
		Assert.Equal(gold + 5, (int)player.gold);
		EngineHost.RunSeconds(2.5f);
		Assert.Equal(20, DroppedItem.allDroppedItems.Count);
		DroppedItem.CollectAllItemsNow();
		Assert.Equal(gold + 25, (int)player.gold);
		Assert.Empty(DroppedItem.allDroppedItems);
		EngineHost.RunSeconds(11f);
		Assert.Equal(gold + 25, (int)player.gold);
	}

	/// <summary>
	/// J12: the heart button revives a dead boss for a heart; a living boss, or no hearts left,
	/// costs nothing and changes nothing.
	/// </summary>
	[Fact]
	public void TheHeartButtonRevivesADeadBossForAHeart()
	{
		BuildScene();
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		GameObject heartButton = TestScene.Model<HUD>().heartButton.gameObject;
		BossScript boss = SpawnBeatenBoss();
		int hearts = player.hearts;
		Assert.True(hearts > 0);

		EngineHost.Press(heartButton);
		Assert.Equal(hearts, (int)player.hearts);

		boss.KillBoss();
		Assert.True(boss.bossDead);
		EngineHost.Press(heartButton);
		Assert.Equal(hearts - 1, (int)player.hearts);
		Assert.False(boss.bossDead);
		Assert.Equal(boss.GetMaxHealth(), boss.currentHP);

		player.AddHeart(-player.hearts);
		boss.KillBoss();
		EngineHost.Press(heartButton);
		Assert.Equal(0, (int)player.hearts);
		Assert.True(boss.bossDead);
		Assert.False(player.TryUseHeart());
	}

	/// <summary>
	/// J13: the reset button clears thrown weapons, reloads the stage and respawns the boss with the
	/// HP it had, and remembers that reset was used.
	/// </summary>
	[Fact]
	public void TheResetButtonReloadsTheStageAndRespawnsTheBoss()
	{
		GameController gameController = BuildScene();
		EngineHost.Run(2);
		BossScript boss = SpawnBeatenBoss();
		TestScene.Model<WeaponController>().SelectWeapon(WeaponID.Pencil);
		Tap(new Vector3(-3f, -2f, 0f));
		WeaponScript pencil = (WeaponScript)UnityEngine.Object.FindObjectOfType(typeof(WeaponScript));
		Assert.NotNull(pencil);
		boss.SetHP(120f);
		StageScript oldStage = TestScene.Model<StageController>().currentStage;
		int resets = 0;
		gameController.StageResetDelegate += () => resets++;

		EngineHost.Press(TestScene.Model<HUD>().resetButton.gameObject);
		EngineHost.Run(1);
		Assert.True(pencil == null);
		Assert.True(oldStage == null);
		Assert.Equal(StageID.Stage1, TestScene.Model<StageController>().currentStage.stageID);
		BossScript newBoss = TestScene.Model<BossController>().GetLocalBoss();
		Assert.True(boss == null);
		Assert.NotNull(newBoss);
		Assert.Equal(120f, newBoss.currentHP);
		Assert.Equal(BossID.JoeOffice, newBoss.currentBossInfo.bossID);
		Assert.True(TestScene.Model<NarratorModel>().HasUsedResetButton());
		Assert.Equal(1, resets);
	}

	/// <summary>
	/// J14: an unbeaten boss starts a battle when it spawns: its HP is the battle HP; beating it in
	/// time gives a boss trophy and marks it defeated.
	/// </summary>
	[Fact]
	public void BeatingAnUnbeatenBossInTimeGivesATrophy()
	{
		BuildScene();
		Scenes.Prefab(BattleHUDPath, typeof(BossBattleHUD));
		Scenes.Prefab(RedBorderPath);
		EngineHost.Run(2);
		PlayerModel player = TestScene.Model<PlayerModel>();
		BossBattleController battle = TestScene.Model<BossBattleController>();
		BossInfo lennie = TestScene.Model<BossModel>().GetBossInfo(BossID.LennieSecurity);
		Assert.Equal(BossState.Unlocked, lennie.bossState);
		int trophies = player.bossTrophies;

		// What Play on the map's building panel calls for this boss.
		BossScript boss = TestScene.Model<BossController>().SpawnBoss(BossID.LennieSecurity, TestScene.Model<AccountModel>().loginName, Vector3.zero, BossScript.DEFAULT_MAX_HP);
		EngineHost.Run(2);
		Assert.True(battle.isDoingBattleSequence);
		int lastMap = (int)TestScene.Model<MapController>().GetLastMap();
		float battleHP = Mathf.Min(ServerVarsModel.bossBattleHP + Mathf.Max(0, lastMap) * ServerVarsModel.bossBattleHPIncrements, ServerVarsModel.bossMaxCapHP);
		Assert.Equal(battleHP, boss.currentHP);
		boss.SetHP(0f);
		EngineHost.Run(3);
		Assert.Equal(trophies + 1, (int)player.bossTrophies);
		Assert.Equal(BossState.Defeated, lennie.bossState);

	}

	/// <summary>
	/// J15: the finisher on Stage1 follows the Stage1 rows of FinisherQTEDesign: its first group is
	/// one tap worth 5 coins, shown for 3 s. A success plays on the LWF art (not here). The first
	/// finisher is the tutorial and waits for the tap; once the tutorial has been seen, an untapped
	/// finisher fails: the boss dies without it and the game goes on.
	/// </summary>
	[Fact]
	public void AnUntappedFinisherWaitsInTheTutorialAndFailsAfterIt()
	{
		GameController gameController = BuildScene();
		Scenes.Prefab(FinisherBlockerPath);
		Scenes.Prefab(TapInputPath, go =>
		{
			FinisherInputLWFSprite inputLWF = go.GetComponent<TapFinisherActionInput>().inputLWF;
			inputLWF.loadOnStart = false;
			inputLWF.playOnStart = false;
		}, typeof(TapFinisherActionInput));
		EngineHost.Run(2);
		BossScript boss = SpawnBeatenBoss();
		FinisherController finisher = TestScene.Model<FinisherController>();
		int done = 0;
		gameController.BossFinisherDone += () => done++;
		List<BossID> killed = new List<BossID>();
		gameController.BossKilledDelegate += killed.Add;

		finisher.PerformFinisherSequence(boss, true);
		EngineHost.Run(2);
		Assert.True(finisher.isDoingFinisherSequence);
		TapFinisherActionInput input = (TapFinisherActionInput)UnityEngine.Object.FindObjectOfType(typeof(TapFinisherActionInput));
		Assert.True(input.isActive);
		Assert.Equal(3f, input.actionTime);
		Assert.Equal(5f, input.actionReward);
		EngineHost.RunSeconds(3.2f);
		Assert.True(finisher.isDoingFinisherSequence);
		Assert.False(boss.bossDead);
		Assert.Equal(0, done);

		// The tutorial seen, as the save keeps it.
		TestScene.Model<NarratorModel>().GetNarratorMessageInfo(NarratorMessageID.FinisherFirstTime).SetTimesHasShownBySaveFile(1);
		finisher.PerformFinisherSequence(boss, true);
		EngineHost.Run(2);
		Assert.True(input.isActive);
		EngineHost.RunSeconds(3.2f);
		Assert.False(input.isActive);
		Assert.False(finisher.isDoingFinisherSequence);
		Assert.True(boss.bossDead);
		Assert.Equal(new List<BossID> { BossID.JoeOffice }, killed);
		Assert.Equal(1, done);
	}
}
