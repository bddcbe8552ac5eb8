/*
 * Method attribute that stores the BackgroundMessageInTypes values passed to it as parameters,
 * exposed read-only through AllowedTypes.
 */
using System;

[AttributeUsage(AttributeTargets.Method)]
public class AcceptCallback : Attribute
{

    public AcceptCallback(params BackgroundMessageInTypes[] types)
    {
        AllowedTypes = types;
    }

    public BackgroundMessageInTypes[] AllowedTypes { get; private set; }

    public bool Matches(BackgroundMessageInTypes type)
    {
        return true;
    }
}
