// Stand-in for 2D Toolkit's tk2dBaseSprite: the common sprite component. Keeps its collection, sprite id, colour, scale and flip; nothing is drawn.
// A sprite given no collection uses the shared blank placeholder collection (missing art), so the names it is set to are still kept and read back.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	private tk2dSpriteCollectionData collection;
	private int _spriteId;
	private Color _color = Color.white;
	private Vector3 _scale = Vector3.one;
	private bool flipX;

	public tk2dSpriteCollectionData Collection
	{
		get { return collection != null ? collection : tk2dSpriteCollectionData.SharedPlaceholder; }
		set { collection = value; }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set
		{
			// The id stays within the collection's definitions.
			int count = Collection.Count;
			_spriteId = Mathf.Clamp(value, 0, count > 0 ? count - 1 : 0);
		}
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return Collection.GetDefinition(_spriteId); }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public bool FlipX
	{
		get { return flipX; }
		set { flipX = value; }
	}

	public int GetSpriteIdByName(string name)
	{
		return Collection.GetSpriteIdByName(name);
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	/// <summary>Selects the named sprite; an unknown name is reported and leaves the sprite as it was.</summary>
	public bool SetSprite(string spriteName)
	{
		int id = Collection.GetSpriteIdByName(spriteName, -1);
		if (id == -1)
		{
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		SetSprite(id);
		return true;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		SetSprite(newSpriteId);
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		collection = newCollection;
		return SetSprite(spriteName);
	}

	/// <summary>Local bounds of the drawn sprite: the blank art has no size, so this is an empty box at the sprite's centre.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, Vector3.zero);
	}
}
