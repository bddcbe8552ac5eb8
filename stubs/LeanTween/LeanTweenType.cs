// Stand-in for LeanTween's LeanTweenType: the easing curves a tween can follow (the ones the game uses).
public enum LeanTweenType
{
	linear,
	easeOutQuad,
	easeInOutQuad,
	easeInOutSine,
	easeSpring
}
