/*
 * A penguin projectile that cycles through three states. In FLYING it sweeps sideways with a sine
 * bob, in DIVING it moves straight at the target boss head, and in RECOVERING it returns
 * vertically to flyHeight before flying again. Timed Invokes drive the changes: DiveBoss fires
 * after each diveBossInterval, and FlyOff fires at autoDestroyTime minus 7 seconds. Wing and beak
 * rotations are rebuilt every frame from their starting rotations.
 */
using UnityEngine;

public class FlyingPenguinWeaponScript : WeaponScript {

    // States for penguin
    enum ATTACK_STATE {
        DIVING,
        FLYING,
        RECOVERING
    }

    public float MoveSpeed = 5f;
    public float frequency = 20f;  // Speed    
    public float magnitude = 0.5f;   // Amplitude

    public float diveSpeed = 5f;
    public float flyHeight = 3f;

    public float diveBossInterval = 3f;

    public float animationPeriod = 10f;
    public float wingRotateAngle = 15f;
    public float beakRotateAngle = 20f;

    [Header("Animation Variables")]
    public GameObject wing;
    public GameObject beak;
    public tk2dSprite eyes;

    private Quaternion wingInitRotation;
    private Quaternion beakInitRotation;

    private ATTACK_STATE currAtkState;
    private BossScript targetBoss;

    private Vector3 axis;
    private bool isMovingLeft;

    protected override void Awake()
    {
        // The bob axis is captured once, so it does not change when the x scale later flips.
        axis = transform.up;

        // Set timer for diving
        Invoke("DiveBoss", diveBossInterval);

        currAtkState = ATTACK_STATE.FLYING;

        targetBoss = BossController.instance.GetClosestBoss(transform.position);

        // Example: with autoDestroyTime 12, FlyOff runs after 5 seconds.
        Invoke("FlyOff", autoDestroyTime - 7.0f);

        wingInitRotation = wing.transform.rotation;
        beakInitRotation = beak.transform.rotation;
    }

    protected override void Update()
    {
        base.Update();

        if (targetBoss == null)
        {
            // The target is searched for again each frame until one is found.
            targetBoss = BossController.instance.GetClosestBoss(transform.position);
        }

        // Diving state
        if (currAtkState == ATTACK_STATE.DIVING && targetBoss != null)
        {
            // The dive waits until the search has found a boss.
            transform.position = Vector3.MoveTowards(transform.position, targetBoss.head.transform.position, Time.deltaTime * diveSpeed);

            // Set x-scale to match movement
            if (transform.position.x > targetBoss.head.transform.position.x)
            {
                // The penguin is right of the head, so it is moving left and uses the unflipped
                // scale, matching the isMovingLeft case after a hit.
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                // Flip x and keep y and z at 1.
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        // Dive and Return to height state
        else if (currAtkState == ATTACK_STATE.RECOVERING)
        {
            // Target position
			Vector3 targetPosition = new Vector3(transform.position.x, flyHeight, transform.position.z);
            // Only y changes here, so the penguin climbs or sinks straight back to flyHeight.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * diveSpeed);

            // After FlyOff this also returns the penguin to FLYING, now with its collider off and
            // no dive scheduled.
            if (Vector3.Distance(targetPosition, transform.position) < 0.05)
            {
                currAtkState = ATTACK_STATE.FLYING;
            }
        }
        // Flying right or left
        else if (currAtkState == ATTACK_STATE.FLYING)
        {
            // Calculate where weapon will be after this frame
            transform.position += ((isMovingLeft) ? Vector3.left : Vector3.right) * Time.deltaTime * MoveSpeed;
            // The bob is added as an offset each frame and is not scaled by deltaTime. With
            // magnitude 0.5, a single frame can shift the penguin up to 0.5 units along axis.
            transform.position = transform.position + axis * Mathf.Sin(Time.time * frequency) * magnitude;
        }

        // PingPong sweeps the wing from -30 to 30 degrees and the beak from -15 to 15 degrees
        // around z, both at the same rate.
        wing.transform.rotation = wingInitRotation * Quaternion.AngleAxis(Mathf.PingPong(Time.time * 64f, 60f) - 30f, Vector3.forward);
        beak.transform.rotation = beakInitRotation * Quaternion.AngleAxis(Mathf.PingPong(Time.time * 64f, 30f) - 15f, Vector3.forward);
    }

    protected override bool CollideWall(Collider wall, Vector3 position)
    {
        // Change direction if it colides with a wall
        if (wall.gameObject.Equals(StageController.instance.currentStage.leftWallGO) || wall.gameObject.Equals(StageController.instance.currentStage.rightWallGO))
        {
            // Reverses direction and mirrors the sprite, and the base wall handling still runs
            // afterward.
            transform.localScale = new Vector3(transform.localScale.x * -1, 1, 1);
            isMovingLeft = !isMovingLeft;
        }

        return base.CollideWall(wall, position);
    }

    protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
    {
        //don't attack while recovering
        if (currAtkState == ATTACK_STATE.DIVING)
        {
            // Only a hit during a dive ends it. Hits in other states go straight to the base
            // attack.
            currAtkState = ATTACK_STATE.RECOVERING;
            eyes.SetSprite("FlyingPenguin_normalEyes");

            // Rotate to face left/right
            transform.localScale = (isMovingLeft) ? new Vector3(1, 1, 1) : new Vector3(-1, 1, 1);
            
            
            // Each dive that lands schedules the next one.
            Invoke("DiveBoss", diveBossInterval);
        }

        return base.AttackBoss(bodyPart, position);
    }

    // Set penguin to dive for boss
    private void DiveBoss()
    {
        currAtkState = ATTACK_STATE.DIVING;
        eyes.SetSprite("FlyingPenguin_angryEyes");
    }

    // Set penguin to fly into distance
    private void FlyOff()
    {
        // Stops any scheduled dive, so the penguin only climbs and then drifts with its collider
        // disabled.
        CancelInvoke("DiveBoss");

        currAtkState = ATTACK_STATE.RECOVERING;

        // Set collider to false
        GetComponent<Collider>().enabled = false;
    }


}
