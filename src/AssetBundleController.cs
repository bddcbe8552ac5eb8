/*
 * Loads assets from remote asset bundles through Unity's versioned cache. Both public loaders go
 * through DownloadAssetBundle, which starts a coroutine. That coroutine looks up the bundle's info
 * in AssetBundleModel and builds the URL from the root, the bundle path and the platform suffix.
 * It then loads from the cache or downloads. A loading panel with progress and a cancel button
 * appears only when that version is not already cached. An unknown id, a cancel or a download
 * error each hand the callback null. On an error, a ping decides whether to show the error text or
 * a connectivity message.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleController : Singleton<AssetBundleController>
{
	/// <summary>
	/// Every bundle URL is this root plus bundleURL plus "." plus platform, and isCached must build
	/// it the same way to hit the same cache entry.
	/// </summary>
	public static string Bundle_URL_Root = "https://bundles.example/assetbundles/";
	public static string platform = "android";

	public GameObject loadingPanelPrefab;

	public static bool isCached(string bundleID)
	{
		AssetBundleInfo info = Singleton<AssetBundleModel>.instance.GetAssetBundleInfo(bundleID);

		if (info == null)
			return false;

		string url = Bundle_URL_Root + info.bundleURL + "." + platform;
		// The cache entry is keyed by URL and version, so raising bundleVersion in the info table
		// makes an older cached copy miss.
		return Caching.IsVersionCached(url, info.bundleVersion);
	}

	/// <summary>
	/// Reports only whether the id is in the info table, not whether the bundle has been
	/// downloaded.
	/// </summary>
	public static bool IsBundled(string bundleID)
	{
		AssetBundleInfo info = Singleton<AssetBundleModel>.instance.GetAssetBundleInfo(bundleID);

		if (info == null)
			return false;

		return true;
	}

	public static void ClearCache()
	{
		Caching.ClearCache();
	}	
		
	public void LoadAssetFromBundle(string bundleID, string prefabName, System.Action<object> callback)
	{
		DownloadAssetBundle(bundleID, delegate(AssetBundle assetBundle){

			object returnValue = null;

			if( assetBundle != null )
			{
				returnValue = assetBundle.LoadAsset(prefabName);
				// Unload(false) frees the bundle but keeps the loaded asset usable. Because the
				// bundle is released every time, each call opens it again from the cache.
				assetBundle.Unload(false);
			}

			if(callback != null){
				callback(returnValue);
			}
		});		
	}

	public void LoadAllAssetsFromBundle(string bundleID, System.Action<object[]> callback)
	{
		DownloadAssetBundle(bundleID, delegate(AssetBundle assetBundle){

			object[] returnValues = null;

			if( assetBundle != null )
			{
				returnValues = assetBundle.LoadAllAssets();
				assetBundle.Unload(false);
				
			}
			
			if(callback != null){
				callback(returnValues);
			}
		});		
	}

	public void DownloadAssetBundle(string bundleID, System.Action<AssetBundle> callback)
	{
		StartCoroutine(DownloadOrLoadBundleFromCache(bundleID, delegate(AssetBundle assetBundle){
			if(callback != null){
				callback(assetBundle);
			}
		}));
	}	

	private IEnumerator DownloadOrLoadBundleFromCache(string bundleID, System.Action<AssetBundle> callback)
	{
		AssetBundleInfo bundleInfo = Singleton<AssetBundleModel>.instance.GetAssetBundleInfo(bundleID);

		if(bundleInfo == null){
			Debug.LogError(bundleID + " does not exist in infoDoc");
			if(callback != null){
				callback(null);
			}
			yield break;
		}

		string url = Bundle_URL_Root + bundleInfo.bundleURL + "." + platform;
		LoadingPanelScript loadingPanel = null;


		if(!Caching.IsVersionCached(url, bundleInfo.bundleVersion))
		{
			// The panel is placed 10 units in front of the HUD camera.
			loadingPanel = ((GameObject)Instantiate(loadingPanelPrefab, Singleton<HUD>.instance.hudCamera.transform.position + Vector3.forward * 10f, Quaternion.identity)).GetComponent<LoadingPanelScript>();
		}

		WWW www = WWW.LoadFromCacheOrDownload(url, bundleInfo.bundleVersion);

		// Progress is polled every 0.1 s. Cancel can only be pressed when a panel exists, which is
		// only for versions that were not cached.
		while (!www.isDone){
			if(loadingPanel != null){
				loadingPanel.SetProgress(www.progress);

				if(loadingPanel.cancelPressed){
					Destroy(loadingPanel.gameObject);
					www.Dispose();
					if(callback != null){
						callback(null);
					}yield break;
				}
			}

			yield return new WaitForSeconds(0.1f);
		} 
		
		if( www.error != null )
		{	//Check if the error returned is internet conectivity related
			// The coroutine waits for the connectivity check, so the alert is created before the
			// panel is destroyed and the callback gets null.
			yield return StartCoroutine(CheckInternet((bool hasInternet) => {
				if(hasInternet){
					Singleton<PanelModel>.instance.CreateAlertPanel(www.error, "Error", AlertPanelSize.Normal);
				}else{
					Singleton<PanelModel>.instance.CreateAlertPanel("Please check your internet connection", "Connection Error", AlertPanelSize.Normal);
				}
			}));

			if(loadingPanel != null){
				Destroy(loadingPanel.gameObject);
			}
			
			if(callback != null){
				callback (null);
			}
			yield break;
		}
		
		// The bundle is read before Dispose releases the request.
		AssetBundle assetBundle = www.assetBundle;
		www.Dispose();

		if(loadingPanel != null){
			Destroy(loadingPanel.gameObject);
		}
		
		if(callback != null){
			callback(assetBundle);
		}
	}

	private IEnumerator CheckInternet(System.Action<bool> callback){
		float timeTaken = 0f;
		float maxTime = 3f;
		Ping testPing = new Ping("www.google.com");

		// Waits up to 3 seconds of frame time for the ping to finish.
		while(!testPing.isDone && timeTaken < maxTime){
			timeTaken += Time.deltaTime;
			yield return null;
		}

		bool result = timeTaken <= maxTime;

		// A negative ping time is treated as no connection.
		if(testPing.time < 0){
			result = false;
		}

		callback(result);
	}
}
