/*
 * Drives one small sword that rides on the main cloud sword and flies out to strike the boss.
 * Launch detaches it and starts an arc, and Update moves it along that arc. Rotate then turns it
 * toward the boss head, and the tween's callback Shoot fires it. Return, invoked later, makes
 * Update steer it back until LockIn reattaches it and puts it back in the main sword's list.
 */
using UnityEngine;
using Random=UnityEngine.Random;

public class CloudSwordSmallScript : MonoBehaviour
{

	public GameObject trail;
	
	public float moveTime = 1;
	public float xDisMin = 1;
	public float xDisMax = 3;
	public float yAmp = 1;
	public float rotationSpeed = 1;
	public float shotSpeed = 1;
	public float returnSpeed = 5f;
	
	private bool launchRight = true;
	
	//Launch vars
	private Vector3 localPostion;
	private bool movingToPos;
	private bool canHitBoss;
	private bool returning = false;
	private float currentTime;
	private Vector3 origin;
	private float xDis;
	private Vector2 shotDir;
	
	private BossScript boss;
	private CloudSwordWeaponScript mainSword;
	
	SoundEnum[] shots = new SoundEnum[]{SoundEnum.CloudSwordShot1, SoundEnum.CloudSwordShot2, SoundEnum.CloudSwordShot3};
	
	// Use this for initialization
	void Start ()
	{
		// Saved so LockIn can restore this exact slot on the main sword after each flight.
		localPostion = transform.localPosition;
		trail.SetActive(false);
		boss = BossController.instance.GetLocalBoss();
		mainSword = transform.GetComponentInParent<CloudSwordWeaponScript>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (movingToPos){
			currentTime+= Time.deltaTime;
			float percentage = currentTime/moveTime;
			Vector3 pos = origin;
			
			float xMoveTo = xDis*(currentTime/moveTime);
			if (!launchRight){
				pos.x -= xMoveTo;
			} else{
				pos.x += xMoveTo;
			}
			
			
			// The vertical offset is -yAmp·sin(percentage·270°): 0 at the start, -yAmp at one
			// third, 0 at two thirds and +yAmp at the end. The sword dips and then rises above its
			// start while x moves linearly by xDis.
			pos.y += -yAmp*(Mathf.Sin(Mathf.Deg2Rad*(percentage*270f)));
			transform.position = pos;
			
			if (currentTime >= moveTime){
				movingToPos = false;
				Rotate();
			}
		} else if (returning){
			//Check if main sword exists, if not delete.
			if (mainSword == null){
				Destroy(gameObject);
				returning = false;
				return;
			}
			
			Vector3 targetPos = mainSword.transform.position - transform.position;
			float rot= Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg - 90;
			// Within 1 unit the sword snaps home. Otherwise it faces the main sword at once,
			// because a Lerp factor of 1 gives the target rotation, and steps returnSpeed units
			// per frame with no deltaTime scaling, clamped so it never passes the target.
			if (targetPos.magnitude < 1){
				LockIn();
				returning = false;
			} else{
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(rot, Vector3.forward), 1f);
				Vector3 targetDelta = targetPos.normalized*returnSpeed;
				if (targetDelta.magnitude > targetPos.magnitude){
					targetDelta = targetPos;
				}
				transform.position = transform.position+targetDelta;
			}
		}
	}
	
	public void Launch(){
		transform.parent = null;
		currentTime = 0f;
		origin = transform.position;
	
		xDis = Random.Range(xDisMin, xDisMax);
		if (boss == null){
			boss = BossController.instance.GetLocalBoss();
		}
		
		// The arc heads toward the boss: a sword right of the head moves left, otherwise it moves
		// right.
		if (origin.x > boss.head.transform.position.x){
			launchRight = false;
		} else {
			launchRight = true;
		}
		
		AudioController.instance.PlayWeaponSound(SoundEnum.CloudSwordLaunch, gameObject, 1f);
		movingToPos = true;
	}
	
	public void Rotate(){
		if (boss == null){
			boss = BossController.instance.GetLocalBoss();
		}
		
		shotDir = (Vector2)(boss.head.transform.position-transform.position);
		
		// Maps the direction to a z angle that turns the sword's local up axis toward the boss.
		// For example, shotDir (1,1) gives 45 + 270 = 315, and (-1,-1) gives 135 + 90 = 225, which
		// is then negated to -225.
		float angle = Mathf.Abs(Mathf.Rad2Deg*Mathf.Atan2(shotDir.y, shotDir.x));
		if (shotDir.x>=0&&shotDir.y>=0){
			angle+=270;
		}else if (shotDir.x>=0&&shotDir.y<0){
			angle = 270-angle;
		}else if (shotDir.x<0&&shotDir.y<0){
			angle += 90;
		}else if (shotDir.x<0&&shotDir.y>=0){
			angle = 90-angle;
		}
		if (shotDir.x<0){
			angle*=-1;
		}
		Vector3 rotTo = new Vector3(0, 0, angle);
		Utils.RotateTo(gameObject, rotTo, rotationSpeed, 0f, EZAnimation.EASING_TYPE.QuarticIn, null, Shoot);
		
		
	}
	
	public void Shoot(EZAnimation iAnim){
		trail.SetActive(true);
		canHitBoss = true;
		Vector2 shotDirection = shotDir.normalized;
		shotDirection *= 50;
		
		Utils.MoveBy(gameObject, (Vector3)shotDirection, shotSpeed);
		AudioController.instance.PlayWeaponSound(shots, gameObject, 1f);
		Invoke("Return", shotSpeed);
	}
	
	public void Return(){
		//Check if main sword exists
		if (mainSword == null){
			Destroy(gameObject);
		}
		returning = true;
		canHitBoss = true;
	}
	
	public void LockIn(){
		if (mainSword == null){
			Destroy(gameObject);
		}
		AudioController.instance.PlayWeaponSound(SoundEnum.CloudSwordLock, gameObject, 1f);
		trail.SetActive(false);
		transform.parent = mainSword.transform;
		transform.localPosition = localPostion;
		Utils.RotateTo(gameObject, Vector3.zero, 0.5f, 0f, EZAnimation.EASING_TYPE.QuarticIn, null, null);
		mainSword.smallSwords.Add(this);
	}
	
	void OnTriggerEnter(Collider iCollider){
		// canHitBoss is cleared on the first body-part hit and set again by Return, so the
		// outbound flight and the return can each deal damage once. Damage and coins come from the
		// main sword's arrays at its level.
		if (canHitBoss && iCollider.tag == GameConstants.TAG_BODY_PART){
			canHitBoss = false;
			AudioController.instance.PlaySound(SoundEnum.Slash4);
			
			if (mainSword != null){
				int level = mainSword.weaponLevel;
				BodyPart bodyPart = iCollider.GetComponent<BodyPart>();
				BossScript boss = iCollider.GetComponentInParent<BossScript>();
				if (bodyPart && boss){
					boss.AttackBoss(mainSword.damage[level], mainSword.coinsPerHit[level], WoundID.Cut, WeaponID.CloudSword, bodyPart, BossActionStateID.Ouch);
				}
			}
		}
	}
}
