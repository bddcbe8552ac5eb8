/*
 * Runs a meteor shower as a stage feature on a countdown. Update counts down and starts the
 * MeteorShower coroutine. That coroutine flashes the alarm through RedLight, swaps both alien
 * heads to their eye sprite, spawns meteors one by one, then restores everything and draws a new
 * countdown. The meteorShowerActive flag, shared by Update and the coroutine, stops a second
 * shower from starting while one runs.
 */
using UnityEngine;
using System.Collections;

public class MeteorScript : StageFeatureScript 
{
	public GameObject meteorPrefab;
	public tk2dSprite AlienHeadLeft;
	public tk2dSprite AlienHeadRight;

	public float minTimeBetween = 60f;
	public float maxTimeBetween = 120f;
	public float minTimeBetweenMeteorHits = 0.5f;
	public float maxTimeBetweenMeteorHits = 2f;
	public float showerLength = 10f;
	public int maxMeteors = 5;
	public float alarmCycleTime = 2f;

	private float currentTime;
	private bool meteorShowerActive = false;
	public GameObject alarm;
	
	// Use this for initialization
	void Start () 
	{
		currentTime = Random.Range(minTimeBetween, maxTimeBetween);
		alarm.SetActive(true);
		// The alarm stays active but starts fully transparent, so RedLight only has to tween its
		// alpha.
		Utils.FadeTo(alarm, 0f, 0f);
	}

	void Destroy()
	{
		StopCoroutine("MeteorShower");
		StopCoroutine("RedLight");
	}
	
	protected override void OnFeatureUnlocked() 
	{
		base.OnFeatureUnlocked();
		// Once the feature is unlocked, a shower starts about a quarter second later instead of
		// after a full random interval.
		currentTime = 0.25f;
	}

	// Update is called once per frame
	void Update () 
	{
		currentTime -= Time.deltaTime;
		if(currentTime <= 0 && !meteorShowerActive)
		{
			StartCoroutine("MeteorShower");
			meteorShowerActive = true;
		}
	}

	IEnumerator MeteorShower()
	{
		AudioController.instance.PlaySound(SoundEnum.Earthquake2);
		AudioController.instance.PlaySound(SoundEnum.Alarm0);
		StartCoroutine("RedLight");

		Utils.ChangeSprite(AlienHeadLeft, "Stage18_AHeadEye");
		Utils.ChangeSprite(AlienHeadRight, "Stage18_AHeadEye");

		int numMeteors = 0;
		while(numMeteors < maxMeteors)
		{
			numMeteors++;
			AudioController.instance.PlaySound(SoundEnum.glassCrack);
			GameObject meteorGO = Instantiate(meteorPrefab, new Vector3(0f, 0f, 0f), new Quaternion()) as GameObject;
			meteorGO.transform.parent = gameObject.transform;

			// This wait also follows the last meteor, so with the defaults the five meteors take
			// 2.5–10 s before the fixed 2 s tail.
			yield return new WaitForSeconds(Random.Range(minTimeBetweenMeteorHits, maxTimeBetweenMeteorHits));
		}

		yield return new WaitForSeconds(2);
		meteorShowerActive = false;
		StopCoroutine("RedLight");

		Utils.ChangeSprite(AlienHeadLeft, "Stage18_AHead");
		Utils.ChangeSprite(AlienHeadRight, "Stage18_AHead");

		// it's just to make sure tweens are completed
		if(alarm.GetComponent<tk2dSprite>().color.a > 0)
			Utils.FadeTo(alarm, 0f, (alarmCycleTime / 2f));

		// The timer kept running below zero during the shower, and this reset schedules the next
		// one.
		currentTime = Random.Range(minTimeBetween, maxTimeBetween);
	}

	IEnumerator RedLight()
	{
		while(true)
		{
			// A flash cycle lasts alarmCycleTime: half of it fades up to alpha 0.4 and half fades
			// back to 0, so 1 s each way with the default of 2.
			Utils.FadeTo(alarm, 0.4f, (alarmCycleTime / 2f));
			yield return new WaitForSeconds((alarmCycleTime / 2f));

			Utils.FadeTo(alarm, 0f, (alarmCycleTime / 2f));
			yield return new WaitForSeconds((alarmCycleTime / 2f));
		}
	}
}
