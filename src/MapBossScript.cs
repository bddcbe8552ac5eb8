/*
 * Drives one boss figure on the map: it walks the boss along a chain of waypoints, plays random
 * idle animations, bobs space bosses up and down, and opens the boss's info panel when tapped.
 * SetUpMapBoss must come first to store the boss, stage and starting waypoint. SetUpBossLWF or
 * SetUpCustomBossLWF then loads the animation sheet and starts the idle coroutine, which reads
 * that waypoint. Update acts on shared state in priority order: an active walk, then a hold
 * countdown, then space bobbing. Animation start and completion callbacks feed back into that
 * state, so walks begin and waypoints advance as clips play.
 */
using UnityEngine;
using System.Collections;

public class MapBossScript : MonoBehaviour {
	public tk2dUIItem mapBossButton;
	public BossLWFSprite mapBossLWF;
    public ParticleSystem mapBossAppearPS;

	private BossID buttonBoss;
	private StageID buttonStage;
	private MapBossPositionScript bossPosition;
	private Vector3 fromPosition;
	private Vector3 toPosition;
	/// <summary>
	/// True while Update interpolates between fromPosition and toPosition; set by
	/// UpdateBossMovement or when the walk-start clip begins.
	/// </summary>
	private bool isWalking;
    private bool isSpaceBoss = false;
	private float walkTimer, walkRate;
	/// <summary>
	/// Seconds left to stand still at the current waypoint; zero or negative means no countdown is
	/// running.
	/// </summary>
	private float holdTimer;
	/// <summary>
	/// Suffix appended to every animation name built in this class.
	/// </summary>
	private string animDirection = "";
	private float minAnimTime = 4.0f, maxAnimTime = 10.0f;
    private float sinMultiplier = 5f, yOffsetAmount = 0.1f, yOffsetTimer;
    private float initY;
	/// <summary>
	/// While true, taps are ignored; it is set for five seconds after a custom boss sheet loads.
	/// </summary>
	private bool isCustomBossDelay = false;

    void Start()
	{
		mapBossButton.OnClick += MapBossButtonHandler;
	}

	void Update()
	{
		//boss is walking from one point to another
		if(isWalking)
		{
			walkTimer += Time.deltaTime;
			// walkRate holds the inverse of the walk duration, so this ratio goes 0 to 1 over
			// the walk.
			float interpolationRatio = walkTimer * walkRate;
            // Vector3.Lerp clamps the ratio to 1, so the last frame lands exactly on toPosition.
            // Example: a 2-unit walk gives walkRate 1/3, so the boss arrives after 3 seconds.
            transform.position = Vector3.Lerp(fromPosition, toPosition, interpolationRatio);

			if(interpolationRatio >= 1.0f)
			{
				// The completion of the walk-end clip, handled in AnimationCompleteHelper, is what
				// moves the boss on to the next waypoint.
				mapBossLWF.PlayAnimation ("TownWalkEnd" + animDirection);
				isWalking = false;
			}
		}
		//boss is holding still for a preset amount of time (do not test if currently walking)
		else if(holdTimer > 0.0f)
		{
			holdTimer -= Time.deltaTime;

			if(holdTimer <= 0.0f)
			{
				// This branch is reached only when holdTimer started positive. UpdateBossMovement
				// allows that only when there is a next waypoint, so StartWalking has a walkTo to
				// use.
				EndHoldTime();
			}
		}

        else if (isSpaceBoss)
        {
            var currentPosition = transform.localPosition;
            yOffsetTimer += Time.deltaTime;

            var interpolationRatio = Mathf.Sin(yOffsetTimer * sinMultiplier);
            // The boss bobs up to 0.1 units around the height recorded in SetUpMapBoss. With
            // sinMultiplier 4, one full cycle takes about 1.57 seconds.
            currentPosition.y = yOffsetAmount * interpolationRatio + initY;

            transform.localPosition = currentPosition;
        }
	}

