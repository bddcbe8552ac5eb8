using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu, store and option screens' placeholders.
/// </summary>
public static partial class Scenes
{
	static void RegisterScreenPrefabs()
	{
	}
}
