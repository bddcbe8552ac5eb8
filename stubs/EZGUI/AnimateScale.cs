// Stand-in for EZ GUI's AnimateScale: animates the local scale of an object from a start to an end value over
// a duration (see AnimateVector3), stepped by EZAnimator over the host's frames.
using UnityEngine;

public class AnimateScale : AnimateVector3
{
	// To: from the current scale to the given one. By: the current scale multiplied by the given factors.
	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(sub, mode, Vector3.zero, dest, interp, dur, delay, startDel, del);
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Start<AnimateScale>(sub, mode, begin, dest, interp, dur, delay, startDel, del);
	}

	protected override Vector3 Value
	{
		get { return target.transform.localScale; }
		set { target.transform.localScale = value; }
	}

	protected override Vector3 By(Vector3 current, Vector3 amount)
	{
		return Vector3.Scale(current, amount);
	}
}
