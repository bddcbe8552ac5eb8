// Stand-in for 2D Toolkit's tk2dSpriteDefinition: one named sprite of a collection (its texture coordinates and material). No art is kept: a definition is a name with blank UVs.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name = "";
	public Vector2[] uvs = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
	public Material material;

	public tk2dSpriteDefinition()
	{
	}

	public tk2dSpriteDefinition(string name)
	{
		this.name = name;
	}
}
