// Jobs 14, 15 and 16: the keys, the sound channels and the leaderboard.
using UnityEngine;
using Xunit;

public class KeysSoundTests
{
	/// <summary>
	/// Builds a mono clip at 1000 samples per second, so the length in samples is seconds times
	/// 1000; for example, 60 seconds gives 60000 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

	[Fact]
	public void FunctionKeysForceAWinWithTheirPartOfThePointsOrALoss()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			// The level's full point total is read once, before any key, and each share below is
			// computed from it.
			int points = Main.gGame.MapScoreCount;
			// The asserts expect each key to set the score to its share rather than add to it. For
			// example, with 1000 points F3 gives 300, then F2 gives 600 rather than 900, and F1
			// gives 1000.
			play.Key("F3");
			Assert.Equal((int)Mathf.Round(points * 0.3f), Main.ScoreCount);
			play.Key("F2");
			Assert.Equal((int)Mathf.Round(points * 0.6f), Main.ScoreCount);
			play.Key("F1");
			Assert.Equal(points, Main.ScoreCount);
			Assert.True(Main.gGame.GameWin);
			// Setting NewGame and waiting two frames starts the level again, so F4 acts on a fresh
			// game instead of the one already won.
			Main.MenuStatus = "NewGame";
			play.Frames(2);
			play.Key("F4");
			Assert.True(Main.gGame.GameOver);
		}
	}

	[Fact]
	public void SpaceBringsEachRiseNearUntilABlockPassesTheTopLineWithTheAlarm()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			bool alarmEarly = false, alarmLate = false;
			// At most 12 rises are tried, and the loop ends early as soon as the status leaves
			// Game.
			for (int rise = 0; rise < 12 && Main.GameStatus == "Game"; rise++)
			{
				play.Until(() => !Main.gGame.GameMapMoveY || Main.GameStatus != "Game");
				play.Key("Space");
				for (int i = 0; i < 110 && Main.GameStatus == "Game"; i++)
				{
					play.Host.Step();
					// A frame with the FrontAlarm object inactive counts as early during the first
					// three rises and as late after them.
					if (!Main.gGame.FrontAlarm.MenuGO.active) { if (rise < 3) alarmEarly = true; else alarmLate = true; }
				}
			}
			Assert.Equal("GameOver", Main.GameStatus);
			Assert.False(alarmEarly);
			Assert.True(alarmLate);
		}
	}

	[Fact]
	public void EscapeActsAsBack()
	{
		using (Play play = new Play())
		{
			play.Frames(2);
			// Tap(0, 7) is the Play button. Escape must bring the main menu back, as the Back
			// button would.
			play.Tap(0, 7);
			play.Key("Escape");
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
			play.Frames(2);
			// Tap(3, 7) opens Options, and Escape must return from there too.
			play.Tap(3, 7);
			play.Key("Escape");
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
			play.StartLevel(1);
			// Pauses with 40 frames for the menu to slide in, then taps that menu's Level Menu
			// button; Escape must then leave the game for the lobby.
			play.Tap(-4.56f, -7.73f, 40);
			play.Tap(-9.26f + 4.98f, -0.92f - 4.91f, 40);
			play.Key("Escape");
			play.Frames(1);
			Assert.Equal("MenuLobby", Main.MenuStatus);
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
		}
	}

	[Fact]
	public void ChannelsFollowMuteAndVolumeAndTheMusicPlaylistAdvances()
	{
		using (Play play = new Play())
		{
			// Three one-second clips, so each track ends after about a second of play.
			for (int i = 0; i < 3; i++) Resources.Register("Sounds/Music" + i, Clip("Music" + i, 1));
			play.Frames(2);
			// After two frames the playlist is on Music1. Each 60 further frames move it on by
			// one, and after Music2 it wraps round to Music0.
			Assert.Equal("Music1", Main.Source.clip.name);
			play.Frames(60);
			Assert.Equal("Music2", Main.Source.clip.name);
			play.Frames(60);
			Assert.Equal("Music0", Main.Source.clip.name);

			play.Tap(3, 7);
			// The drag at height 3.9 takes the sound knob to its muted low end, and the drag at
			// height 0 sets the music to about half, as
			// OptionsKnobsSetTheVolumesAndMuteAtTheLowEnd checks.
			play.Drag(-1.5f, 1.4f, 3.9f);
			play.Drag(-1.5f, 0, 0);
			// Each of these five effect channels must follow the sound settings, while Source
			// follows the music settings.
			foreach (AudioSource s in new[] { Main.Source0, Main.Source4, Main.Source5, Main.Source9, Main.BoilerSource })
			{
				Assert.True(s.mute);
				Assert.Equal(Main.SoundVolume, s.volume);
			}
			Assert.False(Main.Source.mute);
			Assert.Equal(Main.MusicVolume, Main.Source.volume);
		}
	}

	[Fact]
	public void WeaponChannelDropsASoundWhileBusyAndTheBoilerLoopsOnlyInPlay()
	{
		using (Play play = new Play())
		{
			Resources.Register("Sounds/gPetard", Clip("gPetard", 1));
			Resources.Register("Sounds/eBomb", Clip("eBomb", 1));
			// The weapon channel Source5 is still busy with the one-second gPetard clip, so the
			// eBomb request is dropped rather than cutting it off.
			Main.SoundWeapon("gPetard");
			Main.SoundWeapon("eBomb");
			Assert.Equal("gPetard", Main.Source5.clip.name);
			// Sound plays on Source0, so it is not held back by the busy weapon channel.
			Main.Sound("eBomb");
			Assert.Equal("eBomb", Main.Source0.clip.name);

			// A 60-second clip makes sure the boiler is still playing when it is checked.
			Main.BoilerSource.clip = Clip("Boiler", 60);
			play.StartLevel(1);
			Assert.True(Main.BoilerSource.isPlaying);
			// Tapping the pause button leaves play, and the boiler must stop with it.
			play.Tap(-4.56f, -7.73f);
			Assert.False(Main.BoilerSource.isPlaying);
		}
	}

	[Fact]
	public void LocalPlayerIsSignedInAtStartForTheLeaderboard()
	{
		using (Play play = new Play())
		{
			Assert.True(GameCenterBinding.isPlayerAuthenticated());
			Assert.NotNull(GameCenterBinding.playerIdentifier());
		}
	}
}
