/*
 * Loops a 7.3 s cycle. After 3 s, steam and a looping steam sound start. 0.3 s later the head
 * swings 40 degrees over 4 s, switching direction each time so it rocks back and forth. When the
 * swing ends, the steam and its sound stop and the audio component is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RobotHeadScript : MonoBehaviour {
	public ParticleSystem steamLeft;
	public ParticleSystem steamRight;
	
	private bool lastRotatedLeft = true;
	
	// Use this for initialization
	void Start () {
		steamLeft.Stop(true);
		steamRight.Stop(true);
		StartCoroutine ("RotateRobotHead");
		

	}
	

	IEnumerator RotateRobotHead() {
		yield return new WaitForSeconds(3f);
		steamLeft.Play(true);
		steamRight.Play(true);
		var steamAudio = AudioController.instance.PlaySound (SoundEnum.SteamLoop, gameObject, 0.3f);
		steamAudio.loop = true;
		yield return new WaitForSeconds(0.3f);
		Utils.RotateBy (gameObject, Vector3.forward * 40 * (lastRotatedLeft ? 1 : -1), 4f, 0f, EZAnimation.EASING_TYPE.BounceInOut, null, null);
		lastRotatedLeft = !lastRotatedLeft;
		yield return new WaitForSeconds(0.1f);
		AudioController.instance.PlaySound (SoundEnum.RobotMove, gameObject, 0.5f);
		yield return new WaitForSeconds(3.9f);
		
		steamLeft.Stop(true);
		steamRight.Stop(true);
		steamAudio.Stop ();
		Destroy (steamAudio);
		StartCoroutine ("RotateRobotHead");
	}
}
