/*
 * Shotgun manager that shows the remaining ammo as three pips and a number. The display is
 * refreshed each time a shell pops and again after the reload animation finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FragCannonWeaponManager : ShotgunWeaponManager
{
	public GameObject pip1;
	public GameObject pip2;
	public GameObject pip3;

	public tk2dTextMesh inidicatorText;

	private void UpdateDisplay() {
		// Thresholds: 9 or more shows three pips, 5 to 8 shows two, 1 to 4 shows one, and 0 or
		// less shows none; ammoLeft 6 shows two.
		if (ammoLeft > 8) {
			// Full
			pip1.SetActive(true);
			pip2.SetActive(true);
			pip3.SetActive(true);
		} else if (ammoLeft > 4) {
			// Two
			pip1.SetActive(true);
			pip2.SetActive(true);
			pip3.SetActive(false);
		} else if (ammoLeft > 0) {
			// One
			pip1.SetActive(true);
			pip2.SetActive(false);
			pip3.SetActive(false);
		} else {
			pip1.SetActive(false);
			pip2.SetActive(false);
			pip3.SetActive(false);
		}

		inidicatorText.text = string.Empty + ammoLeft;
	}

	public override GameObject PopBulletShell() {
		// The display is refreshed before the base PopBulletShell runs.
		UpdateDisplay();
		return base.PopBulletShell();
	}
	
	protected override IEnumerator executeReloadAnimation()
	{
		// Waits for the whole base reload coroutine so the display shows the reloaded ammo.
		yield return StartCoroutine(base.executeReloadAnimation());
		UpdateDisplay();
	}
}
