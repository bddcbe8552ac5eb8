/*
 * Creates the game's HUD panels from prefabs and keeps a static record of which panels are open
 * and in what depth order. Each Create method instantiates a prefab through CreatePanel, which
 * parents it under the HUD and offsets it by the HUD camera position. The method then sets up the
 * panel's component with text, callbacks or data. When a panel's PanelScript starts, it calls
 * AddPanel, which places the panel one unit of z below the current top panel and pushes it on the
 * stack. Closing or destroying the panel calls RemovePanel, which pops it along with any destroyed
 * entries. The static set and stack are created in Awake, so Awake must run before any panel
 * registers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelModel : Singleton<PanelModel>
{
    /// <summary>
    /// As an auto-property this is not serialized, so the Inspector cannot set it. It stays null
    /// until CreateMapBuildingInfoPanel loads it from Resources on first use, or until code assigns
    /// it.
    /// </summary>
    public GameObject mapBuildingPanelPrefab { get; set; }
    public GameObject alertPanelPrefab;
    public GameObject alertPanelSmallPrefab;
    /// <summary>
    /// Awake has no Resources fallback for this field or for the prefab fields below it, so they
    /// must be assigned in the Inspector. A null prefab makes Instantiate throw.
    /// </summary>
    public GameObject alertPanelBigPrefab;
    public GameObject objectivePanel;
    public GameObject diamondFundingPanel;
    public GameObject coinFundingPanel;
    public GameObject loginPanel;
    public GameObject textInputPanel;
    public GameObject playerInfoPanel;
    public GameObject inventoryPanel;
    public GameObject fairyVideoPanel;
    public GameObject addFriendPanel;
    public GameObject friendsPanel;
    public GameObject deleteFriendPanel;
    public GameObject bloodCustomizationPanel;
    public GameObject customizationConfirmPanel;
    public GameObject bossBattleFailedPanel;
    public GameObject tt2PanelPrefab;

    /// <summary>
    /// Holds every registered panel. Because HashSet.Add and Remove return whether anything
    /// changed, AddPanel ignores duplicates and RemovePanel ignores panels it never registered. The
    /// field is static, so it is shared by all code and replaced on each Awake.
    /// </summary>
    private static HashSet<GameObject> allPanels;
    /// <summary>
    /// The top of the stack is the most recently added panel. Destroyed panels can remain in it;
    /// they compare equal to null under Unity's object equality and are popped lazily.
    /// </summary>
    private static Stack<GameObject> panelStack;

    protected override void Awake()
    {
        base.Awake();
        // Recreating both collections here discards any panels recorded before this Awake, so
        // AddPanel and RemovePanel throw if they are called before it runs.
        allPanels = new HashSet<GameObject>(Comparers.GameObjectComparer);
        panelStack = new Stack<GameObject>();

        // Only the normal and small alert prefabs fall back to Resources when left unassigned.
        if (alertPanelPrefab == null)
        {
            alertPanelPrefab = Resources.Load("Prefabs/HUD/AlertPanelPrefab") as GameObject;
        }
        if (alertPanelSmallPrefab == null)
        {
            alertPanelSmallPrefab = Resources.Load("Prefabs/HUD/AlertPanelSmallPrefab") as GameObject;
        }
    }

    void Start()
    {
        // Aligns this object with the HUD camera, or with the main camera when there is no HUD. If
        // no camera is tagged MainCamera, Camera.main is null and this throws.
        if (HUD.instance != null)
        {
            transform.localPosition = HUD.instance.hudCamera.transform.localPosition;
        }
        else
        {
            transform.localPosition = Camera.main.transform.localPosition;
        }
    }

    /// <summary>
    /// Registers a panel once; a panel already in the set keeps its position and stack slot. A new
    /// panel gets a z one less than the topmost live panel, or -75 if there is none, and becomes
    /// the new top. Example: with panels open at -75 and -76, the next one is placed at -77.
    /// </summary>
    public static void AddPanel(GameObject panel)
    {
        if (allPanels.Add(panel))
        {
            Vector3 pos = panel.transform.position;
            // The z must be computed before the push; otherwise GetNextVisibleZ would read the new
            // panel's own z.
            pos.z = GetNextVisibleZ();
            panel.transform.position = pos;

            panelStack.Push(panel);
        }
    }

    /// <summary>
    /// Unregisters a panel and then trims the stack from the top, stopping at the first live panel
    /// that is not the one being removed. A panel removed while it is not on top leaves its stack
    /// entry in place.
    /// </summary>
    public static void RemovePanel(GameObject panel)
    {
        if (allPanels.Remove(panel))
        {
            GameObject visiblePanel = null;
            // Trace: with stack A, B, C (C on top), RemovePanel(C) pops C, then peeks B. B is
            // alive and is not C, so the loop stops. A destroyed entry above B would have been
            // popped on the way.
            while (panelStack.Count > 0)
            {
                visiblePanel = panelStack.Peek();
                if (visiblePanel == panel)
                {
                    panelStack.Pop();
                }
                else if (visiblePanel != null)
                {
                    // This catches a live panel left on top of the stack after it was removed from
                    // the set, which happens when it was removed while something sat above it. It
                    // is only logged, and only in test mode.
                    if (GameModel.isTestMode)
                    {
                        if (!allPanels.Contains(visiblePanel))
                        {
                            Debug.LogError("ERROR: Must call RemovePanel on <" + visiblePanel + ">");
                        }
                    }
                    break;
                }
                else
                {
                    // A destroyed panel compares equal to null here, so its stale entry is
                    // discarded.
                    panelStack.Pop();
                }
            }
        }
    }

    /// <summary>
    /// Returns the depth for the next panel. As a side effect it pops destroyed panels off the top
    /// of the stack until it finds a live one.
    /// </summary>
    private static float GetNextVisibleZ()
    {
        if (panelStack.Count == 0)
            return GetPanelLocalZ();

        GameObject visiblePanel = null;
        while (panelStack.Count > 0)
        {
            visiblePanel = panelStack.Peek();
            if (visiblePanel != null)
            {
                return visiblePanel.transform.position.z - 1;
            }
            else
            {
                panelStack.Pop();
            }
        }
        // Reached when every stack entry was a destroyed panel; the stack is now empty, so the
        // base depth is used.
        return GetPanelLocalZ();
    }

    /// <summary>
    /// Base depth for the first panel. Each further stacked panel goes one unit lower.
    /// </summary>
    private static float GetPanelLocalZ()
    {
        return -75f;
    }

    /// <summary>
    /// Places the panel at the HUD origin, offset only by the HUD camera position.
    /// </summary>
    public GameObject CreatePanel( GameObject iPanelPrefab )
    {
        return CreatePanel( iPanelPrefab, Vector2.zero );
    }
    
    /// <summary>
    /// Instantiates the prefab at iPosition in world space. With a HUD, the panel is reparented and
    /// its local x and y are set to iPosition plus the HUD camera's local x and y. Example:
    /// iPosition (10, 0) with the camera at (200, 50) gives local (210, 50). Setting
    /// transform.parent keeps the world position, so the local z kept here is the instance's depth
    /// in HUD space. AddPanel later overwrites the world z. Without a HUD, the panel stays at
    /// iPosition with z 0.
    /// </summary>
    public GameObject CreatePanel( GameObject iPanelPrefab, Vector2 iPosition )
    {
        GameObject panel = Instantiate(iPanelPrefab, iPosition, Quaternion.identity) as GameObject;
        if ( HUD.instance != null )
        {
            panel.transform.parent = HUD.instance.transform;
            Vector3 pos = new Vector3(iPosition.x, iPosition.y, panel.transform.localPosition.z);
            pos.x += HUD.instance.hudCamera.transform.localPosition.x;
            pos.y += HUD.instance.hudCamera.transform.localPosition.y;
            panel.transform.localPosition = pos;
        }
        return panel;
    }

    /// <summary>
    /// Alert with no callbacks and no title.
    /// </summary>
    public AlertPanelScript CreateAlertPanel(string iDescription, AlertPanelSize alertPanelSize = AlertPanelSize.Normal )
    {
        return CreateAlertPanel( null, null, iDescription, string.Empty, alertPanelSize );
    }

    public AlertPanelScript CreateAlertPanel(string iDescription, string iTitle, AlertPanelSize alertPanelSize = AlertPanelSize.Normal)
    {
        return CreateAlertPanel( null, null, iDescription, iTitle, alertPanelSize );
    }

    /// <summary>
    /// Builds a single-button alert. The yes button shows the upper-cased localized PANEL_OKAY text
    /// and the no button is hidden. Null delegates may be passed, because adding null to a delegate
    /// leaves it unchanged.
    /// </summary>
    public AlertPanelScript CreateAlertPanel(
        AlertPanelScript.YesButtonDelegate iYesButtonDelegate, 
        AlertPanelScript.CloseButtonDelegate iCloseButtonDelegate, 
        string iDescription, 
        string iTitle = "", 
        AlertPanelSize alertPanelSize = AlertPanelSize.Normal )
    {
        GameObject alertPanel = null;
        // Big relies on the Inspector value of alertPanelBigPrefab, because Awake does not load
        // it. A size outside these three cases leaves alertPanel null, and the GetComponent call
        // below then throws.
        switch ( alertPanelSize )
        {
        case AlertPanelSize.Normal:
            alertPanel = CreatePanel( alertPanelPrefab, Vector2.zero );
            break;
        case AlertPanelSize.Small:
            alertPanel = CreatePanel( alertPanelSmallPrefab, Vector2.zero );
            break;
        case AlertPanelSize.Big:
            alertPanel = CreatePanel( alertPanelBigPrefab, Vector2.zero );
            break;
        }

        AlertPanelScript alertPanelScript = alertPanel.GetComponent<AlertPanelScript>();
        alertPanelScript.SetTitle(iTitle);
        alertPanelScript.SetDescription(iDescription, true);
        alertPanelScript.SetYesButtonText( LocalizationModel.instance.GetLocalizedString("PANEL_OKAY").ToUpper() );
        alertPanelScript.yesButtonDelegate += iYesButtonDelegate;
        alertPanelScript.closeButtonDelegate += iCloseButtonDelegate;
        alertPanelScript.HideNoButton();
        return alertPanelScript;
    }

    /// <summary>
    /// Builds a yes/no panel with upper-cased localized PANEL_YES and PANEL_NO labels. Unlike
    /// CreateAlertPanel it has no big variant, and it leaves the no button visible.
    /// </summary>
    public AlertPanelScript CreateConfirmationPanel(
        AlertPanelScript.YesButtonDelegate iYesButtonDelegate,
        AlertPanelScript.NoButtonDelegate iNoButtonDelegate,
        AlertPanelScript.CloseButtonDelegate iCloseButtonDelegate, 
        string iDescription, 
        string iTitle = "",
        bool isSmallPanel = false)
    {
        GameObject alertPanel;
        if (isSmallPanel)
        {
            alertPanel = CreatePanel( alertPanelSmallPrefab, Vector2.zero );
        }
        else
        {
            alertPanel = CreatePanel( alertPanelPrefab, Vector2.zero );
        }

        AlertPanelScript alertPanelScript = alertPanel.GetComponent<AlertPanelScript>();
        alertPanelScript.SetTitle(iTitle);
        alertPanelScript.SetDescription(iDescription, true);
        alertPanelScript.SetYesButtonText( LocalizationModel.instance.GetLocalizedString("PANEL_YES").ToUpper() );
        alertPanelScript.SetNoButtonText( LocalizationModel.instance.GetLocalizedString("PANEL_NO").ToUpper() );
        alertPanelScript.yesButtonDelegate += iYesButtonDelegate;
        alertPanelScript.closeButtonDelegate += iCloseButtonDelegate;
        alertPanelScript.noButtonDelegate += iNoButtonDelegate;
        return alertPanelScript;
    }

    public MapBuildingInfoPanelScript CreateMapBuildingInfoPanel(Vector3 bossPosition, StageID panelStage, BossID selectedBoss = BossID.None)
    {
        // Loaded once and kept in the property, so later calls reuse it.
        if (mapBuildingPanelPrefab == null)
        {
            mapBuildingPanelPrefab = Resources.Load("Prefabs/HUD/MapBuildingPanel") as GameObject;
        }
        GameObject mapBuildingPanel = CreatePanel(mapBuildingPanelPrefab, Vector2.zero);
        MapBuildingInfoPanelScript mapBuildingPanelScript = mapBuildingPanel.GetComponent<MapBuildingInfoPanelScript>();
        mapBuildingPanelScript.InitializePanel(bossPosition, panelStage, selectedBoss);
        return mapBuildingPanelScript;
    }

    public ObjectivePanel CreateObjectivePanel()
    {
        GameObject objectivePanelObj = CreatePanel(objectivePanel, Vector2.zero);
        ObjectivePanel objectivePanelScript = objectivePanelObj.GetComponent<ObjectivePanel>();
        return objectivePanelScript;
    }

    public DiamondFundingPanel CreateDiamondFundingPanel(int iJustEnough, PurchaseType purchaseType, string itemName)
    {
        // In test mode a name shorter than two characters is only logged, not rejected; a null
        // name throws here, but only in test mode. Outside test mode the name goes straight to
        // InitializePanel.
        if (GameModel.isTestMode && itemName.Length < 2)
        {
            Debug.LogError("Need item name and purchase type!!");
        }

        GameObject diamondFundingPanelObj = CreatePanel(diamondFundingPanel, Vector2.zero);
        DiamondFundingPanel diamondFundingPanelScript = diamondFundingPanelObj.GetComponent<DiamondFundingPanel>();
        diamondFundingPanelScript.InitializePanel(iJustEnough, purchaseType, itemName);
        return diamondFundingPanelScript;
    }

    /// <summary>
    /// The five coin-funding creators share the coinFundingPanel prefab and differ only in which
    /// CoinFundingPanel initializer they call.
    /// </summary>
    public CoinFundingPanel CreateWeaponFundingPanel(WeaponPanelItem iWeapon)
    {
        GameObject coinFundingPanelObj = CreatePanel(coinFundingPanel);
        CoinFundingPanel coinFundingPanelScript = coinFundingPanelObj.GetComponent<CoinFundingPanel>();
        coinFundingPanelScript.InitializeWeaponPanel(iWeapon);
        return coinFundingPanelScript;
    }

    public CoinFundingPanel CreateWeaponUpgradeFundingPanel(WeaponPanelItem iWeapon)
    {
        GameObject coinFundingPanelObj = CreatePanel(coinFundingPanel);
        CoinFundingPanel coinFundingPanelScript = coinFundingPanelObj.GetComponent<CoinFundingPanel>();
        coinFundingPanelScript.InitializeWeaponUpgradePanel(iWeapon);
        return coinFundingPanelScript;
    }

    public CoinFundingPanel CreateCustomizationFundingPanel(BossCustomizationCategory iCategory, int iCustomization)
    {
        GameObject coinFundingPanelObj = CreatePanel(coinFundingPanel);
        CoinFundingPanel coinFundingPanelScript = coinFundingPanelObj.GetComponent<CoinFundingPanel>();
        coinFundingPanelScript.InitializeCustomizationPanel(iCategory, iCustomization);
        return coinFundingPanelScript;
    }

    public CoinFundingPanel CreateHeartFundingPanel( int iCoinForHearts )
    {
        GameObject coinFundingPanelObj = CreatePanel(coinFundingPanel);
        CoinFundingPanel coinFundingPanelScript = coinFundingPanelObj.GetComponent<CoinFundingPanel>();
        coinFundingPanelScript.InitializeHeartPanel( iCoinForHearts );
        return coinFundingPanelScript;
    }

    public CoinFundingPanel CreateCoinFundingPanel( int iCoinNeeded )
    {
        GameObject coinFundingPanelObj = CreatePanel(coinFundingPanel);
        CoinFundingPanel coinFundingPanelScript = coinFundingPanelObj.GetComponent<CoinFundingPanel>();
        coinFundingPanelScript.InitializeEditPanel( iCoinNeeded );
        return coinFundingPanelScript;
    }

    public OptionPanel CreateOptionsPanel()
    {
        // Loaded from Resources on every call. If it is missing, the load yields null and
        // Instantiate in CreatePanel throws.
        GameObject prefab = Resources.Load("Prefabs/HUD/OptionPanelPrefab") as GameObject;
        GameObject optionsPanel = CreatePanel(prefab);
        OptionPanel optionsPanelScript = optionsPanel.GetComponent<OptionPanel>();
        return optionsPanelScript;
    }
    
    /// <summary>
    /// Sets no title or description; the yes label is the localized FREE text, not upper-cased.
    /// Pressing yes calls AdsModel.instance.ShowTT2Page.
    /// </summary>
    public AlertPanelScript CreateTapTitans2Panel()
    {
        GameObject panelObj = CreatePanel(tt2PanelPrefab, Vector2.zero);
        AlertPanelScript panelScript = panelObj.GetComponent<AlertPanelScript>();
        
        panelScript.SetYesButtonText(LocalizationModel.instance.GetLocalizedString("FREE"));
        panelScript.yesButtonDelegate += delegate( PanelScript ps )
        {
            AdsModel.instance.ShowTT2Page();
        };

        return panelScript;
    }

    public BloodCustomizationPanel CreateBloodPanel()
    {
        GameObject panelObj = CreatePanel(bloodCustomizationPanel, Vector3.forward * -40);
        BloodCustomizationPanel panelScript = panelObj.GetComponent<BloodCustomizationPanel>();

        return panelScript;
    }

    public CustomizationConfirmScript CreateCustomizationConfirmPanel()
    {
        GameObject panelObj = CreatePanel(customizationConfirmPanel, Vector3.forward * -40);
        CustomizationConfirmScript panelScript = panelObj.GetComponent<CustomizationConfirmScript>();

        return panelScript;
    }

    public CrownBossRewardPanel CreateCrownBossRewardPanel( int whichDay )
    {
        GameObject prefab = Resources.Load("Prefabs/HUD/CrownBossRewardPanelPrefab") as GameObject;
        GameObject crownBossRewardPanel = CreatePanel(prefab);
        CrownBossRewardPanel crownBossRewardPanelScript = crownBossRewardPanel.GetComponent<CrownBossRewardPanel>();
        crownBossRewardPanelScript.Initialize( whichDay );
        return crownBossRewardPanelScript;
    }


    /// <summary>
    /// Skips CreatePanel so that it can use a fixed local z of -18 instead of the instance's own
    /// depth. Without a HUD, the panel stays at the world origin.
    /// </summary>
    public CrownBossPanel CreateCrownBossPanel()
    {
        GameObject prefab = Resources.Load("Prefabs/HUD/CrownBossPanelPrefab") as GameObject;
        GameObject crownBossPanel = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        if (HUD.instance != null)
        {
            crownBossPanel.transform.parent = HUD.instance.transform;
            Vector3 pos = new Vector3(0, 0, -18f);
            pos.x += HUD.instance.hudCamera.transform.localPosition.x;
            pos.y += HUD.instance.hudCamera.transform.localPosition.y;
            crownBossPanel.transform.localPosition = pos;
        }
        CrownBossPanel crownBossPanelScript = crownBossPanel.GetComponent<CrownBossPanel>();
        return crownBossPanelScript;
    }

    /// <summary>
    /// Returns null if the prefab or the MapDownloadPanelScript component is missing. The map and
    /// the callbacks are wired only when the component exists.
    /// </summary>
    public MapDownloadPanelScript CreateMapDownloadPanel(MapID mapID, AlertPanelScript.YesButtonDelegate iYesButtonDelegate, AlertPanelScript.NoButtonDelegate iNoButtonDelegate)
    {
        MapDownloadPanelScript panelScript = null;
        GameObject prefab = Resources.Load("Prefabs/HUD/MapDownloadPanel") as GameObject;
        if (prefab != null)
        {
            GameObject mapLockedPanel = CreatePanel(prefab);
            panelScript = mapLockedPanel.GetComponent<MapDownloadPanelScript>();
            if (panelScript != null)
            {
                panelScript.InitializePanel(mapID);
                panelScript.yesButtonDelegate += iYesButtonDelegate;
                panelScript.noButtonDelegate += iNoButtonDelegate;
            }
        }
        return panelScript;
    }

    /// <summary>
    /// Every callback parameter is optional. The success and fail actions go to SetReturnActions,
    /// separately from the yes/no button delegates.
    /// </summary>
    public LoginPanelScript CreateLoginPanel(LoginPanelMode panelMode, AlertPanelScript.YesButtonDelegate iYesButtonDelegate = null, AlertPanelScript.NoButtonDelegate iNoButtonDelegate = null, System.Action successAction = null, System.Action failAction = null)
    {
        GameObject alertPanel = CreatePanel(loginPanel, Vector2.zero);
        LoginPanelScript loginPanelScript = alertPanel.GetComponent<LoginPanelScript>();
        loginPanelScript.SetPanelMode(panelMode);
        loginPanelScript.SetReturnActions(successAction, failAction);
        loginPanelScript.yesButtonDelegate += iYesButtonDelegate;
        loginPanelScript.noButtonDelegate += iNoButtonDelegate;
        return loginPanelScript;
    }

    public FileTransferPanelScript CreateFileTransferPanel(AlertPanelScript.YesButtonDelegate iYesButtonDelegate = null, AlertPanelScript.NoButtonDelegate iNoButtonDelegate = null)
    {
        GameObject prefab = Resources.Load("Prefabs/HUD/FileTransferPanelPrefab") as GameObject;
        GameObject alertPanel = CreatePanel(prefab, Vector2.zero);
        FileTransferPanelScript fileTransferScript = alertPanel.GetComponent<FileTransferPanelScript>();
        fileTransferScript.yesButtonDelegate += iYesButtonDelegate;
        fileTransferScript.noButtonDelegate += iNoButtonDelegate;
        return fileTransferScript;
    }

    /// <summary>
    /// Returns null and logs an error when the prefab is missing, so callers must check the result
    /// before using it.
    /// </summary>
    public LevelUpPanel CreateLevelUpPanel(int level, float oldBonusEarnRate, float bonusEarnRate, int diamondRewardTotal, int heartRewardTotal, int diamondRewardDropped, int heartRewardDropped)
    {
        GameObject prefab = Resources.Load("Prefabs/HUD/LevelUpPanel") as GameObject;
        if (prefab != null)
        {
            GameObject levelUpPanel = CreatePanel(prefab, Vector2.zero);
            LevelUpPanel levelUpScript = levelUpPanel.GetComponent<LevelUpPanel>();
            levelUpScript.Initialize(level, oldBonusEarnRate, bonusEarnRate, diamondRewardTotal, heartRewardTotal, diamondRewardDropped, heartRewardDropped);
            return levelUpScript;
        }
        else
        {
            Debug.LogError("Level Up Panel prefab not found!");
        }
        return null;
    }

    public TextInputPanelScript CreateTextInputPanel(string description, string label, System.Action<TextInputPanelScript> submitAction = null, System.Action<TextInputPanelScript> cancelAction = null)
    {
        GameObject textInputPanelObj = CreatePanel(textInputPanel, Vector2.zero);
        TextInputPanelScript textInputPanelScript = textInputPanelObj.GetComponent<TextInputPanelScript>();
        textInputPanelScript.Init(description, label, submitAction, cancelAction);
        return textInputPanelScript;
    }

    /// <summary>
    /// Both yes and close open a fresh login panel in Login mode that carries successAction. The
    /// literal string RELOGIN_WARNING is passed unchanged as the description.
    /// </summary>
    public AlertPanelScript CreateReloginPanel(System.Action successAction = null)
    {
        return CreateAlertPanel(
                                delegate (PanelScript panelScript) { Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.Login, null, null, successAction); },
                                delegate (PanelScript panelScript) { Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.Login, null, null, successAction); },
                                "RELOGIN_WARNING",
                                string.Empty,
                                AlertPanelSize.Normal);
    }

    public PlayerInfoPanel CreatePlayerInfoPanel()
    {
        GameObject panel = CreatePanel(playerInfoPanel, Vector2.zero);
        PlayerInfoPanel panelScript = panel.GetComponent<PlayerInfoPanel>();
        panelScript.Initialize();
        return panelScript;
    }

    public InventoryPanel CreateInventoryPanel()
    {
        GameObject panel = CreatePanel(inventoryPanel, Vector2.zero);
        InventoryPanel panelScript = panel.GetComponent<InventoryPanel>();
        panelScript.Initialize();
        return panelScript;
    }

    public FairyVideoPanel CreateFairyVideoPanel(FairyBonusInfo fairyPanelInfo)
    {
        GameObject panel = CreatePanel(fairyVideoPanel, Vector2.zero);
        FairyVideoPanel panelScript = panel.GetComponent<FairyVideoPanel>();
        panelScript.InitializePanel(fairyPanelInfo);
        return panelScript;
    }

    public RateGamePanel CreateRateGamePanel()
    {
        GameObject prefab = Resources.Load("Prefabs/HUD/RateGamePanel") as GameObject;
        GameObject rateGamePanel = CreatePanel(prefab, Vector2.zero);
        RateGamePanel rateGamePanelScript = rateGamePanel.GetComponent<RateGamePanel>();
        return rateGamePanelScript;
    }

    public void CreateBirdGame()
    {
        GameObject prefab = Resources.Load("Prefabs/HUD/BirdGamePrefab") as GameObject;
        // The created object is not returned or used further.
        GameObject birdgame = CreatePanel(prefab, Vector2.zero);
    }

    public AddFriendPanelScript CreateAddFriendPanel()
    {
        GameObject friendPanel = CreatePanel(addFriendPanel, Vector2.zero);
        AddFriendPanelScript addfriendPanelScript = friendPanel.GetComponent<AddFriendPanelScript>();
        return addfriendPanelScript;
    }

    public FriendsPanelScript CreateFriendPanel()
    {
        GameObject friendPanel = CreatePanel(friendsPanel, Vector2.zero);
        FriendsPanelScript friendPanelScript = friendPanel.GetComponent<FriendsPanelScript>();
        return friendPanelScript;
    }

    public DeleteFriendPanelScript CreateDeleteFriendsPanel(FriendsInfo deleteFriend)
    {
        GameObject friendPanel = CreatePanel(deleteFriendPanel, Vector2.zero);
        DeleteFriendPanelScript deleteFriendPanelScript = friendPanel.GetComponent<DeleteFriendPanelScript>();
        deleteFriendPanelScript.SetupDeleteFriendPanel(deleteFriend);
        return deleteFriendPanelScript;
    }

    /// <summary>
    /// Returns null if the prefab or the MapLockedPanelScript component is missing; the map info is
    /// applied only when the component exists.
    /// </summary>
    public MapLockedPanelScript CreateMapLockedPanel( MapInfo mapInfo )
    {
        MapLockedPanelScript panelScript = null;
        GameObject prefab = Resources.Load("Prefabs/HUD/MapLockedPanel") as GameObject;
        if (prefab != null)
        {
            GameObject mapLockedPanel = CreatePanel(prefab);
            panelScript = mapLockedPanel.GetComponent<MapLockedPanelScript>();
            if (panelScript != null)
            {
                panelScript.InitializePanel(mapInfo);
            }
        }
        return panelScript;
    }

    /// <summary>
    /// panelCloseAction runs when yes or close is pressed, or at once if the prefab is missing, so
    /// the caller's flow continues either way. A null action throws in every one of these paths.
    /// </summary>
    public void CreateAccountCreationPromptPanel(System.Action panelCloseAction)
    {
        GameObject prefab = Resources.Load("Prefabs/HUD/AccountCreationPromptPanel") as GameObject;
        if (prefab != null)
        {
            GameObject accountCreationPromptPanel = CreatePanel(prefab);
            AlertPanelScript accountCreationPromptPanelScript = accountCreationPromptPanel.GetComponent<AlertPanelScript>();
            accountCreationPromptPanelScript.SetYesButtonText(LocalizationModel.instance.GetLocalizedString("PANEL_OKAY"));
            accountCreationPromptPanelScript.SetDescription(
                LocalizationModel.instance.GetLocalizedString("ACCOUNT_CREATION_PANEL_PROMPT_DESC"), true);

            accountCreationPromptPanelScript.yesButtonDelegate += delegate(PanelScript p)
                {
                    panelCloseAction.Invoke();
                };
            accountCreationPromptPanelScript.closeButtonDelegate += delegate(PanelScript p)
                {
                    panelCloseAction.Invoke();
                };
        }
        else
        {
            Debug.LogError("AccountCreationPromptPanel prefab not found!!");
            panelCloseAction.Invoke();
        }
    }

    public void CreateNewWeaponNotificationPanel()
    {
        GameObject prefab = Resources.Load("Prefabs/HUD/NewWeaponsNotificationPanel") as GameObject;
        // A missing prefab means nothing is shown and nothing is logged.
        if (prefab != null)
        {
            GameObject newWeaponNotificationPanel = CreatePanel(prefab);
            NewWeaponsNotificationPanelScript panelScript = newWeaponNotificationPanel.GetComponent<NewWeaponsNotificationPanelScript>();
            panelScript.SetTitle(LocalizationModel.instance.GetLocalizedString("NEW_WEAPON_NOTIFICATION_TITLE"));
            panelScript.SetDescription(
                LocalizationModel.instance.GetLocalizedString("NEW_WEAPON_NOTIFICATION_DESC"), true);
            panelScript.SetYesButtonText(LocalizationModel.instance.GetLocalizedString("PANEL_OKAY"));
        }
    }

    /// <summary>
    /// The prefab is assumed to exist. The callbacks are attached only if the component is found,
    /// and the result may be null.
    /// </summary>
    public BossBattleFailedPanelScript CreateBossBattleFailedPanel(AlertPanelScript.YesButtonDelegate iYesButtonDelegate, AlertPanelScript.NoButtonDelegate iNoButtonDelegate)
    {
        GameObject panel = CreatePanel(bossBattleFailedPanel, Vector2.zero);
        BossBattleFailedPanelScript panelScript = panel.GetComponent<BossBattleFailedPanelScript>();
        if (panelScript != null)
        {
            panelScript.yesButtonDelegate += iYesButtonDelegate;
            panelScript.noButtonDelegate += iNoButtonDelegate;
        }
        return panelScript;
    }
    public void ShowOnDestroyWarningSoon()
    {
        // The coroutine runs on this component, so disabling or destroying this object stops it
        // before the alert appears.
        StartCoroutine(ShowWarningSoon());
    }

    /// <summary>
    /// After one second it shows an alert and logs an error. The alert's description is Panel Bug
    /// and its title carries the name of this component's object.
    /// </summary>
    IEnumerator ShowWarningSoon()
    {
        yield return new WaitForSeconds(1.0f);
        Singleton<PanelModel>.instance.CreateAlertPanel("Panel Bug", "Destroy Method Not Called!:" + this.gameObject.name, AlertPanelSize.Normal);
        Debug.LogError("Destroy Method Not Called!:" + this.gameObject.name);
    }
}
