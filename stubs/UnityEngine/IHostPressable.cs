// Host-side interface of the engine stand-in (not an engine type): UI stand-ins implement it so that
// EngineHost.Press(GameObject) can press them the way a finger would after the library's hit test.
namespace UnityEngine
{
	public interface IHostPressable
	{
		void HostPress();
	}
}
