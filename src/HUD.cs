/*
 * Runs the game's heads-up display. It slides the main menu, the gold and diamond counters and the
 * top-left buttons between on-screen and off-screen positions, switches the weapons, boss and
 * store tab panels, and opens the weapon customization, assembly and loading overlays. Awake wires
 * button clicks and controller events to handlers. Start then applies the iPad layout, parks the
 * buttons the player has not unlocked yet, syncs the tab panels and closes the menu. Each hideable
 * element has a hide flag that the open, close and refresh paths check before animating it, so a
 * hidden element stays parked. The button target positions live in shared fields that
 * RefreshUIForMapAndInGame or AdjustTopLeftButtonHelper fill before the menu paths read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Singleton base supplies the Singleton&lt;HUD&gt;.instance access that
/// ObjectivesButtonClicked uses on this same object.
/// </summary>
public class HUD : Singleton<HUD>
{
    [Header("Camera and Anchors")]
    public Camera hudCamera;
    public GameObject topLeftGO;
	public GameObject topRightGO;
	public GameObject leftGO;
    /// <summary>
    /// Readable from outside but set only through SetObjectiveButtonHidden. The other buttons keep
    /// their hide flags private.
    /// </summary>
    public bool hideObjectivesButton { get; private set; }

    [Header("Menu Positioning")]
    public GameObject menuPosGO;
	public MainMenu mainMenu;

    [SerializeField]
	public tk2dUIItem menuButton;
    [SerializeField]
	private tk2dUIItem menuCloseButton;
    /// <summary>
    /// True while the menu button is parked 10 units to the right of menuButtonInPosition.
    /// </summary>
    private bool hideMenuButton;
    /// <summary>
    /// Recorded in CheckAndSetUpProgressBasedHiding. SetMenuButtonHidden places the button relative
    /// to this point and animates it back here.
    /// </summary>
    private Vector3 menuButtonInPosition;
    /// <summary>
    /// Full duration of 0.3 seconds for spring slides. Most slide-outs use half of it, which is
    /// 0.15 seconds.
    /// </summary>
    private readonly float menuShowHideAnimDur = 0.3f;
    /// <summary>
    /// Set to true in MenuButtonClicked and to false in CloseMainMenu. SetCurrentGoldHidden and
    /// SetCurrentDiamondHidden read it to decide where a counter that is being unhidden should
    /// land.
    /// </summary>
    private bool mainMenuOpen;

    /// <summary>
    /// Target local positions of menuPosGO when the menu opens and closes. MakeIPADLayout replaces
    /// both with its own values.
    /// </summary>
    private Vector3 menuInPos = new Vector3(-3.97f, -5f, 0f);
    private Vector3 menuOutPos = new Vector3(8f, -5f, 0f);

    [Header("Menu Buttons")]
    public tk2dUIItem mapButton;
    public tk2dUIItem upgradeButton;
    public tk2dUIItem resetButton;
    public tk2dUIItem weaponCustomizationButton;
    public tk2dSprite weaponCustomizationIcon;
    /// <summary>
    /// Unlike the top-left buttons, the map and customization buttons are hidden by deactivating
    /// them, not by moving them.
    /// </summary>
    private bool hideMapButton;
    private bool hideWeaponCustomizationButton;

    [Header("Sub Menus")]
	public GameObject weaponsPanel;
	public GameObject bossPanel;
	public GameObject storePanel;

    [SerializeField] public tk2dUIToggleControl weaponsTab;
    [SerializeField] public tk2dUIToggleControl bossTab;
    [SerializeField] public tk2dUIToggleControl storeTab;

    public GameObject weaponsPanelNewIcon;
    public GameObject storePanelNewIcon;

    /// <summary>
    /// Tab panels sit at the origin when their toggle is on and are pushed 500 units along x when
    /// it is off.
    /// </summary>
    private readonly Vector3 panelInPos = Vector3.zero;
    private readonly Vector3 panelOutPos = new Vector3(500f, 0f, 0f);
    /// <summary>
    /// Used by DimHeart. The out color keeps white but halves the alpha to 0.5.
    /// </summary>
    private readonly Color panelInColor = Color.white;
    private readonly Color panelOutColor = new Color(1f, 1f, 1f, 0.5f);

    [Header("Other Panels")]
    [SerializeField]
    private Transform assemblyPanelTransform;
    /// <summary>
    /// Replaces the y of assemblyPanelTransform in MakeIPADLayout. x and z are kept.
    /// </summary>
    private float assemblyPanelTransformIpadY = -3.36f;
    private readonly Vector3 assemblyPanelShowPos = new Vector3(-8.68f, 0f, 0f);
    /// <summary>
    /// The assembly panel hide position is 100 units up. The panel is snapped there after its
    /// slide-back finishes.
    /// </summary>
    private readonly Vector3 assemblyPanelHidePos = new Vector3(0f, 100f, 0f);

    [SerializeField]
    private Transform weaponCustomizationPanelTransform;
    /// <summary>
    /// On iPad the show and hide paths add -1.85 to y, so the panel lands at y = -1.4 - 1.85 =
    /// -3.25.
    /// </summary>
    private readonly Vector3 weaponCustomizationPanelShowPos = new Vector3(-8.68f, -1.4f, 0f);
    private readonly Vector3 weaponCustomizationPanelHidePos = new Vector3(0f, 100f, 0f);

    [Header("Narrator")]
    public Narrator narrator;

    [Header("Resources Display")]
    public GameObject currentResource;
    public GameObject currentGold;
    public GameObject currentDiamond;
    private bool hideGold;
    private bool hideDiamond;

    /// <summary>
    /// The trophy icon uses the game position in InGame state and the map position in Map state.
    /// MakeIPADLayout makes both equal.
    /// </summary>
    private Vector3 BOSS_TROPHY_POS_GAME = new Vector3(-0.93f, -2.24777f, 2);
    private Vector3 BOSS_TROPHY_POS_MAP = new Vector3(-0.93f, -1.05f, -15);

    /// <summary>
    /// The gold counter uses x = 0 for "in" and x = -5.97 for "out", while the diamond counter uses
    /// the reverse x values for its in and out fields.
    /// </summary>
    private Vector3 currentGoldMenuInPos = new Vector3(0f, 0.36f, -3f);
    private Vector3 currentGoldMenuOutPos = new Vector3(-5.97f, 0.36f, -3f);
    private Vector3 currentDiamondInPos = new Vector3(-5.97f, -0.36f, -3f);
    private Vector3 currentDiamondOutPos = new Vector3(0f, -0.36f, -3f);

    // Buttons
    [Header("HUD Buttons")]
    public GameObject HUDTopLeftButtons;
    public tk2dUIItem objectivesButton;
    public tk2dUIItem heartButton;
    public tk2dUIItem multiplayerButton;
    public tk2dUIItem optionsButton;
    public tk2dUIItem playerInfoButton;
    public tk2dUIItem bloodButton;
    public GameObject multiplayerCounter;
    public tk2dTextMesh multiplayerCounterText;
    /// <summary>
    /// In-game "out" offsets for the top-left buttons. A button's out position is 5 up or 5 left of
    /// the row.
    /// </summary>
    private readonly float topLeftButtonOutY = 5f;
    private readonly float topLeftButtonOutX = -5f;
    /// <summary>
    /// These readonly fields have no initializer and the class has no constructor, so both stay 0.
    /// On the map this makes the out positions equal the in positions.
    /// </summary>
    private readonly float topLeftButtonInY;
    private readonly float topLeftButtonInX;
    /// <summary>
    /// Becomes true once the multiplayer button opens the friends panel for an existing account.
    /// After that, CloseMainMenu no longer slides that button out.
    /// </summary>
    private bool multiplayerButtonAlwaysShow = false;

    private bool hideHeartButton;
    private bool hideMultiplayerButton;
    private bool hideOptionsButton;
    private bool hidePlayerInfoButton;

    /// <summary>
    /// These in/out pairs keep their default zero vectors until RefreshUIForMapAndInGame or
    /// AdjustTopLeftButtonHelper fills them. The Set*Hidden and menu paths read them afterwards.
    /// </summary>
    private Vector3 PLAYER_STAT_POS_IN;
    private Vector3 PLAYER_STAT_POS_OUT;

    private Vector3 OBJECTIVE_POS_IN;
    private Vector3 OBJECTIVE_POS_OUT;

    private Vector3 HEART_POS_IN;
    private Vector3 HEART_POS_OUT;

    private Vector3 MULTI_POS_IN;
    private Vector3 MULTI_POS_OUT;

    private Vector3 OPTION_POS_IN;
    private Vector3 OPTION_POS_OUT;

    /// <summary>
    /// Pulse used for collected coins, diamonds and hearts: scale to 1.1 and back to 1 over 0.15
    /// seconds.
    /// </summary>
    private readonly Vector3 scaleUp = new Vector3(1.1f, 1.1f, 1.1f);
    private readonly Vector3 scaleNormal = Vector3.one;
    private readonly float scaleTime = 0.15f;
    /// <summary>
    /// StorePanel component cached in Awake, so that each store tab toggle can call ShowScrollList
    /// without a lookup.
    /// </summary>
    private StorePanel storePanel2;

    [Header("IPOOD")]
    public GameObject ipadStatsBar;

    [Header("Misc")]
    public tk2dTextMesh languageText;
    public GameObject objectiveCheckMark;
    public tk2dUIItem objectivesButton2;
    public ObjectiveReminderScript objectiveReminder;
    public ScreenBlocker screenBlocker;
    public GameObject bossTrophyIcon;
    public tk2dTextMesh bossTrophyText;
    public GameObject mapMenuMaskForWeaponPanel;
    public GameObject chrisBlocker;
    public tk2dTextMesh chrisBlockerText;
    public FavouritesPanelScript favouritesPanel;
    /// <summary>
    /// Cached state for SetFavouritesPanelHidden. It starts false, so the first call with false
    /// returns early and leaves the panel as the scene has it.
    /// </summary>
    bool hideFavouritesPanel;

    public GameObject loadingGamePrefab;
    /// <summary>
    /// The loading animation instance currently alive, or null. At most one is kept:
    /// ShowLoadingScreen destroys the previous one first.
    /// </summary>
    LoadingAnimationScript currentLoadingPrefab;

	void Awake()
	{
		// Runs the Singleton base's Awake before this object subscribes to other singletons.
		base.Awake();

        hideObjectivesButton = false;
        multiplayerButtonAlwaysShow = false;

        // Set before any button handler can fire, because CloseMainMenu and the tab toggles read
        // this flag.
        weaponCustomizationPanelShowing = false;
		
		// The close button shares CloseMainMenu through a parameterless wrapper, so it takes the
		// default leaveStage = false and plays the click sound.
		menuButton.OnClick += MenuButtonClicked;
		menuCloseButton.OnClick += CloseMainMenuForOnClickButton;
		
		// Brings the three anchor groups to their on-screen positions at startup. The individual
		// buttons are positioned later by the progress checks and the layout code.
		Utils.MoveIn(topLeftGO);
		Utils.MoveIn(topRightGO);
		Utils.MoveIn(leftGO);

        // Pushes the top-left button group to z = -15 and keeps its x and y.
        Vector3 HUDTopLeftButtonsPos = HUDTopLeftButtons.transform.localPosition;
        HUDTopLeftButtonsPos.z = -15;
        HUDTopLeftButtons.transform.localPosition = HUDTopLeftButtonsPos;

        // OnToggle hands the toggle control to OnWeaponsTabToggle, OnBossTabToggle and
        // OnStoreTabToggle, which read its IsOn state.
        weaponsTab.OnToggle += OnWeaponsTabToggle;
        bossTab.OnToggle += OnBossTabToggle;
        storeTab.OnToggle += OnStoreTabToggle;

		mapButton.OnClick += MapButtonClicked;
		upgradeButton.OnClick += UpgradeButtonClicked;
		resetButton.OnClick += ResetButtonClicked;
        weaponCustomizationButton.OnClick += WeaponCustomizationButtonClicked;
		objectivesButton.OnClick += ObjectivesButtonClicked;
		objectivesButton2.OnClick += ObjectivesButtonClicked;
		heartButton.OnClick += HeartButtonClicked;
		multiplayerButton.OnClick += MultiplayerButtonClicked;
		optionsButton.OnClick += OptionsButtonClicked;
        bloodButton.OnClick += BloodButtonClicked;

		// Subscriptions on the game and boss controllers. OnDestroy removes these, except the
		// WeaponChangedDelegate one.
		Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;
		Singleton<GameController>.instance.GameStateUpdatedDelegate += GameStateChangedHandler;
		Singleton<GameController>.instance.BossTrophyUpdatedDelegate += BossTrophyUpdateHandler;

        Singleton<BossController>.instance.bossDeathDelegate += HandleBossKilled;
        Singleton<BossController>.instance.bossWokeUpDelegate += HandleBossSpawned;
        Singleton<GameController>.instance.WeaponChangedDelegate += UpdateWeaponCustomizationIcon;

        // On iPad the resource group is reparented under the top-right anchor, so it follows that
        // anchor instead of its original parent.
        if (GameModel.IsIPad())
        {
            currentResource.transform.parent = topRightGO.transform;
        }

        // Starts with the map placement. GameStateChangedHandler switches between the map and game
        // positions later.
        bossTrophyIcon.transform.localPosition = BOSS_TROPHY_POS_MAP;

        showingObjectiveComplete = false;
        showingObjectivePanel = false;

        storePanel2 = storePanel.GetComponent<StorePanel>();

        // The mask only appears through DisplayButtonsAndTabs(false) when the menu is opened over
        // a loaded map.
        mapMenuMaskForWeaponPanel.gameObject.SetActive(false);

        chrisBlocker.SetActive(false);
	}
	
	void Start()
	{
        // Applies the current language once at startup. Later changes arrive through
        // LanguageChangedDelegate.
        UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);

        if (GameModel.IsIPad())
        {
            // Must run before CheckAndSetUpProgressBasedHiding, because it fills the button
            // position fields that the Set*Hidden calls below use as park targets.
            MakeIPADLayout();
        }

        // Reads menuButtonInPosition after MakeIPADLayout has set the menu button's z, so the
        // recorded point carries the iPad depth.
        CheckAndSetUpProgressBasedHiding();

		// Calls each tab handler once with its current toggle state, so each panel starts at
		// panelInPos or panelOutPos to match.
		OnWeaponsTabToggle(weaponsTab);
		OnBossTabToggle(bossTab);
        OnStoreTabToggle(storeTab);
		
		// Starts with the menu closed. With leaveStage left at false, this plays the click sound.
		CloseMainMenu();
	}

    void OnDestroy()
    {
        // Unsubscribes from the same controller instances Awake subscribed to. Handlers left on a
        // destroyed HUD would otherwise still be invoked.
        Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
        Singleton<GameController>.instance.GameStateUpdatedDelegate -= GameStateChangedHandler;
        Singleton<GameController>.instance.BossTrophyUpdatedDelegate -= BossTrophyUpdateHandler;
        Singleton<BossController>.instance.bossDeathDelegate -= HandleBossKilled;
        Singleton<BossController>.instance.bossWokeUpDelegate -= HandleBossSpawned;
    }

    // Setup the visibility of certain UI buttons based on the progress status of the player
    public void CheckAndSetUpProgressBasedHiding()
    {
        // intro seq
        if (Singleton<NarratorModel>.instance.GetNarratorMessageInfo(NarratorMessageID.IntroSequence3).timesHasShown < 1)
        {
            // Until the third intro narrator message has been shown at least once, the gold and
            // diamond counters, the menu button and the options button stay parked.
            SetCurrentGoldHidden(true);
            SetCurrentDiamondHidden(true);
        }

        // Captured before SetMenuButtonHidden below moves the button, so the recorded point is the
        // button's layout position.
        menuButtonInPosition = menuButton.transform.localPosition;
        if (Singleton<NarratorModel>.instance.GetNarratorMessageInfo(NarratorMessageID.IntroSequence3).timesHasShown < 1)
        {
            SetMenuButtonHidden(true);
        }
        if (Singleton<NarratorModel>.instance.GetNarratorMessageInfo(NarratorMessageID.IntroSequence3).timesHasShown < 1)
        {
            SetOptionsButtonHidden(true);
        }
        // The heart button stays hidden until the revive intro message has been shown.
        if (Singleton<NarratorModel>.instance.GetNarratorMessageInfo(NarratorMessageID.IntroRevive).timesHasShown < 1)
        {
            SetHeartButtonHidden(true);
        }

        // Each level gate hides its button below the threshold. For example, a level 1 player has
        // both the player info and multiplayer buttons hidden, because both require level 2.
        if (Singleton<PlayerModel>.instance.level < GameConstants.LEVEL_UNLOCK_MAP)
        {
            SetMapButtonHidden(true);
        }

        if (Singleton<PlayerModel>.instance.level < 2)
        {
            SetPlayerInfoButtonHidden(true);
        }

        if (Singleton<PlayerModel>.instance.level < 2)
        {
            SetMultiplayerButtonHidden(true);
        }
        if (Singleton<PlayerModel>.instance.level < GameConstants.LEVEL_UNLOCK_OBJECTIVES)
        {
            SetObjectiveButtonHidden(true);
        }

        // This is the only check here with an else branch. The favourites panel is shown again as
        // soon as one weapon counts as unlocked.
        if (Singleton<WeaponModel>.instance.numUnlockedWeapon < 1)
        {
            SetFavouritesPanelHidden(true);
        }
        else
        {
            SetFavouritesPanelHidden(false);
        }
    }

    /// <summary>
    /// Follows the pattern used by the Set*Hidden methods: return if the flag already matches, park
    /// the element 5 units above its target when hiding, and when showing place it 5 up and slide
    /// it down over animTime.
    /// </summary>
    public void SetCurrentGoldHidden(bool hidden, float animTime = 0f)
    {
        if (hideGold == hidden) return;

        if (hidden)
        {
            // The hidden spot is always above the menu-out position, whatever the menu state.
            currentGold.transform.localPosition = currentGoldMenuOutPos + 5 * Vector3.up;
        }
        else
        {
            // When the counter is unhidden while the main menu is open, it lands in the menu-in
            // spot. Otherwise it lands in the out spot.
            if (mainMenuOpen)
            {
                currentGold.transform.localPosition = currentGoldMenuInPos + 5 * Vector3.up;
                Utils.MoveTo(currentGold, currentGoldMenuInPos, animTime);
            }
            else
            {
                currentGold.transform.localPosition = currentGoldMenuOutPos + 5 * Vector3.up;
                Utils.MoveTo(currentGold, currentGoldMenuOutPos, animTime);
            }
        }

        hideGold = hidden;
    }

    /// <summary>
    /// Same flow as SetCurrentGoldHidden, but the slide targets are the diamond in and out
    /// positions while the start point comes from the gold fields.
    /// </summary>
    public void SetCurrentDiamondHidden(bool hidden, float animTime = 0f)
    {
        if (hideDiamond == hidden) return;

        if (hidden)
        {
            currentDiamond.transform.localPosition = currentDiamondOutPos + 5 * Vector3.up;
        }
        else
        {
            if (mainMenuOpen)
            {
                currentDiamond.transform.localPosition = currentGoldMenuInPos + 5 * Vector3.up;
                Utils.MoveTo(currentDiamond, currentDiamondInPos, animTime);
            }
            else
            {
                currentDiamond.transform.localPosition = currentGoldMenuOutPos + 5 * Vector3.up;
                Utils.MoveTo(currentDiamond, currentDiamondOutPos, animTime);
            }
        }

        hideDiamond = hidden;
    }

    /// <summary>
    /// Same as SetCurrentDiamondHidden, except that both branches slide to currentDiamondOutPos, so
    /// the menu state only changes the start point.
    /// </summary>
    public void SetCurrentDiamondHidden2(bool hidden, float animTime = 0f)
    {
        if (hideDiamond == hidden) return;

        if (hidden)
        {
            currentDiamond.transform.localPosition = currentDiamondOutPos + 5 * Vector3.up;
        }
        else
        {
            if (mainMenuOpen)
            {
                currentDiamond.transform.localPosition = currentGoldMenuInPos + 5 * Vector3.up;
                Utils.MoveTo(currentDiamond, currentDiamondOutPos, animTime);
            }
            else
            {
                currentDiamond.transform.localPosition = currentGoldMenuOutPos + 5 * Vector3.up;
                Utils.MoveTo(currentDiamond, currentDiamondOutPos, animTime);
            }
        }

        hideDiamond = hidden;
    }

    /// <summary>
    /// Always restores the heart icon to full color, even when the visibility state does not
    /// change.
    /// </summary>
    public void SetMenuButtonHidden(bool hidden, float animTime = 0f)
    {
        DimHeart(false);

        if (hideMenuButton == hidden) return;

        if (hidden)
        {
            // Both branches start 10 units to the right of the recorded point. Only the unhide
            // branch animates back.
            menuButton.transform.localPosition = menuButtonInPosition + 10 * Vector3.right;
        }
        else
        {
            menuButton.transform.localPosition = menuButtonInPosition + 10 * Vector3.right;
            Utils.MoveTo(menuButton.gameObject, menuButtonInPosition, animTime);
        }

        hideMenuButton = hidden;
    }

    /// <summary>
    /// The hide and unhide branches both start from OPTION_POS_IN raised by 5.
    /// </summary>
    public void SetOptionsButtonHidden(bool hidden, float animTime = 0f)
    {
        if (hideOptionsButton == hidden) return;

        if (hidden)
        {
            optionsButton.gameObject.transform.localPosition = OPTION_POS_IN + 5 * Vector3.up;
        }
        else
        {
            optionsButton.gameObject.transform.localPosition = OPTION_POS_IN + 5 * Vector3.up;
            Utils.MoveTo(optionsButton.gameObject, OPTION_POS_IN, animTime);
        }

        hideOptionsButton = hidden;
    }

    /// <summary>
    /// Hidden at HEART_POS_OUT + 5 up. Unhiding slides from there to HEART_POS_IN over animTime.
    /// </summary>
    public void SetHeartButtonHidden(bool hidden, float animTime = 0f)
    {
        if (hideHeartButton == hidden) return;

        if (hidden)
        {
            heartButton.gameObject.transform.localPosition = HEART_POS_OUT + 5 * Vector3.up;
        }
        else
        {
            heartButton.gameObject.transform.localPosition = HEART_POS_OUT + 5 * Vector3.up;
            Utils.MoveTo(heartButton.gameObject, HEART_POS_IN, animTime);
        }

        hideHeartButton = hidden;
    }

    /// <summary>
    /// Unlike the other buttons, the objectives button is also deactivated while hidden and
    /// reactivated before its slide-in.
    /// </summary>
    public void SetObjectiveButtonHidden(bool hidden, float animTime = 0f)
    {
        if (hideObjectivesButton == hidden) return;

        if (hidden)
        {
            objectivesButton.gameObject.transform.localPosition = OBJECTIVE_POS_OUT + 5 * Vector3.up;
            objectivesButton.gameObject.SetActive(false);
        }
        else
        {
            objectivesButton.gameObject.SetActive(true);
            objectivesButton.gameObject.transform.localPosition = OBJECTIVE_POS_OUT + 5 * Vector3.up;
            Utils.MoveTo(objectivesButton.gameObject, OBJECTIVE_POS_IN, animTime);
        }

        hideObjectivesButton = hidden;
    }

    /// <summary>
    /// Parks at MULTI_POS_OUT + 5 up and, on unhide, slides to MULTI_POS_IN.
    /// </summary>
    public void SetMultiplayerButtonHidden(bool hidden, float animTime = 0f)
    {
        if (hideMultiplayerButton == hidden) return;

        if (hidden)
        {
            multiplayerButton.gameObject.transform.localPosition = MULTI_POS_OUT + 5 * Vector3.up;
        }
        else
        {
            multiplayerButton.gameObject.transform.localPosition = MULTI_POS_OUT + 5 * Vector3.up;
            Utils.MoveTo(multiplayerButton.gameObject, MULTI_POS_IN, animTime);
        }

        hideMultiplayerButton = hidden;
    }

    /// <summary>
    /// Linear slide over 0.15 seconds. It does not check hideMultiplayerButton.
    /// </summary>
    public void MoveMultiplayerButtonOut()
    {
        Utils.MoveTo(multiplayerButton.gameObject, MULTI_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur/2);
    }

    public void SetPlayerInfoButtonHidden(bool hidden, float animTime = 0f)
    {
        if (hidePlayerInfoButton == hidden) return;

        if (hidden)
        {
            playerInfoButton.gameObject.transform.localPosition = PLAYER_STAT_POS_OUT + 5 * Vector3.up;
        }
        else
        {
            playerInfoButton.gameObject.transform.localPosition = PLAYER_STAT_POS_OUT + 5 * Vector3.up;
            Utils.MoveTo(playerInfoButton.gameObject, PLAYER_STAT_POS_IN, animTime);
        }

        hidePlayerInfoButton = hidden;
    }

    /// <summary>
    /// Like MoveMultiplayerButtonOut, it slides without consulting hidePlayerInfoButton.
    /// </summary>
    public void MovePlayerInfoButtonOut()
    {
        Utils.MoveTo(playerInfoButton.gameObject, PLAYER_STAT_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
    }

    /// <summary>
    /// Visibility is plain activation, with the cached flag preventing redundant SetActive calls.
    /// </summary>
    public void SetMapButtonHidden(bool hidden)
    {
        if (hideMapButton == hidden)
            return;

        hideMapButton = hidden;
        mapButton.gameObject.SetActive(!hidden);
    }

    /// <summary>
    /// Nothing in this class calls this. It follows the same activation pattern as
    /// SetMapButtonHidden.
    /// </summary>
    public void SetWeaponCustomizationButtonHidden(bool hidden)
    {
        if (hideWeaponCustomizationButton == hidden)
            return;

        hideWeaponCustomizationButton = hidden;
        weaponCustomizationButton.gameObject.SetActive(!hidden);
    }

    /// <summary>
    /// Called from CheckAndSetUpProgressBasedHiding each time it runs, so unlocking a first weapon
    /// shows the panel on the next call.
    /// </summary>
    public void SetFavouritesPanelHidden(bool hidden)
    {
        if (hideFavouritesPanel == hidden)
            return;

        hideFavouritesPanel = hidden;
        favouritesPanel.gameObject.SetActive(!hidden);
    }

	/// <summary>
	/// Recomputes the top-left button positions for the new game state and slides each visible
	/// button to its out position.
	/// </summary>
	public void RefreshUIForMapAndInGame(GameState iGameState)
	{
        // On iPad the row positions are fixed, in equals out, and nothing is animated here.
        if (GameModel.IsIPad())
        {
            AdjustTopLeftButtonHelper();
            return;
        }

        // In game the out offsets are x = -5 and y = 5. On the map they become the in values of 0,
        // so the heart, multiplayer and options out positions equal their in positions and those
        // buttons stay on screen.
        float topLeftOut_x = topLeftButtonOutX;
        float topLeftOut_y = topLeftButtonOutY;

		if(iGameState == GameState.Map)
		{
            topLeftOut_x = topLeftButtonInX;
            topLeftOut_y = topLeftButtonInY;
		}

        // Each pair keeps the button's current coordinate on one axis and recomputes the other.
        // The player info button varies in x, the rest in y.
        PLAYER_STAT_POS_IN = new Vector3(topLeftButtonInX, playerInfoButton.transform.localPosition.y, 0f);
        PLAYER_STAT_POS_OUT = new Vector3(topLeftOut_x, playerInfoButton.transform.localPosition.y, 0f);

        OBJECTIVE_POS_IN = new Vector3(objectivesButton.transform.localPosition.x, topLeftButtonInY, 0f);
        OBJECTIVE_POS_OUT = new Vector3(objectivesButton.transform.localPosition.x, topLeftButtonInY, 0f);

        HEART_POS_IN = new Vector3(heartButton.transform.localPosition.x, topLeftButtonInY, 0f);
        HEART_POS_OUT = new Vector3(heartButton.transform.localPosition.x, topLeftOut_y, 0f);

        MULTI_POS_IN = new Vector3(multiplayerButton.transform.localPosition.x, topLeftButtonInY, 0f);
        MULTI_POS_OUT = new Vector3(multiplayerButton.transform.localPosition.x, topLeftOut_y, 0f);

        OPTION_POS_IN = new Vector3(optionsButton.transform.localPosition.x, topLeftButtonInY, 0f);
        OPTION_POS_OUT = new Vector3(optionsButton.transform.localPosition.x, topLeftOut_y, 0f);

		// Every slide is skipped for a hidden button, so parked buttons are not pulled back onto
		// the screen.
		if(!hideObjectivesButton)
            Utils.MoveTo(objectivesButton.gameObject, OBJECTIVE_POS_OUT, EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);

        if (!hideHeartButton)
            Utils.MoveTo(heartButton.gameObject, HEART_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur/2);

        if (!hideMultiplayerButton && !hideMultiplayerButton)
            Utils.MoveTo(multiplayerButton.gameObject, MULTI_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);

        if (!hidePlayerInfoButton)
            Utils.MoveTo(playerInfoButton.gameObject, PLAYER_STAT_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);

        // Narrow screens, aspect 1.55 or less (for example 4:3 = 1.33), put the options button at
        // a fixed spot: (1.3, 3.7) out, since topLeftButtonOutY is 5, and (1.3, -1.3) in. Wider
        // screens such as 16:9 = 1.78 use OPTION_POS_OUT.
        if (!GameModel.IsIPad() && HUD.GetAspectRatio() <= 1.55f)
        {
            if (!hideOptionsButton)
                Utils.MoveTo(optionsButton.gameObject, new Vector3(1.3f, topLeftButtonOutY - 1.3f, 0f), EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);
        }
        else
        {
            if (!hideOptionsButton)
                Utils.MoveTo(optionsButton.gameObject, OPTION_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
        }
	}
	
	/// <summary>
	/// Opens the main menu. It slides the menu and counters in, moves the visible top-left buttons
	/// to their in positions, and chooses between the map layout and the full layout.
	/// </summary>
	private void MenuButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);

        // Outside iPad, the boss HUD is hidden while a battle sequence runs. CloseMainMenu shows
        // it again under the same condition.
        if(Singleton<BossBattleController>.instance.isDoingBattleSequence && !GameModel.IsIPad())
            Singleton<BossBattleController>.instance.DisplayBossHud(false);

        mainMenuOpen = true;

        UpdateStorePanelNewIcon();
		
		// The menu uses a spring ease over the full 0.3 seconds, while the counters slide over
		// 0.15 seconds.
		Utils.MoveTo(menuPosGO, menuInPos, EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);

		if(!hideGold)
			Utils.MoveTo(currentGold, currentGoldMenuInPos, menuShowHideAnimDur / 2);

		if(!hideDiamond)
			Utils.MoveTo(currentDiamond, currentDiamondOutPos, menuShowHideAnimDur / 2);

        // The open button is swapped for the close button. On iPad the open button stays active.
        if (!GameModel.IsIPad())
		    menuButton.gameObject.SetActive(false);
		
		menuCloseButton.gameObject.SetActive(true);

		if(!hideObjectivesButton)
            Utils.MoveTo(objectivesButton.gameObject, OBJECTIVE_POS_IN, EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);

        if (!hideHeartButton)
            Utils.MoveTo(heartButton.gameObject, HEART_POS_IN, EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);

        if (!hideMultiplayerButton)
            Utils.MoveTo(multiplayerButton.gameObject, MULTI_POS_IN, EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);

        if (!hidePlayerInfoButton)
            Utils.MoveTo(playerInfoButton.gameObject, PLAYER_STAT_POS_IN, EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);

        // Uses the same aspect test as RefreshUIForMapAndInGame. The narrow fixed spot here is 1.3
        // below topLeftButtonInY.
        if (!GameModel.IsIPad() && HUD.GetAspectRatio() <= 1.55f)
        {
            if (!hideOptionsButton)
                Utils.MoveTo(optionsButton.gameObject, new Vector3(1.3f, topLeftButtonInY - 1.3f, 0f), EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);
        }
        else
        {
            if (!hideOptionsButton)
                Utils.MoveTo(optionsButton.gameObject, OPTION_POS_IN, EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);
        }

        // Calls ShowFriendsPanel(true) when the friends panel is already visible.
        if (Singleton<FriendsController>.instance.friendsPanel != null && Singleton<FriendsController>.instance.friendsPanel.isVisible)
            Singleton<FriendsController>.instance.ShowFriendsPanel(true);
        
        //Check if boss tab is opened
        if (bossTab.IsOn)
        {
            // Opening the menu with the boss tab already on runs the same open routine as toggling
            // the tab.
            StartCoroutine(ShowBossTabEnum(true));
        }

        // With a map loaded, the tabs and extra buttons are hidden and the mask is shown. The
        // menu, weapons panel and counters are then set to world z = -33. CloseMainMenu returns
        // them to z = 0.
        if (Singleton<MapController>.instance.currentMap)
        {
            DisplayButtonsAndTabs(false);

            float setZValue = -33;
            weaponsPanel.transform.position = new Vector3(weaponsPanel.transform.position.x, weaponsPanel.transform.position.y, setZValue);
            mainMenu.transform.position = new Vector3(mainMenu.transform.position.x, mainMenu.transform.position.y, setZValue);
            currentGold.transform.position = new Vector3(currentGold.transform.position.x, currentGold.transform.position.y, setZValue);
            currentDiamond.transform.position = new Vector3(currentDiamond.transform.position.x, currentDiamond.transform.position.y, setZValue);
        }
        else
        {
            DisplayButtonsAndTabs(true);
        }

	}

    /// <summary>
    /// Opening from the map works only once the JasonGameshop boss is defeated, and then always
    /// lands on the weapons tab.
    /// </summary>
    public void MapMenuButtonClicked()
    {
        BossInfo jasonInfo = Singleton<BossModel>.instance.GetBossInfo(BossID.JasonGameshop);
        if (jasonInfo.bossState != BossState.Defeated)
            return;

        weaponsTab.IsOn = true;

        MenuButtonClicked();
    }

    /// <summary>
    /// Toggles the tabs and extra buttons together and sets the map mask to the opposite state.
    /// Nothing changes until the JasonGameshop boss is defeated.
    /// </summary>
    public void DisplayButtonsAndTabs(bool isDisplay)
    {
        BossInfo jasonInfo = Singleton<BossModel>.instance.GetBossInfo(BossID.JasonGameshop);
        if (Singleton<BossModel>.instance.GetBossInfo(BossID.JasonGameshop).bossState == BossState.Defeated)
        {
            bossTab.gameObject.SetActive(isDisplay);
            storeTab.gameObject.SetActive(isDisplay);
            resetButton.gameObject.SetActive(isDisplay);
            upgradeButton.gameObject.SetActive(isDisplay);
            mapButton.gameObject.SetActive(isDisplay);
            bloodButton.gameObject.SetActive(isDisplay);
            weaponCustomizationButton.gameObject.SetActive(isDisplay);

            mapMenuMaskForWeaponPanel.gameObject.SetActive(!isDisplay);
        }
    }
	
	/// <summary>
	/// Parameterless entry point for the close button's OnClick.
	/// </summary>
	public void CloseMainMenuForOnClickButton()
	{
		CloseMainMenu();
	}
	
	/// <summary>
	/// leaveStage true skips the click sound. MapButtonClicked uses it because it plays its own
	/// sound.
	/// </summary>
	public void CloseMainMenu(bool leaveStage = false)
	{
		if(!leaveStage)
			AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		
        // If the customization panel has unsaved changes, a confirmation panel is created and the
        // menu stays open, with mainMenuOpen still true.
        if (weaponCustomizationPanelShowing && !HideWeaponCustomizationPanel())
        {
            return;
        }

        //Check if boss tab is opened
        if (bossTab.IsOn)
        {
            StartCoroutine(ShowBossTabEnum(false));
        }

        // Cleared before the slides, so SetCurrentGoldHidden calls made afterwards pick the out
        // positions.
        mainMenuOpen = false;
            
		Utils.MoveTo(menuPosGO, menuOutPos, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur/2);

        if (!hideGold)
		    Utils.MoveTo(currentGold, currentGoldMenuOutPos, menuShowHideAnimDur / 2);

        // Mirrors MenuButtonClicked: the boss HUD hidden on open is shown again when a battle
        // sequence is running.
        if (!GameModel.IsIPad() && Singleton<BossBattleController>.instance.isDoingBattleSequence)
            Singleton<BossBattleController>.instance.DisplayBossHud(true);

		menuButton.gameObject.SetActive(true);
		
		menuCloseButton.gameObject.SetActive(false);

        // An open assembly panel is slid away with the menu.
        if (assemblyPanelShowing)
        {
            HideAssemblyPanel();
        }
		
		if(!hideObjectivesButton)
            Utils.MoveTo(objectivesButton.gameObject, OBJECTIVE_POS_OUT, EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);

        if (!hideHeartButton)
            Utils.MoveTo(heartButton.gameObject, HEART_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);

        if (!hidePlayerInfoButton)
            Utils.MoveTo(playerInfoButton.gameObject, PLAYER_STAT_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);

        // After a friends panel has been opened for an existing account, the multiplayer button
        // stays in place when the menu closes.
        if (!multiplayerButtonAlwaysShow && !hideMultiplayerButton)
            Utils.MoveTo(multiplayerButton.gameObject, MULTI_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);

        if (!GameModel.IsIPad() && HUD.GetAspectRatio() <= 1.55f)
        {
            if (!hideOptionsButton)
                Utils.MoveTo(optionsButton.gameObject, new Vector3(1.3f, topLeftButtonOutY - 1.3f, 0f), EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);
		}
        else
        {
            if (!hideOptionsButton)
                Utils.MoveTo(optionsButton.gameObject, OPTION_POS_OUT, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
        }

        // To fix the problem that all tooltips are hidden
        DisplayButtonsAndTabs(false);

        // Undoes the z = -33 set when the menu opened over a map. Between the two
        // DisplayButtonsAndTabs calls, the tabs are off and the mask is on. Afterwards the tabs
        // are active and the mask is inactive, provided the boss condition holds.
        float setZValue = 0;
        weaponsPanel.transform.position = new Vector3(weaponsPanel.transform.position.x, weaponsPanel.transform.position.y, setZValue);
        mainMenu.transform.position = new Vector3(mainMenu.transform.position.x, mainMenu.transform.position.y, setZValue);
        currentGold.transform.position = new Vector3(currentGold.transform.position.x, currentGold.transform.position.y, setZValue);
        currentDiamond.transform.position = new Vector3(currentDiamond.transform.position.x, currentDiamond.transform.position.y, setZValue);
        DisplayButtonsAndTabs(true);
    }

    /// <summary>
    /// Activates the blocker for one frame, then calls BossTabOpen or BossTabClose on BossesPanel,
    /// and finally deactivates the blocker.
    /// </summary>
    System.Collections.IEnumerator ShowBossTabEnum(bool iShow)
    {
        chrisBlocker.SetActive(true);
        // Waits one frame so the blocker is active before the boss panel work runs.
        yield return null;
        if (iShow)
        {
            Singleton<BossesPanel>.instance.BossTabOpen();
        }
        else
        {
            Singleton<BossesPanel>.instance.BossTabClose();
        }
        chrisBlocker.SetActive(false);
    }

	/// <summary>
	/// Moves the weapons panel in or out by its toggle state and applies the weapon layout on the
	/// main menu when it comes in.
	/// </summary>
	private void OnWeaponsTabToggle(tk2dUIToggleButton toggle)
	{
        weaponsPanel.transform.localPosition = toggle.IsOn ? panelInPos : panelOutPos;

        if (toggle.IsOn)
        {
            mainMenu.SetWeaponPanelLayout();
        }
	}

	/// <summary>
	/// Switching to the boss tab first closes the assembly panel and tries to close the
	/// customization panel. The panel then moves by toggle state.
	/// </summary>
	private void OnBossTabToggle(tk2dUIToggleButton toggle)
	{
        if (assemblyPanelShowing)
        {
            HideAssemblyPanel();
        }

        CheckAndHideCustomizationPanel();
        bossPanel.transform.localPosition = toggle.IsOn ? panelInPos : panelOutPos;
        
        if (toggle.IsOn)
        {
            mainMenu.SetBossPanelLayout();
        }

        //Check if boss tab is opened
        if (bossTab.IsOn)
        {
            StartCoroutine(ShowBossTabEnum(true));
            Singleton<BossesPanel>.instance.customizationPanel.UpdateCurrentID();
        }
        else
            StartCoroutine(ShowBossTabEnum(false));
	}

    /// <summary>
    /// Same closing steps as the boss tab before moving the store panel.
    /// </summary>
    private void OnStoreTabToggle(tk2dUIToggleButton toggle)
    {
        if (assemblyPanelShowing)
        {
            HideAssemblyPanel();
        }
        CheckAndHideCustomizationPanel();

        storePanel.transform.localPosition = toggle.IsOn ? panelInPos : panelOutPos;

        if (toggle.IsOn)
        {
            mainMenu.SetStorePanelLayout();
        }
        // Hands the toggle to the store panel on every toggle, both on and off.
        storePanel2.ShowScrollList(toggle);
    }

	/// <summary>
	/// Below the map unlock level the store's new icon is always off. Above it, the icon shows when
	/// a ticket is due or a crown boss is available.
	/// </summary>
	public void UpdateStorePanelNewIcon()
    {
        if (Singleton<PlayerModel>.instance.level < GameConstants.LEVEL_UNLOCK_MAP)
		{
			storePanelNewIcon.SetActive(false);
			return;
		}

        DateTime next = Singleton<PlayerModel>.instance.GetNextTicketTime();
		DateTime current = Singleton<SecurityModel>.instance.GetCurrentTimeUTC();

        // Compares the next ticket time with the current UTC time from SecurityModel. For example,
        // a next ticket at 12:00 and a current time of 12:05 turns the icon on.
        if (current >= next || Singleton<CrownBossModel>.instance.IsCrownBossAvailable())
        {
            storePanelNewIcon.SetActive(true);
        }
        else
        {
            storePanelNewIcon.SetActive(false);
        }
    }

    /// <summary>
    /// The weapons tab shows its icon for a non-empty list. The same list goes to WeaponPanel to
    /// mark categories, so an empty list clears them there.
    /// </summary>
    public void UpdateWeaponPanelNewIcons(List<WeaponID> newWeapons)
    {
        weaponsPanelNewIcon.SetActive(newWeapons.Count > 0 ? true : false);
        weaponsPanel.GetComponent<WeaponPanel>().SetCategoryNewIcons(newWeapons);
    }
	
	/// <summary>
	/// Leaves the current stage for the map: closes the menu without the click sound, shows the
	/// loading screen, dims the heart icon, collects all dropped items, and fires the stage reset
	/// delegate.
	/// </summary>
	private void MapButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundGetItem);
		CloseMainMenu(true);
        // The map is loaded only once the loading screen's in-animation ends, through
        // LoadingAnimationFinished.
        ShowLoadingScreen(LoadingAnimationFinished);
        DimHeart(true);
        DroppedItem.CollectAllItemsNow();

        if (Singleton<GameController>.instance.StageResetDelegate != null)
        {
            Singleton<GameController>.instance.StageResetDelegate();
        }
	}

    /// <summary>
    /// Callback for the in-animation of the loading screen that MapButtonClicked started.
    /// </summary>
    private void LoadingAnimationFinished()
    {
        Singleton<MapController>.instance.LoadLastMap(false);
    }

    /// <summary>
    /// Unsubscribes before destroying, so the event on the destroyed prefab no longer references
    /// this handler, then clears the field.
    /// </summary>
    private void LoadingAnimationOutFinished()
    {
        currentLoadingPrefab.LoadingAnimationOutDone -= LoadingAnimationOutFinished;
        Destroy(currentLoadingPrefab.gameObject);
        currentLoadingPrefab = null;
    }

    /// <summary>
    /// Creates a fresh loading animation and calls animationFinishedDelegate when its in-animation
    /// is done.
    /// </summary>
    public void ShowLoadingScreen(Action animationFinishedDelegate)
    {
        // An animation still alive from an earlier call is torn down first, so only one instance
        // exists.
        if(currentLoadingPrefab != null)
        {
            LoadingAnimationOutFinished();
        }

        // Spawned at world (0, 100, -80).
        Vector3 loadingGamePos = new Vector3(0.0f,100f,-80.0f);

        GameObject loadingAnimationOb = Instantiate(loadingGamePrefab, loadingGamePos, Quaternion.identity);
        if(loadingAnimationOb != null)
        {
            currentLoadingPrefab = loadingAnimationOb.GetComponent<LoadingAnimationScript>();
        }

        if (currentLoadingPrefab != null)
        {
            // The caller's delegate is attached before ShowLoadingScreen starts the animation.
            currentLoadingPrefab.LoadingAnimationInDone += animationFinishedDelegate;
            currentLoadingPrefab.ShowLoadingScreen();
        }
    }

    /// <summary>
    /// Does nothing when no loading animation is alive. Otherwise the out-animation ends by
    /// destroying the instance, and the optional extra callback runs on the same event.
    /// </summary>
    public void HideLoadingScreen(Action animationFinishedDelegate = null)
    {
        if(currentLoadingPrefab != null)
        {
            currentLoadingPrefab.HideLoadingScreen();
            // Also handled after the hide starts: LoadingAnimationOutFinished unsubscribes itself
            // and destroys the prefab.
            currentLoadingPrefab.LoadingAnimationOutDone += LoadingAnimationOutFinished;

            if(animationFinishedDelegate != null)
            {
                currentLoadingPrefab.LoadingAnimationOutDone += animationFinishedDelegate;
            }
        }
    }

    /// <summary>
    /// Looks up the child named heartIcon each call and sets its alpha to 0.5 when dimmed or 1 when
    /// not.
    /// </summary>
    private void DimHeart(bool isDim)
    {
        tk2dSprite heartIcon = heartButton.transform.Find("heartIcon").GetComponent<tk2dSprite>();
        heartIcon.color = isDim ? panelOutColor : panelInColor;
    }

    /// <summary>
    /// Upgrade mode state. Each click on the upgrade button flips it and broadcasts the new value.
    /// </summary>
    bool isUpgrading;
	public void UpgradeButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		// A toggle, so a second click turns upgrade mode off. ShowWeaponCustomizationPanel relies
		// on this by clicking once to leave upgrade mode.
		isUpgrading = !isUpgrading;
		
		if(Singleton<GameController>.instance.UpgradeButtonClickedDelegate != null)
			Singleton<GameController>.instance.UpgradeButtonClickedDelegate(isUpgrading);

        // Entering upgrade mode tries to close the customization panel. Unsaved changes bring up
        // the confirmation panel instead.
        if (isUpgrading)
        {
            CheckAndHideCustomizationPanel();
        }
	}
	
	/// <summary>
	/// Closes the menu, resets weapons, clears and reloads the current stage, and resets all
	/// bosses. It then records that reset was used and notifies stage reset listeners.
	/// </summary>
	private void ResetButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		CloseMainMenu();
		
        Singleton<WeaponController>.instance.ResetWeapons();

		// Resets broken stages.
		Singleton<StageController>.instance.ClearAllManagedPS();
		// Reloads the stage by the ID of the current one, after ClearAllManagedPS.
		Singleton<StageController>.instance.LoadStage(Singleton<StageController>.instance.currentStage.stageID);
        Singleton<BossController>.instance.ResetAllBosses();

        Singleton<NarratorModel>.instance.MarkResetButtonUsed();

        if(Singleton<GameController>.instance.StageResetDelegate != null)
        {
            Singleton<GameController>.instance.StageResetDelegate();
        }
	}
	
	/// <summary>
	/// Both objectives buttons share this handler.
	/// </summary>
	private void ObjectivesButtonClicked()
	{
        // Set before the check-mark call, so ObjectiveCompleteIcon(true) is refused while the
        // panel is up.
        showingObjectivePanel = true;
        Singleton<PanelModel>.instance.CreateObjectivePanel();
        Singleton<HUD>.instance.ObjectiveCompleteIcon(false);
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        objectiveReminder.MoveOutReminder();
	}

    public bool showingObjectiveComplete { get; set; }
    public bool showingObjectivePanel { get; set; }

    /// <summary>
    /// Showing the check mark is refused while it is already shown or the objectives panel is open.
    /// Hiding always goes through.
    /// </summary>
    public void ObjectiveCompleteIcon(bool iShow)
    {
        if (iShow)
        {
            if (showingObjectiveComplete || showingObjectivePanel)
                return;
        }

        showingObjectiveComplete = iShow;
        objectiveCheckMark.SetActive(iShow);
    }
	
	/// <summary>
	/// Only acts when a local boss exists.
	/// </summary>
	private void HeartButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		
		if(Singleton<BossController>.instance.GetLocalBoss() != null)
		{
			// A dead boss with hearts above 0 tries to spend one. On success, every boss is
			// revived locally and through the multiplayer controller. If TryUseHeart fails, the
			// boss says NoMoreRevive.
			if(Singleton<BossController>.instance.GetLocalBoss().bossDead && Singleton<PlayerModel>.instance.hearts > 0)
			{
                if (Singleton<PlayerModel>.instance.TryUseHeart())
                {
                    Singleton<BossController>.instance.ReviveAllBosses();
                    MultiplayerController.instance.ReviveAllBosses();
                }
                else
                {
                    Singleton<BossController>.instance.GetLocalBoss().PlayBossTextFromID(BossTextID.NoMoreRevive);
                }
			}
			else
			{
				// This branch covers a living boss and also a dead boss with 0 hearts. Both get
				// the NotDead text.
				Singleton<BossController>.instance.GetLocalBoss().PlayBossTextFromID(BossTextID.NotDead);
			}
		}
	}
	
	/// <summary>
	/// During a battle sequence only a localized notification is shown. Otherwise an account holder
	/// is routed to the friends panel and a player without an account to account creation.
	/// </summary>
	private void MultiplayerButtonClicked()
	{
        if (!Singleton<BossBattleController>.instance.isDoingBattleSequence)
        {
            AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);

            System.Action showFriendsPanelOrPromptAction;
            // With an existing account the action opens the friends panel and pins the multiplayer
            // button on screen. Without one, it opens the login panel in CreateAccount mode.
            if (AccountModel.AccountExists())
            {
                showFriendsPanelOrPromptAction = Singleton<FriendsController>.instance.ShowFriendsPanelWrapper;
                multiplayerButtonAlwaysShow = true;
            }
            else
            {
                showFriendsPanelOrPromptAction = () =>
                {
                    Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.CreateAccount,
                        null, null, null, null);
                };
            }

            // The first click shows the account creation prompt with the chosen action and sets
            // the flag. Later clicks run the action directly.
            if (Singleton<PlayerModel>.instance.shownAccountCreationPrompt)
            {
                showFriendsPanelOrPromptAction();
            }
            else
            {
                Singleton<PanelModel>.instance.CreateAccountCreationPromptPanel(showFriendsPanelOrPromptAction);
                Singleton<PlayerModel>.instance.shownAccountCreationPrompt = true;
            }

        }
        else
        {
            Singleton<NotificationModel>.instance.CreateNotification(Singleton<LocalizationModel>.instance.GetLocalizedString("MULTIPLAYER_DISABLED_NOTIFICATION"));
        }
	}
    
    /// <summary>
    /// Counts of 0 or below hide the badge and clear its text. For example, 3 shows the badge with
    /// "3".
    /// </summary>
    public void UpdateMultiplayerCounter(int count)
    {
        if(count > 0)
        {
            multiplayerCounter.SetActive(true);
            multiplayerCounterText.text = count.ToString();
        }
        else
        {
            multiplayerCounter.SetActive(false);
            multiplayerCounterText.text = string.Empty;
        }
    }
	
	/// <summary>
	/// Opens the options panel, then plays the click sound.
	/// </summary>
	private void OptionsButtonClicked()
	{
        Singleton<PanelModel>.instance.CreateOptionsPanel();
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
	}

    /// <summary>
    /// Opens the blood panel with no click sound.
    /// </summary>
    private void BloodButtonClicked()
    {
        Singleton<PanelModel>.instance.CreateBloodPanel();
    }

    /// <summary>
    /// Shows the trophy icon with one less than the current count, so that
    /// PlayBossTrophyCollectAnimation can count it up. For example, 5 trophies shows "4".
    /// </summary>
    public void PrimeBossTrophyCollectAnimation()
    {
        bossTrophyIcon.SetActive(true);
        int trophyVal = (int)Singleton<PlayerModel>.instance.bossTrophies;
        bossTrophyText.text = (trophyVal - 1).ToString();
    }

    public void PlayBossTrophyCollectAnimation()
    {
        StartCoroutine(BossTrophyAnimation());
    }

    /// <summary>
    /// Reads the count at the start, shows it after 0.25 seconds, and hides the icon 2 seconds
    /// later.
    /// </summary>
    IEnumerator BossTrophyAnimation()
    {
        int trophyCount = (int)Singleton<PlayerModel>.instance.bossTrophies;

        // The sequence takes 2.25 seconds in total from the start of the coroutine.
        yield return new WaitForSeconds(0.25f);

        bossTrophyText.text = trophyCount.ToString();

        yield return new WaitForSeconds(2.0f);

        bossTrophyIcon.SetActive(false);
    }

    /// <summary>
    /// Updates the count only while the text is active in the hierarchy. The increment argument is
    /// not used.
    /// </summary>
    void BossTrophyUpdateHandler(int numTrophies, int increment)
    {
        if (bossTrophyText.gameObject.activeInHierarchy)
        {
            bossTrophyText.text = numTrophies.ToString();
        }
    }

    /// <summary>
    /// When a boss dies, the heart button springs in, unless it is hidden.
    /// </summary>
    void HandleBossKilled(string iOwnerID, bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
    {
        MoveHeartIn();
    }

    /// <summary>
    /// When a boss spawns or respawns, the heart button slides back out, unless it is hidden.
    /// </summary>
    void HandleBossSpawned(string iOwnerID, bool isRespawn)
    {
        MoveHeartOut();
    }

    /// <summary>
    /// Moves the trophy icon for the new state, showing it with the full count on the map and
    /// hiding it in game. It then repositions the top-left buttons.
    /// </summary>
    private void GameStateChangedHandler(GameState newState)
	{
		if(newState == GameState.Map)
		{
            bossTrophyIcon.transform.localPosition = BOSS_TROPHY_POS_MAP;
			bossTrophyIcon.SetActive(true);
			
			bossTrophyText.text = Singleton<PlayerModel>.instance.bossTrophies.ToString();
		}
		else if(newState == GameState.InGame)
		{
            bossTrophyIcon.transform.localPosition = BOSS_TROPHY_POS_GAME;
			bossTrophyIcon.SetActive(false);
		}

        // Runs for every state, including states other than Map and InGame, where the in-game
        // offsets apply.
        RefreshUIForMapAndInGame(newState);
	}

    public bool IsMainMenuOpen()
    {
        return mainMenuOpen;
    }

    /// <summary>
    /// Created on first use from the WeaponCustomizationPanel prefab in Resources, unless it is
    /// already assigned.
    /// </summary>
    public WeaponCustomizationPanel weaponCustomizationPanel;
    public bool weaponCustomizationPanelShowing { get; private set; }

    /// <summary>
    /// Closes the assembly panel, leaves upgrade mode, creates the panel if needed, slides it in if
    /// not already showing, and sets the weapon.
    /// </summary>
    public void ShowWeaponCustomizationPanel(WeaponID weapon)
    {
        if (assemblyPanelShowing)
        {
            HideAssemblyPanel();
        }
        // UpgradeButtonClicked toggles isUpgrading, so calling it once here turns upgrade mode
        // off.
        if (isUpgrading)
        {
            UpgradeButtonClicked();
        }

        if (weaponCustomizationPanel == null)
        {
            GameObject weaponCustomizationPanelGO = Instantiate(Resources.Load<GameObject>("Prefabs/HUD/WeaponCustomizationPanel"));
            weaponCustomizationPanel = weaponCustomizationPanelGO.GetComponent<WeaponCustomizationPanel>();
            weaponCustomizationPanel.transform.SetParent(weaponCustomizationPanelTransform);
        }
        // While the panel is already showing, only the weapon changes, which switches the weapon
        // in place.
        if (!weaponCustomizationPanelShowing)
        {
            Utils.MoveTo(weaponCustomizationPanel.gameObject, GameModel.IsIPad() ? 
                weaponCustomizationPanelShowPos + (Vector3.up * -1.85f) : weaponCustomizationPanelShowPos, 
                EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
        }
        weaponCustomizationPanel.SetWeapon(weapon);
        weaponCustomizationPanelShowing = true;
    }

    /// <summary>
    /// Returns true when the panel was hidden. With pending changes it opens a confirmation panel
    /// and returns false, and callers then abort what they were doing.
    /// </summary>
    public bool HideWeaponCustomizationPanel()
    {
        if (weaponCustomizationPanel.NoCustomizationChanges())
        {
            ForceHideCustomizationPanel();
            return true;
        }
        else
        {
            Singleton<PanelModel>.instance.CreateCustomizationConfirmPanel();
            return false;
        }
    }

    /// <summary>
    /// Hides without checking for changes. On iPad it slides 10 units right of the lowered show
    /// spot; elsewhere it slides to the show spot. After 0.3 seconds the panel is snapped to the
    /// hide position 100 units up.
    /// </summary>
    public void ForceHideCustomizationPanel()
    {
        Utils.MoveTo(weaponCustomizationPanel.gameObject, GameModel.IsIPad() ? 
            weaponCustomizationPanelShowPos + (Vector3.up * -1.85f) + (Vector3.right * 10) : weaponCustomizationPanelShowPos, 
            EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
        // Invoked by name after the full duration of 0.3 seconds, which is twice the 0.15-second
        // slide, so the snap happens after the slide ends.
        Invoke("MoveWeaponCustomizationPanelOut", menuShowHideAnimDur);
        weaponCustomizationPanelShowing = false;
    }

    /// <summary>
    /// Tries to hide the panel when it is showing. When the confirmation panel is raised instead,
    /// the panel stays open.
    /// </summary>
    private void CheckAndHideCustomizationPanel()
    {
        if (weaponCustomizationPanelShowing && !HideWeaponCustomizationPanel())
        {
            return;
        }
    }

    /// <summary>
    /// Final step of ForceHideCustomizationPanel, called through Invoke.
    /// </summary>
    private void MoveWeaponCustomizationPanelOut()
    {
        weaponCustomizationPanel.transform.localPosition = weaponCustomizationPanelHidePos;
    }

    /// <summary>
    /// Opens the panel for the last selected weapon. When it is already showing, the click only
    /// plays the sound.
    /// </summary>
    private void WeaponCustomizationButtonClicked()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        if (!weaponCustomizationPanelShowing)
        {
            ShowWeaponCustomizationPanel(Singleton<WeaponController>.instance.lastSelectedWeapon);
        }
    }

    /// <summary>
    /// Sprite names are "weaponIcon" followed by the enum name.
    /// </summary>
    private void UpdateWeaponCustomizationIcon(WeaponID weaponID)
    {
        weaponCustomizationIcon.SetSprite("weaponIcon" + weaponID.ToString());
    }

    /// <summary>
    /// Shared by both assembly show methods and created on first use.
    /// </summary>
    private AssemblyPanel assemblyPanel;
    private bool assemblyPanelShowing;

    /// <summary>
    /// Aborts when the customization panel has unsaved changes. Otherwise it creates the panel if
    /// needed, slides it in from the origin, and initializes it for the weapon and timer callback.
    /// </summary>
    public void ShowAssemblyPanel(WeaponID weapon, System.Action updateAssemblyTimerAction)
    {
        if (weaponCustomizationPanelShowing && !HideWeaponCustomizationPanel())
        {
            return;
        }

        if (assemblyPanel == null)
        {
            GameObject assemblyPanelGO = Instantiate(Resources.Load<GameObject>("Prefabs/HUD/AssemblyPanel"));
            assemblyPanel = assemblyPanelGO.GetComponent<AssemblyPanel>();
            assemblyPanel.transform.SetParent(assemblyPanelTransform);
        }
        // Every fresh show starts from the local origin, so the slide always runs from the same
        // point.
        if (!assemblyPanelShowing)
        {
            assemblyPanel.transform.localPosition = Vector3.zero;

            //Temp fix for switching panels out of map.
            if (Singleton<GameController>.instance.currentGameState == GameState.Map)
            {
			    // On the map the show position uses z = -31.6, keeping the panel's x and y.
			    Vector3 mapAssemblyPanelShowPos = assemblyPanelShowPos;
			    mapAssemblyPanelShowPos.z = -31.6f;
                Utils.MoveTo(assemblyPanel.gameObject, mapAssemblyPanelShowPos, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
            }
            else
            {
                Utils.MoveTo(assemblyPanel.gameObject, assemblyPanelShowPos, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
            }
        }
        // Runs even when the panel is already showing, so a second call re-initializes it for the
        // new weapon.
        assemblyPanel.Initialize(weapon, updateAssemblyTimerAction);
        assemblyPanelShowing = true;
    }

    /// <summary>
    /// Same show flow as ShowAssemblyPanel, without the customization check, and initialized with
    /// the assembly end time for the speed-up view.
    /// </summary>
    public void ShowAssemblySpeedUpPanel(WeaponID weapon, DateTime assemblyEndTime, System.Action updateAssemblyTimerAction)
    {
        if (assemblyPanel == null)
        {
            GameObject assemblyPanelGO = Instantiate(Resources.Load<GameObject>("Prefabs/HUD/AssemblyPanel"));
            assemblyPanel = assemblyPanelGO.GetComponent<AssemblyPanel>();
            assemblyPanel.transform.SetParent(assemblyPanelTransform);
        }
        if (!assemblyPanelShowing)
        {
            assemblyPanel.transform.localPosition = Vector3.zero;
            //Temp fix for switching panels out of map.
            if (Singleton<GameController>.instance.currentGameState == GameState.Map)
            {
                Vector3 mapAssemblyPanelShowPos = assemblyPanelShowPos;
                mapAssemblyPanelShowPos.z = -31.6f;
                Utils.MoveTo(assemblyPanel.gameObject, mapAssemblyPanelShowPos, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
            }
            else
            {
                Utils.MoveTo(assemblyPanel.gameObject, assemblyPanelShowPos, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
            }
        }

        assemblyPanel.InitializeSpeedUp(weapon, assemblyEndTime, updateAssemblyTimerAction);
        assemblyPanelShowing = true;
    }

    /// <summary>
    /// Expects assemblyPanel to exist, since it is only created by the show methods. Slides the
    /// panel to the origin, then snaps it to the hide position after 0.3 seconds.
    /// </summary>
    public void HideAssemblyPanel()
    {
        Utils.MoveTo(assemblyPanel.gameObject, Vector3.zero, EZAnimation.EASING_TYPE.Linear, menuShowHideAnimDur / 2);
        Invoke("MoveAssemblyPanelOut", menuShowHideAnimDur);
        assemblyPanelShowing = false;
    }

    private void MoveAssemblyPanelOut()
    {
        assemblyPanel.transform.localPosition = assemblyPanelHidePos;
    }

    /// <summary>
    /// Reactivates the three anchor groups that HideHUD turns off.
    /// </summary>
    public void ShowHUD()
    {
        leftGO.SetActive(true);
        topRightGO.SetActive(true);
        topLeftGO.SetActive(true);
    }

    public void HideHUD()
    {
        leftGO.SetActive(false);
        topRightGO.SetActive(false);
        topLeftGO.SetActive(false);
    }

	private GameObject coinIcon;
	/// <summary>
	/// Finds goldIcon under the gold counter once, then pulses it on every call.
	/// </summary>
	public void PulseCoinIcon()
	{
		if(coinIcon == null)
			coinIcon = currentGold.transform.Find("goldIcon").gameObject;
		
		Utils.Pulsate(coinIcon, scaleUp, scaleNormal, scaleTime);
	}
	
	
	private GameObject diamondIcon;
	private int collectingDiamondCount;
	
	/// <summary>
	/// Counts diamonds in flight. The first one slides the counter in, and any pending slide-out is
	/// cancelled so the counter stays while more arrive.
	/// </summary>
	public void CollectingDiamond()
	{
		CancelInvoke("MoveDiamondOut");
		if(collectingDiamondCount == 0 && !hideDiamond)
		{
			Utils.MoveTo(currentDiamond, currentDiamondInPos, menuShowHideAnimDur);
		}
		
		collectingDiamondCount ++;
	}

	/// <summary>
	/// Each arrival decrements the count and pulses the icon. When none remain, the counter slides
	/// out 2 seconds later. For example, two CollectingDiamond calls and then two CollectedDiamond
	/// calls schedule the slide-out only after the second arrival.
	/// </summary>
	public void CollectedDiamond()
	{
		collectingDiamondCount --;
		
		if(diamondIcon == null)
			diamondIcon = currentDiamond.transform.Find("diamondsIcon").gameObject;
		
		Utils.Pulsate(diamondIcon, scaleUp, scaleNormal, scaleTime);
		
		// Uses <= 0, so an extra CollectedDiamond call without a matching CollectingDiamond still
		// schedules the slide-out.
		if(collectingDiamondCount <= 0)
		{
			CancelInvoke("MoveDiamondOut");
			Invoke("MoveDiamondOut", 2);
		}
	}
	
	/// <summary>
	/// Skips the slide when the diamond counter is hidden.
	/// </summary>
	private void MoveDiamondOut()
	{
		if(!hideDiamond)
			Utils.MoveTo(currentDiamond, currentDiamondOutPos, menuShowHideAnimDur);
	}

    private GameObject heartIcon;
    private int collectingHeartCount;

    /// <summary>
    /// Same counting scheme as CollectingDiamond, applied to the heart button.
    /// </summary>
    public void CollectingHeart()
    {
        CancelInvoke("MoveHeartOut");
        if (collectingHeartCount == 0 && !hideHeartButton)
        {
            Utils.MoveTo(heartButton.gameObject, HEART_POS_IN, menuShowHideAnimDur);
        }

        collectingHeartCount++;
    }

    /// <summary>
    /// The slide-out is scheduled only when the count reaches exactly 0.
    /// </summary>
    public void CollectedHeart()
    {
        collectingHeartCount--;

        if (heartIcon == null)
            heartIcon = heartButton.transform.Find("heartIcon").gameObject;

        Utils.Pulsate(heartIcon, scaleUp, scaleNormal, scaleTime);

        if (collectingHeartCount == 0)
        {
            CancelInvoke("MoveHeartOut");
            Invoke("MoveHeartOut", 2);
        }
    }

    /// <summary>
    /// Also called by name through Invoke from CollectedHeart.
    /// </summary>
    private void MoveHeartOut()
    {
        if (hideHeartButton)
        {
            return;
        }

        Utils.MoveTo(heartButton.gameObject, HEART_POS_OUT, menuShowHideAnimDur);
    }

    private void MoveHeartIn()
    {
        if (hideHeartButton)
        {
            return;
        }

        Utils.MoveTo(heartButton.gameObject, HEART_POS_IN, EZAnimation.EASING_TYPE.Spring, menuShowHideAnimDur);
    }

	/// <summary>
	/// Sets the font and localized loading text on the blocker's text mesh. The language argument
	/// is not used; the text comes from LocalizationModel.
	/// </summary>
	private void UpdateLanguage(Language language)
	{
        Singleton<LocalizationModel>.instance.SetFont(chrisBlockerText);
        chrisBlockerText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("LOADING");
    }

    /// <summary>
    /// Returns the ID that RemoveScreenBlocker expects back.
    /// </summary>
    public int AddScreenBlocker()
    {
        return screenBlocker.Add();
    }

    public void RemoveScreenBlocker(int ID)
    {
        screenBlocker.Remove(ID);
    }

    /// <summary>
    /// Cached the first time it is read. -1 marks it as not yet read, and later camera aspect
    /// changes are not picked up. For example, a 2048x1536 screen caches 1.33.
    /// </summary>
    static float aspectRatio = -1f;
    public static float GetAspectRatio()
    {
        if (aspectRatio == -1)
            aspectRatio = Camera.main.aspect;

        return aspectRatio;
    }

    /// <summary>
    /// iPad layout run from Start: moves the stats bar, adds the black bars prefab under the HUD,
    /// and fixes counter, menu, map button and trophy positions. It then lays out the button row
    /// and lowers the assembly panel anchor.
    /// </summary>
    void MakeIPADLayout()
    {
        if(ipadStatsBar != null)
        {
            ipadStatsBar.transform.localPosition = new Vector3(0, 5.4f, -12);
        }

        // Loads the black bars prefab from Resources, instantiates it, and parents it to the HUD
        // at local z = -5.
        GameObject barGO = Resources.Load("Prefabs/HUD/iPadMapBlackBars") as GameObject;
        GameObject blackBarsGO = Instantiate(barGO) as GameObject;
        blackBarsGO.transform.parent = this.transform;
        blackBarsGO.transform.localPosition = new Vector3(0, 0, -5);

        // In and out positions are equal here, so opening or closing the menu leaves both counters
        // where they are.
        currentGoldMenuInPos = new Vector3(-6.1f, 0.2f, -14);
        currentGoldMenuOutPos = new Vector3(-6.1f, 0.2f, -14);
        currentGold.transform.localPosition = currentGoldMenuInPos;

        currentDiamondInPos = new Vector3(-9.8f, 0.2f, -14);
        currentDiamondOutPos = new Vector3(-9.8f, 0.2f, -14);
        currentDiamond.transform.localPosition = currentDiamondInPos;
        
        // Compared with the default positions, the menu sits at y = -6.34 and slides out only to x
        // = 6.2 instead of 8.
        menuInPos = new Vector3(-3.97f, -6.34f, 0f);
        menuOutPos = new Vector3(6.2f, -6.34f, 0f);

        menuButton.transform.localPosition = new Vector3(menuButton.transform.localPosition.x, menuButton.transform.localPosition.y, -14);
        mapButton.transform.localPosition = new Vector3(-5.11f, 3.5f, 1.0f);

        // The game and map positions are made the same, so game state changes do not move the icon
        // on iPad.
        BOSS_TROPHY_POS_MAP = new Vector3(-0.93f, -2.48f, -15);
        BOSS_TROPHY_POS_GAME = BOSS_TROPHY_POS_MAP;
        bossTrophyIcon.transform.localPosition = BOSS_TROPHY_POS_MAP;

        AdjustTopLeftButtonHelper();

        Vector3 assemblyPanelPos = assemblyPanelTransform.localPosition;
        assemblyPanelPos.y = assemblyPanelTransformIpadY;
        assemblyPanelTransform.localPosition = assemblyPanelPos;
    }

    /// <summary>
    /// Lays the top-left buttons in one row with in equal to out, so the menu paths do not move
    /// them.
    /// </summary>
    void AdjustTopLeftButtonHelper()
    {
        // Row positions from these values: player info at x = 0.24, objectives at 1.74,
        // multiplayer at 3.24, heart at 4.74 and options at 6.24, all at y = -0.21.
        float startX = 0.24f;
        float gapX = 1.5f;
        float posY = -0.21f;

        PLAYER_STAT_POS_IN = new Vector3(startX, posY, 0f);
        PLAYER_STAT_POS_OUT = new Vector3(startX, posY, 0f);

        OBJECTIVE_POS_IN = new Vector3(startX + gapX, posY, 0f);
        OBJECTIVE_POS_OUT = new Vector3(startX + gapX, posY, 0f);

        MULTI_POS_IN = new Vector3(startX + gapX * 2f, posY, 0f);
        MULTI_POS_OUT = new Vector3(startX + gapX * 2f, posY, 0f);

        HEART_POS_IN = new Vector3(startX + gapX * 3f, posY, 0f);
        HEART_POS_OUT = new Vector3(startX + gapX * 3f, posY, 0f);

        OPTION_POS_IN = new Vector3(startX + gapX * 4f, posY, 0f);
        OPTION_POS_OUT = new Vector3(startX + gapX * 4f, posY, 0f);
    }
}
