/*
 * Static helpers, one per backend endpoint, each building a ServerRequest for a path, filling its
 * JSON body with named fields and sending it with the caller's callback. Most calls add the player
 * ID from AccountModel.instance and the advertising ID from AccountModel.GetAdvertisingID(). The
 * two server-time calls use GET and the rest keep ServerRequest's default of POST. The callback
 * later receives a ServerResponse built from the HTTP reply. Every call relies on
 * AccountModel.instance being set, because ServerRequest.Send reads its auth token even when a
 * method never reads playerID.
 */
using UnityEngine;
using UnityEngine.UI;
using BestHTTP.JSON;
using SimpleJSON;

public class ServerAPI {
    /// <summary>
    /// Uses GET, so no body is attached. The query string and its signature are still built, over
    /// the encoded empty data dictionary.
    /// </summary>
    public static void ServerTime(RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/server_time", BestHTTP.HTTPMethods.Get);
        request.Send(callback);
    }
    
    /// <summary>
    /// Identical to ServerTime apart from the path. Any difference in timing is decided on the
    /// server.
    /// </summary>
    public static void ServerTimeDelayed(RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/server_time_delayed", BestHTTP.HTTPMethods.Get);
        request.Send(callback);
    }

    /// <summary>
    /// Sends only the advertising ID and never reads AccountModel.instance.playerID. The auth
    /// header step in Send still dereferences AccountModel.instance.
    /// </summary>
    public static void Register(RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/player/register");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.Send(callback);
    }

    /// <summary>
    /// Each argument is stored under a snake_case key and sent in one POST body, which is also the
    /// data the request signature covers. bonusEarnRate is the only float. For example, gold 1500
    /// and level 12 are encoded as numbers under "gold" and "level", next to the player and
    /// advertising IDs.
    /// </summary>
    public static void SyncData(int gold, int diamonds, int weapons, int bossTrophies, int bossKills, int mapsUnlocked, float bonusEarnRate, int level, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/player/sync");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("gold", gold);
        request.AddData("diamonds", diamonds);
        request.AddData("weapons", weapons);
        request.AddData("boss_trophies", bossTrophies);
        request.AddData("boss_kills", bossKills);
        request.AddData("maps_unlocked", mapsUnlocked);
        request.AddData("bonus_earn_rate", bonusEarnRate);
        request.AddData("level", level);
        request.Send(callback);
    }

    /// <summary>
    /// BaseEndpoint supplies only player_id and ad_id, so the server must identify the crown boss
    /// from the player record alone.
    /// </summary>
    public static void VerifyCrownBoss(RequestFinishedDelegate callback) {
        BaseEndpoint(callback, "/player/validate_crown_boss");
    }

    /// <summary>
    /// The login name, password, email and save file are sent as plain string values in the JSON
    /// body, alongside the current player and advertising IDs. The trophy count is sent with the
    /// new account.
    /// </summary>
    public static void CreateAccount(string loginName, string password, string email, string saveFile, int bossTrophies, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/account/register");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.AddData("password", password);
        request.AddData("email", email);
        request.AddData("save_file", saveFile);
        request.AddData("boss_trophies", bossTrophies);
        request.Send(callback);
    }

    /// <summary>
    /// Same fields as CreateAccount, except that facebook_token takes the place of both password
    /// and email.
    /// </summary>
    public static void CreateAccountWithFacebook(string loginName, string facebookToken, string saveFile, int bossTrophies, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/facebook/register");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.AddData("facebook_token", facebookToken);
        request.AddData("save_file", saveFile);
        request.AddData("boss_trophies", bossTrophies);
        request.Send(callback);
    }
    
    /// <summary>
    /// The current player ID is sent with the credentials, so the server receives both the local
    /// identity and the account being logged into.
    /// </summary>
    public static void Login(string loginName, string password, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/account/login");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.AddData("password", password);
        request.Send(callback);
    }

    /// <summary>
    /// Facebook counterpart of Login. The token replaces the login name and password pair.
    /// </summary>
    public static void LoginWithFacebook(string facebookToken, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/facebook/login");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("facebook_token", facebookToken);
        request.Send(callback);
    }

    /// <summary>
    /// Sends no player_id, only the advertising ID and the credentials.
    /// </summary>
    public static void RecoverAccountStats(string loginName, string password, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/account/recover_stats");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.AddData("password", password);
        request.Send(callback);
    }

    /// <summary>
    /// Facebook counterpart of RecoverAccountStats, also without a player_id.
    /// </summary>
    public static void RecoverAccountStatsWithFacebook(string facebookToken, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/facebook/recover_stats");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("facebook_token", facebookToken);
        request.Send(callback);
    }

    /// <summary>
    /// Sends no player or account identity besides the advertising ID. The server has only the
    /// email and language string to act on.
    /// </summary>
    public static void RecoverPassword(string email, string language, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/support/recover_account");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("email", email);
        request.AddData("language", language);
        request.Send(callback);
    }

    /// <summary>
    /// Email is always sent, even when it is null or empty.
    /// </summary>
    public static void EditAccount(string newPassword, string email, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/account/edit");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        // A null or empty newPassword leaves the "new_password" key out of the body entirely,
        // rather than sending an empty value.
        if (!string.IsNullOrEmpty(newPassword)) {
            request.AddData("new_password", newPassword);
        }
        request.AddData("email", email);
        request.Send(callback);
    }

    /// <summary>
    /// Takes the same arguments as RecoverAccountStats but targets "/account/recover".
    /// </summary>
    public static void RecoverAccount(string loginName, string password, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/account/recover");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.AddData("password", password);
        request.Send(callback);
    }

