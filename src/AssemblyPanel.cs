/*
 * Shows the assembly popup for one weapon in one of two views. Initialize fills the pre-assembly
 * view from the weapon's unlock cost, the player's gold and three AssemblyPanelParts rows. It then
 * shows either the assemble button or a get-it-now button priced in diamonds. InitializeSpeedUp
 * shows the in-progress view with a countdown repeated every half second and a speed-up price.
 * Both entry points store the weapon and a callback from the caller, which runs after an assembly
 * starts, a get-it-now purchase or a speed-up. Assembling, a successful get-it-now, speeding up
 * and closing all end with HUD.HideAssemblyPanel.
 */
using UnityEngine;

public class AssemblyPanel : MonoBehaviour
{
    public tk2dTextMesh weaponNameText;
    public tk2dTextMesh requirementText;
    public tk2dTextMesh assembleText;
    public tk2dTextMesh getItNowText;

    public tk2dSprite weaponIcon;
    public tk2dUIItem closeButton;

    public GameObject beforeAssemblyGO;
    public tk2dTextMesh coinRequiredCountText;
    public GameObject coinOKBadge;
    public GameObject coinNoBadge;
    public AssemblyPanelParts[] assemblyParts;
    public tk2dUIItem assembleButton;
    public tk2dUIItem getItNowButton;
	public tk2dTextMesh getItNowDiamondText;

    public GameObject duringAssemblyGO;
    public tk2dTextMesh assemblyTimeLeftText;
    public tk2dUIItem speedupButton;
    public tk2dTextMesh speedUpCostText;
    public tk2dUIItem inventoryButton;

    /// <summary>
    /// Set by Initialize or InitializeSpeedUp, and read by UpdateLanguage and every button handler,
    /// so one of those must run first.
    /// </summary>
    WeaponInfo weaponInfo;

    /// <summary>
    /// Both are snapshots taken in Initialize, with gold truncated to int. They are not read again
    /// from PlayerModel, so the get-it-now price and the gold top-up use these values.
    /// </summary>
    int coinRequired;
    int currentCoin;

    /// <summary>
    /// Callback from the opener, invoked after an assembly starts, a get-it-now purchase or a
    /// speed-up.
    /// </summary>
    System.Action updateAssemblyTimerAction;
    System.DateTime assemblyEndTime;

    void Awake()
    {
        assembleButton.OnClick += AssembleButtonClicked;
        getItNowButton.OnClick += GetItNowButtonClicked;
        speedupButton.OnClick += SpeedUpButtonClicked;
        closeButton.OnClick += CloseButtonClicked;

        // Opens the inventory panel, then closes this one through the same path as the close
        // button.
        inventoryButton.OnClick += () => {
            AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
            Singleton<PanelModel>.instance.CreateInventoryPanel();
            CloseButtonClicked();
        };
    }

    void SetWeaponNameAndIcon()
    {
        // Subscribes once: the handler of an earlier open is removed first.
        Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
        Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;
		UpdateLanguage(Language.English);

        weaponIcon.SetSprite("weaponIcon" + weaponInfo.weaponID);
    }

    public void Initialize(WeaponID weapon, System.Action updateAssemblyTimerAction)
    {
        weaponInfo = Singleton<WeaponModel>.instance.GetWeaponInfo(weapon);
        this.updateAssemblyTimerAction = updateAssemblyTimerAction;

        beforeAssemblyGO.SetActive(true);
        duringAssemblyGO.SetActive(false);
        SetWeaponNameAndIcon();

        coinRequired = weaponInfo.unlockCost;
        currentCoin = (int)Singleton<PlayerModel>.instance.gold;

        coinRequiredCountText.text = coinRequired.ToString();
        // Coins suffice when currentCoin >= unlockCost, and the two badges are always set to
        // opposite states.
        var coinCountBoolean = (currentCoin >= coinRequired);
        coinOKBadge.SetActive(coinCountBoolean);
        coinNoBadge.SetActive(!coinCountBoolean);

        // Uses indexes 0 to 2, so assemblyParts and weaponInfo.weaponParts both need at least
        // three entries.
        for(int i = 0;i<3;i++)
        {
            assemblyParts[i].Initialize(weaponInfo.weaponParts[i]);
        }

        // Assemble is offered only when the coins and all three part rows suffice. Otherwise
        // get-it-now replaces it and shows the combined diamond price.
        var assembleButtonBoolean = coinCountBoolean && assemblyParts[0].EnoughPart && assemblyParts[1].EnoughPart && assemblyParts[2].EnoughPart;
        assembleButton.gameObject.SetActive(assembleButtonBoolean);
        getItNowButton.gameObject.SetActive(!assembleButtonBoolean);
        if(!assembleButtonBoolean)
		{
			getItNowDiamondText.text = GetDiamondCostForMissingItems().ToString();
		}

        UpdateLanguage(Language.English);
    }

    void AssembleButtonClicked()
    {
        // AssembleWeapon returns a DateTime, and its default value means no assembly started. In
        // that case the callback is skipped, but the panel still hides.
        var success = Singleton<WeaponModel>.instance.AssembleWeapon(weaponInfo.weaponID);
        if (success != default(System.DateTime))
        {
            updateAssemblyTimerAction();
        }
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        Singleton<HUD>.instance.HideAssemblyPanel();
    }

