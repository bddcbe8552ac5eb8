/*
 * Applies one customization to every listed sprite. WeaponCustomizationID.None deactivates their
 * GameObjects; any other id activates them and passes the id on. Null list entries are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponCustomizationWeaponPrefab : MonoBehaviour
{
	public List<WeaponCustomizationSprite> customizationSprites;
	
	public virtual void SetCustomization(WeaponCustomizationID customization)
	{
		if (customization == WeaponCustomizationID.None)
		{
			foreach(WeaponCustomizationSprite sprite in customizationSprites)
			{
				if (sprite != null)
				{
					sprite.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			foreach(WeaponCustomizationSprite sprite in customizationSprites)
			{
				if (sprite != null)
				{
					sprite.gameObject.SetActive(true);
					sprite.SetCustomization(customization);
				}
			}
		}
	}
}
