/*
 * Pulses local scale around the starting scale: x grows by |sin t| times xScale, and y by |sin t|
 * or, with yIsDifferentPhase, |cos t| times yScale.
 */
using UnityEngine;

public class AutoSineScale : MonoBehaviour
{

	public bool yIsDifferentPhase = false;

	private float sineTimer = 0;
	private Vector3 startScale;

	public float xScale = 1;
	/// <summary>
	/// A negative default makes height shrink as width grows; at |sin| = 1, y ends one unit below
	/// its start.
	/// </summary>
	public float yScale = -1;
	public float sineSpeed = 1;

	void Start()
	{
		startScale = transform.localScale;
	}

	void Update()
	{
		sineTimer += sineSpeed * Time.deltaTime;

		if (yIsDifferentPhase)
		{
			transform.localScale = (startScale + Mathf.Abs(Mathf.Sin(sineTimer)) * xScale * Vector3.right) + Mathf.Abs(Mathf.Cos(sineTimer)) * yScale * Vector3.up;
		}
		else
		{
			transform.localScale = (startScale + Mathf.Abs(Mathf.Sin(sineTimer)) * xScale * Vector3.right) + Mathf.Abs(Mathf.Sin(sineTimer)) * yScale * Vector3.up;
		}
	}

}