    /// <summary>
    /// Facebook counterpart of RecoverAccount, sending only the advertising ID and the token.
    /// </summary>
    public static void RecoverAccountWithFacebook(string facebookToken, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/facebook/recover");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("facebook_token", facebookToken);
        request.Send(callback);
    }

    /// <summary>
    /// The fields are added in a different order from most calls. They are stored by key in a
    /// dictionary, so the JSON carries the same three fields.
    /// </summary>
    public static void LinkFacebook(string facebookToken, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/facebook/link");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("facebook_token", facebookToken);
        request.Send(callback);
    }

    /// <summary>
    /// Takes a password and email rather than a token.
    /// </summary>
    public static void UnlinkFacebook(string password, string email, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/facebook/unlink");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("password", password);
        request.AddData("email", email);
        request.Send(callback);
    }
 
    /// <summary>
    /// Sends the token together with the current player's IDs.
    /// </summary>
    public static void ImportFacebookFriends(string facebookToken, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/facebook/import_friends");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("facebook_token", facebookToken);
        request.Send(callback);
    }

    /// <summary>
    /// content is sent as a single string value. The trophy count goes with it in the same body.
    /// </summary>
    public static void Save(string content, int bossTrophies, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/account/save");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("content", content);
        request.AddData("boss_trophies", bossTrophies);
        request.Send(callback);
    }

    /// <summary>
    /// Sends exactly the fields BaseEndpoint would (player_id and ad_id), built inline.
    /// </summary>
    public static void InfoFilesVersion(RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/info_files");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.Send(callback);
    }

    /// <summary>
    /// Needs no arguments beyond the IDs that BaseEndpoint adds.
    /// </summary>
    public static void FriendList(RequestFinishedDelegate callback) {
        BaseEndpoint(callback, "/friends/list");
    }

    /// <summary>
    /// The friend calls below all share one shape: player_id, ad_id and the other player's
    /// login_name. Only the endpoint path differs.
    /// </summary>
    public static void FriendRemove(string loginName, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/friends/remove");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.Send(callback);
    }

    public static void FriendBlock(string loginName, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/friends/block");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.Send(callback);
    }

    /// <summary>
    /// Same body as FriendRemove, sent to the request path.
    /// </summary>
    public static void FriendRequest(string loginName, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/friends/request");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.Send(callback);
    }

    /// <summary>
    /// The accept and remove-request paths are nested under "/friends/request".
    /// </summary>
    public static void FriendAcceptRequest(string loginName, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/friends/request/accept");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.Send(callback);
    }

    /// <summary>
    /// Same body shape, used to look up one player by login name.
    /// </summary>
    public static void FriendInfo(string loginName, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/friends/info");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.Send(callback);
    }

    public static void FriendRemoveRequest(string loginName, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/friends/request/remove");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("login_name", loginName);
        request.Send(callback);
    }

    /// <summary>
    /// rating is passed through unchanged. Any range check is left to the server.
    /// </summary>
    public static void ReportFeedback(int rating, string feedback, RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/support/report_feedback");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("rating", rating);
        request.AddData("feedback", feedback);
        request.Send(callback);
    }

    /// <summary>
    /// The callback defaults to null. Send checks for null before invoking it, so the response is
    /// then just dropped. Like Register, this call sends no player_id.
    /// </summary>
    public static void ReportCrash(string traceback, RequestFinishedDelegate callback = null) {
        ServerRequest request = new ServerRequest("/support/report_crash");

        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("traceback", traceback);
        request.Send(callback);

    }

    /// <summary>
    /// The three VerifyReceipt methods differ only in the store string passed to ValidatePurchase.
    /// </summary>
    public static void VerifyReceiptIOS(string receipt, string product, string user, string data, RequestFinishedDelegate callback, object sender) {
        ValidatePurchase("ios", receipt, product, user, data, callback, sender);
    }

    public static void VerifyReceiptAndroid(string receipt, string product, string user, string data, RequestFinishedDelegate callback, object sender) {
        ValidatePurchase("android", receipt, product, user, data, callback, sender);
    }

    public static void VerifyReceiptAmazon(string receipt, string product, string user, string data, RequestFinishedDelegate callback, object sender) {
        ValidatePurchase("amazon", receipt, product, user, data, callback, sender);
    }
    
    /// <summary>
    /// These are the only calls that use the two-argument Send. sender comes back unchanged as
    /// ServerResponse.Sender, so one shared callback can tell which purchase a reply belongs to.
    /// </summary>
    private static void ValidatePurchase(string store, string receipt, string product, string userID, string data, RequestFinishedDelegate callback, object sender) {
        ServerRequest request = new ServerRequest("/purchase/validate");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.AddData("store", store);
        request.AddData("receipt", receipt);
        request.AddData("product", product);
        request.AddData("user_id", userID);
        request.AddData("data", data);
        request.Send(callback, sender);
    }

    public static void Purchases(RequestFinishedDelegate callback) {
        ServerRequest request = new ServerRequest("/purchase/list");

        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.Send(callback);
    }

    /// <summary>
    /// Shared body for endpoints that need only the current player ID and advertising ID. The path
    /// comes from the caller.
    /// </summary>
    private static void BaseEndpoint(RequestFinishedDelegate callback, string endpointPath) {
        ServerRequest request = new ServerRequest(endpointPath);
        request.AddData("player_id", AccountModel.instance.playerID);
        request.AddData("ad_id", AccountModel.GetAdvertisingID());
        request.Send(callback);
    }
}
