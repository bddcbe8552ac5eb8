// Stand-in for EZ GUI's ShakeRotation: swings an object's local Euler angles back and forth around
// where they were, by up to the magnitude, the swing dying away over the duration, and leaves them
// where they started. Stepped by EZAnimator over the host's frames (see EZAnimation).
using UnityEngine;

public class ShakeRotation : EZAnimation
{
	private Vector3 magnitude;
	private float oscillations;
	private Vector3 start;

	// oscillations: number of full swings over the duration.
	public static ShakeRotation Do(GameObject sub, Vector3 mag, float oscillations, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		if (sub == null)
		{
			return null;
		}
		ShakeRotation anim = new ShakeRotation();
		anim.Setup(sub, null, dur, delay, startDel, del);
		anim.magnitude = mag;
		anim.oscillations = oscillations;
		EZAnimator.Add(anim);
		return anim;
	}

	protected override void Begin()
	{
		start = target.transform.localEulerAngles;
	}

	protected override void Apply(float time)
	{
		float f = duration > 0f ? time / duration : 1f;
		float swing = Mathf.Sin(f * oscillations * 2f * Mathf.PI) * (1f - f);
		target.transform.localEulerAngles = start + magnitude * swing;
	}

	protected override void Finish()
	{
		target.transform.localEulerAngles = start;
	}
}
