/*
 * A weapon driven by an LWFSprite, which subscribes to the sprite's start, complete and event
 * callbacks. Whenever a clip ends with nothing queued, it returns to the looping default
 * animation. Its attack collider is on only between the animation's Hit_Start and Hit_End events,
 * so OnTriggerEnter damages body parts only during that window.
 */
using System;
using UnityEngine;

public class LWFWeaponScript : WeaponScript
{
	public LWFSprite lwfSprite;

	public Collider attackCollider;

	public WeaponAnimations defaultAnimation
	{
		get
		{
			return GetEnum(lwfSprite.defaultAnimation);
		}
	}

	public WeaponAnimations currentAnimation
	{
		get
		{
			return GetEnum(lwfSprite.currentAnimation);
		}
	}

	/// <summary>
	/// Maps an animation name to WeaponAnimations; null gives None, and a name that is not a member
	/// makes Enum.Parse throw.
	/// </summary>
	protected WeaponAnimations GetEnum(string enumString)
	{
		WeaponAnimations result = WeaponAnimations.None;
		if (enumString == null)
		{
			return result;
		}
		object parsed = Enum.Parse(typeof(WeaponAnimations), enumString);
		if (parsed != null)
		{
			return (WeaponAnimations)parsed;
		}
		return result;
	}

	protected override void Awake()
	{
		base.Awake();
		lwfSprite.animationStartDelegate = (Action<string>)Delegate.Combine(lwfSprite.animationStartDelegate, new Action<string>(AnimationStartHandler));
		lwfSprite.animationCompleteDelegate = (Action<string>)Delegate.Combine(lwfSprite.animationCompleteDelegate, new Action<string>(AnimationCompleteHandler));
		lwfSprite.animationEventDelegate = (Action<string>)Delegate.Combine(lwfSprite.animationEventDelegate, new Action<string>(AnimationEventHandler));
		// The collider starts off so nothing is hit before the first Hit_Start event.
		SetAttackColliderActive(false);
	}

	protected virtual void Start()
	{
		lwfSprite.SetDefaultAnimation(WeaponAnimations.Default);
		if (lwfSprite.playOnStart)
		{
			// The default clip starts here only when the sprite is set to play on start; otherwise
			// the complete handler first starts it after some other clip ends.
			lwfSprite.PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop, 0);
		}
	}

	protected virtual void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == GameConstants.TAG_BODY_PART)
		{
			BodyPart bodyPart = collider.GetComponent<BodyPart>();
			AttackBoss(bodyPart, collider.transform.position);
		}
	}

	public virtual void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
	}

	protected virtual void SetAttackColliderActive(bool isActive)
	{
		if (attackCollider != null)
		{
			attackCollider.enabled = isActive;
		}
	}

	protected virtual void AnimationStartHandler(string animation)
	{
	}

	protected virtual void AnimationCompleteHandler(string animation)
	{
		if (lwfSprite.animationQueue.Count == 0)
		{
			lwfSprite.PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop, 0);
		}
	}

	protected virtual void AnimationEventHandler(string eventID)
	{
		if (eventID == "Hit_Start")
		{
			SetAttackColliderActive(true);
		}
		else if (eventID == "Hit_End")
		{
			SetAttackColliderActive(false);
		}
	}
}
