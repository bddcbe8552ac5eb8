/*
 * Listens for touches on the sibling TouchableObject and logs an error-level message when a touch
 * ends; Destroy removes the handler that Start registered.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour
{
	private TouchableObject toucher;

	private void Start()
	{
		toucher = GetComponent<TouchableObject>();
		if ((bool)toucher)
		{
			toucher.touchEventDelegate += Touched;
		}
	}

	private void Destroy()
	{
		if ((bool)toucher)
		{
			toucher.touchEventDelegate -= Touched;
		}
	}

	public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition)
	{
		if (iTouchType == TouchType.Ended)
		{
			Debug.LogError("Coin");
		}
	}
}
