/*
 * Runs a whale that drops onto the floor, inflates with taps, slowly deflates when left alone and
 * explodes at EXPLODE_COUNT taps. InitWeapon places it on the Wall layer floor, queues Enter, Land
 * and Idle, and slides the collider down. Taps count only after the Land animation completes and
 * sets canGrow. UpdateSize maps tapCount onto a frame of the Grow animation and onto the capsule
 * radius, and Update drains tapCount after a pause. A hit makes the boss puke two seconds later.
 * The explosion scatters guts, moves the whale off screen and destroys it.
 */
using UnityEngine;
using System;
using System.Collections;

//------------------------------------------------------------------------
public class ExplodingWhaleWeaponScript : LWFWeaponScript
{
	public AudioClip landSound;
	public AudioClip deflateSound;
	public AudioClip inflateSound;
	
	public GameObject whaleGuts;
	
	/// <summary>
	/// tapCount is a float so deflation can remove fractional taps every frame; these constants set
	/// the explode threshold, the drain per second, the idle delay before draining, and the capsule
	/// radius at zero and full size.
	/// </summary>
	protected int EXPLODE_COUNT = 40;
	protected float DEFLATION_RATE = 15f;
	protected float DEFLATION_DELAY = .3f;
	protected float RADIUS_INIT = 2.5f;
	protected float RADIUS_FINAL = 5f;
	
	protected bool canGrow;
	protected bool isDeflating;
	/// <summary>
	/// Set when the latest inflation came from InflateForObjective, cleared by a tap or an
	/// explosion; only an explosion with it set adds objDubstepWhale progress.
	/// </summary>
	private bool lastTapFromDubstepGun;
	protected float tapCount;
	protected float tapTimer;
	
	protected int growAnimStartFrame;
	protected int growAnimFrameCount;
	
	protected Vector3 colliderCenter = Vector3.zero;
	
	/// <summary>
	/// Holds the most recently hit part; Puke reads whatever is stored when its delayed call fires.
	/// </summary>
	private BodyPart bodyPart;
	
	//------------------------------------------------------------------------
	public ExplodingWhaleAnim defaultAnimation
	{
		get
		{
			return GetEnum(lwfSprite.defaultAnimation);
		}
	}
	
	//------------------------------------------------------------------------
	public ExplodingWhaleAnim currentAnimation
	{
		get
		{
			return GetEnum(lwfSprite.currentAnimation);
		}
	}
	
	//------------------------------------------------------------------------
	protected ExplodingWhaleAnim GetEnum(string enumString)
	{
		// An empty or null animation name maps to None. Enum.Parse throws ArgumentException for a
		// name that is not an ExplodingWhaleAnim member, so the null check never changes the
		// result.
		ExplodingWhaleAnim resultEnum = ExplodingWhaleAnim.None;
		
		if (string.IsNullOrEmpty(enumString))
		{
			return resultEnum;
		}
		
		object enumResult = Enum.Parse(typeof(ExplodingWhaleAnim), enumString);
		if (enumResult != null)
		{
			resultEnum = (ExplodingWhaleAnim)enumResult;
		}
		return resultEnum;
	}
	
