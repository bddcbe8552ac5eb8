using UnityEngine;

public class FlyingBirdWeaponManager : WeaponManager {

    protected bool touchingScreen;						// Used to check if touch input is still on.
    protected bool birdSwiped;

    private Transform theTransform;                        // bird transform
    protected BossScript boss;                            // closest boss

    public GameObject birdHead;                        // Contain bird head's object
    public GameObject birdBody;                        // Contain bird body's object
    public GameObject birdNeck;                        // Contain bird neck's object
    protected float headRadius;                         // Bird head's radius
    protected float bodyLength;                         // Bird body's length
    protected float neckLength;                         // Bird neck's length

    protected Vector3 bodyLocalPosition = Vector3.zero;            // Original bird body's local position
    protected Vector3 neckLocalPosition = Vector3.zero;            // Original bird neck's local position
    protected Vector3 neckLocalScale = Vector3.zero;            // Original bird neck's local scale

    /// <summary>
    /// Upper limit for stretching the neck, and the reference length in the launch decay.
    /// </summary>
    private float MAX_MAGNITUDE = 5;

    protected virtual void Start()
    {
        theTransform = gameObject.transform;

        // Find boss object 
        boss = BossController.instance.GetLocalBoss();

        birdSwiped = false;
        if (birdBody != null && birdNeck != null)
        {
            bodyLocalPosition = birdBody.transform.localPosition;
            neckLocalPosition = birdNeck.transform.localPosition;
            neckLocalScale = birdNeck.transform.localScale;

            SphereCollider birdHeadCollider = gameObject.GetComponent<SphereCollider>();
            CapsuleCollider birdNeckCollider = birdNeck.GetComponent<CapsuleCollider>();
            CapsuleCollider birdBodyCollider = birdBody.GetComponent<CapsuleCollider>();

            if (birdHeadCollider != null && birdBodyCollider != null && birdNeckCollider != null)
            {
                headRadius = birdHeadCollider.radius;
                bodyLength = birdBodyCollider.height;
                neckLength = birdNeckCollider.height;
            }
        }

        touchingScreen = false;
    }

    // Handle touch input
	public override void TouchAction (TouchableObject iTouchedGO, int touchIndex, TouchType iTouchType, Vector3 position) {
		bool createBirdBool = false;
        Vector3 birdPointStart = birdHead.transform.position;

        if (!boss)
        {
            boss = BossController.instance.GetLocalBoss();
        }
        

		// A second finger is ignored while a drag is in progress.
		if (iTouchType == TouchType.Began && !touchingScreen) {
            birdSwiped = false;
            touchingScreen = true;

            // check direction of the boss
            Vector3 aimVector = Vector3.zero;
            if (boss != null)
            {
                // Points from the boss towards the touch; this orients the head at press time.
                aimVector = (position - boss.head.transform.position).normalized;
            }

            // Set bird position to where touch input would be
            Vector3 aPosition = position;
            // The fixed z keeps the bird on one depth plane.
            aPosition.z = 0.1f;
            theTransform.position = aPosition;

            // Reset bird body and bird neck original states
            if (birdBody != null && birdNeck != null)
            {
                birdBody.transform.localPosition = bodyLocalPosition;
                birdNeck.transform.localPosition = neckLocalPosition;
                birdNeck.transform.localScale = neckLocalScale;
            }
            // Rotate the bird head to the direction of the boss
            RotateBird(aimVector);
        }
        else if (iTouchType == TouchType.Moved && touchingScreen)
        {
            RotateAndStretchBird(theTransform.position, position);
        }
		else if (iTouchType == TouchType.Ended && touchingScreen) {
            touchingScreen = false;
			createBirdBool = true;

            // Parks the aiming bird off screen once it has been released.
            theTransform.position = GameConstants.POS_OFF_SCREEN;
        }

		if (createBirdBool) {
			// The launch direction runs from the stretched body back to the head, like a
			// slingshot.
			Vector3 aimVector = (transform.position - birdBody.transform.position);
			Quaternion lookRotation = Quaternion.identity;
			
			if (autoAim) {
				lookRotation = Quaternion.LookRotation(aimVector, Vector3.back);
				
				lookRotation.x = 0;
				lookRotation.y = 0;
			}
			
			WeaponScript newWeapon = CreateWeapon(birdPointStart, lookRotation);
            if (newWeapon == null) // couldnt create
            {
                return;
            }

			// Launch if bird head did not go far away
            if (Vector2.Distance(newWeapon.transform.position, position) < 0.5f)
            {
                newWeapon.GetComponent<Rigidbody>().velocity = Vector3.zero;
                LaunchWeapon(newWeapon, Vector3.up + Vector3.left * Random.Range(-0.25f, 0.25f), minimumLaunchForce, false);
            }
			else {
				LaunchWeapon (newWeapon, aimVector, minimumLaunchForce, false);
			}
		}
	}
	
