// Stand-in for 2D Toolkit's tk2dRuntime.ISpriteCollectionForceBuild: the marker of objects rebuilt when their sprite collection changes (editor use; no member is called).
namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
	}
}
