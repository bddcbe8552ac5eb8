/*
 * Handles touches on a dinosaur foot. Each accepted touch picks a random reaction and locks out
 * further touches for 5 s. A head attack opens a short hit window on the head collider, and the
 * first tagged body part that hits it ends the window; if it belongs to a boss, the boss takes
 * damage and a rightward shove.
 */
using UnityEngine;
using System.Collections;

public class Stage6DinoFoot : MonoBehaviour {
    public TouchableObject dinoTouchObject;
    public DinoLWFScript dinoLWF;
    public Collider dinoHeadCollider;
    bool canAttack;
    bool canTouchFoot = true;
    float damage = 10;
    int dropCoins = 5;
    // Use this for initialization
    void Start() {
        dinoTouchObject.touchEventDelegate += Touched;

        // Places the head collider at z -0.5, the same depth as the front dinosaur sprite layer.
        var pos = dinoHeadCollider.transform.position;
        pos.z = -0.5f;
        dinoHeadCollider.transform.position = pos;
    }

    void Destroy() {
        dinoTouchObject.touchEventDelegate -= Touched;
    }

    // Update is called once per frame
    void Update() {

    }

    public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) {
        if (iTouchType == TouchType.Began && canTouchFoot) {
            StartCoroutine(DinoTouched());
            canTouchFoot = false;
        }
    }
    IEnumerator DinoTouched() {
        canTouchFoot = false;
        // Splits the outcome 70% leg tap, 15% head attack and 15% head-grass; a value of 0.8 picks
        // the head attack.
        var randomValue = UnityEngine.Random.value;
        if (randomValue < 0.7f) {
            DoSmallStomp();
        }
        else if(randomValue < 0.85f) {
            DoDinosaurHeadAttack();
        }
        else {
            DoDinosaurHeadGrass();
        }
        yield return new WaitForSeconds(5);
        canTouchFoot = true;
    }
    void DoSmallStomp () {
        dinoLWF.PlayAnimation("LegTap");
    }

    public void DoDinosaurHeadGrass() {
        dinoLWF.PlayAnimation("HeadEnter");
    }

    void DoDinosaurHeadAttack () {
        // The sound and the hit window start only if the animation actually played.
        if (dinoLWF.PlayAnimation("HeadAttack")) {
            AudioController.instance.PlaySound(SoundEnum.Swing1);
            StartCoroutine(TurnOnOffCollider());
        }
    }

    /// <summary>
    /// canAttack stays on for the whole second, but the collider is enabled only from 0.5 s to 1 s.
    /// </summary>
    IEnumerator TurnOnOffCollider() {
        canAttack = true;
        yield return new WaitForSeconds(0.5f);
        dinoHeadCollider.enabled = true;
        yield return new WaitForSeconds(0.5f);
        dinoHeadCollider.enabled = false;
        canAttack = false;
    }

    protected virtual void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.tag == GameConstants.TAG_BODY_PART && canAttack) {
            BodyPart bodyPartScript = collider.GetComponent<BodyPart>();
            if (bodyPartScript != null && bodyPartScript.bossScript != null) {
                bodyPartScript.bossScript.AttackBoss(damage, 0.0f, WoundID.Swollen, WeaponID.StageWeapon, bodyPartScript, dropCoins);
                bodyPartScript.bossScript.body.AddForce(new Vector3(1000, 0, 0), ForceMode.Impulse);
            }
            // Any tagged body part ends the window, even one without a boss script.
            dinoHeadCollider.enabled = false;
            canAttack = false;
        }
    }


}
