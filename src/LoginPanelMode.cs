/// <summary>
/// What the login panel is opened for.
/// </summary>
public enum LoginPanelMode
{
	CreateAccount,
	EditAccount,
	Login,
	AccountRecovery,
	UnlinkFacebook
}
