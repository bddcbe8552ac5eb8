/*
 * Turns a projectile urchin into a sticky spike. A boss hit records the body part and the hit
 * point in that part's local space, starts a random eye blink and resets the destroy timer. A
 * later urchin that touches an attached one copies its record and hits the same point. It then
 * becomes a child that is destroyed along with the parent, and only a parent leaves remains.
 */
using System;
using System.Collections;
using UnityEngine;

public class SeaUrchinWeaponScript : ProjectileWeaponScript
{
	public GameObject eyes;

	public GameObject remains;

	protected BodyPart attachedBodyPart;

	protected Vector3 explosionPos = Vector3.zero;

	protected bool isParentUrchin = true;

	/// <summary>
	/// Resets the attachment state and hides the eyes, so each init starts as a parent with no
	/// attachment.
	/// </summary>
	public override void InitWeapon(int weaponLevel)
	{
		base.InitWeapon(weaponLevel);
		this.attachedBodyPart = null;
		this.explosionPos = Vector3.zero;
		this.isParentUrchin = true;
		this.eyes.SetActive(false);
		base.StopCoroutine("UrchinAnimation");
	}

	protected override bool AttackBoss(BodyPart bodyPart, Vector3 position)
	{
		bool flag = base.AttackBoss(bodyPart, position);
		if (flag)
		{
			this.attachedBodyPart = bodyPart;
			// Stored in body part space so that TransformPoint later gives the hit point wherever
			// the part has moved.
			this.explosionPos = bodyPart.transform.InverseTransformPoint(position);
			base.StopCoroutine("UrchinAnimation");
			base.StartCoroutine("UrchinAnimation");
			this.ResetDestroyTimer();
		}
		return flag;
	}

	protected void OnTriggerEnter(Collider collider)
	{
		if (this.hasAttached)
		{
			return;
		}
		if (collider.name.Contains("SeaUrchin"))
		{
			SeaUrchinWeaponScript component = collider.GetComponent<SeaUrchinWeaponScript>();
			if (component != null)
			{
				this.attachedBodyPart = component.GetAttachedBodyPart();
				this.explosionPos = component.GetExplosionPos();
				if (this.attachedBodyPart != null)
				{
					// Hits the parent's point, recomputed from the part's current transform;
					// AttackBoss also reruns the record and blink steps for this urchin.
					this.AttackBoss(this.attachedBodyPart, this.attachedBodyPart.transform.TransformPoint(this.explosionPos));
					this.AttachToUrchin(component);
				}
			}
		}
	}

	protected override void AttachToObject(GameObject parentGO)
	{
		if (!this.hasAttached && parentGO != null)
		{
			this.hasAttached = true;
			// A trigger collider with a kinematic body stops reacting physically. The urchin then
			// snaps back to the stored last pose before it is parented.
			base.collider.isTrigger = true;
			base.rigidbody.isKinematic = true;
			base.transform.position = this.lastPosition;
			base.transform.rotation = this.lastRotation;
			base.transform.parent = parentGO.transform;
		}
	}

	protected override void DetachFromParent()
	{
		if (this.hasAttached)
		{
			this.hasAttached = false;
			base.collider.isTrigger = false;
			base.rigidbody.isKinematic = false;
			base.transform.parent = null;
		}
	}

	public override void DestroyWeapon()
	{
		if (!base.isDestroyed && this.attachedBodyPart != null && this.isParentUrchin)
		{
			this.CreateRemains(this.attachedBodyPart, this.attachedBodyPart.transform.TransformPoint(this.explosionPos), this.remains);
		}
		base.DestroyWeapon();
	}

	public BodyPart GetAttachedBodyPart()
	{
		return this.attachedBodyPart;
	}

	public Vector3 GetExplosionPos()
	{
		return this.explosionPos;
	}

	public void AttachToUrchin(SeaUrchinWeaponScript urchin)
	{
		// A child leaves no remains of its own; the handler added below destroys it when the
		// parent is destroyed.
		this.isParentUrchin = false;
		urchin.destroyWeaponDelegate = (Action<WeaponScript>)Delegate.Combine(urchin.destroyWeaponDelegate, new Action<WeaponScript>(delegate(WeaponScript weaponScript)
		{
			this.DestroyWeapon();
		}));
		Collider component = urchin.GetComponent<Collider>();
		if (component != null)
		{
			Vector3 point = component.ClosestPointOnBounds(base.transform.position);
			// If the two do not overlap, this urchin is moved onto the parent's nearest bounds
			// point and checked again after 0.1 seconds.
			if (!base.collider.bounds.Contains(point))
			{
				base.transform.position = point;
				base.StartCoroutine(this.DestroyIfTooFarAway(component));
			}
		}
	}

	private IEnumerator DestroyIfTooFarAway(Collider urchinCollider)
	{
		yield return new WaitForSeconds(0.1f);
		if (urchinCollider != null)
		{
			if (!base.collider.bounds.Contains(urchinCollider.ClosestPointOnBounds(base.transform.position)))
			{
				this.DestroyWeapon();
			}
		}
		yield break;
	}

	private IEnumerator UrchinAnimation()
	{
		// The eyes first open after 0.2 to 3 seconds. After that they close for 0.2 seconds every
		// 0.2 to 5 seconds while the object is active.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 3f));
		this.eyes.SetActive(true);
		while (base.gameObject.activeSelf)
		{
			this.eyes.SetActive(false);
			yield return new WaitForSeconds(0.2f);
			this.eyes.SetActive(true);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 5f));
		}
		yield break;
	}
}
