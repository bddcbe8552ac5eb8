/*
 * Wound overlay on a boss body part that chooses its sprite from the wound type, body part type
 * and level. It stays for woundLastTime seconds, fades its alpha to zero over fadeOutTime and then
 * destroys itself. Reapplying a wound raises the level and resets the timers, so repeated hits
 * keep it visible.
 */
using UnityEngine;

public class WoundScript : MonoBehaviour
{
	public tk2dSprite woundSprite;
	public int woundLevel{ get; private set; }
	
	protected bool isFadingOut = false;
	
	public float defaultWoundLastTime = 5.0f;
	public float defaultFadeOutTime = 0.5f;
	
	protected float woundLastTime = 5.0f;
	protected float fadeOutTime = 0.5f;
	
	protected float woundLastTimer = 1;
	protected float fadeOutTimer = 0.5f;
	
	protected void Awake()
	{
		// Starts at -1 so the first ApplyWound gives level 0.
		woundLevel = -1;
		woundLastTime = defaultWoundLastTime;
		fadeOutTime = defaultFadeOutTime;
		woundLastTimer = woundLastTime;
		fadeOutTimer = fadeOutTime;
	}
	
	protected void Update()
	{
		if(isFadingOut)
		{
			fadeOutTimer -= Time.deltaTime;
			if(fadeOutTimer <= 0)
			{
				RemoveWound();
			}
			else
			{
				// Alpha is the remaining share of the fade; for example, 0.25 s left of 0.5 gives
				// 0.5.
				woundSprite.color = new Color(1,1,1,fadeOutTimer/fadeOutTime);
			}
		}
		else
		{
			woundLastTimer -= Time.deltaTime;
			if(woundLastTimer <= 0)
			{
				isFadingOut = true;
				fadeOutTimer = fadeOutTime;
			}
		}
	}
	
	public void ApplyWound(WoundID woundID, BodyPartType bodyPartType)
	{
		woundLevel++;
		SetWoundLevel(woundID, bodyPartType, woundLevel);
	}
	
	public void SetWoundLevel(WoundID woundID, BodyPartType bodyPartType, int woundLevel)
	{
		ResetWoundTimer();
		
		string spriteName = "Wound_"+ woundID.ToString() +"_"+ bodyPartType.ToString() +"_"+ woundLevel;
		// With -1 as the fallback, a missing sprite name leaves the current sprite unchanged.
		int spriteID = woundSprite.Collection.GetSpriteIdByName(spriteName, -1);
		
		if(spriteID >= 0)
		{
			this.woundLevel = woundLevel;
			woundSprite.SetSprite(spriteID);
		}
	}
	
	public void ResetWoundTimer()
	{
		isFadingOut = false;
		woundSprite.color = Color.white;
		woundLastTimer = woundLastTime;
		fadeOutTimer = fadeOutTime;
	}
	
	public void FadeAndRemoveWound(float time)
	{
		isFadingOut = true;
		// Overrides fadeOutTime, and later ResetWoundTimer calls keep using the new value.
		fadeOutTime = time;
		fadeOutTimer = fadeOutTime;
	}
	
	public void RemoveWound()
	{
		Destroy(gameObject);
	}
}
