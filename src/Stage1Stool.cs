/*
 * Stool that hops away from a detonation, harder the closer it is. Overriding Awake with an empty
 * body means the base Awake does not run.
 */
using UnityEngine;

public class Stage1Stool : DetonatableObject
{
	private float maxJumpDistance = 12f;

	protected override void Awake()
	{
	}
	
	public override void Detonate(WeaponScript detonater)
	{
		float seperation = detonater.gameObject.transform.position.x - transform.position.x;
		
		float jumpDistance = maxJumpDistance - Mathf.Abs(seperation);
		
		// A detonator 12 or more units away horizontally has no effect.
		if(jumpDistance <= 0f)
		{
			return;
		}
		
		if(seperation < 0f)
		{
			JumpPosition(jumpDistance);			
		}
		else
		{
			JumpPosition(-jumpDistance);
		}
	}
	
	private void JumpPosition(float jumpDistance)
	{
		// For example, a separation of 4 gives a jumpDistance of 8 and a shift of 30 × 8 × (1,
		// 0.5, 0) = (240, 120, 0). A negative distance flips x, and y is made positive below, so
		// the stool always hops upward.
		Vector3 shift = 30f * jumpDistance * new Vector3(1f, 0.5f, 0f);
		
		if(shift.y < 0f)
		{
			shift.y = -shift.y;
		}
		
		gameObject.GetComponent<Rigidbody>().AddForce(shift, ForceMode.Acceleration);
	}
}
