/*
 * A thrown weapon spins in flight until a fast-moving boss body part hits it. It then sticks into
 * that part, deals damage and fades out before destroying itself. InitWeapon mirrors the weapon
 * toward the closest boss's head and picks the spin direction, and FixedUpdate spins it and
 * records its last pose while it is unattached. OnCollisionEnter filters hits by body-part speed
 * and builds the stick rotation, then AttackBoss applies a per-owner cooldown, damage and effects.
 * AttachToObject parents the weapon to the body part and starts FadeAway, which ends in
 * DestroyWeapon.
 */
using System.Collections;
using UnityEngine;

public class TomahawkWeaponScript : ProjectileWeaponScript
{

    public float spinSpeed;
    /// <summary>
    /// Set by InitWeapon to -1 or 1; it flips the spin axis in FixedUpdate and picks the sign of
    /// the 45-degree offset in OnCollisionEnter.
    /// </summary>
    private int spinDirection;

    public Rigidbody featherJointRB;
    public string[] alternateFeatherSprites;

    public tk2dSprite featherSprite;
    public tk2dSprite weaponSprite;
    public tk2dSprite customSprite;
    public tk2dSprite customSpriteF;

    public float origZ;

    private BoxCollider weaponCollider;
    public BoxCollider wallCollider;

    public float waitDisappearTime;
    public float disappearTime;

    public Transform PStransform;

    public AudioClip creationSound;

    public GameObject Trail;

