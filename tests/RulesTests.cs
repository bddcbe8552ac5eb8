/*
 * Checks the shared rules through small, self-contained scenarios. Most tests start from
 * TestScene.Reset or a built play scene and create their objects inside EngineHost.Build.
 * EngineHost.Step and LoadScene then advance frames or swap scenes before the assertions run.
 * InstanceController.applicationIsQuitting is static, so the singleton test sets it explicitly and
 * restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules many jobs rest on: the data sheets, the row parser, the animation flags, the singleton
/// registry, the save value round trip and the save encryption.
/// </summary>
public class RulesTests
{
	[Fact]
	public void SheetCellsConvertAndMissingColumnsAreRefused()
	{
		TestScene.Reset();
		KeyedInfoDoc weapons = InfoDocs.GetKeyedInfoDoc("WeaponInfo", "WeaponID");
		InfoDocRow row = weapons.GetRow("SplatoonGun");

		// GetCell<T> converts the cell text to the requested type: two enums, an int, a float and
		// a bool from the same row.
		Assert.Equal(WeaponID.SplatoonGun, row.GetCell<WeaponID>("WeaponID"));
		Assert.Equal(WeaponPartID.Gold, row.GetCell<WeaponPartID>("WeaponPart1"));
		Assert.Equal(2000, row.GetCell<int>("UnlockCost"));
		Assert.Equal(10f, row.GetCell<float>("AssembleTime"));
		Assert.True(row.GetCell<bool>("IsCustomizable"));
		// An unknown row key gives null rather than throwing.
		Assert.Null(weapons.GetRow("NoSuchWeapon"));

		// The 5 shows that a failed TryGetCell still overwrites the out value, setting it to 0.
		int cell = 5;
		Assert.False(row.TryGetCell("NoSuchColumn", out cell, false));
		Assert.Equal(0, cell);
		// WeaponCategory exists but does not read as an int, so TryGetCell fails here while
		// GetCell below throws a FormatException.
		Assert.False(row.TryGetCell("WeaponCategory", out cell, false));
		// GetCell throws where TryGetCell only returns false.
		Assert.ThrowsAny<KeyNotFoundException>(() => row.GetCell<int>("NoSuchColumn"));
		Assert.ThrowsAny<FormatException>(() => row.GetCell<int>("WeaponCategory"));

		// A key column the sheet lacks, and a sheet that does not exist, give no document.
		Assert.Null(InfoDocs.GetKeyedInfoDoc("WeaponInfo", "NoSuchColumn"));
		Assert.Null(InfoDocs.GetInfoDoc("NoSuchSheet"));

		// The character shift of the downloaded sheets is undone by its decrypt, past the key length.
		string sheet = "[{\"WeaponID\": \"Pencil\", \"UnlockCost\": 100, \"Name\": \"Stift \u00fc\"}]";
		// The sample holds ü, so the round trip also covers a character outside ASCII.
		string shifted = GHEncryption.SimpleEncrypt(sheet);
		Assert.NotEqual(sheet, shifted);
		Assert.Equal(sheet, GHEncryption.SimpleDecrypt(shifted));
	}

	[Fact]
	public void ParseRowJoinsQuotedCommasWithinTheFieldLimit()
	{
		// The result is always 250 slots long and unused slots stay null. The three pieces of
		// "b,c,d" that the split produces are joined back into one field.
		string[] fields = Utils.ParseRow("a,\"b,c,d\",,\"e\",f");
		Assert.Equal(250, fields.Length);
		Assert.Equal(new[] { "a", "b,c,d", "", "e", "f", null }, fields[..6]);
		// A quoted field that begins with a comma leaves a lone quote piece, which opens the field.
		Assert.Equal(new[] { "a", ", b", "c" }, Utils.ParseRow("a,\", b\",c")[..3]);

		// "x" plus 249 ",x" pairs makes exactly 250 fields, so the last one lands at index 249.
		string[] full = Utils.ParseRow("x" + new string(',', 249).Replace(",", ",x"));
		Assert.Equal("x", full[249]);
		// 250 commas make 251 fields, one more than the array holds.
		Assert.Throws<IndexOutOfRangeException>(() => Utils.ParseRow(new string(',', 250)));
	}

	[Fact]
	public void AnimationFlagsAreParsedOnceAndTheirColourMarkerReachesEverySprite()
	{
		TestScene.Reset();
		// Both sprites point at the same flags asset, so the second load must set
		// useAdditionalColor as well as the first.
		EngineHost.RegisterAsset("Test/ColourFlags", new TextAsset("ADDITIONALCOLORS,0,0\nIdle,1,10\n"));
		LWFSprite first = null;
		LWFSprite second = null;
		EngineHost.Build(() =>
		{
			first = new GameObject("First").AddComponent<LWFSprite>();
			second = new GameObject("Second").AddComponent<LWFSprite>();
		});
		first.animationFlagsPath = "Test/ColourFlags";
		second.animationFlagsPath = "Test/ColourFlags";

		first.LoadAnimationInfo();
		second.LoadAnimationInfo();
		Assert.True(first.useAdditionalColor);
		Assert.True(second.useAdditionalColor);
	}

	[Fact]
	public void SingletonKeepsTheFirstInstanceAndCreatesOnlyWhenAllowed()
	{
		TestScene.Reset();
		// The flag is static and may be left set by another test, so creation is enabled
		// explicitly.
		InstanceController.applicationIsQuitting = false;
		CryptoController first = null;
		SocialMediaModel placed = null;
		SocialMediaModel foundBeforeAwake = null;
		EngineHost.Build(() =>
		{
			first = new GameObject("CryptoController").AddComponent<CryptoController>();
			placed = new GameObject("SocialMediaModel").AddComponent<SocialMediaModel>();
			// A script earlier in scene order reaching for a singleton whose Awake has not run yet.
			foundBeforeAwake = Singleton<SocialMediaModel>.instance;
		});
		Assert.Same(first, Singleton<CryptoController>.instance);
		Assert.Same(placed, foundBeforeAwake);
		Assert.Same(placed, Singleton<SocialMediaModel>.instance);

		CryptoController second = null;
		// A second CryptoController joins a scene that already has one.
		EngineHost.Build(() => second = new GameObject("CryptoController2").AddComponent<CryptoController>());
		// After one frame it is gone, and Unity's overloaded == reports a destroyed object as
		// null.
		EngineHost.Step();
		Assert.Same(first, Singleton<CryptoController>.instance);
		Assert.True(second == null);

		try
		{
			// While quitting, instance returns null and creates nothing, as the FindObjectOfType
			// check shows.
			InstanceController.applicationIsQuitting = true;
			Assert.True(Singleton<BossCustomizationController>.instance == null);
			Assert.True(UnityEngine.Object.FindObjectOfType(typeof(BossCustomizationController)) == null);
		}
		finally
		{
			// Restored in finally so a failed assertion cannot block singleton creation in later
			// tests.
			InstanceController.applicationIsQuitting = false;
		}

		// With no instance in the scene, access creates one and then keeps returning it.
		BossCustomizationController created = Singleton<BossCustomizationController>.instance;
		Assert.True(created != null);
		Assert.Same(created, Singleton<BossCustomizationController>.instance);

		CryptoController next = null;
		EngineHost.RegisterScene("RulesTestsNextScene", () => next = new GameObject("CryptoController").AddComponent<CryptoController>());
		// The load destroys the first scene's controller. The created singleton survives, and the
		// new scene's controller becomes the instance.
		EngineHost.LoadScene("RulesTestsNextScene");
		Assert.True(first == null);
		Assert.True(created != null);
		Assert.Same(created, Singleton<BossCustomizationController>.instance);
		Assert.Same(next, Singleton<CryptoController>.instance);
	}

	[Fact]
	public void SaveModelRoundTripsEnumKeysDatesAndObscuredInts()
	{
		TestScene.BuildPlayScene();
		EngineHost.Step();
		SaveModel save = TestScene.Model<SaveModel>();
		WeaponModel weapons = TestScene.Model<WeaponModel>();
		DateTime assemblyEnd = GameController.instance.GetCurrentTimeUTC().AddHours(2);
		// Covers a part count, customizations keyed by enums and a DateTime timer.
		weapons.UpdateWeaponPartCountByOffset(WeaponPartID.Gold, 7);
		weapons.SetCustomization(WeaponID.Shotgun, WeaponCustomizationID.Camo0);
		weapons.SetCustomization(WeaponID.SplatoonGun, WeaponCustomizationID.Test1);
		weapons.GetWeaponAssemblyTimers()[WeaponID.SplatoonGun] = assemblyEnd;
		save.Save(true);

		// These changes come after the save, so the checks below only pass if the load overwrites
		// them.
		weapons.UpdateWeaponPartCountByOffset(WeaponPartID.Gold, 100);
		weapons.SetCustomization(WeaponID.Shotgun, WeaponCustomizationID.None);
		weapons.GetWeaponAssemblyTimers().Clear();
		Assert.False(save.Load());

		// The model is looked up again so the checks read the instance the load left in the scene.
		weapons = TestScene.Model<WeaponModel>();
		Assert.Equal(7, weapons.GetWeaponPartCount(WeaponPartID.Gold));
		Assert.Equal(WeaponCustomizationID.Camo0, weapons.GetCustomization(WeaponID.Shotgun));
		Assert.Equal(WeaponCustomizationID.Test1, weapons.GetCustomization(WeaponID.SplatoonGun));
		DateTime loadedEnd = weapons.GetWeaponAssemblyEndTime(WeaponID.SplatoonGun);
		Assert.Equal(assemblyEnd, loadedEnd);
		// DateTime equality ignores Kind, so Kind is compared on its own.
		Assert.Equal(assemblyEnd.Kind, loadedEnd.Kind);

		// The encrypted string form (the cloud copy) passes the save's own hash check.
		SaveFile current = save.GetCurrentSaveFile();
		// The encrypted string is read back into a SaveFile, and its count and string must match
		// the current file.
		SaveFile copy = save.GetSaveFileFromEncryptedString(save.GetEncryptedStringFromSaveFile());
		Assert.Equal(current.saveCount, copy.saveCount);
		Assert.Equal(current.saveString, copy.saveString);
	}

	[Fact]
	public void CryptoDecryptInvertsEncryptAndRejectsDamagedData()
	{
		TestScene.Reset();
		CryptoController crypto = null;
		EngineHost.Build(() => crypto = new GameObject("CryptoController").AddComponent<CryptoController>());
		string text = "{\"saveString\":\"\u00e9t\u00e9 \u2713\",\"saveCount\":3}";

		// The text includes accented letters and a check mark, so characters outside ASCII are
		// covered.
		Assert.Equal(text, crypto.Decrypt(crypto.Encrypt(text)));
		Assert.Equal(text, crypto.DecryptFromBytes(crypto.EncryptToBytes(text)));
		// Empty input comes back empty, not as "null".
		Assert.Equal(string.Empty, crypto.DecryptFromBytes(crypto.EncryptToBytes(string.Empty)));

		// The save file is named after this hash, so it must be the same on every run and device.
		Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", CryptoController.HashSHA256("abc"));
		Assert.Equal(CryptoController.HashSHA256("player123"), CryptoController.HashSHA256("player123"));

		// Damaged data reads as the JSON null, no save, so SaveModel turns to its backups.
		byte[] bytes = crypto.EncryptToBytes(text);
		// Dropping the last byte shortens the data by one.
		byte[] truncated = bytes[..^1];
		byte[] badPadding = (byte[])bytes.Clone();
		// Flipping the top bit of the 17th byte from the end damages the data without changing its
		// length.
		badPadding[badPadding.Length - 17] ^= 0x80;
		Assert.Equal("null", crypto.DecryptFromBytes(new byte[5]));
		Assert.Equal("null", crypto.DecryptFromBytes(truncated));
		Assert.Equal("null", crypto.DecryptFromBytes(badPadding));
		// The string path throws on invalid Base64 instead of returning "null" like the byte path.
		Assert.ThrowsAny<FormatException>(() => crypto.Decrypt("not base64!"));
	}
}
