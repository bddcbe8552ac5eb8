/*
 * A wall-mounted gun that, after Init places it on one side, turns toward the local boss's head
 * and fires pooled bullets while firing is on. StartFiring and StopFiring toggle both the aiming
 * in Update and the FirePeriodically loop. Bullets are reused through a recycle queue fed by
 * RecycleObjectsHandler, and each bullet created is tracked so OnDestroy can remove it. Shots are
 * skipped while bigJoe's finisher runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WallWeaponScript : MonoBehaviour
{
    public Transform muzzle;
    public Transform midPoint;

    private bool isLeftSide;
    private bool firingAtBoss;

    private BossScript currentBoss;

    public GameObject weaponPrefab;

    public GameObject shotPSPrefab;

	private float weaponZ = 2.98f;

    public float rotationThreshold = 1.0f;
    public float fireSpeed = 1.0f;

	/// <summary>
	/// Bullets returned for reuse; filled by RecycleObjectsHandler and drained by FireBullet.
	/// </summary>
	private Queue<RecycleObject> recycleQueue = new Queue<RecycleObject>();
	/// <summary>
	/// Each distinct bullet used so far, so OnDestroy can remove them even while still in flight.
	/// </summary>
	private List<WeaponScript> allBullets = new List<WeaponScript>();
	
	public BigJoeController bigJoe;

    void Start()
    {

    }
	
	void OnDestroy()
	{
		foreach(WeaponScript script in allBullets){
			if(script != null){
				Destroy(script.gameObject);
			}
		}
	}

    // Update is called once per frame
    void Update()
    {
        // Zero is the rest angle the gun eases back to when not firing.
        float angle = 0;
        if (firingAtBoss) // firing at the boss.
        {
            if (currentBoss == null)
            {
                currentBoss = Singleton<BossController>.instance.GetLocalBoss();
            }

            // make weapon face the boss.
            Vector3 diff2D = currentBoss.head.transform.position - transform.position;
            if (diff2D.sqrMagnitude > rotationThreshold)
            {
                // Degrees from the gun to the head, minus 180 for the right-side gun. Example: gun
                // at (8.5, -1.5), head at (0, 2): atan2(3.5, -8.5) is about 157.6, minus 180 gives
                // about -22.4.
                angle = Mathf.Atan2(diff2D.y, diff2D.x) * 180 / Mathf.PI - ((!isLeftSide) ? 180 : 0);

                // When the head is above y=0, the right gun's angle is floored at -35 and the left
                // gun's is capped at 35.
                if(!isLeftSide){
                	//Prevent it from pointing upwards
					Vector3 pos = currentBoss.head.transform.position;
					if(pos.y > 0f && angle < -35){
						angle = -35;
					}
                }
                if(isLeftSide){
                	if(currentBoss.head.transform.position.y > 0f && angle > 35f){
	                	angle = 35f;						
					}
                }
                
                // Covers 10 times deltaTime of the remaining turn each frame, so the gun turns
                // smoothly rather than snapping.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), 10.0f * Time.deltaTime);
            }
        }
        else
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), 10.0f * Time.deltaTime);
        }
    }

    /// <summary>
    /// The right side goes to x=11 with normal scale; the left side goes to x=-11 with X mirrored
    /// by a -1 scale. Both sit at y=-1.5, z=2.98.
    /// </summary>
    public void Init(bool leftSide)
    {
		
        isLeftSide = leftSide;

        float xPos = 11;
		float xScale = 1;

        if (leftSide){
            xPos = -11;
			xScale = -1;
		}
		
        this.transform.position = new Vector3(xPos, -1.5f, weaponZ);
		this.transform.localScale = new Vector3 (xScale, 1, 1);
    }

    public void StartFiring()
    {
        firingAtBoss = true;
        StartCoroutine("FirePeriodically");
    }

    public void StopFiring()
    {
        // force stop everything just in case.
        firingAtBoss = false;
        StopCoroutine("FirePeriodically");
    }

    /// <summary>
    /// Direction is muzzle minus midPoint in the XY plane, normalized.
    /// </summary>
    private void FireBullet()
    {
    	if(bigJoe.isRunningFinisher){
    		return;
    	}
    
        Vector3 localAltitude;
        localAltitude = muzzle.position - midPoint.position;
        localAltitude.z = 0;
        localAltitude = localAltitude.normalized;

        GameObject bulletObj = null;
		WeaponScript bulletScript = null;

        // determine THIS weapon's rotation since we can't reliably use transform just yet.
        Quaternion iLocalRotation = Quaternion.EulerAngles(0, 0, this.transform.localEulerAngles.z + ((!isLeftSide) ? -90 : 90));
		
		// Reuses a queued bullet if there is one; otherwise instantiates a new one and registers
		// it for recycling.
		if(recycleQueue.Count > 0)
        {
			RecycleObject recycleObj = recycleQueue.Dequeue();
			if(recycleObj != null){
        		bulletObj = recycleObj.Get(muzzle.position, this.transform.rotation);
			}
        }
		
		if(bulletObj == null){
     		bulletObj = Instantiate(weaponPrefab, muzzle.position, this.transform.rotation) as GameObject;
			
			if(bulletObj != null)
			{ 
				RecycleObject recycleObj = bulletObj.GetComponent<RecycleObject>();
				if(recycleObj != null){
					recycleObj.Init(RecycleObjectsHandler);
				}
			}
        }
		
		
        if (bulletObj != null)
        {
			bulletScript = bulletObj.GetComponent<WeaponScript>();
            if(bulletScript != null)
            {
                bulletScript.InitWeapon (0);
                if(!allBullets.Contains(bulletScript)){
                	allBullets.Add (bulletScript);
                }
            }

        	Rigidbody rb = bulletObj.GetComponent<Rigidbody>();
            if (rb != null)
            {
				// Adds up to 1 degree of spread either way to both velocity and bullet rotation;
				// VelocityChange sets 30 units per second at once, regardless of mass.
				float randomRotationZ = UnityEngine.Random.Range(-1f,1f);
				Vector3 localAltitudeWithRandomness = Quaternion.Euler(0f, 0f, randomRotationZ) * localAltitude;
				rb.transform.Rotate(0f, 0f, randomRotationZ);
                rb.AddForce(30 * localAltitudeWithRandomness, ForceMode.VelocityChange);
            }

			// Turns the bullet another 90 degrees, in opposite directions for each side.
			bulletObj.transform.localEulerAngles += Vector3.forward * ((!isLeftSide) ? 90 : -90);

            if (shotPSPrefab != null)
            {
                Vector3 pos = muzzle.position;
                pos.z = -1;

                Quaternion q = Quaternion.LookRotation(localAltitude, Vector3.back);
                iLocalRotation.x = 0;
                iLocalRotation.y = 0;
                GameObject muzzleEffect = Singleton<StageController>.instance.CreateManagedPS(shotPSPrefab, pos, q);
            }
        }
    }
	
	public void RecycleObjectsHandler(RecycleObject recycleObj){
		if(recycleQueue != null){
			recycleQueue.Enqueue(recycleObj);
		}
		else{
			Destroy(recycleObj.gameObject);
		}
	}

    /// <summary>
    /// The interval is 1/fireSpeed seconds and the first shot fires right away, so at fireSpeed 1 a
    /// 3-second firing window gives about three or four shots.
    /// </summary>
    IEnumerator FirePeriodically()
    {
        while (true)
        {
            FireBullet();
            yield return new WaitForSeconds(1 / fireSpeed);
        }
    }
}
