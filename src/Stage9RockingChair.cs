/*
 * After a random wait of 5 to 15 seconds, rocks the object about z by up to 3.1 degrees for two to
 * four full sine cycles. It then resets the rotation and waits again.
 */
using System;
using System.Collections;
using UnityEngine;

public class Stage9RockingChair : MonoBehaviour
{
	private void Start()
	{
		base.StartCoroutine(this.WaitToRock());
	}

	private IEnumerator WaitToRock()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 15f));
		base.StartCoroutine(this.RockChair());
		yield break;
	}

	private IEnumerator RockChair()
	{
		// Counts down from n × 2π at 1.4 per second: two cycles take about 9 seconds, and ending
		// near zero puts the chair near rest.
		float sineTimer = (float)UnityEngine.Random.Range(2, 5) * 2f * 3.1415927f;
		while (sineTimer > 0f)
		{
			sineTimer -= this.sineSpeed * Time.deltaTime;
			base.transform.localRotation = Quaternion.Euler(Mathf.Sin(sineTimer) * this.rockAmount * Vector3.forward);
			yield return null;
		}
		base.transform.localRotation = Quaternion.identity;
		base.StartCoroutine(this.WaitToRock());
		yield break;
	}

	private float rockAmount = 3.1f;

	private float sineSpeed = 1.4f;
}
