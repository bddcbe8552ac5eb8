/*
 * Builds one HTTP request to the backend, collects its fields in a dictionary and sends them
 * through BestHTTP. Send encodes the fields as UTF-8 JSON and appends a query string with device,
 * version, time values and an HMAC-MD5 signature of that JSON. It sets headers, including a token
 * Authorization header when AccountModel holds one, and wraps the reply in a ServerResponse for
 * the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using BestHTTP.JSON;
using System.Security.Cryptography;

public class ServerRequest {
    /// <summary>
    /// Environment variable that, when set, replaces the backend address, e.g. http://127.0.0.1:3000.
    /// </summary>
    public const string URL_SETTING = "GAME_SERVER_URL";

    /// <summary>
    /// Holds base plus path until Send appends the query string to it.
    /// </summary>
    private string url;

    private HTTPMethods requestMethod;

    private Dictionary<string, System.Object> data;

    /// <summary>
    /// An unset or empty environment variable falls back to the built-in base address. POST is the
    /// default method for every request built with this constructor.
    /// </summary>
    public ServerRequest(string endpointPath) {
        string baseUrl = Environment.GetEnvironmentVariable(URL_SETTING);
        url = String.Format("{0}{1}", string.IsNullOrEmpty(baseUrl) ? "https://backend.example" : baseUrl, endpointPath);
        data = new Dictionary<string, System.Object>();
        requestMethod = HTTPMethods.Post;
    }

    public ServerRequest(string endointPath, HTTPMethods httpMethod) : this(endointPath) {
        requestMethod = httpMethod;
    }

    /// <summary>
    /// Filled only in Send, before the signature is computed from it.
    /// </summary>
    public byte[] rawData { get; private set; }

    /// <summary>
    /// Reusing a key replaces the earlier value.
    /// </summary>
    public void AddData(string key, System.Object value) {
        data[key] = value;
    }

    public void Send(RequestFinishedDelegate requestCallback, object sender) {
        // Must happen before GetUrlParams, because GetSignature hashes rawData.
        this.rawData = Encoding.UTF8.GetBytes(Json.Encode(data));
        this.url = String.Format("{0}{1}", this.url, this.GetUrlParams());
        LogRequest();
        HTTPRequest request = new HTTPRequest(new System.Uri(this.url), this.requestMethod, (origRequest, response) => {
            ServerResponse serverResponse = ServerResponse.Parse(this.url, response, sender);

            LogResponse(response, serverResponse);

            if (requestCallback != null)
                requestCallback(serverResponse);
        });

        request.MethodType = this.requestMethod;

        // Sends the method name in upper case, for example "GET" or "POST", alongside the actual
        // method.
        request.SetHeader("X-HTTP-Method-Override", this.requestMethod.ToString().ToUpper());
        request.SetHeader("Accept", "application/vnd.evtazo.btb4-v1.0+json");
        if (!string.IsNullOrEmpty(AccountModel.instance.authToken)) {
            request.SetHeader("Authorization", string.Format("token {0}", AccountModel.instance.authToken));
        }
        // Only POST attaches the body. A GET request is still signed over the JSON it does not
        // send.
        if (requestMethod == HTTPMethods.Post) {
            request.SetHeader("Content-Type", "application/json; charset=UTF-8");
            request.RawData = this.rawData;
        }
        request.Send();
    }

    public void Send(RequestFinishedDelegate requestCallback) {
        Send(requestCallback, null);
    }

    /// <summary>
    /// time is DateTime.Now in ticks and dummy is Unity's seconds since startup. Both change on
    /// each call.
    /// </summary>
    private string GetUrlParams() {
        string urlParams;
        DateTime date = DateTime.Now;

        urlParams = String.Format("?d={0}&v={1}&time={2}&dummy={3}&s={4}",
            GameModel.deviceType.ToString().ToLower(),
            GameModel.appVersion,
            date.Ticks.ToString(),
            Time.time,
            GetSignature());

        return urlParams;
    }

    public override String ToString() {
        return String.Format("[ServerRequest: url={0}, method={1}, data={2}]", this.url, this.requestMethod.ToString(), Json.Encode(this.data));
    }

    /// <summary>
    /// Produces lowercase hex, two characters per byte: 32 characters for the 16-byte MD5 output.
    /// </summary>
    string GetSignature() {
        string key = GetSignatureKey();
        var md5 = new HMACMD5(Encoding.UTF8.GetBytes(key));
        byte[] hash = md5.ComputeHash(this.rawData);
        StringBuilder sbHash = new StringBuilder();
        foreach (byte b in hash) {
            sbHash.Append(b.ToString("x2"));
        }
        return sbHash.ToString();
    }

    /// <summary>
    /// Takes characters 1, 0 and 3 of the lowercased advertising ID, in that order. For "x1y2…"
    /// this gives "1x2". An ID shorter than four characters throws IndexOutOfRangeException.
    /// </summary>
    string GetSignatureKey() {
        string adID = AccountModel.GetAdvertisingID().ToLower();
        var cID = adID.ToCharArray();
        return string.Empty + cID[1] + cID[0] + cID[3];
    }

    private void LogRequest() {
        if (GameModel.isTestMode) {
            Debug.Log(this);
        }
    }

    /// <summary>
    /// A reply is logged as an error when the HTTP call failed or when the body carried an "_error"
    /// object.
    /// </summary>
    private void LogResponse(HTTPResponse response, ServerResponse serverResponse) {
        if (GameModel.isTestMode) {
            if (response != null && response.IsSuccess && serverResponse.IsSuccess)
                Debug.Log(serverResponse);
            else
                Debug.LogError(serverResponse);
        }
    }

}
