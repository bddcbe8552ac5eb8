/*
 * Drops a chest from its holder to the ground while it wobbles. For normal fairies it then
 * triggers a random fairy power-up at the landing spot; it shows the open sprite and destroys
 * itself. StartChestDrop starts two coroutines that run side by side: DropChest detaches the chest
 * and moves it down over dropTime, and RotateChest swings it over the same span. Start computes
 * the ground height from the current stage's bottom wall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FairyChestScript : MonoBehaviour
{
	public tk2dSprite chestSprite;
	public Rigidbody chestBody;
	public Collider chestCollider;
	public FixedJoint chestJoint;

	private float dropTime = 1.5f;
	private float destroyTime = 2.0f;
	/// <summary>
	/// Fallback ground height, used when there is no current stage or the bottom wall has no
	/// BoxCollider.
	/// </summary>
	private float groundY = -0.6f;
	private float rotateAngle = 30;
	private float presentHeight = 0.5f;
	private FairyType chestType;
	private bool bonusGoldFairy;
	
	void Start()
	{
		if (Singleton<StageController>.instance.currentStage != null)
		{
			BoxCollider bottomWallCollider = Singleton<StageController>.instance.currentStage.bottomWallGO.GetComponent<BoxCollider>();
			if (bottomWallCollider != null)
			{
				// Top surface of the bottom wall plus presentHeight. For example, a wall at y -3
				// with scale 1 and size 2 gives -3 + 1 + 0.5 = -1.5.
				groundY = bottomWallCollider.gameObject.transform.position.y + 
	   					bottomWallCollider.gameObject.transform.lossyScale.y * bottomWallCollider.size.y/2 +
				   		presentHeight;
			}
		}
	}
	
	IEnumerator DropChest()
	{
		// Removing the joint and the rigidbody and making the collider a trigger leaves
		// Utils.MoveTo as the only thing moving the chest.
		Destroy (chestJoint);
		Destroy (chestBody);
		chestCollider.isTrigger = true;
		
		transform.parent = null;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		
		Utils.MoveTo(gameObject, new Vector3(transform.position.x, groundY, transform.position.z), dropTime);
		yield return new WaitForSeconds(dropTime);
		
        if (chestType == FairyType.Normal)
        {
            Singleton<FairyController>.instance.ActivateRandomFairyPowerUp(transform.position, false);
        }
        
		chestSprite.SetSprite("fairyChestOpen");
		yield return new WaitForSeconds(destroyTime);
		
		Destroy(gameObject);
	}
	
	public void StartChestDrop(FairyType fairyType)
	{
		chestType = fairyType;
		StartCoroutine(DropChest());
		StartCoroutine(RotateChest());
	}
	IEnumerator RotateChest()
	{
		// The four swings take half, full, full and half of dropTime/3, which adds up to dropTime;
		// for 1.5 s that is 0.25 + 0.5 + 0.5 + 0.25.
		float rotateTime = dropTime/3;
		float halfRotateTime = rotateTime/2;
		
		Utils.RotateTo(gameObject, new Vector3(0, 0, rotateAngle), halfRotateTime);
		yield return new WaitForSeconds(halfRotateTime);
		Utils.RotateTo(gameObject, new Vector3(0, 0, -rotateAngle), rotateTime);
		yield return new WaitForSeconds(rotateTime);
		Utils.RotateTo(gameObject, new Vector3(0, 0, rotateAngle), rotateTime);
		yield return new WaitForSeconds(rotateTime);
		Utils.RotateTo(gameObject, new Vector3(0, 0, 0), halfRotateTime);
		yield return new WaitForSeconds(halfRotateTime);
	}
}
