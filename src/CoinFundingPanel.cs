/*
 * Offers to cover a coin shortfall with diamonds. One of five Initialize methods records the
 * purchase kind, converts the coin price into a diamond price and fills in the description. The
 * buy handler then charges that price and hands the item to the receiver chosen by fpt. An
 * Initialize method must run before the button is pressed, since the handler reads the fields it
 * sets.
 */
using UnityEngine;

public class CoinFundingPanel : AlertPanelScript
{
	public tk2dUIItem buyButton;

	public tk2dTextMesh coinTitle;

	public tk2dTextMesh coinDec;

	public tk2dTextMesh diamondsText;

	public tk2dSprite wantToBuyIcon;

	/// <summary>
	/// Every Initialize method sets this to one hundredth of the coin amount, truncated, with a
	/// floor of 1.
	/// </summary>
	private int diamondCost = 1;

	private WeaponID weaponID;

	private WeaponPanelItem weaponItem;

	private BossCustomizationCategory category;

	private int customization = -1;

	private GameObject currentIconCollection;

	/// <summary>
	/// The weapon and customization panels set these two fields. The heart and edit panels leave
	/// them as they were, and both go to HaveEnoughDiamond with the price.
	/// </summary>
	private PurchaseType purchaseType = PurchaseType.Unknown;

	private string itemName = string.Empty;

	private FundingPanelType fpt;

	protected override void Start()
	{
		Singleton<LocalizationModel>.instance.SetFont(coinTitle);
		coinTitle.text = Singleton<LocalizationModel>.instance.GetLocalizedString("NEED_MORE_COINS");
		if (buyButton != null)
		{
			buyButton.OnClick += BuyButtonHandler;
		}
		base.Start();
	}

	public void InitializeWeaponPanel(WeaponPanelItem iWeapon)
	{
		fpt = FundingPanelType.Weapon;
		weaponItem = iWeapon;
		weaponID = weaponItem.weapon;
		purchaseType = PurchaseType.CoinWeapon;
		itemName = weaponID.ToString();
		WeaponInfo weaponInfo = Singleton<WeaponModel>.instance.GetWeaponInfo(weaponID);
		// Example: an unlockCost of 250 gives 2.5, cast to 2 diamonds; 80 gives 0.8, cast to 0,
		// which the check below raises to 1.
		diamondCost = (int)((float)weaponInfo.unlockCost * 0.01f);
		if (diamondCost < 1)
		{
			diamondCost = 1;
		}
		diamondsText.text = diamondCost + string.Empty;
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		instance.SetFont(coinDec);
		string text = instance.GetLocalizedString("COIN_FUNDING_DEC");
		string localizedString = instance.GetLocalizedString(weaponID.ToString() + "_WEAPON");
		// The localized template needs a '<' and a later '>'. Text before '<' and after '>' keeps
		// one inline tk2d color, and the marker between them is replaced by the weapon name in a
		// second color. Without '<', IndexOf returns -1 and Substring throws.
		text = "^C443036ff" + text.Substring(0, text.IndexOf("<")) + "^Cf6dd4eff" + localizedString + " ^C443036ff" + text.Substring(text.IndexOf(">") + 1);
		coinDec.text = text;
	}

	public void InitializeWeaponUpgradePanel(WeaponPanelItem iWeapon)
	{
		weaponItem = iWeapon;
		fpt = FundingPanelType.Upgrade;
		weaponID = iWeapon.weapon;
		purchaseType = PurchaseType.CoinWeapon;
		itemName = weaponID.ToString();
		WeaponInfo weaponInfo = Singleton<WeaponModel>.instance.GetWeaponInfo(weaponID);
		// Same conversion as the unlock panel, but it uses upgradeCost, and fpt Upgrade sends the
		// purchase to UpgradeThoughPanel.
		diamondCost = (int)((float)weaponInfo.upgradeCost * 0.01f);
		if (diamondCost < 1)
		{
			diamondCost = 1;
		}
		diamondsText.text = diamondCost + string.Empty;
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		instance.SetFont(coinDec);
		string text = instance.GetLocalizedString("COIN_FUNDING_DEC");
		string localizedString = instance.GetLocalizedString(weaponID.ToString() + "_WEAPON");
		text = "^C443036ff" + text.Substring(0, text.IndexOf("<")) + "^Cf6dd4eff" + localizedString + " ^C443036ff" + text.Substring(text.IndexOf(">") + 1);
		coinDec.text = text;
	}

