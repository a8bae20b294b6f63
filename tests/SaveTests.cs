using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class SaveTests
	{
		static readonly Vector2 CORNER = new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL);

		// Job 18: an option changed in one run (music off; leaving the options menu saves) is there after a restart.
		[Fact]
		public void OptionSurvivesRestart()
		{
			GameRun first = new GameRun();
			first.RunUntil(GameState.GS_MAIN_MENU);
			first.Frames(30);
			first.TapUI(CORNER);
			first.RunUntil(GameState.GS_OPTIONS, 200);
			first.Frames(30);
			first.TapUI(new Vector2(225f, -UIElement.BTN_CORNER_SMALL * 2.75f));
			Assert.False(first.game.option_music);
			first.TapUI(CORNER);
			first.RunUntil(GameState.GS_MAIN_MENU, 200);
			first.Frames(5);

			GameRun second = new GameRun(first.save_path);
			Assert.False(second.game.option_music);
			Assert.False(second.game.audio.music_enabled);
			Assert.True(second.game.option_sfx);
		}

		// Quitting from the main menu (back key, then EXIT) saves the map: after a restart the first story and the
		// level played stay done, so play opens the map instead of the story.
		[Fact]
		public void QuitSavesMapProgress()
		{
			GameRun first = MapTests.FirstVisitToMap();
			first.TapUI(new Vector2(RGame.UI_LEFT + UIElement.TITLE_GAP_TOP, RGame.UI_BOTTOM - UIElement.TITLE_GAP_TOP));
			first.RunUntil(GameState.GS_MAIN_MENU, 200);
			first.Frames(30);
			Player.Scene.RunFrames(3, new string[] { Player.Scene.frame + " keydown Escape", (Player.Scene.frame + 1) + " keyup Escape" });
			Assert.Equal(9, first.game.sub_state);
			first.TapUI(new Vector2(0f, 155f));

			GameRun second = new GameRun(first.save_path);
			Assert.Equal(1, second.game.map_manager.GetLevelTileByIndex(1).played);
			Assert.True(second.game.map_manager.GetTypeTileByIndex(TileType.STORY, 0).complete);
			second.RunUntil(GameState.GS_MAIN_MENU);
			second.Frames(30);
			second.TapUI(new Vector2(0f, 200f));
			second.RunUntil(GameState.GS_MAP, 200);
		}
	}
}
