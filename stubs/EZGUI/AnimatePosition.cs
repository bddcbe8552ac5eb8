// Stand-in for EZ GUI's AnimatePosition: animates the local position of an object from a start to an end value over
// a duration (see AnimateVector3), stepped by EZAnimator over the host's frames.
using UnityEngine;

public class AnimatePosition : AnimateVector3
{
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Start<AnimatePosition>(sub, mode, begin, dest, interp, dur, delay, startDel, del);
	}

	protected override Vector3 Value
	{
		get { return target.transform.localPosition; }
		set { target.transform.localPosition = value; }
	}

	protected override Vector3 By(Vector3 current, Vector3 amount)
	{
		return current + amount;
	}
}
