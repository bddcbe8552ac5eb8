/*
 * Drives a three-scene intro played by three LWF sprites (boss, back and front layers) with timed
 * sound. Each sprite's completion handler bumps its own counter, then checks the combined count. A
 * total of 3 means every layer finished scene 1, so scene 2 starts. A total of 6 means scene 2 is
 * done, so the narrator is told and the boss yelling fades out. A total of 9 ends the intro by
 * destroying this object. Scene 3 itself is started from outside through StartScene3.
 */
using UnityEngine;
using System.Collections;

public class IntroLWFHelper : MonoBehaviour {

	public float bossYellingDelay = 0.5f;
	public float lightningDelay = 1.5f;
	public float waitSlapTime = 1.0f;
	public float betweenSlapTime = 0.3f;
	public int numSlaps = 5;

	public GameObject scene1Background;

	public IntroLWFSprite bossLWF;
	public IntroLWFSprite backLWF;
	public IntroLWFSprite frontLWF;

	public AudioClip robotBossYelling;
	public AudioClip bossYelling;
	public AudioClip robotArms;
	public AudioClip lightning;
	public AudioClip[] slapSound;

	private int bossAnimsPlayed;
	private int backAnimsPlayed;
	private int frontAnimsPlayed;
	private AudioSource bossYellingAudioSource;

	void Start () {
		if(GameModel.IsIPad()) {
			scene1Background.transform.localPosition = new Vector3(0f, 3.2f, 2f);
		}

		// Handlers are attached in Start, so completions are counted only after Start has run. The
		// thresholds of 3, 6 and 9 assume each sprite reports exactly once per scene.
		bossLWF.animationCompleteDelegate += BossAnimationCompleteHandler;
		backLWF.animationCompleteDelegate += BackAnimationCompleteHandler;
		frontLWF.animationCompleteDelegate += FrontAnimationCompleteHandler;
	}

	public void StartAnimations () {
		bossLWF.PlayAnimation (IntroAnimations.Scene01);
		backLWF.PlayAnimation (IntroAnimations.Scene01);
		frontLWF.PlayAnimation (IntroAnimations.Scene01);

		bossLWF.SetBossSheet(Singleton<BossModel>.instance.GetBossInfo (BossID.JoeOffice));

		StartCoroutine(Scene1AudioHelper ());
	}

	private IEnumerator Scene1AudioHelper () {
		yield return null;
		AudioSource robo = AudioController.instance.PlaySound (robotBossYelling);
		robo.loop = true;
		AudioController.instance.PlaySound (robotArms);
		// The looping robot yell runs for bossYellingDelay seconds. The looping boss yell then
		// replaces it and keeps playing until RampDownBossYelling fades it.
		yield return new WaitForSeconds (bossYellingDelay);
		robo.Stop();
		bossYellingAudioSource = AudioController.instance.PlaySound (bossYelling);
		bossYellingAudioSource.loop = true;
		yield return new WaitForSeconds (lightningDelay);
		AudioController.instance.PlaySound (lightning);
	}

	private IEnumerator Scene2AudioHelper () {
		yield return null;
		// With the defaults, the first slap plays 1 second in and five slaps play 0.3 seconds
		// apart.
		yield return new WaitForSeconds (waitSlapTime);
		for (int i = 0; i < numSlaps; i++) {
			AudioController.instance.PlaySound (slapSound);
			yield return new WaitForSeconds (betweenSlapTime);
		}
	}

	private IEnumerator Scene3AudioHelper () {
		yield return null;
	}

	private void BossAnimationCompleteHandler (string animationEnum) {
		bossAnimsPlayed++;
		CheckAndPlayScene2 ();
		CheckAndPlayScene3 ();
		CheckAndDestroy ();
	}

	private void BackAnimationCompleteHandler (string animationEnum) {
		backAnimsPlayed++;
		CheckAndPlayScene2 ();
		CheckAndPlayScene3 ();
		CheckAndDestroy ();
	}

	private void FrontAnimationCompleteHandler (string animationEnum) {
		frontAnimsPlayed++;
		CheckAndPlayScene2 ();
		CheckAndPlayScene3 ();
		CheckAndDestroy ();
	}

	private void CheckAndPlayScene2 () {
		// Testing for equality rather than a range makes this run once, at the moment the third
		// completion arrives.
		if (bossAnimsPlayed + backAnimsPlayed + frontAnimsPlayed == 3) {
			Destroy (scene1Background);
			if (GameModel.IsIPad()) {
				transform.position = new Vector3(0f, -4.9f, -10f);
			}

			bossLWF.PlayAnimation (IntroAnimations.Scene02);
			backLWF.PlayAnimation (IntroAnimations.Scene02);
			frontLWF.PlayAnimation (IntroAnimations.Scene02);

			StartCoroutine(Scene2AudioHelper());
		}
	}

	private void CheckAndPlayScene3 () {
		if (bossAnimsPlayed + backAnimsPlayed + frontAnimsPlayed == 6) {
			Singleton<HUD>.instance.narrator.IntroTutorialAnimationCallback2 (this);
			StartCoroutine(RampDownBossYelling ());
		}
	}

	private IEnumerator RampDownBossYelling () {
		float time = 0.5f;
		float timer = time;
		while (timer > 0) {
			// Volume falls linearly from 1 to 0 over half a second. For example, 0.2 seconds in
			// the timer is 0.3 and the volume is 0.6.
			bossYellingAudioSource.volume = timer / time;
			timer -= Time.deltaTime;
			yield return null;
		}
		// This removes the AudioSource component itself, which ends the yell.
		Destroy (bossYellingAudioSource);
	}

	public void StartScene3 () {
		bossLWF.PlayAnimation (IntroAnimations.Scene03);
		backLWF.PlayAnimation (IntroAnimations.Scene03);
		frontLWF.PlayAnimation (IntroAnimations.Scene03);

		StartCoroutine(Scene3AudioHelper ());
	}

	private void CheckAndDestroy () {
		if (bossAnimsPlayed + backAnimsPlayed + frontAnimsPlayed >= 9) {
			Destroy (gameObject);
		}
	}
}
