/*
 * Shoe identifiers running from None (0) and JoeOffice (1) up to JoeJula (38).
 */
using UnityEngine;

public enum ShoeID
{
	None,
	
	JoeOffice,

	/// <summary>
	/// The explicit 6 leaves values 2 through 5 without a member, since JoeOffice takes 1
	/// implicitly.
	/// </summary>
	JoeRobotic = 6,
	JoeMontana = 7,

	DmitryRudolph = 8,
	JoeVasper = 9,
	JoeGrandpa = 10,
	CarloPunk = 11,
	CarloBully = 12,
	HarryElf = 13,
	GitaR1D1 = 14,
	DmitryRich = 15,
	JoeBurping = 16,
	JoeZeus = 17,
	SatoLouis = 18,
	JoeBossy = 19,
	DanielPygmy = 20,
	CarloHacker = 21,
	RichDmitry = 22,
	TrishaEating = 23,
	JoeSuper = 24,
	MarlaWitch = 25,
	JoeDevil = 26,
	CarloChef = 27,
	LennieScubaHunter = 28,
	JoeMother = 29,
	JoeHula = 30,
	IanScientist = 31,
	SatoCavity = 32,
	LennieDrFreeze = 33,
    JoeGrapefruit = 34,
    Amber8bit = 35,
    JoeRobo = 36,
    HarrElf = 37,
    JoeJula = 38
}
