/*
 * Puts the boss into a timed shielded stance. EnterState cuts both hands loose from the body and
 * makes them kinematic triggers. It freezes rotation and depth on the body, head and feet, spawns
 * a shield sphere, and makes the boss invincible while it heals. UpdateState then pins the hands
 * and shield to fixed offsets from the body each frame, and zeroes the remaining time once the
 * shield object is gone. LeaveState reverses the setup: it reattaches the hands, restores dynamic
 * physics and dragging, destroys any remaining shield, and ends invincibility and healing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossDefendActionState : BossActionState
{
	RigidbodyConstraints oldHeadConstraints;
	RigidbodyConstraints oldBodyConstraints;

	Vector2 oldZs = Vector2.zero;

	GameObject shieldGo;

	public SheildSphereScript shieldScript;

	/// <summary>
	/// Offsets from the body's world position, applied on every UpdateState; their z of -0.5
	/// matches the depth EnterState gives the severed hands.
	/// </summary>
	Vector3 leftHandOffset = new Vector3(-0.4f, 0.4f, -0.5f);
	Vector3 rightHandOffset = new Vector3(0.4f, 0.4f, -0.5f);

	/// <summary>
	/// Offset of the shield sphere from the body, used both when it is spawned and on every frame
	/// after that.
	/// </summary>
	Vector3 shieldOffset = new Vector3(0f, 0.7f, -0.6f);

	public BossDefendActionState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		this.stateID = BossActionStateID.BossDefend;

		actionTime = 20;
	}

	public override void EnterState (BossActionStateID previousState, Dictionary<string, object> parameters) 
	{
		// Reset on each entry, since UpdateState sets it to zero when the shield disappears and
		// the field outlives a single run.
		actionTime = 20;

		ownerBossScript.PlayExpression(BossExpression.Angry, 3f, BossSound.None, false);

		ownerBossScript.DisableDragging ();

		// Hands become kinematic triggers so that, once severed below, gravity and collisions no
		// longer push them while UpdateState places them directly.
		ownerBossScript.leftHand.GetComponent<Rigidbody>().isKinematic = true;
		ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = false;

		ownerBossScript.rightHand.GetComponent<Rigidbody>().isKinematic = true;
		ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = false;

		ownerBossScript.leftHand.GetComponent<CapsuleCollider>().isTrigger = true;
		ownerBossScript.rightHand.GetComponent<CapsuleCollider>().isTrigger = true;

		oldBodyConstraints = ownerBossScript.body.GetComponent<Rigidbody>().constraints;
		ownerBossScript.body.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;

		oldHeadConstraints = ownerBossScript.head.GetComponent<Rigidbody>().constraints;
		ownerBossScript.head.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;

		oldZs.x = ownerBossScript.leftHand.transform.position.z;
		oldZs.y = ownerBossScript.rightHand.transform.position.z;

		// Hands are severed only after their physics has been made kinematic, then moved to z =
		// -0.5, the same depth as the hand offsets.
		ownerBossScript.leftHand.SeverBodyPart();
		ownerBossScript.rightHand.SeverBodyPart();

		ownerBossScript.leftHand.transform.position =new Vector3(ownerBossScript.leftHand.transform.position.x, ownerBossScript.leftHand.transform.position.y, -0.5f);
		ownerBossScript.rightHand.transform.position = new Vector3(ownerBossScript.rightHand.transform.position.x, ownerBossScript.rightHand.transform.position.y, -0.5f);

		ownerBossScript.leftFoot.transform.localEulerAngles = Vector3.zero;
		ownerBossScript.rightFoot.transform.localEulerAngles = Vector3.zero;

		Rigidbody leftFootBody = ownerBossScript.leftFoot.gameObject.GetComponent<Rigidbody>();
		Rigidbody rightFootBody = ownerBossScript.rightFoot.gameObject.GetComponent<Rigidbody>();

		leftFootBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		rightFootBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;

		Utils.RotateTo(ownerBossScript.head.gameObject, Vector3.zero, 0.2f);
		Utils.RotateTo(ownerBossScript.body.gameObject, Vector3.zero, 0.2f);

		// Hands turn to 270 and 90 degrees around z over 0.2 seconds, facing opposite ways, while
		// head, body and feet straighten to zero.
		Utils.RotateTo(ownerBossScript.leftHand.gameObject, Vector3.forward * 270, 0.2f);
		Utils.RotateTo(ownerBossScript.rightHand.gameObject, Vector3.forward * 90, 0.2f);


		Utils.RotateTo(ownerBossScript.leftFoot.gameObject, Vector3.zero, 0.2f);
		Utils.RotateTo(ownerBossScript.rightFoot.gameObject, Vector3.zero, 0.2f);

		shieldGo = (GameObject) GameObject.Instantiate(Resources.Load("ShieldSphere/SheildSphereParent"));
		shieldGo.transform.position = ownerBossScript.body.transform.position + shieldOffset;
		shieldGo.transform.parent = ownerBossScript.transform;

		shieldScript = shieldGo.GetComponent<SheildSphereScript>();

		// The owning boss is assigned to the shield before DelayedStart is called on it.
		shieldGo.GetComponent<BodyPartShield>().attachedBoss = ownerBossScript;
		shieldGo.GetComponent<BodyPartShield>().DelayedStart();

		ownerBossScript.MoveBossCollidersForwardZ();

		ownerBossScript.SetBossInvincible();

		base.EnterState(previousState, parameters);

		ownerBossScript.StartContinuousHeal();
	}

	public override void UpdateState(float deltaTime)
	{

		// Worked example: with the body at (1, 2, 0), the hands land at (0.6, 2.4, -0.5) and (1.4,
		// 2.4, -0.5), and the shield at (1, 2.7, -0.6).
		ownerBossScript.leftHand.transform.position = ownerBossScript.body.transform.position + leftHandOffset;
		ownerBossScript.rightHand.transform.position = ownerBossScript.body.transform.position + rightHandOffset;

		// Unity's overloaded null check also treats a destroyed shield as null, so losing the
		// shield sets actionTime to zero before base.UpdateState runs.
		if (shieldGo != null)
		{
			shieldGo.transform.position = ownerBossScript.body.transform.position + shieldOffset;
		} else
		{
			actionTime = 0;
		}

		base.UpdateState(deltaTime);
	}

	public override void LeaveState (BossActionStateID nextState) 
	{
		ownerBossScript.leftHand.GetComponent<Rigidbody>().isKinematic = false;
		ownerBossScript.leftHand.GetComponent<Rigidbody>().useGravity = true;

		ownerBossScript.rightHand.GetComponent<Rigidbody>().isKinematic = false;
		ownerBossScript.rightHand.GetComponent<Rigidbody>().useGravity = true;

		ownerBossScript.leftHand.GetComponent<CapsuleCollider>().isTrigger = false;
		ownerBossScript.rightHand.GetComponent<CapsuleCollider>().isTrigger = false;

		Rigidbody leftFootBody = ownerBossScript.leftFoot.gameObject.GetComponent<Rigidbody>();
		Rigidbody rightFootBody = ownerBossScript.rightFoot.gameObject.GetComponent<Rigidbody>();

		// On leave, feet, body and head may rotate around z again; only x and y rotation and z
		// position stay frozen.
		leftFootBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
		rightFootBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;

		Utils.RotateTo(ownerBossScript.leftHand.gameObject, Vector3.zero, 0.2f);
		Utils.RotateTo(ownerBossScript.rightHand.gameObject, Vector3.zero, 0.2f);

		ownerBossScript.body.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
		ownerBossScript.head.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;

		// Hands go back to a local z of 0.01 before being reconnected to the body.
		ownerBossScript.leftHand.transform.localPosition = new Vector3(ownerBossScript.leftHand.transform.localPosition.x, ownerBossScript.leftHand.transform.localPosition.y, 0.01f);
		ownerBossScript.rightHand.transform.localPosition = new Vector3(ownerBossScript.rightHand.transform.localPosition.x, ownerBossScript.rightHand.transform.localPosition.y, 0.01f);

		ownerBossScript.leftHand.ReconnectBodyPart();
		ownerBossScript.rightHand.ReconnectBodyPart();

		ownerBossScript.EnableDragging();

		// The shield may already have been destroyed during the state; the field is cleared so a
		// later leave does not touch it again.
		if (shieldGo != null)
		{
			GameObject.Destroy(shieldGo);
			shieldGo = null;
		}

		ownerBossScript.MoveBossCollidersNormalZ();

		ownerBossScript.RemoveBossInvincible();

		ownerBossScript.StopContinuousHeal();
	}
}
