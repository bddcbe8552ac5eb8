/*
 * Holds a weapon's catalog data (category, costs, assembly time, parts and flags), set through the
 * constructor and read through private-setter properties. Level and current customization are not
 * stored here; each read fetches them from the WeaponModel singleton by weaponID. The display name
 * comes from LocalizationModel under weaponID plus "_WEAPON". After construction only assembleTime
 * can change, through SetAssembleTimeFromNarrator.
 */
using UnityEngine;

public class WeaponInfo
{
	public WeaponID weaponID { get; private set; }
	public WeaponCategory weaponCategory { get; private set; }
	public int unlockCost { get; private set; }
	public int upgradeCost { get; private set; }
	public float assembleTime { get; private set; }
	public bool isRatedR { get; private set; }
	public WeaponPart[] weaponParts { get; private set; }
	public bool isCustomizable { get; private set; }

	/// <summary>
	/// Assembly is needed when the first part entry has a nonzero count; weaponParts must hold at
	/// least one element or the index throws.
	/// </summary>
	public bool RequireAssembly {
		get {
				return !(weaponParts [0].weaponPartCount == 0);
		}
	}

	public WeaponLevel WeaponLevel {
		get {
			return Singleton<WeaponModel>.instance.GetWeaponLevel (weaponID);
		}
	}

	public WeaponCustomizationID customization {
		get {
			return Singleton<WeaponModel>.instance.GetCustomization (weaponID);
		}
	}

	public WeaponInfo (
		WeaponID weaponID, 
		WeaponCategory weaponCategory, 
		int unlockCost, 
		int UpgradeCost, 
		float assembleTime, 
		bool isRatedR, 
		bool isCustomizable,
		WeaponPart[] weaponParts
	)
	{
		this.weaponID = weaponID;
		this.weaponCategory = weaponCategory;
		this.unlockCost = unlockCost;
		// The parameter here is UpgradeCost, capitalised, not unlockCost.
		this.upgradeCost = UpgradeCost;
		this.assembleTime = assembleTime;
		this.isRatedR = isRatedR;
		this.weaponParts = weaponParts;
		this.isCustomizable = isCustomizable;
	}

	public string GetWeaponName ()
	{
		return Singleton<LocalizationModel>.instance.GetLocalizedString (weaponID + "_WEAPON");
	}

	/// <summary>
	/// The narrator serves only as a gate: when it is null, an error is logged and assembleTime
	/// stays unchanged.
	/// </summary>
	public void SetAssembleTimeFromNarrator(float time, Narrator narrator) {
		if(narrator == null) {
			Debug.LogError("You shouldn't be calling this method");
			return;
		}
		assembleTime = time;
	}
}
