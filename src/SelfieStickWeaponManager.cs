/*
 * Turns the weapon into a selfie-stick smack: a manual fire plays a short windup-and-swing
 * coroutine that lands the real hit through the auto-fire path. A smack sometimes takes a selfie,
 * which switches one selfie camera on for a single frame and shows the matching image for 2
 * seconds at a random spot. Cameras and images are cycled by one shared index, so the two arrays
 * must have the same length.
 */
using System;
using System.Collections;
using UnityEngine;

public class SelfieStickWeaponManager : FPSWeaponManager
{
	private Vector3 startSmackPos = new Vector3(2f, -5f, 0f);

	private bool isSmacking;

	public tk2dSprite weaponSprite;

	public Camera[] selfieCams;

	public ParticleSystem smackPS1;

	public ParticleSystem smackPS2;

	public AudioClip cameraSound;

	public GameObject[] selfieImages;

	private int imageIndex;

	private Texture2D yeah;

	private bool isCancelable = true;

	protected override void Awake()
	{
		if (this.selfieCams.Length != this.selfieImages.Length)
		{
			Debug.LogError("Selfie Camera and Images length don't match up");
		}
		foreach (Camera camera in this.selfieCams)
		{
			camera.gameObject.SetActive(false);
		}
		foreach (GameObject gameObject in this.selfieImages)
		{
			// Images are unparented so they do not move with the weapon, which is why OnDestroy
			// destroys them explicitly.
			gameObject.transform.parent = null;
			gameObject.SetActive(false);
		}
		base.Awake();
	}

	protected override void OnDestroy()
	{
		foreach (GameObject gameObject in this.selfieImages)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		base.OnDestroy();
	}

	protected override void LateUpdate()
	{
		if (!this.isSmacking)
		{
			base.LateUpdate();
		}
	}

	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 touchPosition)
	{
		base.TouchAction(touchedObject, touchIndex, touchType, touchPosition);
		if (touchType == TouchType.Began)
		{
			Utils.ScaleTo(this.weaponSprite.gameObject, Vector3.one * 1.2f, 0.1f);
		}
	}

	protected override void FireWeapon(Vector3 targetPosition, bool isAutoFire)
	{
		// Only a manual fire starts a smack, and only when idle and off cooldown; a manual fire
		// during a smack is dropped.
		if (!this.isSmacking && this.isCancelable && this.coolDownTimer <= 0f && !isAutoFire)
		{
			this.isSmacking = true;
			this.isCancelable = false;
			base.StopCoroutine("AttackAtPosition");
			base.StartCoroutine("AttackAtPosition", targetPosition);
		}
		else if (isAutoFire)
		{
			// An auto-fire, including the one the smack coroutine sends, reaches the base as a
			// normal fire.
			base.FireWeapon(targetPosition, false);
		}
	}

	private IEnumerator AttackAtPosition(Vector3 position)
	{
		Utils.MoveTo(base.gameObject, this.startSmackPos, 0.1f);
		Utils.RotateTo(base.gameObject, Vector3.forward * 80f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		Utils.MoveTo(base.gameObject, position + Vector3.down * 2.5f, 0.05f);
		Utils.RotateTo(base.gameObject, Vector3.zero, 0.05f);
		Utils.ScaleTo(this.weaponSprite.gameObject, Vector3.one * 0.9f, 0.05f);
		yield return new WaitForSeconds(0.05f);
		// Fires at the muzzle through the auto-fire branch of FireWeapon, so the hit lands where
		// the stick ended up.
		this.FireWeapon(this.muzzle.transform.position, true);
		this.smackPS1.Emit(5);
		// The selfie chance is 40% at level 0 or below and 20% above.
		if (UnityEngine.Random.value < ((this.weaponLevel <= 0) ? 0.4f : 0.2f))
		{
			AudioController.instance.PlaySound(this.cameraSound, null, 1f);
			this.smackPS2.Emit(5);
			base.StartCoroutine(this.TakePicture());
		}
		Utils.ScaleTo(this.weaponSprite.gameObject, Vector3.one, 0.1f);
		// isSmacking stays true for another 0.2 seconds, so the next smack can start no sooner
		// than 0.35 seconds after this one began.
		this.isCancelable = true;
		yield return new WaitForSeconds(0.2f);
		this.isSmacking = false;
		yield break;
	}

	private IEnumerator TakePicture()
	{
		// Waits three frames, then keeps the camera active for exactly one frame.
		yield return null;
		yield return null;
		yield return null;
		this.selfieCams[this.imageIndex].gameObject.SetActive(true);
		yield return null;
		this.selfieCams[this.imageIndex].gameObject.SetActive(false);
		base.StartCoroutine(this.ShowSelfieImage(this.imageIndex));
		this.imageIndex++;
		if (this.imageIndex >= this.selfieImages.Length)
		{
			this.imageIndex = 0;
		}
		yield break;
	}

	private IEnumerator ShowSelfieImage(int index)
	{
		base.StopCoroutine(this.ShowSelfieImage(index));
		// Each image gets its own slice of the circle. With 4 images, index 1 draws an angle from
		// 90 to 180 degrees. An angle of 135 degrees turns the 3-unit up vector into about (-2.12,
		// -2.12), and the x push below moves that to about (-6.12, -2.12).
		float angle = 360f / (float)this.selfieImages.Length;
		Vector3 randomPos = Quaternion.Euler(UnityEngine.Random.Range((float)index * angle, (float)(index + 1) * angle) * Vector3.forward) * (3f * Vector3.up);
		if (randomPos.x > 0f)
		{
			randomPos.x += 4f;
		}
		else
		{
			randomPos.x -= 4f;
		}
		this.selfieImages[index].transform.position = new Vector3(randomPos.x, randomPos.y, this.selfieImages[index].transform.position.z);
		this.selfieImages[index].transform.rotation = Quaternion.Euler(UnityEngine.Random.Range(-25f, 25f) * Vector3.forward);
		this.selfieImages[index].SetActive(true);
		yield return new WaitForSeconds(2f);
		this.selfieImages[index].SetActive(false);
		yield break;
	}
}
