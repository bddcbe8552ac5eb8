/// <summary>
/// Hair looks. IDs start at 1 (MagicWandTipScript skips value 0), so JoeOffice is 1.
/// </summary>
public enum HairID
{
	JoeOffice = 1,
	DmitryRudolph,
	ChrisFreeman,
	JustinSteven,
	MarkOldman,
	AlisonChatty,
	JoeZeus,
	EastMonkey
}
