/*
 * Moves a stampeding dinosaur right every frame and destroys it once it passes the right edge of
 * the screen. When it touches a boss body part, it knocks the boss with a random sideways impulse.
 * If damage is not on cooldown, it also damages the boss and starts a two-second cooldown.
 */
using UnityEngine;
using System.Collections;

public class DinoRunFeatureScript : MonoBehaviour {
    public LWFSprite dinoLWF;
    private BoxCollider dinoCollider;
    public GameObject bloodPS;
    public ParticleSystem dirtPS;    
    public bool canDamage = true;
    public int dropCoins = 5;
    public int damage = 7;
    public float xSpeed;
    public float shakeIntensity = 1.0f;
    public float shakeDecay = 0.1f;
    int direction = 1;

    Vector3 currPosition;
    Renderer[] _renderer;
    bool visible;
    float dissapearX;
    private Vector3 orgPos;

    void Start() {
        // The despawn x is the world x of the viewport's top-right corner, plus the collider's
        // half-width, plus an 8-unit margin, so the dinosaur is fully off-screen before it is
        // destroyed.
        Vector3 disappearPoint = Camera.main.ViewportToWorldPoint(new Vector3(1, 1));
        dissapearX = disappearPoint.x + GetComponent<BoxCollider>().bounds.extents.x + 8f;
    }

    void Update() {
        transform.position += Vector3.right * direction * Time.deltaTime * xSpeed;
        if (transform.position.x > dissapearX) {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.tag == GameConstants.TAG_BODY_PART) {
            BodyPart bp = collider.GetComponent<BodyPart>();
            if (bp != null) {
                if (bp.bossScript != null) {
                    // The impulse applies on every body-part hit, even during cooldown; integer
                    // Random.Range makes x a whole number from -100 to 99.
                    bp.bossScript.body.AddForce(new Vector3(UnityEngine.Random.Range(-100, 100), 30, 0), ForceMode.Impulse);
                    if (canDamage) {
                        bp.bossScript.AttackBoss(damage, 0.0f, WoundID.Cut, WeaponID.StageWeapon, bp, dropCoins);
                        bp.bossScript.PlayExpression(BossExpression.Ouch, 3.0f, BossSound.Ouch0);
                        // Cooldown clears canDamage before its first yield, so a hit in the same
                        // frame cannot damage twice.
                        StartCoroutine(Cooldown());
                    }
                }
            }
        }
    }

    IEnumerator Cooldown() {
        canDamage = false;
        yield return new WaitForSeconds(2);
        canDamage = true;
    }
}
