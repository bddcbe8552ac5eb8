/*
 * Animates a clown built from separate sprites. MakeClownMove sets the shared clownAllowedToMove
 * flag and starts one randomly chosen routine: a wiggle, a head spin, or shifty eyes with a knife.
 * Each routine loops until StopClownMove clears the flag. DoClownLaugh ignores that flag, bobbing
 * the head and showing the smile for a fixed time. Every animation lerps from the current pose
 * toward a target, using elapsed time divided by a duration.
 */
using System;
using System.Collections;
using UnityEngine;

public class Stage9Clown : MonoBehaviour
{
	private void Start()
	{
		this.clownKnife.gameObject.SetActive(false);
		this.clownSmile.gameObject.SetActive(false);
	}

	public void MakeClownMove()
	{
		this.clownAllowedToMove = true;
		// With a value in [0, 1): below 0.4 (40%) wiggles, 0.4 to 0.65 (25%) spins the head, and
		// the remaining 35% runs the knife routine.
		float num = UnityEngine.Random.value;
		if (num < 0.4f)
		{
			base.StartCoroutine(this.Wiggle());
		}
		else if (num < 0.65f)
		{
			base.StartCoroutine(this.SpinHead());
		}
		else
		{
			base.StartCoroutine(this.ShiftyKnifeMove());
		}
	}

