// Stand-in for UnityEngine.Material: nothing is drawn; a material keeps its shader, render queue, keywords and
// every property set on it (colours, floats, vectors, textures with offset and scale). color is "_Color" and
// mainTexture is "_MainTex", as in the engine; "_Color" starts white.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		HashSet<string> m_Keywords = new HashSet<string>();
		int m_RenderQueue = -1;

		public Material()
		{
			m_Colors["_Color"] = Color.white;
		}

		public Material(Shader shader) : this()
		{
			this.shader = shader;
			if (shader != null)
				name = shader.name;
		}

		public Material(Material source)
		{
			if (source == null)
			{
				m_Colors["_Color"] = Color.white;
				return;
			}
			CopyFrom(source);
			name = source.name;
		}

		public Material(string contents) : this()
		{
		}

		void CopyFrom(Material source)
		{
			shader = source.shader;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
			m_Keywords = new HashSet<string>(source.m_Keywords);
			m_RenderQueue = source.m_RenderQueue;
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null)
				return;
			Shader keep = shader;
			CopyFrom(mat);
			shader = keep;
		}

		public Shader shader { get; set; }

		public int renderQueue
		{
			get { return m_RenderQueue >= 0 ? m_RenderQueue : (shader != null ? shader.renderQueue : 2000); }
			set { m_RenderQueue = value; }
		}

		public string[] shaderKeywords
		{
			get { return new List<string>(m_Keywords).ToArray(); }
			set { m_Keywords = value != null ? new HashSet<string>(value) : new HashSet<string>(); }
		}

		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		/// <summary>
		/// This stub answers from the values stored on the material, so the answer is true only for
		/// "_Color" (set by most constructors) and for names that were set by a call. Unity instead
		/// answers from the properties the material's shader declares, whether or not they were
		/// ever set.
		/// </summary>
		public bool HasProperty(string propertyName)
		{
			if (propertyName == null)
				return false;
			return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName) || m_Vectors.ContainsKey(propertyName)
				|| m_Textures.ContainsKey(propertyName) || m_Offsets.ContainsKey(propertyName) || m_Scales.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			if (m_Colors.TryGetValue(propertyName, out c))
				return c;
			Vector4 v;
			if (m_Vectors.TryGetValue(propertyName, out v))
				return v;
			return new Color(0f, 0f, 0f, 0f);
		}

		public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; m_Colors.Remove(propertyName); }

		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			if (m_Vectors.TryGetValue(propertyName, out v))
				return v;
			Color c;
			if (m_Colors.TryGetValue(propertyName, out c))
				return c;
			return Vector4.zero;
		}

		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float f;
			return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }

		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_Textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return m_Scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}

		public void Lerp(Material start, Material end, float t)
		{
			if (start == null || end == null)
				return;
			foreach (KeyValuePair<string, Color> pair in start.m_Colors)
			{
				Color e;
				if (end.m_Colors.TryGetValue(pair.Key, out e))
					m_Colors[pair.Key] = Color.Lerp(pair.Value, e, t);
			}
			foreach (KeyValuePair<string, float> pair in start.m_Floats)
			{
				float e;
				if (end.m_Floats.TryGetValue(pair.Key, out e))
					m_Floats[pair.Key] = Mathf.Lerp(pair.Value, e, t);
			}
		}
	}
}
