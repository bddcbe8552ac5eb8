/*
 * Steers a thrown shuriken toward the local boss's body every frame, spins its graphic, and deals
 * damage when it touches a boss body part. After each hit it pauses homing and its own collider
 * for a while and then homes in again, until its hit allowance runs out and it is destroyed a
 * second later. Update, OnTriggerEnter and the two coroutines share homingEnabled and the
 * collider's enabled flag as the on/off switch.
 */
using UnityEngine;
using System.Collections;

public class ShurikenWeaponScript : WeaponScript
{
    public GameObject shurikenGraphic;

    private Rigidbody rigidBodyHandle;
    public bool homingEnabled = true;
    public float homingForce = 100;
    public float homingMaximumSpeed = 40;
    public float doHomingWait = 1;
    public int hitTimes = 3;

    protected override void Awake()
    {
        rigidBodyHandle = gameObject.GetComponent<Rigidbody>();

        base.Awake();
    }

    void Update()
    {
        if (homingEnabled)
        {
            float deltaTime = Time.deltaTime;
            // The force is the direction vector times its squared length, so the pull grows with
            // the cube of distance; at 2 units away the vector's length is 8 times addForce.
            float addForce = homingForce * deltaTime * rigidBodyHandle.mass;
            Vector3 force = Singleton<BossController>.instance.GetLocalBoss().body.transform.position - transform.position;
            rigidBodyHandle.AddForce(force * force.sqrMagnitude * addForce, ForceMode.Force);
            Vector3 vel = rigidBodyHandle.velocity;
            // The clamp keeps speed at or below homingMaximumSpeed after the force has been added.
            if (vel.magnitude > homingMaximumSpeed)
            {
                rigidBodyHandle.velocity = rigidBodyHandle.velocity.normalized * homingMaximumSpeed;
            }
        }

        Vector3 shurikenSpin = shurikenGraphic.transform.rotation.eulerAngles;
        // The graphic turns 700 degrees per second about z, whether or not the shuriken is homing.
        shurikenSpin.z = shurikenSpin.z - Time.deltaTime * 700;
        shurikenGraphic.transform.eulerAngles = shurikenSpin;
    }

    void OnTriggerEnter(Collider collider)
    {
        // Because homingEnabled is checked here, further trigger calls are ignored until
        // doHomingAgain turns homing back on.
        if (homingEnabled && collider.tag == "BodyPart")
        {
          AttackBoss(collider.gameObject.GetComponent<BodyPart>(), transform.position);
            homingEnabled = false;
            this.collider.enabled = false;
            // With the default hitTimes of 3, the first two hits restart homing after doHomingWait
            // seconds and the third schedules destruction.
            hitTimes--;
            if (hitTimes <= 0)
                StartCoroutine(DestorySoonAction());
            else
                StartCoroutine(doHomingAgain());
        }
    }

    IEnumerator doHomingAgain()
    {
        yield return new WaitForSeconds(doHomingWait);
        homingEnabled = true;
        this.collider.enabled = true;
    }

    IEnumerator DestorySoonAction()
    {
        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);
    }


}
