using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using SocketIOClient;
using UnityEngine;

/// <summary>
/// socket.io transport. Each outbound message is emitted as the event named by its
/// BackgroundMessageOutTypes member, with the payload as its one argument; Login emits "login" with
/// {"login_name": name}. Every server event named by a BackgroundMessageInTypes member is passed on
/// with its first argument as the payload: "message" to OnMessageReceivedHandler, the others
/// (login, createRoom, joinRoom, leaveRoom) to OnCallbackHandler, and "login" marks the login done.
/// The client's events arrive on other threads, so they are queued and handed to the game in Update.
/// A failed connect or a drop is reported once through OnDisconnectedHandler and retried every
/// RECONNECT_DELAY seconds until Disconnect is called.
/// </summary>
public class SocketIOMessagingInterface : IMessagingInterface
{
	/// <summary>
	/// Environment variable that, when set, replaces the address passed to Connect, e.g.
	/// http://127.0.0.1:3000/socket.io/.
	/// </summary>
	public const string URL_SETTING = "GAME_SOCKET_URL";
	public const float RECONNECT_DELAY = 5f;

	private SocketIO socket;
	private string url;
	/// <summary>
	/// True once a drop has been reported, so failed retries stay quiet until a connect succeeds.
	/// </summary>
	private bool reconnecting = false;
	private ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();

	public override void Connect(string hostname, int port = 0)
	{
		if (socket != null)
		{
			return;
		}

		CancelInvoke("Reconnect");
		url = Environment.GetEnvironmentVariable(URL_SETTING);
		if (string.IsNullOrEmpty(url))
		{
			url = hostname;
		}
		if (port > 0)
		{
			url = new UriBuilder(url) { Port = port }.Uri.ToString();
		}
		Open();
	}

	public override void Disconnect()
	{
		CancelInvoke("Reconnect");
		reconnecting = false;
		if (socket == null)
		{
			return;
		}

		SocketIO client = socket;
		bool wasConnected = connected;
		socket = null;
		connected = false;
		loggedIn = false;
		client.DisconnectAsync().ContinueWith(task => client.Dispose());

		if (wasConnected && OnDisconnectedHandler != null)
		{
			OnDisconnectedHandler("io client disconnect");
		}
	}

	public override void Login(string loginName)
	{
		var payload = new Dictionary<string, object>();
		payload.Add("login_name", loginName);
		Emit("login", payload);
	}

	public override void EmitMessage(BackgroundMessageOutTypes type, Dictionary<string, object> payload)
	{
		Emit(type.ToString(), payload);
	}

	void Update()
	{
		Action action;
		while (received.TryDequeue(out action))
		{
			action();
		}
	}

	void OnDestroy()
	{
		Disconnect();
	}

	private void Emit(string eventName, Dictionary<string, object> payload)
	{
		if (socket == null || !connected)
		{
			Debug.Log("Not connected, dropped " + eventName);
			return;
		}

		socket.EmitAsync(eventName, new object[] { payload });
	}

	private void Reconnect()
	{
		if (socket == null)
		{
			Open();
		}
	}

	private void Open()
	{
		SocketIO client;
		try
		{
			Uri uri = new Uri(url);
			var options = new SocketIOOptions();
			options.Reconnection = false;
			// The path of the address is socket.io's endpoint, e.g. /socket.io/, not a namespace.
			if (uri.AbsolutePath.Length > 1)
			{
				options.Path = uri.AbsolutePath.TrimEnd('/');
			}
			client = new SocketIO(new Uri(uri.GetLeftPart(UriPartial.Authority)), options);
		}
		catch (Exception e)
		{
			Dropped(null, e.Message);
			return;
		}

		socket = client;
		client.OnConnected += (sender, e) => received.Enqueue(() => Connected(client));
		client.OnDisconnected += (sender, reason) => received.Enqueue(() => Dropped(client, reason));
		client.OnError += (sender, error) => received.Enqueue(() => Dropped(client, error));
		client.OnAny((eventName, context) =>
		{
			JsonElement json;
			try
			{
				json = context.GetValue<JsonElement>(0);
			}
			catch (Exception)
			{
				// An event without arguments carries no payload.
				return Task.CompletedTask;
			}
			Receive(client, eventName, json);
			return Task.CompletedTask;
		});
		client.ConnectAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
				received.Enqueue(() => Dropped(client, task.Exception.GetBaseException().Message));
			}
		});
	}

	private void Connected(SocketIO client)
	{
		if (client != socket)
		{
			return;
		}

		connected = true;
		reconnecting = false;
		if (OnConnectedHandler != null)
		{
			OnConnectedHandler();
		}
	}

	private void Dropped(SocketIO client, string reason)
	{
		if (client != socket)
		{
			return;
		}

		if (client != null)
		{
			socket = null;
			client.Dispose();
		}
		connected = false;
		loggedIn = false;

		if (!reconnecting)
		{
			reconnecting = true;
			if (OnDisconnectedHandler != null)
			{
				OnDisconnectedHandler(reason);
			}
		}
		CancelInvoke("Reconnect");
		Invoke("Reconnect", RECONNECT_DELAY);
	}

	private void Receive(SocketIO client, string eventName, JsonElement json)
	{
		BackgroundMessageInTypes type;
		if (!Enum.TryParse(eventName, out type) || json.ValueKind != JsonValueKind.Object)
		{
			return;
		}

		var payload = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json.GetRawText());
		received.Enqueue(() =>
		{
			if (client != socket)
			{
				return;
			}

			if (type == BackgroundMessageInTypes.message)
			{
				if (OnMessageReceivedHandler != null)
				{
					OnMessageReceivedHandler(type, payload);
				}
			}
			else
			{
				if (type == BackgroundMessageInTypes.login)
				{
					loggedIn = true;
				}
				if (OnCallbackHandler != null)
				{
					OnCallbackHandler(type, payload);
				}
			}
		});
	}
}
