// Stand-in for the community script TextureScale (Bilinear): resizes a Texture2D in place, computing the new
// pixel array by bilinear filtering of the old one (GetPixels, Resize, SetPixels, Apply).
using UnityEngine;

public class TextureScale
{
	/// <summary>A new size below 1 is taken as 1.</summary>
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		newWidth = Mathf.Max(1, newWidth);
		newHeight = Mathf.Max(1, newHeight);
		int width = tex.width;
		int height = tex.height;
		Color[] source = tex.GetPixels();
		var result = new Color[newWidth * newHeight];
		if (width > 0 && height > 0 && source.Length >= width * height)
		{
			float ratioX = (float)width / newWidth;
			float ratioY = (float)height / newHeight;
			for (int y = 0; y < newHeight; y++)
			{
				float sy = Mathf.Clamp((y + 0.5f) * ratioY - 0.5f, 0f, height - 1);
				int y0 = (int)sy;
				int y1 = Mathf.Min(y0 + 1, height - 1);
				float fy = sy - y0;
				for (int x = 0; x < newWidth; x++)
				{
					float sx = Mathf.Clamp((x + 0.5f) * ratioX - 0.5f, 0f, width - 1);
					int x0 = (int)sx;
					int x1 = Mathf.Min(x0 + 1, width - 1);
					float fx = sx - x0;
					Color top = Mix(source[y0 * width + x0], source[y0 * width + x1], fx);
					Color bottom = Mix(source[y1 * width + x0], source[y1 * width + x1], fx);
					result[y * newWidth + x] = Mix(top, bottom, fy);
				}
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(result);
		tex.Apply();
	}

	static Color Mix(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
