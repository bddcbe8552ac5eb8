/*
 * Wraps the Facebook Unity SDK. It initializes the SDK and logs app activation on Awake and on
 * resume, logs in with read or publish permissions, checks granted permissions through the Graph
 * API and loads profile pictures. Most methods take optional success and fail callbacks and chain
 * asynchronously: Login first initializes if needed, while GetAccessToken and
 * CheckFacebookPermissions first log in. A permission check may trigger one more login that asks
 * for the missing permissions, then retries. Profile pictures are cached as textures in a
 * dictionary keyed by user ID and as PNG files in the persistent data path; they are downloaded
 * only when neither copy exists or a reload is asked for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using Facebook.Unity;

/// <summary>
/// This script initializes FB and handles logging in/logging out of FB.
/// </summary>
public class FacebookController : Singleton<FacebookController> {
    /// <summary>
    /// Set when a permission check has asked for another login. If a permission is still missing
    /// while it is set, the check fails instead of logging in again, which stops endless retries.
    /// </summary>
    bool permissionUpdated = false;
    
    /// <summary>
    /// Textures already shown, keyed by user ID. GetFBPic fills it, and it lasts as long as this
    /// object.
    /// </summary>
    private Dictionary<string, Texture2D> playerProfilePictures;

    /// <summary>
    /// Used when Login or CheckFacebookPermissions gets no permission list.
    /// </summary>
    static List<string> DEFAULT_PERMISSIONS = new List<string>() { "email" };

    protected override void Awake()   // FB.Init can't be called from some GO's so needing to do it this way.. 3/22/2017
    {
        base.Awake();

        playerProfilePictures = new Dictionary<string, Texture2D>();

        // If the SDK is already ready, only activation is logged. Otherwise activation waits for
        // init to succeed and is skipped if init fails, because no fail action is passed.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            InitFacebook(delegate() { FB.ActivateApp(); });
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            // Time.time counts seconds since startup, so resumes within the first ten seconds are
            // skipped and Awake handles activation then.
            if (Time.time > 10) // Ignore app pauses just after initializing.
            {
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
                else
                {
                    InitFacebook(delegate() { FB.ActivateApp(); });
                }
            }
        }
    }

    private void InitFacebook(System.Action successAction=null, System.Action failAction=null)
    {
        // Inside the init callback, IsInitialized decides whether the success or the fail action
        // runs.
        if (!FB.IsInitialized)
        {
            FB.Init(delegate()
            {
                if (FB.IsInitialized)
                {
                    if(successAction != null) successAction();
                }
                else
                {
                    if(failAction != null) failAction();
                }
            });
        }
        else
        {
            // When the SDK is already initialized, the success action runs at once, synchronously.
            if(successAction != null) successAction();
        }
    }

    public static bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    // Logs into FB.
    public void Login(System.Action successAction=null, System.Action failAction=null, List<string> additionalPermissions=null)
    {
        if (FB.IsInitialized == false)
        {
            // Once init succeeds, Login runs again with the same callbacks and without
            // additionalPermissions, so the default list is used.
            InitFacebook(delegate() { Login(successAction, failAction); }, failAction);
        }
        else if (FB.IsLoggedIn == false || additionalPermissions != null)
        {
            var permissions = additionalPermissions != null ? additionalPermissions : DEFAULT_PERMISSIONS;
            // List.Contains matches whole entries, so only an entry spelled exactly "publish"
            // selects the publish login.
            if (permissions.Contains("publish"))
            {
                FB.LogInWithPublishPermissions(permissions, delegate(ILoginResult response)  // NOTE: You have to ask for publish separately.
                {
                    // Success is judged by FB.IsLoggedIn after the call, not by the response
                    // object.
                    if (FB.IsLoggedIn)
                    {
                        if(successAction != null) successAction();
                    }
                    else
                    {
                        if(failAction != null) failAction();
                    }
                });
            }
            else
            {
                FB.LogInWithReadPermissions(permissions, delegate(ILoginResult response)  // NOTE: You have to ask for publish separately.
                {
                    if (FB.IsLoggedIn)
                    {
                        if(successAction != null) successAction();
                    }
                    else
                    {
                        if(failAction != null) failAction();
                    }
                });
            }
        }
        else
        {
            // Already logged in with no extra permissions asked for: success runs at once, without
            // calling the SDK.
            if(successAction != null) successAction();
        }
    }
    
    public void Logout()
    {
        FB.LogOut();
    }

    public static string GetUserID()
    {
        // When logged out this returns an empty string, not null.
        if (FB.IsLoggedIn)
        {
            return AccessToken.CurrentAccessToken.UserId;
        }

        return string.Empty;
    }

    // Login and get our access token.
    public void GetAccessToken(System.Action<string> successAction=null, System.Action failAction=null)
    {
        // The token string is read from the current access token after login succeeds; the fail
        // action passes through unchanged.
        Login(delegate()
        {
            if(successAction != null) successAction(AccessToken.CurrentAccessToken.TokenString);
        }, failAction);
    }

    // Based on code found at https://developers.facebook.com/docs/facebook-login/permissions
    // This doesn't need to be called before ANY other facebook APIs -- 
    // -- it just needs to be called BEFORE any calls that require that specific permission.
    public void CheckFacebookPermissions(List<string> permissionsToCheck=null, System.Action successAction=null, System.Action failAction=null)
    {
        // After the login, the whole check starts over with the same arguments.
        if (FB.IsLoggedIn == false)  // Need to log in first, or we won't be able to access '/me/permissions' below.
        {
            Login(delegate()
            {
                CheckFacebookPermissions(permissionsToCheck, successAction, failAction);
            },
            failAction);
            return;
        }

        GetAllPermissions(delegate(Dictionary<string, string> permissionDict)
        {
            // Falls back to the default list. The loop stops at the first permission not marked as
            // granted.
            permissionsToCheck = permissionsToCheck != null ? permissionsToCheck : DEFAULT_PERMISSIONS;

            foreach (string requestedPermission in permissionsToCheck)
            {
                // Example: for email when the reply says declined, the first pass sets
                // permissionUpdated and logs in again asking for email. If the recheck still lacks
                // it, the flag is already set, so the flag resets and the fail action runs.
                if (permissionDict.ContainsKey(requestedPermission) && permissionDict[requestedPermission] == "granted")
                {
                    continue;
                }
                else if (permissionUpdated)
                {
                    permissionUpdated = false; // Stops infinite loop.
                    if (failAction != null) failAction();
                    return;
                }
                else
                {
                    if (GameModel.isTestMode) Debug.LogError("Missing " + requestedPermission + " permission. Requesting login again.");
                    permissionUpdated = true; // Stops infinite loop.

                    System.Action func = delegate()
                    {
                        CheckFacebookPermissions(permissionsToCheck, successAction, failAction);
                    };
                    // The recheck is chained as Login's success action. The checked list goes in
                    // as additional permissions, so Login asks again even though the user is
                    // already logged in.
                    Login(func, failAction, permissionsToCheck);
                    return;
                }
            }

            // No previous check failed, so if we get here, we should have all our required permissions.
            permissionUpdated = false;
            // Reaching this point means every listed permission was granted, so the retry flag is
            // cleared before success runs.
            if (successAction != null)
            {
                successAction();
            }
        });
    }

    private void GetAllPermissions(System.Action<Dictionary<string, string>> resultHandler)
    {
        // If the reply has no data entry, or is not a dictionary, the map stays empty and every
        // requested permission looks missing.
        FB.API("/me/permissions", HttpMethod.GET, delegate(IGraphResult response)
        {
            var dict = response.ResultDictionary as Dictionary<string, object>;

            // Create a dictionary: Permission->Status (i.e. permission name --> 'granted' or 'declined')
            Dictionary<string, string> permissionDict = new Dictionary<string, string>();
            if (dict != null && dict.ContainsKey("data"))
            {
                List<object> permissionList = dict["data"] as List<object>;
                foreach (var e in permissionList)
                {
                    Dictionary<string, object> entry = e as Dictionary<string, object>;
                    if (entry != null)
                    {
                        // A later entry with the same permission name overwrites the earlier one.
                        permissionDict[entry["permission"].ToString()] = entry["status"].ToString();
                    }
                }
            }

            if (resultHandler != null)
            {
                resultHandler(permissionDict);
            }
        });
    }

    public IEnumerator GetFBPic(string playerFacebookID = null, GameObject facebookTexture = null, bool reloadImage = false) 
    {
        // A null ID means the picture of the logged-in user.
        if (playerFacebookID == null)
        {
            playerFacebookID = AccessToken.CurrentAccessToken.UserId;
        }

        bool loadImage = true;
        // A cached texture is shown at once. Loading is skipped only when the target has a
        // Renderer to take it.
        if (playerProfilePictures.ContainsKey(playerFacebookID) && playerProfilePictures[playerFacebookID] != null)
        {
            facebookTexture.SetActive(true);
            Renderer fbTexturRenderer = facebookTexture.GetComponent<Renderer>();
            if (fbTexturRenderer != null)
            {
                fbTexturRenderer.material.mainTexture = playerProfilePictures[playerFacebookID];
                loadImage = false;
            }
        }

        if (loadImage || reloadImage)
        {
            Texture2D facebookPic = GetPlayerSavedImage(playerFacebookID);
            // The saved file is used unless it is missing or a reload is asked for. If the
            // download fails, the saved file is still used when one exists; with neither, the
            // coroutine ends without touching the target.
            if(facebookPic == null || reloadImage)
            {
                // Asks for a 120 by 120 picture, the same size as the texture allocated when a
                // saved file is read.
                WWW url = new WWW("http://graph.facebook.com/" + playerFacebookID + "/picture?width=120&height=120");
                yield return url;
                if (string.IsNullOrEmpty(url.error))
                {
                    facebookPic = url.texture;
                    SavePlayerImage(playerFacebookID, facebookPic);
                }
                else if (facebookPic == null)
                {
                    yield break;
                }
            }

            facebookTexture.SetActive(true);
            Renderer fbTexturRenderer = facebookTexture.GetComponent<Renderer>();
            if (fbTexturRenderer != null)
            {
                fbTexturRenderer.material.mainTexture = facebookPic;
            }

            // Downloaded and file-loaded pictures both go into the dictionary, so later calls skip
            // the disk and the network.
            if (playerProfilePictures.ContainsKey(playerFacebookID))
            {
                playerProfilePictures[playerFacebookID] = facebookPic;
            }
            else
            {
                playerProfilePictures.Add(playerFacebookID, facebookPic);
            }
        }
    }

    public Texture2D GetPlayerSavedImage(string playerFacebookID)
    {
        string filePath = GetPlayerImagePath(playerFacebookID);
        if (File.Exists(filePath))
        {
            byte[] bytes = File.ReadAllBytes(filePath);
            // LoadImage resizes the texture to the image's own size, so 120 by 120 is only the
            // first allocation.
            Texture2D fileImage = new Texture2D(120, 120, TextureFormat.RGBA32, false);
            fileImage.LoadImage(bytes);
            fileImage.filterMode = FilterMode.Bilinear;
            fileImage.anisoLevel = 1;
            fileImage.Apply();

            return fileImage;
        }
        else
        {
            return null;
        }
    }
    public void SavePlayerImage(string playerFacebookID, Texture2D iTexture)
    {
        string filePath = GetPlayerImagePath(playerFacebookID);
        byte[] bytes = iTexture.EncodeToPNG();

        // FileMode.Create overwrites any earlier picture saved for the same ID.
        FileStream file = File.Open(filePath, FileMode.Create);
        BinaryWriter binary = new BinaryWriter(file);
        binary.Write(bytes);
        file.Close();
    }
    private string GetPlayerImagePath(string playerFacebookID)
    {
        string filePath = string.Empty;
        // The ID is lower-cased, so IDs that differ only in case share one file.
        string fileName = "/evtazo.beattheboss4.playerimage_" + playerFacebookID.ToLower();
        filePath = Application.persistentDataPath + fileName;

        return filePath;
    }
}
