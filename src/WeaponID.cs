/*
 * Numbers every weapon; only None, FragCannon and Machete have explicit values, and every other
 * member counts up by one from the member before it, so the trailing number comments can be
 * checked by counting.
 */
using UnityEngine;

public enum WeaponID
{
	/// <summary>
	/// Inserting a member anywhere above FragCannon shifts every later value up to it, so Whip
	/// would stop being 8, and two insertions would make M4Carbine 89, the same value as
	/// FragCannon.
	/// </summary>
	None = 0,
	StageWeapon,
	
	Test,
	
	TestGun,
	TestShotgun,
	
	TestMelee,
	TestSwinging,
	TestLWF,
	
    Whip, //8

	FPS,
	FPSGrenadeLauncher,
	Paintball,
	FPSStationaryGun,
	
	TestPS,
    Fireball, 
	
	FPSSwatter,
	NailGun,
	MagicWand,
	
	Apple,
	Dart, 
	Sai,
	JavelinLauncher,
	SamuraiSword,
    
	SelfieStick,
	Shuriken,
	SlapWheel,
	
	BitGun,
    
	UFO,
    
	DankMemes, //28
	Needle,
	ICBM,
	HomingMissile,
	GasGrenade,
	
	Dessert,
    
	Fart,
    
    Lightbulb,
    DeliveryDrone,
    
    MakeItRain,
    Grenade,
    GlowingDisc,
    FuseBomb,
    
    ToySoldier, //41
    
    TadpoleGun,
    
    Banana,
    Blowfish,
    
    Arrow,
    
    Flashbang,
    
    Egg,
    Kiwi,
    SardineGun,
    Tomato, 
    
    Caltrops, //51
    
    Shotgun,
	SniperRifle,
	SplatoonGun,
	
	MP5,
	P90,
	SCAR,
	TommyGun,
	USP,
	XM8,
    
    RPG7,
    
    BenelliM3, //62
    AA12,
    
    ACR,
	AK47,
	AUG,
	DesertEagle,
	DragunovSVD,
	FAMAS,
	G36,
	HK417,
	Luger,
	
	M14,
	M249,
	M4A1SOPMOD,
	M4CQBR,
	MK14Mod1,
	MK46,
	Uzi,
	WaltherP38,
	Spas12,
	Magnum,

    AK74U,
    F2000Tactical,
    M16A1, //last of the purchaseble official guns 85

	/// <summary>
	/// M1911 is 86 and M4Carbine is 87, counting on from M16A1.
	/// </summary>
	M1911,
	M4Carbine,
    
	/// <summary>
	/// The explicit 89 leaves 88 unassigned and restarts the counting, so GDaddy is 90 and TimeBomb
	/// is 96.
	/// </summary>
	FragCannon = 89,

	GDaddy,
	Minigun,
	SteampunkGun,
	
	ShockGrenade,
	SlowMissile,
	StickyBomb,
	TimeBomb,

    BBGun,
    DuelShot,

	Feather,

	CaptShield,
	Chainsaw,
	CloudSword,
	Crowbar,
	Crossbow,
	Dagger,
	Drill,
	Pencil,
    Wiimote,
    
    HomingChicken,
    
    BeanStalk,
    MarioPlant,
    Mosquito,
    Pinapple,
    Monkey,
	PokerCard,

	Beretta,
	SeaUrchin,
	StickFighter, //118

	ChainGun,
	RecordGun,
	AttackDrone,
	Brander,
	CementGun,
	Cloud,
	FireballSword,
	SportBalls,
	Taser,

	Coin,
	FPSHamsterGun,
	MAC11,
	DiarrheaGun,
	DiscBlaster,
	DubstepGun,
	Pineapple,
	PoopMonkey,

	ExplodingWhale,
	FluVirus,
	FlyingBird,
	Thumbtack,
	WaterBalloon,

	AirStrike,
	Bazooka,
	BeamGun,
	C4,
	Cannon,
	ChainsawGrenadeLauncher,

	ArrowStorm,
    
	BarrelHammer,
	Boomarang,
	Thwomp,
	ButcherKnife, //151
	
	BuzzSaw,
	TacticalShotgun,
	WoodenBox,
	EnergySword,
	HandAxe,
    
    /// <summary>
    /// The explicit 158 skips 157 after HandAxe at 156; NinjaStar follows at 159.
    /// </summary>
    Machete = 158,
	NinjaStar,
    
    Plank,
    PoopOnStick,
    
    BrainLeech,
    Crabs,
    Crow,
    Parasite,
    
    Dynamite,
    Fireworks,
    FlareGun,
    Watermelon,
    Landmine,
    
    Mech,
    MiniBombs,
    Molotov,
    MultiRocket,
    Nuke,
    Rocket,
    Spider,
    
    ExplodingKunai,
    RCHomingPlane,
    DanglingSpider,
    PropaneTank,
    
    AutoTurret,
    Stickers,
    
    FrogMagic,
    DKBarrels,
    MedievalDagger,

    Boombox,
    VikingAxe,
    SodaPop,
    SnowballGun, //190
    LaserGrid, 
    GiantBuddha,
    Blunderbuss,
    Bee,
    BeanSoup,
    FountainAttack,
    FlyingPenguin,
    BoxingGlove,
    BLLaserGun, // 199
    Hadoken,
    CanSoup,
    
    Tomahawk,
    CornBomb,
    GhostBusterGun,
    PortalGun,
    FireSword, // 206
    /// <summary>
    /// Scythe takes 207 by counting on from FireSword at 206, so a new last member would get 208.
    /// </summary>
    Scythe
}
