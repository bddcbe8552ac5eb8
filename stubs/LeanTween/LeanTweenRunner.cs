// Stand-in part of LeanTween: the hidden component (on a DontDestroyOnLoad object made on first use) whose Update steps every running tween by Time.deltaTime.
// A callback that throws is logged and the other tweens go on.
using System;
using UnityEngine;

public class LeanTweenRunner : MonoBehaviour
{
	void Update()
	{
		float dt = Time.deltaTime;
		LTDescr[] running = LeanTween.tweens.ToArray();
		foreach (LTDescr d in running)
		{
			if (d.removed)
				continue;
			bool finished;
			try
			{
				finished = d.Step(dt);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				continue;
			}
			if (!finished || d.removed)
				continue;
			d.removed = true;
			LeanTween.tweens.Remove(d);
			if (d.targetLost)
				continue;
			try
			{
				d.Complete();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
