/*
 * A homing projectile that flies about with its sprite flipped toward its travel direction and its
 * wings flapping until it strikes a boss. It then fixes itself to the struck body part and deals
 * repeated damage for attackTime seconds, swelling and tinting toward the blood colour. After that
 * it bursts and destroys itself. InitWeapon resets the look, picks the blood colour and starts eye
 * blinking. Update animates only while unattached. AttackBoss hands off to AttachToObject and the
 * AttackAnimation coroutine. DestroyWeapon detaches and stops every coroutine before the base
 * teardown runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MosquitoWeaponScript : HomingWeaponScript {

    public float attackTime = 5f;
    public float attackInterval = 0.5f;

    public tk2dSprite bodySprite;
    public GameObject leftWing;
    public GameObject rightWing;
    public GameObject eyes;
    public AudioRepeatScript buzzingSound;
    public ParticleSystem bloodSuckingPS;
    public ParticleSystem bloodSuckingPSFlipped;
    public AudioClip bloodSuckingSound;
    public ParticleSystem explosionPS;
    public AudioClip explosionSound;

    public List<BloodColorPair> allBloodColors;

    protected bool isWandering = false;
    protected bool attachedToBoss = false;
    protected Color bloodColor = Color.red;

    /// <summary>
    /// Shared by every mosquito. TryToPlayAttackSound starts a new sucking clip only while this is
    /// null, which includes a destroyed Unity object, so many feeding mosquitoes do not stack the
    /// clip.
    /// </summary>
    protected static AudioSource attackSoundAS;

    /// <summary>
    /// Seconds that must pass after a sprite flip before another flip is allowed.
    /// </summary>
    private float rotationCooldown = 0.3f;
    private float nextRotateTime;

    private float wingFlapDuration = 0.05f;
    private float wingFlapTime;
    private Quaternion wingRotStart = Quaternion.identity;
    /// <summary>
    /// The two wing rotations are swapped at each half-flap, so the wings swing back and forth
    /// between 0 and -60 degrees about z.
    /// </summary>
    private Quaternion wingRotEnd = Quaternion.Euler(0f, 0f, -60f);
    private float wingFlapAngle;

    public override void InitWeapon(int weaponLevel) {
        base.InitWeapon(weaponLevel);

        isWandering = true;

        // AttackAnimation leaves the body swollen and tinted, so every init puts scale and colour
        // back to neutral.
        bodySprite.transform.localScale = Vector3.one;
        bodySprite.color = Color.white;

        transform.rotation = Quaternion.Euler(Vector3.forward * 90f);

        buzzingSound.StartLoop();

        BloodID bloodColorID = Singleton<GameModel>.instance.optionBloodID;
        // The first pair whose ID matches the game option wins. If none matches, bloodColor keeps
        // its previous value (red at first) and the child particle colours are left untouched.
        foreach (BloodColorPair bloodColorPair in allBloodColors) {
            if (bloodColorPair.bloodID == bloodColorID) {
                if (bloodColorID == BloodID.Rainbow) {
                    // Rainbow gives each mosquito its own random opaque colour instead of the
                    // pair's stored colour.
                    bloodColor = new Color(Random.value, Random.value, Random.value, 1.0f);
                } else {
                    bloodColor = bloodColorPair.color;
                }
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
                    ps.startColor = bloodColor;
                }
                break;
            }

        }
        // Runs until StopAllCoroutines in DestroyWeapon ends it.
        StartCoroutine("BlinkEyes");
    }

    protected override void Update() {
        base.Update();

        // Once attached, flipping and flapping stop, so the mosquito stays frozen in place on the
        // body part.
        if (!attachedToBoss) {
            UpdateRotation();
            UpdateWings();
        }
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
        // A second hit while already attached is ignored by AttachToObject. Returning true reports
        // the hit as handled.
        AttachToObject(bodyPart.gameObject);

        buzzingSound.StopLoop();

        ResetDestroyTimer();
        StartCoroutine(AttackAnimation(bodyPart));

        return true;
    }

    protected IEnumerator AttackAnimation(BodyPart bodyPart) {
        float startTime = Time.time;
        float endTime = startTime + attackTime;
        // Starting at startTime makes the first damage tick land on the first frame. With
        // attackTime 5 and interval 0.5, ticks fall at about 0, 0.5 … 4.5 s, which is ten hits. A
        // tick that is late catches up by at most one per frame.
        float nextAttackTime = startTime;

        Vector3 expandedScale = new Vector3(1.15f, 1.75f, 1f);

        // A negative y scale means UpdateRotation flipped the sprite, so the mirrored emitter is
        // used. Scale no longer changes once attached, so the same emitter is stopped below.
        if (transform.localScale.y < 0f) {
            bloodSuckingPSFlipped.Play();
        } else {
            bloodSuckingPS.Play();
        }

        while (Time.time < endTime) {
            if (Time.time >= nextAttackTime) {
                SendBossDamage(bodyPart, 1f, 1f, BossActionStateID.Ouch);
                TryToPlayAttackSound(bloodSuckingSound);
				nextAttackTime += attackInterval;
            }
            // progress runs from 0 toward 1 over the feed. For example, at 2.5 s of 5 the scale is
            // (1.075, 1.375) and the colour is halfway to bloodColor.
            float progress = (Time.time - startTime) / attackTime;
            bodySprite.transform.localScale = Vector3.Lerp(Vector3.one, expandedScale, progress);
            bodySprite.color = Color.Lerp(Color.white, bloodColor, progress);
            yield return null;
        }
        if (transform.localScale.y < 0f) {
            bloodSuckingPSFlipped.Stop();
        } else {
            bloodSuckingPS.Stop();
        }

        DoExplosion();
        GameObject explosionGO = Singleton<StageController>.instance.CreateManagedPS(explosionPS.gameObject, bodySprite.transform.position, Quaternion.identity);
        // If no managed particle object was created, only the sound and the self-destruct follow.
        if (explosionGO != null) {
            ParticleSystem ps = explosionGO.GetComponent<ParticleSystem>();
            ps.Play();
            AutoDestroyObject autoDestroyObj = explosionGO.AddComponent<AutoDestroyObject>();
            autoDestroyObj.destroyTime = 2f;
        }

	    AudioController.instance.PlaySound(explosionSound);

        DestroyWeapon();

        yield break;
    }

    protected static void TryToPlayAttackSound(AudioClip soundClip) {
        if (attackSoundAS == null) {
            attackSoundAS = AudioController.instance.PlaySound(soundClip);
        }
    }

    /// <summary>
    /// Turns the sprite to face horizontal travel by negating its local y scale: moving right gives
    /// a negative y, and zero or leftward velocity gives a positive y. The cooldown after each flip
    /// stops jitter when x velocity hovers near zero.
    /// </summary>
    protected void UpdateRotation() {
        if (Time.time < nextRotateTime) {
            return;
        }

        Vector3 scl = transform.localScale;

        if (thisRigidbody.velocity.x > 0f) {
            if (scl.y > 0f) {
                scl.y *= -1f;
                transform.localScale = scl;
                nextRotateTime = Time.time + rotationCooldown;
            }
        } else {
            if (scl.y < 0f) {
                scl.y *= -1f;
                transform.localScale = scl;
                nextRotateTime = Time.time + rotationCooldown;
            }
        }
    }

    protected void UpdateWings() {
        // Every 0.05 s the endpoints swap and the timer restarts, so one full wing beat takes 0.1
        // s. progress then climbs 0→1 within each half-beat.
        if (Time.time >= wingFlapTime + wingFlapDuration) {
            wingFlapTime = Time.time;
            Quaternion temp = wingRotStart;
            wingRotStart = wingRotEnd;
            wingRotEnd = temp;
        }

        float progress = (Time.time - wingFlapTime) / wingFlapDuration;
        Quaternion rot = Quaternion.Lerp(wingRotStart, wingRotEnd, progress);
        leftWing.transform.localRotation = rot;
        rightWing.transform.localRotation = rot;
    }

    /// <summary>
    /// Eyes start hidden and wait a random 0.2–3 s, so mosquitoes spawned together blink out of
    /// step. After that the eyes open for 0.2 s every 0.2–5 s.
    /// </summary>
    protected IEnumerator BlinkEyes() {
		eyes.SetActive (false);
        yield return new WaitForSeconds(Random.Range(0.2f, 3f));

        while (true) {
            eyes.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            eyes.SetActive(false);
            yield return new WaitForSeconds(Random.Range(0.2f, 5f));
        }
    }

    protected virtual void AttachToObject(GameObject parentGO) {
        // Only the first attach to a non-null object takes effect, which keeps the body-part hit
        // idempotent.
        if (!attachedToBoss && parentGO != null) {
            attachedToBoss = true;
            // Physics is switched off so the mosquito moves only with its new parent.
            collider.enabled = false;
            thisRigidbody.isKinematic = true;
            thisRigidbody.detectCollisions = false;
            transform.parent = parentGO.transform;
            Collider otherCollider = parentGO.GetComponent<Collider>();
            // A mosquito that lands outside the part's collider bounds is snapped to the nearest
            // point on them, so it sits on the surface.
            if (otherCollider != null && !otherCollider.bounds.Contains(transform.position)) {
                transform.position = otherCollider.ClosestPointOnBounds(transform.position);
            }
            // Looks toward the parent's origin with back as up. Keeping only the z and w parts
            // leaves a roll about the view axis, and a further −90° turn about z follows.
            Quaternion lookOriRot = Quaternion.LookRotation(parentGO.transform.position - transform.position, Vector3.back);
            lookOriRot.x = 0f;
            lookOriRot.y = 0f;
            transform.rotation = lookOriRot;
            transform.Rotate(Vector3.forward * -90f);
        }
    }

    protected virtual void DetachFromParent() {
        if (attachedToBoss) {
            attachedToBoss = false;
            collider.enabled = true;
            thisRigidbody.isKinematic = false;
            thisRigidbody.detectCollisions = true;
            transform.parent = null;
        }
    }

    /// <summary>
    /// Detaching and stopping coroutines run only on the first destroy. The base call runs every
    /// time.
    /// </summary>
    public override void DestroyWeapon() {
        if (!isDestroyed) {
            DetachFromParent();
            StopAllCoroutines();
        }
        base.DestroyWeapon();
    }
}
