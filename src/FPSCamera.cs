/*
 * Singleton holding the FPS camera; cameraPos gives its position, or zero when no camera is
 * assigned.
 */
using UnityEngine;

public class FPSCamera : Singleton<FPSCamera>
{
	public new Camera camera;

	public Vector3 cameraPos
	{
		get
		{
			return (!(camera == null)) ? camera.transform.position : Vector3.zero;
		}
	}
}
