using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: boots the game headless from its first scene and runs its frames, doing the
/// engine's part. Commands come from the arguments (separated by ';') or, without arguments, from
/// standard input, one a line:
///   run SECONDS        run the frame loop (60 frames a second)
///   accept             press the privacy panel's continue button (first launch)
///   press NAME         press the UI item on the object of that name
///   tap X Y            a touch (mouse press and release) at that screen position
///   status             print the scene, game state and the player's currencies
///   quit               quit the application
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		EngineHost.LogToConsole = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
		Scenes.Register();
		EngineHost.LoadScene("LoadingScene");
		TextReader input = args.Length > 0 ? new StringReader(string.Join(";", args).Replace(';', '\n')) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			switch (words[0])
			{
				case "run":
					EngineHost.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
					break;
				case "accept":
					LoadingScene loadingScene = (LoadingScene)UnityEngine.Object.FindObjectOfType(typeof(LoadingScene));
					if (loadingScene != null)
					{
						EngineHost.Press(loadingScene.privacyContinueButton.gameObject);
					}
					break;
				case "press":
					GameObject target = GameObject.Find(words[1]);
					if (target == null)
					{
						Console.WriteLine("no object " + words[1]);
					}
					else
					{
						EngineHost.Press(target);
					}
					break;
				case "tap":
					Vector3 position = new Vector3(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), 0f);
					EngineHost.SetMouse(position, true);
					EngineHost.Step();
					EngineHost.SetMouse(position, false);
					EngineHost.Step();
					break;
				case "status":
					PrintStatus();
					break;
				case "quit":
					EngineHost.Quit();
					return 0;
				default:
					Console.WriteLine("unknown command " + words[0]);
					break;
			}
		}
		return 0;
	}

	private static void PrintStatus()
	{
		Console.WriteLine("scene: " + EngineHost.CurrentScene);
		if (EngineHost.CurrentScene != "PlayScene")
		{
			return;
		}
		PlayerModel player = Singleton<PlayerModel>.instance;
		Console.WriteLine("state: " + Singleton<GameController>.instance.currentGameState + ", stage: " + (Singleton<StageController>.instance.currentStage == null ? "none" : Singleton<StageController>.instance.currentStage.stageID.ToString()));
		Console.WriteLine("gold: " + (int)player.gold + ", diamonds: " + (int)player.diamonds + ", hearts: " + (int)player.hearts + ", level: " + (int)player.level + ", xp: " + (int)player.xp);
	}
}
