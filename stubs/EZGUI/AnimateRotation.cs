// Stand-in for EZ GUI's AnimateRotation: animates the local Euler angles of an object from a start to an end value
// over a duration (see AnimateVector3), stepped by EZAnimator over the host's frames.
using UnityEngine;

public class AnimateRotation : AnimateVector3
{
	// To: from the current value to the given one. By: from the current value by the given amount.
	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(sub, mode, Vector3.zero, dest, interp, dur, delay, startDel, del);
	}

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Start<AnimateRotation>(sub, mode, begin, dest, interp, dur, delay, startDel, del);
	}

	protected override Vector3 Value
	{
		get { return target.transform.localEulerAngles; }
		set { target.transform.localEulerAngles = value; }
	}

	protected override Vector3 By(Vector3 current, Vector3 amount)
	{
		return current + amount;
	}
}
