using UnityEngine;

public class SheildSphereDimScript : MonoBehaviour
{
	float texOffsetVar = 3;
	float rotOffsetVar = 2;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Adds a fixed 2 degrees per frame, so spin speed follows frame rate.
		transform.localEulerAngles = new Vector3(0,0,transform.localEulerAngles.z + rotOffsetVar);

		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2( 0, Mathf.Sin(Time.time) * texOffsetVar));
	}
}
