/*
 * Shows the player's gold in a text mesh. It listens to the controller's gold delegate only while
 * enabled, so disabled labels get no updates.
 */
using UnityEngine;

public class CurrentGold : MonoBehaviour 
{
	public tk2dTextMesh goldText;
	
	private void Start ()
	{
		if (goldText == null) {Debug.LogError("Cannot find tk2dTextMesh component for CurrentGold on GameObject: " + gameObject.name);}
	}
	
	private void OnEnable()
	{
		Singleton<GameController>.instance.GoldUpdatedDelegate += UpdateGold;
		// Fills in the current gold at once. The added argument is not used for display.
		UpdateGold((int)Singleton<PlayerModel>.instance.gold, 0);
	}
	
	private void OnDisable()
	{
		// Checks that the controller still exists before unsubscribing, since it may already be
		// destroyed at shutdown.
		if (Singleton<GameController>.instance != null)
		{
			Singleton<GameController>.instance.GoldUpdatedDelegate -= UpdateGold;
		}
	}
	
	private void UpdateGold(int gold, int added)
	{
		if (goldText != null)
		{
			goldText.text = gold.ToString();
		}
	}
	
}
