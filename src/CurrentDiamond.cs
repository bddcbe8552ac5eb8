/*
 * Keeps a text mesh showing the player's diamond count. It subscribes to the controller's diamond
 * delegate while enabled and unsubscribes when disabled.
 */
using UnityEngine;

public class CurrentDiamond : MonoBehaviour
{
	public tk2dTextMesh diamondText;
	
	private void Start ()
	{
		if (diamondText == null) {Debug.LogError("Cannot find tk2dTextMesh component for CurrentDiamond on GameObject: " + gameObject.name);}
	}
	
	private void OnEnable()
	{
		Singleton<GameController>.instance.DiamondUpdatedDelegate += UpdateDiamond;
		// Shows the current count as soon as the object is enabled, without waiting for the next
		// update event.
		UpdateDiamond((int)Singleton<PlayerModel>.instance.diamonds, 0);
	}
	
	private void OnDisable()
	{
		// The controller may be gone already during teardown, so the unsubscribe only runs when it
		// still exists.
		if (Singleton<GameController>.instance != null)
		{
			Singleton<GameController>.instance.DiamondUpdatedDelegate -= UpdateDiamond;
		}
	}
	
	private void UpdateDiamond(int diamond, int increment)
	{
		if (diamondText != null)
		{
			diamondText.text = diamond.ToString();
		}
	}
}
