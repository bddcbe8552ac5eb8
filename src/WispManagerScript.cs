/*
 * Spawns bursts of wisps on a timer. Each burst spawns one wisp every wispTimeBetween seconds for
 * a random 5 to 10 seconds, then cancels the spawning.
 */
using UnityEngine;
using System.Collections;

public class WispManagerScript : StageFeatureScript {
	public GameObject wispPrefab;
	public float minTimeBetween = 60;
	public float maxTimeBetween = 120;

	public float startX = 11; //Magic number is 11
	public float minY= -3.5f;
	public float maxY;

	public float minWispTime = 5;
	public float maxWispTime = 10;

	public float wispTimeBetween = 1;
	
	// Use this for initialization
	void Start () 
	{
		// The first burst delay and the repeat interval are each drawn once, 60 to 120 seconds by
		// default.
		InvokeRepeating ("SpawnAllWisps", 
		    UnityEngine.Random.Range(minTimeBetween, maxTimeBetween),
            UnityEngine.Random.Range(minTimeBetween, maxTimeBetween)
		);
	}

	protected override void OnFeatureUnlocked ()
	{
		base.OnFeatureUnlocked ();

		SpawnAllWisps ();
	}

	void SpawnAllWisps ()
	{
		float timerval = UnityEngine.Random.Range (minWispTime, maxWispTime);

		InvokeRepeating ("SpawnWisp", 0, wispTimeBetween);
		// CancelInvoke stops every pending SpawnWisp, so if an unlock burst overlaps a scheduled
		// one, the first timer to expire ends both.
		StartCoroutine ("StopWisps", timerval);
	}

	IEnumerator StopWisps(float iTime)
	{
		yield return new WaitForSeconds (iTime);
		CancelInvoke ("SpawnWisp");
	}

	void SpawnWisp()
	{
		float mult=1;
		if(UnityEngine.Random.value>.5)
		{ mult=-1; }

		// Spawns at x = 11 or -11 by default, at z = 1 and a random height; Init then sends the
		// wisp to the opposite side.
		Vector3 temp = new Vector3(startX*mult, UnityEngine.Random.Range(minY, maxY), 1);
		GameObject wisp = (GameObject) Instantiate(wispPrefab, temp, Quaternion.identity);
		Wisp2Script ws = wisp.GetComponent<Wisp2Script>();


		ws.Init();
	}
}
