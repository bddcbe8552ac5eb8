using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the tests' world: the scenes are built by the start (examples/Play, Scenes), the way the
/// game loads them. The engine is one static world, so every test starts from EngineHost.Reset().
/// </summary>
public static class TestScene
{
	public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId, "data");

	static TestScene()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		EngineHost.LogToConsole = false;
	}

	/// <summary>
	/// An empty world: no objects, no save files, time at zero.
	/// </summary>
	public static void Reset()
	{
		EngineHost.Reset();
		string parent = Path.GetDirectoryName(DataPath);
		if (Directory.Exists(parent))
		{
			Directory.Delete(parent, true);
		}
		Directory.CreateDirectory(DataPath);
		EngineHost.LoggedExceptions.Clear();
	}

	/// <summary>
	/// A first launch: an empty save folder, then the play scene. GameController.Awake loads the save.
	/// </summary>
	public static GameController BuildPlayScene()
	{
		Reset();
		return Relaunch();
	}

	/// <summary>
	/// The play scene built again over the save files that are there, as on the next launch.
	/// </summary>
	public static GameController Relaunch()
	{
		EngineHost.Reset();
		GameController gameController = null;
		EngineHost.Build(() => gameController = Scenes.BuildPlayScene());
		return gameController;
	}

	/// <summary>
	/// A player who has played through the intro up to the given level, saved in that state (on the
	/// map, or in a stage), who starts the app again.
	/// </summary>
	public static GameController ReturningPlayer(int level, GameState state)
	{
		GameController game = BuildPlayScene();
		EngineHost.Run(2);
		NarratorModel narrator = Model<NarratorModel>();
		narrator.MarkIntroSequenceCompleted();
		narrator.GetNarratorMessageInfo(NarratorMessageID.IntroSequence3).increaseTimesSeen();
		narrator.GetNarratorMessageInfo(NarratorMessageID.IntroRevive).increaseTimesSeen();
		game.ChangeGameState(GameState.Map);
		Model<PlayerModel>().AddXP(100 * level * (level - 1) / 2);
		EngineHost.Run(1);
		foreach (LevelUpPanel panel in UnityEngine.Object.FindObjectsOfType(typeof(LevelUpPanel)))
		{
			EngineHost.Press(panel.okButton.gameObject);
		}
		game.ChangeGameState(state);
		Model<SaveModel>().Save(true);
		return Relaunch();
	}

	/// <summary>
	/// The errors the engine logs while the action runs.
	/// </summary>
	public static List<string> ErrorsWhile(Action action)
	{
		List<string> errors = new List<string>();
		Action<LogType, string> log = (type, text) => { if (type == LogType.Error) errors.Add(text); };
		EngineHost.OnLog += log;
		try
		{
			action();
		}
		finally
		{
			EngineHost.OnLog -= log;
		}
		return errors;
	}

	public static T Model<T>() where T : MonoBehaviour
	{
		return Singleton<T>.instance as T;
	}
}
