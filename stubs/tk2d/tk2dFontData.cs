// Stand-in for 2D Toolkit's tk2dFontData: a font's data. No glyphs are kept (missing art); texelSize is the world size of one font texel, used by tk2dTextMesh's size estimate.
using UnityEngine;

public class tk2dFontData : MonoBehaviour
{
	public Vector2 texelSize = new Vector2(0.01f, 0.01f);
}
