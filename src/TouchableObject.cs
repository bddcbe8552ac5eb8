/*
 * Passes touches on this object to an optional delegate; subclasses may override TouchAction to
 * handle them differently.
 */
using UnityEngine;

public class TouchableObject : MonoBehaviour
{
	public TouchEventDelegate touchEventDelegate;
	public bool forceWeaponAction;
	
	// Virtual functions
	
	public virtual void TouchAction( int touchIndex, TouchType touchType, Vector3 position )
	{
		if( touchEventDelegate != null )
		{
			touchEventDelegate( touchIndex, touchType, position );
		}
	}
}
