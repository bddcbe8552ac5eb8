/*
 * Drives one ragdoll boss built from six physics body parts: it tracks hit points, applies player
 * attacks and their rewards, and runs a death and timed recovery cycle. InitScriptWithHP has to
 * run first, because it fills the body-part, rotation and rip-helper arrays that the later methods
 * walk. Each frame, Update kills the boss once HP falls to DEAD_HP and wakes it once recovery
 * refills HP to MAX_HP. While the boss is alive, Update counts down actionTimer to trigger random
 * jumps, dances, expressions and speech. Temporary states such as crushing, pinning, dragging,
 * drastic effects, shocks, hiding and finishers sit on top of this loop, mostly as flags that
 * Update and the action methods check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Subclasses BossTinyScript and BossDuplicateScript are tested for by type in several places to
/// skip speech, spawning or head cuts.
/// </summary>
public class BossScript : MonoBehaviour {
	
	public static readonly float DEFAULT_MAX_HP = 200f;
	/// <summary>
	/// These are upward forces per second. Update scales them by Time.deltaTime each frame, so the
	/// head and body are pulled upright at a frame-rate-independent rate, with the head pulled
	/// harder than the body.
	/// </summary>
	public static readonly float HEAD_STAND_UP_FORCE = 3200f;
	public static readonly float BODY_STAND_UP_FORCE = 1800f;
	
	/// <summary>
	/// These are offsets from the head's local position where FinisherHealHelper places each part
	/// during a finisher. The hands sit 0.72 to either side and the feet 0.365 to either side,
	/// below the body.
	/// </summary>
	protected Vector3 bodyPositionForFatality = new Vector3(0f, -1.45f, 0f);
	protected Vector3 leftHandPositionForFatality = new Vector3(-0.72f, -1.45f, 0f);
	protected Vector3 rightHandPositionForFatality = new Vector3(0.72f, -1.45f, 0f);
	protected Vector3 leftFootPositionForFatality = new Vector3(-0.365f, -2.2f, 0f);
	protected Vector3 rightFootPositionForFatality = new Vector3(0.365f, -2.2f, 0f);
	
	/// <summary>
	/// Seconds until the next random action. Starting at 5 delays the first action about 5 seconds
	/// after spawn, and PlayNextRandomAction refills it.
	/// </summary>
	private float actionTimer = 5f;
	protected Vector3 bodyRotationForFatality = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// These are finisher z angles for the hands: 42 on the left and 322 (that is, -38) on the
	/// right, so the two hands tilt in opposite directions.
	/// </summary>
	protected Vector3 leftHandRotationForFatality = new Vector3(0f, 0f, 42f);
	protected Vector3 rightHandRotationForFatality = new Vector3(0f, 0f, 322f);
	protected Vector3 leftFootRotationForFatality = new Vector3(0f, 0f, 0f);
	protected Vector3 rightFootRotationForFatality = new Vector3(0f, 0f, 0f);
	
	/// <summary>
	/// Full health for this instance. UpdateRips, Update's wake-up test and the recovery coroutine
	/// all measure against it.
	/// </summary>
	private float MAX_HP = 200f;
		
	public BodyPartBody body;
	public BodyPartHead head;
	public BodyPartHand leftHand;
	public BodyPartFoot leftFoot;
	public BodyPartHand rightHand;
	public BodyPartFoot rightFoot;
	  
	public float wallDamageVelocity = 60;
	public float wallCollideDamage = 1.5f;
	public float wallHitCooldownTime = 3;
	
	/// <summary>
	/// Indexed by (int)BodyPartType. InitScriptWithHP must fill it before any method that walks it
	/// runs.
	/// </summary>
	private BodyPart[] allBodyParts;
	/// <summary>
	/// Local Euler angles captured at init, in the same order as allBodyParts. CrushBoss restores
	/// them before freezing the parts.
	/// </summary>
	private Vector3[] allBodyPartsOrigRot;
	/// <summary>
	/// Holds one helper per part except the head, so its length is one less than the part count.
	/// </summary>
	private RipHelperScriptLWF[] bodyPartRipHelpers;
	
	public GameObject offscreenCollider;
	/// <summary>
	/// When set, Update leaves a boss at or below DEAD_HP alive, so a finisher sequence can end it
	/// instead.
	/// </summary>
	private bool nextDeathIsFinisher = false;

	/// <summary>
	/// Static, so a single IsInWater call affects every boss at once. While it is set, stand-up
	/// forces and jumps are skipped.
	/// </summary>
	private static bool inWater = false;
	
	/// <summary>
	/// Set by SwitchCustomization so that the next WakeUpBoss restores the saved look.
	/// </summary>
	private bool resetCustOnRespawn = false;
	
	public BossActionMachine bossActionMachine = null;
	
	/// <summary>
	/// Added to every actionTimer refill in PlayNextRandomAction, and used on its own by
	/// StopShockAction.
	/// </summary>
	private float nextRandomActionWait = 0f;
	
	public BossLWFSprite bossLWFSprite;
	
	public GameObject bubblePrefab;
	private BubbleScript bossBubble;
	
	/// <summary>
	/// Clip cache indexed by (int)BossSound. InitSound empties it whenever the voice changes.
	/// </summary>
	private AudioClip[] allBossSounds;
	
	public float currentHP;
	/// <summary>
	/// Damage summed since the last wound spread. ApplyWound resets it once it passes 40.
	/// </summary>
	private float damageCount;
	
	/// <summary>
	/// Used in weapon-balance mode: true means the next attack starts a new timed recording.
	/// </summary>
	protected bool newTestRound = true;
	System.DateTime startTestTime = System.DateTime.Now;
	
	/// <summary>
	/// Colour prefixes for the weapon-balance alert text, which is displayed with inline styling
	/// turned on.
	/// </summary>
	private string color_white = "^CFFFFFFFF";
	private string color_black = "^C000000FF";
	private string color_red = "^CFF0000FF";
	private string color_green = "^C00CC00FF";
	private string color_blue = "^C0000FFFF";

	/// <summary>
	/// Update treats currentHP at or below this value as death.
	/// </summary>
	private float DEAD_HP;
	
	//Accessor
	public string ownerPlayerID { get; set; }
	public bool bossDead { get; protected set; }
	public BossInfo currentBossInfo { get; private set; }
	
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so this picks an index from 0 to
	/// count-1 with equal chance.
	/// </summary>
	public BodyPart RandomBodyPart {
		get {
			return allBodyParts[Random.Range(0, GameConstants.BODY_PART_TYPE_COUNT)];
		}
	}
	
	public bool allowBossSpeech { get; private set; }
	
	public BossVoiceID bossVoiceID { get; private set; }
	
	public bool wallHitCooldown { get; private set; }
	public float lastKillTime { get; protected set; }
		
	public bool isBeingDragged { get; private set; }
	
	/// <summary>
	/// InitSound runs here rather than in Start, so PlaySound has a cache even if it is called
	/// before Start.
	/// </summary>
	private void Awake() {
		isBeingDragged = false;
		allowBossSpeech = true;
		
		wallHitCooldown = false;
		
		InitSound();
	}
	
	/// <summary>
	/// Caches the controller used for the death and wake delegates and for customization.
	/// InitBubble needs head to be assigned already.
	/// </summary>
	protected virtual void Start() {
		bc = BossController.instance;
		
		InitBubble();
		
		isHidding = false;
		stopOtherPin = false;
	}
	
	/// <summary>
	/// Accepts the HP only when a battle controller is passed. A null controller logs an error and
	/// leaves HP unchanged.
	/// </summary>
	public void SetHPFromBossBattleController(float hp, BossBattleController bbc) {
		if(bbc == null) {
			Debug.LogError("DON'T USE THIS METHOD THANKS :D ");
			return;
		}
		currentHP = hp;
	}
	
	public void SetHP(float hp) {
		currentHP = hp;
	}
	
	/// <summary>
	/// Prepares the boss for a fight. It must run before the methods that walk the part arrays,
	/// because it is what builds them.
	/// </summary>
	public void InitScriptWithHP(float iHP, string ownerPlayerID) {
		this.ownerPlayerID = ownerPlayerID;
		bossDead = false;
		currentHP = iHP;
		
		// The order here must match BodyPartType's integer values, because GetBodyPart,
		// SeverBodyPart and the shock code index this array by (int)type. Index 0 is the head,
		// which AttackBoss relies on for BodyPartSpecial hits.
		allBodyParts = new BodyPart[GameConstants.BODY_PART_TYPE_COUNT];
		allBodyParts[0] = head;
		allBodyParts[1] = body;
		allBodyParts[2] = leftHand;
		allBodyParts[3] = rightHand;
		allBodyParts[4] = leftFoot;
		allBodyParts[5] = rightFoot;
		
		allBodyPartsOrigRot = new Vector3[GameConstants.BODY_PART_TYPE_COUNT];
		allBodyPartsOrigRot[0] = head.transform.localEulerAngles;
		allBodyPartsOrigRot[1] = body.transform.localEulerAngles;
		allBodyPartsOrigRot[2] = leftHand.transform.localEulerAngles;
		allBodyPartsOrigRot[3] = rightHand.transform.localEulerAngles;
		allBodyPartsOrigRot[4] = leftFoot.transform.localEulerAngles;
		allBodyPartsOrigRot[5] = rightFoot.transform.localEulerAngles;
		
		head.SetStencilShader();
		body.SetStencilShader();
		leftHand.SetStencilShader();
		rightHand.SetStencilShader();
		leftFoot.SetStencilShader();
		rightFoot.SetStencilShader();
		
		// The head gets no rip helper. Slots 0 to 4 hold the body, left hand, right hand, left
		// foot and right foot.
		bodyPartRipHelpers = new RipHelperScriptLWF[GameConstants.BODY_PART_TYPE_COUNT - 1];
		bodyPartRipHelpers[0] = body.GetRipHelperLWF();
		bodyPartRipHelpers[1] = leftHand.GetRipHelperLWF();
		bodyPartRipHelpers[2] = rightHand.GetRipHelperLWF();
		bodyPartRipHelpers[3] = leftFoot.GetRipHelperLWF();
		bodyPartRipHelpers[4] = rightFoot.GetRipHelperLWF();
		
		
		// Draws rips for the starting HP. For example, 150 of 200 shows 0.25 damage.
		UpdateRips();
		
		// A boss created already dead gets no reward. Passing false keeps the stored lastKillTime,
		// so recovery only waits out the time that remains.
		if(iHP <= 0) {
			KillBossNoReward(false);
		}
		else {
			// Tiny and duplicate bosses stay silent at start. Restarting the coroutine by name
			// keeps at most one greeting pending.
			if(!(this is BossTinyScript) && !(this is BossDuplicateScript)) {
				StopCoroutine("SayRandomBossTextStartUpSoon");
				StartCoroutine("SayRandomBossTextStartUpSoon");	
			}
		}
	}
	
	private IEnumerator SayRandomBossTextStartUpSoon() {
		yield return new WaitForSeconds(0.5f);
		SayRandomBossTextStartUp();
	}
	
	public void SayRandomBossTextStartUp() {
		float randChance = Random.value;
		BossTextID bossTextID = BossTextID.StartUpComment;
		
		// Always shows an angry start-up comment for 3 seconds, with no sound.
		PlayExpressionWithText(BossModel.instance.GetRandomBossText(bossTextID), BossExpression.Angry, 3f, BossSound.None);
	}
	
	//Crown boss stuff
	protected bool isCrownBoss = false;
	/// <summary>
	/// The last real weapon and body part that hit the boss, sent to the death delegate. Hits with
	/// None or StageWeapon are not recorded.
	/// </summary>
	protected WeaponID lastAttackedBossWeaponID = WeaponID.None;
	protected BodyPart lastAttackedBossBodyPart = null;
	
	public void SetCrownBoss(bool isCrownBoss) {
		this.isCrownBoss = isCrownBoss;
	}
	
	public bool IsCrownBoss() {
		return isCrownBoss;
	}
	
	//--------------
	public BodyPart GetBodyPart(BodyPartType type) {
		// Indexes allBodyParts by the enum's integer value.
		return allBodyParts[(int)type];
	}
	
	BossController bc;
	
	/// <summary>
	/// A dead boss wakes once its HP is back to MAX_HP, which StartRecoveringSoon sets. A living
	/// boss at or below DEAD_HP dies unless a finisher is pending. Otherwise the action timer runs.
	/// </summary>
	private void Update() {
		if(bossDead) {
			if(currentHP >= MAX_HP) {
				WakeUpBoss(false);
			}
		}
		else {
			if(currentHP <= DEAD_HP) {
				// Returning here keeps HP low and the boss alive until the finisher flow kills it.
				if(nextDeathIsFinisher) {
					return; 
				}
				if(!bossDead) {
					KillBoss();
				}
			}
			else {
				// The timer keeps counting during drags and effects, so an overdue action fires as
				// soon as they end.
				if(actionTimer > 0) actionTimer -= Time.deltaTime;
				
				if(!isBeingDragged && !isCrushed && !IsDrasticEffect()) {
					if(actionTimer <= 0) {
						PlayNextRandomAction();	
					}
					
					// Constant upward pulls keep the ragdoll upright. No pull is applied while in
					// water.
					if(!inWater) {
						head.GetComponent<Rigidbody>().AddForce(0, HEAD_STAND_UP_FORCE * Time.deltaTime, 0, ForceMode.Force);
						body.GetComponent<Rigidbody>().AddForce(0, BODY_STAND_UP_FORCE * Time.deltaTime, 0, ForceMode.Force);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The bubble is instantiated as a separate object rather than as a child, so it has to be
	/// destroyed here along with the boss.
	/// </summary>
	private void OnDestroy() {
		if(bossBubble != null) {
			Destroy(bossBubble.gameObject);
		}
	}
	
	/// <summary>
	/// Checks and claims in one step. A true result starts the cooldown, so calls within the next
	/// wallHitCooldownTime seconds (3 by default) return false.
	/// </summary>
	public bool CanHitWall() {
		if(wallHitCooldown) {
			return false;
		}
		
		StartCoroutine("WallCooldown");
		
		return true;
	}
	
	private IEnumerator WallCooldown() {
		wallHitCooldown = true;
		
		yield return new WaitForSeconds(wallHitCooldownTime);
		
		wallHitCooldown = false;
	}
	
	public float GetMaxHealth() {
		return MAX_HP;
	}
	
	public void SetBeingDragged(bool iIsBeingDragged) {
		isBeingDragged = iIsBeingDragged;
	}
	
	/// <summary>
	/// Also resets any touch in progress, so a part held at that moment is released.
	/// </summary>
	public void DisableDragging() {
		for(int i = 0; i < allBodyParts.Length; i++) {
			if(allBodyParts[i] != null && allBodyParts[i].draggableObject != null) {
				allBodyParts[i].draggableObject.ResetTouch();
				allBodyParts[i].draggableObject.SetDraggable(false);
			}
		}
	}
	
	public void EnableDragging() {
		for(int i = 0; i < allBodyParts.Length; i++) {
			if(allBodyParts[i] != null){
				allBodyParts[i].draggableObject.SetDraggable(true);
			}
		}
	}

	//Boss Invincibility
	public void SetBossInvincible() {
		isInvincible = true;
	}
	public void RemoveBossInvincible() {
		isInvincible = false;
	}
	
	protected bool isDoingFinisher = false;
	protected bool isInvincible = false;
	
	protected bool isCrushed = false;
	//Boss Crushed stuff
	public void CrushBoss(float time = 0) {
		if(isCrushed || bossDead) {
			return;
		}
		
		// Moves the sprite 0.6 down and 0.1 back. UncrushBoss adds the exact opposite, so the two
		// offsets must stay paired.
		bossLWFSprite.transform.localPosition += Vector3.down * 0.6f + Vector3.back * 0.1f;
		isCrushed = true;
		
		for(int i = 0; i < allBodyParts.Length; i++) {
			if(allBodyParts[i] != null) {
				// Parts return to their initial rotations and turn kinematic, so physics cannot
				// undo the pose.
				allBodyParts[i].transform.localEulerAngles = allBodyPartsOrigRot[i];
				Rigidbody body = allBodyParts[i].GetComponent<Rigidbody>();
				body.isKinematic = true;
			}
		}
		
		// Tilts the whole boss 80 degrees about the x axis through the left foot. UncrushBoss
		// rotates -80 degrees about the same point.
		gameObject.transform.RotateAround(leftFoot.transform.position, new Vector3(1, 0, 0), 80f);
		
		if(time > 0) {
			StartCoroutine("UncrushInSeconds", time);
		}
	}
	
	public void UncrushBoss() {
		if(!isCrushed) {
			return;
		}
		
		// Reverses CrushBoss step by step: the sprite offset, then the rotation, then physics
		// turned back on.
		bossLWFSprite.transform.localPosition += Vector3.up * 0.6f + Vector3.forward * 0.1f;
		isCrushed = false;
		
		gameObject.transform.RotateAround(leftFoot.transform.position, new Vector3(1, 0, 0), -80f);
		
		for(int i = 0; i < allBodyParts.Length; i++) {
			if(allBodyParts[i] != null) {
				Rigidbody body = allBodyParts[i].GetComponent<Rigidbody>();
				body.isKinematic = false;
			}
		}
	}
	
	public bool IsCrushed() {
		return isCrushed;
	}
	
	private IEnumerator UncrushInSeconds(float seconds) {
		yield return new WaitForSeconds(seconds);
		UncrushBoss();
	}
	
	// ------------------------------
	
	private bool isBossForward;
	private bool isBossCollidersForward;
	/// <summary>
	/// World z distance used by both the part shifts and the collider shifts.
	/// </summary>
	private const float zMovementAmount = 5;
	
	public bool IsBossMovedForward() {
		return isBossForward;
	}
	
	/// <summary>
	/// Shifts every part 5 units toward negative z, once. The flag turns repeated calls into no-ops
	/// until MoveBossNormalZ runs.
	/// </summary>
	public void MoveBossForwardZ() {
		if(isBossForward) {
			return;
		}
		
		for(int i = 0 ; i < allBodyParts.Length; i++) {
			if(allBodyParts[i] != null) {
				allBodyParts[i].transform.position -= Vector3.forward * zMovementAmount;
			}
		}
		
		if(offscreenCollider != null) {
			offscreenCollider.SetActive(true);
		}
		isBossForward = true;
	}
	
	public void MoveBossNormalZ() {
		if(!isBossForward) {
			return;
		}
		for(int i = 0 ; i < allBodyParts.Length; i++) {
			if(allBodyParts[i] != null) {
				allBodyParts[i].transform.position += Vector3.forward * zMovementAmount;
			}
		}
		
		if(offscreenCollider != null) {
			offscreenCollider.SetActive(false);
		}
		isBossForward = false;
	}
	
	/// <summary>
	/// Unlike MoveBossForwardZ, this has no guard flag, so each call shifts the collider centres
	/// another 5 units. Calls must be paired with MoveBossCollidersNormalZ.
	/// </summary>
	public void MoveBossCollidersForwardZ() {
		for(int i = 0; i < allBodyParts.Length; i++) {
			if(allBodyParts[i] != null) {
				CapsuleCollider capsuleCollider = allBodyParts[i].GetComponent<CapsuleCollider>();
				SphereCollider sphereCollider = null;
				// The head uses its sphere collider whenever it has one, even if a capsule also
				// exists. Other parts use the sphere only when they have no capsule.
				if(capsuleCollider == null || allBodyParts[i].bodyPartType == BodyPartType.Head) {
					sphereCollider = allBodyParts[i].GetComponent<SphereCollider>();
				}
				
				if(capsuleCollider != null && sphereCollider == null) {
					capsuleCollider.center = capsuleCollider.center - (Vector3.forward * zMovementAmount);
				}
				else if(sphereCollider != null) {
					sphereCollider.center = sphereCollider.center - (Vector3.forward * zMovementAmount);
				}
			}
		}
	}
	
	public void MoveBossCollidersNormalZ() {
		for(int i = 0; i < allBodyParts.Length; i++) {
			if(allBodyParts[i] != null) {
				CapsuleCollider capsuleCollider = allBodyParts[i].GetComponent<CapsuleCollider>();
				SphereCollider sphereCollider = null;
				if(capsuleCollider == null || allBodyParts[i].bodyPartType == BodyPartType.Head) {
					sphereCollider = allBodyParts[i].GetComponent<SphereCollider>();
				}
				
				if(capsuleCollider != null && sphereCollider == null) {
					capsuleCollider.center = capsuleCollider.center + (Vector3.forward * zMovementAmount);
				}
				else if(sphereCollider != null) {
					sphereCollider.center = sphereCollider.center + (Vector3.forward * zMovementAmount);
				}
			}
		}
	}
	
	//Boss Drastic Effect Stuff
	private int currentDrasticEffectCount = 0;
	
	public bool IsDrasticEffect() {
		return currentDrasticEffectCount > 0;
	}
	
	/// <summary>
	/// Effects nest through a counter, and only the first start drops the action machine to Idle.
	/// While the count is positive, Update skips random actions and stand-up forces.
	/// </summary>
	public void StartBossDrasticEffect() {
		if(currentDrasticEffectCount == 0 && bossActionMachine != null) {
			bossActionMachine.PlayState (BossActionStateID.Idle);
		}
		currentDrasticEffectCount++;
	}
	
	public void StopBossDrasticEffect() {
		// Clamped at 0 so that an extra stop cannot leave the counter negative and swallow a later
		// start.
		currentDrasticEffectCount--;
		
		if(currentDrasticEffectCount < 0) {
			currentDrasticEffectCount = 0;
		}
		
	}

	private void ResetDrasticCount() {
		currentDrasticEffectCount = 0;
	}
	//-------------
	
	Rigidbody pinTo = null;
	
	/// <summary>
	/// Loose widens the hands' z joint limit to 180 degrees and turns their colliders off. Tight
	/// sets the limit to 40, snaps the hands two units to either side of the body and turns their
	/// colliders on.
	/// </summary>
	public void MakeLimbsLoose(bool iLoose) {
		float angle = 180;
		if(!iLoose) {
			angle = 40;
			// The hands are kinematic while they are placed, and are released again at the end of
			// the method.
			leftHand.GetComponent<Rigidbody>().isKinematic = true;
			rightHand.GetComponent<Rigidbody>().isKinematic = true;
			leftHand.SetBodyPartPosition(body.transform.position + (2 * Vector3.left));
			rightHand.SetBodyPartPosition(body.transform.position + (2 * Vector3.right));
		}
		
		if(leftHand.GetComponent<ConfigurableJoint>()) {
			// SoftJointLimit is a struct, so the copy is edited and written back. The same value
			// goes to both hands, each one only while it is still attached.
			SoftJointLimit sjl =  leftHand.GetComponent<ConfigurableJoint>().angularZLimit;
			sjl.limit = angle;
			
			if(!leftHand.bodyPartSevered) {
				leftHand.GetComponent<ConfigurableJoint>().angularZLimit = sjl;
				leftHand.GetComponent<Collider>().enabled = !iLoose;
			}
			if(!rightHand.bodyPartSevered) {
				rightHand.GetComponent<Collider>().enabled = !iLoose;
				rightHand.GetComponent<ConfigurableJoint>().angularZLimit = sjl;
			}
		}
		
		if(!iLoose) {
			leftHand.GetComponent<Rigidbody>().isKinematic = false;
			rightHand.GetComponent<Rigidbody>().isKinematic = false;
		}
	}
	
	//Text methods
	#region TextMethods
	private void InitBubble() {
		// No bubble is created in multiplayer. bossBubble then stays null, and ShowText logs an
		// error instead of showing text.
		if(MultiplayerController.instance.playerCount > 1) {
			return;
		}
		GameObject bubbleHolder = (GameObject)Instantiate(bubblePrefab, Vector3.zero, Quaternion.identity);
		bossBubble = bubbleHolder.GetComponent<BubbleScript>();
		bossBubble.SetBossTransform(head.transform);
		// Fades out with zero duration, so the bubble starts hidden.
		bossBubble.FadeOutText(0);
	}
	
	public void ToggleAllowBossSpeech(bool toggle) {
		allowBossSpeech = toggle;
	}
	
	/// <summary>
	/// Shows text for time seconds. Nothing is shown if the text is empty, a finisher is running,
	/// the boss is hidden or speech is turned off.
	/// </summary>
	public void ShowText(string iString, float time = 3f) {
		if(iString == null || iString == string.Empty) {
			if(GameModel.isTestMode) {
				Debug.LogWarning("GH: boss trying to show an empty string");
			}
			return;
		}
		
		if(isDoingFinisher || isHidding) {
			return;
		} 
		
		if(!allowBossSpeech) {
			return;
		}
		
		if(bossBubble != null) {
			bossBubble.SetText(iString);
			Vector3 temp = head.transform.position;
			// Places the bubble 0.38 above the head, at a fixed z of -2.
			temp.y += 0.38f; temp.z = -2;
			bossBubble.transform.position = temp;
			bossBubble.FadeInText();
			
			
			// Restarting the timer gives each new line its full duration instead of ending at the
			// old line's time.
			StopCoroutine("DoneShowingText");
			StartCoroutine("DoneShowingText", time);
		}
		else {
			Debug.LogError("can't display:" + iString + " because no bubble text");
		}
	}
	
	private IEnumerator DoneShowingText(float time) {
		float FADE_TIME = 0.3f;
		yield return new WaitForSeconds(time);
		bossBubble.FadeOutText();
		yield return new WaitForSeconds(FADE_TIME + .2f);
	}
	#endregion
	
	#region SeverAndAttach
	public void SeverBodyPart(BodyPartType bodyPartType) {
		allBodyParts[(int)bodyPartType].SeverBodyPart();
	}
	
	public void ReconnectBodyPart(BodyPartType bodyPartType) {
		allBodyParts[(int)bodyPartType].ReconnectBodyPart();
	}
	
	public void AttachGameObject(BodyPartType bodyPartType, GameObject attachGO) {
		allBodyParts[(int)bodyPartType].AttachGameObject(attachGO);
	}
	
	GameObject bulletHolePrefab = null;
	/// <summary>
	/// Places a bullet hole near attackedPos, jittered and pulled in to stay on the hit part, then
	/// attaches it so it moves with that part.
	/// </summary>
	public void AddBulletHole(BodyPartType bodyPartType, Vector3 attackedPos) {
		// The prefab is loaded on first use and kept for later holes.
		if(bulletHolePrefab == null) {
			bulletHolePrefab = Resources.Load("Boss/BulletHolePrefab") as GameObject;
		}
		
		if(allBodyParts[(int)bodyPartType] == null) {
			return;
		}
		
		//add random position
		float randomPositionMagnitude = 0.02f;
		
		// The jitter radius is 0.02, or 0.25 on the head.
		if(bodyPartType == BodyPartType.Head) {
			randomPositionMagnitude = 0.25f;
		}
		
		Vector2 randomBulletHolePostion = randomPositionMagnitude * Random.insideUnitCircle;
		Vector3 bulletHoleAndShotDifference = attackedPos + new Vector3(randomBulletHolePostion.x, randomBulletHolePostion.y);
		Vector3 currentPartPosition = allBodyParts[(int)bodyPartType].transform.position;
		// The hole is flattened to the part's z, so the distance check below measures only x and
		// y.
		bulletHoleAndShotDifference.z = currentPartPosition.z;
		
		// The largest allowed distance from the hole to the part's centre.
		float offscreenDistancePerBodyPart = 0;
		switch(bodyPartType) {
		case BodyPartType.Body:
			offscreenDistancePerBodyPart = 0.4f;
			break;
		case BodyPartType.Head:
			offscreenDistancePerBodyPart = 1.1f;
			break;
		case BodyPartType.LeftFoot:
			offscreenDistancePerBodyPart = 0.2f;
			break;
		case BodyPartType.RightFoot:
			offscreenDistancePerBodyPart = 0.2f;
			break;
		case BodyPartType.LeftHand:
			offscreenDistancePerBodyPart = 0.18f;
			break;
		case BodyPartType.RightHand:
			offscreenDistancePerBodyPart = 0.18f;
			break;
		}
		
		Vector3 distanceAttackedPosAndKeepTheBossOnScreen = bulletHoleAndShotDifference - allBodyParts[(int)bodyPartType].transform.position;
		// Example: a body hit 1.0 to the right of centre exceeds the 0.4 limit, so the hole is
		// moved to 0.4 right along the same direction.
		if(distanceAttackedPosAndKeepTheBossOnScreen.sqrMagnitude > offscreenDistancePerBodyPart * offscreenDistancePerBodyPart) {
			bulletHoleAndShotDifference = allBodyParts[(int)bodyPartType].transform.position + offscreenDistancePerBodyPart * (distanceAttackedPosAndKeepTheBossOnScreen.normalized);
		}
		
		// Nudges the hole slightly toward negative z, ten times more on the head than on the other
		// parts.
		if(bodyPartType == BodyPartType.Head) {
			bulletHoleAndShotDifference.z = bulletHoleAndShotDifference.z + -0.01f;
		}
		else {
			bulletHoleAndShotDifference.z = bulletHoleAndShotDifference.z + -0.001f;	
		}
			
		// The hole's rotation follows the part, plus a random tilt of up to 20 degrees either way.
		AttachGameObject(bodyPartType, (GameObject)GameObject.Instantiate(bulletHolePrefab, bulletHoleAndShotDifference, allBodyParts[(int)bodyPartType].transform.rotation * Quaternion.Euler(new Vector3(0, 0, Random.Range(-20f,20f)))));
	}
	
	/// <summary>
	/// Only the head can be cut, and never on tiny bosses. The random bool passed to CutOffHead is
	/// a coin flip.
	/// </summary>
	public void CutInHalf(BodyPartType iPart, float iTime = 1f) {
		if(!(this is BossTinyScript)) {
			if(iPart == BodyPartType.Head) {
				head.CutOffHead(Random.value > 0.5 ? true : false, iTime);
			}
		}
	}
	
	public void FixCutInHalf(BodyPartType iPart) {
		if(iPart == BodyPartType.Head) {
			head.FixCutOffHead();
		}
	}
	#endregion
	
	public bool stopOtherPin {
		get; private set;
	}
	
	/// <summary>
	/// Moves the body to a point over 0.5 s, then fixes it there with a FixedJoint. With
	/// iStopOtherPins, later Pin calls and plain Unpin calls are ignored until Unpin(true).
	/// </summary>
	public void Pin(Vector2 iPosition, bool iStopOtherPins = false) {
		if(stopOtherPin) {
			return;
		}
		
		// Clears any earlier pin first. stopOtherPin is still false at this point, so this Unpin
		// always runs.
		Unpin();
		if(iStopOtherPins) {
			stopOtherPin = true;
		}
		
		Vector3 pos = iPosition;
		pos.z = body.gameObject.transform.position.z;	
		Utils.MoveTo(body.gameObject, pos, 0.5f);
		// Unpin may have scheduled UnpinSoon. Stopping it keeps that delayed call from removing
		// the joint this pin is about to add.
		StopCoroutine("UnpinSoon");
		StartCoroutine("PinPosSoon", pos);
	}
	
	private IEnumerator PinPosSoon(Vector3 iPostion) {
		yield return new WaitForSeconds(0.5f);
		body.gameObject.transform.position = iPostion;
		// A FixedJoint with no connected body locks the body to its world position.
		body.gameObject.AddComponent(typeof(FixedJoint));
	}
	
	public void Pin(Rigidbody iPinTo, bool iStopOtherPins = false) {
		if(iPinTo == null) {
			return;
		}
		
		if(stopOtherPin) {
			return;
		}
		
		// pinTo is stored only once the pin is accepted, so a later PinRigSoon
		// connects to this body.
		pinTo = iPinTo;
		
		Unpin();
		if(iStopOtherPins) {
			stopOtherPin = true;
		}
		
		Vector3 pos = iPinTo.transform.position;
		pos.z = body.gameObject.transform.position.z;	
		Utils.MoveTo(body.gameObject, pos, 0.5f);
		StopCoroutine("UnpinSoon");
		StartCoroutine("PinRigSoon", pos);
	}
	
	private IEnumerator PinRigSoon(Vector3 iPostion) {
		yield return new WaitForSeconds(0.5f);
		// The joint ties the body to pinTo, so the body follows that rigidbody.
		body.gameObject.transform.position = iPostion;
		(body.gameObject.AddComponent(typeof(FixedJoint)) as FixedJoint).connectedBody = pinTo;
	}
	
	/// <summary>
	/// Removes an existing joint at once. If none exists yet, a pin may still be pending, so its
	/// coroutines are cancelled and a short delayed check removes any joint added in the meantime.
	/// </summary>
	public void Unpin(bool iUnpinAStopOtherPins = false) {
		if(stopOtherPin && !iUnpinAStopOtherPins) {
			return;
		}
		
		stopOtherPin = false;
		FixedJoint fj = body.gameObject.GetComponent<FixedJoint>();
		if(fj != null) {
			Destroy(fj);
		}
		else {
			StopCoroutine("PinPosSoon");
			StopCoroutine("PinRigSoon");
			StartCoroutine("UnpinSoon");
		}
	}
	
	private IEnumerator UnpinSoon() {
		yield return new WaitForSeconds(0.1f);
		FixedJoint fj = body.gameObject.GetComponent<FixedJoint>();
		if(fj != null) {
			Destroy(fj);
		}
	}
	
	/// <summary>
	/// Rolls one random number and picks an action by range. It then sets actionTimer to
	/// nextRandomActionWait plus the action's length, and adds 2 more at the end. Example: 0.5
	/// falls in [0.3, 0.6), a rightward jump, so the wait is 2 + 2 = 4 seconds plus
	/// nextRandomActionWait.
	/// </summary>
	public void PlayNextRandomAction() {
		if(bossDead) {
			return;
		}
		if(IsDrasticEffect()) {
			return;
		}
		
		float randomChance = Random.value;
		
		// Below 0.6 the boss jumps, from 0.6 to 0.75 it plays action-machine moves, and from 0.75
		// to 0.79 it shows short expressions. After that come duplicate, speech, defend and run. A
		// roll of 0.88 or more only adds the final 2 seconds.
		if(randomChance < .3) {
			PlayJumpAction(true);
			actionTimer = nextRandomActionWait + 2;
		}
		else if(randomChance < .6) {
			PlayJumpAction(false);
			actionTimer = nextRandomActionWait + 2;
		}
		else if(randomChance < .63) {
			if(bossActionMachine != null) {
				bossActionMachine.PlayState(BossActionStateID.Dance1);
			}
			actionTimer = nextRandomActionWait + 3.5f;
		}
		else if(randomChance < .66) {
			if(bossActionMachine != null) {
				bossActionMachine.PlayState(BossActionStateID.Dance2);
			}
			actionTimer = nextRandomActionWait + 3.8f;
		}
		else if(randomChance < .69f) {
			if(bossActionMachine != null) {
				bossActionMachine.PlayState(BossActionStateID.Dance3);
			}
			actionTimer = nextRandomActionWait + 12;

		}
		else if(randomChance < .715f) {
			if(bossActionMachine != null) {
				bossActionMachine.PlayState(BossActionStateID.WaveAndLaugh);
			}
			actionTimer = nextRandomActionWait + 1.2f;
		}
		else if(randomChance < .73f) {
			if(bossActionMachine != null) {
				bossActionMachine.PlayState(BossActionStateID.Fly);
			}
			actionTimer = nextRandomActionWait + 6;
		}
		else if(randomChance < .75) {
			if(bossActionMachine != null) {
				bossActionMachine.PlayState(BossActionStateID.Flap);
			}
			actionTimer = nextRandomActionWait + 2.6f;
		}
		else if(randomChance < .76f) {
			PlayExpression(BossExpression.Surprised, 0.9f, BossSound.Ah);
			actionTimer = nextRandomActionWait + 1.5f;
		}
		else if(randomChance < .77f) {
			PlayExpression(BossExpression.Happy, 1.5f, BossSound.ShortLaugh0);
			actionTimer = nextRandomActionWait + 2f;
		}
		
		else if(randomChance < .78f) {
			PlayExpression(BossExpression.Ehehe, 1.2f, BossSound.Whacked);
			actionTimer = nextRandomActionWait + 2f;
		}
		else if(randomChance < .79f) {
			BossSound bs = Random.value < .5f ? BossSound.Fart1 : BossSound.Fart0;
			BossExpression be = Random.value < .5 ? BossExpression.BackTalk : BossExpression.BackTalk1;
			
			PlayExpression(be, 1.5f, bs);
			actionTimer = nextRandomActionWait + 2f;
			
			if(Random.value < .6f) {
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.Fart));
			}
		}
		else if(randomChance < ServerVarsModel.instance.bossDuplicateChance) {//duplicate Boss
			// Spawning happens only in single-player or with no room, outside battle sequences,
			// and never from tiny or duplicate bosses. It runs through the local boss's action
			// machine. This branch sets no timer, so only the final 2 seconds apply.
			if(BossController.instance.GetLocalBoss() != null && BossController.instance.GetLocalBoss().bossActionMachine != null && !BossBattleController.instance.isDoingBattleSequence) {
				if(MultiplayerController.instance.roomState == RoomState.SinglePlayer || MultiplayerController.instance.roomState == RoomState.None) {
					if(!(this is BossTinyScript) && !(this is BossDuplicateScript)) {
						if(Random.value < 0.8f) {
							BossController.instance.GetLocalBoss().bossActionMachine.PlayState(BossActionStateID.CreateTinyBoss);
						}
						else {
							BossController.instance.GetLocalBoss().bossActionMachine.PlayState(BossActionStateID.CreateDuplicateBoss);
						}
					}
				}
			}
		}
		
		else if(randomChance < .86f) {
			if(!(this is BossTinyScript) && !(this is BossDuplicateScript)) {
				string bossTextToSay = string.Empty;
				
				if(Random.value < 0.5f) {
					bossTextToSay = BossModel.instance.GetRandomBossText(BossTextID.MadComment);
				}
				else {
					bossTextToSay = BossModel.instance.GetRandomBossStageText(StageController.instance.currentStage.stageID);
				}
				PlayExpressionWithText(bossTextToSay, BossExpression.Angry, 3f, BossSound.None);
			}
			actionTimer = nextRandomActionWait + 5f;
		}
		else if(randomChance < .87f) {
			// When this branch is blocked, no timer is set here either, and only the final 2
			// seconds are added.
			if(!BossBattleController.instance.isDoingBattleSequence && !FinisherController.instance.isDoingFinisherSequence && !(this is BossTinyScript) && !(this is BossDuplicateScript)) {
				if(bossActionMachine != null) {
					bossActionMachine.PlayState(BossActionStateID.BossDefend);
				}
				actionTimer = nextRandomActionWait + 5f;
			}
		} 
		else if(randomChance < .88f) {
			if(!BossBattleController.instance.isDoingBattleSequence && !FinisherController.instance.isDoingFinisherSequence && !(this is BossTinyScript)) {
				if(bossActionMachine != null) {
					bossActionMachine.PlayState(BossActionStateID.RunAroundScreen);;
				}
				actionTimer = nextRandomActionWait + 5f;
			}
		} 
		// Added after every branch, including when none matches. So even when no branch sets the
		// timer, the next roll comes up to about 2 seconds later.
		actionTimer += 2;
	}
	
	/// <summary>
	/// Pushes the head and body up with 530 to 899 units of force, and pushes the body 275 units
	/// sideways, to the left when iIsLeft is true.
	/// </summary>
	public void PlayJumpAction(bool iIsLeft) {
		if(bossDead || inWater) {
			return;
		}
		
		float lefthand = 275f;
		float bumpUpForce = Random.Range(530, 900);
		if(iIsLeft) {
			lefthand *= -1;
		}
		
		head.GetComponent<Rigidbody>().AddForce(0, bumpUpForce, 0, ForceMode.Force);
		body.GetComponent<Rigidbody>().AddForce(lefthand, bumpUpForce, 0, ForceMode.Force);
	}
	
	/// <summary>
	/// Packs expression, duration and sound into a dictionary that the action machine state reads
	/// by these key names. High priority picks a separate state.
	/// </summary>
	public void PlayExpression(BossExpression bossExpression, float expressionDuration = 3f, BossSound playBossSound = BossSound.None, bool highPriority = false) {
		if(bossDead) {
			return;
		}
		Dictionary<string, object> pDictionary  = new Dictionary<string, object>();
		pDictionary.Add("BossExpression", bossExpression);
		pDictionary.Add("Duration", expressionDuration);
		pDictionary.Add("Sound", playBossSound);
		
		if(highPriority) {
			if(bossActionMachine != null) {
				bossActionMachine.PlayState(BossActionStateID.ExpressionHighPriority, pDictionary);
			}
		}
		else if(bossActionMachine != null) {
			bossActionMachine.PlayState(BossActionStateID.ExpressionLowPriority, pDictionary);
		}
	}
	
	public void PlayExpressionWithText(string text, BossExpression bossExpression, float expressionDuration = 3f, BossSound playBossSound = BossSound.None, bool highPriority = false) {
		ShowText(text);
		PlayExpression(bossExpression, expressionDuration, playBossSound, highPriority);
	}
	
	public void PlayBossTextFromID(BossTextID bossTextID) {
		ShowText(BossModel.instance.GetRandomBossText(bossTextID));
	}
	
	public void SetNextKillIsFinisher(bool nextKillIsFinisher) {
		nextDeathIsFinisher = nextKillIsFinisher;
	}
	
	public bool IsBossDoingFinisher() {
		return isDoingFinisher;
	}
	
	public void PerformBossFinisherHeal(Vector3 healToPosition, float totalHealTime) {
		StartCoroutine(FinisherHealHelper(healToPosition, totalHealTime));
	}
	
	/// <summary>
	/// Heals and poses the boss for a finisher. The first 70% of the time heals the parts and
	/// slides the head into place; the remaining 30% snaps the other parts around the head.
	/// Example: 2 s total gives 1.4 s and 0.6 s.
	/// </summary>
	protected IEnumerator FinisherHealHelper(Vector3 healToPosition, float totalHealTime) {
		// Set first so that ShowText stays silent for the whole finisher, until
		// PerformFinisherCleanUp clears it.
		isDoingFinisher = true;
		if(bossBubble != null && bossBubble.isShowing) {
			bossBubble.FadeOutText();
		}
		
		float healTime = 0.7f * totalHealTime;
		float quickFixTime = 0.3f * totalHealTime;
		
		foreach(BodyPart chunk in allBodyParts) {
			if(chunk != null) {
				chunk.HealOverTime(healTime);
			}
		}
		
		// The head is kinematic so physics cannot pull it off its target. It keeps its current
		// local z.
		head.ToggleRigidBodyKinematic(true);
		head.SetBodyPartPositionOverTime(new Vector3(healToPosition.x, healToPosition.y, head.transform.localPosition.z), healTime);
		head.SetBodyPartRotationOverTime(Vector3.zero, healTime);

		yield return new WaitForSeconds(healTime);
		
		// Every part freezes here so the tweens below place them exactly.
		foreach(BodyPart chunk in allBodyParts) {
			if(chunk != null) {
				chunk.ToggleRigidBodyKinematic(true);	
			}
		}
		
		// The head's position is read after the wait, so the limbs are placed around its final
		// position.
		body.SetBodyPartPositionOverTime(head.transform.localPosition + bodyPositionForFatality, quickFixTime);
		leftHand.SetBodyPartPositionOverTime(head.transform.localPosition + leftHandPositionForFatality, quickFixTime);
		leftFoot.SetBodyPartPositionOverTime(head.transform.localPosition + leftFootPositionForFatality, quickFixTime);
		rightHand.SetBodyPartPositionOverTime(head.transform.localPosition + rightHandPositionForFatality, quickFixTime);
		rightFoot.SetBodyPartPositionOverTime(head.transform.localPosition + rightFootPositionForFatality, quickFixTime);
		
		
		body.SetBodyPartRotationOverTime(bodyRotationForFatality, quickFixTime);
		leftHand.SetBodyPartRotationOverTime(leftHandRotationForFatality, quickFixTime);
		leftFoot.SetBodyPartRotationOverTime(leftFootRotationForFatality, quickFixTime);
		rightHand.SetBodyPartRotationOverTime(rightHandRotationForFatality, quickFixTime);
		rightFoot.SetBodyPartRotationOverTime(rightFootRotationForFatality, quickFixTime);
	}
	
	/// <summary>
	/// Only hides the parts. PerformFinisherCleanUp shows them again.
	/// </summary>
	public void PerformFinisherBossDissapear() {
		foreach(BodyPart chunk in allBodyParts) {
			if(chunk != null) {
				chunk.ToggleBodyPartVisibility(false);
			}
		}
	}
	
	/// <summary>
	/// Ends a finisher by clearing the flag and turning visibility and physics back on for every
	/// part.
	/// </summary>
	public virtual void PerformFinisherCleanUp() {
		isDoingFinisher = false;
		head.ToggleRigidBodyKinematic(false);
		
		foreach(BodyPart chunk in allBodyParts) {
			if(chunk != null) {
				chunk.ToggleBodyPartVisibility(true);
			}
		}
		
		foreach(BodyPart chunk in allBodyParts) {
			if(chunk != null) {
				chunk.ToggleRigidBodyKinematic(false);
			}
		}
	}
	
	/// <summary>
	/// This overload drops no coins on the ground.
	/// </summary>
	public virtual void AttackBoss(float iDamageAmount, float iCoinPerHit, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, BossActionStateID iActionStateID = BossActionStateID.Ouch) {
		AttackBoss(iDamageAmount, iCoinPerHit, iWoundID, iWeaponID, iBodyPart, 0, iActionStateID);
	}
	
	/// <summary>
	/// Applies one hit in this order: shield, damage bonuses, HP, gold, ground coins, rips, wound,
	/// then the attack delegate.
	/// </summary>
	public virtual void AttackBoss(float iDamageAmount, float iCoinPerHit, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, float iDropCoinsOnGround, BossActionStateID iActionStateID = BossActionStateID.Ouch) {
		// While the boss is invincible, a shielded part takes the damage at a random offset of 0
		// to 1 in x and y from the part. The early return below still blocks any HP loss.
		if(isInvincible && iBodyPart.GetComponent<BodyPartShield>() != null) {
			iBodyPart.GetComponent<BodyPartShield>().DamageShield(iDamageAmount, iBodyPart.transform.position + new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), 0)); 
		}
		
		if(bossDead || isInvincible) {
			return;
		}
		
		if(iWeaponID != WeaponID.None && iWeaponID != WeaponID.StageWeapon) {
			lastAttackedBossBodyPart = iBodyPart;
			lastAttackedBossWeaponID = iWeaponID;	
		}
		
		// Example: 10 damage with bonuses of 1.2 and 1.5 becomes 18. The ground-coin bonus is
		// added, not multiplied.
		iDamageAmount *= FairyController.instance.increseDamageBonus;
		iDamageAmount *= FairyController.instance.GetFairyBonusMagnitudeByCategory(iWeaponID);
		iDropCoinsOnGround += FairyController.instance.coinBossHitBonus;
		
		// HP may go below 0. Update sees this and kills the boss on the next frame.
		currentHP -= iDamageAmount;
		
		// A ghost spawns at the head when a ghost-buster hit brings HP to zero or below.
		if(currentHP <= 0) {
			if(iWeaponID == WeaponID.GhostBusterGun) {
				GameObject ghost = GameObject.Instantiate(Resources.Load("Boss/GhostBusterGhost"), head.transform.position, Quaternion.identity) as GameObject;
			}
		}
		
		// Gold per hit is scaled by the beginner bonus and the multiplayer nerf, and during battle
		// sequences also by the battle nerf. Ground coins are truncated to int, so 2.7 drops 2
		// coins.
		float coinGainPerHit = (float)iCoinPerHit * (float)PlayerModel.instance.beginnerBonus;
		
		coinGainPerHit *= MultiplayerController.instance.GetMultiplayerNerfAmount();
		
		if(BossBattleController.instance.isDoingBattleSequence) {
			coinGainPerHit *= ServerVarsModel.instance.bossBattleNerf;
		}
		
		PlayerModel.instance.AddGold(coinGainPerHit);
		
		StageController.instance.DropCoins((int)iDropCoinsOnGround, iBodyPart.transform.position);
		
		UpdateRips();
		
		// The first hit of a round starts the clock. The totals record the raw coin per hit but
		// the boosted damage.
		if(GameModel.isWeaponBalanceMode) {
			if(newTestRound) {
				StartRecording();
			}
			testCoinEarnt += iCoinPerHit;
			testDamageDone += iDamageAmount;
			testAttackCount ++;
		}
		
		
		damageCount += iDamageAmount;
		// Hits on special parts are wounded on the head, allBodyParts[0].
		if(iBodyPart is BodyPartSpecial) {
			ApplyWound(iDamageAmount, iWoundID, iWeaponID, allBodyParts[0], iActionStateID);
		}
		else {
			ApplyWound(iDamageAmount, iWoundID, iWeaponID, iBodyPart, iActionStateID);
		}
		
		if(GameController.instance.BossAttackedDelegate != null) {
			GameController.instance.BossAttackedDelegate(this);
		}
	}
	
	/// <summary>
	/// Rip damage is the fraction of HP lost: 150 of 200 gives 0.25, full HP gives 0, and negative
	/// HP gives more than 1.
	/// </summary>
	private void UpdateRips() {
		foreach(RipHelperScriptLWF helper in bodyPartRipHelpers) {
			if(helper != null)	{
				helper.SetDamage(1 - currentHP / MAX_HP);
			}
		}	
	}
	
	/// <summary>
	/// Spreadable wound types spread once damageCount passes 40, then the count restarts. For
	/// example, hits of 15 reach 45 on the third hit and spread at 0.5. Every call ends by playing
	/// iActionStateID.
	/// </summary>
	public virtual void ApplyWound(float iDamageAmount, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, BossActionStateID iActionStateID = BossActionStateID.Ouch) {
		switch(iWoundID) {
		case WoundID.Bruise:
		case WoundID.Cut:
		case WoundID.Burn:
		case WoundID.Bandage:  
		case WoundID.Freeze:
		case WoundID.Swollen:
				
				if(iBodyPart != null && damageCount > 40) {
					damageCount = 0;
					iBodyPart.ApplyWoundSpread(iWoundID, 0.5f);
				}
				break;
		
		default:
			if(iWoundID == WoundID.NoWound && bossActionMachine != null) {
				bossActionMachine.PlayState(iActionStateID);
			}
			break;
		}
		
		if(bossActionMachine != null) {//we can only play an expression for a certain amount of time (defaults to 3 secs for most) but we can play the damage-over-time animation until the effect wears off.
			bossActionMachine.PlayState(iActionStateID);
		}
	}
	
	private void HealBoss() {
		currentHP = MAX_HP;
	}
	
	public void StartContinuousHeal() {
		StartCoroutine("HealContinuously");
	}
	
	public void StopContinuousHeal() {
		StopCoroutine("HealContinuously");
	}
	
	/// <summary>
	/// Ticks 10 times per second until StopContinuousHeal stops it by name.
	/// </summary>
	private IEnumerator HealContinuously() {
		float updatesPerSecond = 10f;
		float healPerLoop = (GameConstants.BOSS_HEAL_SPEED_PER_SECOND)/updatesPerSecond;
		
		while(true) {
			BossBattleHealByAmount(healPerLoop);
			yield return new WaitForSeconds(1f/updatesPerSecond);
		}
	}
	
	private void BossBattleHealByAmount(float amount) {
		UpdateRips();
	}
	
	/// <summary>
	/// HP is refilled first, because waking with 0 HP would let Update kill the boss again on the
	/// next frame.
	/// </summary>
	public void ReviveBoss() {
		HealBoss();
		
		WakeUpBoss(true);
	}
	
	/// <summary>
	/// Brings the boss back. A crown boss first calls SpawnLastBoss, and the boss may speak. A
	/// revive also plays Revive and heals the parts. Then the head cut is fixed, any saved
	/// customization is restored and the wake delegate fires.
	/// </summary>
	public virtual void WakeUpBoss(bool iIsRevived) {
		if(isCrownBoss) {
			BossController.instance.SpawnLastBoss();
		}
		
		// 20% chance to speak, never during a finisher.
		if(Random.value < 0.2f && !isDoingFinisher) {
			if(iIsRevived) {
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.WakeUp));
			}
			else {
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.Revived));
			}
		}
		
		if(iIsRevived) {
			if(bossActionMachine != null) {
				bossActionMachine.PlayState(BossActionStateID.Revive);
			}
			
			foreach(BodyPart chunk in allBodyParts) {
				if(chunk != null) {
					chunk.HealNow();
				}
			}
				
			Debug.Log("REVIVING");
		}
		
		bossDead = false;
		
		FixCutInHalf(BodyPartType.Head);
		
		if(resetCustOnRespawn) {
			resetCustOnRespawn = false;
			ResetBossCustomization();
		}
		
		if (bc.bossWokeUpDelegate != null) {
			bc.bossWokeUpDelegate(ownerPlayerID, iIsRevived);
		}
	}
	
	/// <summary>
	/// Marks the boss dead with no kill cam, text, rewards or death delegates, but still starts
	/// recovery.
	/// </summary>
	public void KillBossNoReward(bool updateKillTime = true) {
		if(bossDead) {
			return;
		}
		currentHP = 0;
		if(bossActionMachine != null) {
			bossActionMachine.PlayState(BossActionStateID.Dead);
		}
		bossDead = true;
		// With updateKillTime false, recovery counts from the previously stored kill time.
		if(updateKillTime) lastKillTime = Time.time;

		StopCoroutine("StartRecoveringSoon");
		StartCoroutine("StartRecoveringSoon");
	}
	
	/// <summary>
	/// Runs the same steps as KillBoss, minus the dead check, the uncrushing and the kill cam.
	/// </summary>
	public virtual void TEST_KillBoss() {
		bool noDelegate = true;
		currentHP = 0;
		lastKillTime = Time.time;
		
		bool isCrownKill = false;
		
		if(bossActionMachine != null) {
			bossActionMachine.PlayState(BossActionStateID.Dead);
		}
		
		if(noDelegate && Random.value < .5f) {
			if(Random.value < 0.5f) {
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.DeadComment));
			}
			else {
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.MadComment));
			}
		}
		
		bossDead = true;
		
		if(GameModel.isWeaponBalanceMode) {
			PrintTestRecords();
			newTestRound = true;
		}
		
		if(GameController.instance.BossKilledDelegate != null) {
			GameController.instance.BossKilledDelegate(currentBossInfo.bossID);
		}
		StopCoroutine("StartRecoveringSoon");
		StartCoroutine("StartRecoveringSoon");
		
		if (bc.bossDeathDelegate != null) {
			bc.bossDeathDelegate(ownerPlayerID, isCrownKill, lastAttackedBossWeaponID, lastAttackedBossBodyPart, false);
		}
	}
	
	/// <summary>
	/// Full death: uncrush, kill cam, zero HP, kill time, Dead state, a 50% chance of a dead or mad
	/// comment (25% each), balance report, delegates and recovery.
	/// </summary>
	public virtual void KillBoss(bool playDeadEffects = true) {
		if(bossDead) {
			return;
		}
		
		// Uncrushing first keeps the parts from staying kinematic and rotated through death and
		// wake-up.
		if(isCrushed) {
			UncrushBoss();	
		}
		
		CameraController.instance.ActivateKillCam(head);
		  
		currentHP = 0;
		lastKillTime = Time.time;
		
		bool isCrownKill = false;
		
		if(bossActionMachine != null) {
			bossActionMachine.PlayState(BossActionStateID.Dead);
		}
		
		if(playDeadEffects && Random.value < .5f) {
			if(Random.value < 0.5f) {
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.DeadComment));
			}
			else {
				ShowText(BossModel.instance.GetRandomBossText(BossTextID.MadComment));
			}
		}
		
		bossDead = true;
		
		if(GameModel.isWeaponBalanceMode) {
			PrintTestRecords();
			newTestRound = true;
		}
		
		if(GameController.instance.BossKilledDelegate != null) {
			GameController.instance.BossKilledDelegate(currentBossInfo.bossID);
		}
		StopCoroutine("StartRecoveringSoon");
		StartCoroutine("StartRecoveringSoon");
		
		if (bc.bossDeathDelegate != null) {
			bc.bossDeathDelegate(ownerPlayerID, isCrownKill, lastAttackedBossWeaponID, lastAttackedBossBodyPart, false);
		}
	}
	
	/// <summary>
	/// Waits out whatever remains of the wake-up time since lastKillTime, then refills HP if the
	/// boss is still dead, so Update calls WakeUpBoss(false). Example: a 10 s wake time for a boss
	/// killed 3 s ago waits 7 s. A negative result is clamped to 0.
	/// </summary>
	protected IEnumerator StartRecoveringSoon() {
		float wakeUpTime = GetCurrentWakeUpTime() - (Time.time - lastKillTime);
		
		if(wakeUpTime < 0) {
			wakeUpTime = 0;
		} 
		
		if(allBodyParts == null) {
			yield break;	
		}
		foreach(BodyPart chunk in allBodyParts) {
			// The parts finish healing half a second before the boss wakes.
			if(chunk != null)
				chunk.HealOverTime(wakeUpTime - 0.5f);
		}
		
		yield return new WaitForSeconds(wakeUpTime);
		
		if(bossDead) {
			currentHP = MAX_HP;
		}
	}
	
	/// <summary>
	/// Only the local player's own boss gets the fairy revive-time multiplier.
	/// </summary>
	public float GetCurrentWakeUpTime() {
		if(ownerPlayerID == AccountModel.instance.loginName) {
			return GetDefaultWakeUpTime() * FairyController.instance.decreaseReviveTimeBonus;	
		}
		
		return GetDefaultWakeUpTime();
	}
	
	private float GetDefaultWakeUpTime() {
		
		// Grows linearly with the integer player level and is capped. Example: min 5, level 10 and
		// rate 0.5 give 10, which is cut to a max of 8.
		float wakeUpTime = ServerVarsModel.instance.reviveTimeMin + (int)PlayerModel.instance.level * ServerVarsModel.instance.reviveTimeIncreaseRate;
		if(wakeUpTime > ServerVarsModel.instance.reviveTimeMax) {
			wakeUpTime = ServerVarsModel.instance.reviveTimeMax;
		}
		
		return wakeUpTime;
	}
	
	public void SetLastKillTime(float lastKillTime) {
		this.lastKillTime = lastKillTime;
	}

	// -------------- Sound Portion -------------
	
	public void SetBossVoice(BossVoiceID bossVoiceID) {
		// Reloading only on a real change keeps the clip cache intact.
		if(this.bossVoiceID == bossVoiceID) {
			return;
		}
		else {
			this.bossVoiceID = bossVoiceID;
			InitSound();
		}
	}
	private void InitSound() {
		// One slot per BossSound name. Indexing by (int)value assumes the values run from 0
		// without gaps.
		allBossSounds = new AudioClip[System.Enum.GetNames(typeof(BossSound)).Length];
	}
	
	/// <summary>
	/// A null slot is loaded on every request, so a sound with no file is searched for again each
	/// time.
	/// </summary>
	private AudioClip GetOneSound(BossSound iBossSound) {
		AudioClip ac = allBossSounds[(int)iBossSound];
		if(ac == null) {
			ac = LoadOneSound(iBossSound);
		}
		
		return ac;
	}
	
	public AudioSource PlaySound(BossSound iBossSound) {
		AudioClip ac;
		AudioSource toReturn = null;
		
		ac = GetOneSound(iBossSound);
		
		if(ac != null) {
			// Plays at the head's position at the player's boss voice volume. Returns null when no
			// clip is found.
			toReturn = AudioController.instance.PlayBossSound(ac, head.transform.position, GameModel.instance.bossVoiceVolume);
		}
		return toReturn;
	}
	
	/// <summary>
	/// Searches the common folder, then this voice's folder, then the default folder (skipped for
	/// None). The result is cached even when it is null.
	/// </summary>
	private AudioClip LoadOneSound(BossSound iBossSound) {
		AudioClip ac = Resources.Load("Audio/BossSound/Common/sound" + iBossSound.ToString()) as AudioClip;
		
		if(ac == null) {
			string BossVoiceIDStr = bossVoiceID.ToString();
			ac = Resources.Load("Audio/BossSound/" + BossVoiceIDStr + "/sound" + iBossSound.ToString()) as AudioClip;
		}
		
		if (ac == null && iBossSound != global::BossSound.None) {
			string key = "Default";
			ac = Resources.Load("Audio/BossSound/" + key + "/sound" + iBossSound.ToString()) as AudioClip;
		}	
		if(ac == null) {
			Debug.LogError(iBossSound + " for " + bossVoiceID +" is still null");
		}
		
		allBossSounds[(int)iBossSound] = ac;
		return ac;
	}
	
	/// <summary>
	/// Changes one look category on the sprite's renderer. A nose change also sets a face blemish
	/// from the nose info, and a skin change reapplies the current nose.
	/// </summary>
	public void SwitchCustomization(BossCustomizationCategory iCategory, int iCustomization, bool resetOnRespawn = false) {
		MeshRenderer mr = bossLWFSprite.GetComponentInChildren<MeshRenderer>();
		
		if(mr != null) {
			if(iCategory == BossCustomizationCategory.Nose) {
				BossCustomizationInfo newNoseInfo = BossCustomizationModel.instance.GetCustomizationInfo(BossCustomizationCategory.Nose, iCustomization);
				bc.SwitchNoseCustomization(mr, iCustomization, (int)newNoseInfo.faceBlemishID, currentBossInfo.skinID);
			}
			else {
				bc.SwitchCustomization(mr, iCategory, iCustomization);
				
				if(iCategory == BossCustomizationCategory.Skin) {
					BossCustomizationInfo noseInfo = BossCustomizationModel.instance.GetCustomizationInfo (BossCustomizationCategory.Nose, (int)currentBossInfo.noseID); 
					bc.SwitchNoseCustomization(mr, iCustomization, (int)noseInfo.faceBlemishID, currentBossInfo.skinID);
				}
			}
		}
		
		// The flag makes WakeUpBoss restore currentBossInfo's full look after respawn.
		if(resetOnRespawn)
		{
			resetCustOnRespawn =  true;
		}
	}
	
	public void ResetBossCustomization() {
		if( currentBossInfo != null ) {
			MeshRenderer mr = bossLWFSprite.GetComponentInChildren<MeshRenderer>();
			if(mr != null) {
				bc.SwitchAllCustomization(mr, currentBossInfo);
			}
		}
	}
	
	/// <summary>
	/// Sets currentBossInfo, which ResetBossCustomization, SwitchCustomization and the kill
	/// delegate read later.
	/// </summary>
	public void LoadBossCustomization(BossInfo iInfo) {
		currentBossInfo = iInfo;
		SetBossVoice(iInfo.bossVoiceID);
		bossLWFSprite.SetBossSheet(iInfo);
	}
	
	public void LoadSetBossCustomization(BossID iBoss) {
		BossInfo info = BossModel.instance.GetBossInfo(iBoss);
		currentBossInfo = info;
		SetBossVoice(info.bossVoiceID);
		bossLWFSprite.SetSetBossSheet(iBoss);
	}
	
	public virtual void LoadCustomBossCustomization(int iMap) {
		BossInfo info = BossModel.instance.GetCustomBoss(iMap-1); //map count starts at 1
		
		currentBossInfo = info;
		SetBossVoice(info.bossVoiceID);
		if(bossLWFSprite != null) {
			bossLWFSprite.SetCustomBossSheet(iMap);
		}
	}
	
	/// <summary>
	/// Parts are found among the children at call time rather than through allBodyParts, so this
	/// works before InitScriptWithHP.
	/// </summary>
	public void ChangeAllTexturePathsTo(string iPath) {
		BodyPart[] allParts = GetComponentsInChildren<BodyPart>();
		bossLWFSprite.animationTextureFolder = iPath;
		foreach(BodyPart bp in allParts) {
			if(bp.skinLWFSprite) {
				bp.skinLWFSprite.animationTextureFolder = iPath;	
			}
			if(bp.clothesLWFSprite) {
				bp.clothesLWFSprite.animationTextureFolder = iPath;
			}
			
		}
	}
	
	public void InitAllLWFParts() {
		bossLWFSprite.Initialize();
		BodyPart[] allParts = GetComponentsInChildren<BodyPart>();
		foreach(BodyPart bp in allParts) {
			if(bp.skinLWFSprite) {
				bp.skinLWFSprite.Initialize();
			}
			if(bp.clothesLWFSprite) {
				bp.clothesLWFSprite.Initialize();
			}
			
		}
	}
	
	// Skeleton load appearance
	public void LoadSkeletonBoss(BossInfo iBossInfo) {
		// Sets the info and voice only; no sprite sheet is loaded.
		currentBossInfo = iBossInfo;
		SetBossVoice(iBossInfo.bossVoiceID);
	}
	
	public static void IsInWater(bool iInWater) {
		inWater = iInWater;
	}
	
	private float testDamageDone = 0;
	private float testCoinEarnt = 0;
	private int testAttackCount = 0;
	
	
	/// <summary>
	/// Called on the first recorded hit. It clears the totals and restarts the clock.
	/// </summary>
	private void StartRecording() {
		newTestRound = false;
		startTestTime = System.DateTime.Now;
		testDamageDone = 0;
		testCoinEarnt = 0;
		testAttackCount = 0;
	}
	
	/// <summary>
	/// Shows the balance report (weapon level, time, coins, coins per second and damage), with each
	/// value tagged red when it falls outside its range for the weapon level.
	/// </summary>
	protected void PrintTestRecords() {
		bool sendWeaponBalanceToLog = false;
		bool logIfNotGood = false;
		
		double totalTime;
		totalTime = (System.DateTime.Now - startTestTime).TotalSeconds;
	
		double coinPerSec = testCoinEarnt/totalTime;
		double attacksPerSec = testAttackCount/totalTime;
		
		string coinCheck = color_green + "(Good)";
		string timeCheck = color_green + "(Good)";
		string coinPerSecCheck = color_green + "(Good)";
		
		float suggestedCoin = 0;
		
		
		WeaponLevel w = (WeaponLevel)WeaponController.instance.currentWeaponManager.weaponLevel;
		// Level 0 or Locked expects 50 to 100 coins and 3.5 to 6.5 coins per second. Higher levels
		// expect 100 to 150 coins and 6.7 to 10 coins per second.
		if(((int)w) == 0 || w == WeaponLevel.Locked) {
			suggestedCoin = 75;
			
			if(testCoinEarnt < 50) {
				coinCheck = color_red + "(< 50)";
				logIfNotGood = true;
			}
			else if(testCoinEarnt > 100) {
				coinCheck = color_red + "(> 100)";
				logIfNotGood = true;
			}
			
			if(coinPerSec < 3.5) {
				coinPerSecCheck = color_red + "(< 3.5)";
			}
			else if(coinPerSec > 6.5) {
				coinPerSecCheck = color_red + "(> 6.5)";
			}
		}
		else {
			suggestedCoin = 125;
			if(testCoinEarnt < 100) {
				coinCheck = color_red + "(< 100)";
				logIfNotGood = true;
			}
			else if(testCoinEarnt > 150) {
				coinCheck = color_red + "(> 150)";
				logIfNotGood = true;
			}
			
			if(coinPerSec < 6.7f) {
				coinPerSecCheck = color_red + "(< 6.7)";
			}
			else if(coinPerSec > 10) {
				coinPerSecCheck = color_red + "(> 10)";
			}
		}
		
		// A kill is expected to take 10 to 20 seconds.
		if(totalTime < 10) {
			timeCheck = color_red + "(Too Fast)";
			logIfNotGood = true;
		}
		else if(totalTime > 20) {
			timeCheck = color_red + "(Too Long)";
			logIfNotGood = true;
		}
		
		// The suggestions assume 15 damage or coins per attack. Example: 200 HP / 15 at 2 attacks per second suggests about 6.7s.
		double suggestedTimeToKillPlayer = (MAX_HP/ 15) / attacksPerSec;
		double suggestedTimeToKillExpectPlayer = (suggestedCoin/ 15) / attacksPerSec;
		
		// Rounds of 60 s or more show nothing. With sendWeaponBalanceToLog false the inner test
		// always passes, so every shorter round opens a panel.
		if(totalTime < 60) {
			if(!sendWeaponBalanceToLog || (sendWeaponBalanceToLog && logIfNotGood == true)) {
				AlertPanelScript sampleAlertPanel = PanelModel.instance.CreateAlertPanel (
					color_black + "Weapon Level: " + color_green + w + "\n" +
					color_black + "Time: " + color_green + totalTime.ToString("0.##s") + " " + timeCheck + "\n" +
					color_black + "Coins: " + color_green + testCoinEarnt.ToString("0.##") + " " + coinCheck + 
					" sug: " + suggestedTimeToKillExpectPlayer.ToString("0.##") + "\n"+
					color_black + "Coins/Sec: " + color_green + coinPerSec.ToString("0.##") + " " + coinPerSecCheck + "\n" +
					color_black + "Total Dmg: " + color_green + testDamageDone.ToString("0.##") + " sug: " + suggestedTimeToKillPlayer.ToString("0.##") + "\n"
					, AlertPanelSize.Normal);
				sampleAlertPanel.description.color = Color.white;
				sampleAlertPanel.description.inlineStyling = true;
				sampleAlertPanel.bigCloseButtonNeedToDestroyPanel = false;
			}
		}
	}
	
	/// <summary>
	/// Dumps the current look IDs as errors. currentBossInfo must be set first.
	/// </summary>
	public void PrintOutCurrentInfo() {
		Debug.LogError("Hat: " + currentBossInfo.hatID);
		Debug.LogError("Hair: " + currentBossInfo.hairID);
		Debug.LogError("Eyes: " + currentBossInfo.eyeID);
		Debug.LogError("Glasses: " + currentBossInfo.glassesID);
		Debug.LogError("Nose: " + currentBossInfo.noseID);
		Debug.LogError("Mouth: " + currentBossInfo.mouthID);
		Debug.LogError("Beard: " + currentBossInfo.beardID);
		Debug.LogError("Clothes: " + currentBossInfo.clothingID);
		Debug.LogError("Shoes: " + currentBossInfo.shoeID);
		Debug.LogError("Skin: " + currentBossInfo.skinID);
	}
	
	// --------- SHOCK CODE --------
	
	public GameObject bossShockHeadPrefab;
	public GameObject bossShockBodyPrefab;
	public GameObject bossShockHandPrefab;
	public GameObject bossShockFootPrefab;
	public void PlayShockAction() {
		PlayShockAction(false);
	}
	
	/// <summary>
	/// Shocks for iDuration seconds. Any pending stop is cancelled first, so the new duration
	/// replaces it.
	/// </summary>
	public void PlayShockAction(float iDuration) {
		CancelInvoke("StopShockAction");
		
		PlayShockAction(true);
		
		Invoke("StopShockAction", iDuration);
	}
	
	/// <summary>
	/// Refused while the boss is dead or a drastic effect is running. Passing true keeps the
	/// sprites blinking until StopShockAction.
	/// </summary>
	public void PlayShockAction(bool iPlayUntilStopped) {
		if(bossDead)	{
			return;
		}
		
		if(IsDrasticEffect()) {
			return;
		}
		
		stillElectrifying = iPlayUntilStopped;
		
		// Stopping by name ends only this coroutine. A blink coroutine already running keeps going
		// and removes its own sprites.
		StopCoroutine("PlayShockActionEnum");
		StartCoroutine("PlayShockActionEnum");
	}
	
	private bool stillElectrifying;
	
	/// <summary>
	/// Creates one shock sprite per part, attaches each to its part, mirrors the left ones, and
	/// hands them all to the blink loop.
	/// </summary>
	private IEnumerator PlayShockActionEnum() {
		
		tk2dSprite headShocked = ((GameObject)GameObject.Instantiate(bossShockHeadPrefab)).GetComponent<tk2dSprite>();
		tk2dSprite bodyShocked = ((GameObject)GameObject.Instantiate(bossShockBodyPrefab)).GetComponent<tk2dSprite>();
		tk2dSprite leftHandShocked = ((GameObject)GameObject.Instantiate(bossShockHandPrefab)).GetComponent<tk2dSprite>();
		tk2dSprite rightHandShocked = ((GameObject)GameObject.Instantiate(bossShockHandPrefab)).GetComponent<tk2dSprite>();
		tk2dSprite leftFootShocked = ((GameObject)GameObject.Instantiate(bossShockFootPrefab)).GetComponent<tk2dSprite>();
		tk2dSprite rightFootShocked = ((GameObject)GameObject.Instantiate(bossShockFootPrefab)).GetComponent<tk2dSprite>();
		tk2dSprite[] allShockedSprite = new tk2dSprite[GameConstants.BODY_PART_TYPE_COUNT];
		
		allShockedSprite[((int)BodyPartType.Head)] = headShocked;
		allShockedSprite[((int)BodyPartType.Body)] = bodyShocked;
		allShockedSprite[((int)BodyPartType.LeftHand)] = leftHandShocked;
		allShockedSprite[((int)BodyPartType.RightHand)] = rightHandShocked;
		allShockedSprite[((int)BodyPartType.LeftFoot)] = leftFootShocked;
		allShockedSprite[((int)BodyPartType.RightFoot)] = rightFootShocked;
		
		AttachGameObject(BodyPartType.Head, headShocked.gameObject);
		AttachGameObject(BodyPartType.Body, bodyShocked.gameObject);
		AttachGameObject(BodyPartType.LeftHand, leftHandShocked.gameObject);
		AttachGameObject(BodyPartType.RightHand, rightHandShocked.gameObject);
		AttachGameObject(BodyPartType.LeftFoot, leftFootShocked.gameObject);
		AttachGameObject(BodyPartType.RightFoot, rightFootShocked.gameObject);
		
		for(int i = 0; i < allShockedSprite.Length; i++) {
			tk2dSprite iShock = allShockedSprite[i];
			// A local z of -0.1 sets each sprite just off its part. An x scale of -1 mirrors the
			// left hand and left foot.
			iShock.transform.localPosition = new Vector3(0, 0, -0.1f);
			if(iShock == leftHandShocked || iShock == leftFootShocked) {
				iShock.transform.localScale = new Vector3(-1, 1, 1);
			}
			iShock.transform.localRotation = Quaternion.identity;
		}
		
		StartCoroutine(BlinkElectrifiedPartsEnum(allShockedSprite));
		
		yield return new WaitForSeconds(1f);
	}
	
	/// <summary>
	/// Each blink is 0.14 s solid, then 0.09 s at 10% alpha, so two blinks take about 0.46 s. The
	/// loop continues while stillElectrifying is set, then destroys the sprites.
	/// </summary>
	private IEnumerator BlinkElectrifiedPartsEnum(tk2dSprite[] iAllElectrifiedSprite) {
		int numBlinks = 2;
		float stayIn = 0.14f;
		float stayOut = 0.09f;
		
		for(int i = 0; i < numBlinks || stillElectrifying; i++) {
			yield return new WaitForSeconds(stayIn);
			for(int j = 0; j < iAllElectrifiedSprite.Length; j++) {
				iAllElectrifiedSprite[j].color = new Color(1f,1f,1f,0.1f);
			}
			yield return new WaitForSeconds(stayOut);
			for(int k = 0; k < iAllElectrifiedSprite.Length; k++) {
				iAllElectrifiedSprite[k].color = new Color(1f,1f,1f,1f);
			}
		}
		
		for(int t = 0; t < iAllElectrifiedSprite.Length; t++) {
			Destroy(iAllElectrifiedSprite[t].gameObject);
		}
	}
	
	/// <summary>
	/// Also resets actionTimer to nextRandomActionWait, so the next random action follows soon
	/// after the shock.
	/// </summary>
	public void StopShockAction() {
		stillElectrifying = false;
		actionTimer = nextRandomActionWait;
	}
	
	//hiding bodParts
	public bool isHidding {
		get; private set;
	}
	/// <summary>
	/// Hides the sprites and turns the colliders into triggers, so objects pass through the boss.
	/// isHidding also mutes ShowText.
	/// </summary>
	public void HideBoss() {
		isHidding = true;
		
		body.spritesContainer.gameObject.SetActive(false);
		head.spritesContainer.gameObject.SetActive(false);
		leftHand.spritesContainer.gameObject.SetActive(false);
		leftFoot.spritesContainer.gameObject.SetActive(false);
		rightHand.spritesContainer.gameObject.SetActive(false);
		rightFoot.spritesContainer.gameObject.SetActive(false);
		
		body.GetComponent<CapsuleCollider>().isTrigger = true;
		head.fullHeadCollider.isTrigger = true;
		leftHand.GetComponent<CapsuleCollider>().isTrigger = true;
		leftFoot.GetComponent<CapsuleCollider>().isTrigger = true;
		rightHand.GetComponent<CapsuleCollider>().isTrigger = true;
		rightFoot.GetComponent<CapsuleCollider>().isTrigger = true;
	}
	
	public void ShowBoss() {
		isHidding = false;
		
		body.spritesContainer.gameObject.SetActive(true);
		head.spritesContainer.gameObject.SetActive(true);
		leftHand.spritesContainer.gameObject.SetActive(true);
		leftFoot.spritesContainer.gameObject.SetActive(true);
		rightHand.spritesContainer.gameObject.SetActive(true);
		rightFoot.spritesContainer.gameObject.SetActive(true);
		
		body.GetComponent<CapsuleCollider>().isTrigger = false;
		head.fullHeadCollider.isTrigger = false;
		leftHand.GetComponent<CapsuleCollider>().isTrigger = false;
		leftFoot.GetComponent<CapsuleCollider>().isTrigger = false;
		rightHand.GetComponent<CapsuleCollider>().isTrigger = false;
		rightFoot.GetComponent<CapsuleCollider>().isTrigger = false;
	}
	
	public GameObject hitTextPrefab;
	/// <summary>
	/// Reuses the first pooled hit text whose canUse is set. Otherwise it creates a new one under
	/// the head and adds it to the pool.
	/// </summary>
	public void ShowHitText() {
		if(hitTextPrefab == null) {
			
			return;
		}
		
		BLHitTextScript bhts = null;
		foreach(BLHitTextScript b in hitTextScripts) {
			if(bhts == null && b.canUse) {
				bhts = b;
			}
		}
		if(bhts == null) {
			GameObject go = GameObject.Instantiate(hitTextPrefab, Vector3.zero*1000, Quaternion.identity) as GameObject;
			BLHitTextScript bhts2 = go.GetComponent<BLHitTextScript>();
			bhts2.transform.parent = head.transform;
			bhts2.Init();
			hitTextScripts.Add(bhts2);
			
			bhts = bhts2;
		}
		
		if(bhts != null) {
			bhts.PopOut();
		}
	}
	
	private List<BLHitTextScript> hitTextScripts = new List<BLHitTextScript>();
	
	
	/// <summary>
	/// Each part is placed at pos while keeping its z offset from the body. The body moves last
	/// because the offsets are read from its current z.
	/// </summary>
	public void MoveBossTo(Vector3 pos) {
		Vector3 nHeadPos = pos;
		nHeadPos.z += (head.transform.position.z - body.transform.position.z);
		head.transform.position = nHeadPos;
		
		Vector3 nLFootPos = pos;
		nLFootPos.z += (leftFoot.transform.position.z - body.transform.position.z);
		leftFoot.transform.position = nLFootPos;
		
		Vector3 nRFootPos = pos;
		nRFootPos.z += (rightFoot.transform.position.z - body.transform.position.z);
		rightFoot.transform.position = nRFootPos;
		
		Vector3 nLHandPos = pos;
		nLHandPos.z += (leftHand.transform.position.z - body.transform.position.z);
		leftHand.transform.position = nLHandPos;
		
		Vector3 nRHandPos = pos;
		nRHandPos.z += (rightHand.transform.position.z - body.transform.position.z);
		rightHand.transform.position = nRHandPos;
		
		body.transform.position = pos;
	}
	
	/// <summary>
	/// Gives all six parts the same velocity, so the ragdoll moves as one.
	/// </summary>
	public void SetBossVelocityTo(Vector3 vel) {
		head.rigidbody.velocity = vel;
		body.rigidbody.velocity = vel;
		rightFoot.rigidbody.velocity = vel;
		rightHand.rigidbody.velocity = vel;
		leftFoot.rigidbody.velocity = vel;
		leftHand.rigidbody.velocity = vel;
	}
	
	
}
