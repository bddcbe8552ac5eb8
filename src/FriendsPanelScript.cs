/*
 * Drives the slide-in friends panel: it parks the panel off screen, tweens it in and out, and
 * keeps a scroll list of friend rows in step with FriendsController.friendsInfoList. Rows are
 * built from prefabs and tracked in friendScrollDictionary by login name, so ReorderFriendsList
 * can move an existing row instead of rebuilding it, and can interleave party, party-options and
 * status header rows between the friends. Connection events, room-state changes and panel moves
 * feed into SetConnected, ReorderFriendsList and ResyncData. Button handlers cover Facebook link
 * and unlink, adding a friend, reconnecting, public matching and the show/hide toggle, and
 * UpdateLanguage refreshes every label from the current account and matching state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FriendsPanelScript : MonoBehaviour
{
    public GameObject footer;
    public GameObject reconnect;
    public tk2dSlicedSprite panelBG;
    public tk2dSlicedSprite panelListBG;
    public tk2dTextMesh noFriends;
    /// <summary>
    /// Both positions are computed once in Start; ToggleButtonHandler compares the live position
    /// with inPosition, so anything else that moves the panel changes which way the next toggle
    /// goes.
    /// </summary>
    private Vector3 inPosition;
    private Vector3 outPosition;
    /// <summary>
    /// When true, MovePanelIn asks FriendsController to sort before the panel slides in; nothing in
    /// this class sets it back to false.
    /// </summary>
    public bool needToResort = false;

    public FriendsChatPanelScript chatPanel;
    public GameObject facebookListItemPrefab;
    public FriendPanelScrollList friendsScrollList;
    public GameObject topMask;
    public GameObject bottomMask;
    public GameObject friendContainerPrefab;
    public GameObject friendsCategoryContainerPrefab;
    public GameObject friendsPartyContainerPrefab;

    /// <summary>
    /// Starting at MinValue makes the elapsed-time check in ResyncData pass on the first call.
    /// </summary>
    private DateTime lastSyncTime = DateTime.MinValue;
    /// <summary>
    /// Minimum gap between two ResyncData syncs, compared against the elapsed TotalSeconds.
    /// </summary>
    private float refreshFriendTimeSeconds = 600f; // 10 Minutes

    // Category Containers
    private FriendsCategoryListItemScript partyContainer;
    /// <summary>
    /// The party, online, offline and pending header rows are created lazily by ReorderFriendsList
    /// and set back to null when their category is empty, so the next reorder that needs one builds
    /// a fresh instance.
    /// </summary>
    private FriendsCategoryListItemScript onlineContainer;
    private FriendsCategoryListItemScript offlineContainer;
    private FriendsCategoryListItemScript pendingContainer;
    // Options container
    private FriendsPartyListItemScript partyOptionsContainer;

    // Scroll List Dictionary
    private Dictionary<string, UIListItemContainer> friendScrollDictionary;

    // UI Elements
    public tk2dUIItem importButton;
    public tk2dUIItem addFriend;
    public tk2dUIItem reconnectButton;
    public tk2dUIItem publicMatchButton;
    public tk2dUIItem toggleButton;
    public tk2dTextMesh importButtonText;
    public tk2dTextMesh addFriendText;
    public tk2dTextMesh reconnectText;
    public tk2dTextMesh publicMatchText;
    public tk2dTextMesh publicMatchStatusText;
    public GameObject connectIconGrey;
    public GameObject facebookLogo;
    public GameObject facebookPicture;

    /// <summary>
    /// Set as soon as a move is requested, not when the 0.2 second tween ends.
    /// </summary>
    public bool isVisible { get; private set; }
    public bool chatPanelVisible { get; private set; }

    /// <summary>
    /// Awake runs before any Start, so the dictionary exists before AddFriendContainer or
    /// ReorderFriendsList can be reached.
    /// </summary>
    protected void Awake()
    {
        friendScrollDictionary = new Dictionary<string, UIListItemContainer>();
        chatPanelVisible = false;
    }

    protected void Start()
    {
        // Go off screen
        BoxCollider boxCollider = panelBG.GetComponent<BoxCollider>();
        // Without a BoxCollider on panelBG, inPosition and outPosition stay at the zero vector and
        // the panel is not moved off screen.
        if (boxCollider != null)
        {
            Vector3 position = gameObject.transform.localPosition;
            float xSize = boxCollider.size.x / 2;
            // orthographicSize is half the view height, so multiplying by aspect gives half the
            // view width; x = -screenWidth is the left edge of the view.
            float screenWidth = Singleton<HUD>.instance.hudCamera.orthographicSize * Singleton<HUD>.instance.hudCamera.aspect;
            // Example: orthographicSize 5 and aspect 1.5 give screenWidth 7.5; a collider 6 wide
            // gives xSize 3, so outPosition.x = -12.5 (right edge 2 units past the left edge) and
            // inPosition.x = -4.5 (left edge flush with the screen).
            outPosition = new Vector3((-screenWidth) - xSize - 2f, position.y, -20f);
            inPosition = new Vector3((-screenWidth) + xSize, position.y, -20f);
            gameObject.transform.localPosition = outPosition;
            // The panel starts hidden and slides in at once, which also runs ResyncData.
            MovePanelIn();
        }
        if (GameModel.IsIPad())
        {
            // SetPanelIpad changes only the collider height, so the in and out positions computed
            // from its width stay valid.
            SetPanelIpad();
        }

        // The singleton events subscribed below are removed in OnDestroy; these button handlers
        // are not.
        addFriend.OnClick += AddFriendsButtonHandler;
        importButton.OnClick += ImportFriendsButtonHandler;
        reconnectButton.OnClick += ReconnectButtonHandler;
        toggleButton.OnClick += ToggleButtonHandler;
        publicMatchButton.OnClick += PublicMatchButtonHandler;

        SetConnected();

        Singleton<FriendsController>.instance.SortFriendsInfoList();

        UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
        // Connect and disconnect share one handler because SetConnected re-reads IsConnected
        // itself.
        Singleton<BackgroundMessageController>.instance.OnConnected += OnConnectionChange;
        Singleton<BackgroundMessageController>.instance.OnDisconnected += OnConnectionChange;
        Singleton<GameController>.instance.RoomStateUpdatedDelegate += RoomStateChangedHelper;
    }

    void OnConnectionChange()
    {
        SetConnected();
        // Re-enables the reconnect button, which ReconnectButtonHandler disables after each click.
        reconnectButton.enabled = true;
    }

    public void SetConnected()
    {
        // If the BackgroundMessageController singleton is null, the panel keeps whatever it shows
        // now.
        if (Singleton<BackgroundMessageController>.instance != null)
        {
            if (Singleton<BackgroundMessageController>.instance.IsConnected())
            {
                // The connected branch leaves the no-friends label as it is; only the disconnected
                // branch clears it.
                ShowObject(friendsScrollList.gameObject);
                HideObject(reconnect.gameObject);

                Singleton<FriendsController>.instance.SortFriendsInfoList();
            }
            else
            {
                HideObject(friendsScrollList.gameObject);
                ShowObject(reconnect.gameObject);
                reconnectButton.enabled = true;
                SetNoFriendsText(false);
            }
        }
    }

    void SetPanelIpad()
    {
        // Fixed sizes for the taller iPad layout; the scroll list needs UpdateCamera after its
        // viewableArea changes so its view follows the new size.
        panelBG.dimensions = new Vector2(664.0f, 1280.0f);
        panelListBG.dimensions = new Vector2(606.0f, 1030.0f);
        footer.transform.localPosition = new Vector3(footer.transform.localPosition.x, -6.0f, footer.transform.localPosition.z);
        topMask.transform.localPosition = new Vector3(topMask.transform.localPosition.x, 9.1f, topMask.transform.localPosition.z);
        bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x, -6.0f, bottomMask.transform.localPosition.z);
        friendsScrollList.viewableArea = new Vector2(6.2f, 10.4f);
        friendsScrollList.UpdateCamera();
        BoxCollider boxCollider = panelBG.GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.size = new Vector3(boxCollider.size.x, 14.0f, boxCollider.size.z);
        }
    }

    void HideObject(GameObject moveObject)
    {
        if (moveObject != null)
        {
            // Moving the object to x = -100 hides it while it stays active; ShowObject puts it
            // back at x = 0 with y and z kept.
            moveObject.transform.localPosition = new Vector3(-100.0f, moveObject.transform.localPosition.y, moveObject.transform.localPosition.z);
        }
    }

    void ShowObject(GameObject moveObject)
    {
        if (moveObject != null)
        {
            moveObject.transform.localPosition = new Vector3(0.0f, moveObject.transform.localPosition.y, moveObject.transform.localPosition.z);
        }
    }

    void RoomStateChangedHelper(RoomState newState)
    {
        // Only these three room states trigger a reorder; entering a room adds the party rows and
        // SinglePlayer lets the reorder remove them.
        switch (newState)
        {
            case RoomState.InRandom:
            case RoomState.InFriendly:
            case RoomState.SinglePlayer:
            ReorderFriendsList();
            break;
        }
    }

    void SetNoFriendsText(bool isConnected)
    {
        // The count is the scroll list's, which also holds header rows, so the message shows only
        // when the list holds no rows at all.
        if (isConnected && friendsScrollList.Count == 0)
        {
            Singleton<LocalizationModel>.instance.SetFont(noFriends, false);
            noFriends.text = Singleton<LocalizationModel>.instance.GetLocalizedString("NO_FRIENDS_TEXT");
        }
        else
        {
            noFriends.text = string.Empty;
        }
    }

    FriendsCategoryListItemScript CreateCategoryContainer()
    {
        // If the prefab has no FriendsCategoryListItemScript on it or its children, the instance
        // is destroyed and null is returned; every caller checks for null.
        GameObject categoryObject = (GameObject)UnityEngine.Object.Instantiate(friendsCategoryContainerPrefab);
        FriendsCategoryListItemScript script = categoryObject.GetComponentInChildren<FriendsCategoryListItemScript>();
        if (script != null)
        {
            return script;
        }
        UnityEngine.Object.Destroy(categoryObject);
        return null;
    }

    FriendsPartyListItemScript CreatePartyOptionsContainer()
    {
        // Same pattern as CreateCategoryContainer for the party options prefab.
        GameObject optionsObject = (GameObject)UnityEngine.Object.Instantiate(friendsPartyContainerPrefab);
        FriendsPartyListItemScript script = optionsObject.GetComponentInChildren<FriendsPartyListItemScript>();
        if (script != null)
        {
            return script;
        }
        UnityEngine.Object.Destroy(optionsObject);
        return null;
    }

    public void UpdateFriendName(string user, string newName)
    {
        // Only re-keys the existing row; Dictionary.Add throws ArgumentException if newName is
        // already a key, and the row's own labels are not touched here.
        if (friendScrollDictionary.ContainsKey(user))
        {
            friendScrollDictionary.Add(newName, friendScrollDictionary[user]);
            friendScrollDictionary.Remove(user);
        }
    }

    public void UpdateFriendContainer(FriendsInfo friendInfo)
    {
        // The null check uses Unity's overloaded equality, so a row whose GameObject was destroyed
        // is also skipped.
        if (friendScrollDictionary.ContainsKey(friendInfo.loginName) && friendScrollDictionary[friendInfo.loginName] != null)
        {
            FriendsListItemScript script = friendScrollDictionary[friendInfo.loginName].gameObject.GetComponent<FriendsListItemScript>();
            if (script != null)
            {
                // Update labels
                script.SetFriend(friendInfo);
            }
        }
    }

    public void UpdatePartyChatCount()
    {
        // Does nothing while no party options row exists, that is while not in a room.
        if (partyOptionsContainer != null)
            partyOptionsContainer.UpdateChatCount();
    }

    /// <summary>
    /// position is an index into the scroll list, header rows included. The row is only recorded if
    /// the prefab has a UIListItemContainer, and Dictionary.Add throws on a duplicate login name,
    /// so callers must check the dictionary first as ReorderFriendsList does.
    /// </summary>
    public void AddFriendContainer(FriendsInfo friendsInfo, int position)
    {
        if (friendsInfo != null)
        {
            GameObject friendObject = (GameObject)UnityEngine.Object.Instantiate(friendContainerPrefab);
            FriendsListItemScript friendContainerScript = friendObject.GetComponent<FriendsListItemScript>();
            // Initialize container with friend info
            friendContainerScript.SetFriend(friendsInfo);

            UIListItemContainer uiContainerScript = friendObject.GetComponent<UIListItemContainer>();
            if (uiContainerScript != null)
            {
                // Add item as child in Scroll list
                friendsScrollList.InsertItem(uiContainerScript, position);
                // Add panel to dictionary, use login name as key
                friendScrollDictionary.Add(friendsInfo.loginName, uiContainerScript);
            }
        }
    }

    public void RemoveFriend(string loginName)
    {
        // Unknown names are ignored, but the reorder below still runs.
        if (friendScrollDictionary.ContainsKey(loginName))
        {
            if (friendScrollDictionary[loginName] != null)
            {
                // true here discards the row; moves elsewhere pass false.
                friendsScrollList.RemoveItem(friendScrollDictionary[loginName], true);
            }
            friendScrollDictionary.Remove(loginName);
        }
        // Reordering afterwards removes any header whose category just became empty.
        ReorderFriendsList();
    }

    /// <summary>
    /// Walks friendsInfoList in order and puts each row at index i + categoryOffset, where
    /// categoryOffset counts the header rows placed so far. Each header is inserted once, just
    /// before the first friend of its status, so a status group sits under its header only if the
    /// list keeps those friends together. Rows already at the right index are left alone; others
    /// are moved with RemoveItem then InsertItem, and unknown friends get a new row.
    /// </summary>
    public void ReorderFriendsList()
    {
        List<FriendsInfo> friendsList = Singleton<FriendsController>.instance.friendsInfoList;

        if (friendsList == null)
        {
            return;
        }
        // i is declared outside the loop so that after it ends i equals friendsListCount, which
        // places the trailing party options row.
        int friendsListCount = friendsList.Count;
        int i = 0;
        int categoryOffset = 0;
        bool partyFound = false;
        bool partyPanelsFound = false;
        bool onlineFound = false;
        bool offlineFound = false;
        bool pendingFound = false;
        // Step through sorted search list, compare each friend with the list container one at a time
        // and update scroll list if different
        if (partyFound == false)
        {
            // The party header exists only while in a random or friendly room; it takes index 0
            // and bumps categoryOffset to 1.
            if (MultiplayerController.instance.roomState == RoomState.InRandom ||
				MultiplayerController.instance.roomState == RoomState.InFriendly)
            {
                if (partyContainer == null)
                {
                    partyContainer = CreateCategoryContainer();
                }
                if (partyContainer != null)
                {
                    // Unlike the status headers, whose labels are set only when created, the party
                    // header is relabelled on every pass.
                    partyContainer.SetCategoryParty();
                    UIListItemContainer partyContainerScript = partyContainer.GetComponent<UIListItemContainer>();
                    if (partyContainerScript != null)
                    {
                        // Removing before inserting turns the insert into a move, so the header
                        // never appears twice.
                        friendsScrollList.RemoveItem(partyContainerScript, false);
                        friendsScrollList.InsertItem(partyContainerScript, i + categoryOffset);
                    }
                }
                partyFound = true;
                ++categoryOffset;

            }
        }
        for (; i < friendsListCount; ++i)
        {
            if (friendsList[i] != null)
            {
                // Friends in the party and the player's own account get no status header and stay
                // directly under the party header. Example in a room with [A in party, B online, C
                // offline]: party header at 0, A at 1, options row at 2, online header at 3, B at
                // 4, offline header at 5, C at 6.
                if (Singleton<FriendsController>.instance.IsFriendInParty(friendsList[i].loginName) == false
                    && friendsList[i].loginName != Singleton<AccountModel>.instance.loginName)
                {
                    // The first friend outside the party places the options row right after the
                    // party members.
                    if (partyFound && partyPanelsFound == false)
                    {
                        if (partyOptionsContainer == null)
                        {
                            partyOptionsContainer = CreatePartyOptionsContainer();
                        }
                        if (partyOptionsContainer != null)
                        {
                            UIListItemContainer partyOptionsContainerScript = partyOptionsContainer.GetComponent<UIListItemContainer>();
                            if (partyOptionsContainerScript != null)
                            {
                                friendsScrollList.RemoveItem(partyOptionsContainerScript, false);
                                friendsScrollList.InsertItem(partyOptionsContainerScript, i + categoryOffset);
                            }
                        }
                        partyPanelsFound = true;
                        ++categoryOffset;
                    }
                    // A friend with InParty status who is not in this player's party is listed
                    // under Online; statuses other than those tested here get no header.
                    if (friendsList[i].status == FriendStatus.Online || friendsList[i].status == FriendStatus.InParty)
                    {
                        if (onlineFound == false)
                        {
                            if (onlineContainer == null)
                            {
                                onlineContainer = CreateCategoryContainer();
                                if (onlineContainer != null)
                                {
                                    onlineContainer.SetCategoryOnline();
                                }
                            }
                            if (onlineContainer != null)
                            {
                                UIListItemContainer onlineContainerScript = onlineContainer.GetComponent<UIListItemContainer>();
                                if (onlineContainerScript != null)
                                {
                                    friendsScrollList.RemoveItem(onlineContainerScript, false);
                                    friendsScrollList.InsertItem(onlineContainerScript, i + categoryOffset);
                                }
                            }
                            onlineFound = true;
                            ++categoryOffset;
                        }
                    }
                    else if (friendsList[i].status == FriendStatus.Offline)
                    {
                        if (offlineFound == false)
                        {
                            if (offlineContainer == null)
                            {
                                offlineContainer = CreateCategoryContainer();
                                if (offlineContainer != null)
                                {
                                    offlineContainer.SetCategoryOffline();
                                }
                            }
                            if (offlineContainer != null)
                            {
                                UIListItemContainer offlineContainerScript = offlineContainer.GetComponent<UIListItemContainer>();
                                if (offlineContainerScript != null)
                                {
                                    friendsScrollList.RemoveItem(offlineContainerScript, false);
                                    friendsScrollList.InsertItem(offlineContainerScript, i + categoryOffset);
                                }
                            }
                            offlineFound = true;
                            ++categoryOffset;
                        }
                    }
                    else if (friendsList[i].status == FriendStatus.PendingRecieved || friendsList[i].status == FriendStatus.PendingWaiting)
                    {
                        if (pendingFound == false)
                        {
                            if (pendingContainer == null)
                            {
                                pendingContainer = CreateCategoryContainer();
                                if (pendingContainer != null)
                                {
                                    pendingContainer.SetCategoryPending();
                                }
                            }
                            if (pendingContainer != null)
                            {
                                UIListItemContainer pendingContainerScript = pendingContainer.GetComponent<UIListItemContainer>();
                                if (pendingContainerScript != null)
                                {
                                    friendsScrollList.RemoveItem(pendingContainerScript, false);
                                    friendsScrollList.InsertItem(pendingContainerScript, i + categoryOffset);
                                }
                            }
                            pendingFound = true;
                            ++categoryOffset;
                        }
                    }
                }
                if (friendScrollDictionary.ContainsKey(friendsList[i].loginName) &&
                    friendScrollDictionary[friendsList[i].loginName] != null)
                {
                    // Compares by reference with the row already at the target index; only a
                    // mismatch costs a move.
                    if (friendsScrollList.GetItem(i + categoryOffset) != friendScrollDictionary[friendsList[i].loginName])
                    {
                        friendsScrollList.RemoveItem(friendScrollDictionary[friendsList[i].loginName], false);
                        friendsScrollList.InsertItem(friendScrollDictionary[friendsList[i].loginName], i + categoryOffset);
                        FriendsListItemScript friendScript = friendScrollDictionary[friendsList[i].loginName].gameObject.GetComponent<FriendsListItemScript>();
                        // When resorting we will have blank portraits since they unload when moving in the scroll list.
                        friendScript.CheckFacebookLoaded();
                    }
                }
                else
                {
                    // A friend with no row yet gets one created straight at its target index.
                    AddFriendContainer(friendsList[i], i + categoryOffset);
                }
            }
        }
        // Party options not placed yet
        if (partyFound && partyPanelsFound == false)
        {
            if (partyOptionsContainer == null)
            {
                partyOptionsContainer = CreatePartyOptionsContainer();
            }
            if (partyOptionsContainer != null)
            {
                UIListItemContainer partyOptionsContainerScript = partyOptionsContainer.GetComponent<UIListItemContainer>();
                if (partyOptionsContainerScript != null)
                {
                    friendsScrollList.RemoveItem(partyOptionsContainerScript, false);
                    friendsScrollList.InsertItem(partyOptionsContainerScript, i + categoryOffset);
                }
            }
            partyPanelsFound = true;
        }
        // Clean up unfound party container
        if (partyFound == false)
        {
            if (partyContainer != null)
            {
                UIListItemContainer partyContainerScript = partyContainer.GetComponent<UIListItemContainer>();
                if (partyContainerScript != null)
                {
                    // true discards the header; the field is then cleared so a later room builds a
                    // new one.
                    friendsScrollList.RemoveItem(partyContainerScript, true);
                }
                partyContainer = null;
                // RemoveFriend drops the player's own row and calls ReorderFriendsList again; in
                // that nested call partyContainer is already null, so this branch does not run a
                // second time.
                RemoveFriend(Singleton<AccountModel>.instance.loginName);
            }
        }
        // Clean up party panels
        if (partyPanelsFound == false)
        {
            // Reached only when not in a room, since whenever the party header is placed the
            // options row is placed in the loop or just above.
            if (partyOptionsContainer != null)
            {
                UIListItemContainer partyOptionsContainerScript = partyOptionsContainer.GetComponent<UIListItemContainer>();
                if (partyOptionsContainerScript != null)
                {
                    friendsScrollList.RemoveItem(partyOptionsContainerScript, true);
                }
                partyOptionsContainer = null;
            }
        }
        // Clean up unfound online container
        if (onlineFound == false)
        {
            if (onlineContainer != null)
            {
                UIListItemContainer onlineContainerScript = onlineContainer.GetComponent<UIListItemContainer>();
                if (onlineContainerScript != null)
                {
                    friendsScrollList.RemoveItem(onlineContainerScript, true);
                }
                onlineContainer = null;
            }
        }
        // Clean up unfound offline container
        if (offlineFound == false)
        {
            if (offlineContainer != null)
            {
                UIListItemContainer offlineContainerScript = offlineContainer.GetComponent<UIListItemContainer>();
                if (offlineContainerScript != null)
                {
                    friendsScrollList.RemoveItem(offlineContainerScript, true);
                }
                offlineContainer = null;
            }
        }
        // Clean up unfound pending container
        if (pendingFound == false)
        {
            if (pendingContainer != null)
            {
                UIListItemContainer pendingContainerScript = pendingContainer.GetComponent<UIListItemContainer>();
                if (pendingContainerScript != null)
                {
                    friendsScrollList.RemoveItem(pendingContainerScript, true);
                }
                pendingContainer = null;
            }
        }
        // Called with true whatever the connection state, so the label depends only on the scroll
        // list count here.
        SetNoFriendsText(true);
        // Check which container we are near to move it to the list
        if (friendsListCount > 0)
        {
            friendsScrollList.CheckItemsToLoad();
        }
    }

    public void ScrollListToTop()
    {
        // 0 is the top of the scroll range.
        friendsScrollList.ScrollListTo(0f);
    }

    protected void OnDestroy()
    {
        // Unsubscribing keeps the singletons from calling into this panel after it is destroyed.
        Singleton<BackgroundMessageController>.instance.OnConnected -= OnConnectionChange;
        Singleton<BackgroundMessageController>.instance.OnDisconnected -= OnConnectionChange;
        Singleton<GameController>.instance.RoomStateUpdatedDelegate -= RoomStateChangedHelper;
    }

    protected void ImportFriendsButtonHandler()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        // Three paths: no account opens account creation; an account without Facebook fetches a
        // token and links it on the server; an already linked account asks to confirm unlinking.
        if (Singleton<AccountModel>.instance.isLinkedToFacebook == false)
        {
            if (AccountModel.AccountExists() == false)
            {
                Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.CreateAccount, null, null, null);
            }
            else
            {
                Singleton<FacebookController>.instance.GetAccessToken((token) =>
                {
                    // The blocker spans only the LinkFacebook request and is removed first in its
                    // callback, whatever the result.
                    int blockerId = Singleton<HUD>.instance.AddScreenBlocker();
                    ServerAPI.LinkFacebook(token, (response) =>
                    {
                        Singleton<HUD>.instance.RemoveScreenBlocker(blockerId);
                        if (response.IsSuccess == true)
                        {
                            // On success the Facebook ID is stored and saved, then FacebookUpdated
                            // swaps the button to its unlink label.
                            Singleton<AccountModel>.instance.facebookID = FacebookController.GetUserID();
                            Singleton<SaveModel>.instance.Save(true);

                            Singleton<NotificationModel>.instance.CreateNotification("FB_LINK_SUCCESS");
                            FacebookUpdated();
                        }
                        else if (response.ErrorCode == "401")
                        {
                            // 401 opens a re-login panel that calls this handler again afterwards,
                            // restarting the whole import.
                            Singleton<PanelModel>.instance.CreateReloginPanel(new Action(ImportFriendsButtonHandler));
                        }
                        else if (response.ErrorCode == "409")
                        {
                            // 409 logs out of the Facebook session before showing the
                            // already-linked alert.
                            Singleton<FacebookController>.instance.Logout();
                            Singleton<PanelModel>.instance.CreateAlertPanel("FB_ALREADY_LINKED", AlertPanelSize.Normal);
                        }
                        else
                        {
                            Singleton<PanelModel>.instance.CreateAlertPanel(response.ErrorMessage, AlertPanelSize.Normal);
                        }
                    });
                }, () =>
                {
                    // Second callback of GetAccessToken: no token was obtained, so no request or
                    // blocker was made.
                    Singleton<PanelModel>.instance.CreateAlertPanel("FB_LINK_FAIL", AlertPanelSize.Normal);
                });
            }
        }
        else
        {
            // Confirming runs UnlinkFacebook, which opens the login panel in unlink mode with
            // FacebookUpdated as its callback.
            Singleton<PanelModel>.instance.CreateAlertPanel(UnlinkFacebook, null, "Are you sure you want to unlink facebook", "Unlik FB", AlertPanelSize.Normal);
        }
    }

    void FacebookUpdated()
    {
        // The import button label and the logo or picture depend on isLinkedToFacebook, so the
        // labels are rebuilt after linking or unlinking.
        UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
    }

    void UnlinkFacebook(PanelScript panel)
    {
        Singleton<PanelModel>.instance.CreateLoginPanel(LoginPanelMode.UnlinkFacebook, null, null, FacebookUpdated);
    }

    void PublicMatchButtonHandler()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        // Flips random matching, then UpdateLanguage refreshes the status word and the grey
        // connect icon.
        MultiplayerController.instance.SetRandomMatching(!MultiplayerController.instance.randomMatchingEnabled);
        UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
    }

    protected void ReconnectButtonHandler()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        FriendsController.GetFriendList();
        // Stays disabled until OnConnectionChange or the disconnected branch of SetConnected
        // enables it again.
        reconnectButton.enabled = false;
    }

    public void ToggleButtonHandler()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        // While a tween is under way the position matches neither end, so the toggle moves the
        // panel in.
        if (transform.localPosition == inPosition)
        {
            MovePanelOut();
        }
        else
        {
            MovePanelIn();
        }
    }

    public void MovePanelOut()
    {
        isVisible = false;
        // Both moves use a 0.2 second tween.
        Utils.MoveTo(gameObject, outPosition, 0.2f);
    }

    public void MovePanelIn()
    {
        isVisible = true;
        // Sorting happens before the slide so the list is in order when it appears.
        if (needToResort)
        {
            Singleton<FriendsController>.instance.SortFriendsInfoList();
        }
        Utils.MoveTo(gameObject, inPosition, 0.2f);
        Singleton<HUD>.instance.CloseMainMenu(false);
        // ResyncData throttles itself, so calling it on every slide-in is cheap.
        ResyncData();
    }

    public void ResyncData()
    {
        // All three must hold: at least 600 seconds since the last sync, a live connection, and
        // the server flag. Example: last sync at 12:00:00 and a call at 12:09:59 is 599 seconds,
        // so nothing happens; lastSyncTime moves only when a sync actually runs.
        if ((Singleton<GameController>.instance.GetCurrentTimeUTC() - lastSyncTime).TotalSeconds >= refreshFriendTimeSeconds &&
            Singleton<BackgroundMessageController>.instance != null && Singleton<BackgroundMessageController>.instance.IsConnected() &&
            ServerVarsModel.checkFriendListsFrequently)
        {
            Singleton<GameController>.instance.SyncPlayerData();
            FriendsController.UpdateFriendsList();

            lastSyncTime = Singleton<GameController>.instance.GetCurrentTimeUTC();
        }
    }

    public void ShowFriendsChatPanel(FriendsInfo chatFriend)
    {
        if (chatFriend != null)
        {
            // First move in panel if necessary
            if (transform.localPosition != inPosition)
            {
                MovePanelIn();
            }
            // A chat request for the player's own account opens nothing beyond the panel itself.
            if (chatFriend.loginName != Singleton<AccountModel>.instance.loginName)
            {
                // x = 0 shows the chat panel over the friends list; HideFriendsChatPanel parks it
                // at x = -20.
                chatPanel.transform.localPosition = new Vector3(0f, 0f, chatPanel.transform.localPosition.z);
                chatPanel.LoadChatTab(chatFriend.loginName);
                chatPanelVisible = true;
            }
        }
    }

    public void ShowFriendsChatPanelParty()
    {
        // Party chat opens only in a random or friendly room; otherwise the call does nothing.
        if (MultiplayerController.instance.roomState == RoomState.InRandom ||
			MultiplayerController.instance.roomState == RoomState.InFriendly)
        {
            // First move in panel if necessary
            if (transform.localPosition != inPosition)
            {
                MovePanelIn();
            }
            chatPanel.transform.localPosition = new Vector3(0f, 0f, chatPanel.transform.localPosition.z);
            chatPanel.LoadChatTabParty();
            chatPanelVisible = true;
        }
    }

    public void HideFriendsChatPanel()
    {
        chatPanel.transform.localPosition = new Vector3(-20f, 0f, chatPanel.transform.localPosition.z);
        chatPanelVisible = false;
    }

    protected void AddFriendsButtonHandler()
    {
        AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
        Singleton<PanelModel>.instance.CreateAddFriendPanel();
    }

    void OnApplicationPause(bool paused)
    {
        // After resuming, both images inactive is the state the linked branch of UpdateLanguage
        // leaves before the picture arrives, so the picture is fetched again.
        if(!paused && !facebookPicture.activeSelf && !facebookLogo.activeSelf)
        {
            StartCoroutine(Singleton<FacebookController>.instance.GetFBPic(null, facebookPicture));
        }
    }

    public void UpdatePanel()
    {
        UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
    }

    protected void UpdateLanguage(Language language)
    {
        LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
        // Fonts are set before the text so each string renders in the current language's font.
        localizationModel.SetFont(importButtonText, false);
        localizationModel.SetFont(addFriendText, false);
        localizationModel.SetFont(reconnectText, false);
        localizationModel.SetFont(publicMatchText, false);
        localizationModel.SetFont(publicMatchStatusText, false);
        reconnectText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("RECONNECT");

        if (!Singleton<AccountModel>.instance.isLinkedToFacebook)
        {
            importButtonText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("FRIENDS_PANEL_ADD_FB");
            // Unlinked shows the Facebook logo; linked hides both and starts fetching the profile
            // picture into facebookPicture.
            facebookLogo.SetActive(true);
            facebookPicture.SetActive(false);
        }
        else
        {
            importButtonText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("FACEBOOK_UNLINK");
            facebookLogo.SetActive(false);
            facebookPicture.SetActive(false);
            
            StartCoroutine(Singleton<FacebookController>.instance.GetFBPic(null, facebookPicture));
        }

        addFriendText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("FRIENDS_PANEL_ADD");
        // The two button labels are shrunk to fit widths of 2.7 and 2.2 units.
        Utils.SizeTextToMaxWidth(addFriendText, 2.7f);
        publicMatchText.text = localizationModel.GetLocalizedString("PUBLIC_MATCH");
        Utils.SizeTextToMaxWidth(publicMatchText, 2.2f);
        // The two states put different prefixes in front of the localized word, and the grey
        // connect icon shows only while random matching is off.
        if (MultiplayerController.instance.randomMatchingEnabled)
        {
            publicMatchStatusText.text = "^Cffffffff" + localizationModel.GetLocalizedString("ENABLED");
            connectIconGrey.SetActive(false);
        }
        else
        {
            publicMatchStatusText.text = "^Cffffffcc" + localizationModel.GetLocalizedString("DISABLED");
            connectIconGrey.SetActive(true);
        }
    }
}
