/*
 * Holds the player's account identity (player ID, login name, auth token, email and Facebook ID)
 * in a singleton and persists it through the ISavable save dictionary under keys matching the
 * field names. On Start it registers with the server when no player ID is known and stores the
 * returned ID. Static helpers fetch the friend list, with a relogin-and-retry path on a 401
 * response. Others read an advertising ID and log credentials with the token masked.
 */
using System;
using UnityEngine;

public class AccountModel: Singleton<AccountModel>, ISavable
{
    public string playerID = string.Empty;
    public string loginName = string.Empty;
    public string authToken = string.Empty;
    public string emailAddress = string.Empty;
    public string facebookID = string.Empty;

    private static string advertisingID = string.Empty;

    public AccountModel()
		: base()
	{
        
    }

    /// <summary>
    /// True whenever facebookID holds any non-empty value; nothing else about the link is checked.
    /// </summary>
    public bool isLinkedToFacebook
    {
        get
        {
            return !(string.IsNullOrEmpty(this.facebookID));
        }   
    }
    
    public SaveDict GetSaveDict()
    {
        SaveDict saveDict = new SaveDict();
        saveDict.Add("playerID", this.playerID);
        saveDict.Add("loginName", this.loginName);
        saveDict.Add("authToken", this.authToken);
        saveDict.Add("emailAddress", this.emailAddress);
        saveDict.Add("facebookID", this.facebookID);

        return saveDict;
    }

    public void LoadSaveDict(SaveDict saveDict)
    {
        this.playerID = saveDict.GetValueOrDefault<string>("playerID", string.Empty);
        this.loginName = saveDict.GetValueOrDefault<string>("loginName", string.Empty);
        this.authToken = saveDict.GetValueOrDefault<string>("authToken", string.Empty);
        this.emailAddress = saveDict.GetValueOrDefault<string>("emailAddress", string.Empty);
        // Unlike the other fields, a missing facebookID key keeps the current value instead of
        // resetting it to empty.
        this.facebookID = saveDict.GetValueOrDefault<string>("facebookID", this.facebookID);
    }

    private void Start()
    {
        // Registration only happens while no player ID is known; a failed response leaves playerID
        // empty, and nothing here retries it.
        if (string.IsNullOrEmpty(this.playerID))
        {
            ServerAPI.Register(delegate(ServerResponse response) {
                if (response.IsSuccess) {
                    playerID = response.GetString("player_id");
                }
            });
        }
    }

    public static bool AccountExists()
    {
        // Account presence is judged by loginName alone, not by playerID or authToken.
        return !string.IsNullOrEmpty(Singleton<AccountModel>.instance.loginName);
    }

    private static RequestFinishedDelegate friendListDelegate;
    public static void GetFriendList()
    {
        // The callback is built once and cached in a static field, so repeated calls reuse the
        // same delegate.
        if (friendListDelegate == null)
        {
            friendListDelegate = delegate(ServerResponse response)
            {
                if (response.IsSuccess)
                {
                    Debug.LogError("Get friend list success");
                }
                else if (response.ErrorCode == "401")
                {
                    PanelModel panelModel = Singleton<PanelModel>.instance;
                    // On a 401 the relogin panel gets an action that reruns GetFriendList, which
                    // resends the request with the cached callback.
                    if (retryDelegate == null)
                    {
                        retryDelegate = new System.Action(GetFriendList);
                    }
                    panelModel.CreateReloginPanel(retryDelegate);
                }
                else
                {
                    Debug.Log(response.ErrorMessage);
                }
            };
        }
        ServerAPI.FriendList(friendListDelegate);
    }    

    private static System.Action retryDelegate;
        
    public static string GetAdvertisingID()
    {
        // Starts from the cached static ID; the request callback overwrites result and updates the
        // cache only when it receives a non-empty ID.
        string result = advertisingID;
        Application.RequestAdvertisingIdentifierAsync(
            delegate (string advertisingId, bool trackingEnabled, string errorMsg)
            {
                result = advertisingId;
                if (!string.IsNullOrEmpty(advertisingId))
                {
                    advertisingID = advertisingId;
                }
            }
        );
        // A null result, or one of four characters or fewer, is replaced; for example an empty
        // cache (length 0) returns "no_ad_id".
        if (result == null || result.Length <= 4)
        {
            result = "no_ad_id";
        }

        return result;
    }

    public static void InvalidateAuthToken()
    {
        // Overwrites the stored token with a fixed marker string; the previous token is not kept
        // anywhere.
        Singleton<AccountModel>.instance.authToken = "INVALID_TEST";
    }

    public static void PrintCredentials()
    {
        Debug.LogError("player: " + Singleton<AccountModel>.instance.playerID);
        Debug.LogError("loginName: " + Singleton<AccountModel>.instance.loginName);
        // The token value itself is never logged, only whether it is empty.
        Debug.LogError("auth: " + (string.IsNullOrEmpty(Singleton<AccountModel>.instance.authToken) ? "<empty>" : "<hidden>"));
    }
}
