/*
 * Drives a boss-side character that, five seconds after start, rips the ceiling away and then
 * launches a fart or punch attack every 15 to 20 seconds while isRunningFinisher is false. Each
 * attack coroutine only starts a "Start" clip on both sprites. AnimationComplete, subscribed to
 * the front sprite, reacts when that clip ends: it plays the matching "End" clip and applies the
 * effects and damage. When the "End" clip ends, it returns both sprites to Idle. Other scripts set
 * and clear isRunningFinisher, and the flag gates new attacks.
 */
using UnityEngine;
using System.Collections;

public class BigJoeController : MonoBehaviour {

	public LWFSprite bossFrontLWF;
	public LWFSprite bossBackLWF;
	public GameObject ceilingContainer;
	public tk2dSprite ceilingSprite;
	public ParticleSystem ceilingPS;

	public Transform punchAttackPos;
	public Transform fartAttackPos;
	public GameObject punchAttackPS;
	public ParticleSystem fartPS;
	public GameObject fartSpawnPS;

	/// <summary>
	/// Number of damage ticks in DoFartPS; the 10-second fart is split into this many equal waits.
	/// </summary>
	private int ATTACK_COUNT = 5;
	public float attackRadius = 1.0f;

	/// <summary>
	/// Set by other scripts during a boss finisher; while true, RandomAttack skips its pick.
	/// </summary>
	[HideInInspector]
	public bool isRunningFinisher;
	
	// Use this for initialization
	void Start () {
		// Only the front sprite reports completion, so its clip timing drives both sprites;
		// OnDestroy removes this handler.
		bossFrontLWF.animationCompleteDelegate += AnimationComplete;
		StartCoroutine("StartIdle");
		StartCoroutine("RipCeilingOff");
	}

	void OnDestroy() 
	{
		bossFrontLWF.animationCompleteDelegate -= AnimationComplete;
	}

	/// <summary>
	/// Waits one frame before starting the looping Idle on both sprites.
	/// </summary>
	IEnumerator StartIdle(){
		yield return null;
		
		PlayAnimation("Idle", LWFAnimationClipType.Loop);
	}
	
	/// <summary>
	/// The ceiling rises about 0.07 units over 1 second with a shake and an earthquake sound. Then
	/// come the explosion, the boss going Dizzy and the sprite spin, and the container flies
	/// diagonally at 30 units per second per axis for 0.5 seconds, about 15 units each way, before
	/// being hidden. Only after that does RandomAttack begin.
	/// </summary>
	IEnumerator RipCeilingOff(){
		yield return new WaitForSeconds(5.0f);
		
		MainCameraScript camScript = Singleton<MainCameraScript>.instance;	
		camScript.shakeCamera(0.35f, 0.005f);
		
		AudioSource audio = AudioController.instance.PlaySound (SoundEnum.Earthquake);
		
		ceilingPS.Play(true);
		float totalTime = 0f;
		Vector3 moveVector = Vector3.up * 0.07f;

		while(totalTime < 1f){
			totalTime += Time.deltaTime;
			
			ceilingContainer.transform.position = ceilingContainer.transform.position + moveVector * Time.deltaTime;
			
			yield return null;
		}

		ceilingPS.Stop(true);
		// The earthquake source is stopped and removed before the explosion sound replaces it.
		if(audio != null){
			audio.Stop();
			Destroy(audio);
		}
		
		audio = AudioController.instance.PlaySound (SoundEnum.Explosion6);
		audio.volume = 1.5f;

		Singleton<BossController>.instance.GetLocalBoss().bossActionMachine.PlayState(BossActionStateID.Dizzy);

		Utils.RotateBy(ceilingSprite.gameObject, Vector3.back * 100f, 0.5f);

		totalTime = 0f;
		moveVector = (Vector3.right + Vector3.up) * 30f;
		while(totalTime < 0.5f){
			totalTime += Time.deltaTime;
			
			ceilingContainer.transform.position = ceilingContainer.transform.position + moveVector * Time.deltaTime;
			
			yield return null;
		}
		ceilingContainer.SetActive(false);
		
		StartCoroutine("RandomAttack");
	}
	
