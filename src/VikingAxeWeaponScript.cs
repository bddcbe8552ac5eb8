/*
 * A hand axe that, when a drag ends, is thrown with an impulse toward the local boss's body and
 * arms a one-time lightning bolt for its next boss hit. Every boss hit shakes the camera. Blood
 * sprites step up with the hit count.
 */
using UnityEngine;

public class VikingAxeWeaponScript : HandAxeWeaponScript
{
    public float launchForce = 10f;
    public float shakeDuration;
    public float shakeMagnitude;

    public GameObject lightingBolt;

    private bool nextAttackBossLightning;

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        if(nextAttackBossLightning)
        {
            nextAttackBossLightning = false;
            // Lightning is used once per throw because the flag is cleared before the bolt spawns.
            GameObject newLightingBolt = Instantiate(lightingBolt, position, Quaternion.identity) as GameObject;
            newLightingBolt.SetActive(true);
        }

        Singleton<CameraController>.instance.ShakeCamera(shakeDuration, shakeMagnitude);
        return base.AttackBoss(bodyPart, position);
    }

    protected override void OnDragEnded()
    {
        Vector3 bossPosition = Singleton<BossController>.instance.GetLocalBoss().body.transform.position;

        // The impulse grows with distance: 4 units away with launchForce 10 gives an impulse of
        // 40.
        GetComponent<Rigidbody>().AddForce((bossPosition - transform.position) * launchForce, ForceMode.Impulse);
        nextAttackBossLightning = true;
        base.OnDragEnded();
    }

    protected override void UpdateBlood()
    {
        // Level 0 keeps the current sprite, and levels above 3 match no branch and leave the
        // sprite as it is, though the stored level still updates.
        newBloodLevel = hitCount / hitsPerLevel;
        if(newBloodLevel != currentBloodLevel)
        {
            if(newBloodLevel == 0)
            {
            }
            else if(newBloodLevel == 1)
            {
                Utils.ChangeSprite(bloodImage, "VikingAxeBlood1");
            }
            else if(newBloodLevel == 2)
            {
                Utils.ChangeSprite(bloodImage, "VikingAxeBlood2");
            }
            else if(newBloodLevel == 3)
            {
                Utils.ChangeSprite(bloodImage, "VikingAxeBlood3");
            }

            currentBloodLevel = newBloodLevel;
        }
    }
}
