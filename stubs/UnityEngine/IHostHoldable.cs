// Host-side interface of the engine stand-in (not an engine type): UI stand-ins whose touch can stay down
// implement it so that EngineHost.Hold(GameObject, seconds) can press, keep and release them.
namespace UnityEngine
{
	public interface IHostHoldable
	{
		void HostDown();
		void HostUp();
	}
}
