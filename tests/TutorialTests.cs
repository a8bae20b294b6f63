using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class TutorialTests
	{
		// DrawModeIntro's button (right of centre), DrawCatIntro's (lower right)
		static readonly Vector2 MODE_INTRO_OK = new Vector2(360f, UIElement.BTN_BOTTOM_LARGE);
		static readonly Vector2 CAT_INTRO_OK = new Vector2(300f, 145f);

		// until play pauses on an intro (the TUTORIAL element) of this type
		static void RunUntilIntro(GameRun run, TutorialType tt)
		{
			RGame g = run.game;
			for (int i = 0; i < 900 && !(g.paused && g.pause_tutorial && g.pause_state == 1); i++)
			{
				run.Frames(1);
			}
			Assert.True(g.ui_manager[1].TypeAlive(UIElementType.TUTORIAL));
			Assert.Equal((int)tt, g.tutorial_type);
			run.Frames(30);
		}

		// the tutorial overlay showing on the game's UI (not fading out), or -1
		static int Overlay(RGame g)
		{
			foreach (UIElement e in g.ui_manager[0].ui_element)
			{
				if (e.alive && !e.fade_die && e.type == UIElementType.TUTORIAL_OVERLAY)
				{
					return e.counter1;
				}
			}
			return -1;
		}

		// Job 20: the first day level pauses on its mode intro; its button closes it and marks it complete, then the
		// new cat's intro; play then shows the level's first overlay (tap and hold), which the finger's press replaces.
		// Out of the game (which saves), the intro stays seen after a restart: level 1 starts again without it.
		[Fact]
		public void FirstDayLevelIntroIsShownOnceAndSaved()
		{
			GameRun run = PlayTests.FirstLevel();
			RGame g = run.game;
			Assert.False(g.tutorial_complete[(int)TutorialType.MODE_KITTEN_RESCUE]);
			RunUntilIntro(run, TutorialType.MODE_KITTEN_RESCUE);
			Assert.Equal(-1, Overlay(g));
			run.TapUI(MODE_INTRO_OK);
			Assert.Equal(2, g.pause_state);
			Assert.True(g.tutorial_complete[(int)TutorialType.MODE_KITTEN_RESCUE]);
			RunUntilIntro(run, TutorialType.CAT_SHORTHAIR);
			run.TapUI(CAT_INTRO_OK);
			Cat c = PlayTests.WaitForCat(run);
			Assert.Equal((int)TutorialOverlay.T1_1_TAP_HOLD, Overlay(g));
			PlayTests.FingerDown(run, c.position + new Vector2(0f, 8f));
			run.Frames(3);
			Assert.True(g.show_pusher);
			Assert.Equal((int)TutorialOverlay.T1_1_RELEASE_TO_JUMP, Overlay(g));
			PlayTests.FingerUp(run, c.position + new Vector2(0f, 8f));

			// pause, map, back to the main menu and out (the back key, then EXIT)
			run.TapUI(PlayTests.PauseButton);
			run.Frames(40);
			run.TapUI(new Vector2(RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL));
			run.QuitFromMap();

			GameRun again = new GameRun(run.save_path);
			g = again.game;
			Assert.True(g.tutorial_complete[(int)TutorialType.MODE_KITTEN_RESCUE]);
			again.RunUntil(GameState.GS_MAIN_MENU);
			again.Frames(30);
			again.TapUI(new Vector2(0f, 200f));
			again.RunUntil(GameState.GS_MAP, 200);
			again.Frames(90);
			again.PlayTile(1);
			for (int i = 0; i < 900 && !(g.sub_state == 6 && g.micro_state == 2); i++)
			{
				Assert.False(g.paused);
				again.Frames(1);
			}
			Assert.Equal((int)TutorialOverlay.T1_1_TAP_HOLD, Overlay(g));
		}

		// Mode intros: the first dash, marathon, challenge and gem rush each pause on their own intro, marked seen,
		// and play then shows the mode's overlay.
		[Theory]
		[InlineData(8, TutorialType.MODE_TIME_TRIAL, TutorialOverlay.D1_1_PRESS_THIS)]
		[InlineData(9, TutorialType.MODE_MARATHON, TutorialOverlay.MX_MAXIMIZE_SPEED)]
		[InlineData(14, TutorialType.MODE_CHALLENGE, TutorialOverlay.CX_CHALLENGE_ATTEMPTS)]
		[InlineData(122, TutorialType.MODE_GEM_RUSH, TutorialOverlay.RX_RUSH_ATTEMPTS)]
		public void ModeIntroThenOverlay(int tile, TutorialType tt, TutorialOverlay overlay)
		{
			GameRun run = MapTests.ReturningToMap(g =>
			{
				// what opens the tile: the bonus after level 7 (dash, marathon), level 13 (challenge),
				// the locks up to the night world and its last level (gem rush)
				g.map_manager.GetTypeTileByIndex(TileType.BONUS, 18).complete = true;
				g.map_manager.GetLevelTileByIndex(13).complete = true;
				for (int i = 0; i < 4; i++)
				{
					g.map_manager.GetTypeTileByIndex(TileType.STARLOCK, i).complete = true;
				}
				g.map_manager.GetTypeTileByIndex(TileType.CATLOCK, 0).complete = true;
				g.map_manager.GetLevelTileByIndex(121).complete = true;
				g.move_current_level = tile;
			});
			run.PlayTile(tile);
			Assert.False(run.game.tutorial_complete[(int)tt]);
			RunUntilIntro(run, tt);
			run.TapUI(MODE_INTRO_OK);
			Assert.True(run.game.tutorial_complete[(int)tt]);
			PlayTests.WaitForCat(run);
			Assert.Equal((int)overlay, Overlay(run.game));
		}
	}
}
