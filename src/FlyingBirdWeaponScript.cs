/*
 * A launched bird projectile that keeps turning to face away from its velocity while airborne. It
 * runs the base collision handling only if the launching manager marked the launch as a swipe, and
 * it recycles itself after falling far below. Start sets objectiveHeight from the camera's
 * orthographic size plus half the body capsule height, and Update sets overCamera once the bird
 * rises past it. completeObjective breaks the head and body loose as timed physics debris.
 */
using UnityEngine;

public class FlyingBirdWeaponScript : WeaponScript {

    protected bool overCamera;                // If bird is over camera

    protected Transform theTransform;            // Bird head's transform

    protected float objectiveHeight = 2.5f;            // Height above which the bird is out of view
    public float rotationSpeed = 100f;                        // bird rotation speed when bird is flying

    private bool collided = false;
    public float newDestroyTime = 10f;

    public GameObject birdHead;
    public GameObject birdBody;
    public AudioClip[] birdBreakSounds;

    protected virtual void Start()
    {
        theTransform = transform;
        
        // Example: with size 5 and a capsule height of 2, objectiveHeight becomes 6.
        float height = Singleton<MainCameraScript>.instance.GetComponent<Camera>().orthographicSize;

        CapsuleCollider birdBodyCollider = gameObject.GetComponent<CapsuleCollider>();
        float length = birdBodyCollider.height / 2.0f;

        objectiveHeight = height + length;
    }

    public bool birdSwiped;

    protected override void OnCollisionEnter(Collision iCollision)
    {
        // Even an unswiped bird marks the collision, which stops its turning, but it skips the
        // base collision handling.
        collided = true;

        if (birdSwiped)
        {
            base.OnCollisionEnter(iCollision);
        }
    }

    protected override void Update()
    {
        if (!collided)
        {
            // Turning stays off after the first collision until OnRecycle clears the flag.
            rotateBird();
        }

        // mark when the bird rises above the camera
        if (!overCamera)
        {
            if (transform.position.y > objectiveHeight)
            {
                overCamera = true;

            }
        }

        
        
        base.Update();
        // Below y = -20 the bird is recycled with no delay, and its own reset is run directly.
        if (this.transform.position.y < -20)
        {
            gameObject.GetComponent<RecycleObject>().Recycle(0);
            OnRecycle();
        }
        
    }

    // reset stats
    protected override void OnRecycle()
    {
        collided = false;



    }

    // check which direction bird is flying toward, rotate according
    protected virtual void rotateBird()
    {
        Vector3 aimVector = gameObject.GetComponent<Rigidbody>().velocity;
        // The bird faces opposite its velocity. A zero velocity normalizes to zero, which skips
        // the turn.
        Vector3 negativeAimVector = aimVector.normalized * -1;

        if (negativeAimVector != Vector3.zero)
        {
            Quaternion rotation = Quaternion.LookRotation(negativeAimVector, new Vector3(0, 0, 1));
            rotation.x = 0;
            rotation.y = 0;
            // Slerp clamps its factor to 1. With rotationSpeed 100 at 60 fps, the factor is about
            // 1.67, so the bird snaps straight to the target facing.
            gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, rotation, Time.deltaTime * rotationSpeed);
        }
    }

    /// <summary>
    /// Each part is unparented, its capsule collider is enabled, its rigidbody is made
    /// non-kinematic, and it gets an AutoDestroyObject timed by newDestroyTime.
    /// </summary>
    protected virtual void completeObjective()
    {
		if(birdBody != null) {
			birdBody.transform.parent = null;

            CapsuleCollider birdBodyCapsuleCollider = birdBody.GetComponent<CapsuleCollider>();
            birdBodyCapsuleCollider.enabled = true;
            
            Rigidbody birdBodyRigidBody = birdBody.GetComponent<Rigidbody>();
			if(birdBodyRigidBody != null) {
				birdBodyRigidBody.isKinematic = false;
			}

			AutoDestroyObject bodyDestroyScript = birdBody.AddComponent<AutoDestroyObject>();
			bodyDestroyScript.destroyTime = newDestroyTime;
			
		}

		if(birdHead != null) {
			birdHead.transform.parent = null;
            CapsuleCollider birdHeadCapsuleCollider = birdHead.GetComponent<CapsuleCollider>();
            birdHeadCapsuleCollider.enabled = true;
            Rigidbody birdHeadRigidBody = birdHead.GetComponent<Rigidbody>();
			if(birdHeadRigidBody != null) {
				birdHeadRigidBody.isKinematic = false;
			}

			AutoDestroyObject headDestroyScript = birdHead.AddComponent<AutoDestroyObject>();
			headDestroyScript.destroyTime = newDestroyTime;
			
		}

		// The head and body outlive this destroy because they were unparented first.
		Destroy (gameObject);
	}

}
