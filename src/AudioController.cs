/*
 * Plays one-shot and looping clips through one scene-wide instance, routing each clip to a mixer
 * group by category. Public overloads take an enum (resolved through a Resources cache) or a clip,
 * or pick one at random from an array. They then funnel into two private PlaySound methods. Those
 * add a fresh AudioSource to a given object, to this controller's object, or to a new temporary
 * object at a world position. Each one-shot source is watched by CleanUpSoundEnum, which removes
 * it after playback and raises endOfSoundClipDelegate. Volume levels change by transitioning mixer
 * snapshots named after SoundLevel values.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;

public class AudioController : MonoBehaviour {
	//static
	static public AudioController instance {get; private set;}

	//delegate
	public delegate void EndOfSoundClipDelegate(string iClipName, int iIntanceID);
	public delegate void EndOfAmbientClipDelegate(string iClipName, int iIntanceID);
	/// <summary>
	/// Static, so listeners can subscribe without a controller reference. It is raised after each
	/// one-shot source is cleaned up, with the clip name and the instance ID of the object that
	/// hosted the source; these are an empty name or 0 when they could not be read.
	/// </summary>
	public static EndOfSoundClipDelegate endOfSoundClipDelegate;
	/// <summary>
	/// Raised by CleanUpCurrentAmbientSounds once per ambient source it destroys, with the same
	/// clip-name and host-ID arguments as the sound delegate.
	/// </summary>
	public static EndOfAmbientClipDelegate endOfAmbientClipDelegate;

	//private
	AudioSource emptyAS;
	//public
	public AudioListener audioListener;
	//Mixers
	public AudioMixer masterMixer;
	/// <summary>
	/// The sound, weapon, UI and player mixers each need a snapshot for every SoundLevel value,
	/// named after it, because the level methods below look snapshots up by that name.
	/// </summary>
	public AudioMixer ambientMixer;
	public AudioMixer soundMixer;
	public AudioMixer playerMixer;
	public AudioMixer weaponMixer;
	public AudioMixer uiMixer;
	//Mixer Groups
	public AudioMixerGroup masterGroup;
    /// <summary>
    /// Routing for new sources: soundGroup for general and 2D sounds, playersGroup for the
    /// PlayBossSound family, weaponsGroup for weapons, uiGroup for UI, and ambientGroup for looping
    /// ambient sources.
    /// </summary>
    public AudioMixerGroup ambientGroup;
    public AudioMixerGroup soundGroup;
	public AudioMixerGroup playersGroup;
	public AudioMixerGroup weaponsGroup;
	public AudioMixerGroup uiGroup;
    //preloaded Lists
    Dictionary<SoundEnum, AudioClip> preloadedSound;
    /// <summary>
    /// Both caches fill lazily on first request and also store null when the resource is missing,
    /// so a missing clip is looked up in Resources only once.
    /// </summary>
    Dictionary<AmbientEnum, AudioClip> preloadedAmbientSound;
	//current ambient sound
	List<AudioSource> currentAmbientSounds;

	//only used to disable audio from the start, probably needs to be changed to a mixer option
	public bool muteSounds {get; private set;}
	/// <summary>
	/// When true, PlayAmbientSound returns the placeholder source instead of starting a loop.
	/// </summary>
	public bool muteAmbientSounds {get; private set;}

    // Intialise startup
    void Awake() {
		// Set in Awake so other components can reach the controller from their own Start; a second
		// controller in the scene would overwrite it.
		instance = this;

		// A clipless placeholder, returned by the play methods when there is nothing to play (an
		// empty array, a null clip, or muted ambient), so callers get an AudioSource rather than
		// null.
		emptyAS = gameObject.AddComponent<AudioSource>();

		preloadedAmbientSound = new Dictionary<AmbientEnum, AudioClip>();
		preloadedSound = new Dictionary<SoundEnum, AudioClip>();
		currentAmbientSounds = new List<AudioSource>();
    }

	void Start(){		
		// Reads GameModel.instance, so that model must exist before this Start runs; boss sounds
		// take the boss level through the player mixer, everything else takes the main level.
		SetPlayerSoundLevel(GameModel.instance.bossSoundLevel);
		SetSoundsLevel(GameModel.instance.mainSoundLevel);
	}

    // Update is called once per frame
    void Update() {
    }

	void Destroy(){
		
	}

    /// <summary>
    /// Enum overloads resolve the clip through the cache, then hand it with soundGroup to the
    /// private PlaySound; a null parent puts the source on the controller's own object.
    /// </summary>
    public AudioSource PlaySound(SoundEnum iAudioEnum, float iVolume) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, null, iVolume, soundGroup);
    }
    public AudioSource PlaySound(SoundEnum iAudioEnum, GameObject iParent = null, float iVolume = 1f) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, iParent, iVolume, soundGroup);
    }
	public AudioSource PlaySound(SoundEnum iAudioEnum, Vector3 iPosition, float iVolume = 1f) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, iPosition, iVolume, soundGroup);
    }


    public AudioSource PlaySound(SoundEnum[] iAudioEnum, float iVolume) {
        if (iAudioEnum.Length < 1) return emptyAS;
        // Integer Random.Range excludes the upper bound, so for an array of 3 the index is 0, 1 or
        // 2; every array overload below picks the same way.
        int i = UnityEngine.Random.Range(0, iAudioEnum.Length);
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum[i]);
        return PlaySound(audioClip, null, iVolume, soundGroup);
    }
    public AudioSource PlaySound(SoundEnum[] iAudioEnum, GameObject iParent = null, float iVolume = 1f) {
        if (iAudioEnum.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudioEnum.Length);
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum[i]);
        return PlaySound(audioClip, iParent, iVolume, soundGroup);
    }
    public AudioSource PlaySound(SoundEnum[] iAudioEnum, Vector3 iPosition, float iVolume = 1f) {
        if (iAudioEnum.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudioEnum.Length);
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum[i]);
        return PlaySound(audioClip, iPosition, iVolume, soundGroup);
    }


    //boss sounds
    public AudioSource PlayBossSound(SoundEnum iAudioEnum, Vector3 iPosition) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        // Fixed at full volume; the overload taking iVolume scales it instead.
        return PlaySound(audioClip, iPosition, 1f, playersGroup);
    }
	/// <summary>
	/// Boss overloads mirror the general ones but output to playersGroup, so their level follows
	/// SetPlayerSoundLevel rather than SetSoundsLevel.
	/// </summary>
	public AudioSource PlayBossSound(SoundEnum iAudioEnum, float iVolume) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, null, iVolume, playersGroup);
    }
    public AudioSource PlayBossSound(SoundEnum iAudioEnum, GameObject iParent = null, float iVolume = 1f) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, iParent, iVolume, playersGroup);
    }
	public AudioSource PlayBossSound(SoundEnum iAudioEnum, Vector3 iPosition, float iVolume = 1f) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, iPosition, iVolume, playersGroup);
    }

    public AudioSource PlayBossSound(SoundEnum[] iAudioEnum, float iVolume) {
        if (iAudioEnum.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudioEnum.Length);
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum[i]);
        return PlaySound(audioClip, null, iVolume, playersGroup);
    }
    public AudioSource PlayBossSound(SoundEnum[] iAudioEnum, GameObject iParent = null, float iVolume = 1f) {
        if (iAudioEnum.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudioEnum.Length);
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum[i]);
        return PlaySound(audioClip, iParent, iVolume, playersGroup);
    }
    public AudioSource PlayBossSound(SoundEnum[] iAudioEnum, Vector3 iPosition, float iVolume = 1f) {
        if (iAudioEnum.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudioEnum.Length);
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum[i]);
        return PlaySound(audioClip, iPosition, iVolume, playersGroup);
    }
	
	
	//Weapon Sound play methods
	public AudioSource PlayWeaponSound(SoundEnum iAudioEnum, float iVolume) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, null, iVolume, weaponsGroup);
    }
    /// <summary>
    /// Weapon overloads mirror the general ones but output to weaponsGroup.
    /// </summary>
    public AudioSource PlayWeaponSound(SoundEnum iAudioEnum, GameObject iParent = null, float iVolume = 1f) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, iParent, iVolume, weaponsGroup);
    }
	public AudioSource PlayWeaponSound(SoundEnum iAudioEnum, Vector3 iPosition, float iVolume = 1f) {
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, iPosition, iVolume, weaponsGroup);
    }

    public AudioSource PlayWeaponSound(SoundEnum[] iAudioEnum, float iVolume) {
        if (iAudioEnum.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudioEnum.Length);
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum[i]);
        return PlaySound(audioClip, null, iVolume, weaponsGroup);
    }
    public AudioSource PlayWeaponSound(SoundEnum[] iAudioEnum, GameObject iParent = null, float iVolume = 1f) {
        if (iAudioEnum.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudioEnum.Length);
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum[i]);
        return PlaySound(audioClip, iParent, iVolume, weaponsGroup);
    }
    public AudioSource PlayWeaponSound(SoundEnum[] iAudioEnum, Vector3 iPosition, float iVolume = 1f) {
        if (iAudioEnum.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudioEnum.Length);
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum[i]);
        return PlaySound(audioClip, iPosition, iVolume, weaponsGroup);
    }

	//UI Sound play methods
	public AudioSource PlayUISound(SoundEnum iAudioEnum, float iVolume = 1f) {
        // UI sounds have no parent or position, so the source sits on the controller's object;
        // they are still 3D (spatialBlend 1) because is2DSound stays false.
        AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        return PlaySound(audioClip, null, iVolume, uiGroup);
    }
	public AudioSource PlayUISound(AudioClip iAudioClip, float iVolume = 1f) {
        return PlaySound(iAudioClip, null, iVolume, uiGroup);
    }

	
	//Sound play methods support
	// ** assumes sounds are preloaded **
	//by Audio clip
	public AudioSource PlaySound(AudioClip iAudio, Vector3 iPosition, float volume = 1f) {
		// Clip overloads bypass the enum cache and play the clip as given; a null clip yields the
		// placeholder.
		return PlaySound(iAudio, iPosition, volume, soundGroup);
    }
    public AudioSource PlaySound(AudioClip iAudio, float iVolume) {
        return PlaySound(iAudio, null, iVolume, soundGroup);
    }
    public AudioSource PlaySound(AudioClip iAudio, GameObject iParent = null, float iVolume = 1f) {
        return PlaySound(iAudio, iParent, iVolume, soundGroup);
    }

    /// <summary>
    /// This array overload has no volume parameter and always plays at full volume.
    /// </summary>
    public AudioSource PlaySound(AudioClip[] iAudio, Vector3 iPosition) {
        if (iAudio.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudio.Length);
        return PlaySound(iAudio[i], iPosition, 1f, soundGroup);
    }
    public AudioSource PlaySound(AudioClip[] iAudio, float iVolume) {
        if (iAudio.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudio.Length);
        return PlaySound(iAudio[i], null, iVolume, soundGroup);
    }
    public AudioSource PlaySound(AudioClip[] iAudio, GameObject iParent = null, float iVolume = 1f) {
        if (iAudio.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudio.Length);
        return PlaySound(iAudio[i], iParent, iVolume, soundGroup);
    }
    
	
	
	//Boss Sound
	public AudioSource PlayBossSound(AudioClip iAudio, float iVolume) {
        return PlaySound(iAudio, null, iVolume, playersGroup);
    }
    public AudioSource PlayBossSound(AudioClip iAudio, GameObject iParent = null, float iVolume = 1f) {
        return PlaySound(iAudio, iParent, iVolume, playersGroup);
    }
	public AudioSource PlayBossSound(AudioClip iAudio, Vector3 iPosition, float iVolume = 1f) {
        return PlaySound(iAudio, iPosition, iVolume, playersGroup);
    }

    public AudioSource PlayBossSound(AudioClip[] iAudio, float iVolume) {
        if (iAudio.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudio.Length);
        return PlaySound(iAudio[i], null, iVolume, playersGroup);
    }
    public AudioSource PlayBossSound(AudioClip[] iAudio, GameObject iParent = null, float iVolume = 1f) {
        if (iAudio.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudio.Length);
        return PlaySound(iAudio[i], iParent, iVolume, playersGroup);
    }
    
	//Weapon Sound
	public AudioSource PlayWeaponSound(AudioClip iAudio, GameObject iParent = null, float iVolume = 1f) {
        return PlaySound(iAudio, iParent, iVolume, weaponsGroup);
    }
	public AudioSource PlayWeaponSound(AudioClip iAudio, Vector3 iPosition, float iVolume = 1f) {
        return PlaySound(iAudio, iPosition, iVolume, weaponsGroup);
    }

    public AudioSource PlayWeaponSound(AudioClip[] iAudio, float iVolume) {
        if (iAudio.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudio.Length);
        return PlaySound(iAudio[i], null, iVolume, weaponsGroup);
    }
    public AudioSource PlayWeaponSound(AudioClip[] iAudio, GameObject iParent = null, float iVolume = 1f) {
        if (iAudio.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudio.Length);
        return PlaySound(iAudio[i], iParent, iVolume, weaponsGroup);
    }
    public AudioSource PlayWeaponSound(AudioClip[] iAudio, Vector3 iPosition, float iVolume = 1f) {
        if (iAudio.Length < 1) return emptyAS;
        int i = UnityEngine.Random.Range(0, iAudio.Length);
        return PlaySound(iAudio[i], iPosition, iVolume, weaponsGroup);
    }


	
	//play 2d sounds
	public AudioSource Play2DSound(SoundEnum iAudioEnum, float iVolume = 1f){
		AudioClip audioClip = LoadSoundFromEnum(iAudioEnum);
        // Passing true leaves spatialBlend at a new source's default of 0, so the listener's
        // distance and the rolloff do not change how it sounds.
        return PlaySound(audioClip, null, iVolume, soundGroup, true);
	}
	public AudioSource Play2DSound(AudioClip iAudio, float iVolume = 1f){
		return PlaySound(iAudio, null, iVolume, soundGroup, true);
	}
	
	
	
	
	//private sound play and cleanup methods
	AudioSource PlaySound(AudioClip iAudioClip, GameObject iParent, float iVolume, AudioMixerGroup iGroup, bool is2DSound = false){
		// A null clip, including a cached missing resource, creates no source at all.
		if(iAudioClip == null) return emptyAS;
		
        AudioSource tempAudioSource;

        // Without a parent the source goes on the controller's object; with one it goes on that
        // object, which outlives the sound because cleanup only destroys hosts named TempGO.
        if (iParent == null) {
	        tempAudioSource = gameObject.AddComponent<AudioSource>();
	    } else {
	        tempAudioSource = iParent.AddComponent<AudioSource>();
	    }


        tempAudioSource.clip = iAudioClip;
        tempAudioSource.volume = iVolume;
        tempAudioSource.loop = false;
		tempAudioSource.outputAudioMixerGroup = iGroup;
		
		// Rolloff is set on every source but only shapes volume once spatialBlend makes the source
		// 3D.
		tempAudioSource.rolloffMode = AudioRolloffMode.Linear;
		if(!is2DSound){
			tempAudioSource.spatialBlend = 1f;
		}

        tempAudioSource.Play();

        // Started on this controller, so cleanup keeps running even if the parent is disabled; if
        // the parent is destroyed first, the coroutine finds a null source and ends without
        // raising the delegate.
        StartCoroutine(CleanUpSoundEnum(tempAudioSource));

        return tempAudioSource;
	}
	
	AudioSource PlaySound(AudioClip iAudioClip, Vector3 iPosition, float iVolume, AudioMixerGroup iGroup, bool is2DSound = false){
		if (iAudioClip == null) return emptyAS;
		
		// CleanUpSoundEnum destroys the host object only when it has this exact name, so both
		// places must use the same string.
		GameObject temporaryAudioHost = new GameObject("TempGO");
        temporaryAudioHost.transform.position = iPosition;
        
        AudioSource tempAudioSource = temporaryAudioHost.AddComponent<AudioSource>();
        
        tempAudioSource.clip = iAudioClip;
        tempAudioSource.volume = iVolume;
        tempAudioSource.loop = false;
		tempAudioSource.outputAudioMixerGroup = iGroup;
		tempAudioSource.rolloffMode = AudioRolloffMode.Linear;
		
		if(!is2DSound){
			tempAudioSource.spatialBlend = 1f;
		}
        tempAudioSource.Play();

		if (tempAudioSource != null) {
			StartCoroutine(CleanUpSoundEnum(tempAudioSource));
		}

        return tempAudioSource;
	}

    /// <summary>
    /// Waits one frame so Play has taken effect, then polls every 0.05 s until the source is gone
    /// or has stopped with its time back at zero; a clip ending mid-interval is removed within
    /// about 0.05 s.
    /// </summary>
    IEnumerator CleanUpSoundEnum(AudioSource iAudioSource) {
        yield return null;

		//iAudioSource could be already gone
		if(iAudioSource == null) yield break;
		
		// Captured before polling, because the host must still be checked after the source
		// component has been destroyed.
		GameObject go = iAudioSource.gameObject;
		
        bool needToDestroyNow = false;
        while (!needToDestroyNow) {
			//iAudioSource could be already gone
			if(iAudioSource == null) {
				needToDestroyNow = true;
			} else if (!iAudioSource.isPlaying && iAudioSource.time <= 0) {	//iAudioSource.time cuz sometimes... audio source might not have been played yet
                needToDestroyNow = true;
            }

	       if (!needToDestroyNow) {
	            yield return new WaitForSeconds(0.05f);
	        }
        }


		//iAudioSource could be already gone
		if(iAudioSource == null) yield break;
		
		// Name and ID are read before Destroy so the delegate still receives them.
		int tempInstanceID = 0;
		string tempClipName = string.Empty;

		if (iAudioSource != null) {
			if (iAudioSource.clip != null) {
				tempClipName = iAudioSource.clip.name;
			}
            if (iAudioSource.gameObject != null) {
				tempInstanceID = iAudioSource.gameObject.GetInstanceID();
            }
		}
		if (iAudioSource != null) {
            Destroy(iAudioSource);	//to force SFX to clean up

		}

        // Only hosts made by the position overload are removed; parents and the controller's
        // object survive, minus this component.
        if (go != null && go.name == "TempGO") {
			Destroy(go);
		}
		
		//call delegate
		if (endOfSoundClipDelegate != null) {
            endOfSoundClipDelegate(tempClipName, tempInstanceID);
        }
    }
	
	//Sound audio load and preloading support
	AudioClip LoadSoundFromEnum(SoundEnum iAudioEnum) {
        // The key is the enum value's name, so Resources needs a clip at Audio/Sounds/ plus that
        // name; Add runs only for an absent key, so it never meets a duplicate.
        AudioClip audioToPlay = null;

		//use preloaded sound instead
		if(preloadedSound.ContainsKey(iAudioEnum) ) {
			audioToPlay = preloadedSound[iAudioEnum];
        } else {
            audioToPlay = Resources.Load("Audio/Sounds/" + iAudioEnum) as AudioClip;
            preloadedSound.Add(iAudioEnum, audioToPlay);
        }
        
        return audioToPlay;
    }
	
	//Ambient Loop Sound play methods
    public AudioSource PlayAmbientSound(AmbientEnum iAudioEnum) {
        AudioClip audioClip = LoadAmbientSoundFromEnum(iAudioEnum);
        return PlayAmbientSound(audioClip, 1f);
    }
    public AudioSource PlayAmbientSound(AmbientEnum iAudioEnum, float iVolume) {
        AudioClip audioClip = LoadAmbientSoundFromEnum(iAudioEnum);
        return PlayAmbientSound(audioClip, iVolume);
    }

    /// <summary>
    /// Looping sources always live on the controller's object and are not given to
    /// CleanUpSoundEnum, so they play until destroyed; each is recorded in currentAmbientSounds.
    /// </summary>
    AudioSource PlayAmbientSound(AudioClip iAudioClip, float iVolume) {
        if (muteAmbientSounds || iAudioClip == null) return emptyAS;

        AudioSource tempAudioSource;
        tempAudioSource = gameObject.AddComponent<AudioSource>();

        tempAudioSource.clip = iAudioClip;
        tempAudioSource.volume = iVolume;
        tempAudioSource.loop = true;
        tempAudioSource.outputAudioMixerGroup = ambientGroup;

        tempAudioSource.Play();

        currentAmbientSounds.Add(tempAudioSource);    //keep track of current ambient sounds

        return tempAudioSource;
    }

    /// <summary>
    /// Destroys each tracked ambient source and raises endOfAmbientClipDelegate for it; the list is
    /// not cleared, so destroyed entries remain and the null check skips them on a later pass.
    /// </summary>
    void CleanUpCurrentAmbientSounds() {
        foreach (AudioSource aAudioSource in currentAmbientSounds)
        {
            if (aAudioSource == null) continue;


            int tempInstanceID = 0;
			string tempClipName = string.Empty;
			
			if (aAudioSource != null) {
				if (aAudioSource.clip != null) {
					tempClipName = aAudioSource.clip.name;
				}
                if (aAudioSource.gameObject != null) {
					tempInstanceID = aAudioSource.gameObject.GetInstanceID();
                }
			}
			if (aAudioSource != null) {
                Destroy(aAudioSource);	//to force SFX to clean up
			}

            if (endOfAmbientClipDelegate != null) {
                endOfAmbientClipDelegate(tempClipName, tempInstanceID);
            }
        }
    }

    //Ambient Sound audio load and preloading support
    AudioClip LoadAmbientSoundFromEnum(AmbientEnum iAudioEnum) {
        AudioClip audioToPlay = null;
        //use preloaded sound instead
        if (preloadedAmbientSound.ContainsKey(iAudioEnum)) {
            audioToPlay = preloadedAmbientSound[iAudioEnum];
        } else {
            // Same caching rule as for sounds, but looked up under Audio/AmbientSounds/.
            audioToPlay = Resources.Load("Audio/AmbientSounds/" + iAudioEnum) as AudioClip;
            preloadedAmbientSound.Add(iAudioEnum, audioToPlay);
        }
        return audioToPlay;
    }
	
	

	//public method
	public void SetSoundsLevel(SoundLevel iLevel){
		// Each mixer looks up the snapshot named after the level and blends to it over 1 second;
		// sound, weapon and UI mixers all take the same level.
		soundMixer.FindSnapshot(iLevel.ToString()).TransitionTo(1f);
		weaponMixer.FindSnapshot(iLevel.ToString()).TransitionTo(1f);
		uiMixer.FindSnapshot(iLevel.ToString()).TransitionTo(1f);
	}
	
	public void SetPlayerSoundLevel(SoundLevel iLevel){
		playerMixer.FindSnapshot(iLevel.ToString()).TransitionTo(1f);
	}

    public void SetOnlyUISoundOn(SoundLevel globalSoundLevel)
    {
        // Sound, weapon and player mixers go to their Mute snapshot while UI keeps the given
        // level; ResetUISound restores all four.
        SoundLevel soundLevel = SoundLevel.Mute;

        this.soundMixer.FindSnapshot(soundLevel.ToString()).TransitionTo(1f);
        this.weaponMixer.FindSnapshot(soundLevel.ToString()).TransitionTo(1f);
        this.playerMixer.FindSnapshot(soundLevel.ToString()).TransitionTo(1f);
        this.uiMixer.FindSnapshot(globalSoundLevel.ToString()).TransitionTo(1f);
    }

    public void ResetUISound(SoundLevel globalSoundLevel, SoundLevel globalPlayerSoundLevel)
    {
        // UI returns to the general level; only the player mixer takes the separate player level,
        // matching how Start sets them.
        this.soundMixer.FindSnapshot(globalSoundLevel.ToString()).TransitionTo(1f);
        this.weaponMixer.FindSnapshot(globalSoundLevel.ToString()).TransitionTo(1f);
        this.playerMixer.FindSnapshot(globalPlayerSoundLevel.ToString()).TransitionTo(1f);
        this.uiMixer.FindSnapshot(globalSoundLevel.ToString()).TransitionTo(1f);
    }
}
