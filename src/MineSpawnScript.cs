/*
 * Spawns mines at random intervals between spawnSecondsMin and spawnSecondsMax. Each mine appears
 * at the left or right spawn point with equal odds, is parented under mineParent, and gets its
 * side through Init so it drifts the matching way. Unlocking the feature spawns one extra mine at
 * once without touching the timed loop.
 */
using UnityEngine;
using System.Collections;

public class MineSpawnScript : StageFeatureScript
{
	public Transform mineSpawnLeft;
	public Transform mineSpawnRight;
	public Transform mineParent;
	public GameObject minePrefab;
	public float spawnSecondsMin = 1;
	public float spawnSecondsMax = 5;
	

	void Start()
	{
		StartCoroutine("SpawnMineRandomly");
	}

	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		// Init follows Instantiate so the mine's drift direction matches its spawn side.
		bool isLeft = Random.value <= 0.5f;
		GameObject newGo = Instantiate(minePrefab, isLeft ? mineSpawnLeft.position : mineSpawnRight.position, Quaternion.identity) as GameObject;
		newGo.transform.parent = mineParent;

		MineScript mineScript = newGo.GetComponent<MineScript>();
		mineScript.Init(isLeft);
	}

	private IEnumerator SpawnMineRandomly()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(spawnSecondsMin, spawnSecondsMax));
			
			bool isLeft = Random.value <= 0.5f;
			GameObject newGo = Instantiate(minePrefab, isLeft ? mineSpawnLeft.position : mineSpawnRight.position, Quaternion.identity) as GameObject;
			newGo.transform.parent = mineParent;
			
			MineScript mineScript = newGo.GetComponent<MineScript>();
			mineScript.Init(isLeft);
		}
	}
}
