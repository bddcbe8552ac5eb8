// Stand-in helper for Texture2D's PNG support (the engine's image codec): encodes 8-bit RGBA PNGs and decodes
// non-interlaced PNGs of every colour type (1 to 16 bits), turning rows so that row 0 is the bottom.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	internal static class PngCodec
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] s_CrcTable;

		static uint Crc(byte[] type, byte[] data)
		{
			if (s_CrcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				s_CrcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in type)
				crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			foreach (byte b in data)
				crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}

		static void WriteUInt(Stream s, uint v)
		{
			s.WriteByte((byte)(v >> 24));
			s.WriteByte((byte)(v >> 16));
			s.WriteByte((byte)(v >> 8));
			s.WriteByte((byte)v);
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
			WriteUInt(s, (uint)data.Length);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			WriteUInt(s, Crc(t, data));
		}

		public static byte[] Encode(int width, int height, Color32[] pixels)
		{
			MemoryStream output = new MemoryStream();
			output.Write(Signature, 0, Signature.Length);
			MemoryStream ihdr = new MemoryStream();
			WriteUInt(ihdr, (uint)width);
			WriteUInt(ihdr, (uint)height);
			ihdr.WriteByte(8);
			ihdr.WriteByte(6);
			ihdr.WriteByte(0);
			ihdr.WriteByte(0);
			ihdr.WriteByte(0);
			WriteChunk(output, "IHDR", ihdr.ToArray());

			MemoryStream raw = new MemoryStream();
			for (int row = 0; row < height; row++)
			{
				raw.WriteByte(0);
				int y = height - 1 - row;
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					raw.WriteByte(c.a);
				}
			}
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				byte[] r = raw.ToArray();
				z.Write(r, 0, r.Length);
			}
			WriteChunk(output, "IDAT", compressed.ToArray());
			WriteChunk(output, "IEND", new byte[0]);
			return output.ToArray();
		}

		static uint ReadUInt(byte[] d, int p)
		{
			return ((uint)d[p] << 24) | ((uint)d[p + 1] << 16) | ((uint)d[p + 2] << 8) | d[p + 3];
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c;
			int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			if (pa <= pb && pa <= pc)
				return a;
			return pb <= pc ? b : c;
		}

		public static bool TryDecode(byte[] data, out int width, out int height, out Color32[] pixels)
		{
			width = 0;
			height = 0;
			pixels = null;
			try
			{
				return Decode(data, out width, out height, out pixels);
			}
			catch (Exception)
			{
				width = 0;
				height = 0;
				pixels = null;
				return false;
			}
		}

		static bool Decode(byte[] data, out int width, out int height, out Color32[] pixels)
		{
			width = 0;
			height = 0;
			pixels = null;
			if (data.Length < 8)
				return false;
			for (int i = 0; i < 8; i++)
				if (data[i] != Signature[i])
					return false;
			int bitDepth = 0, colorType = 0, interlace = 0;
			byte[] palette = null;
			byte[] trns = null;
			MemoryStream idat = new MemoryStream();
			bool haveHeader = false;
			int p = 8;
			while (p + 8 <= data.Length)
			{
				int len = (int)ReadUInt(data, p);
				string type = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
				int start = p + 8;
				if (len < 0 || start + len > data.Length)
					return false;
				if (type == "IHDR")
				{
					width = (int)ReadUInt(data, start);
					height = (int)ReadUInt(data, start + 4);
					bitDepth = data[start + 8];
					colorType = data[start + 9];
					interlace = data[start + 12];
					haveHeader = true;
				}
				else if (type == "PLTE")
				{
					palette = new byte[len];
					Array.Copy(data, start, palette, 0, len);
				}
				else if (type == "tRNS")
				{
					trns = new byte[len];
					Array.Copy(data, start, trns, 0, len);
				}
				else if (type == "IDAT")
				{
					idat.Write(data, start, len);
				}
				else if (type == "IEND")
				{
					break;
				}
				p = start + len + 4;
			}
			if (!haveHeader || width <= 0 || height <= 0 || interlace != 0)
				return false;
			int channels;
			switch (colorType)
			{
				case 0: channels = 1; break;
				case 2: channels = 3; break;
				case 3: channels = 1; break;
				case 4: channels = 2; break;
				case 6: channels = 4; break;
				default: return false;
			}
			if (colorType == 3 && palette == null)
				return false;
			int bitsPerPixel = channels * bitDepth;
			int bpp = Math.Max(1, bitsPerPixel / 8);
			int stride = (width * bitsPerPixel + 7) / 8;

			MemoryStream inflated = new MemoryStream();
			idat.Position = 0;
			using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
				z.CopyTo(inflated);
			byte[] raw = inflated.ToArray();
			if (raw.Length < height * (stride + 1))
				return false;

			byte[] prev = new byte[stride];
			byte[] cur = new byte[stride];
			pixels = new Color32[width * height];
			for (int row = 0; row < height; row++)
			{
				int filter = raw[row * (stride + 1)];
				Array.Copy(raw, row * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0;
					int b = prev[i];
					int c = i >= bpp ? prev[i - bpp] : 0;
					int add;
					switch (filter)
					{
						case 0: add = 0; break;
						case 1: add = a; break;
						case 2: add = b; break;
						case 3: add = (a + b) >> 1; break;
						case 4: add = Paeth(a, b, c); break;
						default: return false;
					}
					cur[i] = (byte)(cur[i] + add);
				}
				int y = height - 1 - row;
				for (int x = 0; x < width; x++)
					pixels[y * width + x] = ReadPixel(cur, x, bitDepth, colorType, channels, palette, trns);
				byte[] t = prev;
				prev = cur;
				cur = t;
			}
			return true;
		}

		// One sample scaled to 8 bits.
		static int Sample(byte[] row, int index, int bitDepth)
		{
			switch (bitDepth)
			{
				case 8: return row[index];
				case 16: return row[index * 2];
				default:
					int bitPos = index * bitDepth;
					int v = (row[bitPos >> 3] >> (8 - bitDepth - (bitPos & 7))) & ((1 << bitDepth) - 1);
					return v * 255 / ((1 << bitDepth) - 1);
			}
		}

		static int RawSample(byte[] row, int index, int bitDepth)
		{
			if (bitDepth == 16)
				return (row[index * 2] << 8) | row[index * 2 + 1];
			if (bitDepth == 8)
				return row[index];
			int bitPos = index * bitDepth;
			return (row[bitPos >> 3] >> (8 - bitDepth - (bitPos & 7))) & ((1 << bitDepth) - 1);
		}

		static Color32 ReadPixel(byte[] row, int x, int bitDepth, int colorType, int channels, byte[] palette, byte[] trns)
		{
			int i = x * channels;
			switch (colorType)
			{
				case 0:
				{
					int g = Sample(row, i, bitDepth);
					byte alpha = 255;
					if (trns != null && trns.Length >= 2 && RawSample(row, i, bitDepth) == ((trns[0] << 8) | trns[1]))
						alpha = 0;
					return new Color32((byte)g, (byte)g, (byte)g, alpha);
				}
				case 2:
				{
					byte alpha = 255;
					if (trns != null && trns.Length >= 6
						&& RawSample(row, i, bitDepth) == ((trns[0] << 8) | trns[1])
						&& RawSample(row, i + 1, bitDepth) == ((trns[2] << 8) | trns[3])
						&& RawSample(row, i + 2, bitDepth) == ((trns[4] << 8) | trns[5]))
						alpha = 0;
					return new Color32((byte)Sample(row, i, bitDepth), (byte)Sample(row, i + 1, bitDepth), (byte)Sample(row, i + 2, bitDepth), alpha);
				}
				case 3:
				{
					int idx = RawSample(row, i, bitDepth);
					if (idx * 3 + 2 >= palette.Length)
						return new Color32(0, 0, 0, 255);
					byte alpha = trns != null && idx < trns.Length ? trns[idx] : (byte)255;
					return new Color32(palette[idx * 3], palette[idx * 3 + 1], palette[idx * 3 + 2], alpha);
				}
				case 4:
				{
					int g = Sample(row, i, bitDepth);
					return new Color32((byte)g, (byte)g, (byte)g, (byte)Sample(row, i + 1, bitDepth));
				}
				default:
					return new Color32((byte)Sample(row, i, bitDepth), (byte)Sample(row, i + 1, bitDepth), (byte)Sample(row, i + 2, bitDepth), (byte)Sample(row, i + 3, bitDepth));
			}
		}
	}
}
