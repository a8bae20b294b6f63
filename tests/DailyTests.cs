using System;
using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class DailyTests
	{
		static readonly Vector2 SPINNERS = new Vector2(0f, -25f);
		static readonly Vector2 WELCOME_CONTINUE = new Vector2(300f, 145f);

		static bool WelcomeBackShown(GameRun run)
		{
			return run.game.ui_manager[1].TypeAlive(UIElementType.POPUP_WELCOME_BACK);
		}

		static int FirstTile(GameRun run, LevelType type)
		{
			return Array.FindIndex(run.game.map_manager.tile, mt => mt.alive && mt.type == TileType.LEVEL && mt.level_type == type);
		}

		// The game dates days by the system clock: a save made by an earlier run is dated `days` ago
		// (its last-day value, CH_DY, and the other saved values given), then the game restarts on it.
		static GameRun RestartDaysLater(GameRun first, int days, params (string key, int value)[] saved)
		{
			// A day-of-year number, e.g. on day 100 with days 1 this stores 99.
			PreviewLabs.PlayerPrefs.SetInt("CH_DY", DateTime.Today.AddDays(-days).DayOfYear);
			foreach ((string key, int value) in saved)
			{
				PreviewLabs.PlayerPrefs.SetInt(key, value);
			}
			// Written to the file before the new run reads it.
			PreviewLabs.PlayerPrefs.Flush();
			GameRun run = new GameRun(first.save_path);
			run.RunUntil(GameState.GS_MAIN_MENU, 600);
			run.Frames(2);
			return run;
		}

		static GameRun FirstRun()
		{
			GameRun first = new GameRun();
			first.RunUntil(GameState.GS_MAIN_MENU, 600);
			first.Frames(2);
			return first;
		}

		// Job 15: the next day the main menu welcomes the player back: challenge and gem rush attempts refilled,
		// three spinners tapped for prizes, then continue back to the menu with the day noted.
		[Fact]
		public void NextDayWelcomesBackWithSpinnerPrizes()
		{
			GameRun first = FirstRun();
			Assert.False(WelcomeBackShown(first));
			int chal = FirstTile(first, LevelType.CHAL_XTREME);
			int rush = FirstTile(first, LevelType.RUSH);

			// Setting these tiles' saved attempts to 0 makes the refill visible: 5 for the
			// challenge tile, 2 for the rush tile.
			GameRun run = RestartDaysLater(first, 1, ("Z" + chal + "L", 0), ("Z" + rush + "L", 0));
			Assert.True(WelcomeBackShown(run));
			// 20 while the welcome popup is up; continue brings it to 1.
			Assert.Equal(20, run.game.sub_state);
			Assert.Equal(5, run.game.map_manager.tile[chal].lives);
			Assert.Equal(2, run.game.map_manager.tile[rush].lives);

			// The popup needs these frames before it takes taps.
			run.Frames(60);
			RGame g = run.game;
			long gems = g.gems_total, prizes = g.gems_total + g.power_manager.pows_amt.Sum();
			for (int i = 0; i < 3; i++)
			{
				// The award text stays empty until all three spinners have been tapped.
				Assert.Equal(string.Empty, run.game.spinner_award_string);
				run.TapUI(SPINNERS);
			}
			run.Frames(1);
			Assert.All(run.game.spinners_done, Assert.True);
			Assert.NotEqual(string.Empty, run.game.spinner_award_string);
			Assert.True(run.game.gems_total + run.game.power_manager.pows_amt.Sum() > prizes);
			// the gems: the gem spinners', the category bonus and the streak bonus (day 2: 50)
			long spun = Enumerable.Range(0, 3).Where(i => g.spinners[i] < 4).Sum(i => g.prize_gems[g.spinners[i]] * g.spinners_mult[i]);
			spun += g.spinner_category_string.StartsWith("ALL GEMS") ? 100 : g.spinner_category_string.StartsWith("ALL POWERS") ? 200 : 0;
			// The streak bonus is 50 for each day past the first: day 2 gives 50, day 4 gives 150,
			// day 1 gives 0.
			Assert.Equal(50, g.daily_gems);
			Assert.Equal(gems + spun + g.daily_gems, g.gems_total);

			run.TapUI(WELCOME_CONTINUE);
			run.Frames(70);
			Assert.False(WelcomeBackShown(run));
			Assert.Equal(1, run.game.sub_state);
			// Continue notes today as the last day, so a second restart today welcomes nothing.
			Assert.Equal(DateTime.Today.DayOfYear, run.game.day_yesterday);
		}

		// The streak: a restart the same day welcomes nothing; the day after adds a day (and 50 gems a day
		// past the first to the streak bonus); after a gap of days the streak starts over.
		[Fact]
		public void StreakCountsOnlyDaysInARow()
		{
			// Saved streak 3; a restart the same day keeps it at 3.
			GameRun same = RestartDaysLater(FirstRun(), 0, ("CH_DIR", 3));
			Assert.False(WelcomeBackShown(same));
			Assert.Equal(3, same.game.days_in_a_row);

			GameRun next = RestartDaysLater(FirstRun(), 1, ("CH_DIR", 3));
			Assert.True(WelcomeBackShown(next));
			Assert.Equal(4, next.game.days_in_a_row);
			Assert.Equal(150, next.game.daily_gems);

			GameRun gap = RestartDaysLater(FirstRun(), 3, ("CH_DIR", 3));
			Assert.True(WelcomeBackShown(gap));
			Assert.Equal(1, gap.game.days_in_a_row);
			Assert.Equal(0, gap.game.daily_gems);
		}

		// Job 15: the challenge prize screen (after a won challenge level): a locked power can't be picked,
		// the gems prize adds 3 x 100 gems, then the map, and the prize is saved.
		[Fact]
		public void ChallengePrizeGivesTheChosenPrize()
		{
			GameRun run = FirstRun();
			run.Frames(60);
			// a tap that leaves the main menu (options) clears its UI and fades out, as the won menu's continue does;
			// winning a challenge level takes a played level, so the two fields its leaving sets are set here (RGame.Flow.cs WonLostLeave)
			run.TapUI(new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL));
			run.game.next_game_state = GameState.GS_CHALLENGE_PRIZE;
			run.game.sub_state = 0;
			run.RunUntil(GameState.GS_CHALLENGE_PRIZE, 5);
			run.Frames(60);
			long gems = run.game.gems_total;
			Assert.False(run.game.power_manager.pows_unlocked[0]);

			// The left prize is the locked power 0: the tap gives no power, and sub_state reads 1.
			run.TapUI(new Vector2(-300f, 20f));
			Assert.Equal(1, run.game.sub_state);
			Assert.Equal(0, run.game.power_manager.pows_amt[0]);

			// The right prize is choice 3: 3 x 100 = 300 gems.
			run.TapUI(new Vector2(300f, 20f));
			Assert.Equal(3, run.game.chal_prize_chosen);
			Assert.Equal(gems + 300, run.game.gems_total);
			run.RunUntil(GameState.GS_MAP, 120);

			// The restart reads the saved total, so the prize has already been saved by the time
			// the map is reached.
			GameRun restart = new GameRun(run.save_path);
			Assert.Equal(gems + 300, restart.game.gems_total);
		}
	}
}
