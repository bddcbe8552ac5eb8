/*
 * Singleton that caches blood prefab lookups. One dictionary maps prefab GameObjects to their
 * BloodObject component, so GetComponent runs once per prefab. The other maps Resources paths to
 * loaded prefabs. CreateBlood passes spawning on to the cached component.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class BloodModel : Singleton<BloodModel>
{
	private Dictionary<GameObject, BloodObject> allBloodObjects = new Dictionary<GameObject, BloodObject>();
	private Dictionary<string, GameObject> allBloodPrefabs = new Dictionary<string, GameObject>();

	public GameObject CreateBlood(GameObject bloodObjectPrefab, Vector3 position, Quaternion rotation)
	{
		//Don't create anything, somehow it wasn't set
		if (bloodObjectPrefab == null)
			return null;
	
		//If we don't have it, add it to our dictionary
		BloodObject theBloodObject = null;
		if ( allBloodObjects.ContainsKey( bloodObjectPrefab ) )
		{
			theBloodObject = allBloodObjects[bloodObjectPrefab];
		}
		else
		{
			theBloodObject = bloodObjectPrefab.GetComponent<BloodObject>();
			// Prefabs without a BloodObject are not cached, so every call with one repeats
			// GetComponent and logs the error again.
			if (theBloodObject != null)
				allBloodObjects[bloodObjectPrefab] = theBloodObject;
			else
				Debug.LogError("<"+bloodObjectPrefab+"> is not a blood object");
		}

		if (theBloodObject != null)
			return theBloodObject.CreateBlood(position, rotation);

		//Otherwise, return nothing
		return null;
	}

	public GameObject GetBloodPrefab(string resourcePath)
	{
		GameObject thePrefab = null;
		if (allBloodPrefabs.ContainsKey(resourcePath))
		{
			thePrefab = allBloodPrefabs[resourcePath];
		}
		else
		{
			thePrefab = Resources.Load(resourcePath) as GameObject;
			// A null load result is cached as well, so a bad path keeps returning null without
			// calling Resources.Load again.
			allBloodPrefabs[resourcePath] = thePrefab;
		}

		return thePrefab;
	}
}
