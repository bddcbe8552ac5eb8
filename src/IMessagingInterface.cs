/*
 * Abstract MonoBehaviour base for messaging transports: subclasses implement Connect, Disconnect,
 * Login and EmitMessage and raise the four public delegates, while the protected connected and
 * loggedIn flags back the read-only IsConnected and IsLoggedIn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class IMessagingInterface : MonoBehaviour
{
	public System.Action<BackgroundMessageInTypes, Dictionary<string, object>> OnMessageReceivedHandler;
	public System.Action OnConnectedHandler;
	public System.Action<string> OnDisconnectedHandler;
	public System.Action<BackgroundMessageInTypes, Dictionary<string, object>> OnCallbackHandler;

	public bool IsLoggedIn
	{
		get { return loggedIn; }
	}
	public bool IsConnected
	{
		get { return connected; }
	}

	protected bool loggedIn = false;
	protected bool connected = false;

    /// <summary>
    /// port defaults to 0; the Socket.IO caller passes only a URL.
    /// </summary>
    public abstract void Connect(string hostname, int port = 0);
	public abstract void Disconnect();
	public abstract void Login(string loginName);
	public abstract void EmitMessage(BackgroundMessageOutTypes type, Dictionary<string, object> payload);
}
