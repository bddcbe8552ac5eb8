// Stand-in for UnityEngine.Shader: nothing is drawn; Find gives the one Shader of that name (made on first use),
// and global shader values are only kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, float> s_GlobalFloats = new Dictionary<string, float>();
		static readonly Dictionary<string, Vector4> s_GlobalVectors = new Dictionary<string, Vector4>();
		static readonly Dictionary<string, Texture> s_GlobalTextures = new Dictionary<string, Texture>();
		static int s_NextId = 1;
		static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();

		public Shader()
		{
			renderQueue = 2000;
		}

		public int renderQueue { get; set; }
		/// <summary>
		/// Always true here; the engine checks whether the shader runs on the current hardware.
		/// </summary>
		public bool isSupported { get { return true; } }
		public int maximumLOD { get; set; } = -1;

		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader s;
			// Unknown names get a new shader here, where the engine's Shader.Find returns null.
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}

		public static int PropertyToID(string name)
		{
			int id;
			if (!s_PropertyIds.TryGetValue(name, out id))
			{
				id = s_NextId++;
				s_PropertyIds[name] = id;
			}
			return id;
		}

		public static void SetGlobalFloat(string propertyName, float value) { s_GlobalFloats[propertyName] = value; }
		public static float GetGlobalFloat(string propertyName) { float f; return s_GlobalFloats.TryGetValue(propertyName, out f) ? f : 0f; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { s_GlobalVectors[propertyName] = vec; }
		public static Vector4 GetGlobalVector(string propertyName) { Vector4 v; return s_GlobalVectors.TryGetValue(propertyName, out v) ? v : Vector4.zero; }
		public static void SetGlobalColor(string propertyName, Color color) { s_GlobalVectors[propertyName] = color; }
		public static Color GetGlobalColor(string propertyName) { return GetGlobalVector(propertyName); }
		public static void SetGlobalTexture(string propertyName, Texture tex) { s_GlobalTextures[propertyName] = tex; }
		public static Texture GetGlobalTexture(string propertyName) { Texture t; return s_GlobalTextures.TryGetValue(propertyName, out t) ? t : null; }
	}
}
