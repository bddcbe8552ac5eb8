// Stand-in for the Facebook SDK's Facebook.Unity.FB: sign-in is not rebuilt. Init succeeds (IsInitialized
// true, callback called); the player is never signed in (IsLoggedIn false); a login answers cancelled and a
// graph call answers an error.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (callback != null)
			{
				callback(new StandInResult(true, null));
			}
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (callback != null)
			{
				callback(new StandInResult(true, null));
			}
		}

		public static void LogOut()
		{
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			if (callback != null)
			{
				callback(new StandInResult(false, "Not signed in to Facebook"));
			}
		}

		sealed class StandInResult : ILoginResult, IGraphResult
		{
			public StandInResult(bool cancelled, string error)
			{
				Cancelled = cancelled;
				Error = error;
			}

			public string Error { get; private set; }

			public bool Cancelled { get; private set; }

			public IDictionary<string, object> ResultDictionary
			{
				get { return null; }
			}
		}
	}
}
