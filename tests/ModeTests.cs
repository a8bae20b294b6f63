using System;
using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	// Jobs 5-8: challenge, dash, relay (marathon) and gem rush, each reached by a tap on its map tile.
	public class ModeTests
	{
		/// <summary>
		/// Read fresh each time, because a scene reload replaces the game.
		/// </summary>
		static RGame G { get { return Player.Scene.manager.game; } }

		// Progress for MapTests.ReturningToMap (a returning player's save): the level tile `index` finished with 3 suns,
		// as its own finish leaves it, and the map opening at the tile last moved to, `at`.
		static Action<RGame> Finished(int index, int at)
		{
			return g =>
			{
				MapTile t = g.map_manager.GetLevelTileByIndex(index);
				t.complete = t.passed = true;
				t.stars = 3;
				g.move_current_level = at;
			};
		}

		// A tap on a level tile where DrawMap puts its button.
		static MapTile TapTile(GameRun run, int index)
		{
			MapTile m = G.map_manager.GetLevelTileByIndex(index);
			run.TapUI(new Vector2(m.pos_x * UIElement.MAP_SZ - UIElement.MAP_DEFAULT_X_OFFSET - G.scroll_map_view, m.pos_y * UIElement.MAP_SZ - 194f));
			return m;
		}

		static MapTile Play(GameRun run, int index)
		{
			MapTile m = TapTile(run, index);
			run.RunUntil(GameState.GS_GAMEPLAY, 120);
			return m;
		}

		static Vector2 Hit(Camera cam, Vector2 screen)
		{
			RaycastHit h;
			// Hits the level's box. y is negated because level y runs down.
			G.game_manager.box.Raycast(cam.ScreenPointToRay(screen), out h, Mathf.Infinity);
			return new Vector2(h.point.x, -h.point.y);
		}

		// A finger on a level point: the touch, and the mouse button a phone makes of it (the jump reads Mouse0).
		static void TapLevel(Vector2 level)
		{
			Camera cam = G.game_manager.camera_script.the_camera;
			Vector2 a = Hit(cam, Vector2.zero), b = Hit(cam, new Vector2(Screen.width, Screen.height));
			// The screen corners' level points are interpolated linearly. With a.x = -40, b.x = 40
			// and a 800 wide screen, level x 0 maps to 400 px.
			string xy = " " + (level.x - a.x) / (b.x - a.x) * Screen.width + " " + (level.y - a.y) / (b.y - a.y) * Screen.height;
			int f = Player.Scene.frame;
			// Touch and mouse are sent on the same frames, so touch readers and the Mouse0 jump
			// both see one tap.
			Player.Scene.RunFrames(5, new string[] { f + " touchdown" + xy, f + " mousedown" + xy, (f + 3) + " touchup" + xy, (f + 3) + " mouseup" + xy });
		}

		// Until the active cat waits for the finger; the mode's and the cat's intros are closed with their button.
		static Cat Aim(GameRun run)
		{
			for (int i = 0; i < 2000; i++)
			{
				RGame g = G;
				if (g.paused && g.pause_tutorial && g.pause_state == 1)
				{
					// Tutorial types below 7 put their close button at the bottom right; the
					// others put it at (300, 145).
					run.TapUI(g.tutorial_type < 7 ? new Vector2(360f, UIElement.BTN_BOTTOM_LARGE) : new Vector2(300f, 145f));
				}
				else if (!g.paused && g.sub_state == 6 && g.micro_state == 2 && g.jump_to_cat_timer <= 0)
				{
					// 60 more frames before the cat is returned.
					run.Frames(60);
					return g.cat_manager.ActiveCat();
				}
				run.Frames(1);
			}
			throw new Exception("no cat to aim: sub_state " + G.sub_state);
		}

		// A tap below the cat sends it up, one above brings it down, a third bursts it beside its cage;
		// a miss sends it far off to the left.
		static void Jump(GameRun run, bool hit)
		{
			Cat c = Aim(run);
			Vector2 p = c.position;
			// Level y runs down, so +8 is below the cat. A miss also shifts the tap 10 to the
			// side.
			TapLevel(p + new Vector2(hit ? 0f : 10f, 8f));
			if (hit)
			{
				TapLevel(p - new Vector2(0f, 8f));
				TapLevel(p - new Vector2(0f, 8f));
			}
			// Waits up to 1500 frames for the cat to be gone.
			for (int i = 0; i < 1500 && c.alive; i++)
			{
				run.Frames(1);
			}
		}

		static void UntilEndMenu(GameRun run)
		{
			for (int i = 0; i < 3000 && !(G.sub_state == 8 && G.pause_state == 1); i++)
			{
				run.Frames(1);
			}
			Assert.True(G.sub_state == 8 && G.pause_state == 1, "no won/lost menu");
		}

		// the won/lost menu's large buttons (next or map on the right, restart on the left), once the UI is sized
		static Vector2 BIG_RIGHT { get { return new Vector2(RGame.UI_RIGHT - 105f, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_LARGE); } }
		static Vector2 BIG_LEFT { get { return new Vector2(RGame.UI_LEFT + 105f, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_LARGE); } }

		// Job 5: the lynx's first challenge (opened by the relay below it) plays the level's challenge set with the
		// challenge's cat, uses a try; won with 3 suns its next button leads to the prize, the gem prize pays 300.
		[Fact]
		public void ChallengeWonLeadsToPrize()
		{
			GameRun run = MapTests.ReturningToMap(Finished(15, 16));
			MapTile m = Play(run, 16);
			RGame g = G;
			Assert.True(g.mode_challenge);
			Assert.Equal(CatType.BOBCAT, g.chal_cat);
			// A play takes a try as it starts: 5 become 4.
			Assert.Equal(4, m.lives);
			for (int i = 0; i < CatManager.MAX_CATS; i++)
			{
				Cat c = g.cat_manager.cat[i];
				Assert.True(!c.alive || c.type == CatType.BOBCAT && c.filter == LevelFilter.CHALLENGE);
			}

			Jump(run, true);
			Jump(run, true);
			UntilEndMenu(run);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.WON_MENU));
			Assert.Equal(3, g.finish_stars);
			Assert.True(m.complete);

			run.TapUI(BIG_RIGHT);
			run.RunUntil(GameState.GS_CHALLENGE_PRIZE, 120);
			run.Frames(30);
			long gems = g.gems_total;
			// The gem prize is choice 3 and pays 300.
			run.TapUI(new Vector2(300f, 20f));
			Assert.Equal(3, g.chal_prize_chosen);
			Assert.Equal(gems + 300, g.gems_total);
			run.RunUntil(GameState.GS_MAP, 120);
		}

		// Out of tries: a challenge offers 5 more for CHAL_NEW_TRY_COST gems, then plays; a gem rush played its
		// plays today only says to come back tomorrow.
		[Fact]
		public void TilesOutOfTriesDontLoad()
		{
			GameRun run = MapTests.ReturningToMap(g =>
			{
				Finished(13, 14)(g);
				g.map_manager.GetLevelTileByIndex(14).lives = 0;
			});
			long gems = G.gems_total;
			MapTile m = TapTile(run, 14);
			run.Frames(30);
			Assert.Equal(GameState.GS_MAP, G.game_state);
			Assert.True(G.ui_manager[1].TypeAlive(UIElementType.POPUP_CONFIRM));
			run.TapUI(new Vector2(0f, 45f));
			Assert.Equal(5, m.lives);
			Assert.Equal(gems - RGame.CHAL_NEW_TRY_COST, G.gems_total);
			// Waits for the map to settle into its idle sub-state before the next tap.
			for (int i = 0; i < 300 && G.sub_state != 1; i++)
			{
				run.Frames(1);
			}
			Play(run, 14);
			Assert.Equal(4, m.lives);
			// the last try lost: the lost menu's restart is refused, the tries stay at 0
			m.lives = 0;
			// Misses until the lost menu, sub-state 8.
			while (G.sub_state != 8)
			{
				Jump(run, false);
				run.Frames(200);
			}
			UntilEndMenu(run);
			run.TapUI(BIG_LEFT);
			run.Frames(90);
			Assert.Equal(0, m.lives);
			Assert.Equal(1, G.pause_state);
			Assert.True(G.ui_manager[1].TypeAlive(UIElementType.LOST_MENU));
			Assert.True(G.ui_manager[1].TypeAlive(UIElementType.BASIC_MESSAGE));

			run = MapTests.ReturningToMap(RushOpen(0));
			TapTile(run, 122);
			run.Frames(30);
			Assert.Equal(GameState.GS_MAP, G.game_state);
			Assert.Equal(20, G.sub_state);
			Assert.True(G.ui_manager[1].TypeAlive(UIElementType.POPUP_INFO));
		}

		// Job 6: the dash runs its five sub-levels (world 1's first five levels) one after another on one timer;
		// the total against the dash's goal times gives the suns, and the best time is kept.
		[Fact]
		public void DashRunsFiveSubLevelsAgainstGoalTimes()
		{
			GameRun run = MapTests.ReturningToMap(OpenedByBonus18(8));
			MapTile m = Play(run, 8);
			RGame g = G;
			Assert.True(g.mode_speed_run);
			for (int sub = 0; sub < 5; sub++)
			{
				Aim(run);
				Assert.Equal(sub, g.sr_sub_level);
				Assert.Equal(sub, g.level_num);
				Jump(run, true);
				Jump(run, true);
				Assert.True(g.sr_times[sub] > 0f);
			}
			UntilEndMenu(run);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.WON_MENU));
			// The first goal time is the one for 4 suns, so a total under 14 gives 4 suns.
			Assert.Equal(new float[] { 14f, 24f, 28f, 35f }, g.dash_goal_times);
			float total = g.sr_times[0] + g.sr_times[1] + g.sr_times[2] + g.sr_times[3] + g.sr_times[4];
			Assert.Equal(total, g.sr_time_total, 3);
			Assert.True(total < g.dash_goal_times[0]);
			Assert.Equal(4, g.finish_stars);
			Assert.Equal(4, m.stars);
			Assert.True(m.complete);
			// Best is kept in hundredths, truncated: 12.345 s gives 1234.
			Assert.Equal((int)(total * 100f), m.best);
		}

		// A missed dash sub-level: the lost menu pays 25 gems a sub-level done and offers that sub-level again
		// for RESTART1_COST gems, the next restart costing 5 more.
		[Fact]
		public void DashMissedSubLevelRestartsAloneForGems()
		{
			GameRun run = MapTests.ReturningToMap(OpenedByBonus18(8));
			Play(run, 8);
			RGame g = G;
			Jump(run, true);
			Jump(run, true);
			long gems = g.gems_total;
			Jump(run, false);
			Jump(run, false);
			UntilEndMenu(run);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.LOST_MENU));
			Assert.Equal(1, g.sr_sub_level);
			// One sub-level done pays 25.
			Assert.Equal(gems + 25, g.gems_total);

			run.TapUI(BIG_LEFT);
			Assert.Equal(gems + 25 - 50, g.gems_total);
			Aim(run);
			Assert.Equal(1, g.level_num);
			Assert.Equal(1, g.sr_sub_level);
			Assert.Equal(1, g.sr_restarts);
			Assert.Equal(55, RGame.RESTART1_COST);
		}

		// Job 7: the first marathon: a short run gets no sun and leaves the tiles past it locked; its restart with four
		// jumps goes past the third goal distance, completing the tile, keeping the best distance, opening the next tile.
		[Fact]
		public void RelayDistanceAgainstGoalDistances()
		{
			GameRun run = MapTests.ReturningToMap(OpenedByBonus18(9));
			MapTile m = Play(run, 9);
			RGame g = G;
			MapTile next = g.map_manager.GetTypeTileByIndex(TileType.BONUS, 2);
			Assert.True(g.mode_relay);
			foreach (int jumps in new int[] { 1, 4 })
			{
				Cat c = Aim(run);
				for (int k = 0; k < jumps; k++)
				{
					// Each jump aims up and to the left of the cat. 240 frames let it land before
					// the next.
					TapLevel(c.position + new Vector2(-10f, 3f));
					run.Frames(240);
				}
				UntilEndMenu(run);
				Assert.True(g.ui_manager[1].TypeAlive(UIElementType.WON_MENU));
				Assert.Equal(new long[] { 700, 900, 1000, 1200 }, g.relay_goal_dists);
				Assert.Equal((int)g.relay_dist, m.best);
				if (jumps == 1)
				{
					Assert.True(g.relay_dist < 700f, "distance " + g.relay_dist);
					Assert.Equal(0, g.finish_stars);
					Assert.False(m.complete);
					Assert.False(next.unlocked);
					run.TapUI(BIG_LEFT);
				}
			}
			// Between the third and fourth goal distances (1000 and 1200): 3 suns.
			Assert.InRange(g.relay_dist, 1000f, 1200f);
			Assert.Equal(3, g.finish_stars);
			Assert.Equal(3, m.stars);
			Assert.True(m.complete);
			Assert.True(next.unlocked);
		}

		// Job 8: world 1's first gem rush (after the night world's last level) is played at night, one play used;
		// the burst ends it, paying the gems taken plus the rush bonus and opening the second rush.
		[Fact]
		public void GemRushPaysGemsAndBonus()
		{
			GameRun run = MapTests.ReturningToMap(RushOpen(1));
			MapTile m = Play(run, 122);
			RGame g = G;
			Assert.True(g.mode_rush);
			Assert.True(g.mode_dark);
			// One play today, used by this play.
			Assert.Equal(0, m.lives);
			long gems = g.gems_total;
			Cat c = Aim(run);
			TapLevel(c.position + new Vector2(-10f, 3f));
			run.Frames(45);
			// the boom button
			run.TapUI(new Vector2(RGame.UI_RIGHT - 84f, RGame.UI_BOTTOM - 88f));
			UntilEndMenu(run);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.WON_MENU));
			Assert.True(g.gems_level > 0);
			Assert.Equal(gems + g.gems_level + RGame.GEM_RUSH_BONUS, g.gems_total);
			Assert.True(m.complete);
			Assert.True(g.map_manager.GetLevelTileByIndex(191).unlocked);
		}

		// The dash (8) and the first relay (9) open when the bonus tile after level 7 is taken.
		static Action<RGame> OpenedByBonus18(int at)
		{
			return g =>
			{
				// Bonus tile 18, taken, opens the dash and the first relay.
				g.map_manager.GetTypeTileByIndex(TileType.BONUS, 18).complete = true;
				g.move_current_level = at;
			};
		}

		// The day worlds' sun locks and the first night lock broken, the night world's last level finished:
		// the first gem rush open with `plays` plays left today.
		static Action<RGame> RushOpen(int plays)
		{
			return g =>
			{
				for (int i = 0; i < 4; i++)
				{
					g.map_manager.GetTypeTileByIndex(TileType.STARLOCK, i).complete = true;
				}
				g.map_manager.GetTypeTileByIndex(TileType.CATLOCK, 0).complete = true;
				Finished(121, 122)(g);
				g.map_manager.GetLevelTileByIndex(122).lives = plays;
			};
		}
	}
}
