// Stand-in for 2D Toolkit's tk2dUILayout: a UI block with local bounds bMin..bMax (kept as set; nothing is laid out).
using UnityEngine;

public class tk2dUILayout : MonoBehaviour
{
	public Vector3 bMin;
	public Vector3 bMax;

	public Vector3 GetMinBounds()
	{
		return bMin;
	}

	public Vector3 GetMaxBounds()
	{
		return bMax;
	}
}
