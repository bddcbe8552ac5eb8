using UnityEngine;

/// <summary>
/// Handler a TouchableObject calls with the touch index, touch type and position.
/// </summary>
public delegate void TouchEventDelegate( int touch_index, TouchType touch_type, Vector3 position );

public class TouchableObject : MonoBehaviour
{
	public TouchEventDelegate touchEventDelegate;
	public bool forceWeaponAction;
	
	// Virtual functions
	
	public virtual void TouchAction( int touchIndex, TouchType touchType, Vector3 position )
	{
		// With no delegate assigned, a touch does nothing; subclasses may override this.
		if( touchEventDelegate != null )
		{
			touchEventDelegate( touchIndex, touchType, position );
		}
	}
}
