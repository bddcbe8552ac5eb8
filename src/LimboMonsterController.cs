/*
 * Runs the monster's summoning cycle with LWF animations. Every ten seconds it plays SummonStart
 * unless a finisher is running. When that clip completes, AnimationComplete decides whether this
 * summon gives a weapon pickup or a meteor volley, loops SummonLoop and starts FinishSummon, which
 * ends the summon after two to four seconds. The weapon choice depends on canSpawnWeapons and
 * forceWeaponsNext, which Stage25Feature2Enabler sets. The summon particle object is created only
 * for weapon summons and is exploded and destroyed when the summon ends.
 */
using UnityEngine;
using System.Collections;

public class LimboMonsterController : MonoBehaviour {
	
	public LWFSprite spriteLWF;

	public GameObject meteorPrefab;
	public GameObject[] weaponsAvailableForSpawn;
	public Transform[] meteorSpawns;

	public GameObject summonPS;
	public GameObject summonExplodePS;

	public bool canSpawnWeapons;
	/// <summary>
	/// Set when SummonStart completes, and only while canSpawnWeapons is true. FinishSummon reads
	/// it and clears it.
	/// </summary>
	private bool spawnWeaponNext;

	public bool isRunningFinisher;

	private GameObject currentSummonPS;

	public bool forceWeaponsNext;
	
	// Use this for initialization
	void Start () {
		spriteLWF.animationCompleteDelegate += AnimationComplete;
		StartCoroutine(StartIdle());
		StartCoroutine(SummonAttack());
	}
	
	private void OnDestroy()
	{
		spriteLWF.animationCompleteDelegate -= AnimationComplete;
	}
	
	private IEnumerator StartIdle()
	{
		// Waits one frame so the Idle loop starts on the frame after Start.
		yield return null;
		spriteLWF.PlayAnimation("Idle", LWFAnimationClipType.Loop);
	}
	
	private IEnumerator SummonAttack()
	{
		while (true) {
			// The wait restarts after each check, so a summon skipped during a finisher waits
			// another full ten seconds. The timer does not wait for the previous summon to finish.
			yield return new WaitForSeconds(10);

			if (!isRunningFinisher) {
				spriteLWF.PlayAnimation ("SummonStart");
				AudioController.instance.PlaySound (SoundEnum.Stage25Feature1);
			}
		}
	}

	private IEnumerator FinishSummon()
	{
		yield return new WaitForSeconds(Random.Range(2f,4f));
		spriteLWF.PlayAnimation("SummonEnd");

		if (spawnWeaponNext) {
			spawnWeaponNext = false;

			// The weapon appears half a unit to the right of the summon particle object, which
			// AnimationComplete created because spawnWeaponNext was true.
			GameObject weaponObj = (GameObject)Instantiate (weaponsAvailableForSpawn [Random.Range (0, weaponsAvailableForSpawn.Length)], currentSummonPS.transform.position + Vector3.right * 0.5f, Quaternion.identity);
			if (weaponObj != null) {
				WeaponScript weapon = weaponObj.GetComponent<WeaponScript> ();
				weapon.InitWeapon (0);
				weapon.ApplyCustomization(WeaponCustomizationID.None);
			}
		} else {
			// All three meteors share one spawn point.
			int spawnIndex = Random.Range(0, meteorSpawns.Length);

			for (int i = 0; i < 3; i++) {
				// For i = 0, 1 and 2 the y offsets are -2.5, 0 and +2.5. Each meteor aims at the
				// boss head with the same offset, so the three fly in parallel.
				GameObject meteor = (GameObject) Instantiate(meteorPrefab, meteorSpawns[spawnIndex].position + Vector3.up * 2.5f * (i-1), Quaternion.identity);
				if (meteor != null) {
					Stage25MeteorScript meteorScript = meteor.GetComponent<Stage25MeteorScript>();

					BossScript bossScript = Singleton<BossController>.instance.GetLocalBoss();
					meteorScript.Init(bossScript.head.transform.position + Vector3.up * 2.5f * (i-1));
				}
			}
		}


		// Guarded because meteor summons never create a summon particle object.
		if (currentSummonPS != null) {
			Instantiate(summonExplodePS, currentSummonPS.transform.position + Vector3.right * 0.5f, Quaternion.identity);
			Destroy(currentSummonPS);
			currentSummonPS = null;
		}
	}

	private void AnimationComplete(string animationName)
	{
		if (animationName.Equals("SummonStart")) {
			if (canSpawnWeapons) {
				// forceWeaponsNext guarantees one weapon summon and is then used up. Otherwise a
				// weapon comes on a coin flip.
				spawnWeaponNext = forceWeaponsNext || Random.value < .5f;
				forceWeaponsNext = false;
			}

			if (spawnWeaponNext) {
				// Random x in -6..6 at height 2. Parenting to this object's parent puts it in the
				// same stage space as the monster.
				currentSummonPS = (GameObject) Instantiate(summonPS, new Vector3(Random.Range(-6f,6f),2f,-1) , Quaternion.identity);
				currentSummonPS.transform.parent = transform.parent;
			}

			MainCameraScript mainCamera = Singleton<MainCameraScript>.instance;
			mainCamera.shakeCamera(.35f, 0.005f);

			spriteLWF.PlayAnimation("SummonLoop", LWFAnimationClipType.Loop);
			StartCoroutine(FinishSummon());

		}else if(animationName.Equals("SummonEnd")){
			spriteLWF.PlayAnimation("Idle", LWFAnimationClipType.Loop);
		}
	}
}
