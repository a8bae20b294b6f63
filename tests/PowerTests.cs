using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class PowerTests
	{
		// A returning player whose powers came as prizes, with gems, saved: the restart plays level 1 from the map
		// until its first cat waits for the finger.
		static GameRun PlayWithPowers(int[] amt, long gems)
		{
			GameRun run = MapTests.ReturningToMap(f =>
			{
				// The prize amounts are written over pows_amt from slot 0 before the save is
				// written.
				amt.CopyTo(f.power_manager.pows_amt, 0);
				f.gems_total = gems;
			});
			run.PlayTile(1);
			PlayTests.WaitForCat(run);
			return run;
		}

		// Where DrawGameUI puts the power buttons (the unlocked ones, down the right side).
		static void TapPower(GameRun run, int slot)
		{
			// The buttons run down the right edge 105 apart, with slot 0 level with the pause
			// button on the left.
			run.TapUI(new Vector2(RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL, RGame.UI_TOP + UIElement.BTN_CORNER_SMALL + 105f * slot));
		}

		// the power's name shows for 2 s while play holds, then play goes on
		static void PowerShown(GameRun run)
		{
			// sub_state 7 lasts while the power's name shows. The wait is bounded at 300 frames
			// and checked by the assert below.
			for (int i = 0; i < 300 && run.game.sub_state == 7; i++)
			{
				run.Frames(1);
			}
			Assert.Equal(6, run.game.sub_state);
			run.Frames(10);
		}

		// Job 10: powers got before their unlock show their buttons after the load; each tap spends a use: slow motion
		// slows the game's frame time, long tail gives the cat another jump, a longer fuse and aim, megacat grows it.
		[Fact]
		public void PowerButtonsActivateTheirPowers()
		{
			GameRun run = PlayWithPowers(new int[] { 5, 5, 5 }, 0);
			RGame g = run.game;
			PowerManager pm = g.power_manager;
			Assert.Equal(new bool[] { true, true, true }, pm.pows_unlocked);
			Cat cat = g.cat_manager.ActiveCat();
			int blasts = cat.blast_limit;
			float fuse = cat.timer, size = cat.size;

			TapPower(run, 0);
			Assert.Equal(4, pm.pows_amt[0]);
			Assert.True(pm.pows_active[0]);
			Assert.Equal(7, g.sub_state);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.POWER_ACTIVATE));
			run.Frames(30);
			Assert.Equal(PowerManager.SLOW_MO, g.slow_mo_smoothed);
			// The frame time is scaled by SLOW_MO and compared to 5 decimal places.
			Assert.Equal(Time.fixedDeltaTime * PowerManager.SLOW_MO, RGame.FRAMETIME_ACTUAL, 5);
			PowerShown(run);

			TapPower(run, 1);
			Assert.Equal(4, pm.pows_amt[1]);
			Assert.Equal(blasts + 1, cat.blast_limit);
			Assert.True(cat.timer > fuse);
			Assert.Equal(PowerManager.ARC_EXTEND, pm.arc_extend);
			PowerShown(run);

			// Set directly so that this use counts toward the upgraded-uses achievement.
			pm.pows_upgraded[2] = true;
			TapPower(run, 2);
			Assert.Equal(4, pm.pows_amt[2]);
			PowerShown(run);
			run.Frames(20);
			Assert.True(cat.size > size + 1f, "size " + cat.size);
			Assert.Equal(new int[] { 4, 4, 4 }, pm.pows_amt);
			// the power achievements: every power used (18), uses (34), upgraded uses (35)
			long[] av = g.achieve_manager.achieve_value;
			Assert.Equal(new long[] { 3, 3, 1 }, new long[] { av[18], av[34], av[35] });
		}

		// A power is used once per cat and lasts until that cat tele-splodes; the next cat may use it again.
		// Only powers the player has show: no long tail or megacat got, no button for them.
		[Fact]
		public void PowerLastsForItsCatOnly()
		{
			GameRun run = PlayWithPowers(new int[] { 5, 0, 0 }, 0);
			RGame g = run.game;
			PowerManager pm = g.power_manager;
			Assert.Equal(new bool[] { true, false, false }, pm.pows_unlocked);
			Cat cat = g.cat_manager.ActiveCat();

			TapPower(run, 0);
			PowerShown(run);
			// A second tap for the same cat spends nothing: the count stays at 4.
			TapPower(run, 0);
			Assert.Equal(4, pm.pows_amt[0]);
			Assert.True(pm.pows_active[0]);

			// the cat's jumps, then its fuse: it tele-splodes, time runs at its pace again
			PlayTests.ThreeTapRescue(run, cat);
			Assert.False(pm.pows_active[0]);
			PlayTests.WaitForCat(run);
			Assert.Equal(1f, g.slow_mo_smoothed);
			Assert.NotSame(cat, g.cat_manager.ActiveCat());

			TapPower(run, 0);
			Assert.Equal(3, pm.pows_amt[0]);
			Assert.True(pm.pows_active[0]);
		}

		// Job 10: more uses bought with gems from play (pause menu, upgrades, the powers column, a power opened:
		// DrawPowerExpandable's "5 MORE" button); without enough gems the purchase is refused.
		[Fact]
		public void MorePowersBoughtWithGems()
		{
			GameRun run = PlayWithPowers(new int[] { 5, 5, 5 }, 600);
			RGame g = run.game;
			PowerManager pm = g.power_manager;
			run.TapUI(PlayTests.PauseButton);
			run.Frames(60);
			run.TapUI(new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL));
			run.RunUntil(GameState.GS_UPGRADES, 200);
			run.Frames(60);
			// DrawUpgradesHeader's tabs: STORE is left out, COSTUMES at -300, each next 150 right
			run.TapUI(new Vector2(150f, RGame.UI_TOP + 104f));
			run.Frames(120);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.COLUMN_POWERS));
			run.TapUI(new Vector2(0f, RGame.UI_TOP + 93f + 93f));
			run.Frames(60);
			Assert.Equal((int)PowerType.SLOW_MOTION, g.column_expanded[4]);

			Vector2 five_more = new Vector2(-200f, RGame.UI_TOP + 93f + 93f + 63f + 22f);
			run.TapUI(five_more);
			Assert.Equal(5 + pm.buy_power_amt[0], pm.pows_amt[0]);
			Assert.Equal(600 - pm.buy_power_cost[0], g.gems_total);

			// The 600 gems allow one purchase but not two only if the cost is over 300 (600 − cost
			// < cost). The refused buy changes neither count.
			run.TapUI(five_more);
			Assert.Equal(5 + pm.buy_power_amt[0], pm.pows_amt[0]);
			Assert.Equal(600 - pm.buy_power_cost[0], g.gems_total);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.POPUP_NOT_ENOUGH));
		}
	}
}