	//------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		// Caches the capsule's authored center, which DropCollider uses as its resting point.
		colliderCenter = ((CapsuleCollider)collider).center;
	}
	
	//------------------------------------------------------------------------
	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		
		canGrow = false;
		isDeflating = false;
		tapCount = 0f;
		tapTimer = 0f;
		((CapsuleCollider)collider).radius = RADIUS_INIT;
		
		float floorOffset;
		if(weaponLevel == 1)
		{
			// Level 1 is scaled by 1.5, and the larger floor offset keeps the bigger body resting
			// on the floor.
			transform.localScale = Vector3.one * 1.5f;
			floorOffset = 6.25f;
		}
		else
		{
			transform.localScale = Vector3.one;
			floorOffset = 4.25f;
		}
		
		// Align with floor
		LayerMask layer = (LayerMask)(1 << LayerMask.NameToLayer("Wall"));
		RaycastHit hit;
		// Casts 20 units straight down from the world origin on the Wall layer; if nothing is hit,
		// the whale keeps its current position.
		if (Physics.Raycast(Vector3.zero, Vector3.down, out hit, 20, layer))
		{
			Vector3 position = hit.point;
			position.y += floorOffset;
			position.z = transform.position.z;
			transform.position = position;
		}
		
		// Init anims
		lwfSprite.SetDefaultAnimation(ExplodingWhaleAnim.Idle);
		lwfSprite.PlayAnimation(ExplodingWhaleAnim.Enter, LWFAnimationClipType.PlayOnce, 0);
		lwfSprite.QueueAnimation(ExplodingWhaleAnim.Land, LWFAnimationClipType.PlayOnce, 0);
		lwfSprite.QueueAnimation(ExplodingWhaleAnim.Idle, LWFAnimationClipType.Loop, 0);
		
		// Started by name so it can be found as a string-named coroutine.
		StartCoroutine("DropCollider");
	}
	
	//------------------------------------------------------------------------
	private IEnumerator DropCollider()
	{
		float startTime = Time.time;
		float duration = 0.2f;
		float endTime = startTime + duration;
		// The collider starts 10 units above its resting center and reaches it after 0.2 seconds;
		// Lerp clamps t above 1, so the last frame lands exactly on endPos.
		Vector3 startPos = colliderCenter + Vector3.up * 10.0f;
		Vector3 endPos = colliderCenter;
		while (true)
		{
			float t = (Time.time - startTime) / duration;
			((CapsuleCollider)collider).center = Vector3.Lerp(startPos, endPos, t);
			
			if (Time.time >= endTime)
			{
				yield break;
			}
			yield return null;
		}
	}
	
	//------------------------------------------------------------------------
	protected override void Start() {
		TouchableObject touchable = GetComponent<TouchableObject>();
		if(touchable != null)
		{
			touchable.touchEventDelegate += new TouchEventDelegate(TouchAction);
		}
		
		LWFAnimationInfo animInfo = lwfSprite.GetLWFAnimationInfo(ExplodingWhaleAnim.Grow);
		if(animInfo != null)
		{
			// If the Grow animation is not found, both values stay 0 and UpdateSize keeps showing
			// a single frame.
			growAnimStartFrame = animInfo.startFrame;
			growAnimFrameCount = animInfo.frameCount;
		}
	}
	
	//------------------------------------------------------------------------
	protected void TouchAction(int touchIndex, TouchType touchType, Vector3 position)
	{
		if (touchType == TouchType.Began)
		{
			// Only grow as many time as the animation allows without it replaying and messing the size up
			if (canGrow)
			{
				// Each tap adds a whole count, restarts the deflation delay and re-arms the
				// deflate sound.
				AudioController.instance.PlaySound(inflateSound, null);
				
				lastTapFromDubstepGun = false;
				tapCount++;
				tapTimer = 0f;
				isDeflating = false;
				UpdateSize();
			}
		}
	}
	
	//------------------------------------------------------------------------
	protected override void AnimationCompleteHandler(string animation)
	{
		if(animation == "Enter")
		{
			MainCameraScript.instance.shakeCamera(0.5f, 0.03f);
			AudioController.instance.PlaySound(landSound, null);
		}
		else if(animation == "Land")
		{
			// The Land animation's completion is the only place shown here that turns on tapping.
			canGrow = true;
		}
	}
	
	//------------------------------------------------------------------------
	protected override void Update()
	{
		base.Update();
		if (canGrow == true && tapCount > 0f)
		{
			// Deflate
			tapTimer += Time.deltaTime;
			// Draining begins only after DEFLATION_DELAY seconds without a tap. At 15 per second,
			// a tapCount of 6 empties in 0.4 seconds, and the deflate sound plays once per drain.
			if (tapTimer >= DEFLATION_DELAY)
			{
				if (isDeflating == false)
				{
					isDeflating = true;
					AudioController.instance.PlaySound(deflateSound, null);
				}
				tapCount -= DEFLATION_RATE * Time.deltaTime;
				if(tapCount < 0f)
				{
					tapCount = 0f;
				}
				UpdateSize();
			}
		}
	}
	
	//------------------------------------------------------------------------
	protected void UpdateSize()
	{
		// Go back to idle if size = 0
		if (tapCount <= 0f)
		{
			if (currentAnimation != ExplodingWhaleAnim.Idle)
			{
				lwfSprite.PlayAnimation(ExplodingWhaleAnim.Idle, LWFAnimationClipType.Loop, 0);
			}
		}
		// Pop and die if tapped too many time
		else if (tapCount >= EXPLODE_COUNT)
		{
			DoExplosion();
		}
		// Otherwise, set the size according to EXPLODE_COUNT using the full grow anim
		else
		{
			// Stop auto play
			if (lwfSprite.isPlaying)
			{
				// The sprite is stopped so frames are set by hand rather than played.
				lwfSprite.Stop();
			}
			
			// With tapCount 10, t is 0.25: the sprite shows the frame a quarter of the way into
			// Grow, and the radius is 2.5 * 0.25 + 2.5 = 3.125.
			float t = tapCount / EXPLODE_COUNT;
			
			// Update anim frame
			int growFrameCount = (int)((float)growAnimFrameCount * t);
			lwfSprite.lwf.rootMovie.GotoFrame(growAnimStartFrame + growFrameCount);
			
			// Update collider
			((CapsuleCollider)collider).radius = (RADIUS_FINAL - RADIUS_INIT) * t + RADIUS_INIT;
		}
	}
	
	//------------------------------------------------------------------------
	public void InflateForObjective()
	{
		if (canGrow == true)
		{
			lastTapFromDubstepGun = true;
			// Adds nine taps at once without resetting tapTimer. isDeflating is set so that no
			// deflate sound plays when draining resumes.
			tapCount += 9;
			isDeflating = true;
			UpdateSize();
		}
	}
	
	//------------------------------------------------------------------------
	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		this.bodyPart = bodyPart;
		// The puke is delayed by two seconds and is skipped if the boss has died in that time.
		Invoke("Puke", 2f);
		return base.AttackBoss(bodyPart, position);
	}
	
	private void Puke() {
		BossScript boss = bodyPart.bossScript;
		if (!boss.bossDead) {
			boss.PlayExpression(BossExpression.Puke, 3f, BossSound.Puke, true);
			// Spawned 0.8 units below the head along its rotation and 0.1 toward the camera, then
			// parented to the head so it follows it.
			GameObject stuff = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Boss/BossPukePS") as GameObject, 
			                                              boss.head.transform.position + 0.1f * Vector3.back + boss.head.transform.rotation * (0.8f * Vector3.down), boss.head.transform.rotation);
			
			stuff.transform.parent = boss.head.transform;
		}
	}
	
	//------------------------------------------------------------------------
	public override GameObject DoExplosion()
	{
		// Clearing canGrow first stops taps and objective inflation from re-entering UpdateSize
		// during the teardown.
		canGrow = false;
		AudioController.instance.PlayWeaponSound(destroySounds, transform.position, 1f);
		for (int i = 1; i <= 3; i++)
		{
			GameObject f1 = (GameObject)Instantiate(whaleGuts, transform.position, Quaternion.identity);
			// Produces the sprites WhaleGuts01, WhaleGuts02 and WhaleGuts03, one per loop pass.
			f1.GetComponentInChildren<tk2dSprite>().SetSprite("WhaleGuts0" + i);
			WeaponController.instance.RegisterWeapon(f1);
		}
		
		GameObject ps = base.DoExplosion();
		MainCameraScript.instance.shakeCamera(0.5f, 0.05f);
		
		if(lastTapFromDubstepGun)
		{
			ObjectiveController.instance.TryAndAddProgress(ObjectiveID.objDubstepWhale, 1);
		}
		
		// The whale is moved off screen and its animation is frozen; the actual destruction waits
		// two seconds.
		transform.position = GameConstants.POS_OFF_SCREEN;
		lwfSprite.PlayAnimation(ExplodingWhaleAnim.Enter, LWFAnimationClipType.Stop, 0);
		
		lastTapFromDubstepGun = false;
		Invoke("DestroyWeapon", 2f);
		
		return ps;
	}
	
	//------------------------------------------------------------------------
	public override void DestroyWeapon()
	{
		canGrow = false;
		StartCoroutine("DelayDestroy");
	}
	
	//------------------------------------------------------------------------
	private IEnumerator DelayDestroy()
	{
		lwfSprite.PlayAnimation(ExplodingWhaleAnim.Enter, LWFAnimationClipType.Stop, 0);
		// Waits one frame after stopping the animation before the base class destroys the weapon.
		yield return null;
		base.DestroyWeapon();
	}
}
