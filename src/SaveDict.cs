using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class only exists to shorten down the casting required to read from the Save and Game classes.
/// 
/// It let's us call an overloaded function for "GetValue" with no need to explictly cast.
/// </summary>
public class SaveDict : Dictionary<string, object>
{
    /// <summary>
    /// Missing keys or values that fail conversion both give the supplied default.
    /// </summary>
    public T GetValueOrDefault<T>(string key, T valueIfNotFound = default (T))
    {
        T newValue;
        object debugGetValue;
        if (!this.TryGetValue(key, out debugGetValue) || !Utils.TryConvert<T>(debugGetValue, out newValue))
        {
            newValue = valueIfNotFound; //using the given default
        }

        return newValue;
    }

    /// <summary>
    /// Like GetValueOrDefault, but a fresh instance replaces null values so callers never get null.
    /// </summary>
    public T GetValueOrEmpty<T>(string key) where T : new()
    {
        T newValue;
        object debugGetValue;

        if ((!this.TryGetValue(key, out debugGetValue) ||
             !Utils.TryConvert<T>(debugGetValue, out newValue) ||
             debugGetValue == null))
        {
            newValue = new T();
            // Logs missing keys only in test mode.
            if (GameModel.isTestMode)
                UnityEngine.Debug.Log("empty: " + key);
        }

        return newValue;
    }
}
