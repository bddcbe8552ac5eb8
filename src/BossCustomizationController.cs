/*
 * Marks one customization as unlocked in the model, then raises GameController's
 * UnlockedCustomizationDelegate if anything is subscribed.
 */
using UnityEngine;

public class BossCustomizationController : Singleton<BossCustomizationController>
{
	#region Public Methods
	public void UnlockCustomization(BossCustomizationCategory iCategory, int iCustomization)
	{
		Singleton<BossCustomizationModel>.instance.GetCustomizationInfo(iCategory, iCustomization).SetToUnlocked();
		if (Singleton<GameController>.instance.UnlockedCustomizationDelegate != null)
			Singleton<GameController>.instance.UnlockedCustomizationDelegate(iCategory, iCustomization);
	}
	#endregion
}
