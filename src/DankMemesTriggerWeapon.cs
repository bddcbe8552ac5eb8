/*
 * Base for meme weapons: the first trigger contact with a body part attacks the boss, then
 * disables the weapon's collider.
 */
using UnityEngine;

public class DankMemesTriggerWeapon : WeaponScript {
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "BodyPart") {
            AttackBoss (collider.gameObject.GetComponent<BodyPart> (), transform.position);
		    this.collider.enabled = false;
        }
    }
}
