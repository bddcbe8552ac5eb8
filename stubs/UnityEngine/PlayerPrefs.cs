// Stand-in for UnityEngine.PlayerPrefs: int preferences kept in memory and written as JSON to
// PlayerPrefs.json under Application.persistentDataPath by Save() (read back on first use).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, int> s_Ints;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, int> Data
		{
			get
			{
				if (s_Ints == null)
				{
					s_Ints = new Dictionary<string, int>();
					try
					{
						if (File.Exists(FilePath))
							s_Ints = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, int>();
					}
					catch (Exception e)
					{
						Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
						s_Ints = new Dictionary<string, int>();
					}
				}
				return s_Ints;
			}
		}

		public static void SetInt(string key, int value)
		{
			Data[key] = value;
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Data.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void Save()
		{
			try
			{
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message);
			}
		}

		// Drops what is in memory; the next access reads the file again.
		internal static void Reload()
		{
			s_Ints = null;
		}
	}
}
