/*
 * Makes this trigger volume act as water that tilts with the device and drifts between levels.
 * Rigidbodies inside have their drag multiplied by waterDrag on entry and divided on exit, plus a
 * steady push against stage gravity. Boss body parts are counted so the boss stays in water until
 * the last one leaves. A coroutine moves the volume, the mesh top and the water plane together.
 */
using UnityEngine;
using System.Collections;

public class WaterVolumeScript : MonoBehaviour
{
    public Transform rotateContainer;
    public GameObject waterPlane;
    public Water waterScript;

    /// <summary>
    /// Counts boss body parts inside; the boss leaves the water only when this drops to zero.
    /// </summary>
    private int bossTouchCount = 0;

    private float buoyancy = 1; //The higher the value, the faster you will float towards the surface.
    private float waterDrag = 3;
    private Vector3 rotateAmount = Vector3.zero;
    private float smoothVelocity = 0.3f;

    void Start()
    {
        // Gravity follows device tilt while this volume exists; OnDestroy resets it.
        Singleton<StageController>.instance.UseDeviceRotationForGravity();

        Vector3 pos = transform.position;
        pos.z = 0;
        transform.position = pos;

        StartCoroutine("RandomlyMoveWaterPeriodically");
    }

    // Update is called once per frame
    void Update()
    {
		//In test mode 
		if( GameModel.isTestMode == true )
		{
			if( Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.I) )
			{
				this.MoveWaterIn( );
			}
			else if( Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.O) )
			{
				this.MoveWaterOut( );
			}
			else if( Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.P) )
			{
				this.MoveWaterRandomAmount( );
			}
		}
        
        if (rotateContainer != null)
        {
        	// Small tilts on both axes are ignored, leaving the container at its last angle.
        	if (Input.acceleration.x >= GameConstants.TILT_THRESHOLD || Input.acceleration.x <= -GameConstants.TILT_THRESHOLD ||
        		Input.acceleration.y >= GameConstants.TILT_THRESHOLD ||  Input.acceleration.y <= -GameConstants.TILT_THRESHOLD)
            {
                // Atan2 gives radians and 57.29578 converts them to degrees; for example
                // acceleration (1, 0) gives 90 and (0, -1) gives 0.
                float angle = Mathf.Atan2(Input.acceleration.x, -Input.acceleration.y) * 57.29578f;
                rotateAmount.z =  Mathf.SmoothDampAngle(rotateAmount.z, angle, ref smoothVelocity, 0.3f);
                rotateContainer.localEulerAngles = rotateAmount;
            }
        }
    }
    
    void OnDestroy()
    {
        Singleton<StageController>.instance.ResetStageGravity();
        StopCoroutine("RandomlyMoveWaterPeriodically");
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals(GameConstants.TAG_BODY_PART))
        {
            bossTouchCount++;
            BossScript.IsInWater(true);
        }

        if (collider.attachedRigidbody != null)
        {
            // Zero drag is first raised to 1, since multiplying zero by waterDrag would leave it
            // unchanged.
            if (collider.attachedRigidbody.drag <= 0)
                collider.attachedRigidbody.drag = 1f;

            DraggableObject draggable = collider.GetComponent<DraggableObject>();
            if (draggable == null)
            {
                collider.attachedRigidbody.drag *= waterDrag;
            }
            else
            {
                draggable.SetOriginalDrag(draggable.origDrag * waterDrag);
            }

            collider.attachedRigidbody.angularDrag *= waterDrag;
        }
    }
    void OnTriggerStay(Collider collider)
    {
        if (collider.attachedRigidbody == null)
            return;

        // Pushes against normalized gravity with a 0-5% random jitter; ForceMode.Acceleration
        // ignores mass, so the mass factor makes heavier bodies rise faster.
        collider.attachedRigidbody.AddForce(-Singleton<StageController>.instance.normalizedGravity * UnityEngine.Random.Range(1f, 1.05f) * collider.attachedRigidbody.mass * buoyancy, ForceMode.Acceleration);
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.tag.Equals(GameConstants.TAG_BODY_PART))
        {
            bossTouchCount--;
            if (bossTouchCount <= 0)
            {
                Debug.Log("Boss out of water");
                BossScript.IsInWater(false);
            }
        }

        if (collider.attachedRigidbody != null)
        {
            DraggableObject draggable = collider.GetComponent<DraggableObject>();
            if (draggable == null)
            {
                // Dividing by the same factor undoes the multiplication made on entry.
                collider.attachedRigidbody.drag /= waterDrag;
            }
            else
            {
                draggable.SetOriginalDrag(draggable.origDrag / waterDrag);
            }

            collider.attachedRigidbody.angularDrag /= waterDrag;
        }
    }


    IEnumerator RandomlyMoveWaterPeriodically()
    {
        while (true)
        {
            yield return new WaitForSeconds(150);

            this.MoveWaterRandomAmount();
        }
    }

    public void MoveWaterOut()
    { 
        StartCoroutine(MoveWater(-17, 1.5f, false));
    }

    public void MoveWaterIn()
    {
        StartCoroutine(MoveWater(-9, 1.5f, true));
    }

    public void MoveWaterRandomAmount()
    {
        // Picks a level between -12 and -9 and sets the direction by comparing it with the current
        // height; for example, a target of -10 from -11 moves up.
        float endPos = UnityEngine.Random.Range(-12f, -9f);
        bool moveUp = (endPos > transform.position.y ? true : false);

        StartCoroutine(MoveWater(endPos, 0.7f, moveUp));
    }

    IEnumerator MoveWater(float endPosition, float moveSpeed, bool moveUp)
    {
        Debug.Log("Moving water");

        float moveDirection = (moveUp == true ? 1 : -1);

        BoxCollider boxCollider = GetComponent<BoxCollider>();
        
        // Steps each frame until the local height passes the target, so it can overshoot by up to
        // one frame's step.
        while ((moveUp == true && transform.localPosition.y <= endPosition) || (moveUp == false && transform.localPosition.y >= endPosition))
        {
            transform.localPosition += Vector3.up * moveDirection * moveSpeed * Time.deltaTime;
            // The mesh top offset moves by the same step, keeping the surface aligned with the
            // volume.
            waterScript.SetTopOffset(waterScript.meshTopOffset + (moveDirection * moveSpeed * Time.deltaTime));
            waterPlane.transform.position += Vector3.up * moveDirection * moveSpeed * Time.deltaTime;

            yield return null;
        }

        yield return null;
    }
}
