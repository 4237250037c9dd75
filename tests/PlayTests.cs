// Jobs 6, 7 and 9: playing a level, the tutorial and the super weapons.
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// x is the column and y is the row of the field.
	/// </summary>
	static Block At(int x, int y) { return Main.gGame.MapBlock[x, y]; }

	[Fact]
	public void ShotsClearGroupsChainGoldAndCutOffBlocksFallUntilRowZeroIsCleared()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			// Shoot(0, -5) gives a pointer x of 0 by Shoot's formula, so the charge goes straight
			// down. The shot is worth 1000 points, and block (4, 3) is left falling.
			Assert.Equal(1000, play.Shoot(0, -5));
			Assert.True(At(4, 3).BlockDown);

			Main.gGame.GameMissileType0 = 2;
			// A type 2 charge clears 10 blocks at 50 points each, 500 in all, and leaves the whole
			// of row 3 falling.
			Assert.Equal(10 * 50, play.Shoot(0, -5));
			play.Frames(2);
			for (int x = 0; x < 10; x++) Assert.True(At(x, 3).BlockDown);

			Main.gGame.GameMissileType0 = 1;
			// A chain doubles the score: 10 blocks × 50 × 2 makes 1000.
			Assert.Equal(10 * 50 * 2, play.Shoot(0, -5));

			Main.gGame.GameMissileType0 = 2;
			// This shot scores nothing but adds a bonus, and block (5, 0) stays standing.
			Assert.Equal(0, play.Shoot(0, -5));
			Assert.Equal(1, Main.gGame.BonusCount);
			Assert.True(At(5, 0).BlockLive);

			Main.gGame.GameMissileType0 = 0;
			// The last 500 points clear row 0, after which the win must follow within 200 frames.
			Assert.Equal(10 * 50, play.Shoot(0, -5));
			play.Until(() => Main.GameStatus == "GameWin", 200);
		}
	}

	[Fact]
	public void ChargeBouncesOffTheSideWall()
	{
		using (Play play = new Play())
		{
			play.StartLevel(2);
			play.Until(() => !Main.gGame.GameMapMoveY && !Main.gGame.MapDownOnRect);
			// At pointer x 1.42, Shoot's formula places the aim left of the gun. The charge must
			// then stay between x -5.5 and 0.1, reach the wall near -5.2 to -5.5, and end more
			// than one unit to the right of that point.
			play.Down(1.42f, 7);
			play.Frames(40);
			play.Up(1.42f, 7);
			play.Until(() => !Main.gGame.GameShot);
			// Starts at 0, so lowest only ever moves left as the charge flies.
			float lowest = 0;
			while (!Main.gGame.GameShot)
			{
				lowest = System.Math.Min(lowest, Main.gGame.GameMissile.MissilePos.x);
				Assert.InRange(Main.gGame.GameMissile.MissilePos.x, -5.5f, 0.1f);
				play.Host.Step();
			}
			Assert.InRange(lowest, -5.5f, -5.2f);
			Assert.True(Main.gGame.GameMissile.MissileDir.x < 0);
			Assert.True(Main.gGame.GameMissile.MissilePos.x > lowest + 1);
		}
	}

	[Fact]
	public void FieldRisesEveryTwentySecondsWithTheQuakeWarning()
	{
		using (Play play = new Play())
		{
			play.StartLevel(2);
			// The quake clip is registered after the level has started, so the warning has a clip
			// to play when it comes.
			Resources.Register("Sounds/quake2", AudioClip.Create("quake2", 44100, 1, 44100, false));
			play.Until(() => !Main.gGame.GameMapMoveY && !Main.gGame.MapDownOnRect);
			float y = Main.gGame.GameMapY;
			// By 15.1 seconds the quake sound must be playing on one of the two channels, while
			// the field has not moved yet.
			play.Until(() => Main.gGame.GameTimer > 15.1f);
			Assert.Contains(new[] { Main.Source0, Main.Source1 }, s => s.clip != null && s.clip.name == "quake2" && s.isPlaying);
			Assert.Equal(y, Main.gGame.GameMapY);
			play.Until(() => Main.gGame.GameMapMoveY);
			play.Until(() => !Main.gGame.GameMapMoveY);
			// Once the move ends, the field stands one unit higher, within 0.05.
			Assert.Equal(y + 1, Main.gGame.GameMapY, 1);
		}
	}

	[Fact]
	public void NewChargesTakeOnlyColoursLeftOnTheField()
	{
		using (Play play = new Play())
		{
			play.StartLevel(2);
			for (int shot = 0; shot < 5; shot++)
			{
				// Before each of five shots, the next charge's colour must not be 0.
				Assert.NotEqual(0, Main.gGame.GameMissileType2);
				play.Shoot(0, -5);
			}
		}
	}

	[Fact]
	public void SecondChargeIconSwapsTheCurrentAndNextCharge()
	{
		using (Play play = new Play())
		{
			play.StartLevel(1);
			Main.gGame.GameMissileType0 = 1;
			Main.gGame.GameMissileType1 = 3;
			// A tap on the second charge icon swaps the current charge and the next one.
			play.Tap(-3.66f, 6.96f);
			Assert.Equal(3, Main.gGame.GameMissileType0);
			Assert.Equal(1, Main.gGame.GameMissileType1);
		}
	}

	[Fact]
	public void TutorialStepsThroughItsLessons()
	{
		using (Play play = new Play())
		{
			play.StartLevel(0);
			Assert.Equal("StepLesson0", Main.GameStatus);
			// Groups of 3, 2, 2, 1 and 1 blocks, each hit raising the chain by one.
			int[] scores = { 3 * 20, 2 * 20 * 2, 2 * 20 * 3, 10 * 4, 10 * 5 };
			for (int k = 0; k < 5; k++)
			{
				Vector3 target = Main.gGame.TargetBlock[k].BlockPos;
				// The aim x is pulled toward the centre by a quarter of its rounded value. For
				// example, a target at x 2 is aimed at 1.5.
				Assert.Equal(scores[k], play.Shoot(target.x - 0.25f * Mathf.Round(target.x), target.y));
				Assert.True(Main.gGame.TargetBlock[k].BlockDown);
				play.Frames(1);
				// The first four shots keep the tutorial at StepLesson1, and the fifth moves it on
				// to StepLesson2.
				Assert.Equal(k < 4 ? "StepLesson1" : "StepLesson2", Main.GameStatus);
			}
			// The second of these two extra shots ends the tutorial and returns to normal play.
			play.Shoot(0, -5);
			Assert.Equal("StepLesson2", Main.GameStatus);
			play.Shoot(0, -5);
			play.Frames(1);
			Assert.Equal("Game", Main.GameStatus);
		}
	}
}

