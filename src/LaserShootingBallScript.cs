/*
 * Runs a disco ball that shoots lasers. It dims the background, loops a disco sound and spawns a
 * laser prefab after 1 s, then every 1 to 10 s. ToggleLights switches between this state and a
 * lit, laser-free state with the ball raised 4 units. A 1 s cooldown ignores any toggle in
 * between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserShootingBallScript : MonoBehaviour {

	public tk2dBaseSprite background;
	private bool cooldown;
	public GameObject discoLights;
	public GameObject laserPrefab;
	private AudioSource discoSound;

	private static Color fadedColor = new Color(0.5f, 0.5f, 0.5f);
	[Range(0, 1)]
	public float discoSoundVolume = 0.35f;

	/// <summary>
	/// Tracks whether the disco state is on; it starts true to match what Start sets up.
	/// </summary>
	private bool enabled = true;

	
	// Use this for initialization
	void Start () {
		Utils.FadeTo (background.gameObject, 0.3f, 0.5f);
		StartCoroutine ("ShootLaserSoon", 1f);
		discoSound = AudioController.instance.PlaySound (SoundEnum.soundStage16Disco, null, 1f);
		discoSound.loop = true;
		discoSound.volume = discoSoundVolume;
	}

	void OnDestroy() {
		Destroy();
	}

	private void Destroy() {
		if (discoSound != null) {
			Destroy (discoSound);
		}
	}

	void Update() {
		// Reapplied every frame so that changes to discoSoundVolume take effect while the sound
		// plays.
		discoSound.volume = discoSoundVolume;
	}
	
	IEnumerator ShootLaserSoon(float timeToWait) {
		yield return new WaitForSeconds(timeToWait);
		Instantiate(laserPrefab, transform.position, Quaternion.identity);
		// Started by name so that ToggleLights can end the chain with StopCoroutine.
		StartCoroutine("ShootLaserSoon", UnityEngine.Random.Range(1f, 10f));
	}
	
	void ToggleLights(tk2dUIItem item) {
		if (cooldown) {
			return;
		}
		if (enabled) {
			Utils.FadeTo (background.gameObject, 1f, 0.5f);
			discoLights.SetActive(false);
			StopCoroutine("ShootLaserSoon");
			enabled = false;
			Utils.MoveBy(gameObject, Vector3.up * 4f, 0.4f);
			StartCoroutine("CooldownLightToggle");
		
		} else {
			Utils.FadeTo (background.gameObject, 0.3f, 0.5f);
			discoLights.SetActive(true);
			StartCoroutine("ShootLaserSoon", UnityEngine.Random.Range(1f, 10f));
			enabled = true;
			Utils.MoveBy(gameObject, Vector3.down * 4f, 0.4f);
			StartCoroutine("CooldownLightToggle");
		}
	}
	
	IEnumerator CooldownLightToggle() {
		cooldown = true;
		yield return new WaitForSeconds(1f);
		cooldown = false;
	}

}