	private void PlayAnimation(string animationName, LWFAnimationClipType type){
		bossFrontLWF.PlayAnimation(animationName, type, 0);
		bossBackLWF.PlayAnimation(animationName, type, 0);
	}
	
	/// <summary>
	/// Each pass waits 15 to 20 seconds, then a coin flip picks fart or punch; during a finisher
	/// neither starts and the loop just waits again.
	/// </summary>
	IEnumerator RandomAttack(){
		while(true){
			yield return new WaitForSeconds(Random.Range(15.0f, 20.0f));
			
			if(Random.value > 0.5f && !isRunningFinisher){
				StartCoroutine("FartAttack");
			}
			else if(!isRunningFinisher){
				StartCoroutine("PunchAttack");
			}
		}
	}
	
	/// <summary>
	/// Damage comes later: AnimationComplete starts DoFartPS once "FartStart" ends.
	/// </summary>
	IEnumerator FartAttack(){
		PlayAnimation("FartStart", LWFAnimationClipType.PlayOnce);

		yield return new WaitForSeconds(0.6f);

		AudioSource source = Singleton<BossController>.instance.GetLocalBoss().PlaySound(BossSound.Fart4);
		source.pitch = Random.Range(0.6f, 0.8f);
		
		MainCameraScript camScript = Singleton<MainCameraScript>.instance;	
		camScript.shakeCamera(0.35f, 0.008f);
		
		yield return null;
	}
	
	IEnumerator PunchAttack(){
		PlayAnimation("PunchStart", LWFAnimationClipType.PlayOnce);
		
		yield return null;
	}
	
	void AnimationComplete(string animationName){
		if(animationName.Equals ("FartStart")){
			PlayAnimation("FartEnd", LWFAnimationClipType.PlayOnce);

			// Stopping first restarts the cloud instead of running two damage loops at once.
			StopCoroutine("DoFartPS");
			StartCoroutine("DoFartPS");
		}
		else if(animationName.Equals ("PunchStart")){
			PlayAnimation("PunchEnd", LWFAnimationClipType.PlayOnce);
			
			if(punchAttackPS != null){
				Instantiate(punchAttackPS, punchAttackPos.position, Quaternion.identity);
			}
			
			AudioSource source = AudioController.instance.PlaySound (SoundEnum.Punch1);
			source.pitch = Random.Range(0.2f, 0.4f);
			
			MainCameraScript camScript = Singleton<MainCameraScript>.instance;	
			camScript.shakeCamera(0.8f, 0.02f);

			// Casts a sphere of attackRadius from the punch point along +Z. The first collider
			// tagged as a body part takes 3 damage and makes the boss play Ouch, and the break
			// limits each punch to one hit.
			RaycastHit[] hits = Physics.SphereCastAll(punchAttackPos.position, attackRadius, Vector3.forward, Mathf.Infinity, 16384);
			foreach(RaycastHit hit in hits){
				if(hit.collider.tag.Equals(GameConstants.TAG_BODY_PART)){
					BodyPart bodyPart = hit.collider.gameObject.GetComponent<BodyPart>();
					bodyPart.bossScript.AttackBoss(3f, 0f, WoundID.Bruise, WeaponID.None, bodyPart, BossActionStateID.Ouch);
					break;
				}
			}
		}

		if(animationName.Equals ("FartEnd") || animationName.Equals ("PunchEnd")){
			
			PlayAnimation("Idle", LWFAnimationClipType.Loop);
		}
	}
	
	/// <summary>
	/// With ATTACK_COUNT at 5, it waits 2 seconds between hits, so the boss head is hit five times
	/// over 10 seconds before the particles stop. The target is always the local boss's head,
	/// whatever fartAttackPos is.
	/// </summary>
	IEnumerator DoFartPS(){
		fartPS.Play(true);
		
		if(fartSpawnPS != null){
			Instantiate(fartSpawnPS, fartAttackPos.position, Quaternion.identity);
		}
		
		BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
		for(int attacks = 0; attacks < ATTACK_COUNT; attacks++){
			yield return new WaitForSeconds(10.0f / ATTACK_COUNT);
			
			boss.AttackBoss(3f, 0f, WoundID.Bruise, WeaponID.None, boss.head, BossActionStateID.Disgusted);
		}
		
		fartPS.Stop(true);
	}
}
