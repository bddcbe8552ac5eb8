using UnityEngine;

[System.Serializable]
public struct WeaponPart {
	public WeaponPartID weaponPartID;
	public int weaponPartCount;

	public WeaponPart (WeaponPartID weaponPartID, int weaponPartCount)
	{
		this.weaponPartID = weaponPartID;
		this.weaponPartCount = weaponPartCount;
	}

	/// <summary>
	/// Determines whether this instance is none.
	/// </summary>
	/// <returns><c>true</c> if this instance is none; otherwise, <c>false</c>.</returns>
	public bool IsNone() {
		return weaponPartID == WeaponPartID.None && weaponPartCount == 0;
	}
}
