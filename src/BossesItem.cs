using UnityEngine;

/// <summary>
/// Item script. This class handle the functions of boss customization items.
/// </summary>
public class BossesItem: MonoBehaviour {
    public tk2dSprite mainIcon;     // icon of the item
    public tk2dSprite headIcon;     // icon of the head of the boss

    public UIButton selectButton;   // button that the user click to select of equip the item
    public UIButton buyButton;      // button that the user click to spend currency to unlock the item

    public GameObject buyIcon;          // icon that indictes the item is not yet unlocked (on the right side of the item)
    public GameObject selectorIcon;     // icon that indictes the item is selected (on the left side of the item)
    public GameObject lockedIcon;       // icon that indictes the item is locked (on the buy button)
    public GameObject newIcon;          // icon that indictes the item is newly unlocked (on the right side of the item)
    public GameObject buyButtonCostIcon; // icon that indictes the currency(coin, diamond or trophy) that will be used to buy the item (on the buy button)

    public tk2dTextMesh itemNum;        // number of the item
    public tk2dTextMesh buyButtonCost;  // txt of the unlock cost, used on buy button
    public tk2dTextMesh buyButtonTitle; // txt to indicate the user can buy the item, used on buy button
    public tk2dTextMesh itemName;       // txt that indicate the title of the item

    public BossCustomizationCategory category { get; private set; } // category of the item
    public int customization { get; private set; }                  // type id of this item

    // Use this for initialization
    void Start () {
        // Delegates are added once per Start. Initialize can be called again to reuse the item
        // without adding them twice.
        selectButton.AddInputDelegate(SelectedButtonClicked);
        buyButton.AddInputDelegate(BuyButtonClicked);
        // GameController.instance must exist before this item's Start runs. The handler stays
        // registered until the matching removal.
        GameController.instance.LanguageChangedDelegate += UpdateLocalization;
    }

    void Destroy()
    {
        GameController.instance.LanguageChangedDelegate -= UpdateLocalization;
    }

    private void OnDestroy()
    {
        // The controller may already be gone during scene teardown or on quit.
        if (GameController.instance != null)
        {
            Destroy();
        }
    }

