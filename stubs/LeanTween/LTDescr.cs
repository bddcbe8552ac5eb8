// Stand-in for LeanTween's LTDescr: one running tween and its settings (ease, delay, loops, callbacks), stepped by LeanTweenRunner.
// Loops: setLoopClamp() restarts from the start for ever (a rotateAroundLocal turn goes on from where it ended); setLoopPingPong() goes there and back for ever; setLoopPingPong(n) goes there and back n times, then completes.
using System;
using UnityEngine;

public class LTDescr
{
	internal enum Kind { Callback, Value, Move, MoveLocal, MoveLocalX, MoveLocalY, Rotate, RotateAroundLocal, Scale }

	private enum Loop { None, Clamp, PingPong }

	public LeanTweenType tweenType = LeanTweenType.linear;
	public float delay;

	internal readonly Kind kind;
	internal readonly GameObject target;
	internal bool removed;
	internal bool targetLost;

	internal float fromFloat;
	internal float toFloat;
	internal Vector3 fromVector;
	internal Vector3 toVector;
	internal Vector3 axis;
	internal Quaternion startRotation;
	internal Action<float> onUpdateFloat;

	private readonly float time;
	private float passed;
	private bool started;
	private bool forward = true;
	private Loop loop = Loop.None;
	private int legsLeft;		// ping-pong legs still to go; -1 for ever
	private Action onComplete;
	private Action<object> onCompleteObject;
	private object onCompleteParam;

	internal LTDescr(Kind kind, GameObject target, float time)
	{
		this.kind = kind;
		this.target = target;
		this.time = time;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		tweenType = easeType;
		return this;
	}

	public LTDescr setLoopClamp()
	{
		loop = Loop.Clamp;
		return this;
	}

	public LTDescr setLoopPingPong()
	{
		loop = Loop.PingPong;
		legsLeft = -1;
		return this;
	}

	public LTDescr setLoopPingPong(int loops)
	{
		loop = Loop.PingPong;
		legsLeft = loops < 0 ? -1 : Math.Max(1, loops) * 2;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		onCompleteObject = null;
		return this;
	}

	public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam)
	{
		onCompleteObject = onComplete;
		this.onCompleteParam = onCompleteParam;
		this.onComplete = null;
		return this;
	}

	internal void Complete()
	{
		if (onComplete != null)
			onComplete();
		else if (onCompleteObject != null)
			onCompleteObject(onCompleteParam);
	}

	/// <summary>Advances the tween by dt seconds; true once it has finished (or lost its object).</summary>
	internal bool Step(float dt)
	{
		if (kind != Kind.Callback && target == null)
		{
			targetLost = true;
			return true;
		}
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
				return false;
			dt = -delay;
			delay = 0f;
		}
		if (!started)
		{
			started = true;
			Begin();
		}
		passed += dt;
		while (passed >= time)
		{
			// The end of a leg.
			Apply(forward ? 1f : 0f);
			if (loop == Loop.None || time <= 0f)
				return true;
			if (loop == Loop.PingPong)
			{
				if (legsLeft > 0 && --legsLeft == 0)
					return true;
				forward = !forward;
			}
			else if (kind == Kind.RotateAroundLocal)
			{
				// A turn goes on from where the last one ended; other loops start again from the start.
				startRotation = target.transform.localRotation;
			}
			passed -= time;
		}
		float t = passed / time;
		Apply(forward ? t : 1f - t);
		return false;
	}

	/// <summary>Takes the start of the tween from the object when it starts moving (after its delay).</summary>
	private void Begin()
	{
		if (kind == Kind.Callback || kind == Kind.Value)
			return;
		Transform tr = target.transform;
		switch (kind)
		{
			case Kind.Move: fromVector = tr.position; break;
			case Kind.MoveLocal: fromVector = tr.localPosition; break;
			case Kind.MoveLocalX: fromFloat = tr.localPosition.x; break;
			case Kind.MoveLocalY: fromFloat = tr.localPosition.y; break;
			case Kind.Scale: fromVector = tr.localScale; break;
			case Kind.RotateAroundLocal: startRotation = tr.localRotation; break;
			case Kind.Rotate:
				fromVector = tr.eulerAngles;
				toVector = new Vector3(ClosestAngle(fromVector.x, toVector.x), ClosestAngle(fromVector.y, toVector.y), ClosestAngle(fromVector.z, toVector.z));
				break;
		}
	}

	private static float ClosestAngle(float from, float to)
	{
		float diff = Mathf.Repeat(to - from + 180f, 360f) - 180f;
		return from + diff;
	}

	/// <summary>Sets the tweened thing to where it is at ratio t (0 start, 1 end) of the way, eased.</summary>
	private void Apply(float t)
	{
		if (kind == Kind.Callback)
			return;
		float r = Ease(tweenType, t);
		switch (kind)
		{
			case Kind.Value:
				if (onUpdateFloat != null)
					onUpdateFloat(fromFloat + (toFloat - fromFloat) * r);
				break;
			case Kind.Move:
				target.transform.position = Vector3.LerpUnclamped(fromVector, toVector, r);
				break;
			case Kind.MoveLocal:
				target.transform.localPosition = Vector3.LerpUnclamped(fromVector, toVector, r);
				break;
			case Kind.MoveLocalX:
			{
				Vector3 p = target.transform.localPosition;
				p.x = fromFloat + (toFloat - fromFloat) * r;
				target.transform.localPosition = p;
				break;
			}
			case Kind.MoveLocalY:
			{
				Vector3 p = target.transform.localPosition;
				p.y = fromFloat + (toFloat - fromFloat) * r;
				target.transform.localPosition = p;
				break;
			}
			case Kind.Scale:
				target.transform.localScale = Vector3.LerpUnclamped(fromVector, toVector, r);
				break;
			case Kind.Rotate:
				target.transform.eulerAngles = Vector3.LerpUnclamped(fromVector, toVector, r);
				break;
			case Kind.RotateAroundLocal:
				target.transform.localRotation = startRotation * Quaternion.AngleAxis(toFloat * r, axis);
				break;
		}
	}

	private static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeOutQuad:
				return -t * (t - 2f);
			case LeanTweenType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case LeanTweenType.easeInOutSine:
				return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case LeanTweenType.easeSpring:
			{
				// Overshoots the end and settles back on it.
				float v = Mathf.Clamp01(t);
				return (Mathf.Sin(v * Mathf.PI * (0.2f + 2.5f * v * v * v)) * Mathf.Pow(1f - v, 2.2f) + v) * (1f + 1.2f * (1f - v));
			}
			default:
				return t;
		}
	}
}
