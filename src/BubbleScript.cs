/*
 * Speech bubble that floats above a boss and fades its text and background in and out. SetText
 * fills and sizes the text and makes the bubble follow the boss for ten seconds. FadeInText and
 * FadeOutText run alpha coroutines that switch the collider and isShowing. While the bubble is
 * shown and not fading, Update counts down autoHideTimer and fades out when the timer runs out or
 * when a touch ends on the bubble.
 */
using UnityEngine;
using System.Collections;

public class BubbleScript : MonoBehaviour
{
	public float CHAR_SIZE;
	public tk2dTextMesh bubbleText;
	private bool followBoss = false;
	/// <summary>
	/// If this is unset while following, Update picks the head of the closest boss.
	/// </summary>
	protected Transform bossTransform;
	/// <summary>
	/// Offset from the boss the bubble drifts toward; z is fixed at -2.
	/// </summary>
	private float Y_OFFSSET = 2.6f;
	private float X_OFFSSET = 0.0f;
	public bool isShowing{ get; private set; }
	
	private bool isFadeingOut = false;
	private bool isFadeingIn  = false;
	private Coroutine fadeOutRoutine;
	
	private float autoHideTimer = 0;
	
	public TouchableObject bubbleTouchArea;
	private bool touched = false;
	
	void Start()
	{
		SetFont();
		bubbleTouchArea.touchEventDelegate += BubbleTouched;
	}
	
	void OnDestroy()
	{
		bubbleTouchArea.touchEventDelegate -= BubbleTouched;
	}
	
	void ChangedLanguageHandler(Language iLanguage)
	{
		SetFont();
	}
	
	private void SetFont()
	{
	}
	
	protected void BubbleTouched(int touchIndex, TouchType touchType, Vector3 position)
	{
		if(touchType == TouchType.Ended)
		{
			touched = true;
		}
	}
	
	public void SetBossTransform(Transform iBossTransform)
	{
		bossTransform = iBossTransform;
	}
	
	void Update()
	{
		if(followBoss)
		{
			if(bossTransform == null)
			{
				bossTransform = BossController.instance.GetClosestBoss(transform.position).head.gameObject.transform;
			}
			else
			{
				float catchUpSpeed = 2.0f;
			
				Vector3 destination = new Vector3(bossTransform.position.x + X_OFFSSET, 
				                                  bossTransform.position.y + Y_OFFSSET,
				                                  -2);
				// Interpolating by deltaTime * 2 closes about that fraction of the gap each frame,
				// roughly 3.3% at 60 fps, which gives an easing follow.
				transform.position = Vector3.Slerp(transform.position,
				                                   destination,
				                                   Time.deltaTime * catchUpSpeed);
			}
		}
		
		CheckForTouches();
	}
	
	private void CheckForTouches()
	{
		
		// Touches and the timer are ignored during fades, so a running fade is not started again.
		if(isShowing && !isFadeingIn && !isFadeingOut)
		{
			if(touched)
			{
				FadeOutText();
				// The tap is consumed so it causes only one fade-out.
				touched = false;
			}
			
			autoHideTimer -= Time.deltaTime;
			if(autoHideTimer <= 0)
			{
				FadeOutText();
			}
		}
	}

	public void SetText(string iText)
	{
		LocalizationModel.instance.SetFont(bubbleText, false);
		
		bubbleText.scale = new Vector3(CHAR_SIZE, CHAR_SIZE, CHAR_SIZE);
		bubbleText.text = iText;
		
		Utils.BoundText(bubbleText, 2.7f);
		followBoss = true;
		// Restarting by name resets the ten-second follow window for each new text.
		StopCoroutine("StopFollowingBoss");
		StartCoroutine("StopFollowingBoss");
	}
	
	private IEnumerator StopFollowingBoss()
	{
		yield return new WaitForSeconds(10.0f);
		followBoss = false;
	}
	
		
	public void FadeInText()
	{
		FadeInText(0.3f);
	}
	
	public void FadeInText(float iDur)
	{
		if(isFadeingIn){ return; }
		
		// Fading in cancels any running fade-out, so that fade-out cannot hide the bubble once it
		// is shown.
		if(fadeOutRoutine != null){ StopCoroutine(fadeOutRoutine); fadeOutRoutine = null; }
		StartCoroutine(DoFadeInText(iDur));
	}
	
	private IEnumerator DoFadeInText(float iDur)
	{
		isShowing = true;
		autoHideTimer = GameConstants.BOSS_DEFAULT_EXPRESSION_DUR;
		isFadeingOut = true;
		
		tk2dSprite bubbleSprite = GetComponent<tk2dSprite>();
		
		float timer = iDur;
		
		Color textColor = bubbleText.color;
		Color spriteColor = bubbleSprite.color;
		
		while(timer > 0)
		{
			timer -= Time.deltaTime;
			
			// fading in
			textColor.a = 1 - (timer/iDur);
			bubbleText.color = textColor;
			
			spriteColor.a = 1 - (timer/iDur);
			bubbleSprite.color = spriteColor;
			
			yield return 0;
		}
		
		// Alpha is set exactly here because the last step can push timer below zero.
		textColor.a = 1.0f;
		bubbleText.color = textColor;
		
		spriteColor.a = 1.0f;
		bubbleSprite.color = spriteColor;
		
		// The collider is enabled only once the bubble is fully visible, so touches register only
		// then.
		GetComponent<Collider>().enabled = true;
		
		isFadeingOut = false;
	}
	
	public void FadeOutText()
	{
		FadeOutText(0.3f);
	}
	
	public void FadeOutText(float iDur)
	{
		// Ignored while a fade-out runs, so repeated calls from CheckForTouches start only one
		// coroutine.
		if(isFadeingOut){ return; }
		
		fadeOutRoutine = StartCoroutine(DoFadeOutText(iDur));
	}
	
	private IEnumerator DoFadeOutText(float iDur)
	{
		isFadeingOut = true;
		
		tk2dSprite bubbleSprite = GetComponent<tk2dSprite>();
		
		float timer = iDur;
		
		Color textColor = bubbleText.color;
		Color spriteColor = bubbleSprite.color;
		
		while(timer > 0)
		{
			timer -= Time.deltaTime;
			
			textColor.a = (timer/iDur);
			bubbleText.color = textColor;
			
			spriteColor.a = (timer/iDur);
			bubbleSprite.color = spriteColor;
			
			yield return 0;
		}
		
		textColor.a = 0.0f;
		bubbleText.color = textColor;
		
		spriteColor.a = 0f;
		bubbleSprite.color = spriteColor;
		
		GetComponent<Collider>().enabled = false;
		
		autoHideTimer = GameConstants.BOSS_DEFAULT_EXPRESSION_DUR;
		isFadeingOut = false;
		isShowing = false;
	}
}
