/*
 * Runs a speaker weapon through a loop of playing and resting. After musicGap seconds it turns on
 * its EQ sprites and lights, targets the closest boss, and plays a random clip for that clip's
 * listed length. While the clip plays, both speakers swell along a cubic curve. On reaching
 * maxSpeakerScale they emit particles, damage the targeted boss's body and explode, then shrink
 * back and swell again. When the play time ends, the visuals switch off, the speakers ease back to
 * normal size and the next clip is scheduled, with playTime, growing, growTime and clipPending
 * carrying this state between calls.
 */
using UnityEngine;
using System.Collections;

public class SpeakerWeaponScript : WeaponScript
{
	public GameObject speaker1;
	public GameObject speaker2;
	public float maxSpeakerScale;
	public float growRate;
	public float growTime;
	public float translation;
	public bool growing = true;
	public AudioClip[] musicClips;
	public float[] musicClipLength;
	public float musicGap;
	public float numOfTunes;
	private float numOfTunesPlayed;
	private float playTime;
	private bool clipPending;

	public float speakerRelaxFraction;
	public float speakerRelaxTime;
	public ParticleSystem[] speakerParticleSystems;
	public tk2dSprite[] EqSprites;
	public string[] EqSpriteNames;
	public GameObject[] lights;
	private BossScript boss;

	private AudioSource playingClip;

	public void Start()
	{
		growing = true;
		growTime = 0;
		playTime = 0;
		clipPending = true;
		 // clipPending stays true until the coroutine starts a clip, which keeps Update's rest
		 // branch from running before the first clip.
		 StartCoroutine(ChooseMusicClip());
		 playingClip = null;
	}

	public void Update()
	{
		if (playTime > 0)
		{
			playTime -= Time.deltaTime;
			if (growing == true)
			{
				
				growTime += Time.deltaTime;
				// Scale per axis is 1 + growRate * (growTime + translation)^3; for example,
				// growRate 0.5, translation 0 and growTime 2 give 5.
				speaker1.transform.localScale = Vector3.one + (Vector3.one * (growTime + translation) * (growTime + translation) * (growTime + translation) * growRate);
				speaker2.transform.localScale = speaker1.transform.localScale;
				// Only the x axis decides the peak, and the same scale is applied to both
				// speakers.
				if (speaker1.transform.localScale.x >= maxSpeakerScale)
				{
					foreach (tk2dSprite EqSprite in EqSprites)
					{
						Utils.ChangeSprite(EqSprite, EqSpriteNames[Random.Range(0, EqSpriteNames.Length)]);
					}
					// Emission, damage and the explosion repeat once for each particle system in
					// the array.
					foreach (ParticleSystem speakerParticleSystem in speakerParticleSystems)
					{
						   speakerParticleSystem.Emit(1);
						   if (boss != null)
					boss.AttackBoss(damage[weaponLevel], coinsPerHit[weaponLevel], woundID, weaponID, boss.body, actionStateID);
					DoExplosion();
					}
					growing = false;
				}
			} else
			{
				// Shrinking runs the same curve backward until growTime reaches zero, and then
				// growth resumes.
				growTime -= Time.deltaTime;
				speaker1.transform.localScale = Vector3.one + (Vector3.one * (growTime + translation) * (growTime + translation) * (growTime + translation) * growRate);
				speaker2.transform.localScale = speaker1.transform.localScale;
				if (growTime <= 0)
				{
					growing = true;
				}
			}
		} else
		{
			// The rest branch runs after the clip time is spent and until a new clip is requested.
			if (!clipPending)
			{
				// Clear what is left of particles...
				if (speakerParticleSystems[0].isPlaying
						|| speakerParticleSystems[1].isPlaying)
				{
					foreach (ParticleSystem speakerParticleSystem in speakerParticleSystems)
					{
						speakerParticleSystem.Clear();
					}
				}
				
					
				foreach (tk2dSprite EqSprite in EqSprites)
				{
					EqSprite.gameObject.SetActive(false);
				}
				foreach (GameObject light in lights)
				{
					light.SetActive(false);
				}
				// The fraction builds up, so the slerp toward unit scale tightens every frame and
				// reaches the target after at most speakerRelaxTime seconds.
				speakerRelaxFraction += Time.deltaTime / speakerRelaxTime;
				speaker1.transform.localScale = Vector3.Slerp(speaker1.transform.localScale,
					Vector3.one, speakerRelaxFraction);
				speaker2.transform.localScale = speaker1.transform.localScale;

				// Once the x scale is 1 or below, the relax state resets and clipPending blocks
				// this branch until the coroutine clears it.
				if (speaker1.transform.localScale.x <= 1)
				{
					speakerRelaxFraction = 0;
					this.transform.localScale = Vector3.one;
					// When the speakers have cooled down, play another music clip
					clipPending = true;
					StartCoroutine(ChooseMusicClip());
				}
			}
		}
	}

	IEnumerator ChooseMusicClip()
	{
		yield return new WaitForSeconds(musicGap);
		foreach (tk2dSprite EqSprite in EqSprites)
		{
			EqSprite.gameObject.SetActive(true);
		}
		foreach (GameObject light in lights)
		{
			light.SetActive(true);
		}
		boss = Singleton<BossController>.instance.GetClosestBoss(transform.position);
		speakerRelaxFraction = 0;
		numOfTunesPlayed++;
		// musicClipLength must match musicClips index for index.
		int clipIndex = Random.Range(0, musicClips.Length);
		playingClip = AudioController.instance.PlayWeaponSound(musicClips[clipIndex], transform.position);
		// Setting playTime above zero switches Update into the play branch.
		playTime = musicClipLength[clipIndex];
		clipPending = false;
	}

	void OnDestroy() {
		Debug.LogError("DESTROY");
		if(playingClip != null) {
			// Destroys the AudioSource component that PlayWeaponSound returned, not its game
			// object.
			Destroy(playingClip);
		}
	}

}
