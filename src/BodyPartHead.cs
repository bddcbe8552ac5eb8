/*
 * Head part that trims its spin on a timer, can pass wounds to its linked body, and can be cut in
 * half for a while. CutOffHead swaps the full sphere collider for a small or large capsule, shows
 * the matching mask and spawns a half-head object. FixCutOffHead, scheduled after iCutTime,
 * destroys that object and restores the full collider. Both rely on WaitAndEnableCollider to turn
 * the chosen collider and physics back on 0.1 s later. isCutInHalf blocks a second cut until the
 * first is restored.
 */
using UnityEngine;
using System.Collections;

public class BodyPartHead : BodyPart
{
	public BodyPartBody connectedBody;
	private DraggableObject dragger;
	
	//Half Head Stuff
	public SphereCollider fullHeadCollider;
	public GameObject halfHeadGO { get; private set; }
	private bool isCutInHalf = false;
	private bool isCutLarge = false;
	
	public GameObject smallMask;
	public GameObject smallHeadPrefab;
	public CapsuleCollider smallCollider;
	
	public GameObject largeMask;
	public GameObject largeHeadPrefab;
	public CapsuleCollider largeCollider;

    protected override void Awake()
    {
        base.Awake ();
        // Runs every 5 seconds, first 5 seconds after Awake.
        InvokeRepeating("FixHeadRotation", 5.0f, 5.0f);
    }

    void FixHeadRotation()
    {
        // Keeps only the z component of the spin, so any rotation speed about x and y is zeroed.
        myRigidBody.angularVelocity = new Vector3(0.0f, 0.0f, myRigidBody.angularVelocity.z);
    }
    
    public override void ApplyWoundSpread(WoundID woundID, float woundSpreadChance = 0.5f)
    {
        base.ApplyWoundSpread(woundID,woundSpreadChance);
        if(!connectedBody.bodyPartSevered && Random.value < woundSpreadChance)
        {
            connectedBody.ApplyWound(woundID);
        }
    }

    protected override void Update()
    {
    }

    //Half Head Stuff
    public void CutOffHead(bool iLarge, float iCutTime = 1.0f)
    {
        //do nothing if head already cut
        if( isCutInHalf == true)
        {
            return;
        }
        
        isCutInHalf = true;
        isCutLarge = iLarge;
        if(dragger == null)
        {
            dragger = GetComponent<DraggableObject>();
        }
        
        fullHeadCollider.enabled = false;
        // The head stays kinematic until the coroutine enables the cut collider 0.1 s later, so
        // physics does not move it while no collider is on.
        myRigidBody.isKinematic = true;
        
        // The half head spawns 1.4 units below the head and 0.5 units further along negative z, in
        // world space.
        Vector3 iPosition = this.transform.position;
        iPosition.y -= 1.4f;
        iPosition.z -= 0.5f;
        
        if (iLarge)
        {
            largeMask.SetActive(true);
            
            halfHeadGO = Instantiate(largeHeadPrefab, iPosition, Quaternion.identity) as GameObject;
            
            // Stopping by name first cancels a pending enable from FixCutOffHead, which would
            // otherwise also switch the full head collider back on.
            StopCoroutine("WaitAndEnableCollider");
            StartCoroutine("WaitAndEnableCollider", largeCollider);
        }
        else
        {
            smallMask.SetActive(true);
            
            halfHeadGO = Instantiate(smallHeadPrefab, iPosition, Quaternion.identity) as GameObject;
            
            StopCoroutine("WaitAndEnableCollider");
            StartCoroutine("WaitAndEnableCollider", smallCollider);
        }
        
        if(halfHeadGO)
        {
            // The half head is parented to the head's parent rather than the head, so it does not
            // follow the head's own movement.
            halfHeadGO.transform.parent = this.gameObject.transform.parent;
        }
        
        transform.localRotation = Quaternion.identity;
        // With the default of 1 s, the cut is undone one second later.
        Invoke("FixCutOffHead", iCutTime);
    }
    
    
    IEnumerator WaitAndEnableCollider(Collider iCollider)
    {
        yield return new WaitForSeconds(0.1f);
        iCollider.enabled = true;
        myRigidBody.isKinematic = false;
    }
    
    public void FixCutOffHead()
    {
        // Returns early when no cut is active, so a call after the head is already restored does
        // nothing.
        if (isCutInHalf == false)
        {
            return;
        }
        
        isCutInHalf = false;
        
        Destroy(halfHeadGO);
        
        if (isCutLarge == true)
        {
            largeMask.SetActive(false);
            largeCollider.enabled = false;
        }
        else
        {
            smallMask.SetActive(false);
            smallCollider.enabled = false;
        }
        
        // Physics is held off again until the full head collider comes back 0.1 s later.
        myRigidBody.isKinematic = true;
        
        StopCoroutine("WaitAndEnableCollider");
        StartCoroutine("WaitAndEnableCollider", fullHeadCollider);
    }
}
