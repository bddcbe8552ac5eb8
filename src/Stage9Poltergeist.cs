/*
 * Flies a ghost sprite across the screen, keeping it invisible and parked at (99, 99, 99) between
 * flights. WaitToGeist waits 5 to 20 seconds and starts Geist, which crosses from one side edge to
 * the other and then schedules the next wait, so the two alternate indefinitely. Unlocking the
 * feature stops both stored handles and starts a flight immediately.
 */
using System;
using System.Collections;
using UnityEngine;

public class Stage9Poltergeist : StageFeatureScript
{
	protected override void OnFeatureUnlocked()
	{
		base.OnFeatureUnlocked();
		base.StartCoroutine(this.WaitAndDoUnlock());
	}

	private IEnumerator WaitAndDoUnlock()
	{
		yield return null;
		yield return null;
		if (this.waitToGeistRoutine != null)
		{
			base.StopCoroutine(this.waitToGeistRoutine);
		}
		if (this.geistRoutine != null)
		{
			base.StopCoroutine(this.geistRoutine);
		}
		this.geistRoutine = base.StartCoroutine(this.Geist());
		yield break;
	}

	private void Start()
	{
		this.poltergeistObject.color = Vector4.zero;
		this.poltergeistObject.gameObject.transform.position = 99f * Vector3.one;
		this.waitToGeistRoutine = base.StartCoroutine(this.WaitToGeist());
	}

	private IEnumerator WaitToGeist()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 20f));
		this.geistRoutine = base.StartCoroutine(this.Geist());
		yield break;
	}

	private IEnumerator Geist()
	{
		AudioController.instance.PlaySound(SoundEnum.soundStage9Poltergiest, null, 1f);
		bool goRight = UnityEngine.Random.value < 0.5f;
		// The integer Range(1, 7) yields 1 to 6, picking one of six sprite variants.
		this.poltergeistObject.SetSprite("Stage9Poltegeist" + UnityEngine.Random.Range(1, 7).ToString());
		Vector3 startPosition;
		Vector3 endPosition;
		// Each endpoint is a random point on the segment between a lower and an upper marker: the
		// start on the departure side and the end on the other.
		if (goRight)
		{
			Vector3 diff = this.upperLeft.position - this.lowerLeft.position;
			startPosition = this.lowerLeft.position + UnityEngine.Random.value * diff;
			diff = this.upperRight.position - this.lowerRight.position;
			endPosition = this.lowerRight.position + UnityEngine.Random.value * diff;
		}
		else
		{
			Vector3 diff = this.upperLeft.position - this.lowerLeft.position;
			endPosition = this.lowerLeft.position + UnityEngine.Random.value * diff;
			diff = this.upperRight.position - this.lowerRight.position;
			startPosition = this.lowerRight.position + UnityEngine.Random.value * diff;
		}
		Vector3 movement = endPosition - startPosition;
		float moveTime = UnityEngine.Random.Range(2f, 4.5f);
		// Range(1, 3) yields 1 or 2, so the bob makes one or two full sine cycles over the flight.
		float sineCycles = (float)UnityEngine.Random.Range(1, 3) * 2f * 3.1415927f;
		float sineMagnitude = UnityEngine.Random.Range(0.3f, 0.9f);
		float moveTimer = 0f;
		this.poltergeistObject.transform.position = startPosition;
		// The sprite is placed first and made visible half a second later.
		yield return new WaitForSeconds(0.5f);
		this.poltergeistObject.color = Color.white;
		while (moveTimer < moveTime)
		{
			moveTimer += Time.deltaTime;
			float percent = moveTimer / moveTime;
			// Travels in a straight line plus a vertical bob of up to sineMagnitude, with a tilt
			// of up to ±30 degrees in step with the bob.
			this.poltergeistObject.transform.position = startPosition + percent * movement + Mathf.Sin(percent * sineCycles) * sineMagnitude * Vector3.up;
			this.poltergeistObject.transform.rotation = Quaternion.Euler(Mathf.Sin(percent * sineCycles) * 30f * Vector3.forward);
			yield return null;
		}
		// Snaps to the exact end point and hides the sprite, then parks it off-screen 0.75 seconds
		// later.
		this.poltergeistObject.transform.position = endPosition;
		this.poltergeistObject.color = Vector4.zero;
		yield return new WaitForSeconds(0.75f);
		this.poltergeistObject.transform.position = 99f * Vector3.one;
		this.waitToGeistRoutine = base.StartCoroutine(this.WaitToGeist());
		yield break;
	}

	public Transform lowerLeft;

	public Transform upperLeft;

	public Transform lowerRight;

	public Transform upperRight;

	public tk2dSprite poltergeistObject;

	/// <summary>
	/// Both handles are kept so the unlock path can stop whichever routine is running.
	/// </summary>
	private Coroutine waitToGeistRoutine;

	private Coroutine geistRoutine;
}
