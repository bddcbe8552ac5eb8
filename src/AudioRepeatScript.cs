/*
 * Replays one clip through AudioController at a fixed interval while a loop is active, either at
 * this object's position or on the controller's object. StartLoop zeroes the timer so the first
 * play comes on the next Update. StopLoop halts repeats without cutting sounds already playing.
 */
using UnityEngine;

public class AudioRepeatScript : MonoBehaviour {
	//to be set by unity editor
	public AudioClip repeatSound;
	public float repeateGap = 0.4f;
	public float volume = 1.0f;
	
	public bool playSoundOnStart = false;
	public bool getGapFromAudioClip = false;
	public bool playAtTransform = false;
	
	private bool isPlaying = false;
	private float timer = 0;
	
	void Start () {
		if (getGapFromAudioClip) {
			// Makes the gap equal to the clip length, so plays run back-to-back; repeatSound must
			// be set.
			repeateGap = repeatSound.length;
		}
		
		if (playSoundOnStart) {
			StartLoop();
		}
	}
	
	void Update () {
		if (isPlaying) {
			timer -= Time.deltaTime;
			// With a 0.4 gap, plays come on the first frame, then about every 0.4 s; each play is
			// a new source, so clips longer than the gap overlap.
			if (timer <= 0) {
				if (playAtTransform) {
					AudioController.instance.PlaySound(repeatSound, transform.position, volume);
				} else {
					AudioController.instance.PlaySound(repeatSound, null, volume);
				}
				timer = repeateGap;
			}
		}
	}
	
	public void StartLoop() {
		isPlaying = true;
		timer = 0;
	}
	
	public void StopLoop() {
		isPlaying = false;
	}
	
	public bool IsPlaying() {
		return isPlaying;
	}
}
