/*
 * Drives a two-layer dinosaur sprite. Both layers loop Idle, and a one-shot animation plays on
 * both layers only while the back layer is idling, after which each layer returns to Idle.
 */
using UnityEngine;

public class DinoLWFScript : MonoBehaviour {
    public LWFSprite dinoSpriteFront;
    public LWFSprite dinoSpriteBack;
    // Use this for initialization
    void Start() {
        dinoSpriteBack.PlayAnimation("Idle", LWFAnimationClipType.Loop);
        dinoSpriteFront.PlayAnimation("Idle", LWFAnimationClipType.Loop);
        // Sets the front layer's z to -0.5, separating it in depth from the back layer.
        var pos = dinoSpriteFront.transform.position;
        pos.z = -0.5f;
        dinoSpriteFront.transform.position = pos;
    }


    /// <summary>
    /// Returns false and plays nothing when the back layer is not in Idle, so callers can tell
    /// whether the request took effect.
    /// </summary>
    public bool PlayAnimation(string newAnimation) {
        if (dinoSpriteBack.currentAnimationClip != null && dinoSpriteBack.currentAnimationClip.animInfo.animation == "Idle") {
            dinoSpriteBack.PlayAnimation(newAnimation, LWFAnimationClipType.PlayOnce);
            dinoSpriteBack.QueueAnimation("Idle", LWFAnimationClipType.Loop);

            dinoSpriteFront.PlayAnimation(newAnimation, LWFAnimationClipType.PlayOnce);
            dinoSpriteFront.QueueAnimation("Idle", LWFAnimationClipType.Loop);
            return true;
        }
        return false;
    }
}
