/*
 * Shows a dead boss head. On Start the face is set to the dead loop and the skin to the head
 * animation, both with the Stop clip type and argument 0. A default BossInfo is then built and
 * handed to LoadAllBossCustomization as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class BossHalfHeadScript : MonoBehaviour
{
    public BossLWFSprite faceLWFSprite;
    public BossLWFSprite skinLWFSprite;

    void Awake()
    {
       
    }

    private void Start() { 

        faceLWFSprite.PlayAnimation(BossAnimations.DeadLoop, LWFAnimationClipType.Stop, 0);
        skinLWFSprite.PlayAnimation(BossAnimations.Head, LWFAnimationClipType.Stop, 0);

        // With BossID.None this constructor leaves unlockRequirement at None and names the boss
        // "None"; only JoeOffice would be marked defeated.
        BossInfo lBossInfo = new BossInfo(BossID.None, 
                                          SkinID.White, 
                                          ClothingID.JoeOffice, 
                                          ShoeID.JoeOffice, 
                                          BeardID.JoeOffice, 
                                          EyeID.JoeOffice, 
                                          HairID.JoeOffice, 
                                          NoseID.None, 
                                          FaceBlemishID.None, 
                                          HatID.None, 
                                          GlassesID.None, 
                                          MouthID.JoeOffice, 
                                          BossVoiceID.Default);
        StartCoroutine(LoadAllBossCustomization(lBossInfo));
    }

    void Update()
    {
    }

    private void OnDestroy() { 
        
    }

    public IEnumerator LoadAllBossCustomization(BossInfo bossInfo) {
        // The coroutine ends after a single 0.25 second wait.
        yield return new WaitForSeconds(0.25f);
    }
}