    /// <summary>
    /// Init the item with necesaary info
    /// </summary>
    /// <param name="iItemNum">the index number of the item itself for displaying purpose</param>
    /// <param name="iInfo">the script that has all the info of the item</param>
    public void Initialize(int iItemNum, BossCustomizationInfo iInfo)
    {
        category = iInfo.categoryID;     // which category that this item belongs to
        customization = iInfo.customizationID;   // the type of this item

        itemNum.text = iItemNum + "";

        // Called after category and customization are set, because the item name key is derived
        // from them.
        UpdateLocalization(Language.English); // init language to English

        if (iInfo.isUnlocked)
        {
            Unlocked();
        }
        else
        {
            LockedBy(iInfo.unlockType, iInfo.unlockPrice);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Indicate the item is unlocked
    /// </summary>
    public void Unlocked()
    {
        ShowBuyButton(false);
    }

    /// <summary>
    /// Indicate the item is locked, should be unlocked with the given unlock type and price
    /// </summary>
    /// <param name="iType"></param>
    /// <param name="iPrice"></param>
    public void LockedBy(CustomizationUnlockType iType, int iPrice)
    {
        string icon = string.Empty;
        string cost = string.Empty;
        // The icon sprite, the cost font and the cost text are all set per currency, so a new
        // unlock type needs all three here.
        switch (iType)
        {
            case CustomizationUnlockType.Coin:
                icon = "goldIcon";
                buyButtonCost.font = LocalizationModel.instance.GetFontData(LocalizationModel.GHFont.CooperGoldCoin);
                cost = iPrice + "";
                break;

            case CustomizationUnlockType.Diamond:
                icon = "diamondIcon";
                buyButtonCost.font = LocalizationModel.instance.GetFontData(LocalizationModel.GHFont.BlueDiamond);
                cost = iPrice + "";
                break;

            case CustomizationUnlockType.Trophy:
                icon = "BossTrophyIcon";
                buyButtonCost.font = LocalizationModel.instance.GetFontData(LocalizationModel.GHFont.RobotoWhite);
                // Trophies show progress rather than a bare price, e.g. 3 owned of 10 needed reads
                // "3 / 10".
                cost = PlayerModel.instance.bossTrophies + " / " + iPrice;
                break;
        }

        Utils.ChangeSprite(buyButtonCostIcon, icon);
        buyButtonCost.text = cost;
    }

    #region Show/Hide element

    public void ShowBuyButton(bool iShow)
    {
        buyButton.gameObject.SetActive(iShow);
        // The title is refreshed even when hiding, so it is already current if the button is shown
        // again later.
        buyButtonTitle.text = LocalizationModel.instance.GetLocalizedString("BUY");
    }
    public void ShowBuyIcon(bool iShow)
    {
        buyIcon.SetActive(iShow);
    }
    public void ShowNewIcon(bool iShow)
    {
        newIcon.SetActive(iShow);
    }
    public void ShowSelector(bool iShow)
    {
        selectorIcon.SetActive(iShow);
    }
    public void ShowLockedIcon(bool iShow)
    {
        lockedIcon.SetActive(iShow);
    }

    #endregion

    #region Button Selectors

    /// <summary>
    /// Button function when user click to select the item
    /// </summary>
    private void SelectedButtonClicked(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The visibility of the buy icon decides the flag passed to the panel. It is true only
            // while the buy icon is hidden.
            if (!buyIcon.activeSelf)
            {
                BossesPanel.instance.ClickOn(category, customization, true);
            }
            else
            {
                BossesPanel.instance.ClickOn(category, customization, false);
            }
        }
    }

    /// <summary>
    /// Button function when user click to unlock the item
    /// </summary>
    private void BuyButtonClicked(ref POINTER_INFO ptr)
    {
        // activeInHierarchy is used, so taps are ignored when the buy icon or any of its parents
        // is inactive, not just the icon itself.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && buyIcon.activeInHierarchy)
        {
            BossesPanel.instance.WantToBuy(category, customization);
        }
    }

    #endregion

    #region Load image

    /// <summary>
    /// Load images by given sprite sheet, category and sprite name for the item preview
    /// </summary>
    /// <param name="iData">given sheet</param>
    /// <param name="iCategory">category of the item</param>
    /// <param name="iSpriteName">sprite name of the item</param>
    public void LoadImage(tk2dSpriteCollectionData iData, BossCustomizationCategory iCategory, string iSpriteName)
    {
        // Sprite names follow "Icon_<category>_<name>", e.g. category Hat with name A gives
        // "Icon_Hat_A". Each category's head uses "Icon_<category>_HEAD" in the same collection.
        mainIcon.SetSprite(iData, "Icon_" + iCategory + "_" + iSpriteName);
        headIcon.SetSprite(iData, "Icon_" + iCategory + "_" + "HEAD");
    }

    /// <summary>
    /// Unload what is in the item
    /// </summary>
    public void UnloadImage()
    {
        // Both icons are pointed at the shared white pixel so they no longer reference the item's
        // sprite collection.
        mainIcon.SetSprite(GameModel.instance.whitePixelCollection, "whitepixel");
        headIcon.SetSprite(GameModel.instance.whitePixelCollection, "whitepixel");
    }

    #endregion

    public void UpdateLocalization(Language iLanguage)
    {
        LocalizationModel model = LocalizationModel.instance;
        // change font
        model.SetFont(buyButtonTitle, false);
        model.SetFont(itemName, false);

        // change txt
        buyButtonTitle.text = model.GetLocalizedString("BUY");

        string key = string.Empty;
        // This switch depends on category and customization, so Initialize must set them before
        // calling this method. An unlisted category leaves key empty and the lookup becomes "_"
        // plus the category name.
        switch (category)
        {
            case BossCustomizationCategory.Beard:
                key += ((BeardID)customization);
                break;
            case BossCustomizationCategory.Clothes:
                key += ((ClothingID)customization);
                break;
            case BossCustomizationCategory.Eye:
                key += ((EyeID)customization);
                break;
            case BossCustomizationCategory.Glasses:
                key += ((GlassesID)customization);
                break;
            case BossCustomizationCategory.Hair:
                key += ((HairID)customization);
                break;
            case BossCustomizationCategory.Hat:
                key += ((HatID)customization);
                break;
            case BossCustomizationCategory.Mouth:
                key += ((MouthID)customization);
                break;
            case BossCustomizationCategory.Nose:
                key += ((NoseID)customization);
                break;
            case BossCustomizationCategory.Shoe:
                key += ((ShoeID)customization);
                break;
            case BossCustomizationCategory.Skin:
                key += ((SkinID)customization);
                break;
        }

        // Keys are built from the enum name of the id, so renaming an enum member changes which
        // localized string is looked up. Any id whose name is "None" shares one key across all
        // categories, not one per category.
        if (key.Equals("None"))
        {
            key = "None_WeaponCustomization";
        }
        else
        {
            // Worked example: a Hat item whose HatID name is Foo gives the key "Foo_HAT". An id
            // with no matching enum member is formatted as its number, e.g. "7_HAT".
            key = key + "_" + category.ToString().ToUpper();
        }

        itemName.text = model.GetLocalizedString(key);
    }
}
