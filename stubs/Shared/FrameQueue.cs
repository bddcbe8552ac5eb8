// Shared helper of the library stand-ins (BestHTTP, Vungle): hands work finished on other threads, or
// deferred to a later frame, back to the frame loop's thread, from the Update() of a hidden MonoBehaviour on
// a DontDestroyOnLoad GameObject created on first use (and again after the engine destroyed it).
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace StandIns
{
	internal static class FrameQueue
	{
		static FrameQueuePump current;

		/// <summary>The pump of the running world; call on the frame loop's thread.</summary>
		public static FrameQueuePump Pump()
		{
			if (current == null)
			{
				var go = new GameObject("StandIns.FrameQueue");
				UnityEngine.Object.DontDestroyOnLoad(go);
				current = go.AddComponent<FrameQueuePump>();
			}
			return current;
		}
	}

	internal sealed class FrameQueuePump : MonoBehaviour
	{
		readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

		/// <summary>Runs the action in a coming frame's Update; safe from any thread.</summary>
		public void Post(Action action)
		{
			queue.Enqueue(action);
		}

		void Update()
		{
			int count = queue.Count;
			Action action;
			while (count-- > 0 && queue.TryDequeue(out action))
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
				}
			}
		}
	}
}
