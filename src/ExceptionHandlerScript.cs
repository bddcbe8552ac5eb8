/*
 * Sends uncaught exceptions from Unity's log, and errors reported by the developer, to the server
 * as crash reports. Each message is built from the condition or title, a platform label and the
 * stack trace or extra info, then hashed with MD5. A hash already in messageHashes is not sent
 * again. When ServerVarsModel.nullRefNeedsToCrashGame is set, test mode shows an alert panel;
 * otherwise the game controller is told and the app quits ten seconds later. The static instance
 * is set in Awake, or found on the ServerController object when asked for earlier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script reports uncaught exceptions and developer-flagged errors to the server.
/// </summary>
public class ExceptionHandlerScript : MonoBehaviour 
{
    private static ExceptionHandlerScript sharedInstance;
    /// <summary>
    /// MD5 sums of messages already sent this session; entries are only ever added, so each
    /// distinct text is reported at most once.
    /// </summary>
    private List<string> messageHashes = new List<string>();

    public static ExceptionHandlerScript instance
    {
        get 
        { 
            // Lazy lookup for callers that run before Awake. It stays null if there is no
            // ServerController object, or if that object lacks this component.
            if (sharedInstance == null)
            {
                GameObject serverGO = GameObject.Find("ServerController");
                if (serverGO != null)
                    sharedInstance = serverGO.GetComponent<ExceptionHandlerScript>();
            }

            return sharedInstance;
        }
    }

    void Awake()
    {
        sharedInstance = this;
    }

	void Start () 
    {
        // The callback is registered in Start, so exceptions logged before Start never reach
        // HandleException.
        Application.RegisterLogCallback(HandleException);
    }

    private void HandleException(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            string errorMessage = condition + ": \n" + GetDeviceInfoString() + "\n" + stackTrace;
            // Messages that mention Language get the current language appended. This happens
            // before hashing, so the same error in two languages is reported twice.
            if (errorMessage.Contains("Language") && Singleton<LocalizationModel>.instance != null)
            {
                errorMessage += "\n" + Singleton<LocalizationModel>.instance.currentLanguage;
            }
            string hash = GHEncryption.Md5Sum(errorMessage);
            if (messageHashes.Contains(hash) == false)
            {
                ServerAPI.ReportCrash(errorMessage);
                messageHashes.Add(hash);
            }

            if (ServerVarsModel.nullRefNeedsToCrashGame)
            {
                if(GameModel.isTestMode)
                {
                    Singleton<PanelModel>.instance.CreateAlertPanel("Error", errorMessage);
                }
                else
                {
                    Singleton<GameController>.instance.HandleCriticalExceptionFound();

                    StartCoroutine(CrashSoon());
                }
            }
        }
    }

    public void ReportDevException(string iTitle, string iAdditionalInfo, bool iNeedToCrashGame)
    {
        string errorMessage = "DevException:" + iTitle + "\n" + GetDeviceInfoString() + "\n" + iAdditionalInfo;
        string hash = GHEncryption.Md5Sum(errorMessage);
        if (messageHashes.Contains(hash) == false)
        {
            ServerAPI.ReportCrash(errorMessage);
            messageHashes.Add(hash);
        }

        // Both the caller's flag and the server variable must be true. Unlike HandleException,
        // this path notifies the game controller in test mode too.
        if (iNeedToCrashGame && ServerVarsModel.nullRefNeedsToCrashGame)
        {
            bool isTestDevice = false;
            if (GameModel.isTestMode)
            {
                isTestDevice = true;
            }

            if (isTestDevice)
            {
                Singleton<PanelModel>.instance.CreateAlertPanel("Error", errorMessage);
                Debug.LogError("errorReport:" + errorMessage);
            }
            else
            {
                StartCoroutine(CrashSoon());
            }

            Singleton<GameController>.instance.HandleCriticalExceptionFound();
        }
    }

    private IEnumerator CrashSoon()
    {
        yield return new WaitForSeconds(10);

        Application.Quit();
    }

    public static string GetDeviceInfoString()
    {
        string deviceInfoText = Application.platform.ToString();
        // When GameModel.isAmazonAppStore is set, a fixed AmazonAndroid label replaces the
        // platform name.
        if (GameModel.isAmazonAppStore)
        {
            deviceInfoText = "AmazonAndroid";
        }

        return deviceInfoText;
    }
}
