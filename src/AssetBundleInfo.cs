/*
 * Holds one bundle's id, URL path and cache version, as read from the info table.
 */
using UnityEngine;


public class AssetBundleInfo {
	public string bundleID;
	public string bundleURL;
	public int bundleVersion;

	public AssetBundleInfo() { }

	public AssetBundleInfo(string bundleID, string bundleURL, int bundleVersion) {
		this.bundleID = bundleID;
		this.bundleURL = bundleURL;
		this.bundleVersion = bundleVersion;
	}
}
