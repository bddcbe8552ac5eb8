/*
 * Turns touches on the dinosaur into puddle taps and, after three taps, a foot stomp that can hit
 * the boss. Touched counts a tap only when its animation actually plays. A successful stomp shakes
 * the camera, resets the count and opens a one-second window with the foot collider and canAttack
 * on, which OnTriggerEnter uses to hurt one body part.
 */
using UnityEngine;
using System.Collections;

public class Stage6Puddle : MonoBehaviour 
{
	public TouchableObject dinoTouchObject;
	public DinoLWFScript dinoLWF;
	public Collider dinoFootCollider; 
	public GameObject stompPS;
	
	public float bossHitForce = 500.0f;
	
	private float damage = 20.0f;
	private int dropCoins = 7;
	
	private int puddleTouchCount = 0;
	private bool canAttack = false;
	
	private void Start()
	{
		dinoTouchObject.touchEventDelegate += Touched;
		Vector3 footPos = dinoFootCollider.transform.position;
		footPos.z = -0.5f;
		dinoFootCollider.transform.position = footPos;
	}
	
	private void Destroy()
	{
		dinoTouchObject.touchEventDelegate -= Touched;
	}
	
	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition) 
	{
		if (iTouchType == TouchType.Began)
		{
			// At count 3 the fourth touch tries the stomp; a failed PlayAnimation keeps the count,
			// so the next touch tries again.
			if (puddleTouchCount >= 3)
			{
				bool animSuccess = dinoLWF.PlayAnimation("FootStomp");
				if(animSuccess)
				{
					Singleton<MainCameraScript>.instance.shakeCamera (0.5f, 0.03f);
					AudioController.instance.PlaySound(SoundEnum.Impact8);
					puddleTouchCount = 0;
					StartCoroutine(TurnOnOffCollider());
				}
			}
			else
			{
				bool animSuccess = dinoLWF.PlayAnimation("PuddleTap");
				if(animSuccess)
				{
					puddleTouchCount++;
				}
			}
		}
	} 
	
	IEnumerator TurnOnOffCollider()
	{
		canAttack = true;
		dinoFootCollider.enabled = true;
		yield return new WaitForSeconds(1.0f);
		dinoFootCollider.enabled = false;
		canAttack = false;
	}
	
	protected virtual void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == GameConstants.TAG_BODY_PART && canAttack)
		{
			BodyPart part = collider.GetComponent<BodyPart>();
			if(part != null && part.bossScript != null)
			{
				// Hits with 20 damage, 7 coins and an impulse toward negative X, and places the
				// particle effect one unit lower on Z.
				part.bossScript.AttackBoss(damage,0,WoundID.Swollen,WeaponID.StageWeapon, part, dropCoins, BossActionStateID.Ouch);
				part.rigidbody.AddForce(bossHitForce*Vector3.left, ForceMode.Impulse);
				Vector3 ps_pos = part.transform.position;
				ps_pos.z = ps_pos.z - 1.0f;
				Singleton<StageController>.instance.CreateManagedPS(stompPS, ps_pos, Quaternion.identity);
			}
			// The window closes after the first body part, so one stomp hits at most once.
			dinoFootCollider.enabled = false;
			canAttack = false;
		}
	}
}
