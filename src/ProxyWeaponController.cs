/*
 * Keeps one weapon manager per weapon ID and tracks which one is current. Each manager is created
 * from a Resources prefab the first time its weapon is selected and reused after that. Selecting a
 * different weapon deselects the previous one first. Touches go to whichever manager was current
 * when each touch began. Upgrades and customizations reach only managers already created, and
 * destroying this component destroys every cached manager object.
 */
using UnityEngine;
using System.Collections.Generic;
        
public class ProxyWeaponController : MonoBehaviour
{
    public WeaponManager currentWeaponManager { get; private set; }
    /// <summary>
    /// Cache of created managers by weapon ID; entries stay after deselection, so selecting the
    /// weapon again reuses the same instance instead of instantiating a new one.
    /// </summary>
    private Dictionary<WeaponID, WeaponManager> activeWeaponManagers = new Dictionary<WeaponID, WeaponManager>();

    /// <summary>
    /// Maps a touch index to the manager that was current at that touch's Began event; an entry is
    /// overwritten by the next Began for the same index and is never removed.
    /// </summary>
    private Dictionary<int, WeaponManager> activeTouches = new Dictionary<int, WeaponManager>();

    public void SelectWeapon(WeaponID weaponID, WeaponLevel weaponLevel)
    {
        if (currentWeaponManager != null)
        {
            // Weapon is already being used
            if (currentWeaponManager.weaponID == weaponID)
            {
                // Picking the current weapon again only calls ReselectWeapon, with no deselect,
                // and the weaponLevel argument is ignored.
                currentWeaponManager.ReselectWeapon();
                return;
            }
        }

        // Every other path deselects the old weapon first, so passing WeaponID.None simply leaves
        // no weapon selected.
        DeselectCurrentWeapon();

        if (weaponID == WeaponID.None)
        {
            return;
        }

        if (activeWeaponManagers.ContainsKey(weaponID) && activeWeaponManagers[weaponID] != null)
        {
            // A cached manager keeps its existing level here; level changes for it go through
            // UpgradeWeapon.
            currentWeaponManager = activeWeaponManagers[weaponID];
            currentWeaponManager.ReselectWeapon();
        }
        else
        {
            var prefab = GetWeaponManagerPrefab(weaponID);
            if (prefab == null)
            {

                Debug.LogError("<" + weaponID + "> weapon manager prefab not found");
                return;
            }

            GameObject weaponManagerGameObject = (GameObject)Instantiate(prefab);

            currentWeaponManager = weaponManagerGameObject.GetComponent<WeaponManager>();
            // If the prefab has no WeaponManager component, an error is logged and
            // currentWeaponManager stays null, so no weapon is selected.
            if (currentWeaponManager != null)
            {
                // Cached before the level is set and the weapon selected, so later calls for this
                // ID find it.
                activeWeaponManagers[weaponID] = currentWeaponManager;
                currentWeaponManager.SetWeaponLevel(weaponLevel);
                currentWeaponManager.SelectWeapon();

                // An FPS-style manager is hidden straight after being selected.
                if (currentWeaponManager is FPSWeaponManager)
                {
                    ((FPSWeaponManager)currentWeaponManager).HideWeapon();
                }
            }
            else
            {
                Debug.LogError("<" + weaponID + "> weapon manager script not found");
                return;
            }
        }
    }

    public void DeselectCurrentWeapon()
    {
        if (currentWeaponManager != null)
        {
            currentWeaponManager.DeselectWeapon();
            currentWeaponManager = null;
        }
    }

    public void UpgradeWeapon(WeaponID weaponID)
    {
        // Only managers already created are affected; for a weapon not yet selected nothing
        // happens, and its level comes from the weaponLevel passed to the next SelectWeapon.
        if (activeWeaponManagers.ContainsKey(weaponID) && activeWeaponManagers[weaponID] != null)
        {
            activeWeaponManagers[weaponID].SetWeaponLevel(WeaponLevel.Upgraded);
        }
    }

    public void SetCustomization(WeaponID weaponID, WeaponCustomizationID customizationID)
    {
        if (activeWeaponManagers.ContainsKey(weaponID) && activeWeaponManagers[weaponID] != null)
        {
            activeWeaponManagers[weaponID].ApplyCustomization(customizationID);
        }
    }

    public static GameObject GetWeaponManagerPrefab(WeaponID weaponID)
    {
        // The enum member's name forms the path, so a member named X loads
        // Prefabs/Weapons/XWeaponManagerPrefab; a missing resource gives null.
        string weaponName = System.Enum.GetName(typeof(WeaponID), weaponID);
        string weaponPrefabPath = "Prefabs/Weapons/" + weaponName + "WeaponManagerPrefab";
        GameObject weaponManagerPrefab = Resources.Load(weaponPrefabPath) as GameObject;

        return weaponManagerPrefab;
    }

    public void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
    {
        if (touchType == TouchType.Began)
        {
            // The binding is fixed at Began, so switching weapons mid-touch does not redirect the
            // rest of that touch; if no weapon is current, null is bound and the touch is ignored.
            activeTouches[touchIndex] = currentWeaponManager;
        }

        WeaponManager weaponManager = activeTouches.ContainsKey(touchIndex) ? activeTouches[touchIndex] : null;
        if (weaponManager != null)
        {
            // A touch is forwarded only when it hit no object or the manager asks for every touch,
            // and its depth is flattened to zero first.
            if (weaponManager.forceTouchAction || touchedObject == null)
            {
                position.z = 0;
                weaponManager.TouchAction(touchedObject, touchIndex, touchType, position);
            }
        }
    }

    void OnDestroy()
    {
        foreach (var weaponManager in activeWeaponManagers.Values)
        {
            if (weaponManager != null)
            {
                // Each cached manager was instantiated by this component, so its whole GameObject
                // is destroyed along with it.
                Destroy(weaponManager.gameObject);
            }
        }
    }
}
