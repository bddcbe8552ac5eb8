/*
 * Builds the store's scroll list at Start in a fixed order: bird game, crown boss, an optional
 * starter pack, free diamonds, the social media entry when any bonus is unclaimed, then IAP
 * packages. The entries are existing scene objects returned by the Instantiate helpers, not new
 * copies. The list's position and viewable area are taken from the main menu's weapon list, with
 * separate values on iPad. The panel also sells hearts for coins and opens the inventory.
 */
using System;
using UnityEngine;

public class StorePanel : MonoBehaviour
{
	public UIScrollList storeScollList;
	public GameObject birdGameButton;
	public GameObject crownBossButton;
	public GameObject freeDiamondsPrefab;
	public GameObject IAPpackagesPrefab;
	public GameObject socialMediaPrefab;
	public GameObject birdGameButtonGO;
	public GameObject crownBossButtonGO;
	public GameObject starterPackGO;
	public GameObject freeDiamondsGO;
	public GameObject IAPpackagesGO;
	public GameObject socialMediaGO;
	public Transform bottomMaskTransform;
	public tk2dUIItem buyHeartButton;
	public tk2dUIItem inventoryButton;
	public tk2dTextMesh heartsPriceText;
	private UIListItemContainer starterPackButtonListItem;

	private void Awake()
	{
		buyHeartButton.OnClick += BuyHearts;
		inventoryButton.OnClick += delegate
		{
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
			Singleton<PanelModel>.instance.CreateInventoryPanel();
		};
	}

	private void Update()
	{
	}

	private void Start()
	{
		// On iPad the list uses the iPad position and viewable area and the bottom mask is moved
		// to y -8.31.
		if (GameModel.IsIPad())
		{
			storeScollList.transform.localPosition = Singleton<HUD>.instance.mainMenu.weaponScrollListPositionIpad;
			storeScollList.viewableArea = Singleton<HUD>.instance.mainMenu.weaponScrollListViewableAreaIpad;
			Vector3 localPosition = bottomMaskTransform.localPosition;
			localPosition.y = -8.31f;
			bottomMaskTransform.localPosition = localPosition;
		}
		else
		{
			storeScollList.transform.localPosition = Singleton<HUD>.instance.mainMenu.weaponScrollListPosition;
			storeScollList.viewableArea = Singleton<HUD>.instance.mainMenu.weaponScrollListViewableArea;
		}
		storeScollList.AddItem(BirdGameInstantiate());
		storeScollList.AddItem(CrownBossInstantiate());
		// The starter pack is listed only while its expiry time is still ahead and the pack has
		// not been bought.
		if (Singleton<PlayerModel>.instance.starterPackExpireTime >= DateTime.UtcNow && !Singleton<IAPModel>.instance.BoughtStarterPack())
		{
			SetStarterPack();
		}
		storeScollList.AddItem(FreeDiamondInstantiate());
		// flag stays true only if every social bonus is claimed; a single zero clears it and the
		// social entry is added. With an empty bonus list, flag stays true and no social entry is
		// shown.
		bool flag = true;
		int[] array = Singleton<SocialMediaModel>.instance.socialMediaBonuses.ToArray();
		foreach (int num in array)
		{
			if (num == 0)
			{
				flag = false;
			}
		}
		if (!flag)
		{
			storeScollList.AddItem(SocialInstantiate());
		}
		storeScollList.AddItem(IAPInstantiate());
		// The heart price is read here and again after each purchase in BuyHearts.
		heartsPriceText.text = Singleton<PlayerModel>.instance.GetCoinCostForHearts().ToString();
	}

	private GameObject BirdGameInstantiate()
	{
		return birdGameButtonGO;
	}

	private GameObject CrownBossInstantiate()
	{
		return crownBossButtonGO;
	}

	/// <summary>
	/// Keeps the list item so RemoveStarterPackButton can take it out when the pack's countdown
	/// reaches zero.
	/// </summary>
	private void SetStarterPack()
	{
		starterPackButtonListItem = starterPackGO.GetComponent<UIListItemContainer>();
		storeScollList.AddItem(starterPackButtonListItem);
		starterPackButtonListItem.gameObject.GetComponent<StarterPackButton>().expiredAction += RemoveStarterPackButton;
	}

	private GameObject FreeDiamondInstantiate()
	{
		return freeDiamondsGO;
	}

	private GameObject SocialInstantiate()
	{
		return socialMediaGO;
	}

	private GameObject IAPInstantiate()
	{
		return IAPpackagesGO;
	}

	private void BuyHearts()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		Singleton<PlayerModel>.instance.BuyHearts();
		heartsPriceText.text = Singleton<PlayerModel>.instance.GetCoinCostForHearts().ToString();
	}

	public void ShowScrollList(bool iShow)
	{
		storeScollList.gameObject.SetActive(iShow);
	}

	/// <summary>
	/// Does nothing if the starter pack was never added to the list.
	/// </summary>
	public void RemoveStarterPackButton()
	{
		if (starterPackButtonListItem != null)
		{
			storeScollList.RemoveItem(starterPackButtonListItem, true);
		}
	}
}
