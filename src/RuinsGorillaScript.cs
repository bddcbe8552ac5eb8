/*
 * Sends a gorilla in at x = -screenWidth every 20 to 29 seconds to pound the ground. Its animation
 * queue holds five PoundLoop clips, and the end of each one moves the box collider into place and
 * arms it. A boss body part touching the armed collider is flung upward but takes damage only once
 * per visit. The end of the Exit clip hides the gorilla.
 */
using UnityEngine;
using System.Collections;

public class RuinsGorillaScript : MonoBehaviour {
	
	public LWFSprite gorillaLWF;	
	
	private bool canAttack;
	private bool hasAttacked;
	
	public BoxCollider gorillaCollider;
	
	public GameObject bloodPS;
	public ParticleSystem dirtPS;
	
	private Vector3 colliderInPosition;
	private Vector3 colliderOutPosition;

	private float screenWidth = 5f;
		
	public int dropCoins = 5;
	public int damage = 7;
		
	public float shakeIntensity = 1f;
	public float shakeDecay = 0.1f;
	
	// Use this for initialization
	void Start () {
		
		StartCoroutine(RandomlyAttack());
		
		// Horizontal placement uses the world x of a point 90 percent across the top of the view,
		// and the gorilla and its active collider sit at the negated value.
		Vector3 cameraCorner = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 1f));
		screenWidth = cameraCorner.x;
		
		gorillaLWF.animationCompleteDelegate += AnimationEndDelegate;		

		Vector3 gorillaPos = gorillaLWF.transform.position;
		gorillaPos.x = -screenWidth;
		gorillaPos.z = -0.5f;
		gorillaLWF.transform.position = gorillaPos;
		
		colliderInPosition = new Vector3(-screenWidth, 0.0f, 0.1f - gameObject.transform.position.z);
		// Parking the collider center at x -100 keeps it far from anything between pounds.
		colliderOutPosition = new Vector3(-100f, 0.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	private IEnumerator RandomlyAttack() {
		while (true) {
			yield return new WaitForSeconds(Random.Range(20, 30));
			
			// A visit is skipped while the collider is still armed.
			if (!canAttack) {
				EnterGorilla();
			}

		}
	}
	
	private void EnterGorilla() {
		hasAttacked = false;
		
		gorillaCollider.center = colliderOutPosition;
		
		gorillaLWF.gameObject.SetActive(true);
		
		gorillaLWF.PlayAnimation("Enter", LWFAnimationClipType.PlayOnce, 0);
		gorillaLWF.QueueAnimation("Idle", LWFAnimationClipType.PlayOnce, 0);		
		gorillaLWF.QueueAnimation("PoundLoop", LWFAnimationClipType.PlayOnce, 0);	
		gorillaLWF.QueueAnimation("PoundLoop", LWFAnimationClipType.PlayOnce, 0);
		gorillaLWF.QueueAnimation("PoundLoop", LWFAnimationClipType.PlayOnce, 0);
		gorillaLWF.QueueAnimation("PoundLoop", LWFAnimationClipType.PlayOnce, 0);
		gorillaLWF.QueueAnimation("PoundLoop", LWFAnimationClipType.PlayOnce, 0);
		gorillaLWF.QueueAnimation("Exit", LWFAnimationClipType.PlayOnce, 0);		
	}
	
	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == GameConstants.TAG_BODY_PART && canAttack) {
			BodyPart bodyPart = collider.GetComponent<BodyPart>();
			if (bodyPart != null && bodyPart.bossScript != null) {
				// Every touch while the collider is armed launches the boss, but hasAttacked
				// limits damage to the first touch of the visit.
				bodyPart.bossScript.body.AddForce(new Vector3(0, 1000f, 0), ForceMode.Impulse);
				if (!hasAttacked) {
					bodyPart.bossScript.AttackBoss(damage, 0.0f, WoundID.Cut, WeaponID.StageWeapon, bodyPart, dropCoins, BossActionStateID.Ouch);				
					hasAttacked = true;	
				}
			}			
		
			// Any body-part touch disarms and parks the collider until the next PoundLoop ends.
			canAttack = false;
			gorillaCollider.center = colliderOutPosition;
		}
	}
		
	private void AnimationStartDelegate(string anim) {
		if (anim == "Enter") {
			AudioController.instance.PlaySound (SoundEnum.soundStage5GorillaGrunt);
		}
	}
	
	private void AnimationEndDelegate(string anim) {
		if (anim == "Exit") {
			HideGorilla();
		} else if (anim == "PoundLoop") {
			// The collider is re-armed at the end of each PoundLoop, so one visit can launch the
			// boss up to five times.
			gorillaCollider.center = colliderInPosition;
			canAttack = true;
			
			AudioController.instance.PlaySound (SoundEnum.soundStage5GorillaGrunt, null, 1.5f);
			AudioController.instance.PlaySound (SoundEnum.Impact4);
			
			Singleton<MainCameraScript>.instance.shakeCamera(shakeIntensity, shakeDecay);
			
			dirtPS.Play();
		}
	}
	
	private void SetPosition(bool isFlipped) {
		
		float direction = 1f;
		
		if(isFlipped) {
			direction = - 1f;
		}

		gorillaCollider.center = new Vector3(direction * screenWidth, gorillaCollider.center.y, 0.1f - gameObject.transform.position.z);
		
		Vector3 flip = gorillaLWF.transform.localScale;
		flip.x *= direction;
		gorillaLWF.transform.localScale = flip;
	}
	
	private void HideGorilla() {
		gorillaLWF.gameObject.SetActive(false);
		canAttack = false;
	}
}
