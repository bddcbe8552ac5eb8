// Stand-in for EZ GUI's SpriteText: a text label. Nothing is drawn; colour and wrap width are kept.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public float maxWidth;
	public bool maxWidthInPixels;

	private Color color = Color.white;

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}
}
