/*
 * Wire message model: the payload constructor parses a dictionary into To, From, Room, Type,
 * Timestamp and Data, and GetPayload builds the outgoing dictionary. Timestamps are UTC strings in
 * one fixed format, written from GameController's clock and read back by GetTimestamp.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BestHTTP.JSON;
using UnityEngine;

public class Message
{
    public Message()
    {
        To = null;
        From = null;
        Room = null;
        Type = "default";
        // The invariant culture keeps digits and separators in the form GetTimestamp parses.
        Timestamp = GameController.instance.GetCurrentTimeUTC().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        Data = null;
    }

    /// <summary>
    /// Starts from the defaults and overwrites only keys that are present and non-null; a missing
    /// timestamp keeps the local time, while data is copied even when null.
    /// </summary>
    public Message(Dictionary<string, object> payload) : this()
    {

        if (payload.ContainsKey("to") && payload["to"] != null)
        {
            To = payload["to"].ToString();
        }

        if (payload.ContainsKey("from") && payload["from"] != null)
        {
            From = payload["from"].ToString();
        }

        if (payload.ContainsKey("room") && payload["room"] != null)
        {
            Room = payload["room"].ToString();
        }

        if (payload.ContainsKey("type") && payload["type"] != null)
        {
            Type = payload["type"].ToString();
        }

        if (payload.ContainsKey("timestamp") && payload["timestamp"] != null)
        {
            Timestamp = payload["timestamp"].ToString();
        }

        if (payload.ContainsKey("data"))
        {
            Data = payload["data"];
        }
    }

    public string To { get; set; }
    public string From { get; set; }
    public string Room { get; set; }
    public string Type { get; set; }
    public string Timestamp { get; set; }
    public object Data { get; set; }

    public T GetData<T>()
    {
        // Null data and a failed cast both give default(T), for example null when a dictionary is
        // asked for.
        if (Data == null)
        {
            return default(T);
        }

        T data = default(T);
        try
        {
            // A plain cast with no conversion: a boxed long does not become an int.
            data = (T)Data;
        }
        catch (InvalidCastException)
        {
            Debug.Log("Data could not be cast from message!");
        }

        return data;
    }

    public DateTime GetTimestamp()
    {
        // AdjustToUniversal keeps the parsed time in UTC, as it was written.
        return DateTime.ParseExact(Timestamp, "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
    }

    public void SetTimestampNow()
    {
        Timestamp = GameController.instance.GetCurrentTimeUTC().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
    }

    public Dictionary<string, object> GetPayload()
    {
        var dict = new Dictionary<string, object>();

        // to, type and timestamp are always written, to even when null; from, room and data only
        // when set.
        dict.Add("to", To);
        dict.Add("type", Type);
        dict.Add("timestamp", Timestamp);

        if (From != null)
        {
            dict.Add("from", From);
        }

        if (Room != null)
        {
            dict.Add("room", Room);
        }

        if (Data != null)
        {
            dict.Add("data", Data);
        }

        return dict;
    }

    public override string ToString()
    {
        // Data appears JSON-encoded through Json.Encode.
        return string.Format("[Message: To={0}, From={1}, Room={2}, Type={3}, Timestamp={4}, Data={5}]", To, From, Room, Type, Timestamp, Json.Encode(Data));
    }
}
