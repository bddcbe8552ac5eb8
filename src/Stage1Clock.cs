using UnityEngine;

public class Stage1Clock : MonoBehaviour
{
	public GameObject hourHand;
	public GameObject minuteHand;

	// Use this for initialization
	void Start ()
	{
		// Updates the clock every 20 seconds
		InvokeRepeating("UpdateClock", 0.0f, 20.0f);
	}
	
	private void UpdateClock()
	{
		System.DateTime date = System.DateTime.Now;
		
		// Update the HourHand
		float hAngle = date.Hour % 12;
		// Hour hand snaps to whole hours, 30 degrees each, turning clockwise; at 15:40 it points
		// at 3.
		hourHand.gameObject.transform.localRotation = Quaternion.Euler(-30.0f * hAngle * Vector3.forward);
		
		// Update the MinuteHand
		float mAngle = date.Minute;
		// 6 degrees per minute; seconds are ignored, so a 20-second refresh is enough.
		minuteHand.gameObject.transform.localRotation = Quaternion.Euler(-6.0f * mAngle * Vector3.forward);
	}

	// Blows up the Time House
	public void BlowUpClock()
	{
		// The hands spin opposite ways, one turn per 0.25 seconds, until the clock is destroyed 3
		// seconds later.
		LeanTween.rotateAroundLocal(hourHand.gameObject, Vector3.forward, 360.0f, 0.25f).setLoopClamp();
		LeanTween.rotateAroundLocal(minuteHand.gameObject, Vector3.forward, -360.0f, 0.25f).setLoopClamp();

		Invoke("DestroyClock", 3.0f);
	}

	// Destroys the Clock after blowing up
	private void DestroyClock()
	{
		Destroy(gameObject);
	}
}
