/*
 * Runs a coffin that shakes after a random cooldown and can then be tapped open; holding the
 * dragged boss inside it for a second turns the boss into a skeleton. CanOpen resets the doors and
 * either starts a new cooldown or starts shaking. Update makes that switch once the cooldown ends
 * and no battle sequence runs. The trigger callbacks count the hold, PlayChangeAnim swaps the boss
 * for a skeleton with the same owner, HP and last kill time, and PlayChangeBackAnim swaps it back
 * after skeletonTime.
 */
using UnityEngine;
using System.Collections;

public class CoffinBoxScript : MonoBehaviour 
{
	private TouchableObject toucher;
	
	public GameObject doorOpen;
	public GameObject doorClose;
	
	public BoxCollider doorCollider;
	public BoxCollider holdCollider;
	
	public float minTimeBetween;
	public float maxTimeBetween;
	private float currentTimeBetween;
	
	public float skeletonTime;
	
	private float currentHoldTimer;
	
	private BossScript boss;
	
	private float holdTime = 1.0f;
	
	private bool waitingToOpen = true;
	
	private void Start()
	{
		toucher = GetComponent<TouchableObject>();
		if (toucher)
		{
			toucher.touchEventDelegate += Touched;
		}
		
		CanOpen (false);
	}
	
	private void Update()
	{
		if(currentTimeBetween > 0.0f)
		{
			currentTimeBetween -= Time.deltaTime;
		}
		else if(waitingToOpen)
		{
			// Keeps polling each frame until the battle sequence ends; CanOpen(true) clears
			// waitingToOpen, so this branch then stops.
			if ( !Singleton<BossBattleController>.instance.isDoingBattleSequence)
			{
				CanOpen (true);
			}
		}
	}
	
	private void Destroy()
	{
		if (toucher)
		{
			toucher.touchEventDelegate -= Touched;
		}
		StopCoroutine("Shake");
		StopCoroutine("PlayChangeAnim");
		StopCoroutine("PlayChangeBackAnim");
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) 
	{
		if (iTouchType == TouchType.Began && doorClose.activeSelf)
		{
			doorCollider.enabled = false;
			holdCollider.enabled = true;
			
			doorOpen.SetActive(true);
			doorClose.SetActive(false);
			
			StopCoroutine("Shake");
			
			AudioController.instance.PlaySound(SoundEnum.CasketOpening);
			
			// Clears the tilt left by the stopped Shake coroutine.
			transform.rotation = Quaternion.identity;
		}
	}
	
	public void CanOpen(bool iCanOpen)
	{
		waitingToOpen = !iCanOpen;
		
		doorCollider.enabled = iCanOpen;
		doorOpen.SetActive(false);
		doorClose.SetActive(true);
		holdCollider.enabled = false;
		
		if(!iCanOpen)
		{
			currentTimeBetween = Random.Range(minTimeBetween, maxTimeBetween);
			
			StopCoroutine("Shake");
		}
		else
		{
			StartCoroutine("Shake");
		}
	}
	
	public void OnTriggerEnter(Collider iCollider)
	{
		if(iCollider.CompareTag(GameConstants.TAG_BODY_PART))
		{
			boss = iCollider.GetComponentInParent<BossScript>();
			
			// Only a boss that is being dragged starts the one-second hold; the boss found here is
			// kept for OnTriggerStay.
			if(boss != null && boss.isBeingDragged)
			{
				currentHoldTimer = holdTime;
			}
		}
	}
	
	public void OnTriggerStay(Collider iCollider)
	{
		// The timer only counts down while a body part stays inside; leaving pauses it until the
		// next enter restarts it at holdTime.
		if(currentHoldTimer > 0.0f && iCollider.CompareTag(GameConstants.TAG_BODY_PART))
		{
			currentHoldTimer -= Time.deltaTime;
			
			if(currentHoldTimer <= 0.0f)
			{
				if(boss != null)
				{
					holdCollider.enabled = false;
					
					StartCoroutine("PlayChangeAnim");
				}
			} 
		}
	}
	
	IEnumerator Shake()
	{
		Quaternion rot = Quaternion.identity;
		Vector3 newRot = rot.eulerAngles;
		float timePassed = 0.0f;
		
		AudioController.instance.PlaySound(SoundEnum.CasketShake);
		
		while(true)
		{
			// timePassed grows by 0.3 per cycle, so the sound repeats after four cycles, every 1.2
			// seconds.
			if(timePassed >= 1.0f)
			{
				AudioController.instance.PlaySound(SoundEnum.CasketShake);
				timePassed = 0.0f;
			}
			
			newRot.z = 0.7f;
			rot.eulerAngles = newRot;
			transform.rotation = rot;
			yield return new WaitForSeconds(0.15f);
			
			newRot.z = -0.7f;
			rot.eulerAngles = newRot;
			transform.rotation = rot;
			yield return new WaitForSeconds(0.15f);
			
			timePassed += 0.3f;
		}
	}
	
	IEnumerator PlayChangeAnim()
	{
		StopCoroutine("PlayChangeBackAnim");
		
		doorOpen.SetActive(false);
		doorClose.SetActive(true);
		
		// The stats are read before RemoveBoss so the skeleton can carry on with the same owner,
		// HP and last kill time.
		BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
		string id = boss.ownerPlayerID;
		float hp = boss.currentHP;
		float lkt = boss.lastKillTime;
		
		Singleton<BossController>.instance.RemoveBoss(boss);
		
		StartCoroutine("Shake");
		
		yield return new WaitForSeconds(3.0f);
		
		StopCoroutine("Shake");
		
		transform.rotation = Quaternion.identity;
		
		doorOpen.SetActive(true);
		doorClose.SetActive(false);
		
		Singleton<BossController>.instance.SpawnSpecialBoss(BossSpecialType.SKELETON, boss.currentBossInfo, id, transform.position, hp, lkt);
		
		yield return new WaitForSeconds(1.0f);
		
		// Restarts the cooldown, while the skeleton stays until PlayChangeBackAnim ends.
		CanOpen (false);
		
		StartCoroutine("PlayChangeBackAnim");
	}
	
	IEnumerator PlayChangeBackAnim()
	{
		yield return new WaitForSeconds(skeletonTime);
		
		ChangeBossBacktoNormal();
	}
	
	private void ChangeBossBacktoNormal()
	{
		BossScript boss = Singleton<BossController>.instance.GetLocalBoss();
		// Only a local boss still tagged Skeleton is swapped back, respawned at the origin with
		// the HP it has at that moment.
		if(boss != null && boss.tag == "Skeleton")
		{
			string id = boss.ownerPlayerID;
			float hp = boss.currentHP;
			float lkt = boss.lastKillTime;
			Singleton<BossController>.instance.SpawnBoss(boss.currentBossInfo, id, Vector3.zero, hp, lkt, true);
		}
	}
}
