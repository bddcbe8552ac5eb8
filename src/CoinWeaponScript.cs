/*
 * Coin weapon whose destruction waits while its dropped-coin part is being collected:
 * DestroyWeapon does nothing then, and DestroyCollectedWeapon removes it regardless. OnRecycle
 * resets the collision flag, the coin part and the collider, so a pooled coin starts fresh.
 */
using UnityEngine;

public class CoinWeaponScript : WeaponScript
{
	public bool hasCollided { get; private set; }               // has collided with boss or wall?

    public DroppedWeaponCoin droppedCoinScript;
	
	protected override void Awake()
	{
        droppedCoinScript.Initialize(Vector3.zero, 1);

        // disable collided flag
        hasCollided = false;
		
		base.Awake();
	}

	public override void DestroyWeapon()
	{
	    if (!droppedCoinScript.collecting)
	    {
            base.DestroyWeapon();
	    }
	}

    public void DestroyCollectedWeapon()
    {
        base.DestroyWeapon();
    }

	override protected void OnRecycle()
	{
		hasCollided = false;
        droppedCoinScript.OnDestroyCoin();
        collider.isTrigger = false;
        droppedCoinScript.Initialize(Vector3.zero, 1);

        base.OnRecycle();
	}
	
	override protected void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
        // Only hits on the boss or a wall set hasCollided; other objects leave it unchanged.
        if (collision.gameObject.tag == GameConstants.TAG_BODY_PART || collision.gameObject.tag == GameConstants.TAG_WALL)
        {
            hasCollided = true;
        }
	}
	
	
	override protected bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{	
		// call base
		return base.AttackBoss(bodyPart, position);
	}
}
