/*
 * Runs a thrown banana that reacts to what it hits. Boss hits that pass the speed check and a
 * per-owner cooldown deal damage and may sever a limb. An intact banana then either sticks to the
 * body part, switching to its stuck sprite and a shorter destroy timer, or turns into a peel,
 * while a banana that is already a peel spins the boss and explodes. Wall hits turn it into a
 * peel, or replay the peel effect if it already is one. Dragging eases it upright, and destruction
 * undoes any sticking.
 */
using System.Collections;
using UnityEngine;

public class BananaWeaponScript : ProjectileWeaponScript {
    public tk2dSprite weaponSprite;
    public tk2dSprite customSprite;
    public GameObject becomePeelPS;
    public Vector3 becomePeelPSPositionOffset;
    /// <summary>
    /// BecomePeel copies this size and the center below onto both colliders.
    /// </summary>
    public Vector3 slipBananaColliderSize = new Vector3(0.75f, 0.66f, 0f);
    public Vector3 slipBananaColliderCenter = new Vector3(0f, 0f, 0f);
    public string level1OpenSprite;
    public string level2OpenSprite;
    public string level1StuckSprite;
    public string level2StuckSprite;
    public string level1SlipSprite;
    public string level2SlipSprite;
    /// <summary>
    /// Set by BecomePeel and cleared only in DestroyWeapon. It decides whether a boss hit sticks or
    /// spins the boss, and whether a wall hit changes state.
    /// </summary>
    protected bool isPeel;
    public float stuckBananaDestroyTime = 7f;
    /// <summary>
    /// Chance, from 0 to 1, that an unpeeled banana sticks on an accepted boss hit; otherwise it
    /// becomes a peel.
    /// </summary>
    public float stickChance = 0.8f;
    public float origZ;
    private BoxCollider weaponCollider;
    public BoxCollider wallCollider;
    public float uprightTime = 0.75f;
    /// <summary>
    /// Start time of the current drag, which OnDragMove uses to measure progress toward upright.
    /// </summary>
    private float rotationTimeStart;
    public AudioClip stickSound;

    protected override void Awake() {
        base.Awake();

        // The collider on this object, which BecomePeel resizes along with wallCollider.
        weaponCollider = GetComponent<BoxCollider>();
        origZ = transform.position.z;
    }

    public override void InitWeapon(int weaponLevel) {
        base.InitWeapon(weaponLevel);
        // Levels 0 and 1 use the level 1 sprite names and any higher level uses level 2, the same
        // split the stuck and slip sprites follow; the custom sprite takes the same name plus
        // "_gradient", and customization is applied after each swap.
        if(weaponLevel <= 1) {
            weaponSprite.SetSprite(level1OpenSprite);
            if (customSprite != null) {
                customSprite.SetSprite(level1OpenSprite + "_gradient");
            }
            ApplyCustomization(currentCustomization);
        } else {
            weaponSprite.SetSprite(level2OpenSprite);
            if (customSprite != null) {
                customSprite.SetSprite(level2OpenSprite + "_gradient");
            }
            ApplyCustomization(currentCustomization);
        }
    }

    /// <summary>
    /// Empty override, so the base class FixedUpdate code does not run for bananas.
    /// </summary>
    protected override void FixedUpdate() {

    }

    protected override void OnCollisionEnter(Collision collision) {
        if(collision.gameObject.tag == GameConstants.TAG_BODY_PART) {

            // Squared speeds are compared, so no square root is needed; slower boss hits are
            // ignored entirely.
            if(collision.relativeVelocity.sqrMagnitude < collisionBossVelocitySqr) {
                return;
            }

            BodyPart bodyPart = collision.collider.GetComponent<BodyPart>();

            // Only the first contact point and its normal are used.
            AttackBoss(bodyPart, collision.contacts[0].point, collision.contacts[0].normal);
        } else if (collision.gameObject.tag == GameConstants.TAG_WALL) {
            if (collision.relativeVelocity.sqrMagnitude < collisionWallVelocitySqr) {
                return;
            }

            CollideWall(collision.collider, collision.contacts[0].point);
        }
    }

