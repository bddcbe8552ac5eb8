/*
 * Shows one localized notification, sizes its background to the screen width and to the number of
 * wrapped lines, then fades text and background out. ShowText does the sizing and starts the
 * FadeAndDestroySoon coroutine, which sets doneShowing once the fade ends so an owner can poll it.
 * The height property gives the background height in world units for stacking.
 */
using UnityEngine;
using System.Collections;

public class CenterNotificationContainer : MonoBehaviour
{
	public tk2dTextMesh containerText;
	public tk2dSlicedSprite bgSprite;
	public bool doneShowing = false;
	
	/// <summary>
	/// Base height added under the text block, in sprite dimension units.
	/// </summary>
	private float textY = 8;
	/// <summary>
	/// Height added per line of wrapped text.
	/// </summary>
	private float textExtraY = 72;
	/// <summary>
	/// Turns sprite dimension units into world units for the height property.
	/// </summary>
	private float bgFactor = 10f/960f;
	/// <summary>
	/// Reference camera width; the real width is divided by it to scale the background and the wrap
	/// width.
	/// </summary>
	private float testCameraWidth = 8.95f;
	
	protected float timeToFade = 4f;
	protected float fadeTime = 2f;
	
	public float height {get; private set;}
	public void ShowText(string iText, NotificationType iType, bool playSound)
	{
		// Alerts and errors get no click sound here, even when playSound is true.
		if (iType != NotificationType.Alert && iType != NotificationType.Error)
		{
			if (playSound)
			{
				AudioController.instance.PlaySound(SoundEnum.Click, null, 1f);
			}
		}
		
		Singleton<LocalizationModel>.instance.SetFont(containerText);
		iText = Singleton<LocalizationModel>.instance.GetLocalizedString(iText);
		
		// Half-width of the HUD camera view: orthographic size times aspect ratio. At exactly 8.95
		// the proportion is 1 and the sizes stay unchanged.
		float x = Singleton<HUD>.instance.hudCamera.orthographicSize * HUD.GetAspectRatio();
		float proportion = x/testCameraWidth;
		
		float width;
		width = bgSprite.dimensions.x * proportion;
		// The wrap width is scaled before FormatText, so the newlines counted below match the
		// scaled width.
		containerText.wordWrapWidth = (int)(containerText.wordWrapWidth * proportion);
		char[] charactersInText = containerText.FormatText(iText).ToCharArray();
		// Starts at 1 because text with no newline still fills one line; each newline adds one
		// more.
		int numSkip = 1;
		int i;
		
		for (i = 0; i < charactersInText.Length; i++)
		{
			if (charactersInText[i] == '\n')
			{
				numSkip++;
			}
		}
		
		// Example: two newlines give numSkip 3, so newHeight is 8 + 3 * 72 = 224 and height is 224
		// * 10 / 960, about 2.33.
		float newHeight = textY + numSkip * textExtraY;
		bgSprite.dimensions = new Vector2(width, newHeight);
		height = bgFactor * newHeight;
		containerText.text = iText;
		StartCoroutine(FadeAndDestroySoon());
	}
	
	public void SetColor(Color iColor)
	{}
	
	/// <summary>
	/// Waits timeToFade seconds, fades text and background to alpha 0 over fadeTime, and marks
	/// doneShowing after a further fadeTime. With the defaults that is 6 seconds in all.
	/// </summary>
	protected virtual IEnumerator FadeAndDestroySoon()
	{
		yield return new WaitForSeconds(timeToFade);
		Utils.FadeTo(containerText.gameObject, 0f, fadeTime);
		Utils.FadeTo(bgSprite.gameObject, 0f, fadeTime);
		yield return new WaitForSeconds(fadeTime);
		doneShowing = true;
	}
}
