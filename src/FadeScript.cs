/*
 * Animates the alpha of the tk2d sprite, SpriteText, tk2d text mesh and LWF sprite renderer found
 * on the same object, and each one present gets the same value. Update runs three modes: a loop
 * that goes back and forth between fadeOutAmount and fadeInAmount, a one-shot fade from
 * startOpacity to endOpacity, and a hold that swaps the two opacities and then fades back. All
 * three share fadeTimer. The FadeObject overloads start either the one-shot fade, which removes
 * this component when it ends, or the in, hold and out sequence. A non-zero delayStart pauses all
 * of Update until the delay coroutine clears isDelayed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeScript : MonoBehaviour
{
	public bool startFaded;
	public bool loopFade;
	/// <summary>
	/// Low end of the looping fade, and the starting alpha when startFaded is set.
	/// </summary>
	public float fadeOutAmount;
	/// <summary>
	/// Seconds for half a loop: one full rise or one full fall.
	/// </summary>
	public float loopFadeDuration = 5.0f;
	public float delayStart;
	public float fadeInAmount = 1.0f;
	/// <summary>
	/// When true, a finished one-shot fade destroys this component; when false, the fade holds and
	/// then fades back. The five-argument FadeObject clears it, and the end of the hold sets it
	/// again, so the fade back ends with destruction.
	/// </summary>
	public bool destroyInFadeObjectEnum = true;

	protected float fadeTimer;
	protected tk2dBaseSprite baseSprite;
	protected SpriteText baseText;
	protected tk2dTextMesh baseTextMesh;
	protected LWFSprite baseLWFSprite;
	protected bool isDelayed;
	/// <summary>
	/// Direction of the loop. startFaded sets it, so an object that starts faded rises first.
	/// </summary>
	protected bool isFadingIn;
	protected bool isFading;
	protected float fadeTime;
	protected float startOpacity;
	protected float endOpacity;

	/// <summary>
	/// Hold length and fade-back length, which Update copies into fadeTime in turn.
	/// </summary>
	protected float holdTime;
	protected float fadeOutTime;
	protected bool isHolding;

    public void Start() 
    {
		// Zero means no delay. Any other value starts the coroutine, and Update does nothing until
		// it finishes.
		if (delayStart == 0)
        {
        }
        else
        {
			isDelayed = true;
			StartCoroutine(DelayStart(delayStart));
		}
		
		baseSprite = gameObject.GetComponent<tk2dBaseSprite>();
 	   	// When startFaded is set, each supported component found gets alpha fadeOutAmount. A
 	   	// missing component stays null and is skipped everywhere.
 	   	if (baseSprite != null && startFaded) 
		{
			Color newColor = baseSprite.color;
			newColor.a = fadeOutAmount;
			baseSprite.color = newColor;
			isFadingIn = true;
		}
		
		baseText = gameObject.GetComponent<SpriteText>();
 	   	if (baseText != null && startFaded) 
		{
			Color newColor = baseText.Color;
			newColor.a = fadeOutAmount;
			baseText.Color = newColor;
		    isFadingIn = true;
		}
		
		baseTextMesh = gameObject.GetComponent<tk2dTextMesh>();
 	   	if (baseTextMesh != null && startFaded) 
		{
			Color newColor = baseTextMesh.color;
			newColor.a = fadeOutAmount;
			baseTextMesh.color = newColor;
		    isFadingIn = true;
		}
		
		baseLWFSprite = gameObject.GetComponent<LWFSprite>();
 	   	if (baseLWFSprite != null && startFaded) 
		{
			// LWF sprites are faded through their Renderer's material color, since they are not
			// set through a color property here.
			Color newColor = baseLWFSprite.GetComponent<Renderer>().material.color;
			newColor.a = fadeOutAmount;
			baseLWFSprite.GetComponent<Renderer>().material.color = newColor;
		    isFadingIn = true;
		}
    }
	
    IEnumerator DelayStart (float delayTime) 
    {
        yield return new WaitForSeconds(delayTime);
		isDelayed = false;
    }
	
	public void Update()
	{
		if (!isDelayed)
		{
			if (loopFade)
			{
				fadeTimer += Time.deltaTime;
				// Example: with duration 5, fadeOutAmount 0 and fadeInAmount 1, fadeTimer 2 gives
				// alpha 0.4 when fading in and 0.6 when fading out. At 5 the direction flips and
				// the timer restarts, and no alpha is written that frame.
				if (fadeTimer >= loopFadeDuration)
				{
					isFadingIn = !isFadingIn;
					fadeTimer = 0;
				}
				else
				{
					if (baseSprite != null)
					{
						Color newColor = baseSprite.color;
						if (isFadingIn)
						{
							newColor.a = fadeOutAmount + (fadeInAmount - fadeOutAmount) * (fadeTimer / loopFadeDuration);
						}
						else
						{
							newColor.a = fadeOutAmount + (fadeInAmount - fadeOutAmount) * ((loopFadeDuration - fadeTimer) / loopFadeDuration);
						}
						baseSprite.color = newColor;
					}
					if (baseText != null)
					{
						Color newColor = baseText.Color;
						if (isFadingIn)
						{
							newColor.a = fadeOutAmount + (fadeInAmount - fadeOutAmount) * (fadeTimer / loopFadeDuration);
						}
						else
						{
							newColor.a = fadeOutAmount + (fadeInAmount - fadeOutAmount) * ((loopFadeDuration - fadeTimer) / loopFadeDuration);
						}
						baseText.Color = newColor;
					}
					if (baseTextMesh != null)
					{
						Color newColor = baseTextMesh.color;
						if (isFadingIn)
						{
							newColor.a = fadeOutAmount + (fadeInAmount - fadeOutAmount) * (fadeTimer / loopFadeDuration);
						}
						else
						{
							newColor.a = fadeOutAmount + (fadeInAmount - fadeOutAmount) * ((loopFadeDuration - fadeTimer) / loopFadeDuration);
						}
						baseTextMesh.color = newColor;
					}
					if (baseLWFSprite != null)
					{
						Color newColor = baseLWFSprite.GetComponent<Renderer>().material.color;
						if (isFadingIn)
						{
							newColor.a = fadeOutAmount + (fadeInAmount - fadeOutAmount) * (fadeTimer / loopFadeDuration);
						}
						else
						{
							newColor.a = fadeOutAmount + (fadeInAmount - fadeOutAmount) * ((loopFadeDuration - fadeTimer) / loopFadeDuration);
						}
						baseLWFSprite.GetComponent<Renderer>().material.color = newColor;
					}
				}
			}
			if (isFading)
			{
				fadeTimer += Time.deltaTime;
				// On the last frame the exact endOpacity is written, not an interpolated value.
				if (fadeTimer > fadeTime)
				{
					isFading = false;
					fadeTimer = 0;
					if (baseSprite != null)
					{
						Color newColor = baseSprite.color;
						newColor.a = endOpacity;
						baseSprite.color = newColor;
					}
					if (baseText != null)
					{
						Color newColor = baseText.Color;
						newColor.a = endOpacity;
						baseText.Color = newColor;
					}
					if (baseTextMesh != null)
					{
						Color newColor = baseTextMesh.color;
						newColor.a = endOpacity;
						baseTextMesh.color = newColor;
					}
					if (baseLWFSprite != null)
					{
						Color newColor = baseLWFSprite.GetComponent<Renderer>().material.color;
						newColor.a = endOpacity;
						baseLWFSprite.GetComponent<Renderer>().material.color = newColor;
					}
					// Destroy(this) removes only this component, not the game object.
					if (destroyInFadeObjectEnum)
					{
						Destroy (this);
					}
					else
					{
						// In the two-part sequence, the same timer now counts the hold.
						isHolding = true;
						fadeTime = holdTime;
					}
				}
				else
				{
					// Example: fading from 1 to 0.2 over 2 seconds, fadeTimer 0.5 gives 1 + (0.2 -
					// 1) * 0.25 = 0.8.
					if (baseSprite != null)
					{
						Color newColor = baseSprite.color;
						newColor.a = startOpacity + (endOpacity - startOpacity) * (fadeTimer / fadeTime);
						baseSprite.color = newColor;
					}
					if (baseText != null)
					{
						Color newColor = baseText.Color;
						newColor.a = startOpacity + (endOpacity - startOpacity) * (fadeTimer / fadeTime);
						baseText.Color = newColor;
					}
					if (baseTextMesh != null)
					{
						Color newColor = baseTextMesh.color;
						newColor.a = startOpacity + (endOpacity - startOpacity) * (fadeTimer / fadeTime);
						baseTextMesh.color = newColor;
					}
					if (baseLWFSprite != null)
					{
						Color newColor = baseLWFSprite.GetComponent<Renderer>().material.color;
						newColor.a = startOpacity + (endOpacity - startOpacity) * (fadeTimer / fadeTime);
						baseLWFSprite.GetComponent<Renderer>().material.color = newColor;
					}
				}
			}
			if (isHolding)
			{
				fadeTimer += Time.deltaTime;
				// After the hold the two opacities swap, so the fade returns to the first value,
				// and destruction is enabled again so that fade ends the component.
				if (fadeTimer >= fadeTime)
				{
					isHolding = false;
					fadeTimer = 0;
					fadeTime = fadeOutTime;
					destroyInFadeObjectEnum = true;
					float switchOpacity = startOpacity;
					startOpacity = endOpacity;
					endOpacity = switchOpacity;
					isFading = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Components are looked up again here, so a fade can start before Start runs. startOpacity
	/// takes the alpha of the last component found, in the order sprite, text, text mesh, LWF.
	/// </summary>
	public void FadeObject (float iOpacity, float iDuration)
	{
		fadeTime = iDuration;
		fadeTimer = 0;
		if (baseSprite == null)
		{
			baseSprite = gameObject.GetComponent<tk2dBaseSprite>();
		}
		if (baseSprite != null)
		{
			startOpacity = baseSprite.color.a;
		}
		if (baseText == null)
		{
			baseText = gameObject.GetComponent<SpriteText>();
		}
		if (baseText != null)
		{
			startOpacity = baseText.Color.a;
		}
		if (baseTextMesh == null)
		{
			baseTextMesh = gameObject.GetComponent<tk2dTextMesh>();
		}
		if (baseTextMesh != null)
		{
			startOpacity = baseTextMesh.color.a;
		}
		if (baseLWFSprite == null)
		{
			baseLWFSprite = gameObject.GetComponent<LWFSprite>();
		}
		if (baseLWFSprite != null)
		{
			startOpacity = baseLWFSprite.GetComponent<Renderer>().material.color.a;
		}
		endOpacity = iOpacity;
		isFading = true;
	}
	/// <summary>
	/// Fades from iOriginalOpacity to iOpacity, holds for iStayDuration, then fades back over
	/// iOutDuration. The starting alpha comes from the argument, not from the components.
	/// </summary>
	public void FadeObject (float iOriginalOpacity, float iOpacity, float iInDuration, float iStayDuration, float iOutDuration)
	{
		destroyInFadeObjectEnum = false;
		fadeTime = iInDuration;
		fadeTimer = 0;
		startOpacity = iOriginalOpacity;
		endOpacity = iOpacity;
		holdTime = iStayDuration;
		fadeOutTime = iOutDuration;
		
		if (baseSprite == null)
		{
			baseSprite = gameObject.GetComponent<tk2dBaseSprite>();
		}
		if (baseText == null)
		{
			baseText = gameObject.GetComponent<SpriteText>();
		}
		if (baseTextMesh == null)
		{
			baseTextMesh = gameObject.GetComponent<tk2dTextMesh>();
		}
		if (baseLWFSprite == null)
		{
			baseLWFSprite = gameObject.GetComponent<LWFSprite>();
		}
		isFading = true;
	}
	public void FadeObject (float iOpacity, float iInDuration, float iStayDuration, float iOutDuration)
	{
		// Fades in from fully transparent.
		FadeObject(0, iOpacity, iInDuration, iStayDuration, iOutDuration);
	}
	
	private void SetNewColor (tk2dBaseSprite iBaseSprite, Color iColor)
	{
		if (iBaseSprite != null)
		{
			iBaseSprite.color = iColor;
		}
	}
	private void SetNewColor (tk2dTextMesh iBaseText, Color iColor)
	{
		if (iBaseText != null)
		{
			iBaseText.color = iColor;
			iBaseText.Commit();
		}
	}
	private void SetNewColor (LWFSprite iBaseLWFSprite, Color iColor)
	{
		if (iBaseLWFSprite != null)
		{
			iBaseLWFSprite.GetComponent<Renderer>().material.color = iColor;
		}
	}
}
