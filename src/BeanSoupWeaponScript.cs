/*
 * Attacks the boss from the bean soup manager's position. Start finds a manager, registers with it
 * and schedules CheckAttackBoss every collisionBossCooldown seconds. While attacking is on, each
 * check raycasts along the manager's up axis and attacks the first thing hit if it is a body part.
 */
using UnityEngine;

public class BeanSoupWeaponScript : WeaponScript {
    private BeanSoupWeaponManagerScript manager;
    private bool isAttacking;

	private void Start () {
        manager = (BeanSoupWeaponManagerScript)FindObjectOfType(typeof(BeanSoupWeaponManagerScript));
        InvokeRepeating("CheckAttackBoss", collisionBossCooldown, collisionBossCooldown);

        manager.SetWeapon(this);
	}

    protected override void Update() {
        // Pinned to the manager's position each frame before base.Update runs.
        transform.position = manager.transform.position;
        base.Update();
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position) {
        if (bodyPart.bossScript.bossActionMachine != null) {
            bodyPart.bossScript.bossActionMachine.PlayState(BossActionStateID.Chew, null);
        }

        // The hit is counted before the base attack, whatever that returns.
        manager.AddHitCount();
        bool result = base.AttackBoss(bodyPart, position);
        return result;
    }

    private void CheckAttackBoss() {
        if (isAttacking) {
            RaycastHit hit;
            Ray ray = new Ray(manager.transform.position, manager.transform.up);
            // Send raycast along the facing direction
            if (Physics.Raycast(ray, out hit)) {
                if (hit.collider.tag == GameConstants.TAG_BODY_PART) {
                    BodyPart bodyPart = hit.collider.GetComponent<BodyPart>();
                    AttackBoss(bodyPart, hit.point);
                    // A random impulse of up to 1000 in the XY plane.
                    bodyPart.AddForce(Random.insideUnitCircle * 1000f, ForceMode.Impulse);
                }
            }
        }
    }

    public void SetAttacking(bool isAttacking) {
        this.isAttacking = isAttacking;
    }
}
