// Jobs 1 to 5: the start, the main menu, options, level select and the trophy room.
using System.IO;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void StartWritesANewProfileAndOpensTheMainMenu()
	{
		using (Play play = new Play())
		{
			// Straight after start the game is still Loading, yet the profile file has already
			// been written with a StatusMap that begins 1, 0, 0, 0.
			Assert.Equal("Loading", Main.MenuStatus);
			Assert.Contains("<StatusMap>1000", File.ReadAllText(play.Profile));
			Assert.NotNull(Main.mLobby);
			Assert.False(play.Host.Script.MessageMenu.MenuGO.active);
			// A single frame is enough to leave Loading for the lobby's main menu.
			play.Frames(1);
			Assert.Equal("MenuLobby", Main.MenuStatus);
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
			Assert.True(Main.mLobby.LobbyMenu[1].MenuGO.active);
		}
	}

	[Fact]
	public void MainMenuButtonsOpenTheirScreens()
	{
		using (Play play = new Play())
		{
			play.Frames(2);
			// (3, -7.4) opens the credits and (-2, 2) closes them again. The tap at (3, 7)
			// switches Options on and off.
			play.Tap(3, -7.4f);
			Assert.Equal("MenuCredits", Main.MenuLobbyStatus);
			play.Tap(-2, 2);
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
			play.Tap(3, 7);
			Assert.Equal("MenuOptions", Main.MenuLobbyStatus);
			play.Tap(3, 7);
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
			// (-3, 7) opens the trophy room; (3, 7) then goes back and (0, 7) opens level select.
			play.Tap(-3, 7);
			Assert.Equal("MenuTrophy", Main.MenuLobbyStatus);
			play.Tap(3, 7);
			play.Tap(0, 7);
			Assert.Equal("MenuSelectLevel", Main.MenuLobbyStatus);
		}
	}

	[Fact]
	public void OptionsKnobsSetTheVolumesAndMuteAtTheLowEnd()
	{
		using (Play play = new Play())
		{
			play.Frames(2);
			play.Tap(3, 7);
			// The knob at height 3.9 is dragged from x -1.5 to x 1.4, which sets the sound volume
			// to between 0.02 and 0.05 and mutes the sound.
			play.Drag(-1.5f, 1.4f, 3.9f);
			Assert.InRange(Main.SoundVolume, 0.02f, 0.05f);
			Assert.True(Main.SoundMute);
			// The knob at height 0 is dragged to x 0, which sets the music to about one half with
			// the music left unmuted.
			play.Drag(-1.5f, 0, 0);
			Assert.InRange(Main.MusicVolume, 0.49f, 0.51f);
			Assert.False(Main.MusicMute);
			play.Tap(3, 7);
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
			// Starting a level saves the profile. The volume is matched as the float's default
			// text form.
			play.StartLevel(1);
			Assert.Contains("<MusicVolume>" + Main.MusicVolume + "</MusicVolume>", File.ReadAllText(play.Profile));
		}
	}

	[Fact]
	public void LevelStripScrollsSnapsAndStartsOnlyUnlockedLevels()
	{
		using (Play play = new Play())
		{
			play.Frames(2);
			// 80 frames give the strip time to slide in before its position is read.
			play.Tap(0, 7, 80);
			Assert.Equal(0, Main.mLobby.IconsLevelPackPosCurent.x, 2);
			// Dragging 3 units right and waiting 100 frames snaps the strip to the next page, at x
			// 10.1.
			play.Drag(-2, 1, 5);
			play.Frames(100);
			Assert.Equal(10.1f, Main.mLobby.IconsLevelPackPosCurent.x, 2);
			// Icon 15 should then stand at 10.1 + 3.5 - 11.5 - 1, which is 1.1.
			Assert.Equal(10.1f + 3.5f - 2.3f * 5 - 1, Main.mLobby.LobbyIconLevelPack[15].IconLevelGO.transform.position.x, 2);
			play.Drag(1, -2, 5);
			play.Frames(100);
			Assert.Equal(0, Main.mLobby.IconsLevelPackPosCurent.x, 2);
			// (3.5, -0.9) is level 1's icon, from StartLevel's grid of 3.5 - 2.3 × (level / 3) and
			// -3.2 + 2.3 × (level % 3). Level 1 is still locked, so the tap must leave the menu
			// where it is.
			play.Tap(3.5f, -0.9f);
			Assert.Equal("MenuLobby", Main.MenuStatus);
			Assert.Equal("MenuSelectLevel", Main.MenuLobbyStatus);
			// The click on the locked level is not kept for when it opens.
			Main.StatusMap[1] = 1;
			play.Frames(2);
			Assert.Equal("MenuSelectLevel", Main.MenuLobbyStatus);
			// (3.5, -3.2) is level 0's icon. One frame after the tap, the game must be running on
			// level 0.
			play.Tap(3.5f, -3.2f, 1);
			Assert.Equal("Game", Main.MenuStatus);
			Assert.Equal(0, Main.CurentLivel);
		}
	}

	[Fact]
	public void LevelSelectBackAndTrophy()
	{
		using (Play play = new Play())
		{
			play.Frames(2);
			// Only 5 frames pass here, so the level strip is still sliding in when the trophy
			// button is tapped.
			play.Tap(0, 7, 5);
			play.Tap(-3, 7);
			Assert.Equal("MenuTrophy", Main.MenuLobbyStatus);
			play.Tap(3, 7);
			play.Tap(0, 7, 5);
			play.Tap(3, 7);
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
		}
	}

	[Fact]
	public void TrophyRoomShowsRewardsSwipesPagesAndGlows()
	{
		using (Play play = new Play())
		{
			// Rewards 0 to 11 and reward 30 are granted. CheckPuzzle then works out from them that
			// the first puzzle is complete and the second is not.
			for (int i = 0; i < 12; i++) Main.StatusRewards[i] = 1;
			Main.StatusRewards[30] = 1;
			play.Host.Script.CheckPuzzle();
			play.Frames(2);
			play.Tap(-3, 7, 60);
			// The trophy page opens at x -12.
			Assert.Equal(-12, Main.mLobby.LobbyMenu[5].MenuPosCurent.x, 2);
			Assert.True(Main.mLobby.IconRewards[0].IconGO.active);
			Assert.True(Main.mLobby.IconRewards[30].IconGO.active);
			Assert.False(Main.mLobby.IconRewards[12].IconGO.active);
			Assert.True(Main.mLobby.IconPazzleComlite1.IconGO.active);
			Assert.False(Main.mLobby.IconPazzleComlite2.IconGO.active);
			// Each drag from -2 to 2 at height -6 moves the page by 12, from -12 to 0 and then to
			// 12.
			play.Drag(-2, 2, -6);
			play.Frames(100);
			Assert.Equal(0, Main.mLobby.LobbyMenu[5].MenuPosCurent.x, 2);
			play.Drag(-2, 2, -6);
			play.Frames(100);
			Assert.Equal(12, Main.mLobby.LobbyMenu[5].MenuPosCurent.x, 2);
			// Reward 30 sits on the last page, so it must now be within the screen's ±5.3.
			Assert.InRange(Main.mLobby.IconRewards[30].IconGO.transform.position.x, -5.3f, 5.3f);
			play.Tap(3, 7);
			Assert.Equal("MenuPlay", Main.MenuLobbyStatus);
			// Leaving the trophy room hides the reward icons again.
			Assert.False(Main.mLobby.IconRewards[0].IconGO.active);
		}
	}
}
