// Jobs 8, 10, 11 and 12: the pause menu, losing, winning with its chests, and the lite edition.
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// The pause menu's buttons stand at these heights once it has slid open at x -9.26.
	const float PauseX = -9.26f + 4.98f, Exit = -0.92f + 4.93f, LevelMenu = -0.92f - 4.91f, Options = -0.92f + 2.15f, Sound = -0.92f - 0.33f, Restart = -0.92f - 2.83f;

	static void Pause(Play play)
	{
		// The pause button, with 40 frames for the menu to slide open.
		play.Tap(-4.56f, -7.73f, 40);
		Assert.Equal("Pause", Main.GameStatus);
	}

	/// <summary>Wins the level with the key, counts the score up and takes Next to the chests.</summary>
	internal static void WinToChests(Play play, string key)
	{
		play.Key(key);
		play.Until(() => Main.MenuLobbyStatus == "MenuGameWin");
		// ForKeyCount must pass ScoreCount before the Next tap at (-3, 7). Until fails the test if
		// this takes more than 3000 frames.
		play.Until(() => Main.gGame.ForKeyCount > Main.ScoreCount);
		play.Tap(-3, 7);
		Assert.Equal("MenuOpenChest", Main.MenuLobbyStatus);
	}

	static void OpenChestsToNextLevel(Play play)
	{
		// Opens the three chests one after another, then waits for NextLevel plus one frame so
		// that the next level can begin loading.
		play.Tap(-4, -1);
		play.Tap(4, -1);
		play.Tap(0, -6);
		play.Until(() => Main.MenuStatus == "NextLevel");
		play.Frames(1);
	}

	[Fact]
	public void PauseMenuResumesTogglesSoundRestartsAndOpensOptions()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			Pause(play);
			// With precision 1, the first button must be within about 0.05 of PauseX, which shows
			// the menu has slid fully open.
			Assert.Equal(PauseX, Main.gGame.GameMenuButton[0].ButtonGO.transform.position.x, 1);
			// A Sound tap mutes both the sound and the music together, and a second tap unmutes
			// both.
			play.Tap(PauseX, Sound);
			Assert.True(Main.SoundMute && Main.MusicMute);
			play.Tap(PauseX, Sound);
			Assert.False(Main.SoundMute || Main.MusicMute);
			play.Tap(PauseX, Options);
			Assert.Equal("MenuOptions", Main.MenuLobbyStatus);
			// Back from Options, with 40 frames to settle, returns to the paused game rather than
			// to the lobby.
			play.Tap(3, 7, 40);
			Assert.Equal("Pause", Main.GameStatus);
			play.Tap(-4.56f, -7.73f);
			Assert.Equal("Game", Main.GameStatus);
			Game first = Main.gGame;
			Pause(play);
			play.Tap(PauseX, Restart);
			Assert.Equal("Game", Main.GameStatus);
			// A restart must make a new Game object, not reuse the old one.
			Assert.NotSame(first, Main.gGame);
		}
	}

	[Fact]
	public void PauseMenuLevelMenuAndExitWithYesNo()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			Pause(play);
			play.Tap(PauseX, LevelMenu, 60);
			Assert.Equal("MenuSelectLevel", Main.MenuLobbyStatus);
			// Level 0's icon, with two frames after the tap.
			play.Tap(3.5f, -3.2f, 2);
			Assert.Equal("Game", Main.MenuStatus);
			Assert.Equal(0, Main.CurentLivel);

			Pause(play);
			// Exit asks first. (0, 1.66) answers No and keeps the pause, while (0, 0.3) answers
			// Yes and goes to the lobby, after which no object named Game is left.
			play.Tap(PauseX, Exit);
			Assert.True(play.Host.Script.MessageMenu.MenuGO.active);
			play.Tap(0, 1.66f);
			Assert.False(play.Host.Script.MessageMenu.MenuGO.active);
			Assert.Equal("Pause", Main.GameStatus);
			play.Tap(PauseX, Exit);
			play.Tap(0, 0.3f);
			Assert.Equal("MenuLobby", Main.MenuStatus);
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
			Assert.Null(GameObject.Find("Game"));
		}
	}

	[Fact]
	public void LosingSlidesToTheGameOverMenuWithRegameAndLevelSelect()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			// F4 forces a loss. Once the GameOver menu is up, mFlore has risen to y 0 or above.
			play.Key("F4");
			play.Frames(1);
			Assert.Equal("GameOver", Main.GameStatus);
			play.Until(() => Main.MenuLobbyStatus == "MenuGameOver");
			Assert.True(Main.gGame.mFlore.MenuPosCurent.y >= 0);
			// (3, 7) plays the level again, and (-3, 7) goes to level select.
			play.Tap(3, 7);
			Assert.Equal("Game", Main.GameStatus);
			play.Key("F4");
			play.Until(() => Main.MenuLobbyStatus == "MenuGameOver");
			play.Tap(-3, 7);
			Assert.Equal("MenuSelectLevel", Main.MenuLobbyStatus);
		}
	}

	[Fact]
	public void WinningGrantsKeysOpensChestsAndMovesToTheNextLevel()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			play.Key("F1");
			play.Frames(1);
			Assert.Equal("GameWin", Main.GameStatus);
			play.Frames(10);
			Assert.NotNull(Main.gGame.EffectStar);
			WinToChests(play, "F1");
			// A win with F1's full points earns all 3 keys.
			Assert.Equal(3, Main.gGame.KeyCount);
			int points = Main.ScoreCount;
			// Chest contents may go into the weapon stock or into RewardMap[1], so the test counts
			// both together and expects exactly 3 new items.
			int stock = Main.BarrelChemicalsCount + Main.BarrelDynamiteCount + Main.BowlingCount + Main.LightCount + Main.SandTimeCount;
			int rewards = Main.RewardMap[1];
			OpenChestsToNextLevel(play);
			Assert.Equal(3, Main.BarrelChemicalsCount + Main.BarrelDynamiteCount + Main.BowlingCount + Main.LightCount + Main.SandTimeCount + Main.RewardMap[1] - stock - rewards);
			play.Frames(2);
			Assert.Equal("Game", Main.MenuStatus);
			Assert.Equal(2, Main.CurentLivel);
			// The won level 1 is marked 4 and level 2 is opened with 1. In the profile this reads
			// as the digits 1, 4, 1, 0, 0, 0 for levels 0 to 5.
			Assert.Equal(4, Main.StatusMap[1]);
			Assert.Equal(1, Main.StatusMap[2]);
			Assert.Equal(points, Main.ByLevelScore[1]);
			// The score sent to the leaderboard binding is written to the host log.
			Assert.Contains("reportScore " + points + " TopSniperList", play.Log.ToString());
			Assert.Contains("<StatusMap>141000", File.ReadAllText(play.Profile));
		}
	}

	[Fact]
	public void KeysFollowThePartOfTheLevelsPoints()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			play.Key("F2");
			// F2's 60% share earns 2 keys, which shows the silver key and not the gold.
			play.Until(() => Main.MenuLobbyStatus == "MenuGameWin" && Main.gGame.ForKeyCount > Main.ScoreCount);
			Assert.Equal(2, Main.gGame.KeyCount);
			Assert.False(Main.mLobby.KeyGold.ButtonGO.active);
			Assert.True(Main.mLobby.KeySilver.ButtonGO.active);
			// (3, 7) on the win menu plays the level again.
			play.Tap(3, 7);
			Assert.Equal("Game", Main.GameStatus);
			// F3's 30% share earns a single copper key.
			WinToChests(play, "F3");
			Assert.Equal(1, Main.gGame.KeyCount);
			Assert.True(Main.mLobby.KeyCoper.ButtonGO.active);
		}
	}

	[Fact]
	public void ScoreStartsFromZeroAndIsKeptInTheSlotOfThePlayedLevel()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			WinToChests(play, "F1");
			int first = Main.ScoreCount;
			// A full-points win scores at least the level's point total.
			Assert.True(first >= Main.gGame.MapScoreCount);
			OpenChestsToNextLevel(play);
			play.Frames(2);
			Assert.Equal(2, Main.CurentLivel);
			// The host's status line must end with level 2 and a score of 0, so the score does not
			// carry over from level 1.
			Assert.EndsWith(" 2 0", play.Host.Status());
			int part = (int)Mathf.Round(Main.gGame.MapScoreCount * 0.6f);
			WinToChests(play, "F2");
			int second = Main.ScoreCount;
			// The F2 score must be at least the 60% share and below full points; with 1000 points
			// that is 600 to 999.
			Assert.InRange(second, part, Main.gGame.MapScoreCount - 1);
			OpenChestsToNextLevel(play);
			// Each score is stored in its own level's slot, with slots 0 and 3 left at 0.
			Assert.Contains("<ByLevelScore>0;" + first + ";" + second + ";0;", File.ReadAllText(play.Profile));
			// The leaderboard receives the sum of the stored level scores.
			Assert.Equal(first + second, GameCenterBinding.lastReportedScore);
		}
	}

	[Fact]
	public void LiteEditionAsksToBuyOrRateAndStopsAtLevelTwelve()
	{
		using (Play play = new Play())
		{
			// Level 4 opens a message box. Its (0, 0.3) button must log the opening of the full
			// edition's store page and close the box.
			play.StartLevel(4);
			Assert.True(play.Host.Script.MessageMenu.MenuGO.active);
			play.Tap(0, 0.3f);
			Assert.Contains("OpenURL http://itunes.apple.com/ru/app/example-game/idFULL_APP_ID", play.Log.ToString());
			Assert.False(play.Host.Script.MessageMenu.MenuGO.active);
			// On level 5 the rate menu appears. Its (0, 1.66) button closes it without logging the
			// rating link.
			Main.CurentLivel = 5;
			Main.MenuStatus = "NewGame";
			play.Frames(2);
			Assert.True(play.Host.Script.ShowMenuRate);
			play.Tap(0, 1.66f);
			Assert.False(play.Host.Script.ShowMenuRate);
			Assert.DoesNotContain("idRATE_APP_ID", play.Log.ToString());

			// Winning level 11 ends the lite edition. A movie plays, then after 4 frames the
			// trophy room opens, and the current level stays at 11.
			Main.CurentLivel = 11;
			Main.MenuStatus = "NewGame";
			play.Frames(2);
			WinToChests(play, "F1");
			OpenChestsToNextLevel(play);
			Assert.Equal("ShowMovie", Main.MenuStatus);
			play.Frames(4);
			Assert.Equal("MenuLobby", Main.MenuStatus);
			Assert.Equal("MenuTrophy", Main.MenuLobbyStatus);
			Assert.Equal(11, Main.CurentLivel);
			Assert.True(Main.mLobby.LobbyMenu[5].MenuGO.active);
		}
	}
}
