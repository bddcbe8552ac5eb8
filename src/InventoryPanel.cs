/*
 * Runs the weapon-part inventory panel: a 5 by 5 grid of InventoryPanelItem tiles, a detail area
 * for the selected part, and buy and sell buttons. Initialize localizes the labels, builds the
 * grid and selects Gold. Tiles call back into SelectedPart, which moves the selection bracket,
 * shows the part's sprite, name and prices, and enables the buttons. Buying and selling go through
 * WeaponModel and then refresh the selected tile's count and the sell button. Initialize must run
 * before any selection, because SelectedPart reads allItems.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryPanel : PanelScript
{
    public tk2dTextMesh                  titleText;
    public tk2dTextMesh                  buyText;
    public tk2dTextMesh                  sellText;
    public tk2dUIItem                    closeButton;
    public tk2dSprite                    selectedItemSprite;
    public tk2dTextMesh                  selectedPartText;
    public tk2dUIItem                    buyButton;
    public tk2dUIItem                    sellButton;
    public tk2dTextMesh                  buyPriceText;
    public tk2dTextMesh                  sellPriceText;
    public Transform                     panelItemsTransform;
    public GameObject                    inventoryPanelItemPrefab;

    /// <summary>
    /// Maps each part to its tile. Initialize fills it, and SelectedPart and the buy and sell
    /// handlers read it; indexing throws for a part that has no tile.
    /// </summary>
    private Dictionary<WeaponPartID, InventoryPanelItem>  allItems = new Dictionary<WeaponPartID, InventoryPanelItem>(Comparers.WeaponPartIDComparer);
    private WeaponPartID                 selectedPartID;
    /// <summary>
    /// Distance in local units between neighbouring tiles, both across and down.
    /// </summary>
    private readonly float               inventoryItemSpacing = 1.52f;
    private int                          currentItemBuyPrice;
    private int                          currentItemSellPrice;

    protected override void Awake()
    {
        base.Awake();

        closeButton.OnClick += () =>
        {
            this.Destroy();
        };

        buyButton.OnClick += this.BuyButtonClicked;
        sellButton.OnClick += this.SellButtonClicked;
    }

    public void Initialize()
    {
        LocalizationModel lm = Singleton<LocalizationModel>.instance;

        lm.SetFont(selectedPartText);
        
        lm.SetFont(titleText);
        titleText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("INVENTORY_TITLE");
        lm.SetFont(buyText);
        buyText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("BUY");
        lm.SetFont(sellText);
        sellText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("SELL");

        // Builds 25 tiles row by row, five per row, each for enum value i + 1 (1 to 25); for
        // example, i = 7 gives column 2, row 1 and local position (3.04, -1.52, 0), with rows
        // growing downward.
        for(int i = 0; i < 25; ++i){

            int column = i % 5;
            int row = i / 5;

            GameObject itemGO = (GameObject)Instantiate(inventoryPanelItemPrefab);
            itemGO.transform.SetParent(panelItemsTransform);
            itemGO.transform.localPosition = new Vector3(column * inventoryItemSpacing, row * -inventoryItemSpacing, 0);

            InventoryPanelItem itemScript = itemGO.GetComponent<InventoryPanelItem>();
            WeaponPartID weaponPartID = (WeaponPartID)(i + 1);
            itemScript.Initialize(weaponPartID, this);
            allItems[weaponPartID] = itemScript;
        }

        // On this first call selectedPartID already equals the new part, so the Gold bracket is
        // switched off and then straight back on.
        selectedPartID = WeaponPartID.Gold;
        this.SelectedPart(selectedPartID);
    }

    public void SelectedPart(WeaponPartID weaponPartID)
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        allItems[selectedPartID].bracket.SetActive(false);
        allItems[weaponPartID].bracket.SetActive(true);

        selectedPartID = weaponPartID;
        selectedItemSprite.SetSprite("weaponPart" + weaponPartID);
        selectedPartText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("WeaponPart" + weaponPartID);

        currentItemBuyPrice = Singleton<WeaponModel>.instance.GetWeaponPartBuyPrice(selectedPartID);
        currentItemSellPrice = Singleton<WeaponModel>.instance.GetWeaponPartSellPrice(selectedPartID);

        this.buyPriceText.text = currentItemBuyPrice.ToString();
        this.sellPriceText.text = currentItemSellPrice.ToString();

        // Buying is disabled for JoeBadge and whenever the player lacks the diamonds for the buy
        // price.
        Utils.SetEnableWithAlpha(this.buyButton, selectedPartID != WeaponPartID.JoeBadge && Singleton<PlayerModel>.instance.HaveEnoughDiamond(currentItemBuyPrice));
 
        this.UpdateSellButtonStatus();
    }

    private void UpdateSellButtonStatus()
    {
        // Selling is allowed only while at least one of the selected part is owned.
        Utils.SetEnableWithAlpha(this.sellButton, Singleton<WeaponModel>.instance.GetWeaponPartCount(selectedPartID) > 0);
    }

    private void BuyButtonClicked()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
        Singleton<WeaponModel>.instance.BuyWeaponPart(selectedPartID);
        // Refreshes the selected tile's count and the sell button, since buying changes how many
        // are owned.
        allItems[selectedPartID].UpdateCount();
        this.UpdateSellButtonStatus();
    }

    private void SellButtonClicked()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
        Singleton<WeaponModel>.instance.SellWeaponPart(selectedPartID);
        allItems[selectedPartID].UpdateCount();
        this.UpdateSellButtonStatus();
    }

    protected override void OnDestroy()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        base.OnDestroy();
    }
}
