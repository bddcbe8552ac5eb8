/*
 * Saves and restores game state as one encrypted file. SaveFile gathers a SaveDict from every
 * ISavable singleton, found by reflection, into saveString, and keeps a hash of it in playerData
 * so that tampering is caught on load. SaveModel writes the file through FullSerializer and
 * CryptoController, and rotates seven timed backups before each write. On load it shifts those
 * backups into place until one reads. Unforced saves are throttled by saveTimer, which
 * WriteSaveFile resets and Update counts down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Linq;
using UnityEngine;
using FullSerializer;
using MiniJSON;

/// <summary>
/// Holds the serialized state of all savables; playerData lets a loaded copy be checked against its
/// saveString, and saveCount counts Save calls.
/// </summary>
[Serializable]
[fsObject(Processor = typeof(SaveFileProcessor))]
public class SaveFile
{
	private static readonly fsSerializer serializer = new fsSerializer();
	public int saveCount;
	public string saveString = string.Empty;
	public string playerData = string.Empty;

	/// <summary>
	/// Keyed by savable type and filled only by SetupSavables, so LoadSaveString must run before
	/// GetSaveString, or instances is still null.
	/// </summary>
	static Dictionary<Type, object> instances;
	static Dictionary<Type, MethodInfo> getSaveDictMethods;
	static Dictionary<Type, MethodInfo> loadSaveDictMethods;

	/// <summary>
	/// Each class in ISavable's assembly that implements it must expose a public static "instance"
	/// property, possibly inherited (hence FlattenHierarchy), or GetProperty returns null and the
	/// GetValue call throws. The tables are rebuilt on every load.
	/// </summary>
	static void SetupSavables()
	{
		instances = new Dictionary<Type, object>();
		getSaveDictMethods = new Dictionary<Type, MethodInfo>();
		loadSaveDictMethods = new Dictionary<Type, MethodInfo>();

		var type = typeof(ISavable);
		var types = type.Assembly.GetTypes().Where(t => type.IsAssignableFrom(t) && t.IsClass);
		foreach(var t in types)
		{
			instances.Add(t, t.GetProperty("instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(null, null));
			getSaveDictMethods.Add(t, t.GetMethod("GetSaveDict"));
			loadSaveDictMethods.Add(t, t.GetMethod("LoadSaveDict"));
		}
	}

	/// <summary>
	/// Builds one SaveDict keyed by type name, e.g. "SecurityModel" maps to that model's own dict.
	/// </summary>
	string GetSaveString()
	{
		var saveDict = new SaveDict();
		foreach(var type in instances.Keys)
		{
			var dict = (SaveDict)getSaveDictMethods[type].Invoke(instances[type], null);
			saveDict.Add(type.Name, dict);
		}
        
        Debug.Log(Json.Serialize(saveDict));
        
        fsData data;
        serializer.TrySerialize(saveDict, out data);
        return fsJsonPrinter.CompressedJson(data);
    }

	public void LoadSaveString()
	{
		SetupSavables();
		var saveDict = new SaveDict();
		if(saveString != null && saveString.Length > 0)
		{
			fsData data = fsJsonParser.Parse(saveString);
			// AssertSuccessWithoutWarnings throws on a failed or warning parse; Load catches that.
			serializer.TryDeserialize(data, ref saveDict).AssertSuccessWithoutWarnings();
		}
		// A type with no entry, or an empty saveString, still gets an empty dict, so every savable
		// is reset rather than keeping stale state.
		foreach (var type in instances.Keys)
		{
			var dict = saveDict.GetValueOrEmpty<SaveDict>(type.Name);
			loadSaveDictMethods[type].Invoke(instances[type], new object[] { dict });
		}
	}

	public void Save()
	{
		saveString = GetSaveString();
		++saveCount;
	}

	/// <summary>
	/// Returns true when LoadSaveString completes and false when it throws.
	/// </summary>
	public bool Load()
	{
		bool dataCorrupt = true;
		try
		{
			LoadSaveString();
		}
		catch (Exception e)
		{
			Debug.LogError("LoadSaveString failed!");
			Debug.LogError(e + ": " + e.Message);
			dataCorrupt = false;
		}
		return dataCorrupt;
	}

	/// <summary>
	/// Runs before FullSerializer writes this object, so playerData always matches the saveString
	/// being written.
	/// </summary>
	internal void PrepareForSave()
	{
		playerData = CryptoController.HashSHA256(saveString);
		playerData = CodeStage.AntiCheat.ObscuredTypes.ObscuredString.EncryptDecrypt(playerData);
	}
	internal void PrepareForLoad()
	{
		try
		{
			playerData = CodeStage.AntiCheat.ObscuredTypes.ObscuredString.EncryptDecrypt(playerData);
			// The check passes only if applying EncryptDecrypt to the stored value gives the
			// SHA-256 hash of saveString; any mismatch or exception wipes the save.
			if(!playerData.Equals(CryptoController.HashSHA256(saveString)))
			{
				Debug.LogError("Save file hash check failed!!");
				InvalidateSave();
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Decryption fail! Save file tempered!");
			Debug.LogError(e + ": " + e.Message);
			InvalidateSave();
		}
	}
	/// <summary>
	/// With saveString empty, a later LoadSaveString hands every savable an empty dict, and
	/// saveCount -1 marks the file as invalidated.
	/// </summary>
	void InvalidateSave()
	{
		saveCount = -1;
		saveString = string.Empty;
	}
	/// <summary>
	/// Hooks for .NET serialization formatters; FullSerializer reaches the same methods through
	/// SaveFileProcessor.
	/// </summary>
	[OnSerializing]
	internal void OnSerializing(StreamingContext context)
	{
		PrepareForSave();
	}
	[OnDeserialized]
	internal void OnDeserialized(StreamingContext context)
	{
		PrepareForLoad();
	}
}

/// <summary>
/// Registered on SaveFile by its fsObject attribute, so every FullSerializer pass over a SaveFile
/// hashes before writing and verifies after reading.
/// </summary>
public class SaveFileProcessor : fsObjectProcessor
{

	public override bool CanProcess(Type type)
	{
		return type == typeof( SaveFile );
	}

	public override void OnBeforeSerialize(Type storageType, object instance)
	{
		var saveFile = (SaveFile)instance;
		saveFile.PrepareForSave();
	}

	public override void OnAfterDeserialize(Type storageType, object instance)
	{
		var saveFile = (SaveFile)instance;
		saveFile.PrepareForLoad();
	}
}

public class SaveModel : Singleton<SaveModel> 
{
	/// <summary>
	/// Seconds that must pass after a write before an unforced save may write again.
	/// </summary>
	static float MIN_SAVE_INTERVAL = 3;
	SaveFile currentSaveData;

	public float saveTimer;

	/// <summary>
	/// Index n is the age after which backup file n is refreshed, from 5 minutes for backup0 up to
	/// 7 days for backup6.
	/// </summary>
	static TimeSpan[] backupAgeLimit = new TimeSpan[7] { 
		TimeSpan.FromMinutes(5),
		TimeSpan.FromMinutes(15), 
		TimeSpan.FromHours(1),
		TimeSpan.FromHours(6),
		TimeSpan.FromDays(1),
		TimeSpan.FromDays(3),
		TimeSpan.FromDays(7)
		};
	/// <summary>
	/// Creation times of the backup files, filled lazily; default(DateTime) means not yet read, and
	/// RestoreBackup resets entries whose files it moves.
	/// </summary>
	static DateTime[] backupCreationDateCache = new DateTime[7];

	/// <summary>
	/// Counts saveTimer down each frame; once it reaches zero an unforced Save writes at once.
	/// </summary>
	void Update()
	{
		if(saveTimer > 0)
		{
			saveTimer -= Time.deltaTime;
		}
	}

	public void Save(bool forceSave = false) //SAVE METHODS//
	{
		// Each call cancels the pending DeferredSave and schedules a new one, so a burst of
		// requests becomes one save 3 seconds after the last. Forced saves skip this but still
		// respect the crash flag below.
		if(!forceSave && saveTimer > 0)
		{
			CancelInvoke("DeferredSave");
			Invoke("DeferredSave", MIN_SAVE_INTERVAL);
		}
		else if(!Singleton<GameController>.instance.hasCrashBeenFound)
		{
			SaveMethod();
		}
	}

	// Invoke calls only methods without parameters.
	void DeferredSave()
	{
		Save();
	}

	/// <summary>
	/// Serializes the savables into currentSaveData, then writes it, which also rotates the
	/// backups.
	/// </summary>
	void SaveMethod()
	{
		currentSaveData.Save();
		WriteSaveFile(currentSaveData, GetSaveFileName());
	}

	/// <summary>
	/// Returns true when neither the save file nor any backup could be read and a blank SaveFile
	/// was used.
	/// </summary>
	public bool Load()
	{
		bool corruptFile = false;
		// Null means the file does not exist or its contents could not be read.
		SaveFile saveFile = ReadSaveFile(GetSaveFileName());
		if (saveFile == null)
		{
			// Each RestoreBackup moves the next backup onto the main file, so seven passes try
			// backup0 through backup6 in turn.
			for (int i = 0; i < 7; i++)
			{
				RestoreBackup();
				saveFile = ReadSaveFile(GetSaveFileName());
				if (saveFile != null) { break; }
			}
		}
		// A new SaveFile has an empty saveString, so the Load below gives every savable an empty
		// dict.
		if (saveFile == null)
		{
			//Save file corrupted and backup files are also freaking corrupted!!!
			saveFile = new SaveFile();
			corruptFile = true;
		}

		currentSaveData = saveFile;
		currentSaveData.Load();
		return corruptFile;
	}

	public SaveFile GetCurrentSaveFile()
	{
		return currentSaveData;
	}

	/// <summary>
	/// Writes the file but leaves currentSaveData as it is; the huge saveTimer then makes unforced
	/// saves keep deferring, so only a forced save overwrites the replaced file.
	/// </summary>
	public void ReplaceSaveFile(SaveFile saveFile)
	{
		if (saveFile != null)
		{
			WriteSaveFile(saveFile, GetSaveFileName());
			saveTimer = float.MaxValue;
		}
	}
	public string GetEncryptedStringFromSaveFile(SaveFile saveFile = null)
	{
		if (saveFile == null) { saveFile = currentSaveData; }
		fsData data;
		var serializer = new fsSerializer();
		// Serializing a SaveFile runs PrepareForSave through SaveFileProcessor, so the string
		// carries a fresh playerData hash.
		serializer.TrySerialize(saveFile, out data);
		var plainText = fsJsonPrinter.CompressedJson(data);

		return Singleton<CryptoController>.instance.Encrypt(plainText);
	}
	public SaveFile GetSaveFileFromEncryptedString(string encryptedString)
	{
		var plainText = Singleton<CryptoController>.instance.Decrypt(encryptedString);
		fsData data = fsJsonParser.Parse(plainText);
		fsSerializer serializer = new fsSerializer();
		SaveFile saveFile = new SaveFile();
		// PrepareForLoad runs here too; a failed hash check returns a SaveFile with saveCount -1
		// and an empty saveString.
		serializer.TryDeserialize(data, ref saveFile).AssertSuccessWithoutWarnings();
		return saveFile;
	}
	/// <summary>
	/// Changes one key in one savable's dict inside saveString and returns the same instance it was
	/// given.
	/// </summary>
	public SaveFile ModifySaveFile(SaveFile saveFile, string dictName, string key, object newValue)
	{
		fsData data = fsJsonParser.Parse(saveFile.saveString);
		fsSerializer serializer = new fsSerializer();
		SaveDict deserializedDict = new SaveDict();
		serializer.TryDeserialize(data, ref deserializedDict).AssertSuccessWithoutWarnings();
		// If dictName is missing or its value is not a SaveDict, nothing changes, but saveString
		// is still re-serialized.
		if (deserializedDict.ContainsKey(dictName))
		{
			var modelDict = deserializedDict[dictName] as SaveDict;
			if (modelDict != null)
			{
				modelDict[key] = newValue; //add new or overwrite key
			}
		}
		serializer.TrySerialize(deserializedDict, out data); //serialize after modification
		saveFile.saveString = fsJsonPrinter.CompressedJson(data);
		return saveFile;
	}
	static void WriteSaveFile(SaveFile saveFile, string fileName) //FILE OPS//
	{
		var filePath = GetDocumentPath() + fileName;
		// Rotation runs before the write, so backup0 can capture the file's previous contents.
		ManageBackups(filePath);

		var serializer = new fsSerializer();
		fsData data;
		var result = serializer.TrySerialize(saveFile, out data);
		// On failure nothing is written, but the backups were already rotated and saveTimer is
		// still reset below.
		if(result.Succeeded && !result.HasWarnings)
		{
			var compressedJsonString = fsJsonPrinter.CompressedJson(data);
			var encryptedBytes = Singleton<CryptoController>.instance.EncryptToBytes(compressedJsonString);
			File.WriteAllBytes(filePath, encryptedBytes);
		}
		else
		{
			Debug.LogError("FullSerializer: Serialization failed: ");
			Debug.LogError(result.FormattedMessages);
		}

		// Set on the singleton because this method is static; it also overrides the float.MaxValue
		// set by ReplaceSaveFile.
		Singleton<SaveModel>.instance.saveTimer = MIN_SAVE_INTERVAL;
	}
	static SaveFile ReadSaveFile(string fileName)
	{
		SaveFile saveFile = null;
		var filePath = GetDocumentPath() + fileName;
		if (File.Exists(filePath))
		{
			var encryptedBytes = File.ReadAllBytes(filePath);
			var plainText = Singleton<CryptoController>.instance.DecryptFromBytes(encryptedBytes);

			var serializer = new fsSerializer();
			fsData data = fsJsonParser.Parse(plainText);
			var result = serializer.TryDeserialize(data, ref saveFile);
			// Bad contents give null, as a missing file does, so Load falls back to the backups.
			if ((result.Failed || result.HasWarnings))
			{
				Debug.LogError("FullSerializerSaveService: Deserialization failed: ");
				Debug.LogError(result.FormattedMessages);
				saveFile = null;
			}
		}
		return saveFile;
	}

	/// <summary>
	/// Writes BossModel's secondary dict to its own file, with no backups and no save timer.
	/// </summary>
	public void WriteSecondarySaveFile()
	{
		var filePath = GetDocumentPath() + "cust.dat";

		var saveDict = new SaveDict();
		saveDict.Add("BossModel", Singleton<BossModel>.instance.GetSecondarySaveDict());

		var serializer = new fsSerializer();
		fsData data;
		var result = serializer.TrySerialize(saveDict, out data);
		if (result.Succeeded && !result.HasWarnings)
		{
			var compressedJsonString = fsJsonPrinter.CompressedJson(data);
			var encryptedBytes = Singleton<CryptoController>.instance.EncryptToBytes(compressedJsonString);
			File.WriteAllBytes(filePath, encryptedBytes);
		}
		else
		{
			Debug.LogError("FullSerializer: Serialization failed: ");
			Debug.LogError(result.FormattedMessages);
		}
	}

	public void LoadSecondarySaveFile()
	{
		var filePath = GetDocumentPath() + "cust.dat";

		var saveDict = new SaveDict();
		if (File.Exists(filePath))
		{
			var encryptedBytes = File.ReadAllBytes(filePath);
			var plainText = Singleton<CryptoController>.instance.DecryptFromBytes(encryptedBytes);

			var serializer = new fsSerializer();
			fsData data = fsJsonParser.Parse(plainText);
			var result = serializer.TryDeserialize(data, ref saveDict);
			if ((result.Failed || result.HasWarnings))
			{
				Debug.LogError("FullSerializerSaveService: Deserialization failed: ");
				Debug.LogError(result.FormattedMessages);
				// A missing or unreadable file leaves an empty dict, so BossModel receives an
				// empty SaveDict.
				saveDict = new SaveDict();
			}
		}
		Singleton<BossModel>.instance.LoadSecondarySaveDict(saveDict.GetValueOrEmpty<SaveDict>("BossModel"));
	}

	static void ManageBackups(string filePath)
	{
		CheckAgeAndGetBackupPath(filePath, 6);
	}
	/// <summary>
	/// Handles backup n and the ones below it, and returns backup n's path. A backup that has never
	/// existed has a cache of year 1, so it is always past its limit and gets filled at once.
	/// </summary>
	static string CheckAgeAndGetBackupPath(string filePath, int backupNum)
	{
		var backupPath = filePath + ".backup" + backupNum;
		if (backupCreationDateCache[backupNum] == default(DateTime) && File.Exists(backupPath))
		{
			backupCreationDateCache[backupNum] = File.GetCreationTime(backupPath);
		}
		if (DateTime.Now - backupCreationDateCache[backupNum] > backupAgeLimit[backupNum])
		{
			// The lower backup is checked first, so backup n receives backup n-1 as it stands
			// after that check.
			if (backupNum > 0)
			{
				var backupOfBackup = CheckAgeAndGetBackupPath(filePath, backupNum-1);
				if (File.Exists(backupOfBackup))
				{
					File.Copy(backupOfBackup, backupPath, true);
				}
			}
			else if (File.Exists(filePath))
			{
				File.Copy(filePath, backupPath, true);
			}
			backupCreationDateCache[backupNum] = File.GetCreationTime(backupPath);
		}
		else if (backupNum > 0)
		{
			// Backup n is young enough, but lower backups with shorter limits may still need
			// refreshing.
			CheckAgeAndGetBackupPath(filePath, backupNum-1);
		}
		return backupPath;
	}

	void RestoreBackup()
	{
		var saveFilePath = GetDocumentPath() + GetSaveFileName();

		//delete current save-file which is possibly corrupted
		if (File.Exists(saveFilePath)) { File.Delete(saveFilePath); }

		//restore first backup
		if (File.Exists(saveFilePath + ".backup0"))
		{
			// The restored file takes backup0's place, so backup0's cached creation time no longer
			// applies.
			File.Move(saveFilePath + ".backup0", saveFilePath);
			backupCreationDateCache[0] = default(DateTime); //reset
		}

		//rearrange other backups
		for (int i = 0; i < 6; i++)
		{
			// Shifts each backup down one slot: on pass i, backup i+1 becomes backup i, leaving
			// backup6 free.
			if (File.Exists(saveFilePath + ".backup" + i))
			{
				File.Delete(saveFilePath + ".backup" + i);
				backupCreationDateCache[i] = default(DateTime); //reset
			}
			if (File.Exists(saveFilePath + ".backup" + (i + 1)))
			{
				File.Move(saveFilePath + ".backup" + (i + 1), saveFilePath + ".backup" + i);
				backupCreationDateCache[i + 1] = default(DateTime); //reset
			}
		}
	}

	/// <summary>
	/// A hash of a fixed string, so every call returns the same name.
	/// </summary>
	static string GetSaveFileName()
	{
		string saveFileName = CryptoController.HashSHA256("player123");
		return saveFileName;
	}

	public static string GetDocumentPath()
	{
		string path = Application.persistentDataPath;

		// Android swaps ".apk" in the path for a Documents folder; in the editor and on desktop
		// players an empty path makes the file name relative to the working directory.
		if (Application.platform == RuntimePlatform.Android)
		{
			string internalPath = Application.persistentDataPath;
			path = internalPath.Replace(".apk", "/Documents/");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath + "/";
		}
		else if (Application.isEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			path = "";
		}

		return path;
	}
}
