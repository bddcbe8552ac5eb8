/*
 * Lets the player pick, buy and apply a blood option. Awake pairs each BloodID with its list item,
 * takes the model's dictionary by reference and marks the applied option as selected. Selecting a
 * row moves the highlight and switches the footer between a diamond price, a gold price and the
 * apply label. The apply button applies, buys and applies, or buys nothing, then closes this panel
 * and the main menu. Unlocks are written into the shared BloodCustomizationInfo objects, so the
 * model's save data includes them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodCustomizationPanel : PanelScript
{
    public tk2dUIItem smallCloseButton;
    public tk2dUIItem applyButton;
    public tk2dTextMesh applyText;
    public tk2dTextMesh buyText;

    public tk2dTextMesh diamondCostText;
    public tk2dSprite diamondIcon;
    public tk2dTextMesh goldCostText;
    public tk2dSprite goldIcon;
    public tk2dTextMesh titleText;
    public tk2dTextMesh panelText;

    public BloodCustomizationPanelListItem noBloodButton;
    public BloodCustomizationPanelListItem redBloodButton;
    public BloodCustomizationPanelListItem blackBloodButton;
    public BloodCustomizationPanelListItem zombieBloodButton;
    public BloodCustomizationPanelListItem gearBloodButoon;
    public BloodCustomizationPanelListItem rainbowBloodButton;

    /// <summary>
    /// Maps each BloodID to its row. Awake fills it with the six options the model seeds.
    /// </summary>
    private Dictionary<BloodID, BloodCustomizationPanelListItem> bloodDict = new Dictionary<BloodID, BloodCustomizationPanelListItem>();
    Dictionary<BloodID, BloodCustomizationInfo> bloodCustomizationInfo;
    /// <summary>
    /// ID of the highlighted row, which the apply button acts on. It starts as the applied option.
    /// </summary>
    BloodID currID;

    protected override void Awake()
    {
        smallCloseButton.OnClick += CloseButtonClicked;
        applyButton.OnClick += ApplyButtonClicked;

        bloodDict.Add(BloodID.None, noBloodButton);
        bloodDict.Add(BloodID.Red, redBloodButton);
        bloodDict.Add(BloodID.Black, blackBloodButton);
        bloodDict.Add(BloodID.Zombie, zombieBloodButton);
        bloodDict.Add(BloodID.Gear, gearBloodButoon);
        bloodDict.Add(BloodID.Rainbow, rainbowBloodButton);

        foreach(var entry in bloodDict)
        {
            entry.Value.Initialize(entry.Key, this);
        }
        bloodCustomizationInfo = Singleton<BloodCustomizationModel>.instance.bloodCustomizationInfo;
        currID = Singleton<GameModel>.instance.optionBloodID;
        // Indexing throws if the applied BloodID is missing from either dictionary.
        bloodDict[currID].SetSelected(true);
        SetVisibility(bloodCustomizationInfo[currID]);

        UpdateLanguage();

        // Base Awake runs last, after the rows and texts are set up.
        base.Awake();
    }

    public void BloodSelected(BloodID id)
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        // The old highlight is turned off before currID changes, so only one row stays
        // highlighted.
        bloodDict[currID].selectedSprite.SetActive(false);
        currID = id;
        var bloodInfo = bloodCustomizationInfo[currID];
        SetVisibility(bloodInfo);
        bloodDict[currID].selectedSprite.SetActive(true);
    }

    void SetVisibility(BloodCustomizationInfo bloodBundle)
    {
        // The apply label is hidden first and shown again only in the final branch.
        applyText.gameObject.SetActive(false);
        // Locked diamond options show the diamond price and locked coin options show the gold
        // price. Anything unlocked, or of type None, shows the apply label.
        if (bloodBundle.unlockType == CustomizationUnlockType.Diamond && !bloodBundle.isUnlocked)
        {
            buyText.gameObject.SetActive(true);
            diamondCostText.gameObject.SetActive(true);
            goldCostText.gameObject.SetActive(false);
            diamondCostText.text = bloodBundle.unlockPrice.ToString();
        }
        else if (bloodBundle.unlockType == CustomizationUnlockType.Coin && !bloodBundle.isUnlocked)
        {
            buyText.gameObject.SetActive(true);
            goldCostText.gameObject.SetActive(true);
            diamondCostText.gameObject.SetActive(false);
            goldCostText.text = bloodBundle.unlockPrice.ToString();
        }
        else
        {
            buyText.gameObject.SetActive(false);
            goldCostText.gameObject.SetActive(false);
            diamondCostText.gameObject.SetActive(false);
            applyText.gameObject.SetActive(true);
        }
    }

    #region Localization
    void UpdateLanguage()
    {
        var localizationModel = Singleton<LocalizationModel>.instance;

        localizationModel.SetFont(applyText, false);
        applyText.text = localizationModel.GetLocalizedString("APPLY");

        localizationModel.SetFont(buyText, false);
        buyText.text = localizationModel.GetLocalizedString("BUY");

        localizationModel.SetFont(titleText, false);
        titleText.text = localizationModel.GetLocalizedString("BLOOD_TITLE");

        localizationModel.SetFont(panelText, false);
        panelText.text = localizationModel.GetLocalizedString("BLOOD_DESCRIPTION");
    }
    #endregion

    #region Button
    void ApplyButtonClicked()
    {
        var bundle = bloodCustomizationInfo[currID];
        // An owned option is applied without any charge.
        if (bundle.isUnlocked)
        {
            Singleton<GameModel>.instance.SetOptionBloodID(currID);
        }
        else if (bundle.unlockType == CustomizationUnlockType.Coin && Singleton<PlayerModel>.instance.HaveEnoughGold(bundle.unlockPrice))
        {
            // Unlocks and charges only when the gold check passes. The diamond branch below
            // follows the same order.
            bundle.SetToUnlocked();
            Singleton<PlayerModel>.instance.AddGold(-bundle.unlockPrice);

            Singleton<AnalyticsModel>.instance.LogPurchaseItem(PurchaseType.Blood + "." + currID, ResourceType.Coin, bundle.unlockPrice);
            Singleton<GameModel>.instance.SetOptionBloodID(currID);
        }
        else if (bundle.unlockType == CustomizationUnlockType.Diamond && Singleton<PlayerModel>.instance.HaveEnoughDiamond(bundle.unlockPrice, true, PurchaseType.WeaponCustomizaion, currID + ""))
        {
            bundle.SetToUnlocked();
            Singleton<PlayerModel>.instance.AddDiamond(-bundle.unlockPrice);
            Singleton<AnalyticsModel>.instance.LogPurchaseItem(PurchaseType.Blood + "." + currID, ResourceType.Diamond, bundle.unlockPrice);
            Singleton<GameModel>.instance.SetOptionBloodID(currID);
        }

        // Reached on every path, even when nothing could be bought, so a failed purchase still
        // closes the panel and the main menu.
        CloseButtonClicked();
		Singleton<HUD>.instance.CloseMainMenu(false);
    }
    #endregion

    protected override void Start()
    {
        base.Start();
        // Opening the panel plays the click sound.
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
    }

    void CloseButtonClicked()
    {
        AudioController.instance.PlaySound(SoundEnum.soundButtonClick);
        Destroy();
    }

    
}
