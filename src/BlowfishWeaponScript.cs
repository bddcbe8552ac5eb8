/*
 * A thrown blowfish that flops on the ground, inflates after a delay and then floats upward,
 * lifting any boss part it has latched onto. InitWeapon starts the Inflate and Flop coroutines.
 * Flop kicks and spins the fish every flopTimeInterval until it has inflated. Inflate, after
 * inflateWaitTime, switches to the inflated sprite and colliders, turns off dragging and calls
 * ResetDestroyTimer. A hit on a boss part that is fast enough damages the part, may sever it and
 * attaches the fish to it; while the fish is inflated, FixedUpdate pushes up on the fish or on
 * that part every physics step. Pop detaches the fish, fires a ring of spikes and lets it drift
 * while it shrinks, until Balloon removes this script.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DaldeNo;

public class BlowfishWeaponScript : WeaponScript {

    /// <summary>
    /// Set by Inflate and cleared by Pop; it switches Update, FixedUpdate, Flop, CollideWall and
    /// DestroyWeapon to their inflated behaviour.
    /// </summary>
    private bool isInflated;
    public float flopTimeInterval = 2f;
    public float inflateWaitTime = 5f;
    public float stickChance = 1f;
    public float inflateAcceleration = 2;
    public float bossInflateAcceleration = 1000f;

    public float flopUpForce = 1f;
    public float flopTorque = 1f;
    public float feetTorque = 10f;
    public float inflateRate = 1;
    public tk2dSprite weaponSprite;
    public string deflatedSprite;
    public string inflatedSprite;
    public float inflatedColliderRadius;

    protected Rigidbody inflatedColliderRigidBody;
    protected CapsuleCollider capsuleCollider;

    private Rigidbody theRigidBody;
    /// <summary>
    /// Updated each physics step only while the fish is not attached; AttachToObject snaps the fish
    /// back to it when it latches on.
    /// </summary>
    private Vector3 lastPosition = Vector3.zero;
    private bool hasAttached = false;
    private BodyPart attachedBodyPart;

    public SphereCollider inflatedCollider;

    public GameObject spikePrefab;
    public int spikeCount;
    public float spikeOffsetDistance = 1;
    public float spikeSpeed = 20;

    public CapsuleCollider draggerCollider;

    public float poppedTimeLength = 3.5f;
    public float poppedForce = 5f;
    public float poppedOffsetDistance = 1;
    public float poppedMaxSpeed = 5f;
    protected bool hasPopped;

    //eyes
    public GameObject eye;
    public float eyeRadius = 0.2f;
    protected Vector3 eyeInitPosition;
    public float eyemovement = 0.15f;
    protected Vector3 newEyePosition;

    //sound
    public AudioClip BalloonSound;
    public AudioClip PopSound;
    public AudioClip InflateSound;
    //customizable texture
    public GameObject grad;
    public string grad1;
    public string grad2;

    protected override void Awake() {
        base.Awake();
        theRigidBody = GetComponent<Rigidbody>();
        inflatedColliderRigidBody = GetComponentInChildren<Rigidbody>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        inflatedCollider.enabled = false;
        eyeInitPosition = eye.transform.localPosition;

        newEyePosition = eyeInitPosition;

    }

    protected override void Update() {
        if (isInflated) {
            // The capsule grows by inflateRate per second until it reaches inflatedColliderRadius,
            // and may pass it by up to one frame's growth.
            if (inflatedColliderRadius > capsuleCollider.radius) {
                capsuleCollider.radius += inflateRate * Time.deltaTime;
            }
        }

        if (isInflated == true) {
            Vector3 scale = transform.localScale;
            // Inflate sets the scale to 0.5, and this grows it back by deltaTime each frame, so it
            // reaches 1 in about half a second and may end slightly above 1.
            if (scale.x < 1.0f) {
                transform.localScale = Vector3.one * (transform.localScale.x + Time.deltaTime);
            }
        }

    }

    public override void InitWeapon(int weaponLevel) {
        base.InitWeapon(weaponLevel);

        theRigidBody.useGravity = true;
        capsuleCollider.enabled = true;
        theRigidBody.maxAngularVelocity = 7;
        hasPopped = false;
        eye.SetActive(false);

        // Reset here because Inflate halves the scale and popping shrinks the fish.
        transform.localScale = Vector3.one;

        if (dragger != null) {
            dragger.EnableDrag();
        }

        Utils.ChangeSprite (grad, grad1);
        ApplyCustomization (currentCustomization);

        // Started by name so that Pop can stop them with StopCoroutine and the same names.
        StartCoroutine ("Inflate");
        StartCoroutine ("Flop");
    }

    protected void FixedUpdate() {

        if (!hasAttached) {
            lastPosition = transform.position;
        }

        if (isInflated) {

            MoveEye();

            if (!hasAttached) {

                theRigidBody.AddForce (Vector3.up * inflateAcceleration, ForceMode.Force);

            }else if (attachedBodyPart.bodyPartType == BodyPartType.Head) {


                attachedBodyPart.AddForceAtPosition (Vector3.up * bossInflateAcceleration, transform.position, ForceMode.Force);

            }else if (attachedBodyPart != null) {

                attachedBodyPart.AddForce (Vector3.up * bossInflateAcceleration, ForceMode.Force);

            }
        }else if (hasPopped) {

            // Shrinks by 1 / (poppedTimeLength + 1) per second: with 3.5 s that is about 0.22 per
            // second, so a full-size fish is near 0.22 scale when Balloon ends.
            transform.localScale = Vector3.one * (transform.localScale.x - (1.0f / (poppedTimeLength + 1.0f)) * Time.deltaTime);

            MoveEye();

        }
    }

    protected override void OnCollisionEnter(Collision collision) {
        // Once popped, the fish ignores boss contacts; hits whose squared relative speed is below
        // collisionBossVelocitySqr do nothing.
        if (collision.gameObject.tag == GameConstants.TAG_BODY_PART && !hasPopped) {
            Vector3 lv = collision.relativeVelocity;

            if (lv.sqrMagnitude < this.collisionBossVelocitySqr) {
                return;
            }

            BodyPart bp = collision.collider.GetComponent<BodyPart>();

            AttackBoss(bp, collision.contacts [0].point);

        } else if (collision.gameObject.tag == GameConstants.TAG_WALL) {
            if (collision.relativeVelocity.sqrMagnitude < this.collisionWallVelocitySqr) {
                return;
            }

            CollideWall(collision.collider, collision.contacts[0].point);
        }
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
        // Only the first boss hit counts; once the fish is attached this does no damage but still
        // returns true.
        if (!hasAttached) {

            string playerID = bodyPart.bossScript.ownerPlayerID;

            // The cooldown is tracked per boss owner's player ID, so a hit within
            // collisionBossCooldown of that player's last hit returns false.
            if (lastAttackBossTimes.ContainsKey(playerID)) {
                if (lastAttackBossTimes[playerID] + this.collisionBossCooldown > Time.time) {
                    return false;
                }
            }
            lastAttackBossTimes[playerID] = Time.time;

            SendBossDamage(bodyPart, 1.0f, 1.0f, BossActionStateID.Ouch);

            if (Random.value < severLimbChance) {
                bodyPart.SeverBodyPart();
            }

            AttachToObject(bodyPart);

            AudioController.instance.PlayWeaponSound(this.collideBossSounds, this.transform.position, 1.0f);
        }

        return true;
    }

    protected override bool CollideWall(Collider wall, Vector3 position) {
        if (canCollideWallTime > Time.time) {
            return false;
        }

        // Set before the inflated check, so any wall contact past the cooldown starts a new
        // cooldown, whether or not it explodes.
        canCollideWallTime = Time.time + this.collisionWallCooldown;

        // Only an inflated fish striking the wall named Top explodes; the explosion prefab is
        // chosen at random, or is null when none are set.
        if (isInflated && wall.name == "Top") {

            GameObject explosionPrefab = (explosionPSOnWallPrefab.Length > 0) ? explosionPSOnWallPrefab[Random.Range(0, explosionPSOnWallPrefab.Length)] : null;
            DoExplosion(explosionPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, position, explosionDamagesBoss, ForceMode.Force);

        }

        AudioController.instance.PlayWeaponSound(this.collideWallSounds, this.transform.position, 1.0f);

        return true;
    }

    protected IEnumerator Inflate() {

        yield return new WaitForSeconds(inflateWaitTime);
        AudioController.instance.PlayWeaponSound(InflateSound, this.transform.position, 1.0f);
        if (dragger != null) {
            dragger.DisableDrag();
        }

        isInflated = true;
        inflatedCollider.enabled = true;

        CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();

        capsuleCollider.center = new Vector3(-0.18f, 0, 0);


        // This halved scale is grown back to full by Update.
        transform.localScale = Vector3.one * 0.5f;

        weaponSprite.SetSprite(inflatedSprite);

        Utils.ChangeSprite(grad, grad2);
        ApplyCustomization (currentCustomization);

        ResetDestroyTimer(4.0f);
    }

    public virtual void ShootSpikes() {
        AudioController.instance.PlayWeaponSound(PopSound, this.transform.position, 1.0f);
        capsuleCollider.enabled = false;
        eye.SetActive(false);
        // Spreads the spikes evenly: with spikeCount 8 they are 45 degrees apart, each placed
        // spikeOffsetDistance out along its own up axis and pushed outward with an impulse of
        // spikeSpeed. A spikeCount of 0 fires none.
        float rotation = 360f / spikeCount;

        for (int i = 0; i < spikeCount; i++) {

            Quaternion spikeRotation = new Quaternion();
            spikeRotation.eulerAngles = Vector3.forward * rotation * i;

            Vector3 spikeOffset = spikeRotation * Vector3.up * spikeOffsetDistance;

            GameObject spike = (GameObject)Instantiate(spikePrefab, transform.position + spikeOffset, spikeRotation);
            spike.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * spikeSpeed, ForceMode.Impulse);

            WeaponScript ws = spike.GetComponent<WeaponScript>();

            if (ws != null) {
                // Spikes always start at weapon level 1, whatever this fish's own level is.
                ws.InitWeapon(1);
            }
        }
    }

    public virtual void Pop() {
        hasPopped = true;

        // Stopping Inflate keeps a pending inflate from running on the popped fish.
        StopCoroutine("Flop");
        StopCoroutine("Inflate");

        if (hasAttached) {
            DetachFromParent();
        }

        isInflated = false;

        ShootSpikes();

        StartCoroutine("Balloon");
    }

    public override void DestroyWeapon() {
        // A popped fish has isInflated false, so destroying it afterwards fires no second ring of
        // spikes.
        if (isInflated) {
            ShootSpikes();
            eye.SetActive(false);
        }

        base.DestroyWeapon();
    }

    protected virtual IEnumerator Flop() {

        yield return new WaitForSeconds(flopTimeInterval);

        // Flop reschedules itself only while the fish is not inflated, so inflating ends the
        // chain.
        if (!isInflated) {
            theRigidBody.AddForce(new Vector3(0, 1, 0) * flopUpForce, ForceMode.Impulse);
            yield return new WaitForSeconds(0.1f);

            theRigidBody.AddTorque(new Vector3(0, 0, 1) * flopTorque, ForceMode.Impulse);

            StartCoroutine("Flop");
        }
    }

    protected virtual void AttachToObject(BodyPart bp) {
        if (hasAttached == false && bp.gameObject != null) {
            attachedBodyPart = bp;
            hasAttached = true;
            // Made kinematic with collisions off, the attached fish follows its parent's transform
            // rather than the physics.
            theRigidBody.isKinematic = true;
            theRigidBody.detectCollisions = false;
            transform.position = lastPosition;
            transform.parent = bp.gameObject.transform;
        }
    }

    protected void DetachFromParent() {
        if (hasAttached) {
            hasAttached = false;
            theRigidBody.isKinematic = false;
            theRigidBody.detectCollisions = true;
            transform.parent = null;
        }
    }

    public bool getIsInflated() {
        return isInflated;
    }

    public float getCollisionWallVelocitySqr() {
        return this.collisionWallVelocitySqr;
    }

    //blowfish slowly deflates
    private IEnumerator Balloon() {

        AudioController.instance.PlayWeaponSound(BalloonSound, this.transform.position, 1.0f);
        float startTime = Time.time;
        theRigidBody.useGravity = false;
        capsuleCollider.enabled = false;
        //creates random rotation
        Quaternion randAngle = new Quaternion();
        // A fixed random offset from 0 to 180 degrees, applied to the current rotation in every
        // frame of the drift, so the push direction turns with the fish.
        randAngle.eulerAngles = new Vector3(0, 0, Random.Range(0f, 180f));

        theRigidBody.maxAngularVelocity = 5f;


        while (Time.time - startTime < poppedTimeLength) {//for duration of deflation

            Quaternion q = transform.rotation;
            Quaternion poppedAngle = randAngle * q;
            //the direction of movement proportional to the random rotation
            Vector3 poppedForceVector = poppedAngle * Vector3.up * poppedForce;
            //the point at which we apply this force, so that we do not rotate on center of mass, but at this offset point
            Vector3 offset = (Quaternion.AngleAxis(-90, Vector3.forward) * transform.rotation) * Vector3.up * poppedOffsetDistance;
            //do the force
            theRigidBody.AddForceAtPosition(poppedForceVector * Time.deltaTime, transform.position - offset);

            //keep the velocity within a certain interval
            if (theRigidBody.velocity.magnitude > poppedMaxSpeed) {
                theRigidBody.velocity = theRigidBody.velocity.normalized * poppedMaxSpeed;
            }

            yield return null;

        }

        // Destroy(this) removes only this component and leaves the game object in place.
        Destroy (this);
    }
    //eyes randomly stray around blowfish, within the specified radius, from the initial position
    protected virtual void MoveEye() {

        if (!eye.activeSelf) {
            eye.SetActive(true);
        }

        Vector3 offset = new Vector3(Random.value, Random.value, 0);
        //makes movement equiprobable in all 4 quadrants
        if (Random.value >= 0.5) {
            offset.x *= -1;
        }
        if (Random.value >= 0.5) {
            offset.y *= -1;
        }
        offset = offset.normalized * eyemovement;//we shouldn't move more than this much

        // Steps add up in newEyePosition, a random walk clamped to a square of half-width
        // eyeRadius around the start; with radius 0.2 and step 0.15, two steps right from the
        // start stop at 0.2.
        newEyePosition += offset;
        //clamp us so we don not exceed our radius
        if (newEyePosition.x > eyeInitPosition.x + eyeRadius) {
            newEyePosition.x = eyeInitPosition.x + eyeRadius;
        }
        if (newEyePosition.x < eyeInitPosition.x - eyeRadius) {
            newEyePosition.x = eyeInitPosition.x - eyeRadius;
        }
        if (newEyePosition.y > eyeInitPosition.y + eyeRadius) {
            newEyePosition.y = eyeInitPosition.y + eyeRadius;
        }
        if (newEyePosition.y < eyeInitPosition.y - eyeRadius) {
            newEyePosition.y = eyeInitPosition.y - eyeRadius;
        }
        eye.transform.localPosition = newEyePosition;
    }
}
