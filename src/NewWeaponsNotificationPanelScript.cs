/*
 * Alert panel that registers local notifications through LocalNotificationController just before
 * running the base hide-and-destroy logic.
 */
using UnityEngine;

public class NewWeaponsNotificationPanelScript : AlertPanelScript
{
	protected override void Start()
	{
		base.Start();
	}

	protected override void HideAndDestroyPanel()
	{
		this.AskForNotificationPermissions();
		base.HideAndDestroyPanel();
	}

	private void AskForNotificationPermissions()
	{
		Singleton<LocalNotificationController>.instance.RegisterLocalNotifications();
	}
}