	/// <summary>
	/// While the flag is set, shows the knife and slides the eyes to x = 0.1, then to x = -0.06,
	/// taking 0.8 seconds each with pauses of 0.45 and 0.35 seconds. Once the flag clears, it fades
	/// the knife out and hides it.
	/// </summary>
	protected IEnumerator ShiftyKnifeMove()
	{
		Vector3 eyesPosition = new Vector3(0f, 0f, -0.01f);
		float moveRight = 0.1f;
		float moveLeft = -0.06f;
		while (this.clownAllowedToMove)
		{
			this.clownKnife.gameObject.SetActive(true);
			this.clownKnife.color = Color.white;
			float eyeShiftTime = 0.8f;
			float eyeShiftTimer = 0f;
			Vector3 startPosition = this.clownEyes.transform.localPosition;
			// The movement is the offset from the eyes' current position to the target, so each
			// shift starts wherever the eyes are, even partway through an interrupted shift.
			Vector3 movement = eyesPosition + moveRight * Vector3.right - startPosition;
			// Checking the flag every frame lets StopClownMove cut a shift short instead of
			// waiting out the 0.8 seconds.
			while (this.clownAllowedToMove && eyeShiftTimer < eyeShiftTime)
			{
				eyeShiftTimer += Time.deltaTime;
				float percent = eyeShiftTimer / eyeShiftTime;
				this.clownEyes.transform.localPosition = startPosition + percent * movement;
				yield return null;
			}
			yield return new WaitForSeconds(0.45f);
			eyeShiftTimer = 0f;
			startPosition = this.clownEyes.transform.localPosition;
			movement = eyesPosition + moveLeft * Vector3.right - startPosition;
			while (this.clownAllowedToMove && eyeShiftTimer < eyeShiftTime)
			{
				eyeShiftTimer += Time.deltaTime;
				float percent2 = eyeShiftTimer / eyeShiftTime;
				this.clownEyes.transform.localPosition = startPosition + percent2 * movement;
				yield return null;
			}
			yield return new WaitForSeconds(0.35f);
		}
		// Alpha falls from 1 at 4 per second, so the knife fades in about 0.25 seconds.
		float fadeTimer = 1f;
		float fadeSpeed = 4f;
		while (fadeTimer > 0f)
		{
			fadeTimer -= fadeSpeed * Time.deltaTime;
			this.clownKnife.color = new Color(1f, 1f, 1f, fadeTimer);
			yield return null;
		}
		this.clownKnife.gameObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Each pass tilts the arm and left foot toward about -14 degrees and the head and right foot
	/// toward about +14, each with up to ±2 degrees of random jitter, over one second. It then
	/// swaps the directions for the second half, pausing 0.1 seconds after each half.
	/// </summary>
	protected IEnumerator Wiggle()
	{
		float moveRight = 14f;
		float moveLeft = -14f;
		while (this.clownAllowedToMove)
		{
			float wiggleTime = 1f;
			float wiggleTimer = 0f;
			Quaternion armRotation = this.clownArm.transform.localRotation;
			Vector3 armStart = armRotation.eulerAngles;
			Quaternion headRotation = this.clownHead.transform.localRotation;
			Vector3 headStart = headRotation.eulerAngles;
			Quaternion leftRotation = this.clownLeftFoot.transform.localRotation;
			Vector3 leftStart = leftRotation.eulerAngles;
			Quaternion rightRotation = this.clownRightFoot.transform.localRotation;
			Vector3 rightStart = rightRotation.eulerAngles;
			// eulerAngles gives angles from 0 to 360, so the raw difference can exceed half a
			// turn. Wrapping it into ±180 makes the lerp take the short way: a start z of 350 with
			// a target of -14 gives -364, which wraps to -4.
			Vector3 armMove = (UnityEngine.Random.Range(-2f, 2f) + moveLeft) * Vector3.forward - armStart;
			if (armMove.z > 180f)
			{
				armMove.z -= 360f;
			}
			if (armMove.z < -180f)
			{
				armMove.z += 360f;
			}
			Vector3 headMove = (UnityEngine.Random.Range(-2f, 2f) + moveRight) * Vector3.forward - headStart;
			if (headMove.z > 180f)
			{
				headMove.z -= 360f;
			}
			if (headMove.z < -180f)
			{
				headMove.z += 360f;
			}
			Vector3 leftMove = (UnityEngine.Random.Range(-2f, 2f) + moveLeft) * Vector3.forward - leftStart;
			if (leftMove.z > 180f)
			{
				leftMove.z -= 360f;
			}
			if (leftMove.z < -180f)
			{
				leftMove.z += 360f;
			}
			Vector3 rightMove = (UnityEngine.Random.Range(-2f, 2f) + moveRight) * Vector3.forward - rightStart;
			if (rightMove.z > 180f)
			{
				rightMove.z -= 360f;
			}
			if (rightMove.z < -180f)
			{
				rightMove.z += 360f;
			}
			// The flag is checked every frame, so a stop freezes the limbs wherever they are.
			while (this.clownAllowedToMove && wiggleTimer < wiggleTime)
			{
				wiggleTimer += Time.deltaTime;
				float percent = wiggleTimer / wiggleTime;
				this.clownArm.transform.localRotation = Quaternion.Euler(armStart + percent * armMove);
				this.clownHead.transform.localRotation = Quaternion.Euler(headStart + percent * headMove);
				this.clownLeftFoot.transform.localRotation = Quaternion.Euler(leftStart + percent * leftMove);
				this.clownRightFoot.transform.localRotation = Quaternion.Euler(rightStart + percent * rightMove);
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
			wiggleTimer = 0f;
			// The return half recomputes every start from the actual current rotations, since the
			// first half may have been cut short.
			Quaternion armBackRotation = this.clownArm.transform.localRotation;
			armStart = armBackRotation.eulerAngles;
			armMove = (UnityEngine.Random.Range(-2f, 2f) + moveRight) * Vector3.forward - armStart;
			if (armMove.z > 180f)
			{
				armMove.z -= 360f;
			}
			if (armMove.z < -180f)
			{
				armMove.z += 360f;
			}
			Quaternion headBackRotation = this.clownHead.transform.localRotation;
			headStart = headBackRotation.eulerAngles;
			headMove = (UnityEngine.Random.Range(-2f, 2f) + moveLeft) * Vector3.forward - headStart;
			if (headMove.z > 180f)
			{
				headMove.z -= 360f;
			}
			if (headMove.z < -180f)
			{
				headMove.z += 360f;
			}
			Quaternion leftBackRotation = this.clownLeftFoot.transform.localRotation;
			leftStart = leftBackRotation.eulerAngles;
			leftMove = (UnityEngine.Random.Range(-2f, 2f) + moveRight) * Vector3.forward - leftStart;
			if (leftMove.z > 180f)
			{
				leftMove.z -= 360f;
			}
			if (leftMove.z < -180f)
			{
				leftMove.z += 360f;
			}
			rightStart = this.clownRightFoot.transform.localRotation.eulerAngles;
			rightMove = (UnityEngine.Random.Range(-2f, 2f) + moveLeft) * Vector3.forward - rightStart;
			if (rightMove.z > 180f)
			{
				rightMove.z -= 360f;
			}
			if (rightMove.z < -180f)
			{
				rightMove.z += 360f;
			}
			while (this.clownAllowedToMove && wiggleTimer < wiggleTime)
			{
				wiggleTimer += Time.deltaTime;
				float percent2 = wiggleTimer / wiggleTime;
				this.clownArm.transform.localRotation = Quaternion.Euler(armStart + percent2 * armMove);
				this.clownHead.transform.localRotation = Quaternion.Euler(headStart + percent2 * headMove);
				this.clownLeftFoot.transform.localRotation = Quaternion.Euler(leftStart + percent2 * leftMove);
				this.clownRightFoot.transform.localRotation = Quaternion.Euler(rightStart + percent2 * rightMove);
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
		}
		yield break;
	}

	/// <summary>
	/// Spins the head container toward z = 360 over 5.4 seconds. A completed turn reads back near 0
	/// in eulerAngles, so each pass covers about another full turn.
	/// </summary>
	protected IEnumerator SpinHead()
	{
		yield return null;
		while (this.clownAllowedToMove)
		{
			float spinTime = 5.4f;
			float spinTimer = 0f;
			Quaternion rotation = this.clownHeadContainer.transform.localRotation;
			Vector3 startPosition = rotation.eulerAngles;
			Vector3 movement = 360f * Vector3.forward - startPosition;
			// This inner loop does not check the flag, so after StopClownMove the current turn
			// still finishes before the outer loop exits.
			while (spinTimer < spinTime)
			{
				spinTimer += Time.deltaTime;
				float percent = spinTimer / spinTime;
				this.clownHeadContainer.transform.localRotation = Quaternion.Euler(startPosition + percent * movement);
				yield return null;
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Clearing the flag ends each running move routine at its next check; the coroutines are not
	/// stopped directly.
	/// </summary>
	public void StopClownMove()
	{
		this.clownAllowedToMove = false;
	}

	public void MakeClownLaugh()
	{
		base.StartCoroutine(this.DoClownLaugh());
	}

	/// <summary>
	/// Shifts the eyes, shows the smile and plays one of two laughs at 50/50. It then bobs the head
	/// for 1.4 seconds and restores the head, eyes and smile.
	/// </summary>
	private IEnumerator DoClownLaugh()
	{
		this.clownEyes.transform.localPosition = new Vector3(0.03f, 0f, -0.01f);
		this.clownSmile.gameObject.SetActive(true);
		AudioController.instance.PlaySound((UnityEngine.Random.value >= 0.5f) ? SoundEnum.LaugherScary2 : SoundEnum.LaugherScary1, this.clownSmile.transform.position, 1f);
		float time = 1.4f;
		float timer = 0f;
		Vector3 headPos = this.clownHead.transform.localPosition;
		while (timer < time)
		{
			timer += Time.deltaTime;
			float percent = timer / time;
			// Sin(10π × percent) makes five up-and-down cycles over the 1.4 seconds, with an
			// amplitude of 0.07 units.
			this.clownHead.transform.localPosition = headPos + Mathf.Sin(31.415927f * percent) * 0.07f * Vector3.up;
			yield return null;
		}
		// Restores the saved position, since the last frame's percent can pass 1 and leave a small
		// offset.
		this.clownHead.transform.localPosition = headPos;
		// The eyes return to the same base position ShiftyKnifeMove works from, not to wherever
		// they were before the laugh.
		this.clownEyes.transform.localPosition = new Vector3(0f, 0f, -0.01f);
		this.clownSmile.gameObject.SetActive(false);
		yield break;
	}

	public tk2dSprite clownBody;

	public tk2dSprite clownHead;

	public tk2dSprite clownEyes;

	public tk2dSprite clownLeftFoot;

	public tk2dSprite clownRightFoot;

	public tk2dSprite clownArm;

	public tk2dSprite clownKnife;

	public tk2dSprite clownSmile;

	/// <summary>
	/// SpinHead rotates this container, while Wiggle rotates the head sprite and DoClownLaugh moves
	/// it, so the two motions stack.
	/// </summary>
	public GameObject clownHeadContainer;

	/// <summary>
	/// Shared stop flag: set by MakeClownMove, cleared by StopClownMove, and polled by all three
	/// move routines.
	/// </summary>
	private bool clownAllowedToMove;
}
