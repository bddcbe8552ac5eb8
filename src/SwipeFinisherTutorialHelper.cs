/*
 * Loops a finger sprite along a swipe between two markers, easing it to a stop at the end.
 */
using UnityEngine;

public class SwipeFinisherTutorialHelper : MonoBehaviour
{
	private void Start()
	{
		this.difference = this.endPos.transform.localPosition - this.startPos.transform.localPosition;
		this.swipeTimer = -this.swipeTime;
	}

	private void Update()
	{
		this.swipeTimer += Time.deltaTime;
		if (this.swipeTimer > this.swipeTime)
		{
			this.swipeTimer = -this.swipeTime;
		}
		// With t = timer / swipeTime running from -1 to 1, the factor is (-t² + 2t + 1) / 2. That
		// gives -1 at t = -1, 0.5 at t = 0 and 1 at t = 1, so the finger starts one difference
		// before startPos and slows to a stop at endPos. A full cycle lasts 1.1 seconds.
		float num = this.swipeTimer / this.swipeTime;
		num *= num;
		num += 1f;
		num *= 0.5f;
		num = this.swipeTimer / this.swipeTime - num;
		num += 1f;
		this.finger.transform.localPosition = this.startPos.transform.localPosition + num * this.difference;
	}

	public GameObject finger;

	public Transform startPos;

	public Transform endPos;

	private float swipeTimer;

	private Vector3 difference;

	private float swipeTime = 0.55f;
}
