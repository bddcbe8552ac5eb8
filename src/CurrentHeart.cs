/*
 * Shows the player's heart count. OnEnable subscribes to the heart delegate and OnDisable
 * unsubscribes, so the label tracks changes only while active.
 */
using UnityEngine;

public class CurrentHeart : MonoBehaviour
{
	public tk2dTextMesh heartText;
	
	private void Start ()
	{
		if (heartText == null) {Debug.LogError("Cannot find tk2dTextMesh component for CurrentHeart on GameObject: " + gameObject.name);}
	}
	
	private void OnEnable()
	{
		Singleton<GameController>.instance.HeartUpdatedDelegate += UpdateHeart;
		// Sets the label right away from the model, because the delegate only fires on later
		// changes.
		UpdateHeart((int)Singleton<PlayerModel>.instance.hearts, 0);
	}
	
	private void OnDisable()
	{
		// Skips unsubscribing when the controller instance is no longer available.
		if (Singleton<GameController>.instance != null)
		{
			Singleton<GameController>.instance.HeartUpdatedDelegate -= UpdateHeart;
		}
	}
	
	private void UpdateHeart(int heart, int increment)
	{
		if (heartText != null)
		{
			heartText.text = heart.ToString();
		}
	}
}
