// Stand-in for the Facebook SDK's AccessToken: nobody is ever signed in, so CurrentAccessToken stays null.
namespace Facebook.Unity
{
	public class AccessToken
	{
		AccessToken()
		{
		}

		public static AccessToken CurrentAccessToken
		{
			get { return null; }
		}

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}
}
