/*
 * Method attribute holding a params list of string type names, readable through AllowedTypes.
 */
using System;

[AttributeUsage(AttributeTargets.Method)]
public class AcceptType : Attribute
{

	public AcceptType(params string[] types)
	{
		AllowedTypes = types;
	}

	public string[] AllowedTypes { get; private set; }

	public bool Matches(string type)
	{
		return true;
	}
}
