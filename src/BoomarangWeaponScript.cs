/*
 * A thrown projectile that, until it attaches, is pulled toward the local boss's body on each
 * physics step, has its speed capped at topMag, and spins about z. InitWeapon above level zero
 * picks one random name from boomNames and uses it for both the base sprite and its gradient
 * overlay. Trigger hits on body-part colliders go to AttackBoss with the projectile's current
 * position.
 */
using System;
using UnityEngine;

public class BoomarangWeaponScript : ProjectileWeaponScript
{
    private BossScript currentBoss;

    public GameObject image;

    public GameObject imageCust;

    public string[] boomNames;

    public float currentSpinSpeed = 5f;

    public float addForce = 10f;

    public float topMag = 100f;

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);
        if (weaponLevel > 0)
        {
            // One index serves both sprites so the overlay matches the base. The int overload of
            // Random.Range excludes its upper bound, so boomNames must hold at least one entry.
            int i = UnityEngine.Random.Range(0, this.boomNames.Length);
            Utils.ChangeSprite(this.image, this.boomNames[i]);
            Utils.ChangeSprite(this.imageCust, this.boomNames[i] + "_gradient");
        }
    }

    protected override void FixedUpdate()
    {
        if (!this.hasAttached)
        {
            // The boss is looked up lazily and retried every step while none is found; until then
            // the projectile only spins.
            if (this.currentBoss == null)
            {
                this.currentBoss = Singleton<BossController>.instance.GetLocalBoss();
            }
            if (this.currentBoss != null)
            {
                Vector3 vector = base.rigidbody.velocity;
                Vector3 a = this.currentBoss.body.transform.position - base.transform.position;
                // Force is offset times addForce times squared distance, so it grows with the cube
                // of the distance: a boss 2 units away with addForce 10 gives 2 * 10 * 4 = 80.
                base.rigidbody.AddForce(a * this.addForce * Mathf.Abs(a.sqrMagnitude));
                vector = base.rigidbody.velocity;
                // With topMag 100, a speed of 150 is rescaled to 100 along the same direction.
                if (vector.magnitude > this.topMag)
                {
                    base.rigidbody.velocity = base.rigidbody.velocity.normalized * this.topMag;
                }
            }
            Vector3 eulerAngles = base.transform.localRotation.eulerAngles;
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so currentSpinSpeed 5 turns
            // the sprite 5 degrees per second clockwise.
            eulerAngles.z -= this.currentSpinSpeed * Time.deltaTime;
            base.transform.localRotation = Quaternion.Euler(eulerAngles);
            // Position and rotation are recorded only while the projectile is free; they stop
            // updating once hasAttached is set.
            this.lastPosition = base.transform.position;
            this.lastRotation = base.transform.rotation;
        }
    }

    protected void OnTriggerEnter(Collider iCollider)
    {
        if (iCollider.gameObject.tag == GameConstants.TAG_BODY_PART)
        {
            BodyPart component = iCollider.GetComponent<BodyPart>();
            Vector3 position = base.transform.position;
            this.AttackBoss(component, position);
        }
    }
}
