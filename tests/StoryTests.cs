using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	// Job 14: story pages (GS_STORY).
	public class StoryTests
	{
		// DrawStoryNextButton: bottom right
		static Vector2 NextButton { get { return new Vector2(RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL); } }

		// A fresh start, then PLAY (DrawMainMenu: the large button at (0, 200)): the first story comes before the first level.
		static GameRun FirstStory()
		{
			GameRun run = new GameRun();
			run.RunUntil(GameState.GS_MAIN_MENU, 600);
			for (int i = 0; i < 300 && run.game.sub_state != 1; i++)
			{
				run.Frames(1);
			}
			Assert.True(run.game.first_story);
			run.TapUI(new Vector2(0f, 200f));
			run.RunUntil(GameState.GS_STORY, 300);
			return run;
		}

		// Any tap brings up the next button; tapping it ends the story.
		static void Skip(GameRun run)
		{
			run.TapUI(Vector2.zero);
			Assert.True(run.game.ui_manager[1].TypeAlive(UIElementType.STORY_NEXT_BUTTON));
			run.Frames(30);
			run.TapUI(NextButton);
		}

		// The first story: its pages follow one another, NEXT skips the rest and the first level starts,
		// with the device's sleep timeout (its system setting) as it was before the story.
		[Fact]
		public void FirstStoryPlaysThenStartsTheFirstLevel()
		{
			Screen.sleepTimeout = -2;
			GameRun run = FirstStory();
			Assert.Equal(-1, Screen.sleepTimeout);
			Assert.Equal(0, run.game.story_index);
			Assert.Equal(0, run.game.story_page);
			for (int i = 0; i < 1200 && run.game.story_page == 0; i++)
			{
				run.Frames(1);
			}
			Assert.Equal(1, run.game.story_page);

			Skip(run);
			run.RunUntil(GameState.GS_GAMEPLAY, 300);
			Assert.False(run.game.first_story);
			Assert.True(run.game.map_manager.GetTypeTileByIndex(TileType.STORY, 0).complete);
			Assert.Equal(-2, Screen.sleepTimeout);
		}

		// The story tile on the map plays the story again, to its last page, and returns to the map.
		[Fact]
		public void StoryTileOnTheMapPlaysAndReturnsToTheMap()
		{
			GameRun run = FirstStory();
			Skip(run);
			run.RunUntil(GameState.GS_GAMEPLAY, 300);
			// the first level's intros pause the game: Escape closes them
			for (int i = 0; i < 600; i++)
			{
				if (run.game.paused && run.game.pause_tutorial && run.game.pause_state == 1)
				{
					Player.Scene.RunFrames(2, new string[] { Player.Scene.frame + " keydown Escape", (Player.Scene.frame + 1) + " keyup Escape" });
				}
				run.Frames(1);
			}
			// DrawGameUI: pause below the top left corner; DrawPauseMenu: the map at the bottom right
			run.TapUI(new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_TOP + UIElement.BTN_CORNER_SMALL + 105f));
			run.Frames(60);
			run.TapUI(NextButton);
			run.RunUntil(GameState.GS_MAP, 600);
			run.Frames(60);

			// DrawMap: a tile at its map cell, the icon 3 up
			RGame game = run.game;
			MapTile tile = game.map_manager.GetTypeTileByIndex(TileType.STORY, 0);
			run.TapUI(new Vector2(tile.pos_x * UIElement.MAP_SZ - UIElement.MAP_DEFAULT_X_OFFSET - game.scroll_map_view, tile.pos_y * UIElement.MAP_SZ - 191f - 3f));
			run.RunUntil(GameState.GS_STORY, 300);
			Assert.Equal(0, run.game.story_index);
			Assert.False(run.game.first_story);

			int pages = 1;
			for (int i = 0; i < 6000 && run.game.game_state == GameState.GS_STORY; i++)
			{
				int page = run.game.story_page;
				run.Frames(1);
				pages += run.game.story_page != page ? 1 : 0;
			}
			Assert.Equal(run.game.story_page_max, pages);
			Assert.Equal(GameState.GS_MAP, run.game.game_state);
		}
	}
}
