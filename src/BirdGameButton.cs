/*
 * Drives the bird-game entry button and the free-ticket claim button. Start subscribes to ticket
 * and rewarded-video events and sets the initial layout. UpdateFreeTicketTime either shows the
 * claim button at once, or hides it and starts a half-second countdown that shows it again when
 * the next ticket time passes. Claiming a ticket runs that check again. OnDestroy removes the two
 * subscriptions made in Start.
 */
using UnityEngine;

public class BirdGameButton : MonoBehaviour
{
    public UIButton birdGameButton;
    public UIButton claimTicketButton;
    public tk2dTextMesh freeTicketTimeLeftText;

    /// <summary>
    /// Next free-ticket time from PlayerModel, read by the countdown.
    /// </summary>
    private System.DateTime freeTicketTime;
    public GameObject playText;
    public GameObject forFreeText;

    #region Unity Hooks
    void Awake()
    {
        birdGameButton.AddInputDelegate(BirdGameButtonPressed);
        claimTicketButton.AddInputDelegate(ClaimTicketButtonPressed);
    }

	void Start() 
    {
        // Both delegates are removed again in OnDestroy.
        Singleton<AdsModel>.instance.VideoWatchedDelegate += VideoWatchedHandler;
        Singleton<GameController>.instance.GameTicketUpdatedDelegate += AdjustPlayGameButtonText;
        AdjustPlayGameButtonText((int)Singleton<PlayerModel>.instance.gameTicket);
        UpdateFreeTicketTime();
	}

    void OnDestroy()
    {
        Singleton<AdsModel>.instance.VideoWatchedDelegate -= VideoWatchedHandler;
        Singleton<GameController>.instance.GameTicketUpdatedDelegate -= AdjustPlayGameButtonText;
    }
    #endregion

    #region Free Ticket
    void UpdateFreeTicketTime()
    {
        freeTicketTime = Singleton<PlayerModel>.instance.GetNextTicketTime();
        var currentTime = Singleton<SecurityModel>.instance.GetCurrentTimeUTC();
        // Visibility is toggled on the claim button's parent object, not on the button itself.
        if(currentTime >= freeTicketTime)
        {
            claimTicketButton.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            claimTicketButton.transform.parent.gameObject.SetActive(false);
            InvokeRepeating("UpdateFreeTicketCountdown", 0, 0.5f);
        }
    }

    void UpdateFreeTicketCountdown()
    {
        var timeLeft = freeTicketTime - Singleton<SecurityModel>.instance.GetCurrentTimeUTC();
        // Once the time is reached the repeat cancels itself, so it runs at most until the claim
        // button reappears.
        if(timeLeft <= System.TimeSpan.Zero)
        {
            claimTicketButton.transform.parent.gameObject.SetActive(true);
            CancelInvoke("UpdateFreeTicketCountdown");
            freeTicketTimeLeftText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("COLLECT_NOW");
            return;
        }
        
        // Hours is only the hour component, so 2 h 3 m 4 s shows 2:03:04.
        freeTicketTimeLeftText.text = timeLeft.Hours + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
    }

    void AdjustPlayGameButtonText(int ticket)
    {
        var localPos = playText.transform.localPosition;
        // With tickets, the play label is raised by 0.2 and the for-free label is shown. With zero
        // or fewer tickets, the play label sits at 0 and the for-free label is hidden.
        localPos.y = ticket <= 0 ? 0 : 0.2f;
        playText.transform.localPosition = localPos;

        forFreeText.gameObject.SetActive(ticket > 0);
    }
    #endregion

    #region Button
    void BirdGameButtonPressed(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // While a boss battle sequence runs, a tap only raises a notification.
            if (Singleton<BossBattleController>.instance.isDoingBattleSequence)
            {
                Singleton<NotificationModel>.instance.CreateNotification(Singleton<LocalizationModel>.instance.GetLocalizedString("BIRD_GAME_DISABLED_BOSS_BATTLE"));
                return;
            }
			Singleton<HUD>.instance.UpdateStorePanelNewIcon();
            AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
            Singleton<PanelModel>.instance.CreateBirdGame();
			Singleton<NarratorModel>.instance.MarkBirdGamePlayed();
            // After the game opens, sound is limited to UI sounds at the main sound level.
            AudioController.instance.SetOnlyUISoundOn(Singleton<GameModel>.instance.mainSoundLevel);
        }
    }

    void ClaimTicketButtonPressed(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
            Singleton<PlayerModel>.instance.ClaimFreeTicket();
            UpdateFreeTicketTime();
			Singleton<HUD>.instance.UpdateStorePanelNewIcon();
        }
    }

    void FreeDiamondsButtonPressed(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
            // The reward is granted later in VideoWatchedHandler, not here.
            Singleton<AdsModel>.instance.ShowRewardedVideo(AdsModel.VideoTrigger.BirdGame);
        }
    }
    #endregion

    #region ChartBoost
    void VideoWatchedHandler(AdsModel.VideoTrigger trigger)
    {
        // Completed videos from other triggers are ignored here, so only BirdGame videos add
        // diamondsPerVideo.
        if (trigger == AdsModel.VideoTrigger.BirdGame)
        {
            Singleton<PlayerModel>.instance.AddDiamond(ServerVarsModel.diamondsPerVideo);
            Singleton<AnalyticsModel>.instance.LogBirdGameVideoCompleted();
        }
    }
    #endregion
}
