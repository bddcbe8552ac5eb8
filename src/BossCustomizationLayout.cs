/*
 * Immutable record of one atlas sprite's name, position, size and rotation flag, built by
 * BossCustomizationModel from the layout JSON.
 */
using UnityEngine;

public class BossCustomizationLayout
{
	#region Public Methods
	public BossCustomizationLayout(string iName, Vector2 iPoint, Vector2 iSize, bool iRotated)
	{
		name = iName;
		point = iPoint;
		size = iSize;
		rotated = iRotated;
	}
	
	public string name 
	{ 
		get;
		private set;
	}
	
	public Vector2 point 
	{ 
		get;
		private set;
	}
	
	public Vector2 size 
	{ 
		get;
		private set;
	}

	public bool rotated 
	{ 
		get;
		private set;
	}
	#endregion
}
