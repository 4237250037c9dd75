// Starts the game through the example, as the engine would, in a data folder of its own, and
// drives it with the example's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly StringWriter Log = new StringWriter();
	public EngineHost Host;
	readonly TextWriter console = Console.Out;

	public string Data { get { return Path.Combine(Folder, "Assets"); } }
	public string Persistent { get { return Path.Combine(Folder, "Persistent"); } }
	public string Profile { get { return Path.Combine(Data, "StreamingAssets", "Profile.xml"); } }

	/// <summary>The editor build, with the project's maps copied under Assets/StreamingAssets.</summary>
	public Play(bool start = true)
	{
		CopyMaps(Path.Combine(Data, "StreamingAssets"));
		Console.SetOut(Log);
		if (start) Start(RuntimePlatform.WindowsEditor, Data);
	}

	public static void CopyMaps(string to)
	{
		Directory.CreateDirectory(to);
		foreach (string map in Directory.GetFiles(Path.Combine(EngineHost.AssetsFolder(), "StreamingAssets"), "Map*.xml"))
			File.Copy(map, Path.Combine(to, Path.GetFileName(map)));
	}

	public void Start(RuntimePlatform platform, string dataPath)
	{
		Host = EngineHost.Start(platform, dataPath, Persistent);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(Folder, true);
	}

	public void Run(params string[] commands) { foreach (string c in commands) Host.Run(c); }

	public void Frames(int n) { Host.Run("frames " + n); }

	static string Px(float x) { return (320 + x * 60).ToString(System.Globalization.CultureInfo.InvariantCulture); }
	static string Py(float y) { return (480 + y * 60).ToString(System.Globalization.CultureInfo.InvariantCulture); }

	/// <summary>A tap at a world point on the plane z = 0, then a few frames for the screen to answer.</summary>
	public void Tap(float x, float y, int after = 3)
	{
		Host.Run("tap " + Px(x) + " " + Py(y));
		Frames(after);
	}

	public void Down(float x, float y) { Host.Run("down " + Px(x) + " " + Py(y)); }
	public void Move(float x, float y) { Host.Run("move " + Px(x) + " " + Py(y)); }
	public void Up(float x, float y) { Host.Run("up " + Px(x) + " " + Py(y)); }
	public void Key(string name) { Host.Run("key " + name); }

	/// <summary>A drag along x in steps the buttons can follow.</summary>
	public void Drag(float x0, float x1, float y)
	{
		Down(x0, y);
		for (int i = 1; i <= 10; i++) Move(x0 + (x1 - x0) * i / 10, y);
		Up(x1, y);
	}

	public void Until(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames && !done(); i++) Host.Step();
		Assert.True(done(), "not reached in " + frames + " frames");
	}

	/// <summary>From the main menu: Play, then the level's icon on the first page of the strip.</summary>
	public void StartLevel(int level)
	{
		if (Main.StatusMap[level] == 0) Main.StatusMap[level] = 1;
		Frames(2);
		Tap(0, 7, 80);
		Tap(3.5f - 2.3f * (level / 3), -3.2f + 2.3f * (level % 3));
		Assert.Equal("Game", Main.MenuStatus);
		Assert.Equal(level, Main.CurentLivel);
	}

	/// <summary>
	/// Waits until the field stands still and no block falls, then aims at a world point below the
	/// gun and fires. Gives the points that the charge made.
	/// </summary>
	public int Shoot(float x, float y)
	{
		Until(() => !Main.gGame.GameMapMoveY && !Main.gGame.MapDownOnRect && Main.gGame.GameShot && !Falling());
		Frames(1);
		// The charge flies away from the pointer, seen from the gun, which leans x by 1.3.
		float px = (x / (y - 4.75f)) * 2.25f / 1.3f;
		Down(px, 7);
		Frames(40);
		Up(px, 7);
		Until(() => Main.gGame.GameMissile != null && !Main.gGame.GameShot);
		int before = Main.ScoreCount;
		Until(() => Main.gGame.GameShot);
		return Main.ScoreCount - before;
	}

	static bool Falling()
	{
		foreach (Block b in Main.gGame.MapBlock) if (b.BlockLive && b.BlockDown) return true;
		return false;
	}
}
