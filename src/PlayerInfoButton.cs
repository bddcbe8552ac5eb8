/*
 * Player badge on the HUD. It shows the level and a circular XP fill, opens the player info panel
 * when clicked, and counts boss kills toward a finisher sequence. It subscribes to
 * GameController's XP and boss-killed delegates in Awake and draws the current XP once in Start.
 */
using UnityEngine;

public class PlayerInfoButton : MonoBehaviour
{
	public tk2dUIItem playerInfoButton;
	public GameObject leftBlocker;
	public GameObject rightBlocker;
	public tk2dTextMesh levelText;
	public tk2dSprite avatarSprite;

	private int finisherKillCount = 0;

	private void Awake()
	{
		GameController.instance.XPUpdatedDelegate += OnXPUpdated;

		playerInfoButton.OnClick += () => {
			Singleton<PanelModel>.instance.CreatePlayerInfoPanel();
		};

		GameController.instance.BossKilledDelegate += OnBossKilled;
	}

	private void Start()
	{
		OnXPUpdated((int)PlayerModel.instance.level, (int)PlayerModel.instance.xp, PlayerModel.instance.LevelUpXP, false);
	}

	private void OnXPUpdated(int level, int xp, int levelUpXP, bool hasLevelUp)
	{
		levelText.text = "Lv "+level;
		// Two blockers make a circle: below half, the left one turns through 0 to 180 degrees;
		// from half up, it hides and the right one turns. For example, 0.25 turns the left by 90
		// and 0.75 turns the right by 90. A levelUpXP of 0 gives a non-finite percent.
		float percent = (float)xp / (float)levelUpXP;
		if(percent >= 0.5f){
			leftBlocker.SetActive(false);
			rightBlocker.transform.localRotation = Quaternion.Euler(0f, 0f, (percent - 0.5f) / 0.5f * 180f);
        } else {
			leftBlocker.SetActive(true);
			leftBlocker.transform.localRotation = Quaternion.Euler(0f, 0f, (percent / 0.5f) * 180f);
			rightBlocker.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Each kill advances the avatar sprite ("bossAvatar" plus the count). At KILLS_FOR_FINISHER
	/// the count resets to 0, whether or not a finisher actually runs.
	/// </summary>
	private void OnBossKilled(BossID bossID)
	{
		finisherKillCount++;

		if (finisherKillCount >= GameConstants.KILLS_FOR_FINISHER)
		{
			var bossesInRoom = BossController.instance.GetAllBosses().Length;
			// The finisher needs the current stage to have 3 or more unlocked features, no
			// finisher or battle sequence already running, a single player, and exactly one boss
			// in the room.
			if(StageModel.instance.GetStageInfo(StageController.instance.currentStage.stageID).unlockedFeatures >= 3){
				if (!FinisherController.instance.isDoingFinisherSequence &&
				    	!BossBattleController.instance.isDoingBattleSequence &&
				    	MultiplayerController.instance.playerCount == 1 && bossesInRoom == 1)
				{
					FinisherController.instance.PerformFinisherSequence(BossController.instance.GetLocalBoss(), true);
				}
			}
			finisherKillCount = 0;
		}

		avatarSprite.SetSprite("bossAvatar"+finisherKillCount);
	}
}
