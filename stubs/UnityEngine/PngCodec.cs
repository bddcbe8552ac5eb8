// Stand-in helper for Texture2D's image support (the engine's image codec): PNG encoding handed on to the NuGet
// package StbImageWriteSharp, decoding of PNG (and the other formats stb_image reads) to StbImageSharp, turning
// rows so that row 0 is the bottom, as Texture2D keeps them.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	internal static class PngCodec
	{
		public static byte[] Encode(int width, int height, Color32[] pixels)
		{
			byte[] rgba = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					rgba[i] = c.r;
					rgba[i + 1] = c.g;
					rgba[i + 2] = c.b;
					rgba[i + 3] = c.a;
				}
			}
			using (MemoryStream output = new MemoryStream())
			{
				new ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, output);
				return output.ToArray();
			}
		}

		public static bool TryDecode(byte[] data, out int width, out int height, out Color32[] pixels)
		{
			width = height = 0;
			pixels = null;
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			width = image.Width;
			height = image.Height;
			pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			}
			return true;
		}
	}
}
