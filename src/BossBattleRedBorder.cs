/*
 * While enabled, pulses the alpha of every listed sprite between maxAlpha and minAlpha with a
 * looping ping-pong sine tween, and cancels the tween on disable.
 */
using UnityEngine;

public class BossBattleRedBorder : MonoBehaviour
{
	public tk2dBaseSprite[] allSprites;
	public float minAlpha = 0.0f;
	public float maxAlpha = 0.6f;
	public float flashTime = 1f;

	void OnEnable()
	{
		LeanTween.value(gameObject, UpdateBorderAlpha, maxAlpha, minAlpha, flashTime).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
	}

	void UpdateBorderAlpha(float alpha)
	{
		// Colour is reset to white on every step, so any other tint is replaced.
		Color borderColor = Color.white;
		borderColor.a = alpha;

		foreach(tk2dBaseSprite sprite in allSprites)
		{
			sprite.color = borderColor;
		}
	}

	void OnDisable()
	{
		LeanTween.cancel(gameObject);
	}
}
