/*
 * Builds a house block by block, lets touches knock it down, then rebuilds it after a delay. Start
 * hides every block, disables the touch collider and starts WaitBuildHouse, which waits 5–10 s and
 * then runs BuildHouse. BuildHouse reveals the blocks one at a time, then enables touches and
 * resets HP. Each touch that begins deals 10 damage and shakes three to five random blocks. Once
 * HP reaches zero, DestroyHouse explodes the blocks, drops coins, disables touches and schedules
 * the next build.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage19House : StageFeatureScript 
{
	public List<tk2dSprite> houseBlocks;
	public TouchableObject houseTouchArea;

	private bool houseBuilt;
	/// <summary>
	/// Reset to 150 on every build, so a fresh house falls on the 15th touch (150 - 15 × 10 = 0).
	/// </summary>
	private int houseHP = 150;
	/// <summary>
	/// Kept so UnlockHelper can cancel a pending delayed build; a build already started by
	/// WaitBuildHouse runs as its own coroutine and is not stopped.
	/// </summary>
	private Coroutine waitBuildHouseRoutine;

	public ParticleSystem dustPS;
	public ParticleSystem roofSparksPS;
	public ParticleSystem houseSparksPS;

	void Start()
	{
		foreach (tk2dSprite block in houseBlocks)
		{
			block.gameObject.SetActive(false);
		}

		houseTouchArea.touchEventDelegate += HouseTouched;
		houseTouchArea.gameObject.GetComponent<BoxCollider>().enabled = false;

		waitBuildHouseRoutine = StartCoroutine(WaitBuildHouse());
	}

	void OnDestroy()
	{
		houseTouchArea.touchEventDelegate -= HouseTouched;
	}

	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		StartCoroutine(UnlockHelper());
	}

	// unlocked by restore, one frame wait so it can rebuild
	private IEnumerator UnlockHelper()
	{
		yield return null;
		yield return null;
		// Cancelling the pending wait leaves the BuildHouse started below as the only build in
		// progress.
		if(waitBuildHouseRoutine != null)
			StopCoroutine(waitBuildHouseRoutine);
		StartCoroutine(BuildHouse());
	}
	
	private IEnumerator WaitBuildHouse()
	{
		yield return new WaitForSeconds(Random.Range(5.0f, 10.0f));
		StartCoroutine(BuildHouse());
	}

	private IEnumerator BuildHouse()
	{
		yield return null;
		for (int i = 0; i < houseBlocks.Count; i++)
		{
			houseBlocks[i].gameObject.SetActive(true);
			// Alpha must be reset because ExplodeSprite fades it to 0 and restores only position
			// and rotation.
			Color spriteColor = houseBlocks[i].color;
			spriteColor.a = 1.0f;
			houseBlocks[i].color = spriteColor;

			// The wait also follows the last block, so touches unlock 1–3 s after the house looks
			// complete.
			yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
		}

		houseTouchArea.gameObject.GetComponent<BoxCollider>().enabled = true;

		houseBuilt = true;
		houseHP = 150;
	}

	private void HouseTouched(int touchIndex, TouchType touchType, Vector3 position)
	{
		// Only the start of a touch counts, so holding or dragging does not deal repeated damage.
		if (houseBuilt && touchType == TouchType.Began)
		{
			DamageHouse(10);
		}
	}

	private void DamageHouse(int damage)
	{
		houseHP -= damage;

		AudioController.instance.PlaySound((Random.value < 0.5f) ? SoundEnum.StrumBanjo : SoundEnum.Flap3, transform.position);
		// Three shakes always run and two more each have a 50% chance, so 3 to 5 in all; the same
		// block can be picked twice and shaken by overlapping coroutines.
		StartCoroutine(ShakeSprite(houseBlocks[Random.Range(0, houseBlocks.Count)].gameObject));
		StartCoroutine(ShakeSprite(houseBlocks[Random.Range(0, houseBlocks.Count)].gameObject));
		StartCoroutine(ShakeSprite(houseBlocks[Random.Range(0, houseBlocks.Count)].gameObject));

		if (Random.value < 0.5f)
			StartCoroutine(ShakeSprite(houseBlocks[Random.Range(0, houseBlocks.Count)].gameObject));
		if (Random.value < 0.5f)
			StartCoroutine(ShakeSprite(houseBlocks[Random.Range(0, houseBlocks.Count)].gameObject));

		if (houseHP <= 0)
		{
			DestroyHouse();
		}
	}

	private IEnumerator ShakeSprite(GameObject sprite)
	{
		float shakeTime = 0.1f;
		float shakeTimer = 0.0f;
		float maxShake = 30.0f;

		while (shakeTimer < shakeTime)
		{
			shakeTimer += Time.deltaTime;
			// The sine envelope peaks halfway: at 0.05 s, sin(π·0.5) = 1, allowing up to ±30°, and
			// it falls back toward 0 by 0.1 s.
			sprite.transform.localRotation = Quaternion.Euler(Mathf.Sin(Mathf.PI * (shakeTimer / shakeTime)) * Random.Range(-maxShake, maxShake) * Vector3.forward);

			yield return null;
		}

		sprite.transform.localRotation = Quaternion.identity;
	}

	private void DestroyHouse()
	{
		dustPS.Emit(15);
		roofSparksPS.Emit(25);
		houseSparksPS.Emit(25);

		for (int i = houseBlocks.Count - 1; i >= 0; i--)
		{
			// All explosions start in the same frame; the lift scales with (i+1)/Count, so with 5
			// blocks block 0 rises 1.2 units and block 4 rises the full 6.
			StartCoroutine(ExplodeSprite(houseBlocks[i], (float)(i + 1) / (float)houseBlocks.Count));
		}

		Singleton<StageController>.instance.DropCoins(10, new Vector2(transform.position.x, transform.position.y + 0.5f));
		AudioController.instance.PlaySound(SoundEnum.CannonFire, transform.position);

		houseTouchArea.gameObject.GetComponent<BoxCollider>().enabled = false;
		houseBuilt = false;

		waitBuildHouseRoutine = StartCoroutine(WaitBuildHouse());
	}

	/// <summary>
	/// Over 0.35 s this fades, lifts and tilts the block, then hides it at its starting pose so
	/// BuildHouse can show it again.
	/// </summary>
	private IEnumerator ExplodeSprite(tk2dSprite sprite, float explodiness)
	{
		float shakeTime = 0.35f;
		float shakeTimer = 0.0f;
		float endRotation = Random.Range(-30.0f, 30.0f);
		float maxHeight = 6.0f;
		Vector3 startPos = sprite.transform.localPosition;

		while (shakeTimer < shakeTime)
		{
			shakeTimer += Time.deltaTime;
			float percent = shakeTimer / shakeTime;

			Color spriteColor = sprite.color;
			spriteColor.a = 1.0f - percent;
			sprite.color = spriteColor;

			sprite.transform.localPosition = startPos + (explodiness * percent * maxHeight * Vector3.up);
			sprite.transform.localRotation = Quaternion.Euler(percent * endRotation * Vector3.forward);

			yield return null;
		}

		sprite.gameObject.SetActive(false);
		sprite.transform.localRotation = Quaternion.identity;
		sprite.transform.localPosition = startPos;
	}
}
