using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	// Job 4: night levels (the DARK filter) and the night pop-up.
	public class NightTests
	{
		// A returning player past the first night lock (progress set on a first run's fields, far too many levels to
		// play by taps: the first four worlds' sun locks broken, the stories seen, the lock's two cats upgraded, which
		// breaks it and opens the first night tile); the map opens on that tile and a tap on it loads it.
		static GameRun FirstNightLevel()
		{
			GameRun first = new GameRun();
			RGame g = first.game;
			g.map_manager.GetTypeTileByIndex(TileType.STORY, 0).complete = true;
			g.map_manager.GetTypeTileByIndex(TileType.STORY, 1).complete = true;
			for (int i = 0; i < 4; i++)
			{
				g.map_manager.GetTypeTileByIndex(TileType.STARLOCK, i).complete = true;
			}
			g.unlock_manager.unlock_complete[(int)UnlockTypes.CAT_SHORTHAIR] = true;
			g.unlock_manager.unlock_complete[(int)UnlockTypes.CAT_BOBCAT] = true;
			MapTile night_lock = g.map_manager.GetTypeTileByIndex(TileType.CATLOCK, 0);
			night_lock.complete = night_lock.passed = night_lock.tutorial_complete = true;
			g.map_manager.GetLevelTileByIndex(107).unlocked = true;
			g.move_current_level = 107;
			// The new GameRun below loads this save, so the level is reached as a returning player
			// would reach it. The first run is only used to write the file.
			g.SaveToDevice();

			GameRun run = new GameRun(first.save_path);
			run.RunUntil(GameState.GS_MAIN_MENU);
			run.Frames(30);
			run.TapUI(new Vector2(0f, 200f));
			run.RunUntil(GameState.GS_MAP, 200);
			// The 90 frames let the map settle on the night tile, so the scroll_map_view read
			// below is the final scroll.
			run.Frames(90);
			// DrawMap: a tile at its map cell, the icon 3 up
			RGame game = run.game;
			MapTile night = game.map_manager.GetLevelTileByIndex(107);
			run.TapUI(new Vector2(night.pos_x * UIElement.MAP_SZ - UIElement.MAP_DEFAULT_X_OFFSET - game.scroll_map_view, night.pos_y * UIElement.MAP_SZ - 191f - 3f));
			run.RunUntil(GameState.GS_GAMEPLAY, 200);
			return run;
		}

		// The first night tile plays world 1's first level with its DARK objects kept (two more suns: five), after the
		// night mode's pop-up; all five suns and the kittens complete it.
		[Fact]
		public void NightTileKeepsTheDarkSunsAndIsWonWithAllFive()
		{
			GameRun run = FirstNightLevel();
			RGame g = run.game;
			Assert.Equal(107, g.map_cur_tile.index);
			Assert.True(g.mode_dark);
			run.Frames(2);
			Assert.Equal(LevelFilter.DARK, g.level_filter);
			Assert.Equal(5, g.stars_level);
			Assert.Equal(2, g.kittens_level);

			// the night mode's pop-up pauses the level until its button is tapped
			for (int i = 0; i < 600 && !g.paused; i++)
			{
				run.Frames(1);
			}
			Assert.True(g.pause_tutorial);
			Assert.Equal(4, g.tutorial_type);
			run.Frames(30);
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.TUTORIAL));
			// WaitForCat closes the pop-up with the mode intro button (tutorial_type 4 is below
			// 7), which marks tutorial 4 complete.
			Cat c = PlayTests.WaitForCat(run);
			Assert.True(g.tutorial_complete[4]);
			// The two cats upgraded for the lock give four jumps, so ThreeTapRescue taps four
			// times here.
			Assert.Equal(4, c.blast_limit);

			PlayTests.ThreeTapRescue(run, c);
			PlayTests.ThreeTapRescue(run, PlayTests.WaitForCat(run));
			PlayTests.RunUntilEndMenu(run);
			Assert.True(g.won_level);
			Assert.Equal(5, g.finish_stars);
			Assert.True(g.finish_all_stars);
			Assert.True(g.map_cur_tile.complete);
			Assert.Equal(5, g.map_cur_tile.stars);
			Assert.True(g.map_manager.GetLevelTileByIndex(108).unlocked);
		}
	}
}
