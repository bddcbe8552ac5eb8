using UnityEngine;

public class SpaceScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Sways up to 6 degrees and drifts up to 0.3 units on each axis; the different frequencies
		// keep the motion from repeating in an obvious way.
		transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Sin(Time.time * 0.5f) * 6f));
		transform.localPosition = new Vector3(Mathf.Sin(Time.time * 0.3f) * 0.3f, Mathf.Sin(Time.time * 0.4f) * 0.3f, 0f);
	}
}
