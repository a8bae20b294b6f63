using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class UpgradesTests
	{
		// Where the column elements, drawn from UI_TOP + 93, put their first item (DrawColumn*: + 93).
		static float FIRST_ITEM { get { return RGame.UI_TOP + 186f; } }

		// Main menu -> the upgrades button (bottom right) -> GS_UPGRADES, everything unlocked
		// (the main menu's debug unlock, as a player far on the map would have it) and the player's gems set.
		static GameRun ToUpgrades(long gems)
		{
			GameRun run = new GameRun();
			run.RunUntil(GameState.GS_MAIN_MENU);
			run.Frames(30);
			run.game.CheatUnlockEverything();
			run.game.gems_total = gems;
			run.TapUI(new Vector2(RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL));
			run.RunUntil(GameState.GS_UPGRADES, 200);
			run.Frames(30);
			return run;
		}

		// A column's tab in the header (DrawUpgradesHeader).
		static void TapTab(GameRun run, int col)
		{
			run.TapUI(new Vector2(-300f + 150f * (col - 1), RGame.UI_TOP + 104f));
			run.Frames(60);
		}

		// Taps an item (expanding it), then its buy / equip button once it has opened (DrawExpandableItem).
		static void TapItemThenButton(GameRun run, float y)
		{
			run.TapUI(new Vector2(0f, y));
			run.Frames(40);
			run.TapUI(new Vector2(210f, y + 63f));
			run.Frames(10);
		}

		// A second tap on an open item closes it.
		static void TapToClose(GameRun run, float y)
		{
			run.TapUI(new Vector2(0f, y));
			run.Frames(40);
		}

		// A touch dragged from one UI point to another and lifted; the list then settles.
		static void Drag(GameRun run, Vector2 from, Vector2 to)
		{
			Vector2 a = GameRun.ScreenOfUI(from), b = GameRun.ScreenOfUI(to);
			int f = Player.Scene.frame, steps = 10;
			string[] script = new string[steps + 2];
			script[0] = f + " touchdown " + a.x + " " + a.y;
			for (int i = 1; i <= steps; i++)
			{
				Vector2 p = Vector2.Lerp(a, b, (float)i / steps);
				script[i] = (f + i) + " touchmove " + p.x + " " + p.y;
			}
			script[steps + 1] = (f + steps + 1) + " touchup " + b.x + " " + b.y;
			Player.Scene.RunFrames(steps + 3, script);
			run.Frames(90);
		}

		// Job 11: a cat upgrade bought with gems takes its price off gems_total and marks the cat upgraded.
		[Fact]
		public void BuyingCatUpgradeSpendsGems()
		{
			GameRun run = ToUpgrades(5000);
			RGame g = run.game;
			TapTab(run, 2);
			Assert.Equal(2, g.active_column);

			TapItemThenButton(run, FIRST_ITEM);
			Assert.True(g.unlock_manager.unlock_complete[0]);
			Assert.Equal(5000 - g.unlock_manager.unlock_gems[0], g.gems_total);
			Assert.False(g.unlock_manager.unlock_complete[1]);
		}

		// Too few gems: the costume isn't bought and the not-enough pop-up shows; once closed, with the gems, it's bought and worn.
		[Fact]
		public void NotEnoughGemsRefusesCostume()
		{
			GameRun run = ToUpgrades(100);
			RGame g = run.game;
			TapTab(run, 1);
			int glasses = g.costume_manager.list_glasses[1];
			float y = FIRST_ITEM + 41f + UIElement.UPGRADE_SPACING;

			TapItemThenButton(run, y);
			Assert.False(g.costume_manager.bought[glasses]);
			Assert.Equal(100, g.gems_total);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.POPUP_NOT_ENOUGH));

			run.TapUI(new Vector2(0f, 45f));
			run.Frames(60);
			Assert.Equal(1, g.sub_state);
			g.gems_total = 600;
			run.TapUI(new Vector2(210f, y + 63f));
			run.Frames(10);
			Assert.True(g.costume_manager.bought[glasses]);
			Assert.True(g.costume_manager.enabled[glasses]);
			Assert.Equal(g.costume_manager.tex[glasses], g.costume_manager.glasses_tex);
			Assert.Equal(600 - g.costume_manager.cost[glasses], g.gems_total);
		}

		// Boosts fill the slots: with one slot a second boost bought stays off; a bought double-boost slot lets both be on.
		[Fact]
		public void BoostsAndSlots()
		{
			GameRun run = ToUpgrades(20000);
			RGame g = run.game;
			PowerManager pm = g.power_manager;
			Assert.Equal(3, g.active_column);

			TapItemThenButton(run, FIRST_ITEM);
			Assert.True(pm.mods_bought[0]);
			Assert.True(pm.mods_active[0]);
			TapToClose(run, FIRST_ITEM);
			TapItemThenButton(run, FIRST_ITEM + UIElement.UPGRADE_SPACING);
			Assert.True(pm.mods_bought[1]);
			Assert.False(pm.mods_active[1]);
			Assert.Equal(20000 - pm.mods_cost[0] - pm.mods_cost[1], g.gems_total);

			// scroll down to the slots, below the seven boosts and their label: buy the double boost
			TapToClose(run, FIRST_ITEM + UIElement.UPGRADE_SPACING);
			Drag(run, new Vector2(0f, 250f), new Vector2(0f, -150f));
			TapItemThenButton(run, FIRST_ITEM + 7 * UIElement.UPGRADE_SPACING + 41f - g.column_upgrades_view[3]);
			Assert.True(pm.slot2_bought);
			Assert.Equal(2, PowerManager.MOD_SLOTS);
			Assert.Equal(20000 - pm.mods_cost[0] - pm.mods_cost[1] - 10000, g.gems_total);

			// back up: equipping the second boost keeps the first on, for free
			Drag(run, new Vector2(0f, -150f), new Vector2(0f, 250f));
			TapItemThenButton(run, FIRST_ITEM + UIElement.UPGRADE_SPACING - g.column_upgrades_view[3]);
			Assert.True(pm.mods_active[0]);
			Assert.True(pm.mods_active[1]);
			Assert.Equal(20000 - pm.mods_cost[0] - pm.mods_cost[1] - 10000, g.gems_total);
			// the equipped boosts set the values play reads: the longer arc and the tracer
			Assert.Equal(PowerManager.ARC_EXTEND, pm.arc_extend);
			Assert.True(pm.tracer);

			// and they are kept by the save
			g.SaveToDevice();
			PowerManager again = new GameRun(run.save_path).game.power_manager;
			Assert.True(again.mods_active[0] && again.mods_active[1] && again.slot2_bought);
		}

		// Powers: "5 MORE" adds uses for their gem price; the PLUS upgrade marks the power upgraded.
		[Fact]
		public void PowersUsesAndUpgrade()
		{
			GameRun run = ToUpgrades(6000);
			RGame g = run.game;
			PowerManager pm = g.power_manager;
			TapTab(run, 4);
			int amt = pm.pows_amt[0];

			run.TapUI(new Vector2(0f, FIRST_ITEM));
			run.Frames(40);
			run.TapUI(new Vector2(-200f, FIRST_ITEM + 85f));
			run.Frames(10);
			Assert.Equal(amt + pm.buy_power_amt[0], pm.pows_amt[0]);
			Assert.Equal(6000 - pm.buy_power_cost[0], g.gems_total);

			// SLOW-MO PLUS, below the three powers and their label
			TapToClose(run, FIRST_ITEM);
			TapItemThenButton(run, FIRST_ITEM + 3 * UIElement.UPGRADE_SPACING + 41f);
			Assert.True(pm.pows_upgraded[0]);
			Assert.Equal(6000 - pm.buy_power_cost[0] - pm.pows_cost[0], g.gems_total);

			// kept by the save
			g.SaveToDevice();
			PowerManager again = new GameRun(run.save_path).game.power_manager;
			Assert.Equal(amt + pm.buy_power_amt[0], again.pows_amt[0]);
			Assert.True(again.pows_upgraded[0]);
		}

		// The store: with the billing stand-in (no product info, not the editor) tapping a gem pack gives no gems.
		[Fact]
		public void StoreGivesNoUnpaidGems()
		{
			GameRun run = ToUpgrades(100);
			RGame g = run.game;

			// No button draws the store's selection (96) on this screen: a held touch on an empty spot, with the
			// selection the store button's hit test would set.
			Vector2 p = GameRun.ScreenOfUI(new Vector2(RGame.UI_RIGHT - 40f, 100f));
			string[] touch = { Player.Scene.frame + " touchdown " + p.x + " " + p.y, (Player.Scene.frame + 4) + " touchup " + p.x + " " + p.y };
			for (int i = 0; i < 6; i++)
			{
				g.mouse_menu_selection = 96;
				Player.Scene.RunFrames(1, touch);
			}
			run.Frames(30);
			Assert.Equal(30, g.sub_state);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.POPUP_STORE));

			run.TapUI(new Vector2(0f, RGame.UI_TOP + UIElement.TITLE_GAP_TOP + 90f - 3f));
			run.Frames(60);
			Assert.Equal(100, g.gems_total);
			Assert.False(g.store_purchase_succeeded);
			Assert.False(g.store_connecting);
			Assert.Contains(g.ui_manager[1].ui_element, e => e.alive && e.display_string == "COULD NOT CONNECT TO STORE");

			// its close button leads back to the columns
			run.TapUI(new Vector2(-255f, RGame.UI_TOP + UIElement.TITLE_GAP_TOP));
			run.Frames(90);
			Assert.False(g.store_active);
			Assert.Equal(1, g.sub_state);
		}
	}
}
