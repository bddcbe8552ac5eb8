/*
 * Poses the menu boss from eleven part sprites. Start only fetches the BossController singleton,
 * so a caller must run InitBossLWF, which points every part except the head at an index subfolder
 * of its textures and then holds each part on the first frame of its animation through a Stop clip
 * with playValue 0. The head keeps its original folder.
 */
using UnityEngine;

public class LWFMenuBoss : MonoBehaviour {


    private BossController bc;

    public BossLWFSprite headSkin;
    public BossLWFSprite bodySkin;
    public BossLWFSprite leftArmSkin;
    public BossLWFSprite leftLegSkin;
    public BossLWFSprite rightArmSkin;
    public BossLWFSprite rightLegSkin;

    public BossLWFSprite bodyClothes;
    public BossLWFSprite leftArmClothes;
    public BossLWFSprite leftLegClothes;
    public BossLWFSprite rightArmClothes;
    public BossLWFSprite rightLegClothes;

    void Start()
    {
        bc = Singleton<BossController>.instance;

    }

    /// <summary>
    /// Every call appends again. A folder "Boss/" with iIndex 2 becomes "Boss/2/", and a second
    /// call makes "Boss/2/2/", so call it once per instance.
    /// </summary>
    public void InitBossLWF(int iIndex)
    {
        // In LWFSprite this folder is read only by Initialize and LoadTrackingInfo. The new path
        // therefore takes effect only for loading that runs after this call.
        bodySkin.animationTextureFolder += iIndex + "/";
        leftArmSkin.animationTextureFolder += iIndex + "/";
        leftLegSkin.animationTextureFolder += iIndex + "/";
        rightArmSkin.animationTextureFolder += iIndex + "/";
        rightLegSkin.animationTextureFolder += iIndex + "/";

        bodyClothes.animationTextureFolder += iIndex + "/";
        leftArmClothes.animationTextureFolder += iIndex + "/";
        leftLegClothes.animationTextureFolder += iIndex + "/";
        rightArmClothes.animationTextureFolder += iIndex + "/";
        rightLegClothes.animationTextureFolder += iIndex + "/";

        // The Stop clip with playValue 0 is clamped to the range's start frame in
        // LWFSprite.Update, so each part is shown still on its first frame.
        headSkin.PlayAnimation(BossAnimations.Head, LWFAnimationClipType.Stop, 0);
        bodySkin.PlayAnimation(BossAnimations.BodySkin, LWFAnimationClipType.Stop, 0);
        leftArmSkin.PlayAnimation(BossAnimations.ArmLeftSkin, LWFAnimationClipType.Stop, 0);
        leftLegSkin.PlayAnimation(BossAnimations.LegLeftSkin, LWFAnimationClipType.Stop, 0);
        rightArmSkin.PlayAnimation(BossAnimations.ArmRightSkin, LWFAnimationClipType.Stop, 0);
        rightLegSkin.PlayAnimation(BossAnimations.LegRightSkin, LWFAnimationClipType.Stop, 0);

        bodyClothes.PlayAnimation(BossAnimations.BodyClothes, LWFAnimationClipType.Stop, 0);
        leftArmClothes.PlayAnimation(BossAnimations.ArmLeftClothes, LWFAnimationClipType.Stop, 0);
        leftLegClothes.PlayAnimation(BossAnimations.LegLeftClothes, LWFAnimationClipType.Stop, 0);
        rightArmClothes.PlayAnimation(BossAnimations.ArmRightClothes, LWFAnimationClipType.Stop, 0);
        rightLegClothes.PlayAnimation(BossAnimations.LegRightClothes, LWFAnimationClipType.Stop, 0);

    }
}
