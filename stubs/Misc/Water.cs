// Stand-in for the 2D water script Water (Splash, SetTopOffset, meshTopOffset): the water surface is not drawn
// or simulated; the top offset and the splashes asked for are kept.
using UnityEngine;

public class Water : MonoBehaviour
{
	public float meshTopOffset;

	int splashCount;
	float lastSplashX;
	float lastSplashVelocity;

	public void SetTopOffset(float offset)
	{
		meshTopOffset = offset;
	}

	public void Splash(float xpos, float velocity)
	{
		splashCount++;
		lastSplashX = xpos;
		lastSplashVelocity = velocity;
	}
}
