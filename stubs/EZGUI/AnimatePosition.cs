// Stand-in for EZ GUI's AnimatePosition: animates the local position of an object from a start to an end value over
// a duration (see EZAnimation), stepped by EZAnimator over the host's frames.
using UnityEngine;

public class AnimatePosition : EZAnimation
{
	private ANIM_MODE mode;
	private Vector3 start;
	private Vector3 end;
	private Vector3 amount;

	// FromTo: from begin to dest (begin is ignored by the other modes).
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		if (sub == null)
		{
			return null;
		}
		AnimatePosition anim = new AnimatePosition();
		anim.Setup(sub, interp, dur, delay, startDel, del);
		anim.mode = mode;
		anim.start = begin;
		anim.amount = dest;
		EZAnimator.Add(anim);
		return anim;
	}

	protected override void Begin()
	{
		Vector3 current = target.transform.localPosition;
		if (mode == ANIM_MODE.FromTo)
		{
			end = amount;
			target.transform.localPosition = start;
		}
		else
		{
			start = current;
			end = mode == ANIM_MODE.By ? current + amount : amount;
		}
	}

	protected override void Apply(float time)
	{
		target.transform.localPosition = Ease(time, start, end);
	}

	protected override void Finish()
	{
		target.transform.localPosition = end;
	}
}
