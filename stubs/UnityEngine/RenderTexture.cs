// Stand-in for UnityEngine.RenderTexture: nothing is rendered; a render target that keeps its size, depth,
// format and created state, and the static active target.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		bool m_Created;

		public RenderTexture() : this(256, 256, 24, RenderTextureFormat.Default)
		{
		}

		/// <summary>
		/// readWrite is ignored here, unlike in Unity.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			this.format = format;
			antiAliasing = 1;
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public static RenderTexture active { get; set; }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; }
		public bool useMipMap { get; set; }
		public bool autoGenerateMips { get; set; } = true;
		public bool enableRandomWrite { get; set; }

		/// <summary>
		/// Only sets the created flag and returns true; Unity allocates the texture on the GPU.
		/// </summary>
		public bool Create()
		{
			m_Created = true;
			return true;
		}

		public bool IsCreated() { return m_Created; }
		public void Release() { m_Created = false; }
		public void DiscardContents() { }
		public void MarkRestoreExpected() { }

		/// <summary>
		/// Always makes a new texture; Unity reuses pooled ones.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return new RenderTexture(width, height, depthBuffer, RenderTextureFormat.Default);
		}

		public static RenderTexture GetTemporary(int width, int height)
		{
			return new RenderTexture(width, height, 0, RenderTextureFormat.Default);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null)
				temp.Release();
		}
	}
}
