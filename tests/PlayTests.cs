using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	// Job 3: a day level (kitten rescue); job 9: the pause menu.
	public class PlayTests
	{
		// DrawGameUI: pause under the quick restart, top left; DrawGameCatBoomButton: bottom right
		internal static Vector2 PauseButton { get { return new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_TOP + UIElement.BTN_CORNER_SMALL + 105f); } }
		/// <summary>
		/// The boom button sits inset 84 from the right edge and 88 from the bottom.
		/// </summary>
		static Vector2 BoomButton { get { return new Vector2(RGame.UI_RIGHT - 84f, RGame.UI_BOTTOM - 88f); } }
		// DrawWonMenuButtons, DrawLostButtons, DrawPauseMenu: restart bottom left, map bottom right
		static Vector2 WonRestart { get { return new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - 60f); } }
		internal static Vector2 WonMap { get { return new Vector2(RGame.UI_RIGHT - 105f, RGame.UI_BOTTOM - 110f); } }
		static Vector2 LostRestart { get { return new Vector2(RGame.UI_LEFT + 105f, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_LARGE); } }
		static Vector2 PauseResume { get { return new Vector2(100f, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_LARGE); } }
		static Vector2 PauseRestart { get { return new Vector2(-100f, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_LARGE); } }
		static Vector2 PauseMap { get { return new Vector2(RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL); } }

		// A fresh start to the first level: PLAY (DrawMainMenu's large button), the first story skipped (a tap shows its next button).
		internal static GameRun FirstLevel()
		{
			GameRun run = new GameRun();
			run.RunUntil(GameState.GS_MAIN_MENU);
			run.Frames(30);
			run.TapUI(new Vector2(0f, 200f));
			run.RunUntil(GameState.GS_STORY, 300);
			run.Frames(30);
			run.TapUI(Vector2.zero);
			run.Frames(10);
			// The story's next button is in the same bottom right corner spot as the pause menu's
			// map button.
			run.TapUI(new Vector2(RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL));
			run.RunUntil(GameState.GS_GAMEPLAY, 300);
			return run;
		}

		// Until the active cat waits for the finger; the intros that pause the level are closed with their button
		// (DrawModeIntro: right of centre, DrawCatIntro: lower right).
		internal static Cat WaitForCat(GameRun run)
		{
			RGame g = run.game;
			// The cat is ready when play is running (sub_state 6), the cat waits for the finger
			// (micro_state 2), the jump-to-cat camera move is over and nothing pauses. The wait is
			// bounded at 1500 frames and checked by the assert below.
			for (int i = 0; i < 1500 && !(g.sub_state == 6 && g.micro_state == 2 && g.jump_to_cat_timer <= 0 && !g.paused); i++)
			{
				if (g.paused && g.pause_tutorial && g.pause_state == 1)
				{
					Assert.True(g.ui_manager[1].TypeAlive(UIElementType.TUTORIAL));
					// Cat intros (tutorial_type 7 and up) and mode intros put their close buttons
					// in different places.
					run.TapUI(g.tutorial_type >= 7 ? new Vector2(300f, 145f) : new Vector2(360f, UIElement.BTN_BOTTOM_LARGE));
				}
				run.Frames(1);
			}
			Assert.Equal(2, g.micro_state);
			// the camera settles on the cat
			run.Frames(30);
			return g.cat_manager.ActiveCat();
		}

		// Screen pixels of a point in the level, through the game camera onto the input box (as the game reads it, y down).
		static Vector2 ScreenOfLevel(RGame g, Vector2 level)
		{
			Camera cam = g.game_manager.camera_script.the_camera;
			// Rays through two opposite screen corners give the level points the screen spans, and
			// a point in between is mapped linearly. For example, with a.x = 0, b.x = 100 and a
			// 1000 px width, level x 25 maps to 250 px.
			Vector2 a = BoxHit(g, cam, Vector2.zero), b = BoxHit(g, cam, new Vector2(Screen.width, Screen.height));
			return new Vector2((level.x - a.x) / (b.x - a.x) * Screen.width, (level.y - a.y) / (b.y - a.y) * Screen.height);
		}

		static Vector2 BoxHit(RGame g, Camera cam, Vector2 screen)
		{
			RaycastHit hit;
			g.game_manager.box.Raycast(cam.ScreenPointToRay(screen), out hit, Mathf.Infinity);
			// y is negated to match the level's y-down coordinates.
			return new Vector2(hit.point.x, -hit.point.y);
		}

		// A finger on the level as a phone gives it: the touch and the mouse button Unity makes of it.
		internal static void FingerDown(GameRun run, Vector2 level)
		{
			Vector2 p = ScreenOfLevel(run.game, level);
			// Both events carry the current frame number so they are played in that frame, as a
			// phone's touch and Unity's mouse emulation arrive together.
			Player.Scene.RunFrames(1, new string[] { Player.Scene.frame + " touchdown " + p.x + " " + p.y, Player.Scene.frame + " mousedown " + p.x + " " + p.y });
		}

		internal static void FingerUp(GameRun run, Vector2 level)
		{
			Vector2 p = ScreenOfLevel(run.game, level);
			Player.Scene.RunFrames(2, new string[] { Player.Scene.frame + " touchup " + p.x + " " + p.y, Player.Scene.frame + " mouseup " + p.x + " " + p.y });
		}

		internal static void TapLevel(GameRun run, Vector2 level, int hold = 3)
		{
			FingerDown(run, level);
			// FingerDown already ran one frame, so the finger is down for `hold` frames in all.
			run.Frames(hold - 1);
			FingerUp(run, level);
		}

		// The cat jumps up from a finger under it, back down from a finger over it, and the tap after its last jump
		// (the third tap, or the fourth for an upgraded cat) bursts it by its cage (each level's cages are beside their cat).
		internal static void ThreeTapRescue(GameRun run, Cat c)
		{
			// +8 in y is under the cat (y down), which sends it up. The rest of the taps are over
			// it, so blast_limit taps are made in all. With blast_limit 3 that is one tap up and
			// two down.
			TapLevel(run, c.position + new Vector2(0f, 8f));
			for (int i = 1; i < c.blast_limit; i++)
			{
				TapLevel(run, c.position - new Vector2(0f, 8f));
			}
			RunWhileAlive(run, c);
		}

		internal static void RunWhileAlive(GameRun run, Cat c, int limit = 1500)
		{
			for (int i = 0; i < limit && c.alive; i++)
			{
				run.Frames(1);
			}
			Assert.False(c.alive);
		}

		internal static void RunUntilEndMenu(GameRun run)
		{
			RGame g = run.game;
			// sub_state 8 with pause_state 1 means the won or lost menu is up. The 60 frames let
			// it finish opening before taps.
			for (int i = 0; i < 3000 && !(g.sub_state == 8 && g.pause_state == 1); i++)
			{
				run.Frames(1);
			}
			Assert.Equal(1, g.pause_state);
			run.Frames(60);
		}

		// Job 3: the first level played by taps: hold to aim, release to jump, taps in the air, the boom button;
		// the bursts free the kittens and take the suns and gems; the won menu counts them and the progress is saved.
		[Fact]
		public void FirstLevelRescuedByTapsIsWonAndSaved()
		{
			GameRun run = FirstLevel();
			RGame g = run.game;
			long gems_before = g.gems_total;
			Cat c = WaitForCat(run);
			Assert.Equal(2, g.kittens_level);
			// the level file's two night (DARK) suns are left out by day
			Assert.Equal(3, g.stars_level);

			// holding shows the pusher; the release sends the cat off and lights its fuse
			FingerDown(run, c.position + new Vector2(0f, 8f));
			run.Frames(3);
			Assert.True(g.show_pusher);
			Assert.False(c.flying);
			FingerUp(run, c.position + new Vector2(0f, 8f));
			Assert.True(c.flying);
			Assert.Equal(1, c.blasts);
			Assert.Equal(3, g.micro_state);
			Assert.True(c.position.y < 16f);
			Assert.True(c.timer < c.timer_default);
			TapLevel(run, c.position - new Vector2(0f, 8f));
			TapLevel(run, c.position - new Vector2(0f, 8f));
			RunWhileAlive(run, c, 60);
			// the burst's smoke and ring
			Assert.Contains(g.pm_main.particle, p => p.alive);
			Assert.Contains(g.pm_ring.ring, r => r.alive);
			Assert.Equal(1, g.kittens_level);
			Assert.Equal(1, g.item_manager.NumItemType(ItemType.CAGE));
			Assert.Equal(1, g.item_manager.NumItemType(ItemType.KITTEN));
			Assert.Equal(2, g.stars_level);
			Assert.True(g.gems_level > 0);

			// the second cat: one jump up, then the boom button as it comes down by its cage
			c = WaitForCat(run);
			TapLevel(run, c.position + new Vector2(0f, 8f));
			float start_y = c.position.y;
			// The wait breaks once the cat is falling back to within 6 of the height it jumped
			// from, beside its cage. It is bounded at 600 frames.
			for (int i = 0; i < 600 && !(c.body.LinearVelocity.Y > 0f && c.position.y > start_y - 6f); i++)
			{
				run.Frames(1);
			}
			run.TapUI(BoomButton, 2);
			Assert.False(c.alive);
			RunUntilEndMenu(run);
			// the bursts' rings have lived their time
			Assert.DoesNotContain(g.pm_ring.ring, r => r.alive);

			Assert.True(g.won_level);
			Assert.Equal(1L, g.achieve_manager.achieve_value[(int)AID.LEVEL_COMPLETED]);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.WON_MENU));
			Assert.Equal(3, g.finish_stars);
			Assert.True(g.map_cur_tile.complete);
			Assert.Equal(3, g.map_cur_tile.stars);
			Assert.True(g.map_manager.GetLevelTileByIndex(2).unlocked);
			// the menu's grand total: gems picked up, 15 a sun, 15 for all suns, 25 for the first completion
			Assert.True(g.finish_gems_collected > 0);
			int total = g.gb_amt[System.Array.IndexOf(g.gb_name, "GRAND TOTAL")];
			// Worked total: 3 suns × 15 = 45, plus 15 for all suns, plus 25 for the first
			// completion, giving 85 plus the gems picked up.
			Assert.Equal(g.finish_gems_collected + 3 * 15 + 15 + 25, total);
			Assert.True(g.gems_total >= gems_before + total);

			// to the map, back to the main menu and out (the back key, then EXIT), which saves
			run.TapUI(WonMap);
			run.QuitFromMap();

			GameRun again = new GameRun(run.save_path);
			MapTile first = again.game.map_manager.GetLevelTileByIndex(1);
			Assert.True(first.complete);
			Assert.Equal(3, first.stars);
			Assert.Equal(g.gems_total, again.game.gems_total);
			Assert.Equal(1L, again.game.achieve_manager.achieve_value[(int)AID.LEVEL_COMPLETED]);
		}

		// Jumps the cat away from its cage (a finger right of and under it) and lets the fuse burst it.
		static void JumpAwayUntilTheFuseBurns(GameRun run)
		{
			Cat c = WaitForCat(run);
			// +10 in x and +8 in y put the finger right of and under the cat, so it jumps up and
			// away to the left of its cage.
			TapLevel(run, c.position + new Vector2(10f, 8f));
			Assert.True(c.flying);
			RunWhileAlive(run, c, 900);
			// A timer at or below zero shows that the fuse, not a tap, burst the cat.
			Assert.True(c.timer <= 0f);
		}

		// The fuse bursts a cat no tap bursts; kittens left in their cages lose the level. On the first try of the
		// first level the tutorial shows the missed cage and starts the level again; later the lost menu comes,
		// the tile keeps its best, and its restart button plays the level again.
		[Fact]
		public void MissedKittensLoseTheLevel()
		{
			GameRun run = FirstLevel();
			RGame g = run.game;
			MapTile tile = g.map_cur_tile;
			JumpAwayUntilTheFuseBurns(run);
			JumpAwayUntilTheFuseBurns(run);
			for (int i = 0; i < 600 && g.sub_state != 10; i++)
			{
				run.Frames(1);
			}
			Assert.True(g.force_level_restart);
			Assert.True(g.ui_manager[0].TypeAlive(UIElementType.TUTORIAL_OVERLAY));
			Cat c = WaitForCat(run);
			Assert.Equal(2, g.kittens_level);
			Assert.Equal(2, g.item_manager.NumItemType(ItemType.CAGE));
			// Played twice: the first try and the tutorial's forced restart.
			Assert.Equal(2, tile.played);
			Assert.False(g.ui_manager[1].TypeAlive(UIElementType.LOST_MENU));

			// won, then again from the won menu's restart, and lost
			ThreeTapRescue(run, c);
			ThreeTapRescue(run, WaitForCat(run));
			RunUntilEndMenu(run);
			Assert.True(tile.complete);
			run.TapUI(WonRestart);
			JumpAwayUntilTheFuseBurns(run);
			JumpAwayUntilTheFuseBurns(run);
			RunUntilEndMenu(run);
			Assert.False(g.won_level);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.LOST_MENU));
			Assert.True(tile.complete);
			// A loss keeps the tile's best stars and completion.
			Assert.Equal(3, tile.stars);
			Assert.Equal(3, tile.played);

			run.TapUI(LostRestart);
			WaitForCat(run);
			Assert.Equal(GameState.GS_GAMEPLAY, g.game_state);
			Assert.Equal(2, g.kittens_level);
			Assert.Equal(4, tile.played);
		}

		// A burst by a bomb throws it; the blow lights its fuse and it goes off (world 1's first level: the second
		// cat's bomb lies right of its cage; the cat jumps right and the boom button bursts it between the two).
		[Fact]
		public void BurstSetsOffABomb()
		{
			GameRun run = FirstLevel();
			RGame g = run.game;
			ThreeTapRescue(run, WaitForCat(run));
			Cat c = WaitForCat(run);
			Item bomb = null;
			// Every slot is scanned and the last live small bomb is kept. This level has one; with
			// none, bomb stays null and the next line throws.
			for (int i = 0; i < ItemManager.MAX_ITEMS; i++)
			{
				if (g.item_manager.item[i].alive && g.item_manager.item[i].type == ItemType.BOMB_SMALL)
				{
					bomb = g.item_manager.item[i];
				}
			}
			Assert.False(bomb.bomb_active);
			// A finger left of the cat sends it right, toward the bomb.
			TapLevel(run, c.position + new Vector2(-8f, 0f));
			// The boom is timed for when the cat is still more than 5 left of the bomb, or after
			// 120 frames at most.
			for (int i = 0; i < 120 && c.position.x < bomb.position.x - 5f; i++)
			{
				run.Frames(1);
			}
			run.TapUI(BoomButton, 2);
			Assert.False(c.alive);
			Assert.Equal(0, g.kittens_level);
			Assert.Equal(0, g.item_manager.NumItemType(ItemType.CAGE));
			for (int i = 0; i < 300 && !bomb.bomb_active; i++)
			{
				run.Frames(1);
			}
			Assert.True(bomb.bomb_active);
			// The blow takes the bomb's hit points below zero, which is what lights it.
			Assert.True(bomb.hit_points < 0f);
			for (int i = 0; i < 600 && bomb.alive; i++)
			{
				run.Frames(1);
			}
			Assert.False(bomb.alive);
			Assert.Equal(0, g.item_manager.NumItemType(ItemType.BOMB_SMALL));
		}

		// Job 9: the pause button stops the level (the flying cat and its fuse stand still); the pause menu's
		// play button goes on, its restart plays the level again from the start, its map button leaves for the map.
		[Fact]
		public void PauseMenuResumesRestartsAndLeavesForTheMap()
		{
			GameRun run = FirstLevel();
			RGame g = run.game;
			ThreeTapRescue(run, WaitForCat(run));
			Assert.Equal(1, g.kittens_level);
			Cat c = WaitForCat(run);
			TapLevel(run, c.position + new Vector2(0f, 8f));

			run.TapUI(PauseButton);
			run.Frames(40);
			Assert.True(g.paused);
			Assert.False(g.pause_tutorial);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.PAUSE_MENU));
			Vector2 pos = c.position;
			float fuse = c.timer;
			run.Frames(30);
			// While paused, both the position and the fuse stay exactly the same over the 30
			// frames.
			Assert.Equal(pos, c.position);
			Assert.Equal(fuse, c.timer);

			run.TapUI(PauseResume);
			run.Frames(70);
			Assert.False(g.paused);
			Assert.NotEqual(pos, c.position);
			Assert.True(c.timer < fuse);

			run.TapUI(PauseButton);
			run.Frames(40);
			int played = g.map_cur_tile.played;
			run.TapUI(PauseRestart);
			c = WaitForCat(run);
			Assert.Equal(2, g.kittens_level);
			Assert.Equal(2, g.item_manager.NumItemType(ItemType.CAGE));
			Assert.False(c.flying);
			Assert.Equal(0, g.cats_used);
			// A restart counts as one more play of the tile.
			Assert.Equal(played + 1, g.map_cur_tile.played);

			run.TapUI(PauseButton);
			run.Frames(40);
			run.TapUI(PauseMap);
			run.RunUntil(GameState.GS_MAP, 200);
			Assert.False(g.paused);
		}
	}
}
