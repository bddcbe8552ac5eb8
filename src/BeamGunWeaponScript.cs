/*
 * Handles the beam's hit window. Each FireBeamGun opens it for 0.1 s with the collider on, and the
 * first boss body part the trigger touches in that window is attacked once, after which the window
 * closes early.
 */
using UnityEngine;
using System.Collections;

public class BeamGunWeaponScript : WeaponScript {

    private bool canAttack;
    private BeamGunWeaponManager beamGunManager;

    private IEnumerator TurnOnOffCollider() {
        // turn on collider
        canAttack = true;
        collider.enabled = true;
        yield return new WaitForSeconds(0.1f);

        // disable collider
        collider.enabled = false;
        canAttack = false;
    }


    public void SetManager(BeamGunWeaponManager newManager) {
        beamGunManager = newManager;
    }

    public void FireBeamGun() {
        StartCoroutine(TurnOnOffCollider());
    }

    protected virtual void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.tag == GameConstants.TAG_BODY_PART && canAttack) {
            BodyPart hitBodyPart = collider.GetComponent<BodyPart>();
            Vector3 position = collider.transform.position;

            // if body piece is main body, use the manager's position to create the force angle
            if (hitBodyPart.bodyPartType == BodyPartType.Body && beamGunManager) {
                // For the main body, the hit position is moved one unit from the body's center
                // toward the gun, so the hit comes from the gun's side.
                position = hitBodyPart.transform.position + (beamGunManager.transform.position - hitBodyPart.transform.position).normalized;
            }

            AttackBoss(hitBodyPart, position);

            this.collider.enabled = false;
            canAttack = false;
        }
    }

}
