/*
 * Runs a day–night cycle as a stage feature. WaitForNight waits a random time and then starts
 * Dusk. Dusk fades the scene to dark colours over 5 s and then starts NightSequence. In
 * NightSequence a creeper walks across the screen and explodes on the nearest boss. Dawn then
 * fades the colours back and restarts WaitForNight. Each step starts the next one, so one cycle
 * runs as a chain. waitForNightRoutine always holds the latest waiting coroutine, so unlocking can
 * cancel it and start dusk at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage19CreeperDarkness : StageFeatureScript 
{
	public Stage19Clouds clouds;
	public Stage19Trees upperTrees;
	public Stage19Trees lowerTrees;
	public List<tk2dSprite> worldSprites;
	public LWFSprite waterfallLWF;
	public ParticleSystem waterfallPS;
	public ParticleSystem houseDustPS;

	public Color cloudColor;
	public Color cloudDarkColor;
	public Color treesDarkColor;
	public Color worldSpritesDarkColor;

	public tk2dSprite nightSky;
	public tk2dSprite lights;

	public GameObject creeperGO;
	public GameObject creeperPSPrefab;
	public Stage19Rain rain;

	private AudioSource creeperSound;
	private Coroutine waitForNightRoutine;

	/// <summary>
	/// This is true from the start of Dusk until the end of Dawn, and only this class can set it.
	/// </summary>
	public bool isNightSequence { get; private set; }

	private Vector3 creeperOffscreenPositionLeft = new Vector3(-12f, -3.75f, 0f);
	private Vector3 creeperOffscreenPositionRight = new Vector3(12f, -3.75f, 0f);

	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();
		isNightSequence = false;
	}

	void Start ()
	{
		waitForNightRoutine = StartCoroutine(WaitForNight());
		creeperGO.transform.localPosition = creeperOffscreenPositionLeft;
		// The hiss loop plays from the start at volume 0 and is heard only while the creeper
		// walks.
		creeperSound = AudioController.instance.PlaySound(SoundEnum.HissLoop, creeperGO);
		creeperSound.loop = true;
		creeperSound.volume = 0f;
	}

	protected override void OnFeatureUnlocked() 
	{
		base.OnFeatureUnlocked();
		StartCoroutine(UnlockHelper());
	}

	IEnumerator UnlockHelper()
	{
		// hack: double yield to make sure the delegate finishes
		yield return null;
		yield return null;
		// The running WaitForNight is stopped so that only one night cycle runs.
		if(waitForNightRoutine != null)
			StopCoroutine(waitForNightRoutine);
		StartCoroutine(Dusk());
	}

	IEnumerator WaitForNight()
	{
		// A restart after rain stores the new handle, so UnlockHelper always stops the coroutine
		// that is waiting now.
		yield return new WaitForSeconds(Random.Range(15f, 40f));

		// if it's raining, try again
		if(rain.isRainSequence)
			waitForNightRoutine = StartCoroutine(WaitForNight());
		else
			StartCoroutine(Dusk());
	}

	IEnumerator Dusk()
	{
		isNightSequence = true;
		// Colours are treated as Vector4 so the difference can be scaled by the progress and added
		// back as a Color.
		Vector4 cloudDifference = cloudDarkColor - cloudColor;
		Vector4 treeDifference = treesDarkColor - Color.white;
		Vector4 worldDifference = worldSpritesDarkColor - Color.white;
		float changeTime = 5f;
		float changeTimer = 0f;

		while(changeTimer < changeTime)
		{
			changeTimer += Time.deltaTime;
			// The progress goes from 0 to 1 over changeTime. At 2.5 s percent is 0.5, so each
			// sprite is halfway between its normal colour and its dark colour.
			float percent = changeTimer / changeTime;

			foreach(tk2dSprite sprite in clouds.clouds)
			{
				sprite.color = cloudColor + (Color)(percent * cloudDifference);
			}
			foreach(tk2dSprite sprite in upperTrees.trees)
			{
				sprite.color = Color.white + (Color)(percent * treeDifference);
			}
			foreach(tk2dSprite sprite in lowerTrees.trees)
			{
				sprite.color = Color.white + (Color)(percent * treeDifference);
			}
			foreach(tk2dSprite sprite in worldSprites)
			{
				sprite.color = Color.white + (Color)(percent * worldDifference);
			}

			waterfallLWF.factory.SetMaterialProperty("_Color", Color.white + (Color)(percent * worldDifference));
			Color waterColor = Color.white + (Color)(percent * worldDifference);
			// The particle systems take the darkened RGB but keep their own start alpha.
			waterColor.a = waterfallPS.startColor.a;
			waterfallPS.startColor = waterColor;
			waterColor = Color.white + (Color)(percent * worldDifference);
			waterColor.a = houseDustPS.startColor.a;
			houseDustPS.startColor = waterColor;

			// The night sky and lights fade in by alpha only, in step with the darkening.
			nightSky.color = new Color(1f, 1f, 1f, percent);
			lights.color = new Color(1f, 1f, 1f, percent);

			yield return null;
		}

		StartCoroutine(NightSequence());
	}

	IEnumerator NightSequence()
	{
		yield return null;
		bool walkRight = Random.value < 0.5f;
		float walkSpeed = 2f;
		float explosionRadius = 1.2f;

		if(walkRight)
		{
			creeperGO.transform.localPosition = creeperOffscreenPositionLeft;
			// A negative x scale mirrors the creeper so it faces left when it walks from the right
			// edge.
			creeperGO.transform.localScale = new Vector3(10f, 10f, 10f);
		}
		else
		{
			creeperGO.transform.localPosition = creeperOffscreenPositionRight;
			creeperGO.transform.localScale = new Vector3(-10f, 10f, 10f);
		}

		creeperSound.volume = 1f;

		// The walk runs from one offscreen edge to the other, 24 units at 2 units/s, so about 12 s
		// if nothing explodes.
		while(walkRight ? creeperGO.transform.localPosition.x < creeperOffscreenPositionRight.x : creeperGO.transform.localPosition.x > creeperOffscreenPositionLeft.x)
		{
			yield return null;
			creeperGO.transform.localPosition += Time.deltaTime * walkSpeed * (walkRight ? Vector3.right : Vector3.left);
			BossScript closestBoss = Singleton<BossController>.instance.GetClosestBoss(creeperGO.transform.position);
			// Only the horizontal distance to the nearest boss's head counts. Within 1.2 units the
			// creeper explodes, which happens at most once per night.
			if(Mathf.Abs(closestBoss.head.transform.position.x - creeperGO.transform.position.x) < explosionRadius)
			{
				// explode!
				Instantiate(creeperPSPrefab, creeperGO.transform.position, Quaternion.identity);
				AudioController.instance.PlaySound(SoundEnum.Explosion3, creeperGO.transform.position);
				closestBoss.ApplyWound(10f, WoundID.Burn, WeaponID.StageWeapon, closestBoss.body, BossActionStateID.Ouch);
				Vector3 explosionDir = closestBoss.body.transform.position - creeperGO.transform.position;
				// The push goes away from the creeper with an extra upward tilt, stays in the XY
				// plane, and is normalised so its strength is always 900.
				explosionDir.y += 1f;
				explosionDir.z = 0f;
				closestBoss.body.AddForce(900f * explosionDir.normalized, ForceMode.Impulse);
				// The creeper goes back offscreen, and the break skips the rest of the walk but
				// still mutes the hiss and starts Dawn.
				creeperGO.transform.localPosition = creeperOffscreenPositionLeft;
				break;
			}
		}

		creeperSound.volume = 0f;

		StartCoroutine(Dawn());
	}

	IEnumerator Dawn()
	{
		Vector4 cloudDifference = cloudDarkColor - cloudColor;
		Vector4 treeDifference = treesDarkColor - Color.white;
		Vector4 worldDifference = worldSpritesDarkColor - Color.white;
		float changeTime = 5f;
		float changeTimer = changeTime;

		while(changeTimer > 0f)
		{
			changeTimer -= Time.deltaTime;
			// This runs Dusk's interpolation in reverse, with percent going from 1 back to 0.
			float percent = changeTimer / changeTime;

			foreach(tk2dSprite sprite in clouds.clouds)
			{
				sprite.color = cloudColor + (Color)(percent * cloudDifference);
			}
			foreach(tk2dSprite sprite in upperTrees.trees)
			{
				sprite.color = Color.white + (Color)(percent * treeDifference);
			}
			foreach(tk2dSprite sprite in lowerTrees.trees)
			{
				sprite.color = Color.white + (Color)(percent * treeDifference);
			}
			foreach(tk2dSprite sprite in worldSprites)
			{
				sprite.color = Color.white + (Color)(percent * worldDifference);
			}

			waterfallLWF.factory.SetMaterialProperty("_Color", Color.white + (Color)(percent * worldDifference));
			Color waterColor = Color.white + (Color)(percent * worldDifference);
			waterColor.a = waterfallPS.startColor.a;
			waterfallPS.startColor = waterColor;
			waterColor = Color.white + (Color)(percent * worldDifference);
			waterColor.a = houseDustPS.startColor.a;
			houseDustPS.startColor = waterColor;

			nightSky.color = new Color(1f, 1f, 1f, percent);
			lights.color = new Color(1f, 1f, 1f, percent);

			yield return null;
		}

		isNightSequence = false;
		// Clearing the flag and starting a new wait completes the cycle.
		waitForNightRoutine = StartCoroutine(WaitForNight());
	}
}
