/*
 * A boss animation sprite that wraps the string-named animations of LWFSprite in the
 * BossAnimations enum and re-raises the base start and complete events with enum values. On Awake
 * it loops NormalLoop, and when an animation completes with nothing queued it returns to that
 * loop. The sheet setters start coroutines that wait up to half a second for a child MeshRenderer.
 * BossController then loads or builds the boss texture into that renderer's material.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BossLWFSprite : LWFSprite
{
    /// <summary>
    /// These are raised with the enum value of each animation that starts or completes in the base
    /// sprite, through the handlers subscribed in Awake.
    /// </summary>
    public System.Action<BossAnimations> animationStartDelegate;
    public System.Action<BossAnimations> animationCompleteDelegate;

    /// <summary>
    /// This is passed to BossController with every sheet load or build, choosing the sheet size for
    /// this sprite.
    /// </summary>
    public BossSizeLWF size = BossSizeLWF.Normal;

    public BossAnimations defaultAnimation
    {
        get
        {
            return GetEnum(base.defaultAnimation);
        }
    }

    public BossAnimations currentAnimation {
        get {
            return GetEnum(base.currentAnimation);
        }
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here and throws on a name that is not a BossAnimations member,
    /// so every animation name coming from the base sprite must match one.
    /// </summary>
    protected BossAnimations GetEnum(string animString)
    {
        System.Object eEnum = Enum.Parse(typeof(BossAnimations), animString);
        if (eEnum != null)
        {
            return (BossAnimations)eEnum;
        }
        return BossAnimations.None;
    }

    protected override void Awake()
    {
        base.Awake();

        // The handlers are subscribed before the default animation is first played.
        base.animationStartDelegate += AnimationStartHandler;
        base.animationCompleteDelegate += AnimationCompleteHandler;

        SetDefaultAnimation(BossAnimations.NormalLoop);
        PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop, 0);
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

        // A queued animation, such as the loop SetBossExpression queues, keeps the default loop
        // from being restarted here.
        if (animationQueue.Count == 0)
        {
            PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop, 0);
        }
    }

    /// <summary>
    /// For an expression X this plays XStart once and queues XLoop. Both names must exist in
    /// BossAnimations, or GetEnum throws.
    /// </summary>
    public void SetBossExpression(BossExpression bossExpression) {
        string lStart = bossExpression.ToString() + "Start";
        string lLoop = bossExpression.ToString() + "Loop";

        PlayAnimation(GetEnum(lStart), LWFAnimationClipType.PlayOnce, 0);
        QueueAnimation(GetEnum(lLoop), LWFAnimationClipType.Loop, 0);
    }

    public void SetSetBossSheet(BossID iBoss) {
        StartCoroutine(SetSetBossSheetSoon(iBoss));
    }

    private IEnumerator SetSetBossSheetSoon(BossID iBoss) {

        float expireTime = Time.time + 0.5f;
        // Polls once per frame. If no child MeshRenderer appears within 0.5 seconds, the coroutine
        // stops without loading and logs only in test mode.
        while (GetComponentInChildren<MeshRenderer>() == null) {
            if (Time.time >= expireTime) {

                if (GameModel.isTestMode) {
                    Debug.LogError("Could not get the Mesh Renderer for Map Boss");
                }
                yield break;
            }
            yield return null;
        }

        SetSetSheet(iBoss);
    }

    private void SetSetSheet(BossID iBoss) {
        // The as cast yields null if the main texture is not a Texture2D, and that value is passed
        // on unchanged.
        Texture2D texture = GetComponentInChildren<MeshRenderer>().material.mainTexture as Texture2D;
        Singleton<BossController>.instance.LoadLWFSheet(iBoss, size, texture);
    }

    private IEnumerator WaitAndFreshShader() {
        Renderer mr = GetComponentInChildren<Renderer>();
        mr.enabled = false;
        yield return null;
        // Changing sharedMaterial affects every renderer that uses the material. The renderer is
        // hidden for one frame before the swap and shown again after it.
        mr.sharedMaterial.shader = GameModel.GetLWFShader();
        mr.enabled = true;
    }

    public void SetCustomBossSheet(int iMap) {
        StartCoroutine(SetCustomBossSheetSoon(iMap));
    }

    private IEnumerator SetCustomBossSheetSoon(int iMap) {
        float expireTime = Time.time + 0.5f;
        while (GetComponentInChildren<MeshRenderer>() == null) {
            if (Time.time >= expireTime) {

                if (GameModel.isTestMode) {
                    Debug.LogError("Could not get the Mesh Render for the Map Custom Boss");
                }

                yield break;
            }
            yield return null;
        }

        SetCustomSheet(iMap);
    }

    private void SetCustomSheet(int iMap) {
        Texture2D texture = GetComponentInChildren<MeshRenderer>().material.mainTexture as Texture2D;
        Singleton<BossController>.instance.LoadCustomLWFSheet(iMap, size, texture);
    }

    public void SetBossSheet(BossInfo iBossInfo) {
        StartCoroutine(SetBossSheetSoon(iBossInfo));
    }

    private IEnumerator SetBossSheetSoon(BossInfo iBossInfo) {

        float expireTime = Time.time + 0.5f;
        while (GetComponentInChildren<MeshRenderer>() == null) {
            if (Time.time >= expireTime) {

                if (GameModel.isTestMode) {
                    Debug.LogError("Could not get the Mesh Render for the Boss Info Boss");
                }
                yield break;
            }
            yield return null;
        }

        SetSheet(iBossInfo);
    }

    /// <summary>
    /// Copies the pixels of a freshly built Normal-size sheet into the live texture. The sizes must
    /// match for SetPixels32. This builds the sheet at the size this sprite uses.
    /// </summary>
    private void SetSheet(BossInfo iBossInfo) {
        // The material's texture must be a readable Texture2D, because SetPixels32 writes into it.
        Texture2D texture = GetComponentInChildren<MeshRenderer>().material.mainTexture as Texture2D;
        Texture2D apply = (Texture2D)Singleton<BossController>.instance.CreateSheet(iBossInfo, size);
        Color32[] pixels =  apply.GetPixels32();
        texture.SetPixels32(pixels);
        // Apply uploads the changed pixels to the GPU; until then the new sheet is not drawn.
        texture.Apply();
    }
}
