/*
 * Spawns a random meme weapon on each CreateWeapon call and raises a dankness score with every
 * spawn. The score sets the odds of extra wub sounds and of a colour-cycling overlay wobble. A
 * spawn either instantiates one prefab or starts a coroutine that spawns a staggered burst.
 * SelectWeapon resets the score and subscribes to boss deaths, DeselectWeapon and OnDestroy
 * unsubscribe, and a local boss death clears sounds, weapons and coroutines and shows an overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DankMemesWeaponManager : WeaponManager
{
	public AudioClip[] wubs;
	public AudioSource loopedAudio;

	public tk2dSprite overlaySprite;

	public GameObject rektOverlayPrefab;

	public GameObject rainbowTextWeapon;
	public GameObject codTickWeapon;
	public GameObject mountainDewWeapon;
	public GameObject doritosWeapon;
	public GameObject airHornWeapon;
	public GameObject illuminatiWeapon;
	public GameObject lensFlareWeapon;
	public GameObject explosionWeapon;


    public override void SelectWeapon()
    {
		base.SelectWeapon();

		presentDankness = 0;

		overlaySprite.gameObject.transform.position = new Vector3(0,0,-15);
		overlaySprite.color = Vector4.zero;

		BossController.instance.bossDeathDelegate+=BossDeathHandler;
    }


    public override void DeselectWeapon()
    {
		// Deselecting parks the overlay far off screen and transparent, instead of at the origin
		// spot set in SelectWeapon.
		overlaySprite.gameObject.transform.position = new Vector3(999,999,-15);
		overlaySprite.color = Vector4.zero;

		BossController.instance.bossDeathDelegate-=BossDeathHandler;

		loopedAudio.Stop();
		
		base.DeselectWeapon();
    }


	protected override void OnDestroy() {
		BossController.instance.bossDeathDelegate-=BossDeathHandler;
		base.OnDestroy();
	}


	void BossDeathHandler(string iOwnerID, bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown) {
		// Only the local player's boss triggers the cleanup; deaths of other bosses are ignored.
		if (BossController.instance.GetLocalBoss().ownerPlayerID == iOwnerID) {
			Debug.Log("Local boss dead");
			presentDankness = 0;
			// Stopping every coroutine here cancels pending COD tick and rain bursts as well as
			// the overlay colour cycle.
			StopAllCoroutines();

			if (isWobblingCamera) StopCameraWobbles();
			
			foreach (AudioSource wub in activeWubs) {
				if (wub != null) Destroy(wub.gameObject);
			}
			activeWubs.Clear();

			foreach (WeaponScript weaponScript in allActiveWeapons) {
				if (weaponScript != null) Destroy(weaponScript.gameObject);
			}
			loopedAudio.Stop();

			Instantiate(rektOverlayPrefab, new Vector3(0,0,-10), Quaternion.identity);
		}
	}


	private List<AudioSource> activeWubs = new List<AudioSource>();


    public override WeaponScript CreateWeapon(Vector3 spawnPos, Quaternion rotation)
    {
		// A negative maximumCount means no cap; at the cap, creation is either refused or the
		// oldest weapon in the list is destroyed to make room.
		if (maximumCount[weaponLevel] >= 0 && allActiveWeapons.Count >= maximumCount[weaponLevel]) {
			if (maxCountPreventsCreation) {
				// Don't allow another weapon to be created right now
				return null;
			}

			// Remove first weapon
			if (allActiveWeapons[0] != null) {
				allActiveWeapons[0].DestroyWeapon();
			}
		}

		if (BossController.instance.GetLocalBoss().bossDead) return null;

		if (!loopedAudio.isPlaying) loopedAudio.Play();

		// The roll succeeds with probability presentDankness / 75, e.g. 15 gives 20%, and at 75 or
		// more a wub plays on every call; the sources are kept so a boss death can destroy them.
		if (75*Random.value < presentDankness) {
			activeWubs.Add(AudioController.instance.PlaySound(wubs[Random.Range(0,wubs.Length)],Random.insideUnitSphere, 0.5f));
		}

		// A wobble needs dankness above 20, its own roll with the same odds, and no wobble already
		// running.
		if (!isWobblingCamera && presentDankness > 20 && 75*Random.value < presentDankness) {
			StartCameraWobbles(presentDankness);
		}

		GameObject weaponPrefab = null;
		float rand = Random.value;

		// Level 0 adds 0.8 dankness per spawn, higher levels add 1. One roll picks: below 0.13 a
		// COD tick burst (13%), below 0.2 a rain burst (7%), then air horn 7%, illuminati 11%,
		// explosion 12%, lens flare 10%, rainbow text 40%.
		if (weaponLevel == 0) {
			presentDankness += 0.8f;

			if (rand < 0.13f) {
				StartCoroutine(SpawnCODTicks(spawnPos));
				// Burst paths return null even though the coroutine spawns weapons afterwards.
				return null;
			}

			if (rand < 0.2f) {
				StartCoroutine(SpawnRainWeapons(mountainDewWeapon, spawnPos));
				return null;
			}

			if (rand < 0.27f) {
				weaponPrefab = airHornWeapon;
			} else if (rand < 0.38f) {
				weaponPrefab = illuminatiWeapon;
			} else if (rand < 0.5f) {
				weaponPrefab = explosionWeapon;
			} else if (rand < 0.6f) {
				weaponPrefab = lensFlareWeapon;
			} else {
				weaponPrefab = rainbowTextWeapon;
			}
		} else {
			presentDankness += 1;

			if (rand < 0.13f) {
				StartCoroutine(SpawnCODTicks(spawnPos));
				return null;
			}

			if (rand < 0.2f) {
				// Above level 0 the rain burst is Mountain Dew or Doritos with equal odds.
				if (Random.value < 0.5f) {
					StartCoroutine(SpawnRainWeapons(mountainDewWeapon, spawnPos));
				} else {
					StartCoroutine(SpawnRainWeapons(doritosWeapon, spawnPos));
				}
				return null;
			}

			if (rand < 0.27f) {
				weaponPrefab = airHornWeapon;
			} else if (rand < 0.38f) {
				weaponPrefab = illuminatiWeapon;
			} else if (rand < 0.5f) {
				weaponPrefab = explosionWeapon;
			} else if (rand < 0.6f) {
				weaponPrefab = lensFlareWeapon;
			} else {
				weaponPrefab = rainbowTextWeapon;
			}
		}


		GameObject weaponGO = null;
		WeaponScript weaponScript = null;

		weaponGO = Instantiate(weaponPrefab,spawnPos,rotation) as GameObject;
		
		if (weaponGO != null) {
			weaponScript = weaponGO.GetComponent<WeaponScript>();
			if (weaponScript != null) {
				weaponScript.InitWeapon(weaponLevel);
				weaponScript.ApplyCustomization(currentCustomization);
				weaponScript.destroyWeaponDelegate+=WeaponDestroyHandler;
				// Listing the weapon lets the cap and the boss-death cleanup reach it, and the
				// delegate hooks its destruction to this manager's handler.
				allActiveWeapons.Add(weaponScript);
			
				WeaponController.instance.RegisterWeapon(weaponGO);
			}
			else {
				Debug.LogError("Unable to find WeaponScript in <"+weaponGO+">");
			}
		}

		return weaponScript;
    }


	IEnumerator SpawnCODTicks(Vector3 spawnPos) {
		GameObject weaponGO = null;
		WeaponScript weaponScript = null;

		// Integer Random.Range excludes the top, so 3 to 6 ticks; tick i lands within radius i of
		// spawnPos, so the first sits exactly on it and later ones scatter wider.
		int howMany = Random.Range(3,7);

		for (int i = 0; i < howMany; i++) {
			weaponGO = Instantiate(codTickWeapon,spawnPos+(Vector3)(i*Random.insideUnitCircle),Quaternion.identity) as GameObject;
			if (weaponGO != null) {
				weaponScript = weaponGO.GetComponent<WeaponScript>();
				if (weaponScript != null) {
					weaponScript.InitWeapon(weaponLevel);
					weaponScript.destroyWeaponDelegate+=WeaponDestroyHandler;
					allActiveWeapons.Add(weaponScript);
				
					WeaponController.instance.RegisterWeapon(weaponGO);
				}
			}

			yield return new WaitForSeconds(0.05f);	// staggered
		}
	}


	IEnumerator SpawnRainWeapons(GameObject weaponPrefab, Vector3 spawnPos) {
		GameObject weaponGO = null;
		DankMemesRainWeaponScript weaponScript = null;

		int howManyWaves = 4;
		int howManyPerWave = 4;

		Vector3 baseSpawnPos = Vector3.zero;
		Vector3 moveDirection = Vector3.zero;
		Vector3 offset = Vector3.zero;

		bool isHorizontal = false;

		// The spawn point picks where the rain enters: y above -2 the top, below -2 the bottom,
		// exactly -2 the sides; x beyond ±1 picks a corner, otherwise the centre. moveDirection
		// points back across the screen and offset spaces weapons along the wave.
		if (spawnPos.y > -2) {
			if (spawnPos.x > 1) {
				baseSpawnPos = new Vector3(10,10,-0.5f);
				moveDirection = new Vector3(-1,-1,0);
				offset = new Vector3(-1,1,0);
			} else if (spawnPos.x < -1) {
				baseSpawnPos = new Vector3(-10,10,-0.5f);
				moveDirection = new Vector3(1,-1,0);
				offset = new Vector3(-1,-1,0);
			} else {
				baseSpawnPos = new Vector3(0,10,-0.5f);
				moveDirection = new Vector3(0,-1,0);
				offset = new Vector3(-1.5f,0,0);
				isHorizontal = true;
			}
		} else if (spawnPos.y < -2) {
			if (spawnPos.x > 1) {
				baseSpawnPos = new Vector3(10,-10,-0.5f);
				moveDirection = new Vector3(-1,1,0);
				offset = new Vector3(-1,-1,0);
			} else if (spawnPos.x < -1) {
				baseSpawnPos = new Vector3(-10,-10,-0.5f);
				moveDirection = new Vector3(1,1,0);
				offset = new Vector3(-1,1,0);
			} else {
				baseSpawnPos = new Vector3(0,-10,-0.5f);
				moveDirection = new Vector3(0,1,0);
				offset = new Vector3(-1.5f,0,0);
				isHorizontal = true;
			}
		} else if (spawnPos.x < 0) {
			baseSpawnPos = new Vector3(-10,0,-0.5f);
			moveDirection = new Vector3(1,0,0);
			offset = new Vector3(0,1.3f,0);
		} else {
			baseSpawnPos = new Vector3(10,0,-0.5f);
			moveDirection = new Vector3(-1,0,0);
			offset = new Vector3(0,1.3f,0);
		}

		offset = 2*offset;

		for (int i = 0; i < howManyWaves; i++) {
			for (int j = 0; j < howManyPerWave; j++) {
				// howManyPerWave / 2 is integer 2, so multipliers run -2..1 on even waves and
				// -1..2 on odd ones. Example, top centre: -offset is (3,0,0), giving x = -6,-3,0,3
				// and then -3,0,3,6 at y 10.
				weaponGO = Instantiate(weaponPrefab,baseSpawnPos+(j+i%2-howManyPerWave/2)*-offset,Quaternion.identity) as GameObject;
				if (weaponGO != null) {
					weaponScript = weaponGO.GetComponent<DankMemesRainWeaponScript>();
					if (weaponScript != null) {
						weaponScript.InitWeapon(weaponLevel);
						weaponScript.SetMovementVector(moveDirection);
						weaponScript.destroyWeaponDelegate+=WeaponDestroyHandler;
						allActiveWeapons.Add(weaponScript);
					}
				}
			}

			AudioController.instance.PlaySound(new SoundEnum[]{SoundEnum.Swing1,SoundEnum.Swing2,SoundEnum.Swing4},baseSpawnPos);

			// Rows from the top or bottom centre wait 0.25 s between the 4 waves, others 0.15 s;
			// 16 weapons in all.
			yield return new WaitForSeconds(isHorizontal ? 0.25f : 0.15f);	// staggered
		}
	}


	#region WTF Camera
	private float presentDankness = 0;
	private bool isWobblingCamera = false;

	void StartCameraWobbles(float dankness) {
		isWobblingCamera = true;

		MainCameraScript.instance.StartCameraWobbles(dankness);

		StartCoroutine(DoCameraWobbles(dankness));
	}

	void StopCameraWobbles() {
		overlaySprite.color = Vector4.zero;

		isWobblingCamera = false;
	}

	IEnumerator DoCameraWobbles(float dankness) {

		float danknessModifier = dankness/75; // now max dankness is 75!

		int[] rgbColour = { 255, 17, 17 };
		int decrementColour = 0;


		// Three phases each shift 238 units from one channel into the next in 14 frames of 17, so
		// 42 frames in all, ending back at {255,17,17}. The Color reads channels 0, 2, 1 as red,
		// green, blue, at alpha 0.3.
		while (decrementColour<3) {
			int incrementColour = (decrementColour != 2) ? decrementColour + 1 : 0;

			for (int i = 17; i < 255; i += 17) {
				rgbColour[decrementColour] -= 17;
				rgbColour[incrementColour] += 17;

				Color lightColour = new Color(rgbColour[0] / 255f, rgbColour[2] / 255f, rgbColour[1] / 255f, 0.3f);

				overlaySprite.color = lightColour;
				yield return null;
			}

			decrementColour++;
		}
		

		// Clearing the flag lets a later spawn start another wobble.
		StopCameraWobbles();
	}
	#endregion
}
