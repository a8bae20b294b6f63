using System;
using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class MapTests
	{
		/// <summary>
		/// Main menu PLAY button.
		/// </summary>
		static readonly Vector2 PLAY = new Vector2(0f, 200f);

		// Main menu -> play. A first start shows the story instead (see FirstVisitToMap).
		static void TapPlay(GameRun run)
		{
			run.RunUntil(GameState.GS_MAIN_MENU);
			run.Frames(30);
			run.TapUI(PLAY);
		}

		// A first start: play shows the first story, skipping it starts level 1; its pause menu leads to the map.
		internal static GameRun FirstVisitToMap()
		{
			GameRun run = new GameRun();
			TapPlay(run);
			run.RunUntil(GameState.GS_STORY, 200);
			run.Frames(30);
			// The first tap on the story brings up its next button.
			run.TapUI(Vector2.zero);
			run.Frames(10);
			// a tap shows the story's next button, which skips it
			run.TapUI(new Vector2(RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL));
			run.RunUntil(GameState.GS_GAMEPLAY, 300);
			run.Frames(60);
			// the pause button, then the pause menu's map button
			run.TapUI(new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_TOP + UIElement.BTN_CORNER_SMALL + 105f));
			run.Frames(40);
			run.TapUI(new Vector2(RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL));
			run.RunUntil(GameState.GS_MAP, 300);
			run.Frames(30);
			return run;
		}

		// A returning player: progress set on a first run's fields (far too many levels to play by taps in a test: the first
		// story seen, then what `progress` sets), saved by the game; the restart on that save opens the map from the main menu.
		internal static GameRun ReturningToMap(Action<RGame> progress)
		{
			GameRun first = new GameRun();
			// The first story is marked seen, so PLAY on the restart opens the map, not the story.
			first.game.map_manager.GetTypeTileByIndex(TileType.STORY, 0).complete = true;
			progress(first.game);
			// Written to first.save_path, which the restart then loads.
			first.game.SaveToDevice();
			GameRun run = new GameRun(first.save_path);
			TapPlay(run);
			run.RunUntil(GameState.GS_MAP, 200);
			run.Frames(90);
			return run;
		}

		// Where DrawMap puts a tile's button in UI space.
		static Vector2 TileUI(RGame g, MapTile m)
		{
			return new Vector2(m.pos_x * UIElement.MAP_SZ - UIElement.MAP_DEFAULT_X_OFFSET - g.scroll_map_view, m.pos_y * UIElement.MAP_SZ - 191f - 3f);
		}

		// Job 2: on the map a locked tile doesn't answer a tap; an unlocked level tile loads its level.
		[Fact]
		public void TapOnUnlockedTileLoadsItsLevel()
		{
			GameRun run = FirstVisitToMap();
			RGame g = run.game;
			// Level tile 1 is the game's world 0, level 0, as the asserts below show.
			MapTile first = g.map_manager.GetLevelTileByIndex(1);
			MapTile next = g.map_manager.GetLevelTileByIndex(2);
			Assert.True(first.unlocked);
			Assert.False(next.unlocked);

			run.TapUI(TileUI(g, next));
			run.Frames(90);
			Assert.Equal(GameState.GS_MAP, g.game_state);
			// A locked tile leaves the map in its idle sub-state, and its play count untouched.
			Assert.Equal(1, g.sub_state);
			Assert.Equal(0, next.played);

			run.TapUI(TileUI(g, first));
			run.RunUntil(GameState.GS_GAMEPLAY, 120);
			Assert.Equal(2, first.played);
			Assert.Equal(1, g.move_current_level);
			Assert.Equal(0, g.world_num);
			Assert.Equal(0, g.level_num);
		}

		// Scrolling: a drag moves the map; the arrow buttons go back to the start or on up to the next sun lock.
		[Fact]
		public void MapScrollsByDragAndArrows()
		{
			GameRun run = FirstVisitToMap();
			RGame g = run.game;
			Assert.Equal(0f, g.scroll_map_view);

			// A 400 UI right-to-left drag in 10 moves. Thirteen frames reach past the touchup at
			// +11.
			Vector2 a = GameRun.ScreenOfUI(new Vector2(200f, 80f)), b = GameRun.ScreenOfUI(new Vector2(-200f, 80f));
			string[] drag = new string[12];
			drag[0] = Player.Scene.frame + " touchdown " + a.x + " " + a.y;
			for (int i = 1; i < 11; i++)
			{
				Vector2 p = Vector2.Lerp(a, b, i / 10f);
				drag[i] = (Player.Scene.frame + i) + " touchmove " + p.x + " " + p.y;
			}
			drag[11] = (Player.Scene.frame + 11) + " touchup " + b.x + " " + b.y;
			Player.Scene.RunFrames(13, drag);
			run.Frames(60);
			Assert.True(g.scroll_map_view > 300f, "view " + g.scroll_map_view);

			// The left arrow. 150 frames let the scroll finish before the check.
			run.TapUI(new Vector2(RGame.UI_LEFT + 35f, RGame.UI_TOP + 100f));
			run.Frames(150);
			Assert.Equal(0f, g.scroll_map_view, 1f);

			run.TapUI(new Vector2(RGame.UI_RIGHT - 35f, RGame.UI_TOP + 100f));
			run.Frames(150);
			MapTile sun_lock = g.map_manager.GetTypeTileByIndex(TileType.STARLOCK, 0);
			// The right arrow stops three tiles short of the first sun lock.
			Assert.Equal(g.MapPosXToUI(sun_lock.pos_x) - 3 * UIElement.MAP_SZ, g.scroll_map_view, 1f);
		}

		// A sun lock (star lock) asks for its suns; with enough it breaks, opening the tiles past it and the next world.
		[Fact]
		public void SunLockBreaksOnlyWithEnoughSuns()
		{
			foreach (bool enough in new bool[] { false, true })
			{
				// Each case starts from its own fresh save.
				GameRun run = ReturningToMap(g =>
				{
					// the relay next to the lock played (which opens the lock's tile), with 3 suns on each level before it if enough
					MapTile relay = g.map_manager.GetLevelTileByIndex(25);
					relay.complete = relay.passed = true;
					relay.stars = 3;
					g.move_current_level = 25;
					// `enough` is in the loop condition, so the short case gives no suns beyond
					// the relay's.
					for (int i = 0; enough && i < MapManager.MAX_TILES; i++)
					{
						MapTile t = g.map_manager.tile[i];
						if (t.alive && t.type == TileType.LEVEL && t.pos_x < relay.pos_x)
						{
							t.complete = t.passed = true;
							t.stars = 3;
						}
					}
				});
				RGame game = run.game;
				MapTile sun_lock = game.map_manager.GetTypeTileByIndex(TileType.STARLOCK, 0);
				MapTile past = game.map_manager.GetTileByPos(sun_lock.pos_x + 1, sun_lock.pos_y);
				Assert.True(sun_lock.unlocked);
				// Checks that the setup gave the suns each case needs before the lock is tapped.
				Assert.Equal(enough, game.stars_total >= game.stars_locks[0]);

				run.TapUI(TileUI(game, sun_lock));
				run.Frames(5);
				Assert.Equal(enough, sun_lock.complete);
				Assert.Equal(enough, past.unlocked);
				Assert.Equal(enough ? 24 : 20, game.sub_state);
				Assert.Equal(!enough, game.ui_manager[1].TypeAlive(UIElementType.POPUP_STARLOCK_INFO));
				Assert.Equal(enough, game.ui_manager[1].TypeAlive(UIElementType.POPUP_INFO));
				MapTile next_lock = game.map_manager.GetTypeTileByIndex(TileType.STARLOCK, enough ? 1 : 0);
				// The scroll limit moves on to the next sun lock only when this one breaks.
				Assert.Equal(game.MapPosXToUI(next_lock.pos_x) - 3 * UIElement.MAP_SZ, game.MAP_SCROLL_MAX);
			}
		}

		// A night lock (cat lock) asks for two cat upgrades; buying them in its pop-up breaks it.
		[Fact]
		public void NightLockBreaksWhenItsCatsAreUpgraded()
		{
			GameRun run = ReturningToMap(g =>
			{
				// the first four worlds' sun locks broken and the story before the night lock seen; gems to spend
				for (int i = 0; i < 4; i++)
				{
					g.map_manager.GetTypeTileByIndex(TileType.STARLOCK, i).complete = true;
				}
				g.map_manager.GetTypeTileByIndex(TileType.STORY, 1).complete = true;
				g.move_current_level = 107;
				// Enough gems for both upgrades.
				g.gems_total = 100000;
			});
			RGame game = run.game;
			MapTile night_lock = game.map_manager.GetTypeTileByIndex(TileType.CATLOCK, 0);
			MapTile past = game.map_manager.GetTileByPos(night_lock.pos_x + 1, night_lock.pos_y);
			Assert.True(night_lock.unlocked);
			Assert.False(past.unlocked);

			run.TapUI(TileUI(game, night_lock));
			run.Frames(30);
			Assert.Equal(20, game.sub_state);
			Assert.True(game.ui_manager[1].TypeAlive(UIElementType.POPUP_BONUS_UNLOCKS));
			Assert.False(night_lock.complete);

			// the pop-up lists the short-hair's then the bobcat's upgrade, each with its UPGRADE button
			long gems = game.gems_total;
			// Rows 145 apart, each UPGRADE button 62 below its row's y.
			run.TapUI(new Vector2(210f, -55f + 62f));
			run.Frames(10);
			Assert.True(game.unlock_manager.unlock_complete[(int)UnlockTypes.CAT_SHORTHAIR]);
			Assert.False(night_lock.complete);
			run.TapUI(new Vector2(210f, 90f + 62f));
			run.Frames(10);
			Assert.True(night_lock.complete);
			Assert.True(past.unlocked);
			// The two upgrades' prices are unlock_gems 0 and 1, both taken.
			Assert.Equal(gems - game.unlock_manager.unlock_gems[0] - game.unlock_manager.unlock_gems[1], game.gems_total);
			Assert.True(game.ui_manager[1].TypeAlive(UIElementType.POPUP_INFO));
		}
	}
}
