// Part of the stand-in for EZ GUI's Animate* classes: the shared body of AnimatePosition, AnimateRotation and
// AnimateScale, which animate one Vector3 of an object's transform from a start to an end value over a duration
// (see EZAnimation), stepped by EZAnimator over the host's frames.
using UnityEngine;

public abstract class AnimateVector3 : EZAnimation
{
	private ANIM_MODE mode;
	private Vector3 start;
	private Vector3 end;
	private Vector3 amount;

	protected abstract Vector3 Value { get; set; }

	// The end value of the By mode, from the current value and the given amount.
	protected abstract Vector3 By(Vector3 current, Vector3 amount);

	// FromTo: from begin to dest (begin is ignored by the other modes).
	protected static T Start<T>(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) where T : AnimateVector3, new()
	{
		if (sub == null)
		{
			return null;
		}
		T anim = new T();
		anim.Setup(sub, interp, dur, delay, startDel, del);
		anim.mode = mode;
		anim.start = begin;
		anim.amount = dest;
		EZAnimator.Add(anim);
		return anim;
	}

	protected override void Begin()
	{
		Vector3 current = Value;
		if (mode == ANIM_MODE.FromTo)
		{
			end = amount;
			Value = start;
		}
		else
		{
			start = current;
			end = mode == ANIM_MODE.By ? By(current, amount) : amount;
		}
	}

	protected override void Apply(float time)
	{
		Value = Ease(time, start, end);
	}

	protected override void Finish()
	{
		Value = end;
	}
}
