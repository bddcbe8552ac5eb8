/*
 * Gun that fires in time with music while a touch is held. When the touch begins it aims the gun
 * at the nearest boss's head and starts WubWub, which plays an intro and then LoopTheWubz, which
 * keeps replaying the song. Once the loop runs, FixedUpdate counts audio samples to find each beat
 * at songBPM, and CheckBeatTime fires shots on the beat or part-way through it by following the
 * timing pattern. Moving the touch re-aims; ending it stops the music, resets the beat counters
 * and moves the gun off-screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DubstepGunWeaponManagerScript : GunWeaponManager
{
	bool bowSqueeWubWubWub;
	/// <summary>
	/// At 100 BPM GetWaitTime gives 60 / 100 = 0.6 s per beat.
	/// </summary>
	private float songBPM = 100f;
	public float[] dubBPMs = new float[2];
	public float[] startWubDelay = new float[2];
	public AudioClip[] dubIntros = new AudioClip[2];
	public AudioClip[] dubSongs = new AudioClip[2];
	/// <summary>
	/// Beat lengths to wait between shots; CheckBeatTime walks this with timingCount modulo
	/// timing.Length - 1.
	/// </summary>
	float[] timing = { 1f, 1f, 0.5f, 0.5f, 0.5f, 0.5f, 1f, 1f, 1f, 1f, 1f };
	int timingCount;
	AudioSource currentAudio;
	Vector3 lastEndPos = new Vector3();

	public LWFSprite dubGunLWF;

	//fieldsForTimingBeats
	private int lastSample;
	private int nextSample;
	private float timeUntilNextBeat;
	private bool isLooping;

	BossScript boss;
	ExplodingWhaleWeaponScript whaleScript;

	protected virtual void Start()
	{
		if ( dubGunLWF != null )
		{
			dubGunLWF.animationCompleteDelegate += AnimationCompleteDelegate;
		}
	}

	protected virtual void FixedUpdate()
	{
		if ( isLooping && bowSqueeWubWubWub && currentAudio != null )
		{
			// A playback position behind lastSample, as when a new song copy starts from zero,
			// resets the count.
			if ( ( currentAudio.timeSamples - lastSample ) < 0 )
			{
				lastSample = 0;
			}

			bool wasFullBeat = false;

			// nextSample is one beat in samples, 44100 × 0.6 = 26460 at 44.1 kHz. It is 0 after a
			// reset, so the first looping step counts as a full beat. Overshoot is carried over so
			// beats don't drift: at timeSamples 26500 from lastSample 0, lastSample becomes 26460.
			if ( ( currentAudio.timeSamples - lastSample ) >= nextSample )
			{
				wasFullBeat = true;

				if ( currentAudio.clip != null )
				{
					int extraTime = ( currentAudio.timeSamples - lastSample ) - nextSample;
					lastSample = currentAudio.timeSamples - extraTime;
					nextSample = (int)( currentAudio.clip.frequency * GetWaitTime() );
				}
			}

			// Seconds left until the next beat, used by CheckBeatTime.
			timeUntilNextBeat = (float)( ( lastSample + nextSample - currentAudio.timeSamples ) ) / (float)currentAudio.clip.frequency;
			CheckBeatTime( wasFullBeat );
		}
	}

	private float GetWaitTime()
	{
		return 60.0f / songBPM;
	}

	public override void TouchAction( TouchableObject iTouchedGO, int touchIndex, TouchType iTouchType, Vector3 position )
	{
		bool canStartDubStepTouching = !bowSqueeWubWubWub && coolDownTimer <= 0f;
		lastEndPos = position;

		// The local boss is looked up once and cached.
		if ( !boss )
		{
			boss = Singleton<BossController>.instance.GetLocalBoss();
		}

		if ( iTouchType == TouchType.Began )
		{
			// Looks up an exploding whale by its clone name so each shot can inflate it.
			GameObject whaleWeapon = GameObject.Find( "ExplodingWhaleWeaponPrefab(Clone)" );
			if ( whaleWeapon != null )
			{
				whaleScript = whaleWeapon.GetComponent<ExplodingWhaleWeaponScript>();
			}

			bowSqueeWubWubWub = true;
			isLooping = false;
			timingCount = 0;

			Vector3 touchPos = position;
			touchPos.z = 0f;

			Vector3 aimVector = Vector3.zero;
			BossScript boss = Singleton<BossController>.instance.GetClosestBoss( touchPos );
			if ( boss != null )
			{
				Vector3 diff = boss.head.transform.position - touchPos;
				aimVector = diff.normalized;
				aimVector.z = 0f;
			}

			// The gun sits just in front of or just behind the boss, depending on
			// weaponInFrontOfBoss.
			touchPos.z = ( weaponInFrontOfBoss ? -0.5f : 0.1f );
			transform.position = ( touchPos + aimVector * touchDistanceOffset );

			// rotate ourselves down for this one
			RotateLauncher( aimVector );

			if ( boss != null )
			{

				// Mirrors the gun horizontally so it faces the boss head.
				flipScale = ( boss.head.transform.position.x > transform.position.x ? 1 : -1 );
				Vector3 scale = transform.localScale;
				scale.x = flipScale * Mathf.Abs( scale.x );
				transform.localScale = scale;
			}
			// init our autofire and recoil values
			autoFireTimer = coolDownInitialAutoFire;
			// recoilOrigin is the gun's anchor point; Moved aims from the touch toward it.
			recoilOrigin = transform.position;

			StartCoroutine( "WubWub" );
			if ( dubGunLWF != null )
			{
				dubGunLWF.PlayLoopedClip( 0, 93, 1 );
			}
		}
		else if ( iTouchType == TouchType.Moved )
		{
			// get a temp position to use for our calculations
			Vector3 tempEndPos = position;
			// set the value to our recoil origin so we get a perpendicular direction
			tempEndPos.z = recoilOrigin.z;

			// get our direction
			Vector3 aimVector = recoilOrigin - tempEndPos;
			aimVector.z = 0f;
			// rotate our launcher
			RotateLauncher( aimVector );
		}
		else if ( iTouchType == TouchType.Ended )
		{
			// Ending the touch clears all beat-tracking state so the next press starts from the
			// top of the pattern.
			StopCoroutine( "WubWub" );
			StopCoroutine( "LoopTheWubz" );
			currentTimeStep = 0;
			timeStepAccumulator = 0;
			timingCount = 0;
			lastSample = 0;
			nextSample = 0;
			isLooping = false;
			if ( currentAudio != null )
			{
				currentAudio.Stop();
				currentAudio = null;
			}
			if ( coolDownTimer <= 0f )
			{
				bowSqueeWubWubWub = true;
			}
		}

		if ( iTouchType == TouchType.Ended )
		{
			bowSqueeWubWubWub = true;
			// On release the gun is moved off-screen and both the recoil and shell-cover timers
			// are set to -1.
			transform.position = GameConstants.POS_OFF_SCREEN;
			recoilStart = -1f;
			shellCoverStart = -1f;
		}
	}

	public void AnimationCompleteDelegate( string completedClip )
	{
		// Whichever LWF clip completes, playback moves on to PlayLoopedClip(94, 8, 0).
		dubGunLWF.PlayLoopedClip( 94, 8, 0 );
	}

	private float currentTimeStep;
	private float timeStepAccumulator;
	void CheckBeatTime( bool wasFullBeat )
	{
		// tempTime is the fraction of the current beat that has passed; at 0.6 s per beat with
		// 0.15 s left it is 0.75.
		float tempTime = ( GetWaitTime() - timeUntilNextBeat ) / GetWaitTime();
		int currentTiming = timingCount % ( timing.Length - 1 );

		if ( currentTiming == 0 )
		{
			currentTimeStep = 0f;
		}

		// A shot fires once tempTime passes accumulator + timing step, or on a full-beat frame
		// when that sum is a whole number. A 0.5 step fires half-way through the beat; a following
		// 0.5 makes the sum 1.0 and fires on the next beat.
		if ( ( currentTimeStep + tempTime ) > ( currentTimeStep + timeStepAccumulator + timing[currentTiming] ) ||
			( ( currentTimeStep + timeStepAccumulator + timing[currentTiming] ) % 1 == 0 && wasFullBeat != false ) )
		{
			timeStepAccumulator += timing[currentTiming];
			timingCount++;
			// Each shot aims from the last touch position toward the gun.
			Vector3 aimVector = transform.position - lastEndPos;
			aimVector.z = 0f;
			aimVector = aimVector.normalized;

			FireGun( aimVector, false );
			if ( dubGunLWF != null )
			{
				dubGunLWF.PlayLoopedClip( 103, 41, 1 );
			}
			Singleton<MainCameraScript>.instance.shakeCamera( 0.2f, 0.03f );

			if ( whaleScript != null )
			{
				whaleScript.InflateForObjective();
			}
		}

		if ( wasFullBeat )
		{
			// At every full beat the shots' accumulated beat lengths move into currentTimeStep, so
			// the next beat's fractions start again from zero.
			currentTimeStep += timeStepAccumulator;
			timeStepAccumulator = 0f;
		}
	}

	public IEnumerator WubWub()
	{
		// Only the first entry of each intro, delay and song array is played.
		currentAudio = AudioController.instance.PlaySound( dubIntros[0] );
		yield return new WaitForSeconds( startWubDelay[0] );
		StartCoroutine( "LoopTheWubz" );
		isLooping = true;
	}

	public IEnumerator LoopTheWubz()
	{
		while ( true )
		{
			currentAudio = AudioController.instance.PlaySound( dubSongs[0] );

			// Clip length in seconds is samples / frequency. The next copy starts 0.07 s before
			// the current one ends, and currentAudio then follows the new copy.
			float clipLength = ( (float)dubSongs[0].samples ) * ( 1f / (float)dubSongs[0].frequency );
			clipLength -= 0.07f;
			yield return new WaitForSeconds( clipLength );
		}
	}
}
