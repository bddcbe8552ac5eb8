/*
 * While no stutter is running, a touch tilts the object 9 degrees, sets the global Time.timeScale
 * to stutterScale and switches the animation to Off. CancelStutter, invoked stutterDuration later,
 * undoes all three. Because Invoke counts scaled time, stutterScale 0.5 with a duration of 2 lasts
 * about 4 real seconds. OnDestroy restores normal time in case the object goes away mid-stutter.
 */
using UnityEngine;

/**
 * Touching this object makes the game's time stutter for a while.
 * The stutter's time scale and duration are customizable.
 */
public class Stage22FeatureRAMStutter : TouchableObject {

	bool hasInput;
	bool isJitterLeft = true;
	bool isJitter = false;
	public float stutterDuration;
	public float stutterScale;
	public LWFSprite lwf;

    void Start()
    {
        lwf.PlayAnimation("On", LWFAnimationClipType.Loop, 0);
    }

    void Update()
    {

	}

	public override void TouchAction(int touchIndex, TouchType touchType, Vector3 position) {
		if (!isJitter) {
			transform.Rotate (-Vector3.forward * 9f);
			Time.timeScale = stutterScale;
			isJitter = true;
			Invoke ("CancelStutter", stutterDuration);
            lwf.PlayAnimation("Off", LWFAnimationClipType.Loop, 0);
        }

		// The base touch handling runs on every touch, even while a stutter is active.
		base.TouchAction (touchIndex, touchType, position);
	}

	void CancelStutter() {
		Time.timeScale = 1f;
		isJitter = false;
		transform.Rotate (Vector3.forward * 9f);
        lwf.PlayAnimation("On", LWFAnimationClipType.Loop, 0);
    }

	void OnDestroy() {
		Time.timeScale = 1f;
	}
}
