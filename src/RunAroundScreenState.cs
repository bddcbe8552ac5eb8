/*
 * Drives the boss body around the screen edges. EnterState derives the bounds from the HUD camera
 * and drops the body with a downward force. UpdateState waits until the body reaches the floor,
 * then freezes its physics and moves it directly. Along each side it travels straight; at a bound
 * it turns 90 degrees in place before heading along the next side, and now and then it reverses in
 * the middle of a side. LeaveState restores the body's physics, depth and rotation and removes the
 * smoke attached on landing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunAroundScreenState : BossActionState
{
	float moveSpeed = 16f;

	float startRot = 0;

	MoveDirection nextDirection;

	RigidbodyConstraints oldConstraints;

	/// <summary>
	/// Kept between runs, and landing sets it from the body's side of the screen. When true the lap
	/// goes Right, Up, Left, Down (counterclockwise); otherwise it goes Left, Up, Right, Down.
	/// </summary>
	bool moveRight = false;

	enum MoveDirection
	{
		Up,
		Down,
		Left,
		Right,
		Rotate,
		Dropping
	}

	MoveDirection direction = MoveDirection.Right;

	private float top = 3.4f;
	private float bottom = -3.2f;
	private float left = -6.4f;
	private float right = 6.4f;

	Vector3 onZ = new Vector3(0, 0, 1);

	Vector3 totalRotation = Vector3.zero;

	int changeDirectionCount = 0;

	GameObject particleSystem;

	public RunAroundScreenState(BossScript ownerBossScript, BossActionMachine ownerBossMachine) : base(ownerBossScript, ownerBossMachine)
	{
		this.stateID = BossActionStateID.RunAroundScreen;

		startRot = 0f;
		changeDirectionCount = 0;
	}

	public override void EnterState (BossActionStateID previousState, Dictionary<string, object> parameters) 
	{
		// orthographicSize is half the view height in world units, and multiplying by the aspect
		// ratio gives half the width; e.g. size 5 and aspect 1.5 give top 3.6, bottom -3.5, right
		// 6.1 and left -6.1.
		var height = Singleton<GameController>.instance.hudCamera.orthographicSize;
		var lowestHeight = -height;

		var width = Singleton<GameController>.instance.hudCamera.orthographicSize * HUD.GetAspectRatio();

		var lowestWidth = -width;

		top = height - 1.4f;

		bottom = lowestHeight + 1.5f;

		right = width - 1.4f;

		left = lowestWidth + 1.4f;

		if (GameModel.IsIPad())
		{
			top -= 1.1f;
		}

		actionTime = 5;

		changeDirectionCount = 0;

		startRot = 0;

		// Starts in Dropping, so UpdateState skips the direction logic until the body has fallen
		// near the bottom bound.
		direction = MoveDirection.Dropping;
		nextDirection = (moveRight) ? MoveDirection.Right : MoveDirection.Left;

		ownerBossScript.PlayExpression(BossExpression.Laugh, 20f, BossSound.LongLaugh,true);

		ownerBossScript.DisableDragging ();

		ownerBossScript.body.AddForce(Vector3.down * 5000);

		ownerBossScript.MoveBossForwardZ ();

		ownerBossScript.StartContinuousHeal ();

		base.EnterState(previousState, parameters);
	}

	public override void UpdateState(float deltaTime)
	{
		base.UpdateState (deltaTime);

		if (direction == MoveDirection.Dropping)
		{
			var pos = ownerBossScript.body.transform.position;
			// Landing counts from 0.3 units above the bottom bound; until then the early return
			// leaves the body under normal physics.
			if (pos.y <= bottom + 0.3f)
			{
				var rb = ownerBossScript.body.GetComponent<Rigidbody>();
				rb.useGravity = false;

				oldConstraints = rb.constraints;

				// From here the body is kinematic and frozen, so only the transform writes below
				// move it.
				rb.constraints = RigidbodyConstraints.FreezeAll;
				rb.isKinematic = true;

				totalRotation = Vector3.zero;

				var nowPos = ownerBossScript.body.transform.position;
				// A body at or left of center runs right, heading toward the far side of the
				// screen.
				if (nowPos.x <= 0)
				{
					moveRight = true;
				} else
				{
					moveRight = false;
				}

				Utils.RotateTo(ownerBossScript.body.gameObject, new Vector3 (0, 0, 0), 0.05f);

				particleSystem = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Prefabs/ParticleSystems/SmokePS"));
				if (particleSystem != null)
				{
					particleSystem.transform.position = ownerBossScript.body.transform.position - Vector3.up * 1;
					particleSystem.transform.parent = ownerBossScript.body.transform;
				}
				nextDirection = (moveRight) ? MoveDirection.Right : MoveDirection.Left;
				direction = nextDirection;
			} else
			{
				return;
			}

		}

		// Roughly a 3% chance per call to reverse, allowed only while the body is within the
		// central half of the width or of the height; Rotate and Dropping are left unchanged.
		if (Random.value < 0.03f)
		{
			if ((ownerBossScript.body.transform.position.x >= left / 2f
				&& ownerBossScript.body.transform.position.x <= right / 2f)
				|| (ownerBossScript.body.transform.position.y >= bottom / 2f
				&& ownerBossScript.body.transform.position.y <= top / 2f))
			{
				moveRight = !moveRight;

				if (direction == MoveDirection.Right)
				{
					direction = MoveDirection.Left;
					nextDirection = (moveRight) ? MoveDirection.Down : MoveDirection.Up;
				} else if (direction == MoveDirection.Left)
				{
					direction = MoveDirection.Right;
					nextDirection = (moveRight) ? MoveDirection.Up : MoveDirection.Down;
				} else if (direction == MoveDirection.Up)
				{
					direction = MoveDirection.Down;
					nextDirection = (moveRight) ? MoveDirection.Right : MoveDirection.Left;
				} else if (direction == MoveDirection.Down)
				{
					direction = MoveDirection.Up;
					nextDirection = (moveRight) ? MoveDirection.Left : MoveDirection.Right;
				}
			}
		}


		if (direction == MoveDirection.Right)
		{
			// Moves at moveSpeed units per second scaled by Time.deltaTime, e.g. 16 × 0.02 = 0.32
			// units in a 20 ms frame.
			ownerBossScript.body.transform.position += Vector3.right * moveSpeed * Time.deltaTime;
		} else if (direction == MoveDirection.Left)
		{
			ownerBossScript.body.transform.position += Vector3.left * moveSpeed * Time.deltaTime;
		} else if (direction == MoveDirection.Up)
		{
			ownerBossScript.body.transform.position += Vector3.up * moveSpeed * Time.deltaTime;
		} else if (direction == MoveDirection.Down)
		{
			ownerBossScript.body.transform.position += Vector3.down * moveSpeed * Time.deltaTime;
		} else if (direction == MoveDirection.Rotate)
		{
			if (moveRight)
			{
				// Turns at 400 degrees per second, positive z when moveRight, so a 90-degree
				// corner takes about 0.225 seconds.
				totalRotation.z += (onZ * 400 * Time.deltaTime).z;
			} else
			{
				totalRotation.z -= (onZ * 400 * Time.deltaTime).z;
			}


			ownerBossScript.body.transform.localEulerAngles = totalRotation;
		}


		// On passing a bound while heading into it, the body is clamped onto that bound, its
		// current z angle is stored as startRot, and the turn begins.
		if (ownerBossScript.body.transform.position.x >= right && direction == MoveDirection.Right)
		{
			direction = MoveDirection.Rotate;
			nextDirection = (moveRight) ? MoveDirection.Up : MoveDirection.Down;
			startRot = ownerBossScript.body.transform.localEulerAngles.z;
			ownerBossScript.body.transform.position = new Vector3(right, ownerBossScript.body.transform.position.y, ownerBossScript.body.transform.position.z);
		} else if (ownerBossScript.body.transform.position.y >= top && direction == MoveDirection.Up)
		{
			direction = MoveDirection.Rotate;
			nextDirection = (moveRight) ? MoveDirection.Left : MoveDirection.Right;
			startRot = ownerBossScript.body.transform.localEulerAngles.z;
			ownerBossScript.body.transform.position = new Vector3(ownerBossScript.body.transform.position.x, top, ownerBossScript.body.transform.position.z);
		} else if (ownerBossScript.body.transform.position.x <= left && direction == MoveDirection.Left)
		{
			direction = MoveDirection.Rotate;
			nextDirection = moveRight ? MoveDirection.Down : MoveDirection.Up;
			startRot = ownerBossScript.body.transform.localEulerAngles.z;
			ownerBossScript.body.transform.position = new Vector3(left, ownerBossScript.body.transform.position.y, ownerBossScript.body.transform.position.z);
		} else if (ownerBossScript.body.transform.position.y <= bottom && direction == MoveDirection.Down)
		{
			direction = MoveDirection.Rotate;
			nextDirection = (moveRight) ? MoveDirection.Right : MoveDirection.Left;
			startRot = ownerBossScript.body.transform.localEulerAngles.z;
			ownerBossScript.body.transform.position = new Vector3(ownerBossScript.body.transform.position.x, bottom, ownerBossScript.body.transform.position.z);
		} else if (Mathf.Abs(ownerBossScript.body.transform.localEulerAngles.z - startRot) >= 90 && direction == MoveDirection.Rotate)
		{
			// The turn ends once the reported z angle is 90 or more from startRot. The angle then
			// snaps to exactly startRot ± 90 (e.g. startRot 0 with moveRight gives 90), and the
			// body sets off along the next side.
			direction = nextDirection;
			if (moveRight)
			{
				totalRotation.z = startRot + 90;
			} else
			{
				totalRotation.z = startRot - 90;
			}
			ownerBossScript.body.transform.localEulerAngles = totalRotation;
			changeDirectionCount += 1;
		}
	}

	public override void LeaveState (BossActionStateID nextState) 
	{
		// Undoes EnterState and landing: normal depth, upright rotation, the constraints captured
		// on landing, and dynamic physics with gravity.
		ownerBossScript.MoveBossNormalZ();

		ownerBossScript.body.transform.localEulerAngles = Vector3.zero;

		var rb = ownerBossScript.body.GetComponent<Rigidbody>();
		rb.constraints = oldConstraints;
		rb.isKinematic = false;
		rb.useGravity = true;

		// Smoke exists only if the body landed; it is destroyed and cleared so a repeated leave
		// does not destroy it twice.
		if (particleSystem != null)
		{
			GameObject.Destroy(particleSystem);
			particleSystem = null;
		}

		ownerBossScript.EnableDragging();
		ownerBossScript.StopContinuousHeal();
	}
}
