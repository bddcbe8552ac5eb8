/*
 * Turns a held brander into a timed burn on a boss head. A trigger contact with an object named
 * "head" pins the brander to that head with a spring joint, deals damage on a repeating timer and
 * schedules StopBurning after burnTime. StopBurning stops the damage, leaves a burn mark whose
 * strength grows with how long the burn lasted, removes the joint and starts the cooldown before
 * SetCanBurn lets it burn again. isBurning and canBurn are the shared state that keeps these steps
 * in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class BranderWeaponScript : TouchHoldWeaponScript {
	
	public Transform anchorTransform;
	public AudioSource sizzlingSoundSource;
	public AudioClip sizzlingEndSound;
	public tk2dSprite branderImage;
	public GameObject hotPS;
	
	private bool isBurning;
	private float startBurnTime;
	
	public float burnTime = 3;
	public float burnDamageCooldown = 0.2f;
	public float[] betweenBurnCooldown = new float[2] {3,1};
	public float remainMaxAlpha = 1;

	private readonly string HotBranderImageName = "BranderHot";
	private readonly string CoolBranderImageName = "Brander";
	
	bool canBurn = true;
	
	HashSet<string> BrandsAppeared = new HashSet<string>();

	/// <summary>
	/// While burning, the base touch-hold update is skipped, so the weapon stays pinned to the head
	/// instead of following the touch.
	/// </summary>
	protected override void Update() {
		if(isBurning) return;
		base.Update();
	}
	
	protected void OnTriggerEnter( Collider collider ){
		CheckAndBurn(collider);
	}
	
	protected void OnTriggerStay( Collider collider ){
		CheckAndBurn(collider);
	}
	
	/// <summary>
	/// Called on both enter and stay, so a brander already resting on the head starts burning as
	/// soon as canBurn turns true again.
	/// </summary>
	void CheckAndBurn(Collider collider){
		if(!canBurn) return;
		if(collider.gameObject.name != "head") return;
		if(boss == null)
			boss = BossController.instance.GetClosestBoss(transform.position);
		if(boss == null) return;
		
		isBurning = true;
		canBurn = false;
		startBurnTime = Time.time;
		
		// The very large spring value holds the anchor point firmly on the head's rigidbody for
		// the whole burn.
		SpringJoint joint = gameObject.AddComponent<SpringJoint>();
		joint.anchor = anchorTransform.localPosition;
		joint.connectedBody =  boss.head.GetComponent<Rigidbody>();
		joint.spring = 1000000000;
		
		// Damage ticks at time zero and then every burnDamageCooldown; with the defaults of 3 and
		// 0.2 that is about fifteen ticks before StopBurning cancels them.
		InvokeRepeating("DoBurnDamage", 0, burnDamageCooldown);
		Invoke("StopBurning", burnTime);
		sizzlingSoundSource.Play();
	}
	
	void DoBurnDamage(){
		if(boss == null)
			boss = BossController.instance.GetClosestBoss(transform.position);
		if(boss == null) return;
		
		SendBossDamage(boss.head, 1, 1, BossActionStateID.Ouch);
		
		Vector3 particlePosition = anchorTransform.position;
		particlePosition.z = -1;
		GameObject explosionPSOnBoss_prefab = (explosionPSOnBossPrefab == null || explosionPSOnBossPrefab.Length <=0) ? null : explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length)];
		StageController.instance.CreateManagedPS(explosionPSOnBoss_prefab , particlePosition, Quaternion.identity);
	}
	
	/// <summary>
	/// Also reached from HideWeapon while not burning, where it only cancels damage and removes any
	/// leftover joint.
	/// </summary>
	void StopBurning(){
		CancelInvoke("DoBurnDamage");
		
		if(isBurning){
			sizzlingSoundSource.Stop();
			
			if(boss == null)
				boss = BossController.instance.GetClosestBoss(transform.position);
			if(boss != null)
				AudioController.instance.PlaySound(sizzlingEndSound, boss.head.transform.position, 1f );
			else
				AudioController.instance.PlaySound(sizzlingEndSound, null, 1f );
			if(boss != null && remainPrefabs.Length > 0){
				Vector3 wallPosition = anchorTransform.position;
				wallPosition.z = GameConstants.WOUND_Z;
				GameObject remainPS = StageController.instance.CreateManagedPS(remainPrefabs[0], wallPosition, Quaternion.identity);
				BranderRemainScript remainScript = remainPS.GetComponent<BranderRemainScript>();
				remainPS.transform.parent = boss.head.transform ;
				float burnedFor = Time.time - startBurnTime;
				// For example, 1.5 seconds burned with burnTime 3 gives 0.5, which is then scaled
				// by remainMaxAlpha; it is capped at 1 before scaling.
				float burnAmount = Mathf.Min(burnedFor / burnTime, 1f);
				burnAmount *= remainMaxAlpha;
				StageID stageID = StageController.instance.currentStage.stageID;
				bool isBoneSkin = stageID == StageID.Stage11 ||
					stageID == StageID.Stage2 ||
					stageID == StageID.Stage13 ||
					stageID == StageID.Stage19 ||
					stageID == StageID.Stage21 ||
					stageID == StageID.Stage22;
				remainScript.InitRemain(burnAmount, isBoneSkin);
			}
			
			// The cooldown is indexed by weaponLevel, so with the default array level 0 waits 3
			// seconds and level 1 waits 1 second.
			Invoke("SetCanBurn", betweenBurnCooldown[weaponLevel]);
			branderImage.SetSprite(CoolBranderImageName);
			hotPS.gameObject.SetActive(false);
		}
		SpringJoint s = gameObject.GetComponent<SpringJoint>();
		if(s != null)
			GameObject.Destroy(s);
		isBurning = false;
	}
	void SetCanBurn(){
		canBurn = true;
		branderImage.SetSprite(HotBranderImageName);
		hotPS.gameObject.SetActive(true);
	}

	public override void HideWeapon(){
		// The pending StopBurning is cancelled first and then run at once, so the joint and the
		// sound end immediately rather than later.
		CancelInvoke("StopBurning");
		StopBurning();
		base.HideWeapon();
	}
}
