/*
 * Controls one air-strike bomb. The manager starts SetWeaponY, which turns the bomb toward the
 * plane's direction, slides it to a target height, then makes its collider solid and lets
 * FixedUpdate push it sideways every physics step. Fast hits on boss body parts are reported to
 * the manager, and OnRecycle clears the motion so the object can be used again.
 */
using UnityEngine;
using System.Collections;

public class AirStrikeWeaponScript : WeaponScript 
{
	bool isMoving;
	Rigidbody rocketRigidbody;
	public ParticleSystem smokePS;

    // Americas day easter egg
    public Color whiteColor;
    public Color blueColor;
    public Color redColor;
    GameObject internalSmoke;

    AirStrikeWeaponManager airStrikeManager;

    Vector3 moveForceVector = Vector3.one;
	public float moveForce = 100;
	public float moveTime = 0.5f;

	protected override void Awake()
	{
		base.Awake();
		rocketRigidbody = gameObject.GetComponent<Rigidbody> ();
	}

	public IEnumerator SetWeaponY(float yValue, bool movingRight, bool americaSmoke)
	{
		// The force points along +x and is flipped for leftward flights, which matches the 180°
		// turn about y.
		moveForceVector = new Vector3 (moveForce, 0.0f, 0.0f);
		Quaternion rocketRotation = Quaternion.identity;
		if (!movingRight) {
			rocketRotation = Quaternion.Euler (0.0f, 180.0f, 0.0f);
			moveForceVector.x *= -1;
		}

        if (americaSmoke) {
            // When the objective flag is set, the smoke gets one of three colours with roughly
            // equal odds.
            float randVal = Random.value;
            if (randVal < 0.33f) {
                smokePS.startColor = whiteColor;
            } else if (randVal < 0.66f) {
                smokePS.startColor = blueColor;
            } else {
                smokePS.startColor = redColor;
            }   
        }
        gameObject.transform.localRotation = rocketRotation;

        Vector3 destinationPosition = transform.localPosition;
		destinationPosition.y = yValue;
		Utils.MoveTo (gameObject, destinationPosition, moveTime);
		// The collider stays a trigger during the slide and becomes solid only after it, so the
		// bomb does not physically collide with anything on the way to its height.
		yield return new WaitForSeconds(moveTime);
        if (collider != null)
        {
		    collider.isTrigger = false;
        }
        isMoving = true;
	}
	
	void FixedUpdate()
	{
		if (isMoving)
		{
			rocketRigidbody.AddForce (moveForceVector, ForceMode.Acceleration);
		}	
	}
	
	protected override void OnRecycle()
	{
		base.OnRecycle ();
		isMoving = false;
        collider.isTrigger = true;
        rocketRigidbody.velocity = Vector3.zero;
	}
    
    public void SetManager(AirStrikeWeaponManager airStrikeManager)
    {
        this.airStrikeManager = airStrikeManager;
    }
    
    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == GameConstants.TAG_BODY_PART)
        {            
            float forceAmount = collision.relativeVelocity.sqrMagnitude;
            // A hit counts only when its squared relative speed reaches the boss threshold and a
            // manager has been set, as DropBomb does.
            if (forceAmount >= this.collisionBossVelocitySqr && airStrikeManager != null)
            {
                airStrikeManager.CheckObjective();
            }
        }
        base.OnCollisionEnter(collision);
    }
    
    public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss = false, ForceMode iForceMode = ForceMode.Impulse)
    {
        if (smokePS != null)
        {
            // Detaching the smoke and ending its loop lets the particles already emitted play out
            // instead of moving with the rocket.
            smokePS.transform.parent = null;        
            smokePS.loop = false;        
        }
        return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, iForceMode);
    }
}
