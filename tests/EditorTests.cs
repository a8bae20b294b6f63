using System;
using System.IO;
using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	// Job 17: the editors, opened from the main menu. Their SAVE/LOAD buttons ask the Unity editor's file panels,
	// answered here on standard input. Files go to a temp assets folder: the editors' folders and
	// Application.dataPath (where Resources loads from) point there while saving and loading, and are put back after.
	public class EditorTests
	{
		static string TempAssets()
		{
			// Each call makes a new folder, so no test reads files another test saved. The three
			// subfolders are created up front because the editors save straight into them.
			string path = Directory.CreateTempSubdirectory("ralvelia-assets-").FullName;
			foreach (string dir in new string[] { "Levels", "Props", "BG" })
			{
				Directory.CreateDirectory(Path.Combine(path, "Resources", dir));
			}
			return path;
		}

		// Loads through Resources from the temp assets folder.
		static void LoadFrom(string assets, System.Action load)
		{
			// The real path is kept so it can be put back. Everything outside `load` must still
			// read the game's own Resources.
			string data_path = Application.dataPath;
			Application.dataPath = assets;
			// The finally puts the path back even when the load or an assert inside it throws.
			// Otherwise later tests would load from this temp folder.
			try
			{
				load();
			}
			finally
			{
				Application.dataPath = data_path;
			}
		}

		// A tap on an editor button whose file panel reads `answer` (a file name, or "" to cancel).
		static void TapAnswering(GameRun run, Vector2 ui, string answer)
		{
			// A new reader for every tap, so a panel never reads an answer meant for an earlier
			// one. An empty answer gives an empty line, which the panel takes as cancel.
			Console.SetIn(new StringReader(answer + "\n"));
			run.TapUI(ui);
		}

		// A tap at a UI point with keys held around it.
		static void TapWithKeys(Vector2 ui, params string[] keys)
		{
			Vector2 p = GameRun.ScreenOfUI(ui);
			int f = Player.Scene.frame;
			// Two entries for the touch plus two per key. Shift+H, for example, takes 6.
			string[] script = new string[keys.Length * 2 + 2];
			// The touch goes down at f and up at f+4. Each key goes down at f+1 and up at f+6, so
			// it is held on both sides of the tap.
			script[0] = f + " touchdown " + p.x + " " + p.y;
			script[1] = (f + 4) + " touchup " + p.x + " " + p.y;
			for (int i = 0; i < keys.Length; i++)
			{
				script[2 + i * 2] = (f + 1) + " keydown " + keys[i];
				script[3 + i * 2] = (f + 6) + " keyup " + keys[i];
			}
			// Seven frames cover f to f+6, the last keyup.
			Player.Scene.RunFrames(7, script);
		}

		// A drag from one UI point to another with a key (or the right button) held during it.
		static void DragWithKey(Vector2 from, Vector2 to, string key)
		{
			Vector2 a = GameRun.ScreenOfUI(from), b = GameRun.ScreenOfUI(to);
			int f = Player.Scene.frame;
			// The key goes down after the touch and comes up before the release, so it is held
			// through the whole move. Ten frames run past the touchup at f+7.
			Player.Scene.RunFrames(10, new string[] {
				f + " touchdown " + a.x + " " + a.y,
				(f + 1) + " keydown " + key,
				(f + 3) + " touchmove " + b.x + " " + b.y,
				(f + 5) + " keyup " + key,
				(f + 7) + " touchup " + b.x + " " + b.y });
		}

		// Level editor: places an item, a cat, a prop, a line, the camera limits and a keyframe, saves the level
		// (a cancelled panel saves nothing), and a fresh start's editor loads it back whole.
		[Fact]
		public void LevelEditorSavesWhatIsPlaced()
		{
			// FG_DIR is static, so it is put back in the finally for the tests that follow.
			string fg_dir = LevelFG.FG_DIR;
			string assets = TempAssets();
			try
			{
				LevelFG.FG_DIR = Path.Combine(assets, "Resources", "Levels") + "/";
				GameRun run = new GameRun();
				RGame g = run.game;
				run.MainMenuEntry(10, GameState.GS_EDITOR_LEVEL);
				run.Frames(2);

				// The mode buttons run along y -300 from x -405, 105 apart: GEOM, DEC, OBJ, CAM.
				// OBJ mode: the right column lists item types from y -75 and cat types beside them, 21 apart;
				// Alt+tap places the chosen one where the tap lands (about UI / 10 in the level at the start camera).
				run.TapUI(new Vector2(-195f, -300f));
				// Rows are 21 apart. A type with index 2, for example, sits at y -75 + 42 = -33.
				run.TapUI(new Vector2(295f, -75f + 21f * (int)ItemType.CAGE));
				TapWithKeys(new Vector2(0f, 0f), "LeftAlt");
				run.TapUI(new Vector2(405f, -75f + 21f * (int)CatType.TIGER));
				TapWithKeys(new Vector2(100f, 50f), "LeftAlt");
				// LOAD NEW PROP: the chosen prop at the view's centre
				TapAnswering(run, new Vector2(350f, -110f), "quad_rock1");
				// Taken now, because the prop lands at the view's centre at the time of the tap.
				// The loaded prop must match it.
				Vector2 prop_pos = g.camera.screen_center;
				// The new prop becomes the selection, and obj_selected indexes the prop array.
				Assert.Equal(0, g.obj_type_selected);
				Assert.Equal("quad_rock1", g.prop_manager.prop[g.obj_selected].prop_name);

				// GEOM mode, layer > twice to the line layer: L at two taps draws a line
				run.TapUI(new Vector2(-405f, -300f));
				// Two taps on layer > bring the active layer to 1, the line layer.
				run.TapUI(new Vector2(405f, -300f));
				run.TapUI(new Vector2(405f, -300f));
				Assert.Equal(1, g.bg_active_layer);
				TapWithKeys(new Vector2(-100f, 100f), "L");
				TapWithKeys(new Vector2(100f, 100f), "L");
				// camera limits: shift+H top left, shift+J bottom right
				TapWithKeys(new Vector2(-200f, -150f), "LeftShift", "H");
				TapWithKeys(new Vector2(200f, 150f), "LeftShift", "J");

				// CAM mode: FADE TYPE, then SET CURRENT enables keyframe 0 at the camera
				run.TapUI(new Vector2(-90f, -300f));
				run.TapUI(new Vector2(350f, -105f));
				run.TapUI(new Vector2(350f, 5f));
				Assert.True(g.keyframe_manager.enabled[0]);
				// The cat's tap at UI (100, 50) lands at (10, 5) in the level, i.e. UI / 10.
				Assert.True((g.cat_manager.cat[0].position - new Vector2(10f, 5f)).magnitude < 0.1f);
				// The two L taps are 200 UI apart in x and 0 in y, so the line spans 20 in x.
				Assert.True((g.line_manager.line[0].p1 - g.line_manager.line[0].p2 - new Vector2(20f, 0f)).magnitude < 0.1f);

				// Captured before saving so they can be compared whole after the load. The top
				// left tap at UI (-200, -150) gives negative limits and the bottom right tap gives
				// positive ones.
				float[] limits = { g.camera.limit_top, g.camera.limit_left, g.camera.limit_bottom, g.camera.limit_right };
				Assert.True(limits[0] < 0f && limits[1] < 0f && limits[2] > 0f && limits[3] > 0f);
				// SAVE LEVEL and LOAD LEVEL are at the bottom left
				TapAnswering(run, new Vector2(-350f, 300f), "");
				Assert.Empty(Directory.GetFiles(LevelFG.FG_DIR));
				TapAnswering(run, new Vector2(-350f, 300f), "test_level");
				Assert.Equal("test_level", g.level_fg.fg_editor_name);
				// The load reads props through Resources from the temp assets folder. This copy
				// puts the level's rock there. Application.dataPath is still the real one at this
				// point.
				File.Copy(Path.Combine(Application.dataPath, "Resources", "Props", "quad_rock1.bytes"), Path.Combine(assets, "Resources", "Props", "quad_rock1.bytes"));

				GameRun fresh = new GameRun();
				RGame h = fresh.game;
				fresh.MainMenuEntry(10, GameState.GS_EDITOR_LEVEL);
				// Only the load runs with dataPath on the temp folder.
				LoadFrom(assets, () => TapAnswering(fresh, new Vector2(-350f, 265f), "test_level"));
				Assert.Equal("test_level", h.level_fg.fg_editor_name);
				// The counts are recomputed before they are read.
				h.prop_manager.UpdateCount();
				h.item_manager.UpdateCount();
				h.cat_manager.UpdateCount();
				h.line_manager.UpdateCount();
				Assert.Equal(1, h.prop_manager.num_props);
				Assert.Equal("quad_rock1", h.prop_manager.prop[0].prop_name);
				Assert.Equal(prop_pos, h.prop_manager.prop[0].position);
				Assert.Equal(1, h.item_manager.num_items);
				Assert.Equal(ItemType.CAGE, h.item_manager.item[0].type);
				Assert.Equal(g.item_manager.item[0].position, h.item_manager.item[0].position);
				Assert.Equal(1, h.cat_manager.num_cats);
				Assert.Equal(CatType.TIGER, h.cat_manager.cat[0].type);
				Assert.Equal(g.cat_manager.cat[0].position, h.cat_manager.cat[0].position);
				Assert.Equal(1, h.line_manager.num_lines);
				Assert.Equal(g.line_manager.line[0].p1, h.line_manager.line[0].p1);
				Assert.Equal(g.line_manager.line[0].p2, h.line_manager.line[0].p2);
				Assert.Equal(limits, new float[] { h.camera.limit_top, h.camera.limit_left, h.camera.limit_bottom, h.camera.limit_right });
				Assert.True(h.keyframe_manager.enabled[0]);
				Assert.Equal(KeyframeFade.FADE_BOTH, h.keyframe_manager.fade[0]);
				Assert.Equal(g.keyframe_manager.scale[0], h.keyframe_manager.scale[0]);
			}
			finally
			{
				// Restored even when an assert fails.
				LevelFG.FG_DIR = fg_dir;
			}
		}

		// Level editor, DEC mode (its tab at x -300): ADD NEW refills a deleted decorator's slot and selects the one it adds.
		[Fact]
		public void DecoratorAddedAfterADeleteIsSelected()
		{
			GameRun run = new GameRun();
			LevelFG fg = run.game.level_fg;
			run.MainMenuEntry(10, GameState.GS_EDITOR_LEVEL);
			run.Frames(2);
			run.TapUI(new Vector2(-300f, -300f));
			// the right column: ADD NEW at y -215, DELETE at y -110
			run.TapUI(new Vector2(350f, -215f));
			run.TapUI(new Vector2(350f, -215f));
			run.TapUI(new Vector2(350f, -110f));
			run.TapUI(new Vector2(350f, -215f));
			run.TapUI(new Vector2(350f, -215f));
			// Which array the editor fills depends on decorator_fg.
			Decorator[] decs = run.game.decorator_fg ? fg.fg_dec : fg.bg_dec;
			// Four adds minus one delete leave three alive. Slots 0 to 2 alive and slot 3 empty
			// show that the deleted slot was refilled, not skipped.
			Assert.Equal(new bool[] { true, true, true, false }, new bool[] { decs[0].alive, decs[1].alive, decs[2].alive, decs[3].alive });
			Assert.Equal(1, run.game.obj_selected);
		}

		// Background editor: layer speed, floater, hue (Q + drag) and texture edited, saved, and loaded back by a fresh start.
		[Fact]
		public void BackgroundEditorSavesBackground()
		{
			// BG_DIR is static and is put back in the finally.
			string bg_dir = LevelBG.BG_DIR;
			string assets = TempAssets();
			try
			{
				LevelBG.BG_DIR = Path.Combine(assets, "Resources", "BG") + "/";
				GameRun run = new GameRun();
				LevelBG bg = run.game.level_bg;
				run.MainMenuEntry(11, GameState.GS_EDITOR_BG);
				run.Frames(2);
				// Hue before the Q drag, so the drag can be shown to raise it.
				float hue = HSBColor.FromColor(bg.color).h;
				run.TapUI(new Vector2(405f, -300f));	// layer >: BG0
				run.TapUI(new Vector2(-295f, -90f));	// SPD UP
				run.TapUI(new Vector2(-295f, 195f));	// floater NEXT
				DragWithKey(new Vector2(0f, 0f), new Vector2(100f, 0f), "Q");
				TapAnswering(run, new Vector2(-350f, -160f), "W1SCROLL1");	// SELECT TEXTURE
				Assert.Equal(0.05f, bg.layer_speed[0], 4);
				Assert.Equal(FloaterType.GLOW_DN, bg.floater);
				Assert.True(HSBColor.FromColor(bg.color).h > hue);
				Assert.Equal("W1SCROLL1", bg.layer_geometry[0].tex_name);
				TapAnswering(run, new Vector2(-350f, 300f), "test_bg");		// SAVE

				GameRun fresh = new GameRun();
				LevelBG loaded = fresh.game.level_bg;
				fresh.MainMenuEntry(11, GameState.GS_EDITOR_BG);
				// The fresh start's floater is GLOW_UP. GLOW_DN after the load can only come from
				// the saved file.
				Assert.Equal(FloaterType.GLOW_UP, loaded.floater);
				LoadFrom(assets, () => TapAnswering(fresh, new Vector2(-350f, 265f), "test_bg"));	// LOAD
				Assert.Equal("test_bg", loaded.bg_editor_name);
				Assert.Equal("W1SCROLL1", loaded.layer_geometry[0].tex_name);
				Assert.Equal(bg.layer_speed, loaded.layer_speed);
				Assert.Equal(FloaterType.GLOW_DN, loaded.floater);
				Assert.Equal(bg.color, loaded.color);

				// BACK must still lead out of the editor after a load.
				fresh.TapUI(new Vector2(0f, 300f));		// BACK
				fresh.RunUntil(GameState.GS_MAIN_MENU);
			}
			finally
			{
				LevelBG.BG_DIR = bg_dir;
			}
		}

		// Prop editor: a prop's geometry moved with a right-button drag and its type changed, saved, and loaded back
		// by a fresh start.
		[Fact]
		public void PropEditorSavesGeometry()
		{
			// PROP_DIR is static and is put back in the finally.
			string prop_dir = GeometryEditor.PROP_DIR;
			string assets = TempAssets();
			try
			{
				GeometryEditor.PROP_DIR = Path.Combine(assets, "Resources", "Props") + "/";
				GameRun run = new GameRun();
				GeometryEditor ge = run.game.g_editor;
				run.MainMenuEntry(12, GameState.GS_EDITOR_PROP);
				run.Frames(2);
				// LOAD and SAVE are at the bottom left; the rock is chosen in the game's own props
				TapAnswering(run, new Vector2(-350f, 265f), Path.Combine(Application.dataPath, "Resources", "Props", "quad_rock1.bytes"));
				Assert.Equal("quad_rock1", ge.g_editor_name);
				// A copy, because the same array is checked again after the drag.
				Vector2[] verts = (Vector2[])ge.coll_verts.Clone();
				run.TapUI(new Vector2(350f, 300f));		// type NEXT
				// Mouse1 is the right button. A drag of UI (100, 40) moves the quad by (10, 4).
				DragWithKey(new Vector2(0f, 0f), new Vector2(100f, 40f), "Mouse1");
				Assert.Equal(PropType.ROCK_HARD, ge.prop_type);
				Assert.True((ge.ge_quad.pos - new Vector2(10f, 4f)).magnitude < 0.1f);
				// The collision vertices follow the quad: each one is shifted by the quad's
				// position.
				Assert.True((ge.coll_verts[0] - verts[0] - ge.ge_quad.pos).magnitude < 0.001f);
				TapAnswering(run, new Vector2(-350f, 300f), "test_prop");

				GameRun fresh = new GameRun();
				GeometryEditor loaded = fresh.game.g_editor;
				fresh.MainMenuEntry(12, GameState.GS_EDITOR_PROP);
				// The load reads through Resources, so it runs with dataPath on the temp folder.
				LoadFrom(assets, () => TapAnswering(fresh, new Vector2(-350f, 265f), "test_prop"));
				Assert.Equal("test_prop", loaded.g_editor_name);
				Assert.True(loaded.use_quad);
				Assert.Equal(PropType.ROCK_HARD, loaded.prop_type);
				Assert.Equal(ge.ge_quad.pos, loaded.ge_quad.pos);
				Assert.Equal(ge.coll_verts, loaded.coll_verts);
			}
			finally
			{
				GeometryEditor.PROP_DIR = prop_dir;
			}
		}
	}
}