    protected override void Awake()
    {
        base.Awake();
        weaponCollider = GetComponent<BoxCollider>();

        origZ = transform.position.z;
    }

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);

        Trail.SetActive(true);

        Vector3 bossPosition = Singleton<BossController>.instance.GetClosestBoss(transform.position).head.transform.position;
        // When the weapon is left of the boss head its y scale is negated to mirror it and the
        // spin is reversed; for example a weapon at x=-2 with the head at x=1 gets scale (1,-1,1)
        // and spinDirection -1.
        if(transform.position.x < bossPosition.x)
        {
            transform.localScale = new Vector3(1f, -1f, 1f);
            spinDirection = -1;
        }
        else
        {
            transform.localScale = Vector3.one;
            spinDirection = 1;
        }

        // The feather stays inactive and weightless until AttachToObject turns it on with gravity.
        featherJointRB.useGravity = false;
        featherJointRB.gameObject.SetActive(false);

        // Alpha goes back to 1 because FadeAway lowers it, so a weapon initialised after a fade
        // starts fully opaque.
        weaponSprite.color = new Color(weaponSprite.color.r, weaponSprite.color.g, weaponSprite.color.b, 1f);
        // Random.Range with int bounds never returns the upper bound, so any index of the array
        // can be chosen; the array must hold at least one name.
        Utils.ChangeSprite(featherSprite, alternateFeatherSprites[Random.Range(0, alternateFeatherSprites.Length)]); 
        featherSprite.color = new Color(featherSprite.color.r, featherSprite.color.g, featherSprite.color.b, 1f);
        
        AudioController.instance.PlayWeaponSound(creationSound, transform.position, 1f);
    }

    protected override void FixedUpdate()
    {
        if(!hasAttached)
        {
            // Spins about its own position at spinSpeed degrees per second, and keeps the pose
            // from before physics resolves a hit so that AttachToObject can place the weapon
            // there.
            transform.RotateAround(transform.position, Vector3.forward * spinDirection, spinSpeed * Time.fixedDeltaTime);
            lastPosition = transform.position;
            lastRotation = transform.rotation;
        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == GameConstants.TAG_BODY_PART)
        {
            Vector3 bodyPartVelocity = collision.rigidbody.velocity;

            // Squared magnitudes avoid a square root; a body part moving slower than the threshold
            // is ignored and the weapon keeps spinning.
            if(bodyPartVelocity.sqrMagnitude < (collisionBossVelocitySqr))
                return;
            
            Quaternion normal;
            BodyPart bodyPart = collision.gameObject.GetComponent<BodyPart>();
            // Atan2 gives radians, converted to degrees and negated because AngleAxis turns about
            // Vector3.back; the offsets differ by 90 so a hit from either side mirrors the other.
            float angle = -Mathf.Atan2(collision.contacts[0].normal.y, collision.contacts[0].normal.x) * Mathf.Rad2Deg;
            // Example: a contact normal of (1,0) gives an angle of 0, which becomes -45 for
            // spinDirection -1 and +45 for spinDirection 1.
            if(spinDirection == -1)
            {
                angle -= 45f;
            }
            else
            {
                angle += 45f;
            }
            normal = Quaternion.AngleAxis(angle, Vector3.back);

            AttackBoss(bodyPart, normal);
        }
    }

    /// <summary>
    /// Returns false only when a boss with the same owner ID was hit less than
    /// collisionBossCooldown seconds ago; with a cooldown of 0.5, a hit at 3.0 blocks a hit at 3.3
    /// but allows one at 3.6.
    /// </summary>
    protected virtual bool AttackBoss(BodyPart bodyPart, Quaternion normal)
    {
        string ownerID = bodyPart.bossScript.ownerPlayerID;
        if(lastAttackBossTimes.ContainsKey(ownerID))
        {
            if(lastAttackBossTimes[ownerID] + collisionBossCooldown > Time.time)
                return false;
        }
        // Keyed by owner player ID, so bosses with the same owner share one cooldown.
        lastAttackBossTimes[ownerID] = Time.time;

        SendBossDamage(bodyPart, 1f, 1f, BossActionStateID.Ouch);
        if(Random.value < severLimbChance)
        {
            bodyPart.SeverBodyPart();
        }

        // Picks a random effect prefab, or passes null when the array is empty.
        GameObject prefab = (explosionPSOnBossPrefab.Length > 0 ? explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length)] : null);
        // A z of -1 puts the effect in front of the sprites, whatever depth PStransform has.
        Vector3 pos = new Vector3(PStransform.position.x, PStransform.position.y, -1f);
        Singleton<StageController>.instance.CreateManagedPS(prefab, pos, PStransform.rotation);
        AttachToObject(bodyPart.gameObject, normal);

        Singleton<CameraController>.instance.ShakeCamera(0.1f, 0.5f);

        Trail.SetActive(false);

        // Ends any drag in progress so the player no longer moves the stuck weapon.
        if(dragger != null)
        {
            isBeingDragged = false;
            dragger.DisableDrag();
        }


        AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position, 1f);
        return true;
    }

    protected virtual void AttachToObject(GameObject parentGO, Quaternion rotation)
    {
        // hasAttached makes this run once; later calls do nothing until DetachFromParent clears
        // it.
        if(!hasAttached && parentGO != null)
        {
            featherJointRB.gameObject.SetActive(true);
            featherJointRB.useGravity = true;

            hasAttached = true;
            // With kinematic physics and collisions off, the weapon only follows its new parent.
            base.rigidbody.isKinematic = true;
            base.rigidbody.detectCollisions = false;

            // Restores the pose recorded in FixedUpdate, then fixes z at 0.1 before parenting.
            transform.position = lastPosition;
            transform.position = new Vector3(transform.position.x, transform.position.y, 0.1f);
            transform.rotation = rotation;
            transform.parent = parentGO.transform;
            
            StartCoroutine(FadeAway());
        }
    }

    protected virtual void DetachFromParent()
    {
        hasAttached = false;
        rigidbody.isKinematic = false;
        rigidbody.detectCollisions = true;

        transform.parent = null;
    }

    public override void DestroyWeapon()
    {
        // Detaches only if the weapon isn't destroyed yet, which restores physics and clears the
        // parent before the base destroy runs.
        if(!isDestroyed)
        {
            DetachFromParent();
        }

        base.DestroyWeapon();
    }

    public IEnumerator FadeAway()
    {
        float alpha = 1f;

        // After the wait, alpha falls by 1/disappearTime per second; with disappearTime 2 the fade
        // lasts about two seconds and ends once alpha drops below zero.
        yield return new WaitForSeconds(waitDisappearTime);

        while(alpha >= 0f)
        {
            weaponSprite.color = new Color(weaponSprite.color.r, weaponSprite.color.g, weaponSprite.color.b, alpha);
            featherSprite.color = new Color(featherSprite.color.r, featherSprite.color.g, featherSprite.color.b, alpha);
            customSprite.color = new Color(featherSprite.color.r, featherSprite.color.g, featherSprite.color.b, alpha);
            customSpriteF.color = new Color(featherSprite.color.r, featherSprite.color.g, featherSprite.color.b, alpha);

            alpha -= (1f / disappearTime) * Time.deltaTime;
            yield return null;
        }

        DestroyWeapon();
    }
}