public class SuperWeaponTests
{
	/// <summary>
	/// x is the column and y is the row of the field.
	/// </summary>
	static Block At(int x, int y) { return Main.gGame.MapBlock[x, y]; }

	// Opens the super weapon menu and picks the weapon in that slot of its panel.
	static void Pick(Play play, int slot)
	{
		// The super weapon button, with 40 frames for its panel to slide in.
		play.Tap(3.98f, 7.08f, 40);
		Assert.Equal("SuperWeapon", Main.GameStatus);
		float[] y = { -5.09f, -2.97f, -0.53f, 1.9f, 4.62f };
		// The panel's x is 9.26 - 4.9, which is 4.36. Slot 0, for example, stands at -0.92 - 5.09,
		// which is -6.01.
		play.Tap(9.26f - 4.9f, -0.92f + y[slot]);
		Assert.Equal("Game", Main.GameStatus);
	}

	[Fact]
	public void EachWeaponSpendsOneFromStockAndActs()
	{
		using (Play play = new Play())
		{
			play.StartLevel(2);
			Main.BarrelChemicalsCount = Main.BarrelDynamiteCount = Main.BowlingCount = Main.LightCount = Main.SandTimeCount = 1;
			play.Tap(3.98f, 7.08f, 40);
			// Each button shows the stock left for its weapon as text.
			Assert.Equal("1", Main.gGame.GameSwButton[1].ButtonNum.TextText);
			// The button closes the menu, even with a touch on the field in the next frame.
			play.Tap(3.98f, 7.08f, 0);
			play.Tap(0, 0, 40);
			Assert.Equal("Game", Main.GameStatus);

			// Slot 1 sets charge type 7 and uses up the dynamite. Its 100-point shot drops all of
			// row 3 but not row 2.
			Pick(play, 1);
			Assert.Equal(7, Main.gGame.GameMissileType0);
			Assert.Equal(0, Main.BarrelDynamiteCount);
			Assert.Equal(100, play.Shoot(0, -5));
			for (int x = 0; x < 10; x++) Assert.True(At(x, 3).BlockDown);
			Assert.False(At(0, 2).BlockDown);

			// Slot 0 sets type 6. Twenty frames after its shot, all of row 2 is falling, but row 1
			// is not.
			Pick(play, 0);
			Assert.Equal(6, Main.gGame.GameMissileType0);
			play.Shoot(0, -5);
			play.Frames(20);
			for (int x = 0; x < 10; x++) Assert.True(At(x, 2).BlockDown);
			Assert.False(At(0, 1).BlockDown);

			// Slot 2 sets type 5. Its shot scores 20 and drops (4, 1) and (5, 0), but not (3, 1).
			Pick(play, 2);
			Assert.Equal(5, Main.gGame.GameMissileType0);
			Assert.Equal(20, play.Shoot(0, -5));
			Assert.True(At(4, 1).BlockDown && At(5, 0).BlockDown);
			Assert.False(At(3, 1).BlockDown);

			// Slot 4 sets the time step delta to 20 and sets the timer back below 1.
			Pick(play, 4);
			Assert.Equal(20, Main.gGame.GameTimeStepDelta);
			Assert.True(Main.gGame.GameTimer < 1);

			// Slot 3 turns the gun light on. The aiming line shows for six shots, and then the
			// light goes out.
			Pick(play, 3);
			Assert.True(Main.gGame.GunLight);
			for (int shot = 0; shot < 6; shot++)
			{
				Assert.True(Main.gGame.GameGun.gLine.LineGO.active);
				play.Shoot(0, -5);
			}
			Assert.False(Main.gGame.GunLight);
			// Every weapon's stock is used up once each has been picked.
			Assert.Equal(0, Main.BarrelChemicalsCount + Main.BowlingCount + Main.LightCount + Main.SandTimeCount);
		}
	}

	[Fact]
	public void EmptyStockDoesNothing()
	{
		using (Play play = new Play())
		{
			play.StartLevel(2);
			Main.gGame.GameMissileType0 = 2;
			// With every stock at 0, no pick changes the charge, the light or the time step.
			for (int slot = 0; slot < 5; slot++) Pick(play, slot);
			Assert.Equal(2, Main.gGame.GameMissileType0);
			Assert.False(Main.gGame.GunLight);
			Assert.Equal(0, Main.gGame.GameTimeStepDelta);
			Assert.Equal(0, Main.BarrelDynamiteCount);
		}
	}
}
