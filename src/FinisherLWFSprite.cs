/*
 * Wraps an LWF sprite so a finisher can use animation enums instead of name strings. Awake
 * subscribes to the base string callbacks, and each one is re-raised on this class's delegates
 * with its name converted by GetEnum. Initialize counts the scene animations present, and the
 * controller uses that count to decide when the sequence ends.
 */
using UnityEngine;
using System;

public class FinisherLWFSprite : LWFSprite
{
	public int scenesInFinisher { get; private set; }

	public System.Action<FinisherAnimations> animationStartDelegate;
	public System.Action<FinisherAnimations> animationCompleteDelegate;

	new public FinisherAnimations defaultAnimation
	{
		get {
			return GetEnum(base.defaultAnimation);
		}
	}

	new public FinisherAnimations currentAnimation
	{
		get {
			return GetEnum(base.currentAnimation);
		}
	}
	
	/// <summary>
	/// Enum.Parse throws on an unknown name instead of returning null, so such names yield None.
	/// </summary>
	protected FinisherAnimations GetEnum(string animString)
	{
		object returnVal = null;
		try
		{
			returnVal = Enum.Parse(typeof(FinisherAnimations), animString);
		}
		catch (ArgumentException)
		{
		}


		if (returnVal != null)
		{
			return (FinisherAnimations)returnVal;
		}
		else
		{
			return FinisherAnimations.None;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		
		base.animationStartDelegate += AnimationStartHandler;
		base.animationCompleteDelegate += AnimationCompleteHandler;
	}

	
	
	/// <summary>
	/// Counts consecutive scene animations from 1 and stops at the first gap, up to 10, then adds
	/// one if Mash exists. With 1, 2, 3 and 5 present plus Mash, the count is 4.
	/// </summary>
	public override void Initialize ()
	{
		base.Initialize ();
		scenesInFinisher = 0;
		for (int i=1 ; i<= 10 ; i++)
		{
			if (AnimationInfoExists(((FinisherAnimations)(i))))
			{

				scenesInFinisher = i;
			}
			else
			{
				break;
			}
		}
		
		if (AnimationInfoExists(FinisherAnimations.Mash))
		{
			scenesInFinisher +=1;
		}

		this.scenesInFinisher = scenesInFinisher;
	}

	protected void AnimationStartHandler(string animationEnum)
	{
		if (animationStartDelegate != null)
		{
			animationStartDelegate(GetEnum(animationEnum));
		}
	}
	protected void AnimationCompleteHandler(string animationEnum)
	{
		if (animationCompleteDelegate != null)
		{
			animationCompleteDelegate(GetEnum(animationEnum));
		}
	}

}
