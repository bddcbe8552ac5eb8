/// <summary>
/// Clothing looks. IDs start at 1 (MagicWandTipScript skips value 0), so JoeOffice is 1.
/// </summary>
public enum ClothingID
{
	JoeOffice = 1,
	DaveLegal,
	DickLaughing,
	LennieGraveRobber,
	CarloVamp,
	BorisDwarf,
	JackWizard,
	DickPrince,
	AlwinMerman,
	ChrisRichDude
}
