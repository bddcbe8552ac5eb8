// Stand-in for UnityEngine.Texture2D: a real pixel array (8 bits a channel; row 0 is the bottom, as in the
// engine) with get/set of pixels, Resize (drops the contents), PNG encode/decode (LoadImage keeps the bytes
// and gives a blank 2x2 when it cannot decode them), raw data, and ReadPixels (nothing is rendered, so it
// reads blank pixels).
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color32[] m_Pixels;
		TextureFormat m_Format;
		bool m_MipChain;
		byte[] m_LoadedBytes;

		public Texture2D() : this(2, 2)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			Allocate(width, height);
			m_Format = format;
			m_MipChain = mipChain;
		}

		/// <summary>
		/// The linear flag is ignored here; in the engine it marks colour data as linear instead of
		/// sRGB.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height, format, mipChain)
		{
		}

		void Allocate(int w, int h)
		{
			if (w < 0)
				w = 0;
			if (h < 0)
				h = 0;
			m_Width = w;
			m_Height = h;
			m_Pixels = new Color32[w * h];
		}

		public override int width
		{
			get { return m_Width; }
			set { throw new NotSupportedException("Texture2D width can not be set; use Resize."); }
		}

		public override int height
		{
			get { return m_Height; }
			set { throw new NotSupportedException("Texture2D height can not be set; use Resize."); }
		}

		public TextureFormat format { get { return m_Format; } }
		/// <summary>
		/// Always true here, even after Apply(…, true) or LoadImage(…, true), which make the
		/// engine's pixels unreadable from script.
		/// </summary>
		public bool isReadable { get { return true; } }
		public bool alphaIsTransparency { get; set; }

		public int mipmapCount
		{
			get
			{
				if (!m_MipChain)
					return 1;
				int n = 1;
				int s = Math.Max(m_Width, m_Height);
				while (s > 1)
				{
					s >>= 1;
					n++;
				}
				return n;
			}
		}

		// Bytes last given to LoadImage (kept even when they could not be decoded).
		internal byte[] loadedBytes { get { return m_LoadedBytes; } }

		static Texture2D MakeSolid(Color32 c)
		{
			Texture2D t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
			for (int i = 0; i < t.m_Pixels.Length; i++)
				t.m_Pixels[i] = c;
			return t;
		}

		/// <summary>
		/// A new 4x4 texture is made on each get, unlike the engine's one shared texture, so writes
		/// to it reach no other caller.
		/// </summary>
		public static Texture2D whiteTexture { get { return MakeSolid(new Color32(255, 255, 255, 255)); } }
		public static Texture2D blackTexture { get { return MakeSolid(new Color32(0, 0, 0, 255)); } }

		int Wrap(int v, int size)
		{
			if (size <= 0)
				return 0;
			if (wrapMode == TextureWrapMode.Clamp)
				return v < 0 ? 0 : (v >= size ? size - 1 : v);
			if (wrapMode == TextureWrapMode.Mirror || wrapMode == TextureWrapMode.MirrorOnce)
			{
				int period = size * 2;
				int m = ((v % period) + period) % period;
				return m < size ? m : period - 1 - m;
			}
			return ((v % size) + size) % size;
		}

		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0)
				return new Color(0f, 0f, 0f, 0f);
			return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
		}

		/// <summary>
		/// Here this and the other mip-level overloads ignore the level and use the full-size
		/// pixels; the engine addresses that mip.
		/// </summary>
		public Color GetPixel(int x, int y, int mipLevel) { return GetPixel(x, y); }

		public Color GetPixelBilinear(float u, float v)
		{
			if (m_Width == 0 || m_Height == 0)
				return new Color(0f, 0f, 0f, 0f);
			float fx = u * m_Width - 0.5f;
			float fy = v * m_Height - 0.5f;
			int x0 = (int)Math.Floor(fx);
			int y0 = (int)Math.Floor(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color a = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.LerpUnclamped(a, b, ty);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
				return;
			m_Pixels[y * m_Width + x] = color;
		}

		public void SetPixel(int x, int y, Color color, int mipLevel) { SetPixel(x, y, color); }

		bool CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
			{
				Debug.LogError("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + m_Width + " or " + y + " + " + blockHeight + " > " + m_Height + ")");
				return false;
			}
			return true;
		}

		public Color[] GetPixels()
		{
			Color[] result = new Color[m_Pixels.Length];
			for (int i = 0; i < result.Length; i++)
				result[i] = m_Pixels[i];
			return result;
		}

		public Color[] GetPixels(int miplevel) { return GetPixels(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (!CheckBlock(x, y, blockWidth, blockHeight))
				return new Color[0];
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					result[j * blockWidth + i] = m_Pixels[(y + j) * m_Width + x + i];
			return result;
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel) { return GetPixels(x, y, blockWidth, blockHeight); }

		public void SetPixels(Color[] colors)
		{
			if (colors == null)
				throw new ArgumentNullException("colors");
			if (colors.Length < m_Pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < m_Pixels.Length; i++)
				m_Pixels[i] = colors[i];
		}

		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null)
				throw new ArgumentNullException("colors");
			if (colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("Array size must be at least blockWidth*blockHeight");
			if (!CheckBlock(x, y, blockWidth, blockHeight))
				return;
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					m_Pixels[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel) { SetPixels(x, y, blockWidth, blockHeight, colors); }

		public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
		public Color32[] GetPixels32(int miplevel) { return GetPixels32(); }

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null)
				throw new ArgumentNullException("colors");
			if (colors.Length < m_Pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, m_Pixels, m_Pixels.Length);
		}

		public void SetPixels32(Color32[] colors, int miplevel) { SetPixels32(colors); }

		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
		{
			if (colors == null)
				throw new ArgumentNullException("colors");
			if (colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("Array size must be at least blockWidth*blockHeight");
			if (!CheckBlock(x, y, blockWidth, blockHeight))
				return;
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(colors, j * blockWidth, m_Pixels, (y + j) * m_Width + x, blockWidth);
		}

		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors, int miplevel) { SetPixels32(x, y, blockWidth, blockHeight, colors); }

		/// <summary>
		/// Empty here; the engine uploads pixel changes to the GPU, while this stub reads the pixel
		/// array directly.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		/// <summary>
		/// Compress leaves format and pixels as they are, unlike the engine, which converts to a
		/// compressed format.
		/// </summary>
		public void Compress(bool highQuality) { }

		// As in the engine, resizing drops the old contents.
		public bool Resize(int width, int height)
		{
			Allocate(width, height);
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			Allocate(width, height);
			m_Format = format;
			m_MipChain = hasMipMap;
			return true;
		}

		public bool LoadImage(byte[] data)
		{
			return LoadImage(data, false);
		}

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			m_LoadedBytes = data != null ? (byte[])data.Clone() : null;
			int w, h;
			Color32[] pixels;
			if (data != null && PngCodec.TryDecode(data, out w, out h, out pixels))
			{
				m_Width = w;
				m_Height = h;
				m_Pixels = pixels;
				m_Format = TextureFormat.RGBA32;
				return true;
			}
			Allocate(2, 2);
			return false;
		}

		public byte[] EncodeToPNG()
		{
			return PngCodec.Encode(m_Width, m_Height, m_Pixels);
		}

		/// <summary>
		/// Always RGBA, four bytes a pixel, top level only, whatever the format; the engine returns
		/// data in the texture's own format with its mips.
		/// </summary>
		public byte[] GetRawTextureData()
		{
			byte[] data = new byte[m_Pixels.Length * 4];
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				data[i * 4] = m_Pixels[i].r;
				data[i * 4 + 1] = m_Pixels[i].g;
				data[i * 4 + 2] = m_Pixels[i].b;
				data[i * 4 + 3] = m_Pixels[i].a;
			}
			return data;
		}

		public void LoadRawTextureData(byte[] data)
		{
			if (data == null || data.Length < m_Pixels.Length * 4)
				throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
			for (int i = 0; i < m_Pixels.Length; i++)
				m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
		}

		// Nothing is rendered, so the region read is blank.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++)
				{
					int x = destX + i, y = destY + j;
					if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
						m_Pixels[y * m_Width + x] = new Color32(0, 0, 0, 0);
				}
		}

		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
	}
}
