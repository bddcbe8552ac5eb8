/*
 * Hurts a boss body part that enters this trigger: AttackBoss with 5 damage and a cut wound, then
 * a push toward negative X and positive Y on the part.
 */
using UnityEngine;

public class SpikeAttackScript : MonoBehaviour 
{
	private void Start()
	{
	
	}
	
	public void OnTriggerEnter(Collider iCollider)
	{
		if(iCollider.CompareTag(GameConstants.TAG_BODY_PART))
		{
			BossScript boss = iCollider.GetComponentInParent<BossScript>();
			
			BodyPart part = iCollider.GetComponent<BodyPart>();
			
			if(boss != null && part != null)
			{
				boss.AttackBoss(5.0f, 1.0f, WoundID.Cut, WeaponID.None,part, BossActionStateID.Ouch);
				part.AddForce(new Vector3(-1200.0f, 500.0f,0), ForceMode.Acceleration);
			}
		}
	}
}
