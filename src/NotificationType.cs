/// <summary>
/// Notification kinds; Alert and Error show red text.
/// </summary>
public enum NotificationType
{
	Normal,
	Alert,
	Error,
	Friends
}