    protected virtual bool AttackBoss(BodyPart bodyPart, Vector3 position, Vector3 normal) {
        string playerID = bodyPart.bossScript.ownerPlayerID;
        // The cooldown is tracked per boss owner ID, so hits on different players' bosses do not
        // block each other. Example: with a cooldown of 0.5, a last hit at 10.0 and the current
        // time 10.3, 10.5 > 10.3, so this hit is rejected.
        if (lastAttackBossTimes.ContainsKey(playerID) && lastAttackBossTimes[playerID] + collisionBossCooldown > Time.time) {
            return false;
        }
        lastAttackBossTimes[playerID] = Time.time;

        SendBossDamage(bodyPart, 1f, 1f, BossActionStateID.Ouch);

        if(Random.value < severLimbChance) {
            bodyPart.SeverBodyPart();
        }

        if (isPeel) {
            StartCoroutine(SpinBoss(bodyPart));

            // Picks a random particle prefab, or null when the array is empty.
            GameObject psPrefab = explosionPSOnBossPrefab.Length <= 0 ? null : explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length)];
            DoExplosion(psPrefab, explosionForce, explosionTorque,explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, ForceMode.Force);
        } else if(Random.value < stickChance) {
            // The normal is flattened to the XY plane. The rotation then turns the banana's local
            // up onto it, so the banana points out of the surface it hit.
            normal = new Vector3(normal.x, normal.y, 0f);
            Quaternion rotation;
            rotation = new Quaternion();
            rotation.SetFromToRotation(new Vector3(0, 1, 0), normal);
            AttachToObject(bodyPart.gameObject, position, rotation);

            if(weaponLevel <= 1) {
                weaponSprite.SetSprite(level1StuckSprite);
                if (customSprite != null) {
                    customSprite.SetSprite(level1StuckSprite + "_gradient");
                }
                ApplyCustomization(currentCustomization);
            } else {
                weaponSprite.SetSprite(level2StuckSprite);
                if (customSprite != null) {
                    customSprite.SetSprite(level2StuckSprite + "_gradient");
                }
                ApplyCustomization(currentCustomization);
            }

            // A stuck banana stops following the finger.
            if(dragger != null) {
                isBeingDragged = false;
                dragger.DisableDrag();
            }

            ResetDestroyTimer(stuckBananaDestroyTime);

            AudioController.instance.PlayWeaponSound(stickSound, transform.position, 1f);

            // The effect sits at an offset that turns with the banana; with
            // explosionPSInFrontOfBoss set it is moved to z = -1.
            Vector3 pos = transform.position + transform.rotation * becomePeelPSPositionOffset;
            pos.z = explosionPSInFrontOfBoss ? -1f : pos.z;
            GameObject ps = explosionPSOnBossPrefab.Length <= 0 ? null : explosionPSOnBossPrefab[Random.Range(0, explosionPSOnBossPrefab.Length)];
            StageController.instance.CreateManagedPS(ps, pos, Quaternion.identity);
        } else {
            BecomePeel();
        }

        // Plays for every accepted boss hit, whichever branch ran.
        AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position, 1f);

        return true;
    }

    protected override bool CollideWall(Collider wall, Vector3 position) {
        // Wall hits share one cooldown. A hit before canCollideWallTime is ignored, and an
        // accepted hit pushes that time collisionWallCooldown seconds ahead.
        if (canCollideWallTime > Time.time) {
            return false;
        }
        canCollideWallTime = Time.time + collisionWallCooldown;

        // The first accepted wall hit turns the banana into a peel, which spawns the peel effect
        // itself; later hits only spawn the effect again.
        if(!isPeel) {
            BecomePeel();
        } else {
            Vector3 pos = transform.position + transform.rotation * becomePeelPSPositionOffset;
            pos.z = explosionPSInFrontOfBoss ? -1f : pos.z;
            StageController.instance.CreateManagedPS(becomePeelPS, pos, Quaternion.identity);
        }

        AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position, 1f);

        return true;
    }

    protected virtual void AttachToObject(GameObject parentGO, Vector3 position, Quaternion rotation) {
        // Only the first attach applies; later calls do nothing until DetachFromParent clears
        // hasAttached.
        if (!hasAttached && parentGO != null) {
            // Moves the banana to z = -1 and half a unit up. It makes the rigidbody kinematic with
            // collisions off, so the banana just rides along with its new parent.
            position.z = -1f;
            hasAttached = true;
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            transform.position = position + Vector3.up * 0.5f;
            transform.rotation = rotation;
            transform.parent = parentGO.transform;
        }
    }

    protected override void OnDragBegan() {
        base.OnDragBegan();

        // Restarting this time makes each drag ease upright again from the banana's current angle.
        rotationTimeStart = Time.time;
    }

    protected override void OnDragMove() {
        base.OnDragMove();

        if(rigidbody != null) {
            // Fraction of uprightTime elapsed, clamped to 0..1. Example: with uprightTime 0.75,
            // 0.375 s into the drag gives 0.5; from 0.75 s on it is 1, so the banana is held fully
            // upright.
            float time = Mathf.Clamp((Time.time - rotationTimeStart)/uprightTime, 0f, 1f);
            // The euler assignment on the next line turns this into the identity rotation, that
            // is, upright.
            Quaternion targetRot = new Quaternion(0f, 0f, 1f, 0f);
            targetRot.eulerAngles = new Vector3(0f, 0f, 0f);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, time);
        }
    }

    protected virtual IEnumerator SpinBoss(BodyPart bodyPart) {
        BossScript bs = bodyPart.bossScript;
        Rigidbody bossRigidbody = bs.body.GetComponent<Rigidbody>();
        float t = Time.time;

        Rigidbody head = BossController.instance.GetLocalBoss().head.GetComponent<Rigidbody>();
        Rigidbody leftFoot = BossController.instance.GetLocalBoss().leftFoot.GetComponent<Rigidbody>();
        Rigidbody rightFoot = BossController.instance.GetLocalBoss().rightFoot.GetComponent<Rigidbody>();

        // turnCCW depends on the part hit and the banana's horizontal velocity. For a foot it is
        // true when the banana moves left; for any other part it is true when the banana moves
        // right or not at all.
        bool turnCCW = (bodyPart.bodyPartType == BodyPartType.LeftFoot || bodyPart.bodyPartType == BodyPartType.RightFoot) ? (rigidbody.velocity.x < 0) : (rigidbody.velocity.x >= 0);

        // For two seconds, once per frame, pushes the local boss's head and both feet in opposite
        // horizontal directions, using explosionTorque as the force.
        while (Time.time - t < 2f) {
            if(turnCCW) {
                head.AddForce(new Vector3(-explosionTorque, 0f, 0f), ForceMode.Force);
                leftFoot.AddForce(new Vector3(explosionTorque, 0f, 0f), ForceMode.Force);
                rightFoot.AddForce(new Vector3(explosionTorque, 0f, 0f), ForceMode.Force);
            } else {
                head.AddForce(new Vector3(explosionTorque, 0f, 0f), ForceMode.Force);
                leftFoot.AddForce(new Vector3(-explosionTorque, 0f, 0f), ForceMode.Force);
                rightFoot.AddForce(new Vector3(-explosionTorque, 0f, 0f), ForceMode.Force);
            }

            yield return null;
        }
    }

    protected void BecomePeel() {
        // Runs only once per banana life; repeated calls do nothing.
        if(!isPeel) {
            isPeel = true;
            if (weaponLevel <= 1) {
                weaponSprite.SetSprite(level1SlipSprite);
                if (customSprite != null) {
                    customSprite.SetSprite(level1SlipSprite + "_gradient");
                }
                ApplyCustomization(currentCustomization);
            } else {
                weaponSprite.SetSprite(level2SlipSprite);
                if (customSprite != null) {
                    customSprite.SetSprite(level2SlipSprite + "_gradient");
                }
                ApplyCustomization(currentCustomization);
            }

            weaponCollider.size = slipBananaColliderSize;
            weaponCollider.center = slipBananaColliderCenter;
            wallCollider.size = slipBananaColliderSize;
            wallCollider.center = slipBananaColliderCenter;

            Vector3 pos = transform.position + transform.rotation * becomePeelPSPositionOffset;
            pos.z = explosionPSInFrontOfBoss ? -1f : pos.z;
            StageController.instance.CreateManagedPS(becomePeelPS, pos, Quaternion.identity);
        }
    }

    /// <summary>
    /// Reverses AttachToObject by turning physics back on and removing the parent.
    /// </summary>
    protected virtual void DetachFromParent() {
        hasAttached = false;
        rigidbody.isKinematic = false;
        rigidbody.detectCollisions = true;
        transform.parent = null;
    }

    public override void DestroyWeapon() {
        // Clears the peel state. Unless the weapon is already destroyed, it also restores physics
        // and unparents before the base destruction runs.
        isPeel = false;
        if(!isDestroyed) {
            DetachFromParent();
        }
        base.DestroyWeapon();
    }
}
