/*
 * Displays the starter pack offer with its price, contents and a countdown to expiry, and starts
 * the purchase when tapped. Setup runs one second after Start; from then the price reloads
 * whenever IAPModel raises its loaded event and the countdown refreshes every ten seconds. Owners
 * can hook purchasedAction and expiredAction, and the store panel uses expiredAction to remove
 * this button from its list.
 */
using System;
using UnityEngine;

public class StarterPackButton : MonoBehaviour
{
	public UIButton purchaseButton;
	public tk2dUIItem purchaseTKButton;
	public tk2dTextMesh priceText;
	public tk2dTextMesh timeLeftText;
	private DateTime expireTime;
	public tk2dTextMesh diamondText;
	public tk2dTextMesh heartText;
	public tk2dTextMesh coinText;
	public tk2dTextMesh weaponPartText;
	public Action purchasedAction;
	public Action expiredAction;
	private TimeSpan timeLeft;
	/// <summary>
	/// Weapon part count shown in the contents; the diamond, heart and coin counts come from the
	/// first entry of the ServerVarsModel reward arrays.
	/// </summary>
	private readonly int weaponPartReward = 15;

	void Start()
	{
		Invoke("Init", 1f);
	}

	private void Init()
	{
		// The price is blanked, then LoadPrice runs now and again on each IAP loaded event, so a
		// price that arrives later still appears.
		priceText.text = string.Empty;
		IAPModel.iAPLoadedDelegate += LoadPrice;
		LoadPrice();
		expireTime = Singleton<PlayerModel>.instance.starterPackExpireTime;
		InvokeRepeating("UpdateTimeLeft", 0f, 10f);
		diamondText.text = ServerVarsModel.specialIAPRewards[0].ToString() + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("DIAMONDS");
		heartText.text = ServerVarsModel.specialIAPHeartRewards[0].ToString() + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("HEARTS");
		coinText.text = ServerVarsModel.specialIAPCoinRewards[0].ToString() + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("COINS");
		weaponPartText.text = weaponPartReward.ToString() + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("WEAPON_PARTS");
		// Either button type may be assigned; whichever is present gets the purchase handler.
		if (purchaseButton != null)
		{
			purchaseButton.AddInputDelegate(PurchaseButtonPressed);
		}
		if (purchaseTKButton != null)
		{
			purchaseTKButton.OnClick += PurchaseButtonPressed;
		}
	}

	private void LoadPrice()
	{
		priceText.text = Singleton<IAPModel>.instance.GetFormattedPrice(IAPItem.special1);
	}

	private void OnDestroy()
	{
		IAPModel.iAPLoadedDelegate -= LoadPrice;
	}

	private void UpdateTimeLeft()
	{
		// Remaining time is measured against UTC. Once it reaches zero the repeating refresh is
		// cancelled and expiredAction fires once; otherwise the label shows hours and minutes, so
		// 5 hours 7 minutes reads "5:7".
		timeLeft = expireTime - DateTime.UtcNow;
		if (timeLeft <= TimeSpan.Zero)
		{
			CancelInvoke("UpdateTimeLeft");
			if (expiredAction != null)
			{
				expiredAction();
			}
		}
		else
		{
			timeLeftText.text = timeLeft.Hours.ToString() + ":" + timeLeft.Minutes;
		}
	}

	private void PurchaseButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PurchaseButtonPressed();
		}
	}

	/// <summary>
	/// Plays the purchase sound, asks IAPModel to buy the special1 item, then calls purchasedAction
	/// right after PurchaseIAP returns.
	/// </summary>
	private void PurchaseButtonPressed()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
		Singleton<IAPModel>.instance.PurchaseIAP(IAPItem.special1, PurchaseType.Bank, IAPItem.special1.ToString());
		if (purchasedAction != null)
		{
			purchasedAction();
		}
	}
}
