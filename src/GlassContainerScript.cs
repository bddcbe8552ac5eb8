/*
 * Controls a glass container that slides in holding a captured boss's image, bobs the boss
 * sideways and breaks open when damaged or tapped. ShowBoss copies the boss's small sheet into the
 * container's texture and starts the slide-in coroutine. That coroutine sets showBoss only after
 * both moves finish, and hits and touches count only while showBoss is true. Weapon hits and hard
 * wall hits drain hit points: below half, the glass drops to physics, and at zero, DestroyGlass
 * releases the boss at the glass position and resets the container.
 */
using UnityEngine;
using System.Collections;

public class GlassContainerScript : MonoBehaviour {
	public bool showBoss {get;private set;}
	public GameObject bossGO;
	
	public float bossCycleTime = 1f;
	public float bossAmp = 0.3f;
	
	public BossLWFSprite lwf;
	public GameObject glassGO;
	
	public int maxHitPoints = 500;
	public int totalCount = 5;
	private float sinPos;
	
	private int currentHitPoints;
	
	private Rigidbody rig;
	private BoxCollider box;
	
	private Vector3 locBossOriginOut;
	private Vector3 locBossOriginIn;
	
	private Vector3 locGlassOriginOut;
	private Vector3 locGlassOriginIn;
	
	private BossScript boss;
	private TouchableObject toucher;
	
	private int currentCount;
	
	private bool isOnWall = true;
	
	public GameObject overlay;
	
	public bool flipped;
	
	private MeshRenderer lwfRenderer;
	
	void Start () {
		showBoss = false;
		
		toucher = GetComponent<TouchableObject>();
		if(toucher){
			toucher.touchEventDelegate += Touched;
		}
		
		// The out positions are the scene placements. The in positions change only x (boss 0.2,
		// glass 5), mirrored when flipped.
		locBossOriginOut = bossGO.transform.localPosition;
		locBossOriginIn = locBossOriginOut;
		locBossOriginIn.x = 0.2f;
		if(flipped){
			locBossOriginIn.x *= -1;
		}
		
		locGlassOriginOut = transform.localPosition;
		locGlassOriginIn = locGlassOriginOut;
		locGlassOriginIn.x = 5;
		if(flipped){
			locGlassOriginIn.x *= -1;
		}
		
		currentHitPoints = maxHitPoints;
		
		rig = GetComponent<Rigidbody>();
		box = GetComponent<BoxCollider>();
		
		// The sprite's initialization is deferred by one second.
		Invoke("DelayStart", 1f);
	}
	
	private void DelayStart(){
		if(lwf != null){
			lwf.Initialize();
		}
	}
	
	void Update()
	{
		if(showBoss){
			// The phase wraps into [0, 1]. Unflipped with the default amplitude, a phase of 0.25
			// gives x = 0.3 * 1 + 0.2 = 0.5.
			sinPos += Time.deltaTime / bossCycleTime;
			if(sinPos > 1){
				sinPos --;
			}

			float newPos = Mathf.Sin(Mathf.Deg2Rad * (sinPos*360));
			Vector3 newLocalPos = bossGO.transform.localPosition;
			newLocalPos.x = bossAmp * newPos;
			if(flipped){
				newLocalPos.x = newLocalPos.x - 0.2f;
			}
			else{
				newLocalPos.x = newLocalPos.x + 0.2f;
			}
			
			bossGO.transform.localPosition = newLocalPos;
		}
	}
	
	void OnCollisionEnter(Collision iCollision){
		if(showBoss){
			WeaponScript weapon = iCollision.collider.GetComponent<WeaponScript>();
			if(weapon != null){
				// Damage is looked up by the weapon's current level and truncated to int.
				currentHitPoints -= (int)weapon.damage[weapon.weaponLevel];
				
				if(currentHitPoints <= 0){
					DestroyGlass();
				}
				else{
					UpdateGlass();
				}
			}
			
			if(iCollision.collider.tag == GameConstants.TAG_WALL){
				// Only wall impacts with relative speed above 10 cost hit points, 10 each.
				if(iCollision.relativeVelocity.magnitude > 10){
					currentHitPoints -= 10;
					
					if(currentHitPoints <= 0){
						DestroyGlass();
					}
					else{
						UpdateGlass();
					}
				}
			}
		}
	}
	
