using System;
using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class GoalsTests
	{
		static Vector2 MainMenuCorner(bool right)
		{
			// Bottom corner small buttons: left opens the options, right the upgrades. Either one
			// is also the back button where one is shown.
			return new Vector2(right ? RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL : RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL);
		}

		// Main menu -> options -> credits -> back to the options -> back to the main menu.
		static void WatchCredits(GameRun run)
		{
			run.RunUntil(GameState.GS_MAIN_MENU);
			run.Frames(30);
			run.TapUI(MainMenuCorner(false));
			run.RunUntil(GameState.GS_OPTIONS, 200);
			run.Frames(30);
			// CREDITS is 3.5 small corner sizes below the options menu's centre.
			run.TapUI(new Vector2(0f, UIElement.BTN_CORNER_SMALL * 3.5f));	// DrawOptionsMenu's CREDITS
			run.RunUntil(GameState.GS_CREDITS, 200);
			run.Frames(30);
			run.TapUI(MainMenuCorner(false));
			run.RunUntil(GameState.GS_OPTIONS, 200);
			run.Frames(30);
			run.TapUI(MainMenuCorner(false));
			run.RunUntil(GameState.GS_MAIN_MENU, 200);
			run.Frames(30);
		}

		// Job 12: watching the credits completes its achievement once, awarding its gems once; the goals column counts it.
		[Fact]
		public void CreditsAchievementAwardsGemsOnce()
		{
			GameRun run = new GameRun();
			RGame g = run.game;
			AchievementManager am = g.achieve_manager;
			// Looked up by name, so the achievements' order doesn't matter. A renamed entry gives
			// -1, and indexing with -1 throws.
			int credits = Array.IndexOf(am.achieve_names, "WATCH THE CREDITS");
			long gems = g.gems_total;

			WatchCredits(run);
			Assert.True(am.achieve_complete[credits]);
			Assert.Equal(gems + am.achieve_gems[credits], g.gems_total);

			WatchCredits(run);
			// A second viewing raises the count to 2 but adds no gems.
			Assert.Equal(2, am.achieve_value[credits]);
			Assert.Equal(gems + am.achieve_gems[credits], g.gems_total);

			// upgrades -> GOALS
			run.TapUI(MainMenuCorner(true));
			run.RunUntil(GameState.GS_UPGRADES, 200);
			run.Frames(30);
			// The GOALS tab, which opens column 5.
			run.TapUI(new Vector2(300f, RGame.UI_TOP + 104f));
			run.Frames(60);
			Assert.Equal(5, g.active_column);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.COLUMN_ACHIEVEMENTS));
			Assert.Equal(1, AchievementManager.ACHIEVE_DONE);
		}

		// Job 12: the kittens a won level saves count for the kitten mission; reaching its goal it completes, awards its gems
		// and gives way to a new mission; missions short of their goals stay.
		[Fact]
		public void WonLevelCompletesMissionAndAwardsGems()
		{
			GameRun run = PlayTests.FirstLevel();
			RGame g = run.game;
			MissionManager mm = g.mission_manager;
			// missions on (the map's missions bonus does it), the first (save 5 kittens) two kittens short
			g.show_wlm_missions = true;
			Assert.Equal(MissionType.SAVE_KITTEN, mm.type[0]);
			// Two short, so level 1's two kittens reach the goal exactly. A goal of 5 starts at 3.
			mm.m_saved_kittens = mm.goal[0] - 2;
			int mission_gems = mm.gems[0];
			long gems = g.gems_total;

			// level 1's two kittens freed by taps
			for (int i = 0; i < 2; i++)
			{
				PlayTests.ThreeTapRescue(run, PlayTests.WaitForCat(run));
			}
			PlayTests.RunUntilEndMenu(run);
			Assert.True(g.won_level);
			// the level's gems, the achievements it completed (first 3 suns) and the mission's
			long awarded = g.gb_amt[Array.IndexOf(g.gb_name, "GRAND TOTAL")];
			for (int i = 0; i < AchievementManager.NUM_ACHIEVEMENTS; i++)
			{
				awarded += g.achieve_manager.achieve_complete[i] ? g.achieve_manager.achieve_gems[i] : 0;
			}
			Assert.Equal(gems + awarded + mission_gems, g.gems_total);
			Assert.Equal(1, g.achieve_manager.achieve_value[(int)AID.DONE_MISSION]);
			Assert.Equal(1, mm.mt_times[(int)MissionType.SAVE_KITTEN]);
			Assert.NotEqual(MissionType.SAVE_KITTEN, mm.type[0]);
			Assert.False(mm.completed[0]);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.MISSION_COMPLETED));
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.MISSION_ADD_NEW));
			// the won menu lists the missions, the new one's amount up to date
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.MISSIONS));
			// The new mission's shown amount must already match its live count.
			Assert.Equal(mm.GetMissionAmount(0), mm.amt[0]);

			// the others, short of their goals, go on
			Assert.Equal(MissionType.DO_BLAST, mm.type[1]);
			Assert.False(mm.completed[1]);
			Assert.Equal(MissionType.COLLECT_GEM, mm.type[2]);
			Assert.False(mm.completed[2]);
		}
	}
}
