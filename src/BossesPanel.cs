/*
 * Drives the boss screen, where the player picks one of their custom bosses and changes its parts
 * such as skin, hat, hair and clothes. Awake wires the buttons and creates the collections; Start
 * finds the model and controller singletons, places the scroll list for the device and subscribes
 * to unlock and language events. Init runs lazily the first time the panel is opened, a boss is
 * added or a trophy item unlocks, and builds one scroll list per tab. Choosing a custom boss sets
 * currentCustomBossIndex, which opens the part tabs. Each part tab loads its icon atlas and images
 * when entered and unloads them when left. Clicks on items apply an owned part, preview a locked
 * one, or buy it with gold or diamonds, and closing the panel saves the edited boss.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Kept as a singleton, so other code reaches this panel through
/// Singleton&lt;BossesPanel&gt;.instance.
/// </summary>
public class BossesPanel : Singleton<BossesPanel> {
    
    #region Members
    
    public CustomizationPanel customizationPanel;
    public tk2dUIItem closeButton;
    /// <summary>
    /// Indexed by tab position in SwitchToScrollList and SwitchFromScrollList, but by the integer
    /// value of a category in LoadScrollListImages and UnloadScrollListImages. Both orderings have
    /// to match for these methods to act on the same list.
    /// </summary>
    public UIScrollList[] bossesScrollLists;

    public tk2dButton[] tabButtons;
    /// <summary>
    /// Filled in Init from the BossesTab component on each button, so tabs[i] always belongs to
    /// tabButtons[i].
    /// </summary>
    BossesTab[] tabs;
    /// <summary>
    /// Stays null until Init calls TabButtonHandler for the first tab.
    /// </summary>
    tk2dButton currentTabButton;

    public bool isInit { get; private set; }

    /// <summary>
    /// True while the custom boss slots have their LWF animations loaded. InitializeCustomBossList
    /// and ReloadCustomBossList set it, and UnloadCustomBossList clears it.
    /// </summary>
    public bool isLwfLoaded { get; private set; }

    /// <summary>
    /// Tracks whether MoveCustomizationPanel has pinned the local boss, so it is pinned at most
    /// once per show.
    /// </summary>
    public bool isBossPinned { get; private set; }

    public bool showingCustomizationPanel { get; private set; }
    
    /// <summary>
    /// Maps category to customizationID to the item shown for it. InitializeCustomizationList fills
    /// it, and NewBoss never becomes a key.
    /// </summary>
    public Dictionary<BossCustomizationCategory, Dictionary<int, BossesItem>> allItems { get; private set; }

    /// <summary>
    /// The custom boss being edited. It is null until ClickOnCustom runs and becomes null again
    /// after ResetCustomBoss.
    /// </summary>
    BossInfo currentCustomBoss;

    /// <summary>
    /// Custom boss slots in index order. Slots are added three per container, so the count is
    /// always a multiple of three.
    /// </summary>
    public List<CustomBossesItem> allCustomItems { get; private set; }

    /// <summary>
    /// -1 means no custom boss is selected. In that state TabButtonHandler refuses every tab except
    /// the first.
    /// </summary>
    public int currentCustomBossIndex { get; private set; }

    public GameObject currentIconCollection { get; private set; }

    public Texture currentIconTexture { get; private set; }

    /// <summary>
    /// For each category, the item that currently shows its selector highlight.
    /// </summary>
    Dictionary<BossCustomizationCategory, BossesItem> currentSelector;

    /// <summary>
    /// The single locked item that currently shows a buy icon, or null.
    /// </summary>
    BossesItem currentWantToBuy;

    CustomBossesItem currentCustomSelector;

    /// <summary>
    /// Number of names in BossVoiceID, set in Start. VoiceButtonClicked uses it to wrap the voice
    /// index.
    /// </summary>
    int voiceCount;

    public UIButton voiceButton;

    public tk2dTextMesh voiceNumber;

    public UIButton bigBuyButton;

    public tk2dTextMesh bigBuyCost;

    public GameObject bigBuyIcon;

    public tk2dUITextInput nameInput;
    
    private BossCustomizationModel bcm;

    private BossCustomizationController bcc;

    public Transform scrollListTransform;

    public Transform bottomMaskTransform;

    BossInfo tempBossInfo;
    
    #endregion
    
    #region Initialization
    
    protected override void Awake() {
        base.Awake();
        
        isInit = false;
        isLwfLoaded = false;
        isBossPinned = false;
        
        // The sentinel means no custom boss is being edited yet.
        currentCustomBossIndex = -1;
        voiceButton.AddInputDelegate(VoiceButtonClicked);
        bigBuyButton.AddInputDelegate(BigBuyButtonClicked);
        
        allItems = new Dictionary<BossCustomizationCategory, Dictionary<int, BossesItem>>();
        currentSelector = new Dictionary<BossCustomizationCategory, BossesItem>(Comparers.BossCustomizationCategoryComparer);
        currentWantToBuy = null;
        // Only sized here. The entries are filled in Init.
        tabs = new BossesTab[tabButtons.Length];
        showingCustomizationPanel = false;
        allCustomItems = new List<CustomBossesItem>();

        closeButton.OnClick += CloseButtonClicked;

        // Custom boss names are limited to 12 characters.
        nameInput.maxCharacterLength = 12;

        nameInput.SetFocus(false);
        nameInput.OnTextChange += NameChangeHandler;
        
        // The note stays hidden unless InitializeCustomBossList finds no custom bosses.
        map1Note.gameObject.SetActive(false);
    }
    
    void Start() {
        bcm = Singleton<BossCustomizationModel>.instance;
        bcc = Singleton<BossCustomizationController>.instance;

        // Taken as the count of enum names, which is the upper bound for voice numbers in
        // VoiceButtonClicked.
        voiceCount = Enum.GetNames(typeof(BossVoiceID)).Length; 

        Singleton<GameController>.instance.UnlockedCustomizationDelegate += UnlockedCustomization;

        // The iPad layout uses its own scroll list position from the main menu and also moves the
        // bottom mask down to y = -8.31.
        bool iPadPro = GameModel.IsIPad();

        if(iPadPro) {
            scrollListTransform.localPosition = Singleton<HUD>.instance.mainMenu.bossesScrollListPositionIpad;
            Vector3 maskPos = bottomMaskTransform.localPosition;
            maskPos.y = -8.31f;
            bottomMaskTransform.localPosition = maskPos;
        }
        else {
            scrollListTransform.localPosition = Singleton<HUD>.instance.mainMenu.bossesScrollListPosition;
        }

        // Re-runs LocalizeStrings whenever the language changes, so the map note follows the new
        // language.
        Singleton<GameController>.instance.LanguageChangedDelegate += LocalizeStrings;
    }

    /// <summary>
    /// Builds every tab's list once; callers check isInit first. The lists must exist before
    /// MoveAllOut and the first TabButtonHandler call, because switching to a tab loads images for
    /// items already built. On this first call currentTabButton is null, so both tab numbers
    /// resolve to 0 and tab 0 is switched away from and back to. The selectors are then set from
    /// the boss being edited, or from JoeOffice's info when there is none.
    /// </summary>
    void Init() {
        for(int i = 0; i < tabButtons.Length; i++) {
            BossesTab tab = tabButtons[i].GetComponent<BossesTab>();
            BossCustomizationCategory category = tab.category;

            if(tab != null) {
                tabs[i] = tab;
            }

            tabButtons[i].viewCamera = Singleton<HUD>.instance.hudCamera;
            tabButtons[i].ButtonPressedEvent += TabButtonHandler;

            // The NewBoss tab lists custom boss slots, while every other tab lists the parts of
            // its category.
            if(category != BossCustomizationCategory.NewBoss) {
                InitializeCustomizationList(category);
            }
            else {
                InitializeCustomBossList();
            }
        }

        // Parks every list at x = 100 and deactivates it, so only the list made active by the
        // first switch shows.
        MoveAllOut();
        TabButtonHandler(tabButtons[0]);

        // Default to Joe
        if(currentCustomBoss != null) {
            SetUpSelectors(currentCustomBoss);
        }
        else {
            SetUpSelectors(BossID.JoeOffice);
        }

        // Set last, so a failure while building leaves Init to run again on the next call.
        isInit = true;
    }

    /// <summary>
    /// Lays out one category's parts in model order, three to a container. Items are numbered from
    /// 1 (i+1). For example, with 7 parts containers start at i = 0, 3 and 6, and the last one
    /// holds only part 7, with item2 and item3 hidden. Items are keyed by customizationID, so a
    /// repeated ID makes Dictionary.Add throw.
    /// </summary>
    void InitializeCustomizationList(BossCustomizationCategory iCategory) {
        GameObject prefab = Resources.Load("Prefabs/HUD/BossesPanelContainer") as GameObject;
        List<BossCustomizationInfo> iList = bcm.GetOrderedCustomizationInfoFrom(iCategory);
        
        // Each container takes three parts, so the loop steps by three.
        for(int i = 0; i < iList.Count; i+=3) {
            GameObject icon = GameObject.Instantiate(prefab) as GameObject;
            GetScrollList(iCategory).AddItem(icon);
            
            BossesContainer container = icon.GetComponent<BossesContainer>();
            
            if(!allItems.ContainsKey(iCategory)) {
                allItems.Add(iCategory, new Dictionary<int, BossesItem>());
            }
            
            // This branch is taken when all three slots of the container have a part.
            if(i+2 < iList.Count) {
                container.item1.Initialize(i+1, iList[i]);
                container.item2.Initialize(i+2, iList[i+1]);
                container.item3.Initialize(i+3, iList[i+2]);
                allItems[iCategory].Add(iList[i].customizationID, container.item1);
                allItems[iCategory].Add(iList[i+1].customizationID, container.item2);
                allItems[iCategory].Add(iList[i+2].customizationID, container.item3);
            }
            else if(i+1 < iList.Count) {
                container.item1.Initialize(i+1, iList[i]);
                container.item2.Initialize(i+2, iList[i+1]);
                container.item3.Hide();
                allItems[iCategory].Add(iList[i].customizationID, container.item1);
                allItems[iCategory].Add(iList[i+1].customizationID, container.item2);
            }
            else {
                container.item1.Initialize(i+1, iList[i]);
                container.item2.Hide();
                container.item3.Hide();
                allItems[iCategory].Add(iList[i].customizationID, container.item1);
            }
        }
    }
    
    /// <summary>
    /// Builds custom boss slots with one more slot than there are bosses, because the loop runs
    /// while i &lt;= count. Slots below count are unlocked and the slot at index count is locked as
    /// the next one to earn. Later slots, and any slot whose index is 10 or more, are hidden. For
    /// example, with count = 4 the container at i = 0 unlocks 0 to 2; the container at i = 3
    /// unlocks 3, locks 4 and hides 5.
    /// </summary>
    void InitializeCustomBossList() {
        GameObject prefab = Resources.Load("Prefabs/HUD/BossesPanelCustomContainer") as GameObject;
        List<BossInfo> iList = new List<BossInfo>();
        iList = Singleton<BossModel>.instance.GetCustomBosses();
        
        int count = iList.Count;
        for(int i = 0; i <= count; i+=3) {
            GameObject icon = GameObject.Instantiate(prefab) as GameObject;
            GetScrollList(BossCustomizationCategory.NewBoss).AddItem(icon);
            
            CustomBossesContainer container = icon.GetComponent<CustomBossesContainer>();
            
            // The whole container lies at or below count, so only item3 can be the locked next
            // slot.
            if(i+2 <= count) {
                container.item1.Init(i);
                container.item1.Unlock();
                allCustomItems.Add(container.item1);

                container.item2.Init(i+1);
                container.item2.Unlock();
                allCustomItems.Add(container.item2);

                container.item3.Init(i+2);
                if(i+2 < count) {
                    container.item3.Unlock();
                }
                else {
                    // Slot indices of 10 or more are hidden rather than locked, so at most ten
                    // slots ever appear.
                    if(i+2 >= 10) {
                        container.item3.Hide();
                    }
                    else container.item3.Lock();
                }
                
                allCustomItems.Add(container.item3);
            }
            else if(i+1 <= count) {
                container.item1.Init(i);
                container.item1.Unlock();
                allCustomItems.Add(container.item1);

                container.item2.Init(i+1);
                if(i+1 >= 10) {
                    container.item2.Hide();
                }
                else container.item2.Lock();
                allCustomItems.Add(container.item2);

                container.item3.Init(i+2);
                container.item3.Hide();
                allCustomItems.Add(container.item3);
            }
            else {
                container.item1.Init(i);
                if(i >= 10) {
                    container.item1.Hide();
                }
                else container.item1.Lock();
                allCustomItems.Add(container.item1);

                container.item2.Init(i+1);
                container.item2.Hide();
                allCustomItems.Add(container.item2);

                container.item3.Init(i+2);
                container.item3.Hide();
                allCustomItems.Add(container.item3);
            }
        }

        // With no custom bosses, slot 0 is hidden as well and the note is shown instead.
        // LocalizeStrings ignores its argument, so the text comes from the model's current
        // language.
        if(count <= 0) {
            allCustomItems[0].Hide();
            map1Note.gameObject.SetActive(true);
            LocalizeStrings(Language.English);
            map1Note.Commit();
        }
        else {
            map1Note.gameObject.SetActive(false);
        }

        isLwfLoaded = true;
        // Reselects a boss chosen before the list was built, so that its slot shows the selector.
        if(currentCustomBossIndex != -1) {
            ClickOnCustom(currentCustomBossIndex);
        }
    }

    /// <summary>
    /// Releases the LWF data of every slot. LoadScrollListImages later reloads it through
    /// ReloadCustomBossList.
    /// </summary>
    void UnloadCustomBossList() {
        foreach(CustomBossesItem c in allCustomItems) {
            c.UnloadLWF();
        }
        isLwfLoaded = false;
    }

    void ReloadCustomBossList() {
        foreach(CustomBossesItem c in allCustomItems) {
            c.ReloadLWF();
        }
        isLwfLoaded = true;
    }

    #endregion

    #region Localization

    public tk2dTextMesh map1Note;

    /// <summary>
    /// Sets the note's font and its localized text. The language argument is not read.
    /// </summary>
    public void LocalizeStrings(Language iLang) {
        LocalizationModel iModel = Singleton<LocalizationModel>.instance;
        iModel.SetFont(map1Note, false);
        map1Note.text = iModel.GetLocalizedString("BEAT_BOSSES_ON_MAP_1");
    }

    #endregion
    
    #region Show/Hide Bosses Panel
    
    /// <summary>
    /// Returns at once without a local boss. Otherwise it stores a copy of the boss's info, which
    /// BossTabClose compares with the info at close time, and builds the lists if needed. With a
    /// boss selected it slides the customization panel in; without one it only loads the custom
    /// boss slots. The part tabs are shown only when a boss is selected.
    /// </summary>
    public void BossTabOpen() {

        if(Singleton<BossController>.instance.GetLocalBoss() == null) {
            return;
        }
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);

        // A new BossInfo built from the current one, so later edits to the boss do not change this
        // copy.
        tempBossInfo = new BossInfo(Singleton<BossController>.instance.GetLocalBoss().currentBossInfo);

        if(!isInit) {
            Init();
        }

        if(currentCustomBossIndex != -1) {
            MoveCustomizationPanel(true);
        }
        else {
            LoadScrollListImages(BossCustomizationCategory.NewBoss);
        }

        ShowCustomizationTabs(!(currentCustomBossIndex == -1));
    }
    
    /// <summary>
    /// Closes the panel and reports, persists and undoes what was done while it was open.
    /// ChangeCustomizationDelegate fires only when the boss info differs from the copy made at open
    /// and a handler is attached.
    /// </summary>
    public void BossTabClose() {
        
        BossScript currentBoss = Singleton<BossController>.instance.GetLocalBoss();

        if(currentBoss != null) {
            BossInfo currentInfo = currentBoss.currentBossInfo;
            if(tempBossInfo != null && !(currentInfo.CompareTo(tempBossInfo)) 
               && Singleton<GameController>.instance.ChangeCustomizationDelegate != null) {
                Singleton<GameController>.instance.ChangeCustomizationDelegate(currentInfo);
            }
        }

        // Finds the index of the open tab, staying at 0 when no button matches.
        int currentTabNum = 0;
        for(int i = 0; i < tabButtons.Length; i++) {
            if(tabButtons[i] == currentTabButton) {
                currentTabNum = i;
            }
        }
        // A part tab may be showing a locked preview. Re-clicking the part stored in the model
        // puts back the real choice before closing.
        if(currentTabNum != 0) {
            BossCustomizationCategory type = tabs[currentTabNum].category;

            if(currentCustomBoss.GetCustomization(type) != currentSelector[type].customization) {
                ClickOn(type, currentCustomBoss.GetCustomization(type), true);
            }
        }

        // Bakes the edited boss into its Tiny, Small and Normal LWF sheets, using a 1-based index,
        // and then writes the secondary save file.
        if(currentCustomBossIndex != -1) {
            Singleton<BossController>.instance.SaveCustomLWFSheet(currentCustomBossIndex+1, true, BossSizeLWF.Tiny);
            Singleton<BossController>.instance.SaveCustomLWFSheet(currentCustomBossIndex+1, true, BossSizeLWF.Small);
            Singleton<BossController>.instance.SaveCustomLWFSheet(currentCustomBossIndex+1, true, BossSizeLWF.Normal);
            Singleton<SaveModel>.instance.WriteSecondarySaveFile();
        }
        else {
            UnloadScrollListImages(BossCustomizationCategory.NewBoss);
        }
        MoveCustomizationPanel(false);
    }
    
    #endregion
    
    #region Tabs Handling
    
    /// <summary>
    /// Handles a tab press. The click sound plays even when the press is ignored. Pressing the open
    /// tab does nothing, and the part tabs do nothing until a custom boss is selected. Leaving a
    /// part tab first restores the boss's stored part over any locked preview. The old list is
    /// unloaded and the new one loaded.
    /// </summary>
    void TabButtonHandler(tk2dButton iButton) {
        
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);

        if(currentTabButton == iButton) {
            return;
        }

        if(iButton != tabButtons[0]) {
            if(currentCustomBossIndex == -1) {
                return;
            }
        }

        int newTabNum = 0;
        int currentTabNum = 0;
        for(int i = 0; i < tabButtons.Length; i++) {
            if(tabButtons[i] == currentTabButton) {
                currentTabNum = i;
            }
            if(tabButtons[i] == iButton) {
                newTabNum = i;
            }
        }

        if(currentTabNum != 0) {
            if(currentCustomBoss != null) {
                BossCustomizationCategory type = tabs[currentTabNum].category;

                if(currentCustomBoss.GetCustomization(type) != currentSelector[type].customization) {
                    ClickOn(type, currentCustomBoss.GetCustomization(type), true);
                }
            }
        }
        tabs[currentTabNum].SetGlow(false);
        SwitchFromScrollList(currentTabNum);

        tabs[newTabNum].SetGlow(true);
        SwitchToScrollList(newTabNum);

        // Entering the tab whose category has enum value 0 while a boss is selected bakes the
        // three sheet sizes, reloads the local boss from them and refreshes that slot's animation,
        // so the slot shows the latest edits.
        if(tabs[newTabNum].category == 0 && currentCustomBossIndex >= 0) {
            Singleton<BossController>.instance.SaveCustomLWFSheet(currentCustomBossIndex+1, true, BossSizeLWF.Tiny);
            Singleton<BossController>.instance.SaveCustomLWFSheet(currentCustomBossIndex+1, true, BossSizeLWF.Small);
            Singleton<BossController>.instance.SaveCustomLWFSheet(currentCustomBossIndex+1, true, BossSizeLWF.Normal);
            Singleton<BossController>.instance.GetLocalBoss().LoadCustomBossCustomization(currentCustomBossIndex+1);
            allCustomItems[currentCustomBossIndex].UpdateLWF();
        }

        currentTabButton = iButton;
    }
    
    #endregion
    
    #region Up/Down/Close Button Clicked
    
    /// <summary>
    /// Only a TAP advances the voice. The next number is the current one plus one, wrapped down by
    /// voiceCount once it exceeds it. For example, with voiceCount = 5 a current value of 5 gives
    /// 6, which wraps to 1, while 4 gives 5. The number is stored for the selected boss, applied to
    /// the local boss, sampled with the Ah sound and shown.
    /// </summary>
    void VoiceButtonClicked(ref POINTER_INFO ptr) {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            int index = (int)currentCustomBoss.bossVoiceID + 1;
            if(index > voiceCount) {
                index -= voiceCount;
            }
            Singleton<BossModel>.instance.SetCustomVoice(currentCustomBossIndex, index);
            Singleton<BossController>.instance.GetLocalBoss().SetBossVoice((BossVoiceID)index);
            Singleton<BossController>.instance.GetLocalBoss().PlaySound(BossSound.Ah);
            voiceNumber.text = "" + index;
        }
    }

    /// <summary>
    /// Buys whatever BigBuyButton last remembered in bigCategory and bigCustomization.
    /// </summary>
    void BigBuyButtonClicked(ref POINTER_INFO ptr) {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            WantToBuy(bigCategory, bigCustomization);
        }
    }

    /// <summary>
    /// Handles a click on a part item and clears its new icon first. An owned part is selected,
    /// written to the model for the selected boss, shown on the preview and baked into the Tiny
    /// sheet. A trophy part only posts a notification. Any other locked part is previewed with a
    /// buy icon when iFirstClick is true, and bought when it is false.
    /// </summary>
    public void ClickOn(BossCustomizationCategory iCategory, int iCustomization, bool iFirstClick = true) {
        BossCustomizationInfo iInfo = bcm.GetCustomizationInfo(iCategory, iCustomization);
        allItems[iCategory][iCustomization].ShowNewIcon(false);
        
        if(iInfo.isUnlocked) {
            UpdateCurrentSelector(iCategory, iCustomization);
            UpdateCurrentWantToBuy(false, iCategory, iCustomization);

            Singleton<BossModel>.instance.SetCustomInfosCustomization(currentCustomBossIndex, iCategory, iCustomization);
            customizationPanel.UpdateBossLWF(iCategory, iCustomization);
            Singleton<BossController>.instance.SaveCustomLWFSheet(currentCustomBossIndex+1, true, BossSizeLWF.Tiny);
            // Set the last position as selected on launch
            Singleton<BossModel>.instance.lastBossInfo = currentCustomBoss;
        }
        else {
            CustomizationUnlockType unlockType = iInfo.unlockType;
            if(unlockType == CustomizationUnlockType.Trophy) {
                // Notify not enough trophies
                string killBossNotification = Singleton<LocalizationModel>.instance.GetLocalizedString("NOTIFICATION_TROPHIES");
                string justBosses = Singleton<LocalizationModel>.instance.GetLocalizedString("BOSS_TROPHIES");
                // Replaces the text from the first '<' through the first '>' of the template with
                // the price and the BOSS_TROPHIES string in inline color codes. For example, "Need
                // <X> more" becomes "Need " + color + price + " " + bosses + white + " more". The
                // template must contain both characters, because Substring throws on the -1 that
                // IndexOf returns.
                string tempString = killBossNotification.Substring(0, killBossNotification.IndexOf("<")) 
                    + "^Cf6dd4eff" + iInfo.unlockPrice + " " 
                    + justBosses + " ^Cffffffff" + killBossNotification.Substring(killBossNotification.IndexOf(">") + 1);

                Singleton<NotificationModel>.instance.CreateNotification(tempString);
                UpdateCurrentWantToBuy(false, iCategory, iCustomization);
            }
            else if(iFirstClick) {
                // Show icon
                AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);

                UpdateCurrentWantToBuy(true, iCategory, iCustomization);
                customizationPanel.UpdateBossLWF(iCategory, iCustomization);
                UpdateCurrentSelector(iCategory, iCustomization);
            }
            else {
                // Buy!
                WantToBuy(iCategory, iCustomization);
            }
        }
    }
    
    /// <summary>
    /// Spends the currency for a locked part. A Coin part takes gold when there is enough,
    /// otherwise it opens the funding panel, which later calls BoughtThoughPanel. A Diamond part is
    /// checked with purchase details, then spent and logged. Any other unlock type leaves the part
    /// locked. After a purchase it clears the buy state, hides the buy button and unlocks through
    /// the controller. Only then does ClickOn run, so it reads the part's state after the unlock.
    /// </summary>
    public void WantToBuy(BossCustomizationCategory iCategory, int iCustomization) {
        bool canUnlock = false;
        BossCustomizationInfo iInfo = Singleton<BossCustomizationModel>.instance.GetCustomizationInfo(iCategory, iCustomization);
        
        if(iInfo.unlockType == CustomizationUnlockType.Coin) {
            if(Singleton<PlayerModel>.instance.HaveEnoughGold(iInfo.unlockPrice)) {
                Singleton<PlayerModel>.instance.AddGold(-iInfo.unlockPrice);
                canUnlock = true;
            }
            else {
                Singleton<PanelModel>.instance.CreateCustomizationFundingPanel(iCategory, iCustomization);
            }
        }
        else if(iInfo.unlockType == CustomizationUnlockType.Diamond) {
            if(Singleton<PlayerModel>.instance.HaveEnoughDiamond(iInfo.unlockPrice, true, PurchaseType.Customization, iCategory + "." + iCustomization)) {
                Singleton<PlayerModel>.instance.AddDiamond(-iInfo.unlockPrice);
                Singleton<AnalyticsModel>.instance.LogPurchaseItem(PurchaseType.Customization + "." + iCategory + "." + iCustomization, ResourceType.Diamond, iInfo.unlockPrice, 1);
                canUnlock = true;
            }
        }
        
        if(canUnlock) {
            UpdateCurrentWantToBuy(false, iCategory, iCustomization);
            UpdateCurrentSelector(iCategory, iCustomization);
            allItems[iCategory][iCustomization].ShowBuyButton(false);
            bcc.UnlockCustomization(iCategory, iCustomization);
            AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
            ClickOn(iCategory, iCustomization, true);
        }
    }

    /// <summary>
    /// Selects the custom boss at iIndex. An index at or past the boss count only posts a
    /// notification built from iIndex + 1. Otherwise it moves the slot highlight, syncs every part
    /// selector, the voice number and the name field from the model, loads the boss onto the local
    /// boss with a 1-based index, and opens the customization panel and tabs.
    /// </summary>
    public void ClickOnCustom(int iIndex) {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        
        if(iIndex >= Singleton<BossModel>.instance.GetCustomBossCount()) {
            Singleton<NotificationModel>.instance.CreateNotification("Beat All Bosses On Map " + (iIndex + 1));
            return;
        }
        
        if(currentCustomSelector != null) {
            currentCustomSelector.Selector(false);
        }
        allCustomItems[iIndex].Selector(true);
        allCustomItems[iIndex].NewIcon(false);
        currentCustomSelector = allCustomItems[iIndex];

        UpdateAllSelectors(iIndex);
        UpdateVoiceButtton(iIndex);
        UpdatePanelText(iIndex);

        // Set after UpdateAllSelectors and UpdatePanelText. Those calls read the model by iIndex
        // and do not need these fields.
        currentCustomBoss = Singleton<BossModel>.instance.GetCustomBoss(iIndex);

        currentCustomBossIndex = iIndex;
        Singleton<BossController>.instance.GetLocalBoss().LoadCustomBossCustomization(iIndex+1);

        // Set the last position as selected on launch
        Singleton<BossModel>.instance.lastBossInfo = currentCustomBoss;
        MoveCustomizationPanel(true);
        ShowCustomizationTabs(true);
    }

    /// <summary>
    /// Every text change is saved as the selected boss's name.
    /// </summary>
    private void NameChangeHandler(tk2dUITextInput iInput) {
        UpdateName(iInput.Text);
    }
    
    #endregion
    
    #region Common
    
    /// <summary>
    /// Finishes a purchase made through the funding panel. The steps after payment are the same as
    /// in WantToBuy, and the analytics entry is logged with a Coin amount of 0.
    /// </summary>
    public void BoughtThoughPanel(BossCustomizationCategory iCategory, int iCustomization) {
        UpdateCurrentWantToBuy(false, iCategory, iCustomization);
        UpdateCurrentSelector(iCategory, iCustomization);
        allItems[iCategory][iCustomization].ShowBuyButton(false);
        Singleton<AnalyticsModel>.instance.LogPurchaseItem("Bought Though Panel iCategory." + iCustomization, ResourceType.Coin, 0, 1);
        bcc.UnlockCustomization(iCategory, iCustomization);
        ClickOn(iCategory, iCustomization, true);
    }
    
    #endregion

    #region Prefab Selecting

    /// <summary>
    /// Does nothing when the model has no info for this ID.
    /// </summary>
    private void SetUpSelectors(BossID iID) {
        BossInfo bossInfo = Singleton<BossModel>.instance.GetBossInfo(iID);
        if(bossInfo != null) {
            SetUpSelectors(bossInfo);
        }
    }
    
    /// <summary>
    /// For each of the ten parts, records the boss's item as the current selector and highlights
    /// it. Earlier highlights are not cleared, so this suits the first setup done in Init. Each
    /// part ID must be a key in allItems, or the lookup throws KeyNotFoundException.
    /// </summary>
    private void SetUpSelectors(BossInfo iInfo) {
        // Skin
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Skin)) {
            currentSelector.Add(BossCustomizationCategory.Skin, allItems[BossCustomizationCategory.Skin][(int)iInfo.skinID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Skin] = allItems[BossCustomizationCategory.Skin][(int)iInfo.skinID];
        }
        allItems[BossCustomizationCategory.Skin][(int)iInfo.skinID].ShowSelector(true);
        
        // Hat
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Hat)) {
            currentSelector.Add(BossCustomizationCategory.Hat, allItems[BossCustomizationCategory.Hat][(int)iInfo.hatID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Hat] = allItems[BossCustomizationCategory.Hat][(int)iInfo.hatID];
        }
        allItems[BossCustomizationCategory.Hat][(int)iInfo.hatID].ShowSelector(true);

        // Hair
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Hair)) {
            currentSelector.Add(BossCustomizationCategory.Hair, allItems[BossCustomizationCategory.Hair][(int)iInfo.hairID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Hair] = allItems[BossCustomizationCategory.Hair][(int)iInfo.hairID];
        }
        allItems[BossCustomizationCategory.Hair][(int)iInfo.hairID].ShowSelector(true);
        
        // Beard
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Beard)) {
            currentSelector.Add(BossCustomizationCategory.Beard, allItems[BossCustomizationCategory.Beard][(int)iInfo.beardID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Beard] = allItems[BossCustomizationCategory.Beard][(int)iInfo.beardID];
        }
        allItems[BossCustomizationCategory.Beard][(int)iInfo.beardID].ShowSelector(true);

        // Eye
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Eye)) {
            currentSelector.Add(BossCustomizationCategory.Eye, allItems[BossCustomizationCategory.Eye][(int)iInfo.eyeID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Eye] = allItems[BossCustomizationCategory.Eye][(int)iInfo.eyeID];
        }
        allItems[BossCustomizationCategory.Eye][(int)iInfo.eyeID].ShowSelector(true);

        // Glasses
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Glasses)) {
            currentSelector.Add(BossCustomizationCategory.Glasses, allItems[BossCustomizationCategory.Glasses][(int)iInfo.glassesID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Glasses] = allItems[BossCustomizationCategory.Glasses][(int)iInfo.glassesID];
        }
        allItems[BossCustomizationCategory.Glasses][(int)iInfo.glassesID].ShowSelector(true);
        
        // Nose
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Nose)) {
            currentSelector.Add(BossCustomizationCategory.Nose, allItems[BossCustomizationCategory.Nose][(int)iInfo.noseID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Nose] = allItems[BossCustomizationCategory.Nose][(int)iInfo.noseID];
        }
        allItems[BossCustomizationCategory.Nose][(int)iInfo.noseID].ShowSelector(true);
        
        // Shoe
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Shoe)) {
            currentSelector.Add(BossCustomizationCategory.Shoe, allItems[BossCustomizationCategory.Shoe][(int)iInfo.shoeID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Shoe] = allItems[BossCustomizationCategory.Shoe][(int)iInfo.shoeID];
        }
        allItems[BossCustomizationCategory.Shoe][(int)iInfo.shoeID].ShowSelector(true);

        // Mouth
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Mouth)) {
            currentSelector.Add(BossCustomizationCategory.Mouth, allItems[BossCustomizationCategory.Mouth][(int)iInfo.mouthID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Mouth] = allItems[BossCustomizationCategory.Mouth][(int)iInfo.mouthID];
        }
        allItems[BossCustomizationCategory.Mouth][(int)iInfo.mouthID].ShowSelector(true);

        // Clothes
        if(!currentSelector.ContainsKey(BossCustomizationCategory.Clothes)) {
            currentSelector.Add(BossCustomizationCategory.Clothes, allItems[BossCustomizationCategory.Clothes][(int)iInfo.clothingID]);
        }
        else {
            currentSelector[BossCustomizationCategory.Clothes] = allItems[BossCustomizationCategory.Clothes][(int)iInfo.clothingID];
        }
        allItems[BossCustomizationCategory.Clothes][(int)iInfo.clothingID].ShowSelector(true);

    }
    
    /// <summary>
    /// Moves the highlight in one category to the given item, doing nothing if it is already there.
    /// When the category has no entry, a null placeholder is added and the method calls itself
    /// once. That second call takes the first branch and has no old highlight to clear.
    /// </summary>
    private void UpdateCurrentSelector(BossCustomizationCategory iCategory, int iCustomization) {
        if(currentSelector.ContainsKey(iCategory)) {
            BossesItem isIt = allItems[iCategory][iCustomization];
            if(currentSelector[iCategory] == isIt) {
                return;
            }
            else if(currentSelector[iCategory] != null) {
                currentSelector[iCategory].ShowSelector(false);
            }

            currentSelector[iCategory] = isIt;
            currentSelector[iCategory].ShowSelector(true);
        }
        else {
            currentSelector.Add(iCategory, null);
            UpdateCurrentSelector(iCategory, iCustomization);
        }
    }

    /// <summary>
    /// Highlights the selected boss's current part for a category. It does nothing for NewBoss or
    /// when no boss is selected. SwitchToScrollList calls it so a freshly shown list marks the
    /// right item.
    /// </summary>
    private void UpdateCurrentSelector(BossCustomizationCategory iCategory) {
        if(iCategory == BossCustomizationCategory.NewBoss) {
            return;
        }
        
        if(currentCustomBoss == null) {
            return;
        }
        
        switch(iCategory) {
            case BossCustomizationCategory.Beard:
                UpdateCurrentSelector(BossCustomizationCategory.Beard, (int)currentCustomBoss.beardID);
                break;
            case BossCustomizationCategory.Clothes:
                UpdateCurrentSelector(BossCustomizationCategory.Clothes, (int)currentCustomBoss.clothingID);
                break;
            case BossCustomizationCategory.Eye:
                UpdateCurrentSelector(BossCustomizationCategory.Eye, (int)currentCustomBoss.eyeID);
                break;
            case BossCustomizationCategory.Glasses:
                UpdateCurrentSelector(BossCustomizationCategory.Glasses, (int)currentCustomBoss.glassesID);
                break;
            case BossCustomizationCategory.Hair:
                UpdateCurrentSelector(BossCustomizationCategory.Hair, (int)currentCustomBoss.hairID);
                break;
            case BossCustomizationCategory.Hat:
                UpdateCurrentSelector(BossCustomizationCategory.Hat, (int)currentCustomBoss.hatID);
                break;
            case BossCustomizationCategory.Mouth:
                UpdateCurrentSelector(BossCustomizationCategory.Mouth, (int)currentCustomBoss.mouthID);
                break;
            case BossCustomizationCategory.Nose:
                UpdateCurrentSelector(BossCustomizationCategory.Nose, (int)currentCustomBoss.noseID);
                break;
            case BossCustomizationCategory.Shoe:
                UpdateCurrentSelector(BossCustomizationCategory.Shoe, (int)currentCustomBoss.shoeID);
                break;
            case BossCustomizationCategory.Skin:
                UpdateCurrentSelector(BossCustomizationCategory.Skin, (int)currentCustomBoss.skinID);
                break;
        }
    }

    /// <summary>
    /// Syncs all ten part highlights to the custom boss stored at iIndex.
    /// </summary>
    private void UpdateAllSelectors(int iIndex) {
        BossInfo iInfo = Singleton<BossModel>.instance.GetCustomBoss(iIndex);

        UpdateCurrentSelector(BossCustomizationCategory.Skin, (int)iInfo.skinID);
        UpdateCurrentSelector(BossCustomizationCategory.Hat, (int)iInfo.hatID);
        UpdateCurrentSelector(BossCustomizationCategory.Hair, (int)iInfo.hairID);
        UpdateCurrentSelector(BossCustomizationCategory.Beard, (int)iInfo.beardID);
        UpdateCurrentSelector(BossCustomizationCategory.Eye, (int)iInfo.eyeID);
        UpdateCurrentSelector(BossCustomizationCategory.Glasses, (int)iInfo.glassesID);
        UpdateCurrentSelector(BossCustomizationCategory.Nose, (int)iInfo.noseID);
        UpdateCurrentSelector(BossCustomizationCategory.Shoe, (int)iInfo.shoeID);
        UpdateCurrentSelector(BossCustomizationCategory.Mouth, (int)iInfo.mouthID);
        UpdateCurrentSelector(BossCustomizationCategory.Clothes, (int)iInfo.clothingID);
    }

    #endregion
    
    #region Bug Boss Panel

    /// <summary>
    /// The item that the big buy button will purchase, set only when the button is filled in.
    /// </summary>
    BossCustomizationCategory bigCategory;
    int bigCustomization;

    /// <summary>
    /// When showing, fills in the price and picks a gold or diamond sprite from the unlock type;
    /// other types leave the sprite unchanged. It then remembers the part for BigBuyButtonClicked.
    /// Calls with iShow false, or without info, change nothing here.
    /// </summary>
    void BigBuyButton(bool iShow, BossCustomizationInfo iInfo = null) {

        if(iShow && iInfo != null) {

            bigBuyCost.text = "" + iInfo.unlockPrice;

            switch(iInfo.unlockType) {
                case CustomizationUnlockType.Coin:
                    Utils.ChangeSprite(bigBuyIcon, "goldIcon");
                    break;
                case CustomizationUnlockType.Diamond:
                    Utils.ChangeSprite(bigBuyIcon, "diamondIcon");
                    break;
            }
            // For When They Click
            bigCategory = iInfo.categoryID;
            bigCustomization = iInfo.customizationID;
        }
    }

    #endregion
    
    #region Selecting Skin/Clothes/Head
    
    /// <summary>
    /// Keeps at most one item showing a buy icon. The previous one is cleared, then the given item
    /// becomes the new one when iShowNext is true; otherwise none is set.
    /// </summary>
    private void UpdateCurrentWantToBuy(bool iShowNext, BossCustomizationCategory iCategory, int iCustomization) {
        BossCustomizationInfo nextInfo = bcm.GetCustomizationInfo(iCategory, iCustomization);
        
            if(currentWantToBuy != null) {
                currentWantToBuy.ShowBuyIcon(false);
                BigBuyButton(false);
            }
            
            if(iShowNext) {
                BossesItem nextWantToBuy = allItems[iCategory][iCustomization];
                
                nextWantToBuy.ShowBuyIcon(true);
                currentWantToBuy = nextWantToBuy;
                BigBuyButton(true, nextInfo);
            }
            else {
                currentWantToBuy = null;
            }
    }
    
    private void UpdateVoiceButtton(int iIndex) {
        // Shows the stored voice number, the same value VoiceButtonClicked writes.
        voiceNumber.text = "" + (int)Singleton<BossModel>.instance.GetCustomBoss(iIndex).bossVoiceID;
    }

    private void UpdatePanelText(int iIndex) {
        nameInput.Text = Singleton<BossModel>.instance.GetCustomBoss(iIndex).bossName;
    }

    /// <summary>
    /// Writes the name to the model and to the selected slot's label. It uses
    /// currentCustomBossIndex, so the index must be valid when the name field changes.
    /// </summary>
    private void UpdateName(string iName) {
        Singleton<BossModel>.instance.SetCustomName(currentCustomBossIndex, iName);
        allCustomItems[currentCustomBossIndex].UpdateName(iName);
    }
    
    #endregion
    
    #region Moving BossesPanel
    
    /// <summary>
    /// Slides the customization panel in or out; asking for the current state does nothing. The
    /// images of the open tab's category are loaded or unloaded, with NewBoss used when no tab is
    /// open. The panel moves to x = -3.8 when shown and +3.0 when hidden, over 0.25 s. The boss
    /// preview is set up the first time the panel is shown.
    /// </summary>
    public void MoveCustomizationPanel(bool iShow) {

        if(showingCustomizationPanel == iShow) {
            return;
        }

        showingCustomizationPanel = iShow;

        BossCustomizationCategory currentCategory = BossCustomizationCategory.NewBoss;
        int i;
        for(i = 0; i < tabButtons.Length; i++) {
            if(tabButtons[i] == currentTabButton) {
                currentCategory = tabs[i].category;
            }
        }

        customizationPanel.ShowBossLWF(iShow);
        if(iShow) {
            if(!customizationPanel.isInit) {
                customizationPanel.InitBossLWF();
            }
            LoadScrollListImages(currentCategory);
        }
        else {
            UnloadScrollListImages(currentCategory);
        }

        // Move Customization Panel
        Vector3 toPosition = customizationPanel.transform.localPosition;
        toPosition.x = iShow ? -3.8f : +3.0f;

        Utils.MoveTo(customizationPanel.gameObject, toPosition, 0.25f, 0f, EZAnimation.EASING_TYPE.QuadraticOut);

        // Pin / Unpin boss
        BossScript boss =  Singleton<BossController>.instance.GetLocalBoss();
        if(boss != null) {
            // Pins the local boss at (5, 0) when showing and not yet pinned. Every other case
            // unpins it, including a show while it is already pinned.
            if(iShow && !isBossPinned) {
                boss.Pin(new Vector2(5f, 0f));
                isBossPinned = true;
            }
            else {
                boss.Unpin();
                isBossPinned = false;
            }
        }
    }
    
    #endregion
    
    #region Switching Between ScrollLists

    void MoveAllOut() {
        foreach(UIScrollList list in bossesScrollLists) {
            Vector3 newLocPos = list.gameObject.transform.localPosition;
            newLocPos.x = 100f;
            list.gameObject.transform.localPosition = newLocPos;
            list.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the tab's images, activates its list and moves it to x = 0, then highlights the
    /// selected boss's current part.
    /// </summary>
    void SwitchToScrollList(int iTabNum) {
        BossCustomizationCategory category = tabs[iTabNum].category;

        LoadScrollListImages(category);
        bossesScrollLists[iTabNum].gameObject.SetActive(true);
        Vector3 newLocPos = bossesScrollLists[iTabNum].transform.localPosition;
        newLocPos.x = 0f;
        bossesScrollLists[iTabNum].gameObject.transform.localPosition = newLocPos;

        UpdateCurrentSelector(category);
    }

    /// <summary>
    /// Unloads the tab's images and moves its list to x = 200. The NewBoss list is not deactivated
    /// here, because UnloadScrollListImages hides it after a delay.
    /// </summary>
    void SwitchFromScrollList(int iTabNum) {
        BossCustomizationCategory category = tabs[iTabNum].category;

        UnloadScrollListImages(category);
        if(category != BossCustomizationCategory.NewBoss) {
            bossesScrollLists[iTabNum].gameObject.SetActive(false);
        }
        Vector3 newLocPos = bossesScrollLists[iTabNum].transform.localPosition;
        newLocPos.x = 200f;
        bossesScrollLists[iTabNum].gameObject.transform.localPosition = newLocPos;
    }

    /// <summary>
    /// Activates the category's list. For NewBoss it cancels any pending delayed hide and reloads
    /// the slot animations if they were unloaded. For a part category the atlas is loaded first,
    /// because each item's image comes from the collection that GetCurrentCollectionData reads.
    /// Each item is then loaded and localized.
    /// </summary>
    void LoadScrollListImages(BossCustomizationCategory iCategory) {
        bossesScrollLists[(int)iCategory].gameObject.SetActive(true);


        if(iCategory == BossCustomizationCategory.NewBoss) {
            if(!isLwfLoaded) {
                CancelInvoke("HideNewBossList");
                ReloadCustomBossList();
            }
        }
        else {
            LocalizationModel localization = Singleton<LocalizationModel>.instance;

            LoadCustomizationAtlas(iCategory);
            foreach(KeyValuePair<int, BossesItem> item in allItems[iCategory]) {
                item.Value.LoadImage(GetCurrentCollectionData(), iCategory, IconFileName(iCategory, item.Key));
                item.Value.UpdateLocalization(localization.currentLanguage);
            }
        }
    }

    /// <summary>
    /// The reverse of LoadScrollListImages. Custom boss slots release their animations and their
    /// list is hidden 0.5 s later through HideNewBossList. A part category is deactivated at once,
    /// its images released and its atlas texture unloaded.
    /// </summary>
    void UnloadScrollListImages(BossCustomizationCategory iCategory) {
        if(iCategory == BossCustomizationCategory.NewBoss) {
            if(isInit && isLwfLoaded) {
                UnloadCustomBossList();
                Invoke("HideNewBossList", 0.5f);
            }
        }
        else {
            bossesScrollLists[(int)iCategory].gameObject.SetActive(false);
            foreach(KeyValuePair<int, BossesItem> item in allItems[iCategory]) {
                item.Value.UnloadImage();
            }
            UnloadCurrentCustomizationAtlas();
        }
    }

    /// <summary>
    /// Called by name through Invoke and CancelInvoke, so renaming it breaks those calls. It
    /// deactivates the list at position 0.
    /// </summary>
    void HideNewBossList() {
        bossesScrollLists[0].gameObject.SetActive(false);
    }

    #endregion

    #region New Boss Togging

    /// <summary>
    /// Runs after the model gains a custom boss, so count already includes it. Slot count - 1 is
    /// unlocked and marked new. When count is a multiple of three, slot count does not exist yet,
    /// so a new container adds slot count, locked or hidden, and hides the two slots after it. For
    /// example, going from 2 to 3 bosses unlocks slot 2 and adds slots 3 to 5.
    /// </summary>
    public void AddCustomBossItem() {
        map1Note.gameObject.SetActive(false);
        if(!isInit) {
            Init();
        }
        int count = Singleton<BossModel>.instance.GetCustomBossCount();
        allCustomItems[count - 1].Unlock();
        allCustomItems[count - 1].NewIcon(true);
        if(count % 3 == 0) {
            // Then add another one
            GameObject prefab = Resources.Load("Prefabs/HUD/BossesPanelCustomContainer") as GameObject;
            GameObject icon = GameObject.Instantiate(prefab) as GameObject;
            GetScrollList(BossCustomizationCategory.NewBoss).AddItem(icon);
            icon.SetActive(true);

            CustomBossesContainer container = icon.GetComponent<CustomBossesContainer>();

            container.item1.Init(count);
            allCustomItems.Add(container.item1);
            if(count >= 10) {
                container.item1.Hide();
            }
            else container.item1.Lock();

            container.item2.Init(count + 1);
            allCustomItems.Add(container.item2);
            container.item2.Hide();


            container.item3.Init(count + 2);
            allCustomItems.Add(container.item3);
            container.item3.Hide();
        }
        else {
            // Otherwise slot count already exists and becomes the locked next slot, or hidden once
            // its index is 10 or more.
            if(count >= 10) {
                allCustomItems[count].Hide();
            }
            else allCustomItems[count].Lock();
        }
    }

    /// <summary>
    /// Deselects the custom boss and returns to the first tab if the lists are built. With the boss
    /// cleared, TabButtonHandler skips restoring the part when leaving a part tab.
    /// </summary>
    public void ResetCustomBoss() {
        if(currentCustomSelector != null) {
            currentCustomSelector.Selector(false);
        }
        currentCustomBoss = null;
        currentCustomBossIndex = -1;
        if(isInit) {
            TabButtonHandler(tabButtons[0]);
        }
    }

    #endregion

    /// <summary>
    /// Called through GameController's unlock delegate. Only trophy parts react here: their item
    /// gets a new icon, with the lists built first if needed.
    /// </summary>
    public void UnlockedCustomization(BossCustomizationCategory iCategaory, int iCustomization) {
        BossCustomizationInfo iInfo = bcm.GetCustomizationInfo(iCategaory, iCustomization);

        if(iInfo.unlockType == CustomizationUnlockType.Trophy) {
            if(!isInit) {
                Init();
            }
            allItems[iCategaory][iCustomization].ShowNewIcon(true);
        }
    }

    private void CloseButtonClicked() {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);

        Singleton<HUD>.instance.CloseMainMenu(false);
    }

    /// <summary>
    /// Tab 0 is always shown; the others are shown or hidden together.
    /// </summary>
    void ShowCustomizationTabs(bool isShow) {
        for(int i = 1; i < tabButtons.Length; i++) {
            tabButtons[i].gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Returns the list at the position of the first tab with this category, or null when no tab
    /// has it.
    /// </summary>
    UIScrollList GetScrollList(BossCustomizationCategory iCategory) {
        for(int i = 0; i < tabs.Length; i++) {
            if(tabs[i].category == iCategory) {
                return bossesScrollLists[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Loads a part category's sprite collection and texture from Resources and attaches the
    /// texture to the first material. For Hat the paths are "Collections/BossHatIconCollection
    /// Data/BossHatIconCollection" and ".../atlas0".
    /// </summary>
    void LoadCustomizationAtlas(BossCustomizationCategory iCategory) {
        string atlasName = "Boss" + iCategory.ToString() + "IconCollection";
        currentIconCollection = Resources.Load("Collections/" + atlasName + " Data/" + atlasName) as GameObject;
        currentIconTexture = Resources.Load("Collections/" + atlasName + " Data/atlas0") as Texture;
        currentIconCollection.GetComponent<tk2dSpriteCollectionData>().materials[0].mainTexture = currentIconTexture;
    }

    /// <summary>
    /// Unloads the texture of the loaded atlas. Each guard returns early and then leaves
    /// currentIconCollection set; it is cleared only after the texture is unloaded.
    /// </summary>
    void UnloadCurrentCustomizationAtlas() {
        if(this.currentIconCollection == null)
            return;
        tk2dSpriteCollectionData iCollection = this.currentIconCollection.GetComponent<tk2dSpriteCollectionData>();
        if(iCollection == null)
            return;
        if(iCollection.materials == null)
            return;
        if(iCollection.materials[0] == null)
            return;
        if(iCollection.materials[0].mainTexture == null)
            return;
        
        Resources.UnloadAsset(iCollection.materials[0].mainTexture);
        currentIconCollection = null;
    }

    /// <summary>
    /// Returns the sprite collection component of the loaded atlas, or null when the object has
    /// none.
    /// </summary>
    tk2dSpriteCollectionData GetCurrentCollectionData() {
        tk2dSpriteCollectionData collection = null;
        if(currentIconCollection.GetComponent<tk2dSpriteCollectionData>()) {
            collection = currentIconCollection.GetComponent<tk2dSpriteCollectionData>();
        }
        return collection;
    }

    /// <summary>
    /// Turns a part ID into its icon sprite name by casting to that category's enum and taking its
    /// name. A value not defined in the enum gives its number as text, and a category with no case,
    /// such as NewBoss, gives an empty string.
    /// </summary>
    string IconFileName(BossCustomizationCategory iCategory, int iCustomization) {
        string preset = "";

        switch(iCategory) {
            case BossCustomizationCategory.Skin:
                preset += (SkinID)iCustomization;
                break;
            case BossCustomizationCategory.Beard:
                preset += (BeardID)iCustomization;
                break;
            case BossCustomizationCategory.Clothes:
                preset += (ClothingID)iCustomization;
                break;
            case BossCustomizationCategory.Eye:
                preset += (EyeID)iCustomization;
                break;
            case BossCustomizationCategory.Glasses:
                preset += (GlassesID)iCustomization;
                break;
            case BossCustomizationCategory.Hair:
                preset += (HairID)iCustomization;
                break;
            case BossCustomizationCategory.Hat:
                preset += (HatID)iCustomization;
                break;
            case BossCustomizationCategory.Mouth:
                preset += (MouthID)iCustomization;
                break;
            case BossCustomizationCategory.Nose:
                preset += (NoseID)iCustomization;
                break;
            case BossCustomizationCategory.Shoe:
                preset += (ShoeID)iCustomization;
                break;
        }
        
        return preset;
    }
}
