/*
 * Moves the feather weapon with the player's finger and parks it off screen between touches. Awake
 * places it far to the left. Start initializes the attached weapon at the manager's level. Began
 * and Moved touches place it just in front of the touch point, and Ended sends it back off screen.
 */
using UnityEngine;

//------------------------------------------------------------------------
public class FeatherWeaponManagerScript : WeaponManager
{
	public tk2dSprite weaponSprite;
	
	private float tickleTimer;
	public float tickleSpeed = 1f;
	
	/// <summary>
	/// x of -1000 keeps the feather out of view and away from the boss.
	/// </summary>
	private static Vector3 OFFSCREEN = new Vector3(-1000, 0, -1);
	//--------------------------------------------------------------------------
	protected virtual void Awake()
	{
		base.Awake();
		transform.position = OFFSCREEN;
	}
	
	//--------------------------------------------------------------------------
	private void Start()
	{
		WeaponScript featherWeaponScript = (WeaponScript)gameObject.GetComponent<WeaponScript>();
		featherWeaponScript.InitWeapon(weaponLevel);
	}
	
	//--------------------------------------------------------------------------
	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		if (touchType == TouchType.Began || touchType == TouchType.Moved)
		{
			// Subtracting Vector3.forward lowers z by one, putting the feather one unit closer to
			// the camera than the touch point.
			transform.position  = position  - Vector3.forward;
		}
		else if (touchType == TouchType.Ended)
		{
			transform.position = OFFSCREEN;
		}
	}
}
