/*
 * Identifies weapon customizations by fixed number: None is 0, test entries are negative, and the
 * others use every value from 1 to 65, grouped by look rather than by number.
 */
using UnityEngine;

public enum WeaponCustomizationID
{
	/// <summary>
	/// None takes 0 implicitly; no other member may reuse 0, because C# accepts duplicate values
	/// and they become indistinguishable.
	/// </summary>
	None,

	//Tests
	Test1 = -1,
	Test2 = -2,
	Test3 = -3,
	Test4 = -4,
	
	//Gun
	Camo0 = 22,
	/// <summary>
	/// Camo0 is 22 while Camo1 to Camo4 are 1 to 4; explicit values keep each number independent of
	/// declaration order.
	/// </summary>
	Camo1 = 1,
	Camo2 = 2,
	Camo3 = 3,
	Camo4 = 4,
	Camo5 = 23,
	Camo6 = 24,
	Camo7 = 25,
	Camo8 = 26,

	DigitalCamo0 = 5,
	DigitalCamo1 = 6,
	DigitalCamo2 = 7,
	DigitalCamo3 = 8,
	DigitalCamo4 = 32,
	DigitalCamo5 = 33,

	ColourRed = 9,
	ColourOrange = 10,
	ColourYellow = 11,
	ColourGreen = 12,
	ColourBlue = 13,
	ColourPurple = 14,
	ColourPink = 15,
	ColourBronze = 16,
	ColourSilver = 17,
	ColourGold = 18,
	ColourOlive = 19,
	ColourTan = 20,

    ColourDiamond = 59,
    ColourLime = 60,
    ColourTeal = 61,
    ColourGunMetal = 62,
    ColourBabyBlue = 63,

    ColourWhite = 64,
    ColourBrown = 65,

	PatternPlaid = 21,

	PatternCaution = 27,

	PatternCandyCane = 28,

	PatternRainbow = 29,

	PatternLeopard = 30,
	PatternPinkLeopard = 31,

    PatternZebra = 45,
    PatternTiger = 46,
    PatternGiraffe = 58,

	PatternFuturistic0 = 34,
	PatternFuturistic1 = 35,
	PatternFuturistic2 = 44,

	PatternPurse = 36,

	PatternFloral0 = 37,
	PatternFloral1 = 38,
	PatternFloral2 = 39,

	Wood0 = 40,
	Wood1 = 41,
	Wood2 = 42,

	Cracked = 43,

    PatternStarsAndStripes = 47,
    PatternCanuck = 48,
    PatternFleurs = 50,

    PatternAnchors = 49,
    PatternNauticalStar = 52,

    PatternMoney = 51,

    PatternSkulls = 53,
    PatternSkulls2 = 57,

    PatternNuclear = 54,

    PatternTropical = 55,

    /// <summary>
    /// The highest value here is ColourBrown at 65, so the next free number is 66.
    /// </summary>
    PatternHearts = 56 
}
