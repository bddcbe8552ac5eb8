/*
 * Moves a soda can around by itself. Repeating timers spin it and push it along its down axis.
 * Every hit on the boss shortens those intervals, so the can moves more often. A hard collision,
 * or a periodic random roll, switches on a leak particle effect. InitWeapon picks a random sprite
 * and its matching gradient sprite, limited to the non-upgraded names at level 0.
 */
using UnityEngine;

public class SodaWeaponScript : WeaponScript
{
    private Rigidbody rbd;
    public GameObject cokeLeakPS;
    private float chaoticness = 1;
    public float chaoticnessStep = .05f;
    public float collisionVelocityBeforeLeak = 5f;
    public tk2dSprite sprite;
    public tk2dSprite grad;
    public string[] spriteNames;
    public int upgradedSpriteStartIndex;

    public float rotateInterval = 5;
    public float launchInterval = 5;
    public float rotateForce = 10;
    public float launchForce = 10;

    protected override void Awake()
    {
        rbd = GetComponent<Rigidbody>();
        rbd.maxAngularVelocity = 100;
        // The first schedules use twice the interval as both delay and period, so rotateInterval 5
        // gives a spin every 10 seconds.
        InvokeRepeating("RotateCan", rotateInterval * 2f, rotateInterval * 2f);
        InvokeRepeating("LaunchCan", launchInterval * 2f, launchInterval * 2f);

        // From 10 seconds on, the leak is rolled every 5 seconds.
        InvokeRepeating("StartLeakMaybe", 10f, 5f);

        base.Awake();
    }

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);

        // The cap keeps the exclusive upper bound within the array. Level 0 draws from the indices
        // below upgradedSpriteStartIndex, and higher levels draw from the whole array.
        if (upgradedSpriteStartIndex > spriteNames.Length)
            upgradedSpriteStartIndex = spriteNames.Length;
        int randomIndex = Random.Range(0, weaponLevel == 0 ? upgradedSpriteStartIndex : spriteNames.Length);

        sprite.SetSprite(spriteNames[randomIndex]);
        grad.SetSprite(spriteNames[randomIndex] + "_gradient");
    }

    void RotateCan()
    {
        rbd.AddTorque(Vector3.forward * rotateForce, ForceMode.Impulse);
    }

    void LaunchCan()
    {
        // Pushes along the can's negative local up axis with a default continuous force.
        rbd.AddForce(-transform.up * launchForce);
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        bool result = base.AttackBoss(bodyPart, position);

        // Each hit lowers chaoticness by chaoticnessStep (0.05 by default). Once it drops below
        // 0.25 the schedules are no longer changed, and the last ones stay in place.
        chaoticness -= chaoticnessStep;

        if (chaoticness < .25f)
            return result;

        CancelInvoke("RotateCan");
        CancelInvoke("LaunchCan");
        // Rescheduled with the plain interval as the delay and the interval times chaoticness as
        // the period; after one hit at default settings the period is 5 * 0.95 = 4.75 seconds.
        InvokeRepeating("RotateCan", rotateInterval, rotateInterval * chaoticness);
        InvokeRepeating("LaunchCan", launchInterval, launchInterval * chaoticness);

        return result;
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        // Compares squared values; the default threshold is a relative speed of 5 units per
        // second.
        if (collision.relativeVelocity.sqrMagnitude >= Mathf.Pow(collisionVelocityBeforeLeak, 2))
        {
            cokeLeakPS.SetActive(true);
        }

        base.OnCollisionEnter(collision);
    }

    void StartLeakMaybe()
    {
        // Each roll has a 25 percent chance; once the leak is active, nothing here turns it off.
        if (Random.value > .75f)
            cokeLeakPS.SetActive(true);
    }
}
