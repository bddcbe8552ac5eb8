using UnityEngine;

/// <summary>
/// An object that a weapon's explosion sets off. Detonate waits detonateDelay seconds and then
/// calls DetonateNow, which recycles the object (or destroys it when it has no RecycleObject). A
/// recycled object drops a detonation still waiting.
/// </summary>
public class DetonatableObject : MonoBehaviour
{
	public float detonateDelay = 0f;

	protected RecycleObject recycleObject;

	protected virtual void Awake()
	{
		recycleObject = GetComponent<RecycleObject>();
		if (recycleObject != null)
		{
			recycleObject.callback += RecycleHandler;
		}
	}

	public virtual void Detonate(WeaponScript detonater)
	{
		Invoke("DetonateNow", detonateDelay);
	}

	protected virtual void DetonateNow()
	{
		if (recycleObject != null)
		{
			recycleObject.Recycle();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	protected virtual void RecycleHandler(RecycleObject recycleObj)
	{
		CancelInvoke("DetonateNow");
	}
}
