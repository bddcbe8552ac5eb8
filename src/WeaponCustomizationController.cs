/*
 * Marks a customization unlocked by changing the shared WeaponCustomizationInfo held by
 * WeaponCustomizationModel, which that model's GetSaveDict then records. An unknown id throws from
 * the model's lookup.
 */
using UnityEngine;

public class WeaponCustomizationController : Singleton<WeaponCustomizationController> 
{
	public void UnlockCustomization( WeaponCustomizationID iCustomization )
	{
		WeaponCustomizationInfo info = WeaponCustomizationModel.instance.GetCustomizationInfo(iCustomization);
		info.SetToUnlocked();
	}
	
	public void SetWeaponCustomizationTo( WeaponID iWeapon, WeaponCustomizationID iCustomization )
	{
		
	}
	
	public string GetLocailizedName(WeaponCustomizationCategory iCategory, WeaponCustomizationID iCustomization)
	{
		return string.Empty;
	}
}
