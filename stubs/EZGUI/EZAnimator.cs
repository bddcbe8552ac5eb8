// Stand-in for EZ GUI's EZAnimator: the one object (made on first use) that runs every EZAnimation,
// stepping them from its Update by the frame's Time.deltaTime. Animations whose object was destroyed
// are dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EZAnimator : MonoBehaviour
{
	private static EZAnimator s_instance;

	private readonly List<EZAnimation> animations = new List<EZAnimation>();

	public static EZAnimator instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("EZAnimator");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<EZAnimator>();
			}
			return s_instance;
		}
	}

	internal static void Add(EZAnimation anim)
	{
		instance.animations.Add(anim);
	}

	// Stops every animation running on obj. With end true each one first jumps to its end value
	// and calls its completion delegate; otherwise it is dropped where it is.
	public void Stop(GameObject obj, bool end)
	{
		List<EZAnimation> stopped = animations.FindAll(a => a.Target == obj);
		animations.RemoveAll(a => a.Target == obj);
		if (!end)
		{
			return;
		}
		foreach (EZAnimation anim in stopped)
		{
			Run(() => anim.End());
		}
	}

	void Update()
	{
		float dt = Time.deltaTime;
		EZAnimation[] running = animations.ToArray();
		foreach (EZAnimation anim in running)
		{
			if (!animations.Contains(anim))
			{
				// stopped by an earlier animation's delegate this frame
				continue;
			}
			if (anim.Target == null)
			{
				animations.Remove(anim);
				continue;
			}
			bool ended = false;
			// An animation whose step threw is dropped, so it does not throw again every frame.
			if (!Run(() => ended = anim.Step(dt)) || ended)
			{
				animations.Remove(anim);
			}
		}
	}

	// A delegate that throws is logged and the other animations go on.
	private static bool Run(Action a)
	{
		try
		{
			a();
			return true;
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			return false;
		}
	}
}