     // Launch the bird 
    protected void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
    {
        Vector3 aimVector = Vector3.zero;

        aimVector = iLaunchVector;

        // Set birdSwiped for WeaponScript

        FlyingBirdWeaponScript script = iWeaponScript.gameObject.GetComponent<FlyingBirdWeaponScript>();
        if (script != null)
        {
            script.birdSwiped = birdSwiped;
        }

        // Decay multiplier
        float decay = 0.0f;
        if (aimVector.magnitude > 0.01f)
        {
            // Example: a pull of length 1 with the maximum of 5 gives -ln(0.2), about 1.61, so
            // short pulls get a large extra push. A pull longer than 5 gives a negative decay, and
            // at 0.01 or less the decay stays 0.
            decay = -Mathf.Log(aimVector.magnitude / this.MAX_MAGNITUDE);
        }
        print("Decay: " + decay);
        

        // Apply velocity to weapon
        iWeaponScript.GetComponent<Rigidbody>().AddForce((aimVector.normalized * iLaunchForce * aimVector.magnitude) + (aimVector.normalized * 400f * decay), ForceMode.Acceleration);



        // Rotate gun to face forward
        if (aimVector != Vector3.zero)
        {
            Quaternion rotation = Quaternion.LookRotation(aimVector, new Vector3(0, 0, -1));
            rotation.x = 0;
            rotation.y = 0;

            iWeaponScript.transform.rotation = rotation;

            
        }
        else
        {
            // A zero launch vector keeps the manager's own rotation.
            iWeaponScript.transform.rotation = this.transform.rotation;
        }
        
    }

    // Rotate the bird head to the direction of the boss
    protected virtual void RotateBird(Vector3 aimVector)
    {
        // add rotation to the bird head
        if (aimVector != Vector3.zero)
        {
            Quaternion rotation = Quaternion.LookRotation(aimVector, new Vector3(0, 0, 1));
            rotation.x = 0;
            rotation.y = 0;

            gameObject.transform.rotation = rotation;
        }
    }

    // Rotate and stretch bird body
    protected virtual void RotateAndStretchBird(Vector3 iBeganPos, Vector3 iEndedPos)
    {
        // Update bird head's position
        theTransform.position = iBeganPos;

        // The touch point is flattened to the head's depth so the stretch is measured in the
        // screen plane.
        iEndedPos.z = theTransform.position.z;
        Vector3 aimVector = iEndedPos - theTransform.position;

        // add rotation to the bird head
        if (aimVector != Vector3.zero)
        {
            Quaternion rotation = Quaternion.LookRotation(aimVector, new Vector3(0, 0, 1));
            rotation.x = 0;
            rotation.y = 0;

            gameObject.transform.rotation = rotation;
        }
        
        // neck is longer than the radius of bird head and less than max stretch distance
        if (aimVector.magnitude > headRadius + bodyLength/2f && aimVector.magnitude < MAX_MAGNITUDE)
        {
            birdSwiped = true;
            // Update bird body's position
            birdBody.transform.position = iEndedPos;
            // reset its localPosition
            Vector3 aLocalPosition = birdBody.transform.localPosition;
            // Only local y follows the finger; x and z are put back to their original values so
            // the parts stay in line.
            aLocalPosition.x = bodyLocalPosition.x;
            aLocalPosition.z = bodyLocalPosition.z;
            birdBody.transform.localPosition = aLocalPosition;

            // Update bird neck's position following between head and body
            birdNeck.transform.position = (iEndedPos + theTransform.position) / 2f;
            // reset its localPosition
            Vector3 aLocalPosition2 = birdNeck.transform.localPosition;
            aLocalPosition2.x = neckLocalPosition.x;
            aLocalPosition2.z = neckLocalPosition.z;
            birdNeck.transform.localPosition = aLocalPosition2;

            // Update bird neck's scale
            birdNeck.transform.localScale = new Vector3(1f, aimVector.magnitude * 1.5f / neckLength, 1f);
        }
    }
}
