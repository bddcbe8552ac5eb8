/*
 * Wraps a decoded JSON object and offers typed getters that return a default when a key is
 * missing. Parse turns a BestHTTP reply into one of these: a successful reply's body is decoded,
 * and a failed or missing reply sets the error code and message from the transport. The
 * constructor marks the response as failed when the body holds an "_error" object. Nested objects
 * and lists become ServerResponse instances through the same constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using BestHTTP.JSON;

public class ServerResponse {
    private Dictionary<string, object> data;

    /// <summary>
    /// dataParam is dereferenced here, so every instance holds a non-null dictionary. An "_error"
    /// entry must itself be a dictionary with "http_code" and "message" keys for this step to
    /// succeed.
    /// </summary>
    public ServerResponse(Dictionary<string, object> dataParam, object sender = null) {
        this.data = dataParam;
        this.Sender = sender;
        this.IsSuccess = true;

        if (data.ContainsKey("_error")) {
            Dictionary<string, System.Object> erroObj = dataParam["_error"] as Dictionary<string, System.Object>;

            this.ErrorCode = erroObj["http_code"].ToString();
            this.ErrorMessage = erroObj["message"].ToString();
            this.IsSuccess = false;
        }
    }

    public ServerResponse(string url, Dictionary<string, object> dataParam, object sender = null) : this(dataParam, sender) {
        this.Url = url;
    }

    public string Url { get; private set; }

    public bool IsSuccess { get; private set; }

    public string ErrorCode { get; private set; }

    public string ErrorMessage { get; private set; }

    public object Sender { get; private set; }

    /// <summary>
    /// defaultVal applies only when the key is missing. A present value that does not parse yields
    /// false, because TryParse writes false into val.
    /// </summary>
    public bool GetBool(string key, bool defaultVal = false) {
        bool val = defaultVal;

        if (this.data != null && this.data.ContainsKey(key)) {
            bool.TryParse(this.data[key] + string.Empty, out val);
        }

        return val;
    }

    /// <summary>
    /// Values are turned into text first, so a decoded number like 42 parses through "42". Missing
    /// or unparsable values give 0.
    /// </summary>
    public int GetInt(string key) {
        int val = 0;

        if (this.data != null && this.data.ContainsKey(key)) {
            int.TryParse(this.data[key] + string.Empty, out val);
        }

        return val;
    }

    public float GetFloat(string key) {
        float val = 0f;

        if (this.data != null && this.data.ContainsKey(key)) {
            float.TryParse(this.data[key] + string.Empty, out val);
        }

        return val;
    }

    public string GetString(string key) {
        string val = string.Empty;

        if (this.data != null && this.data.ContainsKey(key)) {
            val = this.data[key] + string.Empty;
        }

        return val;
    }

    /// <summary>
    /// A missing or unparsable value gives DateTime.MinValue.
    /// </summary>
    public DateTime GetDateTime(string key) {
        DateTime val = DateTime.MinValue;

        if (this.data != null && this.data.ContainsKey(key)) {
            DateTime.TryParse(this.data[key] + string.Empty, out val);
        }

        return val;
    }

    public Dictionary<string, System.Object> GetData() {
        return this.data;
    }

    /// <summary>
    /// Uses as, so a value that is not a List&lt;object&gt; gives null rather than throwing.
    /// </summary>
    public List<object> GetList(string key) {
        List<object> val = null;

        if (data != null && data.ContainsKey(key)) {
            val = data[key] as List<object>;
        }

        return val;
    }

    /// <summary>
    /// The nested response has no Url or Sender. A value that is not a dictionary is swallowed and
    /// gives null.
    /// </summary>
    public ServerResponse GetServerResponse(string key) {
        ServerResponse val = null;

        if (data != null && data.ContainsKey(key)) {
            try {
                val = new ServerResponse((Dictionary<string, object>) data[key]);
            }
            catch (Exception) {
            }
        }

        return val;
    }

    /// <summary>
    /// The list is created before the loop. If an element is not a dictionary, the exception is
    /// caught and the items converted so far are returned.
    /// </summary>
    public List<ServerResponse> GetServerResponseList(string key) {
        List<ServerResponse> val = null;

        if (data != null && data.ContainsKey(key)) {
            try {
                List<System.Object> arrayObj = (List<System.Object>) data[key];
                val = new List<ServerResponse>();

                foreach (Dictionary<string, System.Object> obj in arrayObj) {
                    ServerResponse sResp = new ServerResponse(obj);
                    val.Add(sResp);
                }
            }
            catch (Exception) {
            }
        }

        return val;
    }
    
    /// <summary>
    /// A direct cast, so a value of another type throws here.
    /// </summary>
    public Texture2D GetTexture2D(string key) {
        Texture2D val = null;

        if (data != null && data.ContainsKey(key)) {
            val = (Texture2D) data[key];
        }

        return val;
    }

    public override string ToString() {
        return String.Format("[ServerResponse: url={0}, data={1}, success={2}, error_code={3}, error_msg={4}]",
            this.Url, Json.Encode(this.data), this.IsSuccess, this.ErrorCode, this.ErrorMessage);
    }

    public bool ContainsKey(String key) {
        return this.data.ContainsKey(key);
    }

    /// <summary>
    /// The body is decoded only for a successful reply. A body that is not a JSON object, or fails
    /// to decode, leaves an empty dictionary and IsSuccess true.
    /// </summary>
    public static ServerResponse Parse(String url, HTTPResponse response, object sender = null) {
        Dictionary<string, object> auxDic = new Dictionary<string, object>();

        if (response != null && response.IsSuccess && !string.IsNullOrEmpty(response.DataAsText)) {
            try {
                auxDic = Json.Decode(response.DataAsText) as Dictionary<string, object> ?? new Dictionary<string, object>();
            }
            catch (Exception) {
            }
        }

        ServerResponse serverResponse = new ServerResponse(url, auxDic, sender);

        // For a transport failure or an unsuccessful status, the HTTP status replaces any body
        // error. A 500 reply, for example, gives ErrorCode "500" and the reply's message. No reply
        // at all gives "Unknown".
        if (response == null || !response.IsSuccess) {
            serverResponse.IsSuccess = false;
            if (response == null) {
                serverResponse.ErrorCode = "Unknown";
                serverResponse.ErrorMessage = "Couldn't connect to server";
            }
            else {
                serverResponse.ErrorCode = response.StatusCode.ToString();
                serverResponse.ErrorMessage = response.Message;
            }
        }

        return serverResponse;
    }
}
