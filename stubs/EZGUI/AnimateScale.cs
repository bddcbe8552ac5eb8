// Stand-in for EZ GUI's AnimateScale: animates the local scale of an object from a start to an end value over
// a duration (see EZAnimation), stepped by EZAnimator over the host's frames.
using UnityEngine;

public class AnimateScale : EZAnimation
{
	private ANIM_MODE mode;
	private Vector3 start;
	private Vector3 end;
	private Vector3 amount;

	// To: from the current scale to the given one. By: the current scale multiplied by the given factors.
	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(sub, mode, Vector3.zero, dest, interp, dur, delay, startDel, del);
	}

	// FromTo: from begin to dest (begin is ignored by the other modes).
	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		if (sub == null)
		{
			return null;
		}
		AnimateScale anim = new AnimateScale();
		anim.Setup(sub, interp, dur, delay, startDel, del);
		anim.mode = mode;
		anim.start = begin;
		anim.amount = dest;
		EZAnimator.Add(anim);
		return anim;
	}

	protected override void Begin()
	{
		Vector3 current = target.transform.localScale;
		if (mode == ANIM_MODE.FromTo)
		{
			end = amount;
			target.transform.localScale = start;
		}
		else
		{
			start = current;
			end = mode == ANIM_MODE.By ? Vector3.Scale(current, amount) : amount;
		}
	}

	protected override void Apply(float time)
	{
		target.transform.localScale = Ease(time, start, end);
	}

	protected override void Finish()
	{
		target.transform.localScale = end;
	}
}
