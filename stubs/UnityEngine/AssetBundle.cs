// Stand-in for UnityEngine.AssetBundle and UnityEngine.Caching: no bundles are downloaded or cached
// here; these keep their state only.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object LoadAsset(string name)
		{
			return null;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return null;
		}

		public Object[] LoadAllAssets()
		{
			return new Object[0];
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public static class Caching
	{
		public static bool IsVersionCached(string url, int version)
		{
			return false;
		}

		public static bool ClearCache()
		{
			return true;
		}
	}
}
