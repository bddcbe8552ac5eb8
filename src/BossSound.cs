/// <summary>
/// Values run from 0 with no gaps, since BossScript indexes a clip array by value. Names are clip
/// names (sound + name).
/// </summary>
public enum BossSound
{
	None,
	Ah,
	ShortLaugh0,
	ShortLaugh1,
	LongLaugh,
	Whacked,
	Fart0,
	Fart1,
	Fart4,
	FireBreathFailureSFX,
	FireBreathSuccessSFX,
	Puke,
	Eating,
	DieAww1,
	Ouch0,
	Ouch1,
	Ouch2,
	Ouch3,
	Dizzy,
	Sneaky,
	HeeHee,
	Sputter,
	Wheee,
	Evily
}
