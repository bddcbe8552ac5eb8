// Stand-in for UnityEngine.MonoBehaviour: base of the game's scripts. Its messages (Awake, Start, Update,
// ...) are found by reflection and called by the frame loop (EngineCore); coroutines and Invoke are
// stepped by the same loop.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;
		internal Action m_UpdateCall;
		internal Action m_FixedUpdateCall;
		internal Action m_LateUpdateCall;
		internal bool m_CallsResolved;

		// ---- coroutines ----------------------------------------------------------------------------

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineCore.StartCoroutine(this, routine, null, true);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return EngineCore.StartCoroutineByName(this, methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return EngineCore.StartCoroutineByName(this, methodName, value, true);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineCore.StopCoroutines(this, routine, null, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineCore.StopCoroutines(this, null, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			EngineCore.StopCoroutines(this, null, null, methodName);
		}

		public void StopAllCoroutines()
		{
			EngineCore.StopAllCoroutines(this);
		}

		// ---- Invoke --------------------------------------------------------------------------------

		public void Invoke(string methodName, float time)
		{
			EngineCore.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineCore.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			EngineCore.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineCore.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return EngineCore.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineCore.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
