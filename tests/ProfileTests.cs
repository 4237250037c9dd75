// Jobs 13 and 17: the profile, and the build targets' folders.
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void ProfileIsWrittenAsXmlAndReadBackAtTheNextStart()
	{
		using (Play play = new Play())
		{
			Main.StatusMap[3] = 2;
			Main.RewardMap[1] = 1;
			Main.StatusRewards[5] = 1;
			Main.BowlingCount = 4;
			Main.SandTimeCount = 2;
			Main.ByLevelScore[2] = 70;
			play.Frames(2);
			play.Tap(3, 7);
			// The sound knob is dragged to x 0.3. Starting a level then writes the profile.
			play.Drag(-1.5f, 0.3f, 3.9f);
			float volume = Main.SoundVolume;
			play.Tap(3, 7);
			play.StartLevel(1);

			// Starting the host again on the same data folder reads the profile back.
			play.Start(RuntimePlatform.WindowsEditor, play.Data);
			Assert.Equal(2, Main.StatusMap[3]);
			Assert.Equal(1, Main.RewardMap[1]);
			Assert.Equal(1, Main.StatusRewards[5]);
			Assert.Equal(4, Main.BowlingCount);
			Assert.Equal(2, Main.SandTimeCount);
			Assert.Equal(70, Main.ByLevelScore[2]);
			// The volume is compared to 2 decimals.
			Assert.Equal(volume, Main.SoundVolume, 2);

			play.StartLevel(1);
			// F10 clears the profile, so after the next start each of these values is back to 0.
			play.Key("F10");
			play.Start(RuntimePlatform.WindowsEditor, play.Data);
			Assert.Equal(0, Main.StatusMap[3]);
			Assert.Equal(0, Main.BowlingCount);
			Assert.Equal(0, Main.ByLevelScore[2]);
		}
	}

	[Fact]
	public void ProfileReadKeepsWhatIsMissingAndDropsAnUnendedScore()
	{
		using (Play play = new Play())
		{
			// A hand-written profile with the root element Prifile: 120 statuses of 2, an unknown
			// tag, a LightCount and three scores. The last score has no ';' after it.
			File.WriteAllText(play.Profile, "<Prifile><StatusMap>" + new string('2', 120) + "</StatusMap><Unknown>9</Unknown><LightCount>3</LightCount><ByLevelScore>5;6;7</ByLevelScore></Prifile>");
			play.Start(RuntimePlatform.WindowsEditor, play.Data);
			// The unknown tag is skipped, and BowlingCount, which the file does not have, stays at
			// 0.
			Assert.Equal(2, Main.StatusMap[119]);
			Assert.Equal(3, Main.LightCount);
			Assert.Equal(0, Main.BowlingCount);
			// The score 7 has no closing ';', so it is dropped and its slot stays 0.
			Assert.Equal(new[] { 5, 6, 0 }, Main.ByLevelScore[0..3]);
			// With every level open, Play opens the level select without a throw.
			play.Frames(2);
			play.Tap(0, 7);
			Assert.Equal("MenuSelectLevel", Main.MenuLobbyStatus);
			Assert.DoesNotContain("Exception", play.Log.ToString());
		}
	}

	[Fact]
	public void IPhoneBuildPlaysTheLogoFirstKeepsTheProfileInThePersistentFolderAndReadsMapsFromRaw()
	{
		// With false the host is not started, so the test can choose the platform and the data
		// path itself.
		using (Play play = new Play(false))
		{
			string app = Path.Combine(play.Folder, "App");
			// On the iPhone build the maps are read from a Raw folder under the app folder.
			Play.CopyMaps(Path.Combine(app, "Raw"));
			play.Start(RuntimePlatform.IPhonePlayer, app);
			// The iPhone build starts with the logo movie and writes its profile to the persistent
			// folder.
			Assert.Equal("ShowMovie", Main.MenuStatus);
			Assert.True(File.Exists(Path.Combine(play.Persistent, "Profile.xml")));
			Resources.Register("LogoMovieSound", AudioClip.Create("LogoMovieSound", 44100, 1, 44100, false));
			play.Frames(1);
			// The movie call is logged after one frame. Thirty frames later the game is Loading,
			// and 25 frames after that it is in the lobby.
			Assert.Contains("PlayMovie LogoMovie.mp4", play.Log.ToString());
			play.Frames(30);
			Assert.Equal("Loading", Main.MenuStatus);
			play.Frames(25);
			Assert.Equal("MenuLobby", Main.MenuStatus);

			// The screen follows the upside-down device. An Unknown orientation keeps the last
			// one, and Portrait turns the screen back.
			Input.deviceOrientation = DeviceOrientation.PortraitUpsideDown;
			play.Frames(1);
			Assert.Equal(iPhoneScreenOrientation.PortraitUpsideDown, iPhoneSettings.screenOrientation);
			Input.deviceOrientation = DeviceOrientation.Unknown;
			play.Frames(1);
			Assert.Equal(iPhoneScreenOrientation.PortraitUpsideDown, iPhoneSettings.screenOrientation);
			Input.deviceOrientation = DeviceOrientation.Portrait;
			play.Frames(1);
			Assert.Equal(iPhoneScreenOrientation.Portrait, iPhoneSettings.screenOrientation);

			play.StartLevel(1);
			// Level 1's map, read from Raw, is 4 rows high.
			Assert.Equal(4, Main.gGame.MapSizeY);
		}
	}

	[Fact]
	public void AndroidBuildWritesANewProfileAtStartAndReadsMapsFromThePackage()
	{
		using (Play play = new Play(false))
		{
			string package = Path.Combine(play.Folder, "game.apk");
			// Packs the maps under assets/ in a zip file that stands as the package.
			using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Create))
			{
				foreach (string map in Directory.GetFiles(Path.Combine(play.Data, "StreamingAssets"), "Map*.xml"))
					zip.CreateEntryFromFile(map, "assets/" + Path.GetFileName(map));
			}
			play.Start(RuntimePlatform.Android, package);
			// The Android build writes a new profile to the persistent folder at start.
			Assert.Contains("<StatusMap>1000", File.ReadAllText(Path.Combine(play.Persistent, "Profile.xml")));
			play.StartLevel(3);
			// Level 3's map, read from the package, is 5 rows high.
			Assert.Equal(5, Main.gGame.MapSizeY);
		}
	}
}
