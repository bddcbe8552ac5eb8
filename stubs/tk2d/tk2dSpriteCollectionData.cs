// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a component holding a list of sprite definitions (by name; the id is the index) and the collection's materials.
// A collection whose definitions were never given (its art is missing) is a blank placeholder: every name asked of it becomes a blank definition, id 0 being a blank one with an empty name.
// A collection given its definitions answers only those names; an unknown name gives the caller's default id.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions;
	/// <summary>The collection's materials; missing art gives one blank material.</summary>
	public Material[] materials = new Material[] { new Material() };

	private bool isPlaceholder;
	private List<tk2dSpriteDefinition> placeholderDefinitions;
	private tk2dSpriteDefinition[] placeholderArray;

	private tk2dSpriteDefinition NewBlank(string name)
	{
		tk2dSpriteDefinition d = new tk2dSpriteDefinition(name);
		d.material = materials != null && materials.Length > 0 ? materials[0] : null;
		return d;
	}

	private static tk2dSpriteCollectionData sharedPlaceholder;

	/// <summary>The collection that sprites given none use: a blank placeholder kept on one hidden object.</summary>
	internal static tk2dSpriteCollectionData SharedPlaceholder
	{
		get
		{
			if (sharedPlaceholder == null)
			{
				GameObject go = new GameObject("tk2d placeholder sprite collection");
				Object.DontDestroyOnLoad(go);
				sharedPlaceholder = go.AddComponent<tk2dSpriteCollectionData>();
			}
			return sharedPlaceholder;
		}
	}

	private void EnsureDefinitions()
	{
		// Definitions given after the collection started as a placeholder replace it.
		if (isPlaceholder && spriteDefinitions != placeholderArray)
			isPlaceholder = false;
		if (!isPlaceholder && (spriteDefinitions == null || spriteDefinitions.Length == 0))
		{
			isPlaceholder = true;
			placeholderDefinitions = new List<tk2dSpriteDefinition>();
			placeholderDefinitions.Add(NewBlank(""));
			placeholderArray = placeholderDefinitions.ToArray();
			spriteDefinitions = placeholderArray;
		}
	}

	public int GetSpriteIdByName(string name)
	{
		return GetSpriteIdByName(name, 0);
	}

	public int GetSpriteIdByName(string name, int defaultValue)
	{
		EnsureDefinitions();
		if (name == null)
			return defaultValue;
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
				return i;
		}
		if (isPlaceholder && name.Length > 0)
		{
			placeholderDefinitions.Add(NewBlank(name));
			placeholderArray = placeholderDefinitions.ToArray();
			spriteDefinitions = placeholderArray;
			return spriteDefinitions.Length - 1;
		}
		return defaultValue;
	}

	internal int Count
	{
		get { EnsureDefinitions(); return spriteDefinitions.Length; }
	}

	internal tk2dSpriteDefinition GetDefinition(int id)
	{
		EnsureDefinitions();
		if (id < 0 || id >= spriteDefinitions.Length)
			return null;
		return spriteDefinitions[id];
	}
}
