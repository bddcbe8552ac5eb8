/*
 * Adds a second shell cover that animates with the base one. During reload, it stops two spinners
 * and flips two toggle sprites in five steps spread over the level's reload time, then restarts
 * the spinners.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SteampunkGunWeaponManager : GunWeaponManager {
	public GameObject shellCover2;
	public Transform shellCoverBeginTransform2;
	public Transform shellCoverEndTransform2;
	
	protected Vector3 shellCoverBeginPos2;
	protected Vector3 shellCoverEndPos2;
	
	public AutoSpinScript spinner1;
	public AutoSpinScript spinner2;
	
	public tk2dSprite toggle1;
	public tk2dSprite toggle2;

	public override void SelectWeapon() {
		base.SelectWeapon();

		// Positions are cached on select. A missing transform gives zero.
		shellCoverBeginPos2 = shellCoverBeginTransform2 == null ? Vector3.zero : shellCoverBeginTransform2.localPosition;
		shellCoverEndPos2 = shellCoverEndTransform2 == null ? Vector3.zero : shellCoverEndTransform2.localPosition;
	}
	
	protected override void AnimateShellCover() {
		base.AnimateShellCover();
		
		// The cover opens over the first 10% of shellCoverTime and closes over the remaining 90%.
		// With 1 s, it opens in 0.1 s and closes over 0.9 s, then rests at the start position.
		if (Time.time <= shellCoverStart + shellCoverTime*0.1f) {
			shellCover2.transform.localPosition = Vector3.Lerp(
				shellCoverBeginPos2,
				shellCoverEndPos2,
				(Time.time - shellCoverStart)/(shellCoverTime*0.1f));
		}
		else if (Time.time <= shellCoverStart + shellCoverTime) {
			shellCover2.transform.localPosition = Vector3.Lerp(
				shellCoverEndPos2,
				shellCoverBeginPos2,
				(Time.time - (shellCoverStart + shellCoverTime*0.1f))/(shellCoverTime*0.9f));
		}
		else if (Time.time > shellCoverStart + shellCoverTime) {
			shellCover2.transform.localPosition = shellCoverBeginPos2;
		}
	}
	
	public override void ReloadWeapon() {
		spinner1.enabled = false;
		spinner2.enabled = false;
		
		// Started before the base reload, and timed by this level's reloadTime.
		StartCoroutine(FlipTogglesDuringReload(reloadTime[weaponLevel]));
		
		base.ReloadWeapon();
	}
	
	private IEnumerator FlipTogglesDuringReload(float time) {
		Vector3 flippedScale = new Vector3(-1, 1 ,1);
		Vector3 normalScale = new Vector3(1, 1 ,1);
		
		toggle1.scale = flippedScale;
		toggle2.scale = normalScale;
		
		// Five waits of time/5 each; a 2 s reload flips every 0.4 s. The toggles end with toggle1
		// normal and toggle2 mirrored.
		yield return new WaitForSeconds(time/5);
		toggle1.scale = normalScale;
		
		yield return new WaitForSeconds(time/5);
		toggle2.scale = flippedScale;
		
		yield return new WaitForSeconds(time/5);
		toggle2.scale = normalScale;
		
		yield return new WaitForSeconds(time/5);
		toggle1.scale = flippedScale;
		
		yield return new WaitForSeconds(time/5);
		toggle1.scale = normalScale;
		toggle2.scale = flippedScale;

		spinner1.enabled = true;
		spinner2.enabled = true;
	}
}
