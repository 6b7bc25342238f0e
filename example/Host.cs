// The example host: it plays Unity's part for the game's scripts on the stand-in engine in stubs/. It builds the
// scene, runs 30 frames a second of game time and reads the player's commands from standard input (README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// The ragdoll that GameGUI.BikeCrashed looks for, for each bike.
	/// </summary>
	private static readonly Dictionary<string, string> Ragdolls = new Dictionary<string, string> {
		{ "HayabusaBike", "HayabusaRagdoll(Clone)/bike_riding_char_Reference" },
		{ "HayabusaBikeBlue", "HayabusaFemaleRagdoll(Clone)/ridergirl_character_Reference" },
		{ "HarleyVRodDef", "OutlawBikerRagdoll(Clone)/outlawbiker_character_Reference" },
		{ "HarleyVRodRed", "OutlawHelmetRagdoll(Clone)/outlawbiker_character_Reference" } };

	private static GameGUI gui;
	private static GameObject bike;
	private static GameObject ragdoll;

	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length > 0)
			GameControl.PlayerBike = args[0];
		BuildScene();
		Run(1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2);
			string arg = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
				case "wait":
					if (!Run((int)Math.Round(float.Parse(arg) * 30)))
						return;
					continue;
				case "screen":
					foreach (GUI.Drawn drawn in GUI.drawn)
						Console.WriteLine(drawn);
					Transform camera = GameObject.Find("Camera").transform;
					Console.WriteLine("camera at " + camera.position + " looking at " + camera.lookingAt);
					continue;
				case "speed":
					bike.rigidbody.velocity = new Vector3(0, 0, float.Parse(arg));
					break;
				case "touch":
					Vector2 point = Point(arg);
					Input.touches = new[] { new Touch { position = new Vector2(point.x, Screen.height - point.y), phase = TouchPhase.Began } };
					break;
				case "release":
					Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
					break;
				case "tap":
					GUI.click = Point(arg);
					break;
				case "type":
					GUI.typed = arg;
					break;
				case "coin":
					gui.AddDollars(int.Parse(arg));
					break;
				case "crash":
					GameControl.GetInstance().isCrashed = true;
					string[] path = Ragdolls[GameControl.PlayerBike].Split('/');
					ragdoll = new GameObject(path[1]);
					ragdoll.transform.parent = new GameObject(path[0]).transform;
					ragdoll.AddComponent<Rigidbody>().velocity = bike.rigidbody.velocity;
					break;
				case "ragdoll":
					ragdoll.rigidbody.velocity = new Vector3(0, 0, float.Parse(arg));
					break;
				case "offline":
					Network.player.ipAddress = "0.0.0.0";
					break;
				default:
					Console.WriteLine("Unknown command: " + line);
					continue;
			}
			if (!Run(1))
				return;
		}
	}

	/// <summary>
	/// The scene that the scripts look up, with GameGUI's inspector fields filled as Unity's serializer would.
	/// </summary>
	public static void BuildScene()
	{
		Engine.Clear();
		GameObject controller = new GameObject("Controller");
		controller.AddComponent<AdMobPlugin>();
		controller.AddComponent<CallJavaCode>();
		bike = new GameObject(GameControl.PlayerBike);
		bike.AddComponent<Rigidbody>();
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<CameraSmoothFollow>();
		camera.AddComponent<AudioSource>();
		gui = new GameObject("GUI").AddComponent<GameGUI>();
		foreach (FieldInfo field in typeof(GameGUI).GetFields())
			if (field.FieldType == typeof(GUIStyle))
				field.SetValue(gui, new GUIStyle());
		gui.PickCoinAudio = new AudioClip { name = "PickCoin" };
		gui.ClickAudio = new AudioClip { name = "Click" };
	}

	/// <summary>
	/// Runs frames, loading the level that the game asks for; false once a menu level ends the run.
	/// </summary>
	private static bool Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame(1F / 30);
			Touch[] touches = Input.touches;
			if (touches.Length > 0)
				Input.touches = touches[0].phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { position = touches[0].position, phase = TouchPhase.Stationary } };
			int level = Engine.levelToLoad;
			if (level < 0)
				continue;
			Engine.levelToLoad = -1;
			Console.WriteLine("Level " + level + " loaded");
			if (level != 2)
				return false;
			BuildScene();
			// The new scene starts in a frame of its own.
			frames++;
		}
		return true;
	}

	private static Vector2 Point(string arg)
	{
		string[] xy = arg.Split(' ');
		return new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
	}
}
