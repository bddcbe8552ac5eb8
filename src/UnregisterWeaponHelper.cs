using UnityEngine;

/// <summary>
/// A helper script to unregister the weapon from a controller on on destroy.
/// </summary>
public class UnregisterWeaponHelper : MonoBehaviour
{
    /// <summary>
    /// Initialize the script.
    /// </summary>
    protected void Awake()
    {
        RecycleObject recycler = this.GetComponent<RecycleObject>();
        if( recycler != null )
        {
            // Recycled objects are reused rather than destroyed, so OnDestroy alone would miss
            // them; both paths unregister.
            recycler.callback += this.RecycleHandler;
        }
    }

    /// <summary>
    /// This is called when the GameObject is recycled.
    /// </summary>
    protected void RecycleHandler(RecycleObject recycleObj)
    {
        Singleton<WeaponController>.instance.UnregisterWeapon( this.gameObject );
    }

    /// <summary>
    /// Destroy the object.
    /// </summary>
    protected void OnDestroy()
    {
        // An object that is recycled and later destroyed unregisters twice.
        Singleton<WeaponController>.instance.UnregisterWeapon( this.gameObject );
    }
}
