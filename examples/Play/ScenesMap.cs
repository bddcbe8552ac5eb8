using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's, boss battles', finishers', stage features' and level-ups' placeholders.
/// </summary>
public static partial class Scenes
{
	static void RegisterMapPrefabs()
	{
	}
}
