/*
 * A homing projectile that survives a random number of boss hits. Its explosions leave it alive
 * until the hit count runs out, and it alternates between two sprite frames the whole time.
 */
using UnityEngine;
using System.Collections;

public class TadpoleGunWeaponScript : HomingWeaponScript
{
    public int[] totalHitsMin;
    public int[] totalHitsMax;
    private int hitsLeft;

    public tk2dSprite sprite;
    public tk2dSprite customSprite;
    private readonly float blinkInterval = 0.15f;

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);
        // The integer Random.Range excludes its upper bound, so +1 makes the maximum inclusive.
        // For example, min 2 and max 4 give 2, 3 or 4. Both arrays are indexed by weaponLevel.
        hitsLeft = Random.Range(totalHitsMin[weaponLevel], totalHitsMax[weaponLevel] + 1);
        destroyOnExplosion = false;
        StartCoroutine("BlinkImage");
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        // Counted before the base call, so the hit that brings the count to zero is the one whose
        // explosion destroys the weapon.
        hitsLeft--;
        if (hitsLeft <= 0)
        {
            destroyOnExplosion = true;
        }

        return base.AttackBoss(bodyPart, position);
    }

    private IEnumerator BlinkImage()
    {
        // A random start offset keeps several tadpoles from blinking in step.
        yield return new WaitForSeconds(Random.Range(0f, blinkInterval));

        while (true)
        {
            sprite.SetSprite("Tadpole2");
            customSprite.SetSprite("Tadpole2_gradient");
            // Customization is reapplied after each sprite swap. The loop has no exit.
            ApplyCustomization(currentCustomization);

            yield return new WaitForSeconds(blinkInterval);

            sprite.SetSprite("Tadpole1");
            customSprite.SetSprite("Tadpole1_gradient");
            ApplyCustomization(currentCustomization);

            yield return new WaitForSeconds(blinkInterval);
        }
    }
}
