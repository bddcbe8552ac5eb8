/*
 * Makes a sprite breathe by scaling its y axis along a sine wave once per breathTime seconds.
 * Height swings between 1 - breathAmp and 1 + breathAmp, which is 0.7 to 1.3 by default.
 */
using UnityEngine;

public class SleepingDragonScript : MonoBehaviour
{
	public float breathAmp = 0.3f;
	public float breathTime = 3;
	
	private float currentSinPos;
	private tk2dSprite dragonSprite;

	void Start()
	{
		dragonSprite = GetComponent<tk2dSprite>();
	}

	void Update()
	{
		currentSinPos += Time.deltaTime/breathTime;
		if(currentSinPos > 1)
		{
			currentSinPos --;
		}
		
		float temp = Mathf.Sin(0.017453292f * (currentSinPos*360));
		
		dragonSprite.scale = new Vector3(1, 1 + breathAmp * temp, 1);
	}

	void Destroy()
	{
	}
}
