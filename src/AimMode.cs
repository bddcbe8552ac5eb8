/// <summary>
/// How a dragged melee weapon turns. Direct, AutoRotation and AimAtBoss in the order
/// MeleeWeaponScript tests them; NoAim is the name CornBombWeaponScript tests.
/// </summary>
public enum AimMode
{
	Direct,
	AutoRotation,
	AimAtBoss,
	NoAim
}
