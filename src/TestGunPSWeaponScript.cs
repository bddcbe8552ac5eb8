/*
 * A gun bullet that, on a boss hit, applies a per-boss cooldown, deals damage, may sever the part
 * and explodes. It then rolls separately for up to three particle effects, each switched by a
 * flag, at different z depths.
 */
using UnityEngine;

public class TestGunPSWeaponScript : GunWeaponScript
{
    public GameObject psOnBoss;
    public GameObject psOnScreen;
    public GameObject psOnWall;
    public GameObject psDripping;

    public bool showPSOnBoss = true;
    public bool showPSOnScreen = true;
    public bool showPSOnWall = true;
    public bool showDrippingPS = true;

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        // The cooldown is keyed by the boss owner's player ID, so hits on any part of the same
        // boss share one timer.
        string bossPlayerID = bodyPart.bossScript.ownerPlayerID;

        // check cooldown
        if (lastAttackBossTimes.ContainsKey(bossPlayerID))
        {
            // For example, last hit 10.0, cooldown 0.2, now 10.1: 10.2 > 10.1, so the hit is
            // rejected.
            if (lastAttackBossTimes[bossPlayerID] + collisionBossCooldown > Time.time)
            {
                return false;
            }
        }

        lastAttackBossTimes[bossPlayerID] = Time.time;

        SendBossDamage(bodyPart, 1, 1, BossActionStateID.Ouch);


        if (UnityEngine.Random.value < severLimbChance)
        {
            bodyPart.SeverBodyPart();
        }


        // With showPSOnBoss off, the explosion still runs but is given a null prefab.
        GameObject explosionPS = null;

        if (showPSOnBoss)
        {
            explosionPS = psOnBoss;
        }
        DoExplosion(explosionPS, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, ForceMode.Force);

        if (showPSOnScreen)
        {
            Vector3 psPosition = position;
            // The screen effect uses z = -20, the wall effect z = 1 and the dripping effect z =
            // -3. Each spawns with its own 30% chance.
            psPosition.z = -20;

            if (UnityEngine.Random.value < .3f)
            {
                Singleton<StageController>.instance.CreateManagedPS(psOnScreen, psPosition, Quaternion.identity);
            }
        }

        if (showPSOnWall)
        {
            Vector3 psPosition = position;
            psPosition.z = 1;

            if (UnityEngine.Random.value < .3f)
            {
                Singleton<StageController>.instance.CreateManagedPS(psOnWall, psPosition, Quaternion.identity);
            }
        }

        if (showDrippingPS)
        {
            Vector3 psPosition = position;
            psPosition.z = -3;

            if (UnityEngine.Random.value < .3f)
            {
                GameObject psGO = Singleton<StageController>.instance.CreateManagedPS(psDripping, psPosition, Quaternion.identity);
                if (psGO == null)
                {
                    Debug.LogError("blah can't careat");
                }
                else
                {
                    // The drip is attached to the body part so it moves with it.
                    bodyPart.AttachGameObject(psGO, false);
                }
            }
        }

        AudioController.instance.PlaySound(collideBossSounds, this.transform.position);

        // Any hit that passes the cooldown returns true.
        return true;
    }
}
