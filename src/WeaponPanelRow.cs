/*
 * Fills one scroll-list row with up to three weapon tiles spaced along x, then has the row's
 * UIListItemContainer rescan its children.
 */
using UnityEngine;

public class WeaponPanelRow : MonoBehaviour {

	public void Initialize(WeaponID[] weapons)
	{
		GameObject weaponPanelItemPrefab = Resources.Load<GameObject>("Prefabs/HUD/WeaponPanelItemPrefab");
		for (int weaponIndex = 0; weaponIndex <= 2; weaponIndex++)
		{
			if (weaponIndex >= weapons.Length)
			{
				break;
			}
			// When this ServerVarsModel flag is set, the five listed weapons get no tile. The
			// other tiles keep their slot positions, so a gap is left.
			if (ServerVarsModel.inReview && ( 
			        weapons[weaponIndex] == WeaponID.PoopOnStick || 
			        weapons[weaponIndex] == WeaponID.FPSHamsterGun ||
			        weapons[weaponIndex] == WeaponID.DiarrheaGun ||
			        weapons[weaponIndex] == WeaponID.NailGun ||
			        weapons[weaponIndex] == WeaponID.Needle)) {
				continue;
			}
		
			GameObject weaponItem = (GameObject)GameObject.Instantiate(weaponPanelItemPrefab);
			weaponItem.transform.SetParent(transform);
			// Slots 0, 1 and 2 are placed at x -2.25, 0 and 2.25.
			weaponItem.transform.localPosition = new Vector3(2.25f * (weaponIndex - 1), 0, 0);
			weaponItem.GetComponent<WeaponPanelItem>().Initialize(weapons[weaponIndex]);
		}
		// Runs after all tiles are parented under this row.
		GetComponent<UIListItemContainer>().ScanChildren();
	}
}
