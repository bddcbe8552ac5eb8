/*
 * Runs an attack drone's life. InitWeapon moves it to a random point above the play area, and
 * Update flies it back to where it was spawned; on arrival it fires lasers on a repeating timer
 * and bobs up and down. FixedUpdate keeps turning it toward a boss. FlyAway, scheduled from
 * InitWeapon, reverses the path near the end of the drone's life and stops the firing.
 */
using UnityEngine;
using System.Collections;

public class AttackDroneWeaponScript : WeaponScript
{
    public float[] randomPositionRangeX = new float[] { -7.5f, 7.5f };
    public float[] randomPositionRangeY = new float[] { 6.5f, 7.5f };
    protected bool isMoving = true;
    public float moveSpeed = 1;
    protected float startMoveTime;
    protected Vector3 moveStart = Vector3.zero;
    protected Vector3 moveTowards = Vector3.zero;
    public float hoveringMovementFrequency = 0.5f;
    public float hoveringVelocity = 0.15f;
    Vector3 hoveringVelocityUp;
    Vector3 hoveringVelocityDown;
    bool hoveringUp = true;
    public float initialCooldown = 1;
    /// <summary>
    /// These per-level arrays have two entries each and are indexed by weaponLevel.
    /// </summary>
    public float[] shootCooldown = new float[] {1.5f, 1f };
    public float[] laserSpeed = new float[] {8, 13 };
    public float[] rotateSpeed = new float[] {4, 8 };

    public GameObject laser;
    public Transform laserEmitter;
    BossScript boss;

    void Start()
    {
        if (boss == null)
        {
            boss = Singleton<BossController>.instance.GetLocalBoss();
        }
    }

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);

        Vector3 targetPosition = transform.position;
        moveStart.x = Random.Range(randomPositionRangeX[0], randomPositionRangeX[1]);
        moveStart.y = Random.Range(randomPositionRangeY[0], randomPositionRangeY[1]);
        moveStart.z = weaponInFrontOfBoss ? -0.5f : 0.1f;
        // A tiny random offset gives each drone a slightly different depth.
        moveStart.z += Random.Range(0.00001f, 0.001f);
        transform.position = moveStart;

        moveTowards = targetPosition;
        moveTowards.z = moveStart.z;
        isMoving = true;
        startMoveTime = Time.time;
        CancelInvoke("ShootLaser");
        // Each trip takes 1/moveSpeed seconds, so leaving that long before autoDestroyTime ends
        // the return trip on time. For example, autoDestroyTime 10 and moveSpeed 1 make the drone
        // leave at 9 seconds.
        Invoke("FlyAway", this.autoDestroyTime - 1/moveSpeed);
        StartCoroutine(BlinkImage());

        hoveringVelocityUp = Vector3.up * hoveringVelocity;
        hoveringVelocityDown = Vector3.down * hoveringVelocity;
        InvokeRepeating("ChangeHoveringDirection", 0, hoveringMovementFrequency);
    }

    protected override void Update()
    {
        base.Update();

        if (isMoving)
        {
            float journeyLength = 1.0f;
            // With a journey length of 1, the fraction equals elapsed time times moveSpeed. At
            // speed 2 the flight ends after 0.5 seconds.
            float distCovered = (Time.time - startMoveTime) * moveSpeed;
            float fracJourney = distCovered / journeyLength;
            if (fracJourney >= 1)
            {
                transform.position = moveTowards;
                // Shooting starts initialCooldown seconds after arrival and then repeats every
                // shootCooldown[weaponLevel] seconds.
                InvokeRepeating("ShootLaser", initialCooldown, shootCooldown[weaponLevel]);
                isMoving = false;
            }
            else
            {
                transform.position = Vector3.Slerp(moveStart, moveTowards, fracJourney);
            }
        }
    }

    protected void FixedUpdate()
    {
        // If Start found no local boss, the drone uses the boss nearest to it.
        if (boss == null)
        {
            boss = Singleton<BossController>.instance.GetClosestBoss(transform.position);
        }
        Quaternion targetRotation = 
            Quaternion.LookRotation(boss.body.transform.position - gameObject.transform.position, new Vector3(0, 0, -1));
        // Keeping only the z and w parts of the target rotation limits the turn to the z axis, and
        // rotateSpeed sets how fast the drone eases toward it.
        targetRotation.x = 0.0f;
        targetRotation.y = 0.0f;
        gameObject.transform.rotation = 
            Quaternion.Slerp(gameObject.transform.rotation, targetRotation, Time.deltaTime * rotateSpeed[weaponLevel]);
    }

    void ShootLaser()
    {
        GameObject go = Object.Instantiate (laser, laserEmitter.position, transform.rotation) as GameObject;
        WeaponScript weaponScript = go.GetComponent<WeaponScript> ();
        weaponScript.InitWeapon (weaponLevel);
        // The laser travels along the drone's local up axis at the level's speed.
        go.GetComponent<Rigidbody> ().velocity = transform.up.normalized * laserSpeed[weaponLevel];
    }

    void ChangeHoveringDirection()
    {
        // The drone bobs only while it is stationary; each call flips its velocity between up and
        // down.
        if (!isMoving)
        {
            hoveringUp = !hoveringUp;
            if (hoveringUp)
            {
                gameObject.GetComponent<Rigidbody>().velocity = hoveringVelocityUp;
            }
            else
            {
                gameObject.GetComponent<Rigidbody>().velocity = hoveringVelocityDown;
            }
        }
    }

    void FlyAway()
    {
        // Swapping the endpoints sends the drone back along the same curve to its random start
        // point.
        Vector3 temp = moveStart;
        moveStart = moveTowards;
        moveTowards = temp;
        isMoving = true;
        startMoveTime = Time.time;
        CancelInvoke("ShootLaser");
    }

    IEnumerator BlinkImage()
    {
        tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
        // Alternates between two sprites every 0.3 seconds for as long as the coroutine runs.
        while (true)
        {
            sprite.SetSprite("AttackDrone");
            yield return new WaitForSeconds(0.3f);
            sprite.SetSprite("AttackDrone2");
            yield return new WaitForSeconds(0.3f);
        }
    }
}
