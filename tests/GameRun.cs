// Test helper: starts the game through the Player example (Unity's part) and drives it with input.
using System;
using System.IO;
using Ralvelia;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvelia.Tests
{
	public class GameRun
	{
		public UnityManager manager;
		public string save_path;

		public RGame game { get { return manager.game; } }

		// A fresh start with an empty save, or a restart on the save of an earlier run.
		public GameRun(string existing_save = null)
		{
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
			float aspect = (float)Screen.width / Screen.height;
			return new Vector2((ui.x / (overlay.orthographicSize * aspect) + 1f) * 0.5f * Screen.width, (-ui.y / overlay.orthographicSize + 1f) * 0.5f * Screen.height);
		}

		// A mouse press held for a few frames and released, as a tap on a UI point.
		public void TapUI(Vector2 ui, int hold = 4)
		{
			Vector2 p = ScreenOfUI(ui);
			Player.Scene.RunFrames(hold + 1, new string[] {
				Player.Scene.frame + " mousedown " + p.x + " " + p.y,
				(Player.Scene.frame + hold) + " mouseup " + p.x + " " + p.y });
		}
	}
}
