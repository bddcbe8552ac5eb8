using UnityEngine;

/// <summary>
/// Values are implicit from None = 0; inserting an entry shifts every later sound, so append new
/// sounds at the end.
/// </summary>
public enum SoundEnum
{
	None,

	soundButtonClick,
	soundPurchase,
	
	/// <summary>
	/// Several sounds are shared across unrelated bosses and weapons, as noted per entry.
	/// </summary>
	SplatHit,			// For Splatoon gun shoot sound and guts monster atack sound
	Bark,				// Bend monster expression sound
	Click,			// for mrs hopper's boss emerge and guts gun shoot sound
	MonsterEmerge,
	
	LightFlicker1,	// For dracula dying and stage one load in
	LightFlicker2,
	FadingHum,		// For start of dracula level and guts monster spawn sounds, lazor start
	
	Thunder, 
	
	EvilLaugh1,		
	EvilLaugh2,		// End of stage 1
	
	RainLoopHeavy,
	
	CannonBallImpact,
	
	HissLoop,
	
	CannonFire,		
	
	Shuffle0,
	
	Explosion3,
	Explosion6,
	
	Alarm0,
	
	ArrowLaunch,
	
	Earthquake,		// Stage 3 second feather
	
	RobotMove, 		//	its a dancin robot and our porpotis jumping rope and doing some important stuff and sheese can i just use a bean bag god damn free samples
	
	SteamLoop,		//	Stage 4 siren, toilet bomb fire
	
	LaserLoop,		// 	Zapper Bot and hell chopper and great mike bad zap lazor universal moving beam + ellude idle
	
	
	/// <summary>
	/// Impact1 to Impact21 are consecutive, so a random impact can be picked by adding an offset to
	/// Impact1.
	/// </summary>
	Impact1,
	Impact2,
	Impact3,
	Impact4,
	Impact5,
	Impact6,
	Impact7,
	Impact8,
	Impact9,
	Impact10,
	Impact11,
	Impact12,
	Impact13,
	Impact14,
	Impact15,
	Impact16,
	Impact17,
	Impact18,
	Impact19,
	Impact20,
	Impact21,
	
	/// <summary>
	/// Slap, Slash, Swing and Punch groups are each consecutive for the same reason.
	/// </summary>
	Slap1,
	Slap2,
	
	Slash1,
	Slash2,
	Slash3,
	Slash4,
	
	Swing1,
	Swing2,
	Swing3,
	Swing4,
	Swing5,
	Swing6,
	Swing7,
	Swing8,
	Swing9,
	Swing10,
	
	Punch1,
	Punch2,
	Punch3,
	
	MailMan,
	
	ChainsawStart,
	ChainsawIdle,
	ChainsawHit,
	ChainsawHit2,
	ChainsawHit3,
	
	CloudSwordHitGround,
	CloudSwordLaunch,
	CloudSwordLock,
	CloudSwordPickup,
	CloudSwordShot1,
	CloudSwordShot2,
	CloudSwordShot3,
	
	MonkeyIdle,
	MonkeyScream,
	
	SplatterLoop,
	
	Squish,
	Squish1,
	Squish2,
	
	ToiletFlush,
	
	Shaking,
	
	Revive1,
	
	
	soundPoliceSiren,
	soundBrawl2,
	soundCasinoFinisher,	

	RollerCoaster,
	RollerCoaster2,
	Vomit,
	
	FerrisWheel,			// WGPG THEME, SPINNER
	
	soundScreams,
	soundDrill,
	soundChipEating,
	soundGargle,
	
	/// <summary>
	/// KeyboardType1 to KeyboardType8 are consecutive; KeyboardBackspace follows them.
	/// </summary>
	KeyboardType1,
	KeyboardType2,
	KeyboardType3,
	KeyboardType4,
	KeyboardType5,
	KeyboardType6,
	KeyboardType7,
	KeyboardType8,
	KeyboardBackspace,
	
	/// <summary>
	/// Finisher sounds are grouped by stage; not every stage has one and numbering within a stage
	/// can skip.
	/// </summary>
	soundStage1Finisher1,
	soundStage1Finisher2,
	
