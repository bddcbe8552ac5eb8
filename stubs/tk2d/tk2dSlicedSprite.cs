// Stand-in for 2D Toolkit's tk2dSlicedSprite: a sprite drawn nine-sliced to the given dimensions (kept, nothing drawn).
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	private Vector2 _dimensions;

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}
}