	public void InitializeCustomizationPanel(BossCustomizationCategory iCategory, int iCustomization)
	{
		fpt = FundingPanelType.Customization;
		category = iCategory;
		customization = iCustomization;
		BossCustomizationInfo customizationInfo = Singleton<BossCustomizationModel>.instance.GetCustomizationInfo(iCategory, iCustomization);
		// A non-coin unlock type is only logged; setup still goes on using unlockPrice.
		if (customizationInfo.unlockType != CustomizationUnlockType.Coin)
		{
			Debug.LogError("ERROR: The unlock type is not coins");
		}
		// Must run before the SetSprite call below, because GetCurrentCollectionData reads the
		// collection loaded here.
		LoadCustomizationAtlas(iCategory);
		diamondCost = (int)((float)customizationInfo.unlockPrice * 0.01f);
		if (diamondCost < 1)
		{
			diamondCost = 1;
		}
		diamondsText.text = diamondCost + string.Empty;
		string customizationName = Singleton<BossCustomizationModel>.instance.GetCustomizationName(iCategory, iCustomization);
		purchaseType = PurchaseType.Customization;
		itemName = iCategory.ToString() + "." + iCustomization;
		wantToBuyIcon.SetSprite(GetCurrentCollectionData(), customizationName);
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		instance.SetFont(coinDec);
		string text = instance.GetLocalizedString("COIN_FUNDING_DEC");
		// The name key is the sprite name, an underscore, then the category name in upper case.
		string localizedString = instance.GetLocalizedString(customizationName + "_" + category.ToString().ToUpper());
		text = "^C443036ff" + text.Substring(0, text.IndexOf("<")) + "^Cf6dd4eff" + localizedString + " ^C443036ff" + text.Substring(text.IndexOf(">") + 1);
		instance.SetFont(coinDec);
		coinDec.text = text;
	}

	/// <summary>
	/// Heart and edit panels show a fixed description with no name spliced in.
	/// </summary>
	public void InitializeHeartPanel(int iCoinForHeart)
	{
		fpt = FundingPanelType.Heart;
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		instance.SetFont(coinDec);
		coinDec.text = instance.GetLocalizedString("HEART_FUNDING_DEC");
		diamondCost = (int)((float)iCoinForHeart * 0.01f);
		if (diamondCost < 1)
		{
			diamondCost = 1;
		}
		diamondsText.text = diamondCost + string.Empty;
	}

	public void InitializeEditPanel(int iCoinNeeded)
	{
		fpt = FundingPanelType.Paint;
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		instance.SetFont(coinDec);
		coinDec.text = instance.GetLocalizedString("EDIT_FUNDING_DEC");
		diamondCost = (int)((float)iCoinNeeded * 0.01f);
		if (diamondCost < 1)
		{
			diamondCost = 1;
		}
		diamondsText.text = diamondCost + string.Empty;
	}

	private void BuyButtonHandler()
	{
		if (playClickSound)
		{
			AudioController.instance.PlaySound(SoundEnum.soundPurchase, null);
		}
		// The price is deducted, logged and the item granted only when the player has enough
		// diamonds. fpt comes from whichever Initialize method ran last.
		if (Singleton<PlayerModel>.instance.HaveEnoughDiamond(diamondCost, true, purchaseType, itemName))
		{
			Singleton<PlayerModel>.instance.AddDiamond(-diamondCost);
			Singleton<AnalyticsModel>.instance.LogPurchaseItem("Coins", ResourceType.Diamond, diamondCost);
			switch (fpt)
			{
			case FundingPanelType.Weapon:
				Singleton<WeaponModel>.instance.BoughtThoughPanel(weaponItem);
				break;
			case FundingPanelType.Customization:
				Singleton<BossesPanel>.instance.BoughtThoughPanel(category, customization);
				break;
			case FundingPanelType.Heart:
				Singleton<PlayerModel>.instance.BoughtHeartsThoughPanel();
				break;
			case FundingPanelType.Paint:
				Singleton<HUD>.instance.weaponCustomizationPanel.BoughtCustomizationThoughPanel();
				break;
			case FundingPanelType.Upgrade:
				Singleton<WeaponModel>.instance.UpgradeThoughPanel(weaponItem);
				break;
			}
		}
		// Runs on both branches, so the panel closes even when the purchase is refused.
		SmallCloseButtonHandler();
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	private void LoadCustomizationAtlas(BossCustomizationCategory iCategory)
	{
		// For a category X, loads the prefab "Collections/BossXIconCollection
		// Data/BossXIconCollection" and the texture "atlas0" from the same folder. The texture
		// goes on the collection's first material.
		string text = "Boss" + iCategory.ToString() + "IconCollection";
		currentIconCollection = Resources.Load("Collections/" + text + " Data/" + text) as GameObject;
		Texture mainTexture = Resources.Load("Collections/" + text + " Data/atlas0") as Texture;
		currentIconCollection.GetComponent<tk2dSpriteCollectionData>().materials[0].mainTexture = mainTexture;
	}

	private void UnloadCurrentCustomizationAtlas()
	{
		Resources.UnloadAsset(currentIconCollection.GetComponent<tk2dSpriteCollectionData>().materials[0].mainTexture);
		currentIconCollection = null;
	}

	private tk2dSpriteCollectionData GetCurrentCollectionData()
	{
		tk2dSpriteCollectionData result = null;
		// Returns null when the loaded object has no tk2dSpriteCollectionData.
		if ((bool)currentIconCollection.GetComponent<tk2dSpriteCollectionData>())
		{
			result = currentIconCollection.GetComponent<tk2dSpriteCollectionData>();
		}
		return result;
	}
}
