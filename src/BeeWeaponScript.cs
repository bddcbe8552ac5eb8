/*
 * A homing bee that flies toward the boss head, flapping by alternating two sprites and mirroring
 * itself on x to match its heading. Ten seconds after InitWeapon its collider switches from
 * trigger to solid. A trigger contact with an object named head pauses homing for two seconds.
 * When it hits a boss body part it runs the base collision, drops under gravity, and stops homing,
 * flapping and buzzing, then destroys itself three seconds later. OnRecycle puts back the flying,
 * trigger, gravity and homing state so the same bee can be spawned again.
 */
using UnityEngine;
using System.Collections;

public class BeeWeaponScript : HomingWeaponScript {

    public float beeSpriteSwitchTime = .5f;
    public AudioRepeatScript buzzingSound;
    public GameObject beeSprite1;
    public GameObject beeSprite2;

    private float beeSpriteSwitchTimer;
    private bool showBee1 = true;
    private bool isFlying = true;

    protected override void Awake() {
        bodyPartToHomeTo = BodyPartType.Head;
        base.Awake();
    }

    public override void InitWeapon(int weaponLevel) {
        base.InitWeapon(weaponLevel);

        buzzingSound.StartLoop();

        // Starts at 90 degrees on z, the same rotation that DisableHoming resets to.
        transform.rotation = Quaternion.Euler(0, 0, 90);
        StartCoroutine(EnableCollider());
        SwitchBeeSprite();
    }

    protected override void Update() {
        if (isFlying) {
            beeSpriteSwitchTimer += Time.deltaTime;
            if (beeSpriteSwitchTimer > beeSpriteSwitchTime) {
                SwitchBeeSprite();
            }
        }

        if (homingEnabled) {
            base.Update();

            float rot = transform.rotation.eulerAngles.z;
            // Headings with z strictly between 180 and 360 degrees mirror the bee on x, while 0 to
            // 180 keeps normal scale; for example, 270 flips and 90 does not.
            if(rot > 180.0f && rot < 360.0f) {
                transform.localScale = new Vector3(-1,1,1);
            }
            else {
                transform.localScale = new Vector3(1,1,1);
            }
        }
    }

    private void SwitchBeeSprite() {
        // Subtracting the interval instead of zeroing keeps the overshoot: with a 0.5 interval and
        // a timer of 0.52, the next switch counts from 0.02.
        beeSpriteSwitchTimer -= beeSpriteSwitchTime;
        showBee1 = !showBee1;

        beeSprite1.SetActive(showBee1);
        beeSprite2.SetActive(!showBee1);
    }

    protected override void OnCollisionEnter(Collision collision) {
        // Only boss body parts end the flight; for any other collision the base handling is not
        // run at all.
        if (collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
            base.OnCollisionEnter(collision);
            thisRigidbody.useGravity = true;
            DisableHoming();
            isFlying = false;
            randomSeekBeforeHomingEnabled = false;
            buzzingSound.StopLoop();
            StartCoroutine(DelayedDestroy());
        }		
    }

    protected virtual void OnTriggerEnter(Collider other) {
        if(other != null && other.gameObject.name == "head") {
            StartCoroutine(TurnOnOffHoming());
        }
    }

    private IEnumerator TurnOnOffHoming() {
        DisableHoming();
        yield return new WaitForSeconds(2.0f);
        EnableHoming();
    }

    private IEnumerator EnableCollider() {
        yield return new WaitForSeconds(10.0f);
        collider.isTrigger = false;
    }

    private IEnumerator DelayedDestroy() {
        yield return new WaitForSeconds(3.0f);
        DestroyWeapon();
    }

    protected override void DisableHoming() {
        transform.rotation = Quaternion.Euler(0,0,90);
        transform.localScale = new Vector3(1,1,1);
        base.DisableHoming();
    }

    protected override void OnDestroy() {
        buzzingSound.StopLoop();
        base.OnDestroy();
    }

    protected override void OnRecycle() {
        buzzingSound.StopLoop();
        collider.isTrigger = true;
        transform.localScale = new Vector3(1,1,1);
        thisRigidbody.useGravity = false;
        randomSeekBeforeHomingEnabled = true;
        homingEnabled = true;
        isFlying = true;
        base.OnRecycle();
    }
}
