/*
 * Once its Start has fetched the BossController singleton, poses a doll built from eleven boss
 * sprites, six skin parts and five clothing parts, by playing each part's own animation as a Stop
 * clip with playValue 0. Nothing else is done with the parts, so the doll stays still until other
 * code plays them.
 */
using UnityEngine;

public class LWFDoll : MonoBehaviour
{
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
        InitBossLWF();
    }

    public void InitBossLWF()
    {
        
        // In LWFSprite.Update a Stop clip with playValue 0 gives framePos = startFrame + 0 - 1,
        // which is clamped up to startFrame. Each part is therefore held on the first frame of its
        // animation and fires no events.
        headSkin.PlayAnimation(BossAnimations.Head, LWFAnimationClipType.Stop,0);
        bodySkin.PlayAnimation(BossAnimations.BodySkin, LWFAnimationClipType.Stop,0);
        leftArmSkin.PlayAnimation(BossAnimations.ArmLeftSkin, LWFAnimationClipType.Stop,0);
        leftLegSkin.PlayAnimation(BossAnimations.LegLeftSkin, LWFAnimationClipType.Stop,0);
        rightArmSkin.PlayAnimation(BossAnimations.ArmRightSkin, LWFAnimationClipType.Stop,0);
        rightLegSkin.PlayAnimation(BossAnimations.LegRightSkin, LWFAnimationClipType.Stop,0);

        bodyClothes.PlayAnimation(BossAnimations.BodyClothes, LWFAnimationClipType.Stop, 0);
        leftArmClothes.PlayAnimation(BossAnimations.ArmLeftClothes, LWFAnimationClipType.Stop, 0);
        leftLegClothes.PlayAnimation(BossAnimations.LegLeftClothes, LWFAnimationClipType.Stop, 0);
        rightArmClothes.PlayAnimation(BossAnimations.ArmRightClothes, LWFAnimationClipType.Stop, 0);
        rightLegClothes.PlayAnimation(BossAnimations.LegRightClothes, LWFAnimationClipType.Stop, 0);

    }
}
