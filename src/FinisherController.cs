/*
 * Runs a boss finisher: timed touch actions in numbered groups, each group followed by one scene
 * animation played in step on a boss sprite and a finisher sprite. LoadFinisher or
 * LoadFinisherLWFs must run first, to build both sprites, read the stage's groups from the
 * FinisherQTEDesign info doc and count the scenes. PerformFinisherSequence starts group 1.
 * ActivateNextAction then hands each queued action to a cached input object, and the input reports
 * back through FinisherActionCompleted. When a group's queue is empty, its sound and animation
 * play, and the boss sprite's completion callback starts the next group or calls EndSequence.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class FinisherController : Singleton<FinisherController>
{
	/// <summary>
	/// True from the end of the pre-start waits until EndSequence or a failed timeout.
	/// </summary>
	public bool isDoingFinisherSequence { get; private set; }
	private BossController bc;

	public FinisherLWFSprite bossLWF { get; private set; }
	public FinisherLWFSprite finisherLWF { get; private set; }
	public GameObject finisherLWFGOPrefab;
	public GameObject coinsUIPrefab;
	/// <summary>
	/// Per-group action lists, sounds and delays, keyed by zero-based group number, so group N
	/// reads key N-1; rebuilt by each LoadFinisherLWFs.
	/// </summary>
	private FinisherSequenceActionInput finisherSequenceActionInputInfo;

	public bool hasPerformedFirstAction { get; private set;}

	/// <summary>
	/// One-based index of the running group; 0 before the first ActivateNextActionGroup call.
	/// </summary>
	private int currentActionGroup;
	private BossScript activeBoss;
	/// <summary>
	/// One input object per action type, created on first use and then reused for every later
	/// action of that type.
	/// </summary>
	private Dictionary<FinisherActionType, FinisherActionInput> allActionInputs =
		new Dictionary<FinisherActionType, FinisherActionInput>(Comparers.FinisherActionTypeComparer);
	private Queue<FinisherActionInputInfo> activeActionQueue = new Queue<FinisherActionInputInfo>();
	/// <summary>
	/// Copied from the boss sprite; the last group number that may start another group instead of
	/// ending the sequence.
	/// </summary>
	private int scenesInFinisher;
	private bool failable = true;

	private bool mashTraversed = false;
	/// <summary>
	/// Set when the next group begins with a MultiTap, so the next scene's completion starts the
	/// Mash animation and that group.
	/// </summary>
	private bool mashNext = false;
	private GameObject blockerGO;

	/// <summary>
	/// Centre for both sprites while they are on screen; set per device in LoadFinisherLWFs.
	/// </summary>
	private Vector3 lwfPosition = Vector3.zero;
	private Vector3 bossLwfOffset = new Vector3(0.0f,1.3f,0.0f);

	private Vector3 zOffset = Vector3.zero;
	//this array contains a list of sage IDs where you should offset the background sprites
	//by z to be ablove the boss lwf
	private StageID[] stagesWithLWFzOffset = new StageID[] { StageID.Stage29 };

	/// <summary>
	/// Seconds between EndSequence and the reward coin drop and revive in WaitAndHealBoss.
	/// </summary>
	private float FINISIHER_REVIVE_TIME = 3.0f;


	protected override void Awake()
	{
		hasPerformedFirstAction = false;
		base.Awake();
		isDoingFinisherSequence = false;
	}

	void Start()
	{
		bc = Singleton<BossController>.instance;
	}



	//loads the correct lwf for the finisher
	public void LoadFinisher(StageID stageID)
	{
		if (Application.isPlaying)
		{
			int stageNumber = (int) stageID;
			if (stageNumber > 30)
			{
				stageID = (StageID) (stageNumber - 30);
			}
			if (stageID == StageID.None)
			{
				LoadFinisherLWFs("Test");
			}
			else
			{
				LoadFinisherLWFs(stageID.ToString());
			}
			bool zoffsetFound = false;
			foreach (StageID s in stagesWithLWFzOffset)
			{
				if (s == stageID)
				{
					zOffset.z = 0.5f;
					zoffsetFound = true;
					break;
				}
			}
			if (!zoffsetFound)
			{
				zOffset.z = 0.0f;
			}
		}
	}

	public void SetFinisherFailable(bool failable)
	{
		this.failable = failable;
	}
	public void PerformFinisherSequence(BossScript boss, bool failable = true) {
		StartCoroutine(PerformFinisherSequenceHelper(boss, failable));
	}

	/// <summary>
	/// These boss types are reset and respawned first, and after one second the local boss is
	/// fetched again so later calls reach the new instance. Per-run state is reset before
	/// ActivateNextActionGroup, which moves currentActionGroup from 0 to 1.
	/// </summary>
	IEnumerator PerformFinisherSequenceHelper(BossScript boss, bool failable = true)
	{
		if (boss is BossDuplicateScript || boss is BossTinyScript || boss is BossSkeletonScript
		    || boss is BossFrogScript || boss is BossSnowmanScript )
		{
			Singleton<BossController>.instance.ResetAllBosses();
			yield return new WaitForSeconds(1);  //for respawn
			boss = Singleton<BossController>.instance.GetLocalBoss();
		}
		else
		{
			yield return new WaitForSeconds(0);
		}
		bossLWF.gameObject.SetActive (true);
		finisherLWF.gameObject.SetActive (true);

		Singleton<WeaponController>.instance.ResetWeapons ();
		Singleton<HUD>.instance.CloseMainMenu(false);
		Singleton<HUD>.instance.HideHUD();
		isDoingFinisherSequence = true;
		Singleton<HUD>.instance.narrator.DoFinisherTutorial ();

		mashTraversed = false;
		mashNext = false;
		// A blocker object is placed at the HUD position for the length of the finisher;
		// EndSequence and the timeout path destroy it.
		blockerGO = Instantiate(Resources.Load("Prefabs/Finisher/Blocker"), Singleton<HUD>.instance.transform.position, Quaternion.identity) as GameObject;

		hasPerformedFirstAction = false;
		currentActionGroup = 0;
		activeBoss = boss;
		this.failable = failable;
		ActivateNextActionGroup();

		if (Singleton<GameController>.instance.BossFinisherStarted != null)
		{
			Singleton<GameController>.instance.BossFinisherStarted();
		}
	}

	/// <summary>
	/// Refills the queue from key currentActionGroup-1; for example, group 1 reads key 0. A missing
	/// key is only logged, and the indexer that follows then throws KeyNotFoundException.
	/// </summary>
	private void ActivateNextActionGroup()
	{
		currentActionGroup++;
		activeActionQueue.Clear();
		Debug.Log("Current action group is "+currentActionGroup);
		if (finisherSequenceActionInputInfo.sequenceActionInputInfo.ContainsKey (currentActionGroup-1))
		{
			Debug.Log("Current action group is "+currentActionGroup+" in info");
		}
		else
		{
			Debug.Log("Current action group is "+currentActionGroup+" NOT in info");
		}
		List<FinisherActionInputInfo> groupInfo =
			finisherSequenceActionInputInfo.sequenceActionInputInfo[currentActionGroup - 1];
		for (int i = 0; i < groupInfo.Count; i++)
		{
			activeActionQueue.Enqueue(groupInfo[i]);
		}
		ActivateNextAction();
	}

	/// <summary>
	/// The first completion in a run triggers the boss heal effect just above the sprite centre.
	/// Coins earned show in a popup 100 units above the touch, with the count of actions still
	/// queued. A MultiTap completion does not advance, because that group ends when the Mash
	/// animation completes.
	/// </summary>
	public void FinisherActionCompleted(FinisherActionInput completedAction, Vector3 endTouchPosition, int coinsEarned)
	{
		Debug.Log ("Compelted "+completedAction.gameObject.name);

		if (!hasPerformedFirstAction)
		{
			activeBoss.PerformBossFinisherHeal(lwfPosition + bossLwfOffset,1);
			hasPerformedFirstAction = true;
		}

		if (coinsEarned > 0)
		{
			FinisherCoinUI coinUI = (Instantiate(coinsUIPrefab,
				endTouchPosition + new Vector3(0, 100.0f, -10.0f), 
				Quaternion.identity) as GameObject).GetComponent<FinisherCoinUI>();
			coinUI.Initialize(coinsEarned, activeActionQueue.Count);
		}
		completedAction.DeactivateActionInput(new Vector3(999.0f,999.0f,999.0f));

		if (completedAction.finisherActionType != FinisherActionType.MultiTap)
		{
			ActivateNextAction();
		}
	}

	/// <summary>
	/// Ignored when the finisher is not failable. Otherwise the sequence is cut short: the boss is
	/// killed, the HUD returns, listeners get BossFinisherDone, and both sprites stop at the
	/// parking spot at 900 on every axis.
	/// </summary>
	public void FinisherActionTimedOut(FinisherActionInput timedOutAction)
	{
		if (failable)
		{
			timedOutAction.FailActionInput(new Vector3(999.0f, 999.0f, 999.0f), FinisherInputAnimations.None);
			activeBoss.KillBoss(false);
			activeBoss.SetNextKillIsFinisher(false);
			activeActionQueue.Clear();
			Singleton<HUD>.instance.ShowHUD();
			isDoingFinisherSequence = false;
			Singleton<HUD>.instance.ShowHUD();
			if (blockerGO!= null)
			{
				Destroy(blockerGO);
			}
			if (Singleton<GameController>.instance.BossFinisherDone != null)
			{
				Singleton<GameController>.instance.BossFinisherDone();
			}
			activeBoss.PerformFinisherCleanUp();
			bossLWF.transform.position = 900.0f*Vector3.one;
			finisherLWF.transform.position = 900.0f*Vector3.one;
			bossLWF.Stop();
			finisherLWF.Stop();
		}
	}

	/// <summary>
	/// Reports the group and the queue count to listeners before each dequeue, including the first
	/// one. Once a group's queue is empty, the group's sound and scene animation play.
	/// </summary>
	private void ActivateNextAction()
	{

		if (Singleton<GameController>.instance.BossFinisherActionCompleted != null)
		{
			Singleton<GameController>.instance.BossFinisherActionCompleted(currentActionGroup, activeActionQueue.Count);
		}

		if (activeActionQueue.Count > 0)
		{
			FinisherActionInputInfo info = activeActionQueue.Dequeue ();
			FinisherActionType finisherActionType = info.finisherActionType;
			if (allActionInputs.ContainsKey (finisherActionType))
			{
				allActionInputs[finisherActionType].ActivateActionInput (
					Singleton<HUD>.instance.transform.position, info.actionTime, info.actionReward, info.parameters);
			}
			else
			{
				allActionInputs.Add(finisherActionType,CreateFinisherActionInput(finisherActionType));
				allActionInputs[finisherActionType].ActivateActionInput (
					Singleton<HUD>.instance.transform.position, info.actionTime, info.actionReward, info.parameters
					);
			}

		}
		else
		{
			PlayInputSound(finisherSequenceActionInputInfo.soundEnum[currentActionGroup-1], 
				finisherSequenceActionInputInfo.soundDelay[currentActionGroup-1]);
			ActivateNextAnimation();
		}

	}

	/// <summary>
	/// A positive delay starts WaitAndPlayInputSound, which calls back here with delay 0 so the
	/// sound then plays at once.
	/// </summary>
	protected void PlayInputSound(SoundEnum soundEnum, float soundDelay)
	{
		if (soundDelay > 0)
		{
			StartCoroutine(WaitAndPlayInputSound(soundEnum, soundDelay));
		}
		else
		{
			AudioController.instance.PlaySound(soundEnum);
		}
	}

	IEnumerator WaitAndPlayInputSound(SoundEnum soundEnum, float soundDelay)
	{
		yield return new WaitForSeconds(soundDelay);
		PlayInputSound(soundEnum,0);
	}

	/// <summary>
	/// Loads the prefab named after the type, so Tap loads
	/// "Prefabs/Finisher/TapFinisherActionInput". It is spawned at 999 on each axis, out of view,
	/// until it is activated.
	/// </summary>
	private FinisherActionInput CreateFinisherActionInput(FinisherActionType type)
	{
		GameObject go = Instantiate(Resources.Load("Prefabs/Finisher/"+type.ToString()+"FinisherActionInput")
		                            , new Vector3(999.0f,999.0f,999.0f), Quaternion.identity) as GameObject;
		FinisherActionInput fai = go.GetComponent<FinisherActionInput>();
		fai.Initialize(this, type);
		return fai;

	}

	/// <summary>
	/// After group 1, both sprites move to lwfPosition and the boss hides. The boss sprite sits at
	/// z -0.01 instead of 0.01 on stages 8, 11 and 14. Animation numbers come from casting the
	/// group number: after group 2, animation 2 plays once and then animation 12 loops.
	/// </summary>
	private void ActivateNextAnimation()
	{
		if (currentActionGroup == 1)
		{
			float bossZ = 0.01f;
			StageID currentStage = Singleton<StageController>.instance.currentStage.stageID;
			switch(currentStage)
			{
			case StageID.Stage8:
			case StageID.Stage11:
			case StageID.Stage14:
				bossZ = -0.01f;
				break;
			default:
				break;
			}

			bossLWF.gameObject.transform.position = new Vector3(lwfPosition.x,lwfPosition.y,bossZ);
			finisherLWF.gameObject.transform.position = lwfPosition + zOffset;
			activeBoss.PerformFinisherBossDissapear ();

		}

		// Only the first action of the next group, at key currentActionGroup, is checked. When it
		// is a MultiTap, no loop is queued, so the scene's completion can start Mash.
		if (finisherSequenceActionInputInfo.sequenceActionInputInfo.ContainsKey(currentActionGroup))
		{
			FinisherActionInputInfo info = finisherSequenceActionInputInfo.sequenceActionInputInfo[currentActionGroup][0];
			FinisherActionType finisherActionType = info.finisherActionType;
			if (finisherActionType == FinisherActionType.MultiTap)
			{
				Debug.Log("queing aniamtions next input is mutitap");
				mashNext = true;
				//here we need to play the mash animation isntead of just the lwfAnimation. 
				//basically once the lwf completes we should do the mash
				//so we need an exception in the anim complete

				FinisherAnimations nextAnimation = (FinisherAnimations)currentActionGroup; 
				bossLWF.PlayAnimation(nextAnimation, LWFAnimationClipType.PlayOnce);
				finisherLWF.PlayAnimation(nextAnimation, LWFAnimationClipType.PlayOnce);

			}
			else
			{
				FinisherAnimations nextAnimation = (FinisherAnimations)currentActionGroup; 
				FinisherAnimations nextLoopAnimation = (FinisherAnimations)(currentActionGroup+10); 
				
				bossLWF.PlayAnimation(nextAnimation, LWFAnimationClipType.PlayOnce);
				bossLWF.QueueAnimation(nextLoopAnimation, LWFAnimationClipType.Loop);
				finisherLWF.PlayAnimation(nextAnimation, LWFAnimationClipType.PlayOnce);
				finisherLWF.QueueAnimation(nextLoopAnimation, LWFAnimationClipType.Loop);
			}			
		}
		else
		{
			FinisherAnimations nextAnimation = (FinisherAnimations)currentActionGroup; 
			FinisherAnimations nextLoopAnimation = (FinisherAnimations)(currentActionGroup+10); 
			bossLWF.PlayAnimation(nextAnimation, LWFAnimationClipType.PlayOnce);
			bossLWF.QueueAnimation(nextLoopAnimation, LWFAnimationClipType.Loop);
			finisherLWF.PlayAnimation(nextAnimation, LWFAnimationClipType.PlayOnce);
			finisherLWF.QueueAnimation(nextLoopAnimation, LWFAnimationClipType.Loop);
		}
	}

	/// <summary>
	/// Fired by the boss sprite only. Values up to 10 are scene completions, and loop completions
	/// above 10 are ignored. Mash reaches its branch only if its value is above 10.
	/// </summary>
	protected void AnimationCompleteHandler (FinisherAnimations lastAnimation)
	{
		Debug.Log("jsut compelted anim "+lastAnimation);
		if ((int)lastAnimation <= 10)
		{
			if (mashNext)
			{
				Debug.Log("scene compelte mash begin! Time: ");
				mashNext = false;
				FinisherAnimations mashAnimation = FinisherAnimations.Mash; 
				bossLWF.PlayAnimation(mashAnimation, LWFAnimationClipType.PlayOnce);
				finisherLWF.PlayAnimation(mashAnimation, LWFAnimationClipType.PlayOnce);
				FinisherAnimations nextLoopAnimation = (FinisherAnimations)(currentActionGroup+10); 
				bossLWF.QueueAnimation(nextLoopAnimation, LWFAnimationClipType.Loop);
				finisherLWF.QueueAnimation(nextLoopAnimation, LWFAnimationClipType.Loop);
				ActivateNextActionGroup();
				
			}
			else if (currentActionGroup < scenesInFinisher)
			{
				ActivateNextActionGroup();
			}
			else
			{
				EndSequence();
			}
		}
		else if (lastAnimation == FinisherAnimations.Mash)
		{
			Debug.Log ("mash anim ended");
			Debug.Log("Mash Time: "+allActionInputs[FinisherActionType.MultiTap].actionTime);
			if (allActionInputs[FinisherActionType.MultiTap].isActive)
			{
				Debug.LogError("Mash animation finished before input!");
			}
			PlayInputSound(finisherSequenceActionInputInfo.soundEnum[currentActionGroup-1], 
				finisherSequenceActionInputInfo.soundDelay[currentActionGroup-1]);
			EndSequence();	
		}

	}

	/// <summary>
	/// The wake-up handler is subscribed before KillBoss so the later revive is caught. The boss is
	/// revived after FINISIHER_REVIVE_TIME.
	/// </summary>
	protected void EndSequence()
	{
		isDoingFinisherSequence = false;
		Singleton<HUD>.instance.ShowHUD();
		Destroy(blockerGO);
		if (Singleton<GameController>.instance.BossFinisherDone != null)
		{
			Singleton<GameController>.instance.BossFinisherDone();
		}
		Singleton<BossController>.instance.bossWokeUpDelegate += BossAwakeHandler;
		activeBoss.KillBoss(false);
		activeBoss.SetNextKillIsFinisher(false);
		StartCoroutine(WaitAndHealBoss(FINISIHER_REVIVE_TIME));
	}
	
	/// <summary>
	/// Coins drop at the head, or at the body if there is no head, and are skipped if neither
	/// exists. The boss is revived only if it is still dead.
	/// </summary>
	protected IEnumerator WaitAndHealBoss(float finalLoopTime)
	{
		yield return new WaitForSeconds(finalLoopTime);
		int rewardCoins = ServerVarsModel.finisherRewardCoins;
		if (activeBoss.head != null)
		{
			Singleton<StageController>.instance.DropCoins(rewardCoins, activeBoss.head.transform.position);
		}
		else if (activeBoss.body != null)
		{
			Singleton<StageController>.instance.DropCoins(rewardCoins, activeBoss.body.transform.position);
		}
		if (activeBoss.bossDead == true)
		{
			activeBoss.ReviveBoss();
		}
	}

	/// <summary>
	/// Ignores wake-ups of other players' bosses and unsubscribes after its first match, so cleanup
	/// runs once per finisher.
	/// </summary>
	private void BossAwakeHandler(string iOwnerID, bool isRevived)
	{
		if (activeBoss.ownerPlayerID != iOwnerID)
		{
			return;
		}
		Debug.Log ("Finsiher detects boss wake up");
		Singleton<BossController>.instance.bossWokeUpDelegate -= BossAwakeHandler;
		activeBoss.PerformFinisherCleanUp();
		bossLWF.transform.position = Vector3.one*900;
		finisherLWF.transform.position = Vector3.one*900;
		bossLWF.Stop();
		finisherLWF.Stop();
	}

	/// <summary>
	/// Replaces both sprites. Only the boss sprite gets the completion handler, so it alone drives
	/// progress. Info doc rows are matched by comparing their StageID cell with finisherName. A
	/// repeated group number makes Dictionary.Add throw.
	/// </summary>
	public void LoadFinisherLWFs(string finisherName)
	{
		if (bossLWF != null)
		{
			Destroy(bossLWF.gameObject);
		}

		if (finisherLWF != null)
		{
			Destroy(finisherLWF.gameObject);
		}

		GameObject lwfGO = Instantiate(finisherLWFGOPrefab,new Vector3(900.0f,900.0f,900.0f),Quaternion.identity) as GameObject;
		bossLWF = lwfGO.GetComponent<FinisherLWFSprite>();
		lwfGO = Instantiate(finisherLWFGOPrefab,new Vector3(900.0f,900.0f,900.0f),Quaternion.identity) as GameObject;
		finisherLWF = lwfGO.GetComponent<FinisherLWFSprite>();

		bossLWF.animationBytesPath = "LWFSprites/Finisher/" + finisherName+"/BossLWF/BossLWF";
		bossLWF.animationTextureFolder =  "LWFSprites/Boss/";

		bossLWF.animationFlagsPath = "LWFSprites/Finisher/" + finisherName+"/FinisherLWF/AnimationFlags";
		
		finisherLWF.animationBytesPath = "LWFSprites/Finisher/" + finisherName+"/FinisherLWF/FinisherLWF";
		finisherLWF.animationTextureFolder = "LWFSprites/Finisher/" + finisherName+"/FinisherLWF/";
		
		finisherLWF.animationFlagsPath = "LWFSprites/Finisher/" + finisherName+"/FinisherLWF/AnimationFlags";

		bossLWF.Initialize();
		finisherLWF.Initialize();
		bossLWF.animationCompleteDelegate += AnimationCompleteHandler;
		scenesInFinisher = bossLWF.scenesInFinisher;

		if (GameModel.IsIPad())
		{
			lwfPosition = new Vector3(0.0f,-4.7f,0.0f);
		}
		else
		{
			lwfPosition = new Vector3(0.0f,-3.02f,0.0f);
		}

		Dictionary<int, List<FinisherActionInputInfo>> tempFinisherActionInfoDictionary =
				new Dictionary<int, List<FinisherActionInputInfo>>();
		Dictionary<int, SoundEnum> tempSounds = new Dictionary<int, SoundEnum>();
		Dictionary<int, float> tempDelays = new Dictionary<int, float>();

		InfoDoc idoc = InfoDocs.GetInfoDoc("FinisherQTEDesign");
		foreach(InfoDocRow row in idoc)
		{
			if (row.GetCell<string>("StageID") != finisherName)
			{
				continue;
			}
			int actionGroupNumber = row.GetCell<int>("ActionGroupNumber");
			SoundEnum sound = row.GetCell<SoundEnum>("SoundEnum");
			tempSounds.Add(actionGroupNumber, sound);
			float delay = row.GetCell<float>("SoundDelay");
			tempDelays.Add(actionGroupNumber, delay);
			List<FinisherActionInputInfo> actions = new List<FinisherActionInputInfo>();
			object[] typeArray = row.GetCell<List<object>>("ActionsInGroup").ToArray();
			object[] timerArray = row.GetCell<List<object>>("TimeForAction").ToArray();
			object[] rewardsArray = row.GetCell<List<object>>("RewardForAction").ToArray();
			object[] parametersArray = row.GetCell<List<object>>("Parameters").ToArray();
			// The type list sets the action count, and the other lists are indexed in step with
			// it. Tap reads a "pos" parameter, Swipe reads "dir", and MultiTap reads none.
			for (int i = 0; i < typeArray.Length; i++)
			{
				FinisherActionType faType = (FinisherActionType) Enum.Parse(typeof(FinisherActionType), (string) typeArray[i]);
				float timer = (float) Convert.ChangeType(timerArray[i], typeof(float));
				int reward = (int) Convert.ChangeType(rewardsArray[i], typeof(int));

				Dictionary<string,object> parameters = new Dictionary<string, object>();
				if (faType == FinisherActionType.Tap)
				{
					parameters.Add("pos",ParseVector3((string) Convert.ChangeType(parametersArray[i],typeof(string))));
				}
				else if (faType == FinisherActionType.MultiTap)
				{
					Debug.Log(" Read action "+actionGroupNumber+" as a mash!!!");
				}
				else if (faType == FinisherActionType.Swipe)
				{
					parameters.Add("dir",ParseFinisherSwipeDirection((string) Convert.ChangeType(parametersArray[i],typeof(string))));
				}
				actions.Add(new FinisherActionInputInfo(faType, timer, reward, parameters));
			}

			tempFinisherActionInfoDictionary.Add(actionGroupNumber, actions);
		}
		finisherSequenceActionInputInfo = new FinisherSequenceActionInput(
			tempFinisherActionInfoDictionary, tempSounds, tempDelays);
	}

	/// <summary>
	/// Splits at the first comma using invariant culture, so "1.5,-2" gives (1.5, -2, 0). A string
	/// without a comma makes IndexOf return -1, and Substring then throws.
	/// </summary>
	protected Vector3 ParseVector3(string vectorString)
	{
		Vector3 outVector = Vector3.zero;
		int commaIndex = vectorString.IndexOf(",");
		float x = float.Parse(vectorString.Substring(0,commaIndex), CultureInfo.InvariantCulture);
		float y = float.Parse(vectorString.Substring(commaIndex + 1), CultureInfo.InvariantCulture);
		outVector.x = x;
		outVector.y = y;
		return outVector;
	}

	protected int ParseInt(string intString)
	{
		return 5;
	}

	protected FinisherSwipeDirection ParseFinisherSwipeDirection(string enumString)
	{
		return (FinisherSwipeDirection) Utils.GetEnum(typeof(FinisherSwipeDirection), enumString);
	}

	/// <summary>
	/// Applies the boss's customization to the boss sprite's renderer. A new boss is delayed 0.5
	/// seconds through LoadBossCustomizationSoon. The nose is set last and takes skinID too.
	/// </summary>
	public void LoadBossFinisherCustomization(BossInfo bossInfo, bool newBoss = true)
	{
		if(newBoss) {
			StartCoroutine(LoadBossCustomizationSoon(bossInfo));
		}
		else {
			MeshRenderer customizationMR = bossLWF.GetComponent<MeshRenderer>();
			bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Beard, (int)bossInfo.beardID);
			bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Clothes, (int)bossInfo.clothingID);
			bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Eye, (int)bossInfo.eyeID);
			bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Glasses, (int)bossInfo.glassesID);
			bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Hair, (int)bossInfo.hairID);
			bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Hat, (int)bossInfo.hatID);
			bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Mouth, (int)bossInfo.mouthID);
			bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Shoe, (int)bossInfo.shoeID);
			bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Skin, (int)bossInfo.skinID);
	
			bc.SwitchNoseCustomization(customizationMR, (int)bossInfo.noseID, (int)bossInfo.faceBlemishID, bossInfo.skinID);
		}
	}

	public IEnumerator LoadBossCustomizationSoon(BossInfo bossInfo)
	{
		yield return new WaitForSeconds(0.5f);
		MeshRenderer customizationMR = bossLWF.GetComponent<MeshRenderer>();
		bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Beard, (int)bossInfo.beardID);
		bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Clothes, (int)bossInfo.clothingID);
		bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Eye, (int)bossInfo.eyeID);
		bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Glasses, (int)bossInfo.glassesID);
		bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Hair, (int)bossInfo.hairID);
		bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Hat, (int)bossInfo.hatID);
		bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Mouth, (int)bossInfo.mouthID);
		bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Shoe, (int)bossInfo.shoeID);
		bc.SwitchCustomization(customizationMR, BossCustomizationCategory.Skin, (int)bossInfo.skinID);
		
		bc.SwitchNoseCustomization(customizationMR, (int)bossInfo.noseID, (int)bossInfo.faceBlemishID, bossInfo.skinID);

	}
}
