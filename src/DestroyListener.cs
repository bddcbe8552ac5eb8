using UnityEngine;

/// <summary>
/// Destroys its own object once the object it observes has been destroyed, e.g. the empty holder
/// of a splatter object.
/// </summary>
public class DestroyListener : MonoBehaviour
{
	public GameObject observedComponent;

	void Update()
	{
		if (observedComponent == null)
		{
			Destroy(gameObject);
		}
	}
}
