/*
 * Runs a snake ambush. After 20 to 29 seconds the snake appears, and five seconds later it becomes
 * able to attack. A body-part contact makes it glide to the attack point and play its strike
 * animations, then damage the boss if the boss's body lies within the collider's x span. When the
 * animations complete, the snake's depth is restored and it glides home. canAttack gates all of
 * this.
 */
using UnityEngine;
using System.Collections;

public class PoisonousReptileScript : MonoBehaviour {
    public LWFSprite snakeLWF;
    private BoxCollider snakeCollider;
    public GameObject bloodPS;
    public ParticleSystem dirtPS;
    public bool canAttack = true;
    public int dropCoins = 5;
    public int damage = 7;
    public float shakeIntensity = 1.0f;
    public float shakeDecay = 0.1f;
    public float attackWindUpTime;
    public Transform attackPos;

    Vector3 orgPos;


    void Start() {
        snakeCollider = GetComponent<BoxCollider>();

        // orgPos is where the cooldown glide returns to, and the z restored after a strike.
        orgPos = transform.position;
        Vector3 worldLimits = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 1, 0));
        snakeLWF.animationCompleteDelegate += AnimationEndDelegate;

        var pos = snakeLWF.transform.position;
        StartCoroutine(EnterSnake());
    }

    void Update() {
    }

    IEnumerator EnterSnake() {
        canAttack = false;
        // Integer Random.Range, so the wait is a whole 20 to 29 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(20, 30));
        snakeLWF.gameObject.SetActive(true);
        snakeLWF.PlayAnimation("Anim0", LWFAnimationClipType.PlayOnce);
        snakeLWF.QueueAnimation("Anim1", LWFAnimationClipType.Loop);
        yield return new WaitForSeconds(5);
        canAttack = true;
        yield return null;
    }

    void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.tag == GameConstants.TAG_BODY_PART && canAttack) {
            BodyPart bodyPartScript = collider.GetComponent<BodyPart>();
            if (bodyPartScript != null && bodyPartScript.bossScript != null) {
                // Attack clears canAttack before its first yield, so further contacts cannot start
                // a second attack.
                StartCoroutine(Attack(bodyPartScript));
            }
        }
    }

    void AnimationStartDelegate(string anim) {
    }

    void AnimationEndDelegate(string anim) {
        if (anim == "Anim3") {
            StartCoroutine(Cooldown());
        }
        else if (anim == "Anim2") {
            StartCoroutine(DelayZOrderReset());
        }
    }
    IEnumerator Attack(BodyPart bodyPart) {
        canAttack = false;
        var frac = 0f;
        // frac grows by deltaTime / attackWindUpTime, so the glide lasts about attackWindUpTime
        // seconds; each step slerps from the current position, so the snake closes the gap faster
        // than linearly.
        while (frac < 1) {
            frac += Time.deltaTime / attackWindUpTime;
            transform.position = Vector3.Slerp(transform.position, attackPos.position, frac);
            yield return null;
        }

        // Anim2, Anim3 and Anim0 play once each, then Anim1 loops; the ends of Anim2 and Anim3
        // trigger the depth reset and the return glide.
        snakeLWF.PlayAnimation("Anim2", LWFAnimationClipType.PlayOnce);
        snakeLWF.QueueAnimation("Anim3", LWFAnimationClipType.PlayOnce);
        snakeLWF.QueueAnimation("Anim0", LWFAnimationClipType.PlayOnce);
        snakeLWF.QueueAnimation("Anim1", LWFAnimationClipType.Loop);

        // Waits 14 rendered frames, so the delay in seconds depends on the frame rate.
        for (int  i = 0; i < 14; ++i) {
            yield return null;
        }
        // Brings the snake to z -2 for the strike; DelayZOrderReset restores orgPos.z four frames
        // after Anim2 ends.
        transform.position = new Vector3(transform.position.x, transform.position.y, -2f);
        // Damage lands only if the body's x is within the collider's x extent: with center 3 and
        // extent 1, x from 2 to 4 is hit, and x 2.5 is knocked left (-300) while x 3.5 is knocked
        // right (+300), both with an upward 500.
        if (bodyPart.bossScript.body.transform.position.x <= snakeCollider.bounds.center.x + snakeCollider.bounds.extents.x) {
            if (bodyPart.bossScript.body.transform.position.x >= snakeCollider.bounds.center.x - snakeCollider.bounds.extents.x) {
                if (bodyPart.bossScript.body.transform.position.x <= snakeCollider.bounds.center.x) {
                    bodyPart.bossScript.body.AddForce(new Vector3(-300, 500, 0), ForceMode.Impulse);
                    bodyPart.bossScript.AttackBoss(damage, 0.0f, WoundID.Cut, WeaponID.StageWeapon, bodyPart, dropCoins);
                    bodyPart.bossScript.PlayExpression(BossExpression.Ouch, 3.0f, BossSound.Ouch0);
                }
                else {
                    bodyPart.bossScript.body.AddForce(new Vector3(300, 500, 0), ForceMode.Impulse);
                    bodyPart.bossScript.AttackBoss(damage, 0.0f, WoundID.Cut, WeaponID.StageWeapon, bodyPart, dropCoins);
                    bodyPart.bossScript.PlayExpression(BossExpression.Ouch, 3.0f, BossSound.Ouch0);
                }
            }
        }
    }

    IEnumerator Cooldown() {
        var frac = 0f;
        while (frac < 1) {
            frac += Time.deltaTime / attackWindUpTime;
            // Interpolates from the attack point toward home over about attackWindUpTime;
            // canAttack returns only after arrival.
            transform.position = Vector3.Slerp(attackPos.position, orgPos, frac);
            yield return null;
        }
        canAttack = true;
    }

    IEnumerator DelayZOrderReset() {
        for (int i = 0; i < 4; ++i) {
            yield return null;
        }
        transform.position = new Vector3(transform.position.x, transform.position.y, orgPos.z);
    }
}
