using UnityEngine;

/// <summary>
/// Wiimote nunchuck weapon script.
/// </summary>
public class WiimoteNunchuckWeaponScript : MonoBehaviour {
	
	/// <summary>
	/// The wiimote weapon.
	/// </summary>
	public WiimoteWeaponScript wiimoteWeapon;

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	void OnCollisionEnter(Collision collision) {
		// Nunchuck hits are forwarded so that the attached wiimote's cooldowns and damage also
		// apply to the nunchuck.
		wiimoteWeapon.NunchuckCollisionEnter(collision);
	}

} // WiimoteNunchuckWeaponScript
