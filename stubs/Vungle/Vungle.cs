// Stand-in for the Vungle ads SDK's Vungle class: ads are not rebuilt and there are none to show. init reports
// onInitializeEvent on a coming frame; isAdvertAvailable is always false; loadAd reports adPlayableEvent(id,
// false) and playAd reports onAdFinishedEvent with a view that did not complete, each on a coming frame. Both requests are printed to the engine's log.
using System;
using System.Collections.Generic;
using StandIns;

public static class Vungle
{
	public enum Consent
	{
		Accepted
	}

	public static event Action onInitializeEvent;

	public static event Action<string, bool> adPlayableEvent;

	public static event Action<string> onAdStartedEvent;

	public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

	static readonly List<string> placements = new List<string>();
	static Consent consent;
	static bool paused;

	public static void init(string appId, string[] placementIds)
	{
		placements.Clear();
		if (placementIds != null)
		{
			placements.AddRange(placementIds);
		}
		FrameQueue.Pump().Post(() =>
		{
			Action handler = onInitializeEvent;
			if (handler != null)
			{
				handler();
			}
		});
	}

	public static void updateConsentStatus(Consent consentStatus)
	{
		consent = consentStatus;
	}

	public static void onPause()
	{
		paused = true;
	}

	public static void onResume()
	{
		paused = false;
	}

	public static bool isAdvertAvailable(string placementId)
	{
		return false;
	}

	public static void loadAd(string placementId)
	{
		UnityEngine.Debug.Log("Vungle: load ad " + placementId);
		FrameQueue.Pump().Post(() =>
		{
			Action<string, bool> handler = adPlayableEvent;
			if (handler != null)
			{
				handler(placementId, false);
			}
		});
	}

	public static void playAd(Dictionary<string, object> options, string placementId)
	{
		UnityEngine.Debug.Log("Vungle: play ad " + placementId);
		FrameQueue.Pump().Post(() =>
		{
			Action<string, AdFinishedEventArgs> handler = onAdFinishedEvent;
			if (handler != null)
			{
				handler(placementId, new AdFinishedEventArgs(false));
			}
		});
	}
}
