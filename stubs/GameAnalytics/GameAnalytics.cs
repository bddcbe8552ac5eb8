// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics, GAResourceFlowType, GAProgressionStatus):
// analytics only records; every call is kept in GameAnalytics.RecordedEvents (method name and arguments) and printed to the engine's log.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Source,
		Sink
	}

	public enum GAProgressionStatus
	{
		Complete
	}

	public static class GameAnalytics
	{
		public sealed class RecordedEvent
		{
			internal RecordedEvent(string method, object[] arguments)
			{
				Method = method;
				Arguments = arguments;
			}

			public string Method { get; private set; }

			public object[] Arguments { get; private set; }

			public override string ToString()
			{
				return Method + "(" + string.Join(", ", Arguments) + ")";
			}
		}

		/// <summary>Every call made, oldest first.</summary>
		public static readonly List<RecordedEvent> RecordedEvents = new List<RecordedEvent>();

		/// <summary>
		/// The events are only stored and logged here; the SDK queues them and sends them to its
		/// servers, which this stub never does.
		/// </summary>
		static void Record(string method, params object[] arguments)
		{
			RecordedEvent recorded = new RecordedEvent(method, arguments);
			lock (RecordedEvents)
			{
				RecordedEvents.Add(recorded);
			}
			UnityEngine.Debug.Log("GameAnalytics: " + recorded);
		}

		public static void Initialize()
		{
			Record("Initialize");
		}

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			Record("NewBusinessEventGooglePlay", currency, amount, itemType, itemId, cartType, receipt, signature);
		}

		public static void NewDesignEvent(string eventName)
		{
			Record("NewDesignEvent", eventName);
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
		{
			Record("NewProgressionEvent", progressionStatus, progression01);
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Record("NewResourceEvent", flowType, currency, amount, itemType, itemId);
		}
	}
}
