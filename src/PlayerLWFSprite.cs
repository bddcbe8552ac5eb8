/*
 * Adapts a base sprite animator, which names clips by string, to the PlayerAnimations enum. Awake
 * hooks the base start and complete callbacks, makes Stand the looping default and plays it. Start
 * then plays a fixed run of attack, shadow and victory clips through the queue. The handlers
 * convert each clip name to the enum for subscribers. Whenever a clip completes with nothing left
 * queued, the default clip loops again.
 */
using UnityEngine;

public class PlayerLWFSprite : LWFSprite
{
    public System.Action<PlayerAnimations> animationStartDelegate;
    public System.Action<PlayerAnimations> animationCompleteDelegate;

    public PlayerAnimations defaultAnimation
    {
        get { return GetEnum(base.defaultAnimation); }
    }

    public PlayerAnimations currentAnimation
    {
        get { return GetEnum(base.currentAnimation); }
    }

    /// <summary>
    /// Enum.Parse is case-sensitive, so every clip name the base class reports must match a
    /// PlayerAnimations member exactly.
    /// </summary>
    protected PlayerAnimations GetEnum(string animString)
    {
        System.Object value = System.Enum.Parse(typeof(PlayerAnimations), animString);
        if (value != null)
        {
            return (PlayerAnimations)value;
        }
        return PlayerAnimations.None;
    }

    protected override void Awake()
    {
        base.Awake();
        base.animationStartDelegate += AnimationStartHandler;
        base.animationCompleteDelegate += AnimationCompleteHandler;
        SetDefaultAnimation(PlayerAnimations.Stand);
        PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop, 0);
    }

    void Start()
    {
        // Replaces the Stand loop started in Awake. Each later clip is queued behind it in order.
        PlayAnimation(PlayerAnimations.Attack1, LWFAnimationClipType.PlayOnce, 0);
        QueueAnimation(PlayerAnimations.Attack2, LWFAnimationClipType.PlayOnce, 0);
        QueueAnimation(PlayerAnimations.Attack3, LWFAnimationClipType.PlayOnce, 0);
        QueueAnimation(PlayerAnimations.Attack4, LWFAnimationClipType.PlayOnce, 0);
        QueueAnimation(PlayerAnimations.Attack5, LWFAnimationClipType.PlayOnce, 0);

        QueueAnimation(PlayerAnimations.ShadowStart, LWFAnimationClipType.PlayOnce, 0);
        QueueAnimation(PlayerAnimations.ShadowLoop, LWFAnimationClipType.Loop, 3);
        QueueAnimation(PlayerAnimations.ShadowEnd, LWFAnimationClipType.PlayOnce, 0);

        QueueAnimation(PlayerAnimations.Victory, LWFAnimationClipType.Loop, 3);
    }

    protected void AnimationStartHandler(string animationEnum)
    {
        if (animationStartDelegate != null)
        {
            animationStartDelegate.Invoke(GetEnum(animationEnum));
        }
    }

    protected void AnimationCompleteHandler(string animationEnum)
    {
        if (animationCompleteDelegate != null)
        {
            animationCompleteDelegate.Invoke(GetEnum(animationEnum));
        }

        // This check runs after subscribers are notified, so anything they add to animationQueue
        // keeps the default clip from restarting.
        if (animationQueue.Count == 0)
        {
            PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop, 0);
        }
    }
}