	public void ShowBoss(BossScript iBoss){
		boss = iBoss;
		
		if(lwfRenderer == null){
			lwfRenderer = lwf.GetComponentInChildren<MeshRenderer>();
		}
		
		
		Texture2D tex = lwfRenderer.material.mainTexture as Texture2D;
		
		// SetPixels writes into the existing texture, so the generated sheet must have the same
		// pixel count as the container's texture.
		Texture2D bossTex = (Texture2D)Singleton<BossController>.instance.CreateSheet(((BossScript)boss).currentBossInfo, BossSizeLWF.Small);
		Color[] pixels = bossTex.GetPixels();
		tex.SetPixels(pixels);
        tex.Apply();
		
		StartCoroutine("ShowBossEnum");
	}
	
	void UpdateGlass(){
		// Example with 500 max: 200 hit points gives 0.4, which drops the glass and shows the
		// second crack sprite.
		float hp = (float)currentHitPoints / maxHitPoints;
		
		AudioController.instance.PlaySound(SoundEnum.glassCrack, null, 0.5f);
		
		// Dropping is separate from the sprite choice below, so it happens alongside any crack
		// level under half.
		if(hp < 0.5){
			DropGlass();
		}
		if(hp > 0.9){
			Utils.ChangeSprite(glassGO, "Stage18_Glass");
		}
		else if(hp > 0.6){
			Utils.ChangeSprite(glassGO, "Stage18_Glass_Crack1");
		}
		else if(hp > 0.3){
			Utils.ChangeSprite(glassGO, "Stage18_Glass_Crack2");
		}
		else if(hp > 0){
			Utils.ChangeSprite(glassGO, "Stage18_Glass_Crack3");
		}
	}
	
	private void DropGlass(){
		if(rig != null){
			rig.isKinematic = false;
		}

		isOnWall = false;
		overlay.SetActive(false);
	}
	
	private void DestroyGlass(){
		if(boss != null){
			boss.Unpin(true);
			Vector3 newPos = gameObject.transform.position;
			Singleton<BossController>.instance.ResetBoss(boss, newPos);
			boss.gameObject.transform.position = newPos;
			
			boss.ShowBoss();
		}
		boss = null;
		
		// The container becomes kinematic again, so after the reset it stays in place instead of
		// falling.
		if(rig != null){
			rig.isKinematic = true;
		}
		if(box != null){
			box.enabled = true;
		}
		gameObject.transform.localPosition = locGlassOriginOut;
		gameObject.transform.localRotation = Quaternion.identity;
		bossGO.transform.localPosition = locBossOriginOut;
		currentHitPoints = maxHitPoints;
		// Run at full hit points, this restores the uncracked sprite.
		UpdateGlass();
		
		showBoss = false;
		isOnWall = true;
		overlay.SetActive(true);
		
		AudioController.instance.PlaySound(SoundEnum.glassContainerSmash);
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition){
		// Each new touch on a wall-mounted container that is showing a boss counts. After
		// totalCount taps the glass drops and the count restarts.
		if(iTouchType == TouchType.Began){
			if(isOnWall && showBoss){
				currentCount ++;
				if(currentCount >= totalCount){
					DropGlass();
					currentCount = 0;
				}
			}
		}
	}
	
	private IEnumerator ShowBossEnum(){
		if(box != null){
			box.enabled = true;
		}
		Utils.MoveTo(gameObject, locGlassOriginIn, 3f, 0f, EZAnimation.EASING_TYPE.QuadraticOut, null, null);
		yield return new WaitForSeconds(3f);
		Utils.MoveTo(bossGO, locBossOriginIn, 1f, 0f, EZAnimation.EASING_TYPE.SinusoidalOut, null, null);
		yield return new WaitForSeconds(1f);
		
		showBoss = true;
		
		Vector3 newPos = transform.localPosition;
		// The z sign is flipped once the boss is in place.
		newPos.z *= -1;
		transform.localPosition = newPos;
	}
}
