/*
 * Runs a repeating rain cycle. After a random 15–40 s wait, it restarts the wait if the darkness
 * script's night sequence is active; otherwise Darken fades in over 5 s. The fade-in covers the
 * rain sound, rain particles, darker clouds, trees, world sprites and waterfall, and a visible
 * cloud sky. RainSequence then drops pooled raindrops at short intervals, and Clear reverses the
 * fade, stops the rain and schedules the next wait. isRainSequence is true from the start of
 * Darken until the end of Clear. Raindrops come from a queue and are handed back through
 * RequeueRainDrop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage19Rain : StageFeatureScript 
{
	public bool isRainSequence
	{
		get ; private set ;
	}

	public Stage19Clouds clouds;
	public Color cloudDarkColor;

	public Stage19Trees upperTrees;
	public Stage19Trees lowerTrees;
	public Color treesDarkColor;

	public List<tk2dSprite> worldSprites;

	public LWFSprite waterfallLWF;
	public ParticleSystem waterfallPS;
	public Color worldSpritesDarkColor;

	public tk2dSprite cloudSky;
	public Color cloudColor;

	public Stage19CreeperDarkness darkness;

	public ParticleSystem rainPS;

	private AudioSource rainSound;
	private Coroutine waitForRainRoutine;

	/// <summary>
	/// Emission follows the square of the fade percent, so at 0.5 the rate is 0.25 × 50 = 12.5.
	/// </summary>
	private float maxRainEmission = 50.0f;

	protected override void Awake()
	{
		base.Awake();
		isRainSequence = false;
	}

	void Start ()
	{
		rainPS.Stop();
		// Starting at zero lets Darken ramp the rate up from nothing.
		rainPS.emissionRate = 0.0f;
		waitForRainRoutine = StartCoroutine(WaitForRain());
	}

	private IEnumerator WaitForRain()
	{
		yield return new WaitForSeconds(Random.Range(15.0f, 40.0f));
		
		// wait if it's night
		if (darkness.isNightSequence)
		{
			// The handle is replaced with each new wait, so UnlockHelper always stops the latest
			// one.
			waitForRainRoutine = StartCoroutine(WaitForRain());
		}
		else
		{
			StartCoroutine(Darken());
		}
	}

	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		StartCoroutine(UnlockHelper());
	}

	// unlocked by restore, one frame wait so it can rebuild
	private IEnumerator UnlockHelper()
	{
		yield return null;
		yield return null;
		// Stopping the pending wait keeps the timed cycle from starting a second rain on top of
		// the one started here.
		if(waitForRainRoutine != null)
			StopCoroutine(waitForRainRoutine);

		// wait if it's night
		if (darkness.isNightSequence)
		{
			waitForRainRoutine = StartCoroutine(WaitForRain());
		}
		else
		{
			StartCoroutine(Darken());
		}

	}

	private IEnumerator Darken()
	{
		// The looping sound is created once and reused; later cycles only change its volume, and
		// Clear silences it with volume 0 rather than stopping it.
		if (rainSound == null)
		{
			rainSound = AudioController.instance.PlaySound(SoundEnum.RainLoopHeavy, gameObject, 0);
			rainSound.loop = true;
		}

		isRainSequence = true;

		// Differences are kept as Vector4 so they can be scaled by a float and cast back to Color;
		// at percent 0 each sprite has its base color, at 1 its dark color.
		Vector4 cloudDifference = cloudDarkColor - cloudColor;
		Vector4 treeDifference = treesDarkColor - Color.white;
		Vector4 worldDifference = worldSpritesDarkColor - Color.white; 

		float changeTime = 5.0f;
		float changeTimer = 0.0f;

		rainPS.Play();

		while (changeTimer < changeTime)
		{
			changeTimer += Time.deltaTime;
			float percent = changeTimer / changeTime;

			if (rainSound != null)
			{
				rainSound.volume = percent;
			}

			rainPS.emissionRate = percent * percent * maxRainEmission;

			foreach (tk2dSprite cloud in clouds.clouds)
			{
				cloud.color = cloudColor + (Color)(percent * cloudDifference);
			}

			foreach (tk2dSprite tree in upperTrees.trees)
			{
				tree.color = Color.white + (Color)(percent * treeDifference);
			}

			foreach (tk2dSprite tree in lowerTrees.trees)
			{
				tree.color = Color.white + (Color)(percent * treeDifference);
			}

			foreach (tk2dSprite worldSprite in worldSprites)
			{
				worldSprite.color = Color.white + (Color)(percent * worldDifference);
			}

			// The LWF waterfall is tinted through its material's _Color, while the particles take
			// the same tint but keep their own start alpha.
			waterfallLWF.factory.SetMaterialProperty("_Color", Color.white + (Color)(percent * worldDifference));
			Color waterColor = Color.white + (Color)(percent * worldDifference);
			waterColor.a = waterfallPS.startColor.a;
			waterfallPS.startColor = waterColor;

			// The cloud sky fades in from transparent to fully visible along with the darkening.
			cloudSky.color = new Color(1.0f, 1.0f, 1.0f, percent);

			yield return null;
		}

		StartCoroutine(RainSequence());
	}

	private IEnumerator RainSequence()
	{
		// wait less than a minute
		int howManyRains = Random.Range(20, 40);

		for (int i = 0; i < howManyRains; i++)
		{
			yield return new WaitForSeconds(Random.Range(0.3f, 0.7f));
			SpawnRainDrop();
		}

		yield return new WaitForSeconds(0.5f);
		StartCoroutine(Clear());
	}

	private IEnumerator Clear()
	{
		Vector4 cloudDifference = cloudDarkColor - cloudColor;
		Vector4 treeDifference = treesDarkColor - Color.white;
		Vector4 worldDifference = worldSpritesDarkColor - Color.white; 

		float changeTime = 5.0f;
		// The timer runs from 5 down; on the last frame it can dip just below zero, so percent can
		// end slightly under 0 before the volume is forced to 0 below.
		float changeTimer = changeTime;

		while (changeTimer > 0.0f)
		{
			changeTimer -= Time.deltaTime;
			float percent = changeTimer / changeTime;

			if (rainSound != null)
			{
				rainSound.volume = percent;
			}

			rainPS.emissionRate = percent * percent * maxRainEmission;

			foreach (tk2dSprite cloud in clouds.clouds)
			{
				cloud.color = cloudColor + (Color)(percent * cloudDifference);
			}

			foreach (tk2dSprite tree in upperTrees.trees)
			{
				tree.color = Color.white + (Color)(percent * treeDifference);
			}

			foreach (tk2dSprite tree in lowerTrees.trees)
			{
				tree.color = Color.white + (Color)(percent * treeDifference);
			}

			foreach (tk2dSprite worldSprite in worldSprites)
			{
				worldSprite.color = Color.white + (Color)(percent * worldDifference);
			}

			waterfallLWF.factory.SetMaterialProperty("_Color", Color.white + (Color)(percent * worldDifference));
			Color waterColor = Color.white + (Color)(percent * worldDifference);
			waterColor.a = waterfallPS.startColor.a;
			waterfallPS.startColor = waterColor;

			cloudSky.color = new Color(1.0f, 1.0f, 1.0f, percent);

			yield return null;
		}

		if (rainSound != null)
		{
			rainSound.volume = 0.0f;
		}

		rainPS.Stop();

		isRainSequence = false;
		waitForRainRoutine = StartCoroutine(WaitForRain());
	}

	public GameObject rainDropPrefab;
	/// <summary>
	/// Starts empty; drops are instantiated on demand and reused once they return here.
	/// </summary>
	public Queue<Stage19RainDrop> rainDropPool = new Queue<Stage19RainDrop>();

	protected void SpawnRainDrop()
	{
		Stage19RainDrop stage19RainDrop;

		if (rainDropPool.Count > 0)
		{
			stage19RainDrop = rainDropPool.Dequeue();
		}
		else
		{
			GameObject go = GameObject.Instantiate(rainDropPrefab) as GameObject;
			go.transform.parent = transform;
			stage19RainDrop = go.GetComponent<Stage19RainDrop>();
		}

		// Spawn points spread ±6.5 units horizontally around the rain particle system.
		stage19RainDrop.Activate(rainPS.transform.position + (Random.Range(-6.5f, 6.5f) * Vector3.left), this);
	}

	public void RequeueRainDrop(Stage19RainDrop rainDrop)
	{
		rainDropPool.Enqueue(rainDrop);
	}
}
