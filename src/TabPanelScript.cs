/*
 * Plays the UI click sound whenever a tab changes.
 */
using UnityEngine;

public class TabPanelScript : MonoBehaviour
{
	public void OnTabChange()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
	}
}
