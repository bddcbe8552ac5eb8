/*
 * Periodically fires two lasers at the local boss. A coroutine waits 10 to 15 seconds, laughs and
 * shows red eyes, and a second later turns on the lasers, the hit effect and a looping sound.
 * StopShooting, invoked shotTime later, turns them all off. While shooting, Update aims both beams
 * at the boss head, stretches them to reach it and deals damage on a fixed interval.
 */
using UnityEngine;
using System.Collections;

public class Stage28LaserEyes : MonoBehaviour
{
	public GameObject laser1;
	private tk2dSprite laserImage1;
	public GameObject laser2;
	private tk2dSprite laserImage2;
	public GameObject redEyes;
	
	public GameObject hitPS;
	private float currentHitTime;
	
	private BossScript boss;
	
	private bool shooting;
	
	public float multi = 1;
	public float minTimeBetweenShot = 10f;
	public float maxTimeBetweenShot = 15f;
	public float shotTime = 5f;
	public float deltaHitBoss = 1f;
	private AudioSource laserLoop;
	
	// Use this for initialization
	void Start ()
	{
		laserImage1 = laser1.GetComponentInChildren<tk2dSprite>();
		laserImage2 = laser2.GetComponentInChildren<tk2dSprite>();
		
		boss = Singleton<BossController>.instance.GetLocalBoss();
		shooting = false;
		redEyes.SetActive(false);
		
		laser1.SetActive(false);
		laser2.SetActive(false);
		hitPS.SetActive(false);
		
		StartCoroutine("StartShooting");
	}
	
	IEnumerator StartShooting() {
		while(true) {
			// The next wait starts as soon as a volley begins, so shotTime counts toward the gap
			// between volleys.
			yield return new WaitForSeconds (Random.Range(minTimeBetweenShot, maxTimeBetweenShot));
			
			AudioController.instance.PlaySound(SoundEnum.EvilLaugh1, gameObject, 0.1f);
			redEyes.SetActive(true);
			
			yield return new WaitForSeconds (1);
			laser1.SetActive(true);
			laser2.SetActive(true);
			hitPS.SetActive(true);
			currentHitTime = deltaHitBoss;
			shooting = true;
			
			Invoke("StopShooting", shotTime);
			// Any previous loop is removed first, so only one looping sound plays at a time.
			if(laserLoop != null)
				Destroy(laserLoop);
			laserLoop = AudioController.instance.PlaySound(SoundEnum.LaserLoop, gameObject, 0.1f);
			laserLoop.loop = true;
		}
	}
	
	void StopShooting() {
		if(laserLoop != null)
			Destroy(laserLoop);
		
		shooting = false;
		laser1.SetActive(false);
		laser2.SetActive(false);
		hitPS.SetActive(false);
		redEyes.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(shooting) {
			if(boss == null) {
				boss = Singleton<BossController>.instance.GetLocalBoss();
			}
		
			if(boss != null) {
			
				currentHitTime -= Time.deltaTime;
				if(currentHitTime <= 0) {
					//hit boss
					boss.AttackBoss(5, 3, WoundID.Burn, WeaponID.None, boss.head, BossActionStateID.Ouch);
					// Adding the interval instead of resetting it keeps the cadence even when a
					// frame overshoots the timer.
					currentHitTime += deltaHitBoss;
				}	
		
				//set rotation and scale, make sure it align to boss
				Vector3 dis = boss.head.transform.position - (laser1.transform.position + laser2.transform.position)/2.0f;
				dis.z = 0;
				Quaternion lookAtQ = Quaternion.LookRotation(dis, Vector3.back);
				// With x and y zeroed, only the rotation about the z axis is kept, so the beams
				// turn within the xy plane.
				lookAtQ.x = 0;
				lookAtQ.y = 0;
				laser1.transform.rotation = lookAtQ;
				laser2.transform.rotation = lookAtQ;
				float distance = dis.magnitude;
				Vector3 s = laserImage1.scale;
				// For example, a distance of 10 with multi 1 gives a y scale of 3.6.
				s.y = distance * multi-6.4f;
				laserImage1.scale = s;
				laserImage2.scale = s;
				
				// The hit effect sits 1.1 units short of the head along the beam.
				Vector3 hitPSPos = boss.head.transform.position - dis.normalized * 1.1f;
				hitPSPos.z -= 0.1f;
				hitPS.transform.position = hitPSPos;
			}
		}
	}
}
