/*
 * Plays a light beam and a ground particle burst under the local boss each time the boss
 * controller reports that the boss woke up. Start hides the beam, subscribes to that event and
 * tints the beam cyan a frame later. The beam hides itself again when its one-shot clip completes.
 */
using UnityEngine;
using System.Collections;

public class RespawnAnimationScript : MonoBehaviour
{
    public LWFSprite lightBeam;
    private BossScript currentBoss;
    public ParticleSystem groundPs;
    private float respawnZ;
    private Vector3 respawnPos = Vector3.zero;

    private void Start()
    {
        lightBeam.gameObject.SetActive(false);
        lightBeam.animationCompleteDelegate += LightBeamAnimationCompleteHandler;
        groundPs.Stop();
        respawnZ = -0.1f;
        StartCoroutine("UpdateLWFColor");

        Singleton<BossController>.instance.bossWokeUpDelegate += BossRespawnHandler;
    }

    private void OnDestroy()
    {
        // The unsubscribe is skipped when the controller instance is already null.
        if(Singleton<BossController>.instance != null)
             Singleton<BossController>.instance.bossWokeUpDelegate -= BossRespawnHandler;
    }

    private void LightBeamAnimationCompleteHandler(string animation)
    {
        lightBeam.gameObject.SetActive(false);
    }

    // when the boss wakes up again after fainting
    private void BossRespawnHandler(string ownerId, bool isRevived)
    {
        // play respawn animation
        PlayRespawnAnimation();
    }

    public void PlayRespawnAnimation()
    {
        // set respawn position
        respawnPos.x = Singleton<BossController>.instance.GetLocalBoss().body.transform.position.x;
        // The effect sits at the boss body's x, 4.8 units above the current stage's bottom wall.
        respawnPos.y = Singleton<StageController>.instance.currentStage.bottomWallGO.transform.position.y + 4.8f;
        respawnPos.z = -0.4f;

        transform.position = respawnPos;

        // play animation
        AudioController.instance.PlaySound(SoundEnum.LazerShot);

        // Clear and Stop before Play restart the particles from empty, even if an earlier burst is
        // still running.
        groundPs.Clear();
        groundPs.Stop();
        groundPs.Play();
        lightBeam.gameObject.SetActive(true);
        lightBeam.SetAnimationSpeed(0.5f);
        lightBeam.PlayClipOnce();
    }

    private IEnumerator UpdateLWFColor()
    {
        // Waits one frame, then sets the beam factory's _Color material property to cyan.
        yield return null;

        LWF.UnityRenderer.Factory lightBeamFactory = lightBeam.GetComponent<LWFSprite>().factory;
        lightBeamFactory.SetMaterialProperty("_Color", Color.cyan);
    }
}
