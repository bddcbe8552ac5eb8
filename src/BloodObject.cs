/*
 * Spawns a blood effect chosen by the game's blood option. A BloodID match is looked up in
 * bloodPrefabOrPathPairs, with defaultBlood as the fallback. Prefabs load through BloodModel's
 * path cache, so repeated spawns share one load. Start spawns at the object's own transform unless
 * blood was already created. With destroyOnCreateBlood set, the object destroys itself after
 * spawning.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BloodColorPair
{
	public BloodID bloodID;
	public Color color = Color.white;

	public BloodColorPair(){}
	public BloodColorPair(BloodID bloodID, Color color)
	{
		this.bloodID = bloodID;
		this.color = color;
	}
}

[System.Serializable]
public class BloodPrefabOrPathPair
{
	public BloodID bloodID;
	public string resourcePath = string.Empty;

	public BloodPrefabOrPathPair(){}
	public BloodPrefabOrPathPair(BloodID bloodID, string resourcePath)
	{
		this.bloodID = bloodID;
		this.resourcePath = resourcePath;
	}

	public GameObject GetPrefab()
	{
		return Singleton<BloodModel>.instance.GetBloodPrefab( resourcePath );
	}
}

public class BloodObject : MonoBehaviour
{
	public BloodPrefabOrPathPair defaultBlood;
	public List<BloodColorPair> bloodColorPairs;
	public List<BloodPrefabOrPathPair> bloodPrefabOrPathPairs;

	/// <summary>
	/// Set by every CreateBlood call, so an explicit call made before Start stops Start from
	/// spawning a second effect.
	/// </summary>
	protected bool bloodCreated = false;
	public bool destroyOnCreateBlood = true;

	protected virtual void Start()
	{
		if (!bloodCreated)
		{
			this.CreateBlood(this.transform.position, this.transform.rotation);
		}
	}

	public virtual GameObject CreateBlood()
	{
		return CreateBlood(Singleton<GameModel>.instance.optionBloodID, this.transform.position, this.transform.rotation);
	}

	public virtual GameObject CreateBlood(Vector3 position, Quaternion rotation)
	{
		return CreateBlood(Singleton<GameModel>.instance.optionBloodID, position, rotation);
	}

	public virtual GameObject CreateBlood(BloodID bloodID, Vector3 position, Quaternion rotation)
	{
		//If we can find our special blood, then show it instead of default
		GameObject newBlood = null;
		// Only the first pair with the matching ID is used. If its prefab fails to load, the loop
		// still stops and the default is tried below.
		foreach (BloodPrefabOrPathPair prefabPair in bloodPrefabOrPathPairs)
		{
			if ( prefabPair.bloodID == bloodID )
			{
				GameObject prefab = prefabPair.GetPrefab();
				if ( prefab != null )
				{
					newBlood = GameObject.Instantiate(prefab, position, rotation) as GameObject;
				}
				break;
			}
		}

		//Else create the default
		if (newBlood == null)
		{
			// Also reached when no pair matches the ID at all. Example: the option is an ID with
			// no pair, so defaultBlood's path is loaded.
			GameObject prefab = defaultBlood.GetPrefab();
			if ( prefab != null )
			{
				newBlood = GameObject.Instantiate( prefab, position, rotation ) as GameObject;
			}
		}

		bloodCreated = true;

		// This runs even when both prefabs failed and null is returned.
		if (destroyOnCreateBlood)
			Destroy( this.gameObject );
		return newBlood;
	}
}
