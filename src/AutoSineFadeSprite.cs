/*
 * Pulses a tk2d sprite's alpha between maxAlpha and minAlpha, following the absolute sine of a
 * running timer.
 */
using UnityEngine;

//used with tk2d sprites
public class AutoSineFadeSprite : MonoBehaviour {

	public tk2dSprite fadeSprite;

	public float maxAlpha = 1f;
	public float minAlpha;
	
	public float sineSpeed = 1f;
	public float timerStart;

	private float timer;

	private float difference;

	void Start () {
		timer = timerStart;
		difference = maxAlpha - minAlpha;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime * sineSpeed;

		Color nextColor = fadeSprite.color;
		// At timer 0 alpha is maxAlpha, and at pi/2 it is minAlpha; with min 0.2, max 1 and a sine
		// of 0.5, alpha is 0.6.
		nextColor.a = minAlpha + (1f - Mathf.Abs(Mathf.Sin(timer))) * difference;
		fadeSprite.color = nextColor;
	}
}
