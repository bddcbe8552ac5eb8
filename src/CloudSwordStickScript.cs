/*
 * Anchors the cloud sword where it lands: touching a wall object below y = 0 adds a FixedJoint
 * with no connected body to the parent, pinning it in place, and makes the sword draggable.
 * ReleaseJoint undoes the pin and makes the capsule solid.
 */
using UnityEngine;

public class CloudSwordStickScript : MonoBehaviour
{
	
	private CapsuleCollider wallCollider;
	private CloudSwordWeaponScript csws;
	
	private FixedJoint joint;
	
	// Use this for initialization
	void Start ()
	{
		wallCollider = GetComponent<CapsuleCollider>();
		csws = GetComponentInParent<CloudSwordWeaponScript>();
	}
	
	void OnTriggerEnter(Collider iCollider){
		if (iCollider.tag == GameConstants.TAG_WALL){
			if (iCollider.gameObject.transform.position.y < 0){
				joint = transform.parent.gameObject.AddComponent<FixedJoint>();
				if (csws != null){
					csws.MakeDraggable();
				}
			}
		}
	}
	
	public void ReleaseJoint(){
		if (joint != null)
			Destroy(joint);
		if (wallCollider != null)
			wallCollider.isTrigger = false;
	}
}
