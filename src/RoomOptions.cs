using System;
using System.Collections.Generic;

/// <summary>
/// Options of a messaging room, sent with createRoom and joinRandomRoom and read back from the
/// server's room callbacks. Flags go out as 1 or 0, like the other flags on the wire, and are read
/// back from a number, "true" or "false". Password and Host go out only when set.
/// </summary>
public class RoomOptions
{
	public bool TrackUsers;
	public int MaxUsers;
	/// <summary>
	/// Seconds the server keeps the room.
	/// </summary>
	public int Expiration;
	public bool UseHost = true;
	public bool NotifyFriends = true;
	public string Type;
	public string Password;
	public string Host;

	public RoomOptions()
	{
	}

	/// <summary>
	/// Missing keys keep the defaults of the parameterless constructor.
	/// </summary>
	public RoomOptions(Dictionary<string, object> options)
	{
		if (options == null)
		{
			return;
		}

		object value;
		if (options.TryGetValue("trackUsers", out value)) TrackUsers = ReadBool(value);
		if (options.TryGetValue("maxUsers", out value)) MaxUsers = Convert.ToInt32(value);
		if (options.TryGetValue("expiration", out value)) Expiration = Convert.ToInt32(value);
		if (options.TryGetValue("useHost", out value)) UseHost = ReadBool(value);
		if (options.TryGetValue("notifyFriends", out value)) NotifyFriends = ReadBool(value);
		if (options.TryGetValue("type", out value) && value != null) Type = value.ToString();
		if (options.TryGetValue("password", out value) && value != null) Password = value.ToString();
		if (options.TryGetValue("host", out value) && value != null) Host = value.ToString();
	}

	/// <summary>
	/// A copy of options in which every key of overrides replaces the copied value.
	/// </summary>
	public RoomOptions(RoomOptions options, Dictionary<string, object> overrides)
		: this(Merge(options, overrides))
	{
	}

	public Dictionary<string, object> GetOptionsDictionary()
	{
		var dict = new Dictionary<string, object>();
		dict.Add("trackUsers", TrackUsers ? 1 : 0);
		dict.Add("maxUsers", MaxUsers);
		dict.Add("expiration", Expiration);
		dict.Add("useHost", UseHost ? 1 : 0);
		dict.Add("notifyFriends", NotifyFriends ? 1 : 0);
		if (Type != null)
		{
			dict.Add("type", Type);
		}
		if (Password != null)
		{
			dict.Add("password", Password);
		}
		if (Host != null)
		{
			dict.Add("host", Host);
		}
		return dict;
	}

	private static Dictionary<string, object> Merge(RoomOptions options, Dictionary<string, object> overrides)
	{
		var dict = new Dictionary<string, object>(overrides);
		// AddRange keeps the keys already present, so the overrides win.
		dict.AddRange(options.GetOptionsDictionary());
		return dict;
	}

	private static bool ReadBool(object value)
	{
		if (value == null)
		{
			return false;
		}
		string text = value.ToString();
		bool result;
		if (bool.TryParse(text, out result))
		{
			return result;
		}
		return text != "0";
	}
}
