// Stand-in for UnityEngine.Texture: base of texture assets; keeps its size and sampling settings.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public Texture()
		{
			filterMode = FilterMode.Bilinear;
			wrapMode = TextureWrapMode.Repeat;
			anisoLevel = 1;
		}

		public virtual int width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public virtual int height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		public float mipMapBias { get; set; }

		public Vector2 texelSize
		{
			get { return new Vector2(m_Width > 0 ? 1f / m_Width : 0f, m_Height > 0 ? 1f / m_Height : 0f); }
		}
	}
}