	soundStage4Finisher1,
	soundStage4Finisher2,
	
	soundStage5Finisher,
	
	soundStage6Finisher1,
	soundStage6Finisher2,
	
	soundStage7Finisher1,
	
	soundStage8Finisher1,
	
	soundStage9Finisher1,
	soundStage9Finisher2,
	
	soundStage10Finisher1,
	soundStage10Finisher2,
	
	soundStage11Finisher1,
	soundStage11Finisher2,
	soundStage11Finisher3,
	soundStage11Finisher4,
	
	soundStage12Finisher1,
	soundStage12Finisher2,
	
	/// <summary>
	/// Finisher2 is declared before Finisher1 here, so its value is lower.
	/// </summary>
	soundStage13Finisher2,
	soundStage13Finisher1,
	
	soundStage14Finisher1,
	soundStage14Finisher2,
	soundStage14Finisher3,
	
	soundStage15Finisher1,
	soundStage15Finisher2,
	
	/// <summary>
	/// RaygunCharge sits between stage 15 and stage 16 finishers.
	/// </summary>
	RaygunCharge,

	/// <summary>
	/// Stage 16 has no Finisher1 member.
	/// </summary>
	soundStage16Finisher2,
	soundStage16Finisher3,
	
	soundStage17Finisher1,
	soundStage17Finisher2,
	
	soundStage18Finisher1,
	soundStage18Finisher2,
	
	soundStage19Finisher1,
	soundStage19Finisher2,
	
	soundStage20Finisher1,
	soundStage20Finisher2,
	soundStage20Finisher3,
	soundStage20Finisher4,
	soundStage20Finisher5,
	
	/// <summary>
	/// Stage 21 has no Finisher1 member.
	/// </summary>
	soundStage21Finisher2,
	soundStage21Finisher3,
	
	soundStage22Finisher1,
	soundStage22Finisher2,
	soundStage22Finisher3,
	
	soundStage23Finisher1,
	soundStage23Finisher2,
	
	soundStage24Finisher1,
	
	soundStage25Finisher1,
	
	soundStage26Finisher1,
	soundStage26Finisher2,
	
	soundStage27Finisher1,
	soundStage27Finisher2,
	
	soundStage28Finisher1,
	soundStage28Finisher2,
	soundStage28Finisher3,
	
	soundStage29Finisher1,
	soundStage29Finisher2,
	soundStage29Finisher3,
	soundStage29Finisher4,
	
	soundStage30Finisher1,
	soundStage30Finisher2,
	
	FlyBuzz,
	soundHeartPop,
	soundGetItem,
	
	Stage25Feature1,
	
	soundBigImpact,
	soundHarp,
	
	//Stage5 has multiple sound feature properties
	soundStage5Feature1_1,
	soundStage5Feature1_2,
	
	soundStage5Feature2_2,
	
	soundStage4FeatureFire,
	soundStage4FeatureToilet,
	
	//boss battle begin/won
	BossBattleStart,
	BossBattleWon,
	
	wispPop,
	
	Worm,
	
	LazerShot,
	
	CasketOpening,
	CasketShake,
	
	Slice3,
	
	soundStage12Feature1,
	
	DragonGrowl,

	soundStage13Water,
	soundStage14Jellyfish,
	soundStage16Disco,
	soundStage18Meteor,
	Earthquake2,
	glassCrack,
	glassContainerSmash,
	soundStage17Spinner,
	stage17Slot,
	stage17SlotWinner,

	soundScream,
	soundStage27Fire,
	soundStage9Poltergiest,
	soundStage5Snake,
	soundStage5GorillaGrunt,
	soundStage5BoulderRolling,

	/// <summary>
	/// Last member, so its value is the highest.
	/// </summary>
	soundDinoRunFeature,

	Flap3,
	FruitSplat0,
	FruitSplat1,
	LaugherScary1,
	LaugherScary2,
	LightUp2,
	LightUp3,
	StrumBanjo
}