	private void MapBossButtonHandler()
	{
		if(!isCustomBossDelay)
		{
			//stare at screen when clicked
			BossStareAtScreen();

			//interrupt any boss animation
			isWalking = false;
			// The -1 also cancels any pending EndHoldTime, so a tapped boss stays where it is,
			// even partway through a walk.
			holdTimer = -1.0f;

			//boss for test map
			if(buttonBoss == BossID.Custom)
			{
				if(Singleton<MapController>.instance.currentMap != null)
				{
					// Custom bosses register with the current map instead of opening a panel; with
					// no current map, the tap only triggers the stare.
					Singleton<MapController>.instance.currentMap.AddSelector(gameObject);
				}
			}
			//standard building, so open that building's panel
			else
			{
				Singleton<PanelModel>.instance.CreateMapBuildingInfoPanel(transform.position, buttonStage, buttonBoss);
			}
		}
	}

	public void SetUpBossLWF(int iBuldingNum, int iBossNum)
	{
		if(mapBossLWF != null)
        {
			// Example: building 2 and boss 3 append /MapBoss23/ to the folder. The sheet is chosen
			// from buttonBoss, so SetUpMapBoss must run first.
			mapBossLWF.animationTextureFolder += "/MapBoss" + iBuldingNum.ToString() + iBossNum.ToString() + "/";
			mapBossLWF.Initialize();
			mapBossLWF.SetSetBossSheet(buttonBoss);
			StartCoroutine(PlayBossRandomBossAnimation());

            LWFSprite l_oLwfSprite = mapBossLWF.GetComponent<LWFSprite>();
            // The start callback sets isWalking when the walk-start clip begins, and the complete
            // callback advances waypoints.
            l_oLwfSprite.animationCompleteDelegate += AnimationCompleteHelper;
            l_oLwfSprite.animationStartDelegate += AnimationStartHelper;
        }
	}

	public void SetUpCustomBossLWF(int iMap)
	{
		if(mapBossLWF != null)
        {
			mapBossLWF.animationTextureFolder += "Custom/";
			mapBossLWF.Initialize();
			mapBossLWF.SetCustomBossSheet(iMap);
			StartCoroutine(PlayBossRandomBossAnimation());

            LWFSprite l_oLwfSprite = mapBossLWF.GetComponent<LWFSprite>();
            l_oLwfSprite.animationCompleteDelegate += AnimationCompleteHelper;
            l_oLwfSprite.animationStartDelegate += AnimationStartHelper;

			isCustomBossDelay = true;
			// Invoke calls CustomBossDelay by name after five seconds, clearing the flag that
			// blocks taps.
			Invoke("CustomBossDelay",5.0f);
		}
	}

	private void CustomBossDelay()
	{
		isCustomBossDelay = false;
	}

	public void SetUpMapBoss(BossID buttonBoss, StageID buttonStage, MapBossPositionScript bossPosition)
	{
		this.buttonBoss = buttonBoss;
		this.buttonStage = buttonStage;
        // Baseline height for the space-boss bob in Update.
        initY = gameObject.transform.localPosition.y;

		UpdateBossMovement(bossPosition);
	}

