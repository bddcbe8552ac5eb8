/*
 * Network form of one touch event. Send turns it into a Message and emits begins and ends with
 * EmitMessage, and every other type with EmitUnrelievableMessage. ToMessage writes x, y, a numeric
 * ID, the index and an optional touched-object name, and Parse rebuilds a TouchMessage from a
 * received Message. The rebuilt touch ID has the form "index:ID", and z is fixed at -10.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TouchMessage
{
	public TouchMessage(string room, string loginName, Vector3 position, string touchID, int touchIndex, string touchType, string touchedObject)
	{
		this.Room = room;
		this.LoginName = loginName;
		this.Position = position;
		this.TouchID = touchID;
		this.TouchIndex = touchIndex;
		this.TouchType = touchType;
		this.TouchedObject = touchedObject;
	}

	public string Room { get; private set; }

	public string LoginName { get; private set; }

	public Vector3 Position { get; private set; }

	public string TouchID { get; private set; }

	public int TouchIndex { get; private set; }

	public string TouchType { get; private set; }

	public string TouchedObject { get; private set; }

	public void Send()
	{
		Message message = this.ToMessage();
		// Begins and ends open and close touches in NetworkPlayer, while a lost move only skips
		// one interpolation target.
		if (this.TouchType == "touch_began" || this.TouchType == "touch_ended")
		{
			Singleton<BackgroundMessageController>.instance.EmitMessage(BackgroundMessageOutTypes.sendRoomMessage, message);
		}
		else
		{
			Singleton<BackgroundMessageController>.instance.EmitUnrelievableMessage(BackgroundMessageOutTypes.sendRoomMessage, message);
		}
	}

	public Message ToMessage()
	{
		Message message = new Message();
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		message.From = this.LoginName;
		message.To = this.Room;
		message.Room = this.Room;
		dictionary["x"] = this.Position.x;
		dictionary["y"] = this.Position.y;
		// TouchID must be numeric text here, because float.Parse throws FormatException otherwise;
		// the index is narrowed to short.
		dictionary["ID"] = float.Parse(this.TouchID);
		dictionary["index"] = (short)this.TouchIndex;
		if (!string.IsNullOrEmpty(this.TouchedObject))
		{
			dictionary["touchedObj"] = this.TouchedObject;
		}
		message.Data = dictionary;
		message.Type = this.TouchType;
		return message;
	}

	public static TouchMessage Parse(Message message)
	{
		Dictionary<string, object> data = message.GetData<Dictionary<string, object>>();
		Vector3 position = new Vector3(float.Parse(data["x"].ToString()), float.Parse(data["y"].ToString()), -10f);
		int num = int.Parse(data["index"].ToString());
		// Index 2 and ID 17 give "2:17", so IDs only need to be unique per index.
		string touchID = num + ":" + data["ID"].ToString();
		// Null when the key is absent, which matches ToMessage omitting empty names.
		string touchedObject = (!data.ContainsKey("touchedObj")) ? null : data["touchedObj"].ToString();
		return new TouchMessage(message.Room, message.From, position, touchID, num, message.Type, touchedObject);
	}

	public override string ToString()
	{
		return string.Format("[TouchMessage: LoginName={0}, Position={1}, TouchIndex={2}, TouchType={3}, TouchedObject={4}], TouchID={5}]", new object[]
		{
			this.LoginName,
			this.Position,
			this.TouchIndex,
			this.TouchType,
			this.TouchedObject,
			this.TouchID
		});
	}
}
