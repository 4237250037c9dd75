// Plays the engine's part for the game scripts: it builds the scene objects that Main looks up,
// registers blank placeholders for the prefabs the scripts instantiate (the art is missing),
// starts Main and runs its frames with scripted input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public class EngineHost
{
	public const float FrameTime = 0.02f;
	public const int Seed = 1;
	public Main Script;
	public int Frame;
	// Keys and the mouse button held from one command to the next.
	public readonly HashSet<string> Held = new HashSet<string>();
	// The game's static fields as they stood before the first start.
	static Dictionary<FieldInfo, object> firstValues;

	/// <summary>
	/// A new start, as the engine makes one: static state back to its first values, a new scene,
	/// the build target and folders set, then Main added and its Start called.
	/// </summary>
	public static EngineHost Start(RuntimePlatform platform, string dataPath, string persistentDataPath)
	{
		if (firstValues == null)
		{
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(Main).Assembly.GetTypes())
			{
				if (type.IsDefined(typeof(CompilerGeneratedAttribute)) || type.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!field.IsLiteral && !field.IsInitOnly) firstValues[field] = field.GetValue(null);
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> first in firstValues)
		{
			Array array = first.Value as Array;
			first.Key.SetValue(null, array != null ? array.Clone() : first.Value);
		}
		GameObject.ClearScene();
		Resources.Clear();
		Input.NextFrame(new string[0]);
		Input.NextFrame(new string[0]);
		Input.mousePosition = Vector3.zero;
		Input.deviceOrientation = DeviceOrientation.Unknown;
		iPhoneSettings.screenOrientation = iPhoneScreenOrientation.Unknown;
		Time.deltaTime = FrameTime;
		Time.time = 0;
		Application.platform = platform;
		Application.dataPath = dataPath;
		Application.persistentDataPath = persistentDataPath;
		Directory.CreateDirectory(persistentDataPath);
		UnityEngine.Random.InitState(Seed);

		GameObject cam = new GameObject("Main Camera");
		Camera camera = (Camera)cam.AddComponent(typeof(Camera));
		camera.orthographicSize = 8;
		camera.pixelWidth = 640;
		camera.pixelHeight = 960;
		cam.transform.position = new Vector3(0, 0, -10);
		List<string> sounds = new List<string> { "Music0", "BoilerSound" };
		for (int i = 0; i < 10; i++) sounds.Add("Sound" + i);
		foreach (string name in sounds) new GameObject(name).AddComponent(typeof(AudioSource));

		GameObject gman = new GameObject("GmanPref");
		GameObject gmanModel = new GameObject("gman");
		gmanModel.transform.parent = gman.transform;
		((Animation)gmanModel.AddComponent(typeof(Animation))).AddClip(new AnimationClip(), "Take 001");
		Resources.Register("Gman/GmanPref", gman);
		foreach (string effect in new[] { "eBlockbreak", "eStarsGold", "eStarsSilver", "eStarsSilver1" })
		{
			GameObject go = new GameObject(effect);
			go.AddComponent(typeof(MeshRenderer));
			Resources.Register("Effects/" + effect, go);
		}

		EngineHost host = new EngineHost();
		host.Script = (Main)new GameObject("Main").AddComponent(typeof(Main));
		host.Call("Start");
		return host;
	}

	/// <summary>The project's Assets folder, found upward from the program's own folder.</summary>
	public static string AssetsFolder()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			if (Directory.Exists(Path.Combine(dir.FullName, "Assets", "StreamingAssets"))) return Path.Combine(dir.FullName, "Assets");
		}
		throw new DirectoryNotFoundException("no Assets/StreamingAssets above " + AppContext.BaseDirectory);
	}

	/// <summary>One frame: this frame's input, the time, then Update and OnGUI.</summary>
	public void Step(params string[] keys)
	{
		List<string> held = new List<string>(Held);
		held.AddRange(keys);
		Input.NextFrame(held);
		Time.deltaTime = FrameTime;
		Time.time += FrameTime;
		Call("Update");
		Call("OnGUI");
		Frame++;
	}

	/// <summary>
	/// Runs one command: "frames N", "move X Y", "down X Y", "up X Y", "tap X Y" or "key NAME",
	/// coordinates in screen pixels from the bottom left. Blank lines and lines from '#' are passed.
	/// </summary>
	public void Run(string line)
	{
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0])
		{
			case "frames":
				for (int n = int.Parse(w[1]); n > 0; n--) Step();
				break;
			case "move":
				Point(w);
				Step();
				break;
			case "down":
				Point(w);
				Held.Add("mouse 0");
				Step();
				break;
			case "up":
				Point(w);
				Held.Remove("mouse 0");
				Step();
				break;
			case "tap":
				Point(w);
				Held.Add("mouse 0");
				Step();
				Held.Remove("mouse 0");
				Step();
				break;
			case "key":
				Step(((KeyCode)Enum.Parse(typeof(KeyCode), w[1])).ToString());
				break;
			default:
				throw new ArgumentException("unknown command: " + line);
		}
		Console.WriteLine(Status());
	}

	public string Status()
	{
		return Frame + " " + (Main.MenuStatus ?? "-") + " " + (Main.MenuLobbyStatus ?? "-") + " " + (Main.GameStatus ?? "-") + " " + Main.CurentLivel + " " + Main.ScoreCount;
	}

	static void Point(string[] w)
	{
		Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
	}

	/// <summary>Calls one of the script's methods; as the engine does, an exception it throws is logged and the frame goes on.</summary>
	void Call(string method)
	{
		try
		{
			typeof(Main).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Script, null);
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine(e.InnerException);
		}
	}
}
