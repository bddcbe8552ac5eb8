/*
 * Runs the free diamonds video button: a tap shows a rewarded ad, and each watched video counts
 * toward a per-cycle limit and drops diamonds on the stage. isFreeDiamondPressed and a grey tint
 * block repeat taps until the video finishes, fails, or five seconds pass. A half-second timer
 * rewrites the label, showing the free diamonds text while under ServerVarsModel.videoMaxPerCycle
 * and otherwise a countdown to PlayerModel.freeVideoTime, and it resets the count once that time
 * passes. Ad and language subscriptions are removed in OnDestroy.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class StoreScrollList : MonoBehaviour
{
	public UIButton freeDiamondsButton;
	public tk2dSlicedSprite freeDiamondsSprite;
	public tk2dTextMesh freeDiamondsLabel;
	public tk2dTextMesh freeDiamondsDiamondLabel;
	public tk2dTextMesh diamondsLabel;
	private bool isFreeDiamondPressed;

	private void Awake()
	{
		freeDiamondsButton.AddInputDelegate(FreeDiamondsButtonPressed);
		Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;
		UpdateLanguage(Language.English);
	}

	private void Start()
	{
		Singleton<AdsModel>.instance.VideoFailedDelegate += VideoFailedHandler;
		Singleton<AdsModel>.instance.VideoWatchedDelegate += VideoWatchedHandler;
		// The label timer starts after one second and ticks every 0.5 seconds; each tick returns
		// early until the game is loaded.
		InvokeRepeating("ActiveCountDownTimerHelper", 1f, 0.5f);
	}

	private void OnDestroy()
	{
		Singleton<AdsModel>.instance.VideoFailedDelegate -= VideoFailedHandler;
		Singleton<AdsModel>.instance.VideoWatchedDelegate -= VideoWatchedHandler;
		Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
	}

	private void UpdateLanguage(Language iLanuage)
	{
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		instance.SetFont(freeDiamondsLabel);
		freeDiamondsLabel.text = instance.GetLocalizedString(string.Empty);
		instance.SetFont(freeDiamondsDiamondLabel);
		freeDiamondsDiamondLabel.text = instance.GetLocalizedString("FREE");
		instance.SetFont(diamondsLabel);
		diamondsLabel.text = instance.GetLocalizedString("DIAMONDS");
	}

	private void FreeDiamondsButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
			// The 5-second invoke reactivates the button even if neither ad callback arrives; any
			// pending one is cancelled first so only one stays queued.
			if (!isFreeDiamondPressed)
			{
				isFreeDiamondPressed = true;
				freeDiamondsSprite.color = new Color(0.78f, 0.78f, 0.78f);
				CancelInvoke("MakeVideoButtonActive");
				Invoke("MakeVideoButtonActive", 5f);
				Singleton<AdsModel>.instance.ShowRewardedVideo(AdsModel.VideoTrigger.FreeDiamond);
			}
		}
	}

	private void ActiveCountDownTimerHelper()
	{
		if (!Singleton<GameModel>.instance.gameLoaded)
		{
			return;
		}
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		// freeVideoTime holds ticks, so the remaining time is that value minus the current UTC
		// ticks from SecurityModel; it turns negative once the time has passed.
		TimeSpan timeSpan = new TimeSpan((long)Singleton<PlayerModel>.instance.freeVideoTime - Singleton<SecurityModel>.instance.GetCurrentTimeUTC().Ticks);
		if ((int)Singleton<PlayerModel>.instance.videoCount < ServerVarsModel.videoMaxPerCycle)
		{
			freeDiamondsDiamondLabel.text = instance.GetLocalizedString("FREE");
			diamondsLabel.text = instance.GetLocalizedString("DIAMONDS");
			freeDiamondsDiamondLabel.transform.localPosition = new Vector3(0f, 0.08f, 0f);
		}
		else
		{
			// Shown as mm:ss, with hours in front when at least one remains; 4 min 3 s reads
			// "04:03" and 1 h 5 min 9 s reads "1:05:09". In this mode the label moves down to y
			// -0.13.
			freeDiamondsDiamondLabel.text = instance.GetLocalizedString("NEXT_REWARD") + ":\n" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
			if (timeSpan.Hours > 0)
			{
				freeDiamondsDiamondLabel.text = instance.GetLocalizedString("NEXT_REWARD") + ":\n" + timeSpan.Hours.ToString("0") + ":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
			}
			freeDiamondsDiamondLabel.transform.localPosition = new Vector3(0f, -0.13f, 0f);
			diamondsLabel.text = instance.GetLocalizedString(string.Empty);
		}
		// Once the next free time is reached the watched count returns to zero, which starts a new
		// cycle.
		if (timeSpan <= TimeSpan.Zero)
		{
			Singleton<PlayerModel>.instance.videoCount = 0;
		}
	}

	private void VideoWatchedHandler(AdsModel.VideoTrigger trigger)
	{
		if (trigger == AdsModel.VideoTrigger.FreeDiamond)
		{
			PlayerModel instance = Singleton<PlayerModel>.instance;
			instance.videoCount += 1;
			// Only the first video of a cycle sets the next free-video time, so the countdown runs
			// from that first video.
			if ((int)Singleton<PlayerModel>.instance.videoCount == 1)
			{
				Singleton<PlayerModel>.instance.UpdateNextFreeVideoTime();
			}
			Debug.LogError("VideoWatchedHandler");
			MakeVideoButtonActive();
			Singleton<StageController>.instance.DropDiamonds(ServerVarsModel.diamondsPerVideo, Vector2.zero, false);
			Singleton<AnalyticsModel>.instance.LogFreeDiamondsVideoCompleted();
		}
	}

	private void VideoFailedHandler(AdsModel.VideoTrigger trigger)
	{
		if (trigger == AdsModel.VideoTrigger.FreeDiamond)
		{
			MakeVideoButtonActive();
		}
	}

	/// <summary>
	/// Restores the white tint and clears the press flag; the timeout, the watched handler and the
	/// failed handler all call it.
	/// </summary>
	private void MakeVideoButtonActive()
	{
		freeDiamondsSprite.color = Color.white;
		isFreeDiamondPressed = false;
	}
}
