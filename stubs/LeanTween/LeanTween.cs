// Stand-in for LeanTween's LeanTween: starts tweens that really change a GameObject's position, scale or rotation, or a value passed to a callback, over the
// host's frames (Time.deltaTime), and calls their completion callbacks. All tweens are stepped by one hidden object made on first use (see LeanTweenRunner).
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween
{
	internal static readonly List<LTDescr> tweens = new List<LTDescr>();
	private static LeanTweenRunner runner;

	private static LTDescr Add(LTDescr d)
	{
		if (runner == null)
		{
			// A runner gone with the old scene (or a reset engine) takes its tweens with it.
			tweens.Clear();
			GameObject go = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		tweens.Add(d);
		return d;
	}

	/// <summary>Stops every tween on the object; their completion callbacks are not called.</summary>
	public static void cancel(GameObject gameObject)
	{
		if (gameObject == null)
			return;
		for (int i = tweens.Count - 1; i >= 0; i--)
		{
			if (tweens[i].target == (object)gameObject)
			{
				tweens[i].removed = true;
				tweens.RemoveAt(i);
			}
		}
	}

	/// <summary>Calls callback once delayTime has passed.</summary>
	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.Callback, null, delayTime);
		d.setOnComplete(callback);
		return Add(d);
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.Move, gameObject, time);
		d.toVector = to;
		return Add(d);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.MoveLocal, gameObject, time);
		d.toVector = to;
		return Add(d);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.MoveLocalX, gameObject, time);
		d.toFloat = to;
		return Add(d);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.MoveLocalY, gameObject, time);
		d.toFloat = to;
		return Add(d);
	}

	/// <summary>Turns the object to the given Euler angles (degrees), each the shortest way round.</summary>
	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.Rotate, gameObject, time);
		d.toVector = to;
		return Add(d);
	}

	/// <summary>Turns the object by add degrees about axis, the axis taken in the object's own space.</summary>
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.RotateAroundLocal, gameObject, time);
		d.axis = axis;
		d.fromFloat = 0f;
		d.toFloat = add;
		return Add(d);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.Scale, gameObject, time);
		d.toVector = to;
		return Add(d);
	}

	/// <summary>Passes a value going from "from" to "to" to callOnUpdate every frame; the tween belongs to gameObject (cancel, destruction).</summary>
	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.Value, gameObject, time);
		d.fromFloat = from;
		d.toFloat = to;
		d.onUpdateFloat = callOnUpdate;
		return Add(d);
	}
}
