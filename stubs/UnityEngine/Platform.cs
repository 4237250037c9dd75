// Stand-in for the Unity engine (not rebuilt here): input, time, the application and its build
// target, file reads through WWW, logging, GUI and the iPhone calls. A host that plays the
// engine's part sets input, time and the application's fields each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum KeyCode { Escape, Space, F1, F2, F3, F4, F10 }

	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown }

	public enum iPhoneScreenOrientation { Unknown, Portrait, PortraitUpsideDown }

	public enum iPhoneMovieControlMode { Hidden }

	public enum iPhoneMovieScalingMode { AspectFit }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static DeviceOrientation deviceOrientation;
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> heldBefore = new HashSet<string>();

		/// <summary>
		/// For the host, once a frame: the keys held in this frame, by KeyCode name or as
		/// "mouse 0". Pressed and released are read against the frame before.
		/// </summary>
		public static void NextFrame(IEnumerable<string> keys)
		{
			heldBefore = held;
			held = new HashSet<string>(keys);
		}

		public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return held.Contains(name) && !heldBefore.Contains(name); }
		public static bool GetKeyUp(string name) { return !held.Contains(name) && heldBefore.Contains(name); }
	}

	public static class Time
	{
		public static float deltaTime;
		/// <summary>Game time in seconds; the host moves it on by deltaTime each frame.</summary>
		public static float time;
	}

	public static class Application
	{
		public static RuntimePlatform platform;
		public static string dataPath;
		public static string persistentDataPath;

		/// <summary>There is no browser here: the address goes to the log.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	/// <summary>Reads file:// paths and jar:file://package!/entry entries of a zip package at once.</summary>
	public class WWW
	{
		public string url;
		public WWW(string url) { this.url = url; }
		/// <summary>The read is made at once, when bytes is asked for.</summary>
		public bool isDone { get { return true; } }

		public byte[] bytes
		{
			get
			{
				if (url.StartsWith("jar:file://"))
				{
					string rest = url.Substring("jar:file://".Length);
					int bang = rest.IndexOf("!/");
					using (ZipArchive zip = ZipFile.OpenRead(rest.Substring(0, bang)))
					{
						ZipArchiveEntry entry = zip.GetEntry(rest.Substring(bang + 2));
						if (entry == null) return null;
						using (Stream s = entry.Open())
						using (MemoryStream m = new MemoryStream())
						{
							s.CopyTo(m);
							return m.ToArray();
						}
					}
				}
				if (url.StartsWith("file://")) return File.ReadAllBytes(url.Substring("file://".Length));
				return null;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>There is no renderer: nothing is drawn.</summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class GUI
	{
		/// <summary>There is no renderer: nothing is drawn.</summary>
		public static void Label(Rect position, string text) { }
	}

	public static class iPhoneSettings
	{
		public static iPhoneScreenOrientation screenOrientation;
	}

	public static class iPhoneUtils
	{
		/// <summary>There is no player: the movie's name goes to the log.</summary>
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode)
		{
			Console.WriteLine("PlayMovie " + path);
		}
	}
}
