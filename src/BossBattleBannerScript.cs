/*
 * Plays a boss-battle reward banner: an LWF animation plus a timed colour and scale sequence on a
 * congratulations label and a reward label drawn twice, once white and once black. Awake hooks the
 * base animation events and starts the loop. Start sets fonts, hides the labels, fills in
 * rewardText and plays the intro with the loop queued behind it. Update runs the text timeline
 * from colorTimer against timePoint and destroys the object past the fourth point. Animation
 * events are passed on to outside listeners as BannerAnimations values, and completion of
 * BannerEnd also destroys the banner.
 */
using UnityEngine;

public class BossBattleBannerScript : LWFSprite
{
	/// <summary>
	/// Timeline breakpoints in seconds used by Update: 0–0.3 fade in congratulations, 0.3–1 tint it
	/// blue, 1–1.3 pop in the reward text, 1.3–5 hold it while it grows slightly, then destroy; the
	/// timer stops advancing at the last entry.
	/// </summary>
	static float[] timePoint = new float[] {0.3f,1f,1.3f,5f,10f};
	
	static Color colorWhiteT = new Color(1f,1f,1f,0f);
	static Color colorWhite = new Color(1f,1f,1f,1f);
	
	static Color blue = new Color(0.153f,0.357f,0.529f,1f);

	static Color colorBlack = new Color(0f,0f,0f,1f);
	static Color colorBlackT = new Color(0f,0f,0f,0f);
	
	public System.Action<BannerAnimations> animationStartDelegate;
	public System.Action<BannerAnimations> animationCompleteDelegate;
	
	//require fields
	public string rewardText;
	
	//reward text
	public tk2dTextMesh congratulationsText;
	/// <summary>
	/// Seconds since Start, advanced only while below the last timePoint; every branch of Update
	/// reads it.
	/// </summary>
	private float colorTimer=0f;
	public tk2dTextMesh unlockedTextWhite;
	public tk2dTextMesh unlockedTextBlack;
	
	//touch texts to close
	public tk2dUIItem touchArea;
	/// <summary>
	/// Becomes true when the BannerStart clip completes.
	/// </summary>
	private bool closeable = false;
	
	public BannerAnimations defaultAnimation
	{
		get{ return GetEnum(base.defaultAnimation); }
	}
	
	public BannerAnimations currentAnimation
	{
		get{ return GetEnum(base.currentAnimation); }
	}
	
