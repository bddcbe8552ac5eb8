/*
 * Label for a weapon without customizations: its localized name followed by the localized
 * not-editable text.
 */
using UnityEngine;

public class WeaponCustomizationPrefabNone : WeaponCustomizationWeaponPrefab
{
	public tk2dTextMesh text;

	public void Initialize(WeaponID weaponID)
	{
		text.text = LocalizationModel.instance.GetLocalizedString(weaponID.ToString()) 
			+ " " + LocalizationModel.instance.GetLocalizedString("WEAPON_NOT_EDITABLE");
	}
}
