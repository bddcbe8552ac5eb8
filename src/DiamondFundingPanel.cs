using UnityEngine;

/// <summary>
/// Offers the smallest diamond pack that covers the diamonds the player lacks. The purchase type
/// and item name go with the purchase, so analytics know what the diamonds were for.
/// </summary>
public class DiamondFundingPanel : AlertPanelScript
{
	public tk2dUIItem buyButton;

	public tk2dTextMesh diamondsText;

	public tk2dTextMesh priceText;

	private IAPItem iapItem = IAPItem.diamonds1;

	private PurchaseType purchaseType = PurchaseType.Unknown;

	private string itemName = string.Empty;

	protected override void Start()
	{
		if (buyButton != null)
		{
			buyButton.OnClick += BuyButtonHandler;
		}
		base.Start();
	}

	/// <summary>
	/// iJustEnough is the number of diamonds missing.
	/// </summary>
	public void InitializePanel(int iJustEnough, PurchaseType iPurchaseType, string iItemName)
	{
		purchaseType = iPurchaseType;
		itemName = iItemName;
		iapItem = Singleton<IAPModel>.instance.GetCheapDiamondPack(iJustEnough);
		if (diamondsText != null)
		{
			diamondsText.text = IAPModel.GetIAPAmount(iapItem) + string.Empty;
		}
		if (priceText != null)
		{
			priceText.text = Singleton<IAPModel>.instance.GetFormattedPrice(iapItem);
		}
	}

	private void BuyButtonHandler()
	{
		if (playClickSound)
		{
			AudioController.instance.PlaySound(SoundEnum.soundPurchase, null);
		}
		Singleton<IAPModel>.instance.PurchaseIAP(iapItem, purchaseType, itemName);
		// The panel closes at once; the diamonds arrive when the store confirms the purchase.
		SmallCloseButtonHandler();
	}
}