	private void UpdateBossMovement(MapBossPositionScript bossPosition)
	{
		//set up position data
		this.bossPosition = bossPosition;
		// Facing is set by the sign of the sprite's x scale: Right, or Either on a 50% roll, gives
		// negative x; Left and Space give positive x.
		var localScale = mapBossLWF.gameObject.transform.localScale;

		//face right
		if(bossPosition.direction == MapBossPositionScript.FaceDirection.Right ||
			(bossPosition.direction == MapBossPositionScript.FaceDirection.Either && Random.value < 0.5f))
		{
			//translate flip horizontal
			mapBossLWF.gameObject.transform.localScale = new Vector3(-Mathf.Abs(localScale.x), localScale.y, localScale.z);
		}
		else
		{
			//face left
			mapBossLWF.gameObject.transform.localScale = new Vector3(Mathf.Abs(localScale.x), localScale.y, localScale.z);
		}

		//hold still
		holdTimer = this.bossPosition.holdTime;
		//last position (no walking or hold time), so set this to a infinite hold
		if(this.bossPosition.walkTo == null)
		{
			holdTimer = -1.0f;
		}
		// The boss walks at once only when there is a next waypoint and no positive hold. With a
		// positive hold, the walk starts from EndHoldTime when the countdown ends.
		isWalking = this.bossPosition.walkTo != null && this.bossPosition.holdTime <= 0.0f;
		if(isWalking)
		{
			StartWalking(true);
		}
		else
		{
			mapBossLWF.PlayAnimation ("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
		}
	}

	public void EndHoldTime()
	{
		// InterruptBoss decides whether the walk-start clip replaces the current clip now or waits
		// in the queue. isWalking stays false until AnimationStartHelper sees that clip begin, so
		// the boss does not slide while another clip is finishing.
		bool playAnimation = InterruptBoss();
		StartWalking(playAnimation);
	}

	public void AnimationCompleteHelper(string animationName)
	{
		// bossPosition still names the waypoint the boss walked from, so its walkTo is where the
		// boss now stands and becomes the new current waypoint.
		if(animationName == "TownWalkEnd" + animDirection)
		{
			//move to new position
			if(bossPosition.walkTo != null)
			{
				UpdateBossMovement(bossPosition.walkTo);
			}
			else
			{
				mapBossLWF.PlayAnimation("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
			}
		}
	}

	public void AnimationStartHelper(string animationName)
	{
		if(animationName == "TownWalkStart" + animDirection)
		{
			isWalking = true;
		}
	}

	public void StartWalking(bool playAnimation)
	{
		//set up positions
		walkTimer = 0.0f;
		// The walk lasts 1.5 seconds per unit of distance; for example, 4 units take 6 seconds.
		walkRate = 1.0f / ((bossPosition.walkTo.transform.position - bossPosition.transform.position).magnitude * 1.5f);
		fromPosition = bossPosition.transform.position;
		toPosition = bossPosition.walkTo.transform.position;
		// The start takes its depth from the target, so the boss keeps one z for the whole walk.
		fromPosition.z = toPosition.z;

		if(playAnimation)
		{
			mapBossLWF.PlayAnimation ("TownWalkStart" + animDirection);
		}
		else
		{
			// When InterruptBoss left a clip to finish, the walk start waits behind it.
			mapBossLWF.QueueAnimation ("TownWalkStart" + animDirection);
		}
		mapBossLWF.QueueAnimation ("TownWalk" + animDirection, LWFAnimationClipType.Loop, 0);
	}

	IEnumerator PlayBossRandomBossAnimation()
	{
		// The first animation of each boss is spread over a random delay of up to 3 seconds.
		yield return new WaitForSeconds(Random.Range(0.0f, 3.0f));

		var buttonBossInfo = Singleton<BossModel> .instance.GetBossInfo (buttonBoss);

		//map boss is a space boss (different animations)
		if(bossPosition.direction == MapBossPositionScript.FaceDirection.Space)
		{
			// Integer Random.Range excludes its maximum, so this gives 3 or 4, and the loop suffix
			// below is 1 or 2.
			sinMultiplier = Random.Range(3, 5);
			mapBossLWF.PlayAnimation("TownSpaceLoop" + Random.Range(1, 3).ToString(), LWFAnimationClipType.Loop, 0);
            isSpaceBoss = true;
		}
		//unlocked bosses
		else if(buttonBossInfo != null && buttonBossInfo.bossState == BossState.Unlocked)
		{
			mapBossLWF.PlayAnimation ("TownJumpStart" + animDirection);
			mapBossLWF.QueueAnimation ("TownJump" + animDirection, LWFAnimationClipType.Loop, 0);
		}
		//default, just stand or sit
		else if(!isWalking)
		{
			// An idle boss that is not walking starts standing 80% of the time and sitting 20%.
			if(Random.value < 0.8f)
			{
				mapBossLWF.PlayAnimation ("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
			}
			else
			{
				mapBossLWF.PlayAnimation("TownSitStart" + animDirection);
				mapBossLWF.QueueAnimation ("TownSit" + animDirection, LWFAnimationClipType.Loop, 0);
			}
		}

		//determine wait time before animation start
		float delayTime = Random.Range(minAnimTime, maxAnimTime);
		yield return new WaitForSeconds(delayTime);

		// The loop runs until the coroutine stops. Each pass reacts only when the current clip is
		// the standing or sitting loop, so walks, jumps and space loops are left alone.
		while(true)
		{
			//reset delay time value for next boss idle animation
			delayTime = Random.Range(minAnimTime, maxAnimTime);

			//boss is idle
			if(mapBossLWF.currentAnimationClip != null)
			{
				if(mapBossLWF.currentAnimationClip.animInfo.animation == "TownStand" + animDirection)
				{
					//calculate next boss behavior
					float decision = Random.value;

					//just stand for now
					if(decision < 0.4f)
					{

					}
					//cheer!
					else if(decision < 0.5f)
					{
						// Integer range, so the wave loops 3 to 5 times.
						int loopNum = Random.Range(3, 6);
						mapBossLWF.PlayAnimation("TownWaveStart" + animDirection);
						mapBossLWF.QueueAnimation("TownWaveLoop" + animDirection, LWFAnimationClipType.Loop, loopNum);
						mapBossLWF.QueueAnimation("TownWaveEnd" + animDirection);
						mapBossLWF.QueueAnimation("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
					}
					//balance
					else if(decision < 0.6f)
					{
						int loopNum = Random.Range(1, 3);
						mapBossLWF.PlayAnimation("TownBalanceStart" + animDirection);
						mapBossLWF.QueueAnimation("TownBalanceLoop" + animDirection, LWFAnimationClipType.Loop, loopNum);
						mapBossLWF.QueueAnimation("TownBalanceEnd" + animDirection);
						mapBossLWF.QueueAnimation("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
					}
					//stare
					else if(decision < 0.7f)
					{
						int loopNum = Random.Range(5, 10);
						mapBossLWF.PlayAnimation("TownStareAtScreen" + animDirection, LWFAnimationClipType.Loop, loopNum);
						mapBossLWF.QueueAnimation("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
					}
					//jump
					else if(decision < 0.8f)
					{
						int loopNum = Random.Range(1, 3);
						mapBossLWF.PlayAnimation("TownJumpStart" + animDirection);
						mapBossLWF.QueueAnimation("TownJump" + animDirection, LWFAnimationClipType.Loop, loopNum);
						mapBossLWF.QueueAnimation("TownJumpEnd" + animDirection);
						mapBossLWF.QueueAnimation("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
					}
					//sit
					else
					{
						mapBossLWF.PlayAnimation("TownSitStart" + animDirection);
						mapBossLWF.QueueAnimation("TownSit" + animDirection, LWFAnimationClipType.Loop, 0);
					}
				}
				else if(mapBossLWF.currentAnimationClip.animInfo.animation == "TownSit" + animDirection)
				{
					//calculate next boss behavior
					float decision = Random.value;
					//just sit
					if(decision < 0.5f)
					{
					}
					//stare
					else if(decision < 0.65f)
					{
						int loopNum = Random.Range(5, 10);
						mapBossLWF.PlayAnimation("TownSitStareAtScreen" + animDirection, LWFAnimationClipType.Loop, loopNum);
						mapBossLWF.QueueAnimation("TownSit" + animDirection, LWFAnimationClipType.Loop, 0);
					}
					//shuffle
					else if(decision < 0.8f)
					{
						int loopNum = Random.Range(5, 10);
						mapBossLWF.PlayAnimation("TownSitShuffleStart" + animDirection);
						mapBossLWF.QueueAnimation("TownSitShuffleLoop" + animDirection, LWFAnimationClipType.Loop, loopNum);
						mapBossLWF.QueueAnimation("TownSitShuffleEnd" + animDirection);
						mapBossLWF.QueueAnimation("TownSit" + animDirection, LWFAnimationClipType.Loop, 0);
					}
					//stand
					else
					{
						mapBossLWF.PlayAnimation("TownSitEnd" + animDirection);
						mapBossLWF.QueueAnimation("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
					}
				}
			}
			else
			{
				// With no clip playing, the standing loop is queued so the next pass has a clip to
				// react to.
				mapBossLWF.QueueAnimation("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
			}

			//queue up next animation
			yield return new WaitForSeconds(delayTime);
		}
	}

	//return true if animation is finished, false otherwise
	private bool InterruptBoss()
	{
		// Queued follow-ups are dropped first. Returning false tells the caller to queue its next
		// clip behind the current one rather than cut in.
		mapBossLWF.ClearQueue();

		//finish last animation
		if(mapBossLWF.currentAnimationClip == null)
		{
			return true;
		}

		//for all animations with "END", no need to finish.
		if(mapBossLWF.currentAnimationClip.animInfo.animation.Contains("End") || mapBossLWF.currentAnimationClip.animInfo.animation == "TownSitStart" + animDirection)
		{
			return false;
		}
		//boss is jumping
		else if(mapBossLWF.currentAnimationClip.animInfo.animation == "TownJumpStart" + animDirection || mapBossLWF.currentAnimationClip.animInfo.animation == "TownJump" + animDirection)
		{
			// Jumping is cut short by playing the jump end at once. Wave, balance and shuffle
			// instead queue their end clip behind the current one.
			mapBossLWF.PlayAnimation("TownJumpEnd" + animDirection);
			return false;
		}
		//boss is cheering
		else if(mapBossLWF.currentAnimationClip.animInfo.animation == "TownWaveStart" + animDirection || mapBossLWF.currentAnimationClip.animInfo.animation == "TownWaveLoop" + animDirection)
		{
			mapBossLWF.QueueAnimation("TownWaveEnd" + animDirection);
			return false;
		}
		//boss is balancing
		else if(mapBossLWF.currentAnimationClip.animInfo.animation == "TownBalanceStart" + animDirection || mapBossLWF.currentAnimationClip.animInfo.animation == "TownBalanceLoop" + animDirection)
		{
			mapBossLWF.QueueAnimation("TownBalanceEnd" + animDirection);
			return false;
		}
		//boss is shuffling
		else if(mapBossLWF.currentAnimationClip.animInfo.animation == "TownSitShuffleStart" + animDirection || mapBossLWF.currentAnimationClip.animInfo.animation == "TownSitShuffleLoop" + animDirection)
		{
			mapBossLWF.QueueAnimation("TownSitShuffleEnd" + animDirection);
			return false;
		}
		// Any other clip, such as standing, walking or sitting, may be replaced at once.
		return true;
	}

	private void BossStareAtScreen()
	{
		//end animation
		bool playAnimation = InterruptBoss();

		//determine animation
		bool bossIsSitting = BossIsSitting();
		string decidedAnimation = "TownStareAtScreen";
		if(bossIsSitting)
		{
			decidedAnimation = "TownSitStareAtScreen";
		}
        else if(isSpaceBoss)
        {
            decidedAnimation = "TownSpaceStareAtScreen";
        }

		//play animation
		if(playAnimation)
		{
			mapBossLWF.PlayAnimation (decidedAnimation + animDirection, LWFAnimationClipType.Loop, 15);
		}
		else
		{
			mapBossLWF.QueueAnimation(decidedAnimation + animDirection, LWFAnimationClipType.Loop, 15);
		}

		var buttonBossInfo = Singleton<BossModel> .instance.GetBossInfo (buttonBoss);

        // After the stare, the boss goes back to the idle that fits its state: a random space
        // loop, the jump loop for unlocked bosses, or the sit or stand loop.
        if(isSpaceBoss)
        {
            mapBossLWF.QueueAnimation("TownSpaceLoop" + Random.Range(1, 3).ToString(), LWFAnimationClipType.Loop, 0);
        }
		else if(buttonBossInfo != null && buttonBossInfo.bossState == BossState.Unlocked)
		{
			mapBossLWF.QueueAnimation ("TownJumpStart" + animDirection);
			mapBossLWF.QueueAnimation ("TownJump" + animDirection, LWFAnimationClipType.Loop, 0);
		}
		else if(bossIsSitting)
		{
			mapBossLWF.QueueAnimation("TownSit" + animDirection, LWFAnimationClipType.Loop, 0);
		}
		else
		{
			mapBossLWF.QueueAnimation("TownStand" + animDirection, LWFAnimationClipType.Loop, 0);
		}
	}

	private bool BossIsSitting()
	{
		//do check if currently sitting
		if(mapBossLWF.currentAnimationClip != null && mapBossLWF.currentAnimationClip.animInfo.animation.Contains("TownSit") &&
			mapBossLWF.currentAnimationClip.animInfo.animation != "TownSitEnd")
		{
			return true;
		}
		return false;
	}

	private void OnDestroy()
	{
		// Clears the panel model's mapBuildingPanelPrefab reference when this boss object is
		// destroyed.
		Singleton<PanelModel>.instance.mapBuildingPanelPrefab = null;
	}
}
