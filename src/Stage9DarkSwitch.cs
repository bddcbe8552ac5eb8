/*
 * Runs a lights-out scene on a cycle. After a random wait of 18 to 35 seconds, DoLightsSequence
 * flickers a darkness overlay, starts the clown moving, flashes the window glow with thunder,
 * fades back, stops the clown and schedules the next wait. Unlocking the feature runs the sequence
 * at once and cancels only the pending wait. That wait is found through the handle kept in
 * waitToLightsRoutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class Stage9DarkSwitch : StageFeatureScript
{
	private void Start()
	{
		this.waitToLightsRoutine = base.StartCoroutine(this.WaitToLights());
	}

	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		base.StartCoroutine(this.UnlockHelper());
	}

	/// <summary>
	/// Waits two frames, then stops only the pending wait before starting a sequence.
	/// </summary>
	private IEnumerator UnlockHelper()
	{
		yield return null;
		yield return null;
		if (this.waitToLightsRoutine != null)
		{
			base.StopCoroutine(this.waitToLightsRoutine);
		}
		base.StartCoroutine(this.DoLightsSequence());
		yield break;
	}

	private IEnumerator WaitToLights()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(18f, 35f));
		base.StartCoroutine(this.DoLightsSequence());
		yield break;
	}

	private IEnumerator DoLightsSequence()
	{
		// Flickers twice between full and empty darkness, 0.1 seconds apart, before the room
		// settles dark and the clown starts moving.
		this.darknessSprite.gameObject.SetActive(true);
		this.darknessSprite.color = this.full;
		AudioController.instance.PlaySound(SoundEnum.LightFlicker1, null, 1f);
		yield return new WaitForSeconds(0.1f);
		this.darknessSprite.color = this.empty;
		yield return new WaitForSeconds(0.1f);
		this.darknessSprite.color = this.full;
		AudioController.instance.PlaySound(SoundEnum.LightFlicker2, null, 1f);
		yield return new WaitForSeconds(0.1f);
		this.darknessSprite.color = this.empty;
		yield return new WaitForSeconds(0.1f);
		this.darknessSprite.color = this.full;
		this.theClown.MakeClownMove();
		// The clown moves in the dark for 0.9 to 1.3 seconds before the lightning.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.9f, 1.3f));
		AudioController.instance.PlaySound(SoundEnum.Thunder, null, 1f);
		this.windowGlow.gameObject.SetActive(true);
		this.windowGlow.color = this.full;
		this.darknessSprite.color = this.middle;
		yield return new WaitForSeconds(0.1f);
		this.windowGlow.color = this.empty;
		this.darknessSprite.color = this.full;
		yield return new WaitForSeconds(0.1f);
		this.windowGlow.color = this.full;
		this.darknessSprite.color = this.middle;
		yield return new WaitForSeconds(0.1f);
		this.windowGlow.color = this.empty;
		this.darknessSprite.color = this.full;
		yield return new WaitForSeconds(0.1f);
		this.windowGlow.color = this.full;
		this.darknessSprite.color = this.middle;
		yield return new WaitForSeconds(0.1f);
		// Over 1.5 seconds, the darkness alpha rises from the middle level (0.5) back to full
		// (0.85), while the glow alpha falls from 0.85 to 0. Both are then set exactly to their
		// end colours.
		Vector4 darkDiff = this.full - this.middle;
		Vector4 glowDiff = this.empty - this.full;
		float fadeTime = 1.5f;
		float fadeTimer = 0f;
		while (fadeTimer < fadeTime)
		{
			fadeTimer += Time.deltaTime;
			float percent = fadeTimer / fadeTime;
			this.darknessSprite.color = this.middle + (Color)(percent * darkDiff);
			this.windowGlow.color = this.full + (Color)(percent * glowDiff);
			yield return null;
		}
		this.darknessSprite.color = this.full;
		this.windowGlow.color = this.empty;
		yield return new WaitForSeconds(1f);
		AudioController.instance.PlaySound((UnityEngine.Random.value >= 0.5f) ? SoundEnum.LightUp3 : SoundEnum.LightUp2, null, 1f);
		AudioController.instance.PlaySound(SoundEnum.FadingHum, null, 1f);
		this.theClown.StopClownMove();
		// This fade starts from middle rather than from the full darkness just set, and the final
		// empty colour is assigned after the loop.
		darkDiff = this.empty - this.full;
		fadeTime = 1.5f;
		fadeTimer = 0f;
		while (fadeTimer < fadeTime)
		{
			fadeTimer += Time.deltaTime;
			float percent2 = fadeTimer / fadeTime;
			this.darknessSprite.color = this.middle + (Color)(percent2 * darkDiff);
			yield return null;
		}
		this.darknessSprite.color = this.empty;
		this.darknessSprite.gameObject.SetActive(false);
		this.windowGlow.gameObject.SetActive(false);
		yield return null;
		// Storing the new handle keeps the unlock path able to cancel the next wait.
		this.waitToLightsRoutine = base.StartCoroutine(this.WaitToLights());
		yield break;
	}

	public tk2dSprite darknessSprite;

	public tk2dSprite windowGlow;

	public Stage9Clown theClown;

	/// <summary>
	/// Alpha levels shared by both sprites: full is 0.85, middle is 0.5, and empty is fully
	/// transparent black.
	/// </summary>
	private Color full = new Color(1f, 1f, 1f, 0.85f);

	private Color middle = new Color(1f, 1f, 1f, 0.5f);

	private Color empty = Vector4.zero;

	private Coroutine waitToLightsRoutine;
}
