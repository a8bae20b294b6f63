// Test helper: starts the game through the Player example (Unity's part) and drives it with input.
using System;
using System.IO;
using Ralvelia;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvelia.Tests
{
	/// <summary>
	/// Player.Scene, Console input and the editors' folders are all static and shared, which is why
	/// test parallelization is disabled for the assembly.
	/// </summary>
	public class GameRun
	{
		public UnityManager manager;
		public string save_path;

		// the scene's game, a new one after Application.LoadLevel reloads the scene
		public RGame game { get { return Player.Scene.manager.game; } }

		// A fresh start with an empty save, or a restart on the save of an earlier run.
		public GameRun(string existing_save = null)
		{
			// With no save given, each run gets its own empty temp save folder. Passing an earlier
			// run's save_path restarts on what that run saved.
			save_path = existing_save ?? Directory.CreateTempSubdirectory("ralvelia-test-").FullName;
			manager = Player.Scene.Build(save_path);
		}

		public void Frames(int n)
		{
			Player.Scene.RunFrames(n, new string[0]);
		}

		// Runs frames until the state is reached; fails past the limit.
		public void RunUntil(GameState state, int limit = 1200)
		{
			// Stops at the limit. The assert then fails, showing the state that was actually
			// reached.
			for (int i = 0; i < limit && game.game_state != state; i++)
			{
				Frames(1);
			}
			Assert.Equal(state, game.game_state);
		}

		// Screen pixels of a point in UI space (the overlay camera's view, y down).
		public static Vector2 ScreenOfUI(Vector2 ui)
		{
			Camera overlay = GameObject.Find("Overlay Camera").GetComponent<Camera>();
			// Worked example: orthographicSize 360 on a 1280x720 screen makes the UI 640 wide each
			// side of 0. UI (0, 360) maps to pixel (640, 0), with y flipped because screen y goes
			// up.
			float aspect = (float)Screen.width / Screen.height;
			return new Vector2((ui.x / (overlay.orthographicSize * aspect) + 1f) * 0.5f * Screen.width, (-ui.y / overlay.orthographicSize + 1f) * 0.5f * Screen.height);
		}

		// A touch held for a few frames and released, as a tap on a UI point (the game reads touches: use_touch);
		// the game sees the release the frame after the touch ends, so that frame is run too.
		public void TapUI(Vector2 ui, int hold = 4)
		{
			Vector2 p = ScreenOfUI(ui);
			// hold + 2 frames: up to the touchup at frame + hold, then the frame in which the game
			// sees the release.
			Player.Scene.RunFrames(hold + 2, new string[] {
				Player.Scene.frame + " touchdown " + p.x + " " + p.y,
				(Player.Scene.frame + hold) + " touchup " + p.x + " " + p.y });
		}

		// Opens a main menu entry the menu handles but draws no button for (10-12 the editors, 13 the cat maker):
		// a tap on a point no button covers while the field a tap on the button sets (mouse_menu_selection) holds it.
		public void MainMenuEntry(int selection, GameState state)
		{
			RunUntil(GameState.GS_MAIN_MENU);
			// Waits for sub_state 1 before tapping; a tap sent earlier is not counted on.
			for (int i = 0; i < 300 && game.sub_state != 1; i++)
			{
				Frames(1);
			}
			Vector2 p = ScreenOfUI(new Vector2(-400f, 0f));
			string[] script = {
				Player.Scene.frame + " touchdown " + p.x + " " + p.y,
				(Player.Scene.frame + 4) + " touchup " + p.x + " " + p.y };
			// The field is set before every one of the six frames, touchdown through the frame
			// after the touchup at +4, so it holds on whichever frame the menu acts.
			for (int i = 0; i < 6; i++)
			{
				game.mouse_menu_selection = selection;
				Player.Scene.RunFrames(1, script);
			}
			RunUntil(state);
		}

		// On the map: a tap where DrawMap puts the level tile's button, then until its level plays.
		public void PlayTile(int index)
		{
			MapTile m = game.map_manager.GetLevelTileByIndex(index);
			// -194 is the same offset MapTests.TileUI writes as -191 - 3.
			TapUI(new Vector2(m.pos_x * UIElement.MAP_SZ - UIElement.MAP_DEFAULT_X_OFFSET - game.scroll_map_view, m.pos_y * UIElement.MAP_SZ - 194f));
			RunUntil(GameState.GS_GAMEPLAY, 200);
		}

		// From the map: its back button to the main menu, then the back key and EXIT, which saves.
		public void QuitFromMap()
		{
			RunUntil(GameState.GS_MAP, 300);
			Frames(30);
			TapUI(new Vector2(RGame.UI_LEFT + UIElement.TITLE_GAP_TOP, RGame.UI_BOTTOM - UIElement.TITLE_GAP_TOP));
			RunUntil(GameState.GS_MAIN_MENU, 200);
			Frames(30);
			// The back key opens the exit prompt. EXIT sits at UI (0, 155).
			Player.Scene.RunFrames(3, new string[] { Player.Scene.frame + " keydown Escape", (Player.Scene.frame + 1) + " keyup Escape" });
			TapUI(new Vector2(0f, 155f));
		}
	}
}
