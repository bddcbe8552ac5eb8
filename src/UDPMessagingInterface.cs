using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// UDP transport for messages that may be lost. Each datagram is one UTF-8 JSON object
/// {"event": name, "data": payload}: outbound the name is the BackgroundMessageOutTypes member,
/// or "login" with {"login_name": name} for Login; inbound datagrams named by a
/// BackgroundMessageInTypes member are passed on, "message" to OnMessageReceivedHandler and the
/// others to OnCallbackHandler. Datagrams are read on another thread, queued, and handed to the game
/// in Update. UDP has no connection, so only a failure to open the socket or to resolve the host is
/// reported, through OnDisconnectedHandler.
/// </summary>
public class UDPMessagingInterface : IMessagingInterface
{
	/// <summary>
	/// Environment variables that, when set, replace the host and port passed to Connect.
	/// </summary>
	public const string HOST_SETTING = "GAME_UDP_HOST";
	public const string PORT_SETTING = "GAME_UDP_PORT";

	private UdpClient udp;
	private ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();

	public override void Connect(string hostname, int port = 0)
	{
		if (udp != null)
		{
			return;
		}

		string host = Environment.GetEnvironmentVariable(HOST_SETTING);
		if (!string.IsNullOrEmpty(host))
		{
			hostname = host;
		}
		int settingPort;
		if (int.TryParse(Environment.GetEnvironmentVariable(PORT_SETTING), out settingPort))
		{
			port = settingPort;
		}

		UdpClient client = new UdpClient();
		try
		{
			client.Connect(hostname, port);
		}
		catch (Exception e)
		{
			client.Close();
			Debug.LogWarning("UDP connect failed: " + e.Message);
			if (OnDisconnectedHandler != null)
			{
				OnDisconnectedHandler(e.Message);
			}
			return;
		}

		udp = client;
		connected = true;
		Task.Run(() => ReceiveLoop(client));
	}

	public override void Disconnect()
	{
		if (udp == null)
		{
			return;
		}

		udp.Close();
		udp = null;
		connected = false;
		loggedIn = false;
	}

	/// <summary>
	/// Tells the server which login this address belongs to; no answer is awaited.
	/// </summary>
	public override void Login(string loginName)
	{
		var payload = new Dictionary<string, object>();
		payload.Add("login_name", loginName);
		loggedIn = Send("login", payload);
	}

	public override void EmitMessage(BackgroundMessageOutTypes type, Dictionary<string, object> payload)
	{
		Send(type.ToString(), payload);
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

	private bool Send(string eventName, Dictionary<string, object> payload)
	{
		if (udp == null)
		{
			Debug.Log("Not connected, dropped " + eventName);
			return false;
		}

		var datagram = new Dictionary<string, object>();
		datagram.Add("event", eventName);
		datagram.Add("data", payload);
		byte[] bytes = Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(datagram));
		try
		{
			udp.Send(bytes, bytes.Length);
			return true;
		}
		catch (SocketException e)
		{
			Debug.Log("UDP send failed: " + e.Message);
			return false;
		}
	}

	private async Task ReceiveLoop(UdpClient client)
	{
		while (true)
		{
			byte[] bytes;
			try
			{
				bytes = (await client.ReceiveAsync()).Buffer;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			catch (SocketException)
			{
				// An unreachable port is reported on the next read; a closed socket ends the loop.
				if (client != udp)
				{
					return;
				}
				continue;
			}
			Receive(client, bytes);
		}
	}

	private void Receive(UdpClient client, byte[] bytes)
	{
		string eventName;
		Dictionary<string, object> payload;
		try
		{
			var datagram = MiniJSON.Json.Deserialize(Encoding.UTF8.GetString(bytes)) as Dictionary<string, object>;
			eventName = datagram["event"] as string;
			payload = datagram["data"] as Dictionary<string, object>;
		}
		catch (Exception)
		{
			return;
		}

		BackgroundMessageInTypes type;
		if (eventName == null || payload == null || !Enum.TryParse(eventName, out type))
		{
			return;
		}

		received.Enqueue(() =>
		{
			if (client != udp)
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
			else if (OnCallbackHandler != null)
			{
				OnCallbackHandler(type, payload);
			}
		});
	}
}
