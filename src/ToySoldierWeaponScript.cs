/*
 * A stationary gun that, after startDelay, fires every damageCooldown seconds at the boss that was
 * closest when it was initialised. Each shot plays the muzzle effect and sound and damages a
 * random body part if the boss body is within damageConeAngle of the muzzle. Every shot, hit or
 * miss, kicks the soldier back with torque. If no boss is found at init it destroys itself.
 */
using UnityEngine;

public class ToySoldierWeaponScript : WeaponScript
{
    public float damageConeAngle = 60f;
    public float damageCooldown = 0.5f;
    public float bulletForce = 1000f;
    public float kickback = 1000f;

    public float startDelay = 2f;

    public Transform muzzleTransform;
    public ParticleSystem muzzleFirePS;

    public AudioClip fireSound;

    private BossScript targetBoss;
    private float damageTimer;
    private Rigidbody rigidbody;
    private Vector3 lookVector;
    private Vector3 targetVector;

    protected override void Awake()
    {
        base.Awake();
        // Only the first shot waits startDelay; Update resets the timer to damageCooldown after
        // each shot.
        damageTimer = startDelay;
    }

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);

        rigidbody = GetComponent<Rigidbody>();
        targetBoss = Singleton<BossController>.instance.GetClosestBoss(transform.position);
        if(targetBoss != null)
        {
            Vector3 localBossPointPos = targetBoss.head.transform.position;
            
            // A boss to the left turns the soldier 180 degrees about y so it faces left.
            if(localBossPointPos.x < transform.position.x)
            {
                transform.rotation = Quaternion.Euler(0f, 180f, 0f); 
            }
        }
        else
        {
            DestroyWeapon();
        }
    }

    protected override void Update()
    {
        base.Update();

        damageTimer -= Time.deltaTime;
        if(damageTimer <= 0f)
        {
            damageTimer = damageCooldown;
            muzzleFirePS.Play();
            AudioController.instance.PlayWeaponSound(fireSound, muzzleTransform.position, 1f);

            lookVector = muzzleTransform.forward;
            // With z flattened on both vectors the angle is measured in the xy plane; with a
            // 60-degree cone a target 70 degrees off still triggers the shot and kickback but
            // deals no damage.
            lookVector.z = 0f;

            targetVector = targetBoss.body.transform.position - muzzleTransform.position;
            targetVector.z = 0f;

            if(Vector3.Angle(lookVector, targetVector) <= damageConeAngle)
            {
                BodyPart bodyPart = targetBoss.RandomBodyPart;
                AttackBoss(bodyPart, bodyPart.transform.position);
                // The bullet hole lands up to 0.5 units from the part's centre on each axis.
                bodyPart.AddBulletHole(bodyPart.transform.position + Vector3.left * Random.Range(-0.5f, 0.5f) + Vector3.up * Random.Range(-0.5f, 0.5f));
                bodyPart.rigidbody.AddForce(lookVector.normalized * bulletForce);
            }

            rigidbody.AddTorque(transform.forward * kickback);
        }
    }
}