	/// <summary>
	/// Maps an LWF animation name to the enum value with the same name through Enum.Parse.
	/// </summary>
	protected BannerAnimations GetEnum(string animString)
	{
		object animType = System.Enum.Parse(typeof(BannerAnimations), animString);
		if(animType != null){ return (BannerAnimations)animType; }
		return BannerAnimations.None;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		base.animationStartDelegate += AnimationStartHandler;
		base.animationCompleteDelegate += AnimationCompleteHandler;
		
		// The base default is set before playing, so the fallback in AnimationCompleteHandler
		// replays BannerLoop when the queue empties.
		SetDefaultAnimation(BannerAnimations.BannerLoop);
		PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop);
	}
	
	
	void Start()
	{
		LocalizationModel localizationModel = LocalizationModel.instance;
		localizationModel.SetFont(congratulationsText, false);
		localizationModel.SetFont(unlockedTextBlack, false);
		localizationModel.SetFont(unlockedTextWhite, false);
		
		colorTimer = 0f;
		
		// Labels start fully transparent so the Update timeline can fade them in from alpha 0.
		congratulationsText.color = colorWhiteT;
		unlockedTextWhite.color = colorWhiteT;
		unlockedTextBlack.color = colorBlackT;
	
		unlockedTextWhite.text = rewardText;
		unlockedTextBlack.text = rewardText;
		
		playBanner();
		
		touchArea.OnClick += HandleTouchAction;
	}


    public override void Update()
	{
		base.Update();
		
		//Update fonts
		
		if(colorTimer<timePoint[timePoint.Length-1])
		{	

			if(colorTimer<timePoint[0])
			{
				congratulationsText.color = Color.Lerp(colorWhiteT,colorWhite,colorTimer/timePoint[0]);
				
			}
			else if(colorTimer<timePoint[1])
			{
				// Example: at colorTimer 0.65, ratio = (0.65 - 0.3) / (1 - 0.3) = 0.5, halfway
				// from white to blue.
				float ratio = (colorTimer - timePoint[0]) / (timePoint[1] - timePoint[0]);
				congratulationsText.color = Color.Lerp(colorWhite,blue,ratio);			
			}
			else if(colorTimer<timePoint[2])
			{
				congratulationsText.color = blue;

				float ratio = (colorTimer - timePoint[1]) / (timePoint[2] - timePoint[1]);
				unlockedTextWhite.color = Color.Lerp(colorWhiteT,colorWhite,ratio);
				unlockedTextBlack.color = Color.Lerp(colorBlackT,colorBlack,ratio);
				
				// The reward text shrinks from scale 3 to 0.09 while it fades in; at colorTimer
				// 1.15 the ratio is 0.5 and the scale is 1.545.
				unlockedTextWhite.scale = new Vector3 (Mathf.Lerp(3,0.09f,ratio),Mathf.Lerp(3,0.09f,ratio),1f);
				unlockedTextBlack.scale = new Vector3 (Mathf.Lerp(3,0.09f,ratio),Mathf.Lerp(3,0.09f,ratio),1f);
			}
			else if(colorTimer<timePoint[3])
			{
				float ratio = (colorTimer - timePoint[2]) / (timePoint[3] - timePoint[2]);

				// Colours are set to full so that frame timing cannot leave the previous fade
				// short of alpha 1; over the next 3.7 seconds the scale grows from 0.09 to 0.1.
				unlockedTextWhite.color = colorWhite;
				unlockedTextBlack.color = colorBlack;
			
				unlockedTextWhite.scale = new Vector3 (Mathf.Lerp(0.09f,0.1f,ratio),Mathf.Lerp(0.09f,0.1f,ratio),1f);
				unlockedTextBlack.scale = new Vector3 (Mathf.Lerp(0.09f,0.1f,ratio),Mathf.Lerp(0.09f,0.1f,ratio),1f);
			}
			else if(colorTimer<timePoint[4])
			{
				// Reached once colorTimer is between 5 and 10 seconds.
				Destroy(gameObject);
			}
			
			colorTimer +=Time.deltaTime;
		}




	}
	
	/// <summary>
	/// The intro plays once, and the queued loop takes over when it finishes.
	/// </summary>
	private void playBanner()
	{
		// start banner animation
		PlayAnimation(BannerAnimations.BannerStart, LWFAnimationClipType.PlayOnce);
		QueueAnimation(BannerAnimations.BannerLoop, LWFAnimationClipType.Loop);
		
	}
	
	private void HandleTouchAction()
	{
		if (closeable)
		{
			closeable = false;
		}
	}
	
	#region delegates
	
	/// <summary>
	/// Passes the base string event to animationStartDelegate as an enum value.
	/// </summary>
	protected void AnimationStartHandler(string animationEnum)
	{
		if(animationStartDelegate != null)
		{
			animationStartDelegate(GetEnum(animationEnum));
		}
	}
	
	/// <summary>
	/// Passes completion on, then reacts: BannerStart enables closing, BannerEnd destroys the
	/// banner, and an empty queue restarts the default loop so the banner is never left without an
	/// animation.
	/// </summary>
	protected void AnimationCompleteHandler(string animationEnum)
	{
	
		if(animationCompleteDelegate != null)
		{
			animationCompleteDelegate(GetEnum(animationEnum));
		}
		
		if(GetEnum(animationEnum) == BannerAnimations.BannerStart)
		{
			Debug.Log("closeable");
			closeable = true;
		}
		
		if(GetEnum(animationEnum) == BannerAnimations.BannerEnd)
		{	
			
			Destroy(gameObject);
		}
		
		if(animationQueue.Count == 0)
		{	
			PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop);
			
		}
	}
	
	#endregion
	
	
}
