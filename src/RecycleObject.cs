/*
 * Lets an object be pooled. Init registers one owner callback, and Recycle schedules RecycleNow
 * after a delay. RecycleNow either parks the object inactive and off screen or, if it was never
 * initialized, destroys it, and then notifies the callback. Get reactivates a parked object at a
 * new pose.
 */
using UnityEngine;
using System;

public class RecycleObject : MonoBehaviour
{
    protected bool initialized;
    public System.Action<RecycleObject> callback;
    public bool inUse { get; private set; }

    protected virtual void Awake()
    {
        // A new object counts as in use, so Get refuses it until it has been recycled once.
        inUse = true;
    }

    public virtual void Init(System.Action<RecycleObject> callback)
    {
        // Only the first non-null callback is registered; an object that never got one is
        // destroyed instead of pooled when recycled.
        if (initialized || callback == null)
            return;

        this.callback += callback;
        initialized = true;
    }

    public virtual void Recycle(float delay = 0)
    {
        // Cancelling first means that, after repeated calls, only the latest delay counts.
        CancelInvoke("RecycleNow");
        Invoke("RecycleNow", delay);
    }

    protected virtual void RecycleNow()
    {
        // This guard makes recycling happen once per use, so the callback fires once even if
        // RecycleNow runs twice.
        if (!inUse)
            return;

        inUse = false;
        CancelInvoke("RecycleNow");

        if (initialized)
        {
            // Velocities on every child rigidbody are cleared so a reused object carries no old
            // motion.
            var physicsObject = this.GetComponentsInChildren<Rigidbody>();
            foreach (var physObj in physicsObject)
            {
                physObj.velocity = Vector3.zero;
                physObj.angularVelocity = Vector3.zero;
            }

            gameObject.SetActive(false);
            transform.position = GameConstants.POS_OFF_SCREEN;
            transform.rotation = Quaternion.identity;
        }
        else
        {
            Destroy(gameObject);
        }

        if (callback != null)
            callback(this);
    }

    public virtual GameObject Get(Vector3 newPosition, Quaternion newRotation)
    {
        if (inUse)
        {
            return null;
        }

        // A projectile script on the same object is reset before reuse.
        ProjectileWeaponScript projectileWeapon = gameObject.GetComponent<ProjectileWeaponScript>();
        if (projectileWeapon != null)
        {
            projectileWeapon.Reset();
        }

        gameObject.SetActive(true);
        transform.position = newPosition;
        transform.rotation = newRotation;
        inUse = true;

        return gameObject;
    }
}
