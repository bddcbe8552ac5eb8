/*
 * A grenade that sticks to the first boss body part it hits hard enough. FixedUpdate records its
 * pose while it is free, and AttachToObject snaps back to that pose before parenting, so it sticks
 * where it was just before contact. Wall and other impacts only play sounds.
 */
using UnityEngine;

public class StickyBombWeaponScript : GrenadeWeaponScript
{
    public bool hasAttached = false;
    protected Vector3 lastPosition = Vector3.zero;
    protected Quaternion lastRotation = Quaternion.identity;

    protected override void OnCollisionEnter(Collision collision)
    {
        // Once stuck, further collisions are ignored.
        if (hasAttached)
        {
            return;
        }

        if (collision.gameObject.tag == GameConstants.TAG_BODY_PART)
        {
            // Compares squared speeds, so the threshold field must also be squared.
            if (collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr)
            {
                AudioController.instance.PlayWeaponSound(collideBossSounds, this.transform.position);
                Debug.Log("lalalalala");
                AttachToObject(collision.gameObject);
            }
        }
        else if (collision.gameObject.tag == GameConstants.TAG_WALL)
        {
            if (collision.relativeVelocity.sqrMagnitude >= collisionWallVelocitySqr)
            {
                AudioController.instance.PlayWeaponSound(collideWallSounds, this.transform.position);
            }
        }
        else if (collision.relativeVelocity.sqrMagnitude >= collisionOtherVelocitySqr)
        {
            AudioController.instance.PlayWeaponSound(collideWallSounds, this.transform.position);
        }
    }

    /// <summary>
    /// Keeps the pose from the last physics step before attaching, since contact may already have
    /// moved or rotated the bomb.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (!hasAttached)
        {
            lastPosition = this.transform.position;
            lastRotation = this.transform.rotation;
        }
    }

    protected virtual void AttachToObject(GameObject parentGO)
    {
        if (!hasAttached && parentGO != null)
        {
            hasAttached = true;

            // Making the body kinematic and turning off collision detection stops physics moving
            // the bomb; parenting then makes it follow the body part.
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Rigidbody>().detectCollisions = false;
            this.transform.position = lastPosition;
            this.transform.rotation = lastRotation;
            this.transform.parent = parentGO.transform;
        }
    }
}
