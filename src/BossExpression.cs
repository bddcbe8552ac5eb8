/// <summary>
/// Boss faces; BossLWFSprite plays the labels name + "Start" and name + "Loop".
/// </summary>
public enum BossExpression
{
	Angry,
	Surprised,
	Happy,
	Ehehe,
	BackTalk,
	BackTalk1,
	FireBreathFailure,
	FireBreathSuccess,
	Puke,
	BossBattle,
	Chew,
	Dead,
	Ouch,
	Dizzy,
	DumbDumb,
	Normal,
	Laugh,
	Taunt
}
