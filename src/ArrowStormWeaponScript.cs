/*
 * Manages a falling arrow's collider, trail and sprite. InitWeapon resets it as an intact trigger
 * with a trail. It turns solid when it exits a wall trigger, and it drops its trail when it sticks
 * to something, hits the boss or hits a wall.
 */
using UnityEngine;

public class ArrowStormWeaponScript : ProjectileWeaponScript 
{
	GameObject trail;
	CapsuleCollider arrowCol;
	tk2dSprite image;
	public tk2dSprite grad;

	void Start()
	{
        arrowCol = GetComponent<CapsuleCollider> ();;
		trail = GetComponentInChildren<TrailRenderer> ().gameObject;
		image = GetComponentInChildren<tk2dSprite> ();
	}

	void OnTriggerExit(Collider iCollider)
	{
		if(iCollider.tag == GameConstants.TAG_WALL)
        {
            arrowCol.isTrigger = false;
        }   
	}

	public override void InitWeapon(int weaponLevel)
	{
        base.InitWeapon(weaponLevel);
		// The null checks let InitWeapon run before Start has cached the components.
		if (arrowCol)
		{
			arrowCol.isTrigger = true;
		}
        if (trail)
        {
            trail.SetActive(true);
		}
		Utils.ChangeSprite(image, "CrossbowArrow1");
		Utils.ChangeSprite(grad, "CrossbowArrow1_gradient");
		ApplyCustomization(currentCustomization);
	}

	protected override void AttachToObject (GameObject parentGO)
	{
		base.AttachToObject (parentGO);
        if (trail)
        {
            trail.SetActive(false);
        }
	}

	protected override bool AttackBoss (BodyPart bodyPart, Vector3 position)
	{
        if (trail)
        {
			trail.SetActive(false);
		}
		return base.AttackBoss (bodyPart, position);
	}

	protected override bool CollideWall(Collider wall, Vector3 position)
	{
        if (trail)
        {
            trail.SetActive(false);
		}
		// About 30% of wall hits swap in the broken arrow sprite, and half of those are also
		// mirrored horizontally. InitWeapon restores the intact sprite.
		if (Random.value > 0.7)
		{
			Utils.ChangeSprite(image, "CrossbowArrowBroken");
			Utils.ChangeSprite(grad, "CrossbowArrowBroken_gradient");
			ApplyCustomization(currentCustomization);
			if (Random.value > 0.5f)
			{
				Vector3 s = transform.localScale;
				s.x *= -1;
				transform.localScale = s;
			}
		}
        return base.CollideWall(wall, position);
    }
}
