/// <summary>
/// Social media targets whose values 0, 1 and 2 are fixed by assignment.
/// </summary>
public enum SocialMediaType
{
	FACEBOOK = 0,
	TWITTER = 1,
	FACEBOOK_SAVE_ACCOUNT = 2
}
