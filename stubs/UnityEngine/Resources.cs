// Stand-in for UnityEngine.Resources: Load by path from the folder "Resources" beside the running
// program (text files become TextAssets), from objects the host registered (prefabs, assets), or, for
// art that is not shipped (textures, clips, materials...), a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<string, Type>> s_PlaceholderPrefixes = new List<KeyValuePair<string, Type>>();
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static Dictionary<string, List<string>> s_FileIndex;
		static string s_Root;

		static readonly HashSet<string> s_TextExtensions = new HashSet<string> { ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml", ".fnt", ".md" };
		static readonly HashSet<string> s_ImageExtensions = new HashSet<string> { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp", ".exr", ".tif", ".tiff" };
		static readonly HashSet<string> s_AudioExtensions = new HashSet<string> { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string key = Normalize(path);

			Object registered;
			if (s_Registered.TryGetValue(key, out registered) && registered)
			{
				if (type.IsInstanceOfType(registered))
					return registered;
				GameObject go = registered as GameObject;
				if ((object)go != null && typeof(Component).IsAssignableFrom(type))
					return go.GetComponent(type);
				if ((object)go != null && type.IsInterface)
					return go.GetComponent(type);
			}

			List<string> files;
			if (Index().TryGetValue(key, out files))
			{
				foreach (string file in files)
				{
					Object asset = LoadFile(key, file, type);
					if ((object)asset != null)
						return asset;
				}
			}

			if (type == typeof(Object))
			{
				foreach (KeyValuePair<string, Type> p in s_PlaceholderPrefixes)
				{
					// Registered prefixes give placeholders even for an untyped Load; Unity
					// returns null when no asset is at the path.
					if (key.StartsWith(p.Key, StringComparison.Ordinal))
						return Placeholder(key, p.Value);
				}
				return null;
			}
			// For a path with no asset, a non-component art type gives a blank object named after
			// the path's last part, cached per path and type; Unity returns null instead.
			if (IsArtType(type))
				return Placeholder(key, type);
			return null;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string folder = Normalize(path);
			List<Object> result = new List<Object>();
			HashSet<string> keys = new HashSet<string>();
			foreach (string key in Index().Keys)
			{
				if (InFolder(key, folder))
					keys.Add(key);
			}
			foreach (string key in s_Registered.Keys)
			{
				if (InFolder(key, folder))
					keys.Add(key);
			}
			List<string> sorted = new List<string>(keys);
			sorted.Sort(StringComparer.Ordinal);
			foreach (string key in sorted)
			{
				Object o = LoadKnown(key, type);
				if ((object)o != null)
					result.Add(o);
			}
			return result.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
				result[i] = (T)all[i];
			return result;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if ((object)assetToUnload == null)
				return;
			// Only forgets the cached object, so a later Load of a file or placeholder makes a new
			// one; Unity frees the asset from memory.
			List<string> remove = new List<string>();
			foreach (KeyValuePair<string, Object> p in s_Loaded)
			{
				if ((object)p.Value == (object)assetToUnload)
					remove.Add(p.Key);
			}
			foreach (string k in remove)
				s_Loaded.Remove(k);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unloads nothing and returns a new AsyncOperation; Unity unloads assets that are no
			// longer referenced.
			return new AsyncOperation();
		}

		// ---- host side -----------------------------------------------------------------------------

		internal static string RootPath
		{
			get { return s_Root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set
			{
				s_Root = value;
				s_FileIndex = null;
				s_Loaded.Clear();
			}
		}

		internal static void Register(string path, Object asset)
		{
			string key = Normalize(path);
			if ((object)asset == null)
				s_Registered.Remove(key);
			else
				s_Registered[key] = asset;
		}

		internal static void RegisterPlaceholderPrefix(string prefix, Type type)
		{
			s_PlaceholderPrefixes.Add(new KeyValuePair<string, Type>(Normalize(prefix), type));
		}

		internal static void ClearRegistrations()
		{
			s_Registered.Clear();
			s_PlaceholderPrefixes.Clear();
		}

		internal static void Rescan()
		{
			s_FileIndex = null;
			s_Loaded.Clear();
		}

		// ---- internals -----------------------------------------------------------------------------

		static Object LoadKnown(string key, Type type)
		{
			Object registered;
			if (s_Registered.TryGetValue(key, out registered) && registered && type.IsInstanceOfType(registered))
				return registered;
			List<string> files;
			if (Index().TryGetValue(key, out files))
			{
				foreach (string file in files)
				{
					Object asset = LoadFile(key, file, type);
					if ((object)asset != null)
						return asset;
				}
			}
			return null;
		}

		static bool InFolder(string key, string folder)
		{
			if (folder.Length == 0)
				return true;
			return key.Length > folder.Length && key.StartsWith(folder, StringComparison.Ordinal) && key[folder.Length] == '/';
		}

		static bool IsArtType(Type type)
		{
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
				return false;
			if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset))
				return false;
			if (typeof(Component).IsAssignableFrom(type))
				return false;
			return true;
		}

		static Object Placeholder(string key, Type type)
		{
			string cacheKey = key + "|" + type.FullName;
			Object cached;
			if (s_Loaded.TryGetValue(cacheKey, out cached) && cached)
				return cached;
			Object o = CreateAsset(type);
			if ((object)o == null)
				return null;
			o.m_Name = LastPart(key);
			s_Loaded[cacheKey] = o;
			return o;
		}

		static Object CreateAsset(Type type)
		{
			try
			{
				return (Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		static Object LoadFile(string key, string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Type natural;
			if (s_ImageExtensions.Contains(ext))
				natural = typeof(Texture2D);
			else if (s_AudioExtensions.Contains(ext))
				natural = typeof(AudioClip);
			else
				natural = typeof(TextAsset);
			if (!type.IsAssignableFrom(natural))
				return null;
			string cacheKey = key + "|" + natural.FullName;
			Object cached;
			if (s_Loaded.TryGetValue(cacheKey, out cached) && cached)
				return cached;
			Object asset;
			if (natural == typeof(TextAsset))
			{
				byte[] bytes;
				try
				{
					bytes = File.ReadAllBytes(file);
				}
				catch (IOException e)
				{
					Debug.LogException(e);
					return null;
				}
				asset = new TextAsset(bytes, LastPart(key));
			}
			else
			{
				// Images and audio give a blank Texture2D or AudioClip and the file is not read;
				// Unity loads the real pixels or samples.
				asset = CreateAsset(natural);
				if ((object)asset == null)
					return null;
				asset.m_Name = LastPart(key);
			}
			s_Loaded[cacheKey] = asset;
			return asset;
		}

		static string LastPart(string key)
		{
			int slash = key.LastIndexOf('/');
			return slash < 0 ? key : key.Substring(slash + 1);
		}

		static string Normalize(string path)
		{
			return path.Replace('\\', '/').Trim('/').ToLowerInvariant();
		}

		static Dictionary<string, List<string>> Index()
		{
			if (s_FileIndex != null)
				return s_FileIndex;
			Dictionary<string, List<string>> index = new Dictionary<string, List<string>>();
			string root = RootPath;
			if (Directory.Exists(root))
			{
				foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
				{
					if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
						continue;
					string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
					string dir = Path.GetDirectoryName(rel);
					string stem = Path.GetFileNameWithoutExtension(rel);
					string key = Normalize(string.IsNullOrEmpty(dir) ? stem : dir.Replace('\\', '/') + "/" + stem);
					List<string> list;
					if (!index.TryGetValue(key, out list))
					{
						list = new List<string>();
						index[key] = list;
					}
					list.Add(file);
				}
				foreach (List<string> list in index.Values)
					list.Sort(StringComparer.Ordinal);
			}
			s_FileIndex = index;
			return index;
		}
	}
}
