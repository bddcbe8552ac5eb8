/*
 * Runs a snake that appears periodically, bites the first boss body part entering its trigger, and
 * hides again. A loop waits 15 to 24 s and, if the snake is not out, positions and shows it.
 * canAttack is true only while the snake is out and has not been used. A bite plays Attack, then
 * applies damage, an upward impulse and blood 0.5 s later, and the snake hides when Attack
 * finishes.
 */
using UnityEngine;
using System.Collections;

public class RuinsSnakeScript : MonoBehaviour {
    public LWFSprite SnakeLWF;
    private bool canAttack;
    public BoxCollider snakeCollider;
    public GameObject bloodPS;
    BodyPart attackPart;
    private float screenWidth = 5f;
    public int dropCoins = 5;
    public int damage = 7;

    // Use this for initialization
    void Start() {
        StartCoroutine(RandomlyAttack());
        // screenWidth becomes the world x at 10% across the viewport; SetPosition puts the
        // collider at plus or minus this value.
        Vector3 worldLimits = Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 1, 0));
        screenWidth = worldLimits.x;
        SnakeLWF.animationCompleteDelegate += AnimationEndDelegate;
        var pos = SnakeLWF.transform.position;
        pos.z = -0.5f;
        SnakeLWF.transform.position = pos;
    }

    // Update is called once per frame
    void Update() {
        
    }

    IEnumerator RandomlyAttack() {
        while (true) {
            // Integer range, so each cycle waits a whole 15 to 24 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(15, 25));
            if (!canAttack) {
                SetPosition(true);
                EnterSnake();
            }
        }
    }

    void EnterSnake() {
        SnakeLWF.gameObject.SetActive(true);
        SnakeLWF.PlayAnimation("Enter", LWFAnimationClipType.PlayOnce);
        SnakeLWF.QueueAnimation("Idle", LWFAnimationClipType.Loop);
        AudioController.instance.PlaySound(SoundEnum.soundStage5Snake);
        canAttack = true;
    }

    void OnTriggerEnter(Collider collider) {
        if(collider.gameObject.tag == GameConstants.TAG_BODY_PART && canAttack) {

            BodyPart bodyPartScript = collider.GetComponent<BodyPart>();
            if(bodyPartScript!= null && bodyPartScript.bossScript != null) {
                attackPart = bodyPartScript;
                SnakeLWF.PlayAnimation("Attack", LWFAnimationClipType.PlayOnce);
                Invoke("DoAttack", .5f);
            }
            // Cleared for any tagged contact, even without a boss script, so each appearance
            // allows one bite.
            canAttack = false;
        }
    }

    void DoAttack() {
        // attackPart is stored for the delayed call and checked again because it may have been
        // destroyed within the 0.5 s.
        if(attackPart != null) {
            AudioController.instance.PlaySound(SoundEnum.Slash1);
            attackPart.bossScript.AttackBoss(damage, 0f, WoundID.Cut, WeaponID.StageWeapon, attackPart, dropCoins);
            attackPart.bossScript.body.AddForce(new Vector3(0, 1000, 0), ForceMode.Impulse);
            Singleton<StageController>.instance.CreateManagedPS(bloodPS, attackPart.transform.position, Quaternion.identity);
        }
    }

    void AnimationEndDelegate(string anim) {
        if(anim == "Attack") {
            HideSnake();
        }
    }

    void SetPosition(bool isFlipped) {
        float flipFactor = 1;
        if (isFlipped) {
            flipFactor = -1;
        }

        // A local z of 0.1 minus the object's z offsets its depth; an object z of -2 gives center
        // z 2.1.
        snakeCollider.center = new Vector3(flipFactor * screenWidth, snakeCollider.center.y, 0.1f -this.gameObject.transform.position.z);
        var flippedScale = SnakeLWF.transform.localScale;
        flippedScale.x = flipFactor * Mathf.Abs(flippedScale.x);
        SnakeLWF.transform.localScale = flippedScale;
    }

    void HideSnake() {
        SnakeLWF.gameObject.SetActive(false);
        canAttack = false;
    }
}
