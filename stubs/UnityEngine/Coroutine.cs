// Stand-in for UnityEngine's coroutine types: YieldInstruction, Coroutine, WaitForSeconds,
// WaitForFixedUpdate and AsyncOperation. The waiting itself is done by the frame loop (EngineCore).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal bool m_Running;
		internal EngineCore.WaitKind m_WaitKind;
		internal float m_WaitUntil;
		internal int m_YieldFrame;
		internal long m_YieldFixedStep;
		internal Coroutine m_WaitingOn;
		internal List<Coroutine> m_Waiters;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}
	}
}
