/*
 * Builds a table of bundle info keyed by id, once in Awake, from the "AssetBundleInfo" info
 * document. It answers the lookups made by AssetBundleController.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetBundleModel : Singleton<AssetBundleModel>
{
	private Dictionary<string, AssetBundleInfo> allBundleInfos = new Dictionary<string, AssetBundleInfo>();  

	public AssetBundleInfo GetAssetBundleInfo(string bundleID){
		// An unknown id returns null, and callers treat null as a missing bundle.
		if(allBundleInfos.ContainsKey(bundleID)){
			return allBundleInfos[bundleID];
		}
		
		return null;
	}

	protected override void Awake()
	{
		base.Awake();
		InitializeModel();
	}

	private void InitializeModel()
	{
		InfoDoc d = InfoDocs.GetInfoDoc("AssetBundleInfo");

		foreach (InfoDocRow row in d){
			string bundleID;
			if(!row.TryGetCell("BundleID", out bundleID, true)){
				Debug.LogError("Parsing failed at " + row.GetCell<string>("BundleID"));
				// A row missing any of its three fields is logged and skipped, and the remaining
				// rows still load.
				continue;
			}
			
			string bundleURL;
			if(!row.TryGetCell("BundleURL", out bundleURL, true)){
				Debug.LogError("bundleURL parsing failed at " + bundleID.ToString());
				continue;
			}
			
			int bundleVersion;
			if(!row.TryGetCell("BundleVersion", out bundleVersion, true)){
				Debug.LogError("bundleVersion parsing failed at " + bundleID.ToString());
				continue;
			}
			
			// Dictionary.Add throws on a duplicate BundleID, which stops the rows after it from
			// loading.
			allBundleInfos.Add(bundleID, new AssetBundleInfo(bundleID, bundleURL, bundleVersion));
		}
	}
}
