/*
 * A revolver whose hammer and swing-out cylinder are animated by toggling objects. Each shot flips
 * the hammer down for half the auto-fire cooldown, or leaves it down when empty. Reload plays a
 * timed sequence that swings the cylinder out, ejects spent shells, reinserts rounds one by one
 * and swings it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagnumWeaponManager : FPSGunWeaponManager
{
	public GameObject hammerOn;

	public GameObject hammerOff;

	public GameObject barrelInImage;

	public GameObject barrelGO;

	public Transform barrelIn;

	public Transform barrelOut;

	public GameObject ejectBulletShellPrefab;

	public List<GameObject> bulletShells;

	public AudioClip[] shellEjectSound;

	public AudioClip barrelMoveSound;

	public AudioClip[] shellInSound;

	public override void SelectWeapon()
	{
		base.SelectWeapon();
		hammerOn.SetActive(true);
		hammerOff.SetActive(false);
		barrelInImage.SetActive(true);
		barrelGO.SetActive(false);
	}

	protected override void FireWeaponAnimation()
	{
		base.FireWeaponAnimation();
		if (ammoLeft > 0)
		{
			StartCoroutine(DoHammerAnimation(coolDownAutoFire[weaponLevel]));
		}
		else
		{
			hammerOn.SetActive(false);
			hammerOff.SetActive(true);
		}
	}

	private IEnumerator DoHammerAnimation(float time)
	{
		hammerOn.SetActive(false);
		hammerOff.SetActive(true);
		yield return new WaitForSeconds(time / 2f);
		hammerOn.SetActive(true);
		hammerOff.SetActive(false);
	}

	public override void ReloadWeapon()
	{
		// Replaces the base reload: only the timer, a reload sound halfway through and the
		// animation are started here.
		ammoReloadTimer = reloadTime[weaponLevel];
		base.Invoke("PlayReloadSound", reloadTime[weaponLevel] / 2f);
		StartCoroutine(DoReloadAnimation(reloadTime[weaponLevel]));
	}

	private IEnumerator DoReloadAnimation(float reloadTime)
	{
		barrelInImage.SetActive(false);
		barrelGO.SetActive(true);
		// The animation ends 0.1 s early and splits the rest into sevenths: one each for the swing
		// out and back, and pauses of a third of a seventh around ejection and between inserted
		// rounds. Example: reloadTime 2.2 gives 2.1, a 0.3 s swing and 0.1 s pauses.
		reloadTime -= 0.1f;
		float time = reloadTime / 7f;
		float timer = 0f;
		Vector3 move = barrelOut.localPosition - barrelIn.localPosition;
		AudioController.instance.PlaySound(barrelMoveSound, base.transform.position, 1f);
		while (timer < time)
		{
			barrelGO.transform.localPosition = barrelIn.localPosition + timer / time * move;
			timer += Time.deltaTime;
			yield return null;
		}
		barrelGO.transform.localPosition = barrelOut.localPosition;
		yield return new WaitForSeconds(reloadTime / 3f / 7f);
		// The eject prefab is assigned only around this loop, where PopBulletShell is called once
		// per chamber with a random force from 5 to 20, and the returned shell is moved onto that
		// chamber before its image is hidden.
		bulletShellPrefab = ejectBulletShellPrefab;
		AudioController.instance.PlaySound(shellEjectSound, base.transform.position);
		for (int i = 0; i < bulletShells.Count; i++)
		{
			bulletShellPopForce = Random.Range(5f, 20f);
			GameObject shell = PopBulletShell();
			shell.transform.position = bulletShells[i].transform.position;
			bulletShells[i].SetActive(false);
		}
		bulletShellPrefab = null;
		yield return new WaitForSeconds(reloadTime / 3f / 7f);
		for (int j = 0; j < bulletShells.Count; j++)
		{
			bulletShells[j].SetActive(true);
			AudioController.instance.PlaySound(shellInSound, base.transform.position);
			yield return new WaitForSeconds(reloadTime / 3f / 7f);
		}
		yield return new WaitForSeconds(reloadTime / 3f / 7f);
		timer = 0f;
		move = barrelIn.localPosition - barrelOut.localPosition;
		AudioController.instance.PlaySound(barrelMoveSound, base.transform.position, 1f);
		while (timer < time)
		{
			barrelGO.transform.localPosition = barrelOut.localPosition + timer / time * move;
			timer += Time.deltaTime;
			yield return null;
		}
		barrelGO.transform.localPosition = barrelIn.localPosition;
		barrelInImage.SetActive(true);
		barrelGO.SetActive(false);
		hammerOn.SetActive(true);
		hammerOff.SetActive(false);
	}
}