	#region get it now
    private void GetItNowButtonClicked()
    {
		var diamondCost = GetDiamondCostForMissingItems();
		// The price is recomputed from the cached coin snapshot and each row's MissingCount.
		// Nothing changes unless HaveEnoughDiamond returns true.
		if(Singleton<PlayerModel>.instance.HaveEnoughDiamond(diamondCost, true, PurchaseType.WeaponPart, "WeaponAssembly"))
		{
			AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
			Singleton<PlayerModel>.instance.AddDiamond(-diamondCost);
			if(weaponInfo != null)
				Singleton<AnalyticsModel>.instance.LogPurchaseItem(weaponInfo.weaponID + "", ResourceType.Diamond, diamondCost);
			// Grants each row its MissingCount, which is 0 for rows that already suffice, and tops
			// up gold by the exact shortfall before calling AssembleWeapon with true.
			for(int i = 0;i<3;i++)
			{
	            Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(assemblyParts[i].weaponPartID, assemblyParts[i].MissingCount);
        	}
			if(currentCoin < coinRequired)
			{
				Singleton<PlayerModel>.instance.AddGold(coinRequired - currentCoin);
			}
        	Singleton<WeaponModel>.instance.AssembleWeapon(weaponInfo.weaponID, true);
            updateAssemblyTimerAction();
			Singleton<HUD>.instance.HideAssemblyPanel();
            // In game the main menu is also closed, and the weapon is selected in both the model
            // and the controller.
            GameState state = Singleton<GameController>.instance.currentGameState;
            if (state == GameState.InGame)
            {
                Singleton<HUD>.instance.CloseMainMenu(false);
            }
            Singleton<WeaponModel>.instance.WeaponSelected(weaponInfo.weaponID);
			Singleton<WeaponController>.instance.SelectWeapon(weaponInfo.weaponID);
		}
	}
	
	/// <summary>
	/// Adds the diamond price of the gold shortfall to each row's buy price times its missing
	/// count. Example: 500 coins required, 300 held and one row missing 2 parts gives
	/// GetDiamondCostForCoin(200) + 2 × that part's price.
	/// </summary>
	private int GetDiamondCostForMissingItems()
	{
		var diamondCost = 0;
		if(currentCoin < coinRequired)
		{
			diamondCost += Singleton<PlayerModel>.instance.GetDiamondCostForCoin(coinRequired - currentCoin);
		}
		foreach(var weaponPart in assemblyParts)	
		{
			diamondCost += Singleton<WeaponModel>.instance.GetWeaponPartBuyPrice(weaponPart.weaponPartID) * weaponPart.MissingCount;
		}
		
		return diamondCost;
	}
	#endregion

	public void InitializeSpeedUp(WeaponID weapon, System.DateTime assemblyEndTime, System.Action updateAssemblyTimerAction)
    {
        weaponInfo = Singleton<WeaponModel>.instance.GetWeaponInfo(weapon);
        this.updateAssemblyTimerAction = updateAssemblyTimerAction;
        this.assemblyEndTime = assemblyEndTime;

        beforeAssemblyGO.SetActive(false);
        duringAssemblyGO.SetActive(true);
        SetWeaponNameAndIcon();

        // Cancelling first keeps a reopened panel from running two timer repeats. The first tick
        // runs at once, then one runs every 0.5 s.
        CancelInvoke("UpdateAssemblyTimer");
        InvokeRepeating("UpdateAssemblyTimer", 0, 0.5f);
        speedUpCostText.text = Singleton<WeaponModel>.instance.GetAssemblySpeedUpDiamondCost(weapon).ToString();
    }

    void UpdateAssemblyTimer()
    {
        var timeSpan = assemblyEndTime - Singleton<GameController>.instance.GetCurrentTimeUTC();

        if (timeSpan >= System.TimeSpan.FromSeconds(0))
        {
            // Hours is only the hour component (0–23), so a span of 1 h 5 m 9 s shows 1:05:09.
            assemblyTimeLeftText.text = timeSpan.Hours + ":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
        }
        else if (timeSpan <= System.TimeSpan.FromSeconds(-1f))
        {
            // Reached once the end time is at least one second in the past. Between 0 and -1 s the
            // last text is kept.
            CloseButtonClicked();
        }


    }

    void SpeedUpButtonClicked()
    {
        Singleton<WeaponModel>.instance.SpeedUpAssembly(weaponInfo.weaponID);
        if (updateAssemblyTimerAction != null)
        {
            updateAssemblyTimerAction();
        }
        CloseButtonClicked();
    }

    void CloseButtonClicked()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        CancelInvoke("UpdateAssemblyTimer");
        Singleton<HUD>.instance.HideAssemblyPanel();
    }

	#region localization
	/// <summary>
	/// The language argument is not used. The texts come from the current LocalizationModel state
	/// and from weaponInfo, whose weaponID plus "_WEAPON" forms the name key.
	/// </summary>
	private void UpdateLanguage(Language iLanguage)
	{
        var localizationModel = Singleton<LocalizationModel>.instance;
        localizationModel.SetFont(weaponNameText, false);
        weaponNameText.text = localizationModel.GetLocalizedString(weaponInfo.weaponID + "_WEAPON");

        localizationModel.SetFont(requirementText, false);
        requirementText.text = localizationModel.GetLocalizedString("REQUIREMENTS");

        localizationModel.SetFont(assembleText, false);
        assembleText.text = localizationModel.GetLocalizedString("ASSEMBLE");

        localizationModel.SetFont(getItNowText, false);
        getItNowText.text = localizationModel.GetLocalizedString("GET_IT_NOW");
	}
	#endregion
}
