using System;
using UnityEngine;

/// <summary>
/// This is simply a wrapper for the LWFSprite that provides
/// better handling for monster animations.
/// 
/// One of the issues with the LWFSprite is that the ENUM animation
/// names passed to Play, queue and animationEvent are lost to the new monster
/// animationQueue lists.
/// </summary>
public class MonsterLWFSprite : LWFSprite 
{
	//note in the base class these are static and so can't be changed
	//so we create our own
	public Action<MonsterAnimations> animationStartDelegate;
	public Action<MonsterAnimations> animationCompleteDelegate;
	
	public MonsterAnimations defaultAnimation
	{
		get
		{
			return GetEnum(base.defaultAnimation);
		}
	}
		
	public MonsterAnimations currentAnimation
	{
		get
		{
			return GetEnum(base.currentAnimation);
		}
	}
	
	protected MonsterAnimations GetEnum(string animString)
	{
		// Enum.Parse throws on a name that is not a MonsterAnimations member, so the None branch
		// is reached only if the call returns null.
		object result = Enum.Parse(typeof(MonsterAnimations), animString);
		if(result!=null)
		{
			return (MonsterAnimations)result;
		}
		else
		{
			return MonsterAnimations.None;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		//assign the events
		base.animationStartDelegate+=AnimationStartHandler;
		base.animationCompleteDelegate+=AnimationCompleteHandler;
	
		//as an example set a default animation
		SetDefaultAnimation(MonsterAnimations.Idle1);
		
		PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop, 0);
		
	}
	
	/// <summary>
	/// Passes the animation start on as an enum.
	/// </summary>
	/// <param name="animationEnum">Animation enum.</param>
	protected void AnimationStartHandler(string animationEnum)
	{
		
		if(animationStartDelegate!=null)
		{
			animationStartDelegate(GetEnum(animationEnum));
		}
	}
	
	protected void AnimationCompleteHandler(string animationEnum)
	{
		if(animationCompleteDelegate!=null)
		{
			animationCompleteDelegate(GetEnum(animationEnum));
		}
		
		//we don't want the mob to idle without animation 
		if(animationQueue.Count==0)
		{
			PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop, 0);
		}
	}		
}
