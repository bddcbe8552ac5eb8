using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: boots the game headless from its first scene and runs its frames, doing the
/// engine's part. Commands come from the arguments (separated by ';') or, without arguments, from
/// standard input, one a line:
///   run SECONDS        run the frame loop (60 frames a second)
///   accept             press the privacy panel's continue button (first launch)
///   press NAME [N]     press the UI item on the (N-th, from 1) active object of that name, or tap
///                      where it is shown if it is an object of the scene that a touch reaches
///   hold NAME SECONDS  press that UI item and keep it down for the seconds, then release it
///   type NAME TEXT     focus that text input, type the text and end the editing (Return)
///   text NAME [N]      print the text shown by the (N-th) object's text mesh
///   tap X Y            a touch (mouse press and release) at that screen position
///   swipe X1 Y1 X2 Y2  a touch pressed at the first position, moved over a few frames to the second, released
///   pause / resume     the application's pause and resume messages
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
					EngineHost.RunSeconds(Number(words[1]));
					break;
				case "accept":
					LoadingScene loadingScene = (LoadingScene)UnityEngine.Object.FindObjectOfType(typeof(LoadingScene));
					if (loadingScene != null)
					{
						EngineHost.Press(loadingScene.privacyContinueButton.gameObject);
					}
					break;
				case "press":
				case "hold":
				case "type":
				case "text":
					GameObject target = FindActive(words[1], (words[0] == "press" || words[0] == "text") && words.Length > 2 ? int.Parse(words[2]) : 1);
					if (target == null)
					{
						Console.WriteLine("no object " + words[1]);
					}
					else if (words[0] == "press" && target.GetComponent<TouchableObject>() != null)
					{
						Tap(Camera.main.WorldToScreenPoint(target.transform.position));
					}
					else if (words[0] == "press")
					{
						EngineHost.Press(target);
					}
					else if (words[0] == "hold")
					{
						EngineHost.Hold(target, Number(words[2]));
					}
					else if (words[0] == "type")
					{
						EngineHost.Press(target);
						EngineHost.TypeText(string.Join(" ", words, 2, words.Length - 2) + "\n");
						EngineHost.Step();
					}
					else
					{
						tk2dTextMesh textMesh = target.GetComponent<tk2dTextMesh>();
						Console.WriteLine(words[1] + ": " + (textMesh == null ? "(no text mesh)" : textMesh.text));
					}
					break;
				case "tap":
					Tap(new Vector3(Number(words[1]), Number(words[2]), 0f));
					break;
				case "swipe":
					Vector3 from = new Vector3(Number(words[1]), Number(words[2]), 0f);
					Vector3 to = new Vector3(Number(words[3]), Number(words[4]), 0f);
					for (int frame = 0; frame <= SwipeFrames; frame++)
					{
						EngineHost.SetMouse(Vector3.Lerp(from, to, (float)frame / SwipeFrames), true);
						EngineHost.Step();
					}
					EngineHost.SetMouse(to, false);
					EngineHost.Step();
					break;
				case "pause":
				case "resume":
					EngineHost.SendApplicationPause(words[0] == "pause");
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

	// Frames a swipe's touch takes to move from its first position to its second.
	const int SwipeFrames = 5;

	static void Tap(Vector3 position)
	{
		EngineHost.SetMouse(position, true);
		EngineHost.Step();
		EngineHost.SetMouse(position, false);
		EngineHost.Step();
	}

	static float Number(string word)
	{
		return float.Parse(word, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The n-th (from 1) active object of that name, in the scene's order.
	/// </summary>
	static GameObject FindActive(string name, int n)
	{
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			Transform transform = (Transform)found;
			if (transform.name == name && transform.gameObject.activeInHierarchy && --n == 0)
			{
				return transform.gameObject;
			}
		}
		return null;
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
