// Stand-in for EZ GUI's EZAnimation: base of the timed animations (AnimatePosition, AnimateScale,
// AnimateRotation, ShakeRotation) that EZAnimator steps over the host's frames. An animation waits
// its delay, calls its start delegate, eases from its start to its end value over its duration,
// lands exactly on the end value and calls its completion delegate.
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE
	{
		To,
		By,
		FromTo
	}

	public enum EASING_TYPE
	{
		Linear,
		QuadraticIn,
		QuadraticOut,
		QuarticIn,
		QuarticOut,
		SinusoidalOut,
		BackIn,
		BackOut,
		BounceInOut,
		ElasticOut,
		Spring
	}

	public delegate void CompletionDelegate(EZAnimation anim);

	// Value at time t of a change from start by delta taking duration.
	public delegate float Interpolator(float time, float start, float delta, float duration);

	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		switch (type)
		{
			case EASING_TYPE.QuadraticIn: return QuadraticIn;
			case EASING_TYPE.QuadraticOut: return QuadraticOut;
			case EASING_TYPE.QuarticIn: return QuarticIn;
			case EASING_TYPE.QuarticOut: return QuarticOut;
			case EASING_TYPE.SinusoidalOut: return SinusoidalOut;
			case EASING_TYPE.BackIn: return BackIn;
			case EASING_TYPE.BackOut: return BackOut;
			case EASING_TYPE.BounceInOut: return BounceInOut;
			case EASING_TYPE.ElasticOut: return ElasticOut;
			case EASING_TYPE.Spring: return Spring;
			default: return Linear;
		}
	}

	private static float Linear(float t, float b, float c, float d)
	{
		return c * t / d + b;
	}

	private static float QuadraticIn(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t + b;
	}

	private static float QuadraticOut(float t, float b, float c, float d)
	{
		t /= d;
		return -c * t * (t - 2f) + b;
	}

	private static float QuarticIn(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t * t * t + b;
	}

	private static float QuarticOut(float t, float b, float c, float d)
	{
		t = t / d - 1f;
		return -c * (t * t * t * t - 1f) + b;
	}

	private static float SinusoidalOut(float t, float b, float c, float d)
	{
		return c * Mathf.Sin(t / d * (Mathf.PI / 2f)) + b;
	}

	private const float BackOvershoot = 1.70158f;

	private static float BackIn(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t * ((BackOvershoot + 1f) * t - BackOvershoot) + b;
	}

	private static float BackOut(float t, float b, float c, float d)
	{
		t = t / d - 1f;
		return c * (t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f) + b;
	}

	private static float BounceOut(float t, float b, float c, float d)
	{
		t /= d;
		if (t < 1f / 2.75f)
		{
			return c * (7.5625f * t * t) + b;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return c * (7.5625f * t * t + 0.75f) + b;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return c * (7.5625f * t * t + 0.9375f) + b;
		}
		t -= 2.625f / 2.75f;
		return c * (7.5625f * t * t + 0.984375f) + b;
	}

	private static float BounceInOut(float t, float b, float c, float d)
	{
		if (t < d / 2f)
		{
			return (c - BounceOut(d - t * 2f, 0f, c, d)) * 0.5f + b;
		}
		return BounceOut(t * 2f - d, 0f, c, d) * 0.5f + c * 0.5f + b;
	}

	private static float ElasticOut(float t, float b, float c, float d)
	{
		if (t <= 0f)
		{
			return b;
		}
		t /= d;
		if (t >= 1f)
		{
			return b + c;
		}
		float p = d * 0.3f;
		float s = p / 4f;
		return c * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p) + c + b;
	}

	// Overshoots and settles, like a spring.
	private static float Spring(float t, float b, float c, float d)
	{
		t = Mathf.Clamp01(t / d);
		t = (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		return b + c * t;
	}

	protected GameObject target;
	protected Interpolator interpolator;
	protected float duration;
	protected float delay;
	protected CompletionDelegate startDelegate;
	protected CompletionDelegate completedDelegate;

	private float elapsed;
	private float waited;
	private bool begun;

	internal GameObject Target
	{
		get { return target; }
	}

	protected void Setup(GameObject obj, Interpolator interp, float dur, float del, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		target = obj;
		interpolator = interp != null ? interp : GetInterpolator(EASING_TYPE.Linear);
		duration = dur;
		delay = del;
		startDelegate = startDel;
		completedDelegate = endDel;
	}

	// Reads the start and end values when the animation starts (after its delay).
	protected abstract void Begin();

	// Shows the value at the given time since the start.
	protected abstract void Apply(float time);

	// Shows the end value.
	protected abstract void Finish();

	protected float Ease(float time, float start, float end)
	{
		return interpolator(time, start, end - start, duration);
	}

	protected Vector3 Ease(float time, Vector3 start, Vector3 end)
	{
		return new Vector3(Ease(time, start.x, end.x), Ease(time, start.y, end.y), Ease(time, start.z, end.z));
	}

	// Advances by dt seconds; true once the animation has ended.
	internal bool Step(float dt)
	{
		if (!begun)
		{
			waited += dt;
			if (waited < delay)
			{
				return false;
			}
			dt = waited - delay;
			StartNow();
		}
		elapsed += dt;
		if (elapsed >= duration)
		{
			End();
			return true;
		}
		Apply(elapsed);
		return false;
	}

	private void StartNow()
	{
		begun = true;
		Begin();
		if (startDelegate != null)
		{
			startDelegate(this);
		}
	}

	// Jumps to the end value and calls the completion delegate.
	internal void End()
	{
		if (!begun)
		{
			begun = true;
			Begin();
		}
		Finish();
		if (completedDelegate != null)
		{
			completedDelegate(this);
		}
	}
}
