// Stand-in for UnityEngine.Behaviour: a component that can be enabled or disabled (enabling a script
// calls its OnEnable / OnDisable like the engine does).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				EngineCore.RefreshBehaviour(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get
			{
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null)
					return mb.m_OnEnableCalled;
				return m_Enabled && EngineCore.IsLive(m_GameObject);
			}
		}
	}
}
