/*
 * Animates a background LWF sprite. The dots variant loops its active icons. The main variant
 * idles, and every 10 to 19 seconds plays its active animation once before queuing the idle loop
 * again.
 */
using System.Collections;
using UnityEngine;

public class Stage2GrooveLinesLWF : LWFSprite
{
	public bool isDots;

	void Start()
	{
		if (isDots == true) {
			PlayAnimation (Stage2GrooveLinesAnimations.IconsActive, LWFAnimationClipType.Loop, 0);
		} else {
			PlayAnimation (Stage2GrooveLinesAnimations.MainIdle, LWFAnimationClipType.Loop, 0);

			StartCoroutine (DoBackground ());
		}
	}

	IEnumerator DoBackground() {
		yield return new WaitForSeconds (Random.Range (10f, 19f));

		PlayAnimation (Stage2GrooveLinesAnimations.MainActive, LWFAnimationClipType.PlayOnce, 0);
		QueueAnimation (Stage2GrooveLinesAnimations.MainIdle, LWFAnimationClipType.Loop, 0);

		StartCoroutine (DoBackground ());
	}
}
