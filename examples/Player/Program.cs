// Runs the game outside Unity, doing Unity's part and no more: the scene's objects, Start, then frames.
// Usage: Player [frames] [input script, or - for none] [save folder]
// Input script: a line per event, "frame what where", what being mousedown/mousemove/mouseup X Y,
// touchdown/touchmove/touchup X Y (screen pixels, from the bottom left) or keydown/keyup KEYCODE; # starts a comment.
using System;
using System.Globalization;
using System.IO;
using Ralvelia;
using UnityEngine;

namespace Player
{
	public static class Scene
	{
		public static UnityManager manager;
		public static int frame;

		// A start of the program: the paths, the saved values, then the scene.
		public static UnityManager Build(string save_path)
		{
			Input.Reset();
			Time.deltaTime = Time.fixedDeltaTime = RGame.FRAMETIME_IDEAL;
			Application.dataPath = AssetsPath();
			Application.persistentDataPath = save_path;
			Directory.CreateDirectory(save_path);
			PreviewLabs.PlayerPrefs.Load();
			UnityEngine.Random.InitState(1);
			frame = 0;
			return LoadScene();
		}

		// The scene's objects and Unity's Start; again on Application.LoadLevel, statics and saved values kept.
		public static UnityManager LoadScene()
		{
			GameObject.ClearScene();
			Time.timeSinceLevelLoad = 0f;
			GameObject main = new GameObject("Main Camera");
			main.transform.position = new Vector3(0f, 0f, -50f);
			main.AddComponent<Camera>();
			main.AddComponent<UnityCamera>();
			UnityAudioLayer audio = main.AddComponent<UnityAudioLayer>();
			// the music clips the scene assigns to the audio layer
			for (int i = 0; i < audio.music_clips.Length; i++)
			{
				audio.music_clips[i] = new AudioClip();
				audio.music_clips[i].name = "music" + i;
			}
			manager = main.AddComponent<UnityManager>();
			foreach (string name in new string[] { "Overlay Camera", "Sky Camera", "Story Camera" })
			{
				GameObject go = new GameObject(name);
				go.transform.position = new Vector3(0f, 0f, -10f);
				go.AddComponent<Camera>().orthographic = true;
			}
			manager.box = new GameObject("Box").AddComponent<BoxCollider>();

			manager.Start();
			return manager;
		}

		// Runs n frames, applying the script's events of each frame before it.
		public static void RunFrames(int n, string[] script)
		{
			for (int end = frame + n; frame < end; frame++)
			{
				Time.deltaTime = 1f / Application.targetFrameRate;
				Touch[] t = Input.touches;
				if (t.Length > 0)
				{
					if (t[0].phase == TouchPhase.Ended)
					{
						Input.touches = new Touch[0];
					}
					else
					{
						t[0].phase = TouchPhase.Stationary;
						t[0].deltaPosition = Vector2.zero;
					}
				}
				foreach (string line in script)
				{
					string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					if (w.Length > 1 && int.Parse(w[0]) == frame)
					{
						Apply(w);
					}
				}

				manager.Update();
				Input.EndFrame();
				Time.timeSinceLevelLoad += Time.deltaTime;
				UnityEngine.Object.UpdateDestroyed();
				if (Application.loaded_level >= 0)
				{
					Application.loaded_level = -1;
					LoadScene();
				}
			}
		}

		static void Apply(string[] w)
		{
			if (w[1] == "keydown" || w[1] == "keyup")
			{
				Input.SetKey(Enum.Parse<KeyCode>(w[2]), w[1] == "keydown");
				return;
			}
			Vector2 p = new Vector2(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture));
			switch (w[1])
			{
				case "mousedown":
				case "mousemove":
				case "mouseup":
					Input.mousePosition = p;
					if (w[1] != "mousemove")
					{
						Input.SetKey(KeyCode.Mouse0, w[1] == "mousedown");
					}
					break;
				case "touchdown":
				case "touchmove":
				case "touchup":
					Touch touch = new Touch();
					touch.deltaPosition = Input.touches.Length > 0 ? p - Input.touches[0].position : Vector2.zero;
					touch.position = p;
					touch.phase = w[1] == "touchdown" ? TouchPhase.Began : (w[1] == "touchmove" ? TouchPhase.Moved : TouchPhase.Ended);
					Input.touches = new Touch[] { touch };
					// as on a phone, the touch also moves and presses the mouse
					Input.mousePosition = p;
					Input.SetKey(KeyCode.Mouse0, w[1] != "touchup");
					break;
				default:
					throw new ArgumentException("unknown input event: " + string.Join(" ", w));
			}
		}

		// src/Assets, from a folder above the working one or the program
		static string AssetsPath()
		{
			foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string path = Path.Combine(d.FullName, "src", "Assets");
					if (Directory.Exists(path))
					{
						return path;
					}
				}
			}
			throw new DirectoryNotFoundException("src/Assets");
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
			string[] script = args.Length > 1 && args[1] != "-" ? File.ReadAllLines(args[1]) : new string[0];
			string save_path = args.Length > 2 ? args[2] : Directory.CreateTempSubdirectory("ralvelia-").FullName;

			Scene.Build(save_path);
			GameState state = Scene.manager.game.game_state;
			Console.WriteLine("start: " + state);
			for (int i = 0; i < frames; i++)
			{
				Scene.RunFrames(1, script);
				if (Scene.manager.game.game_state != state)
				{
					state = Scene.manager.game.game_state;
					Console.WriteLine("frame " + (Scene.frame - 1) + ": " + state);
				}
			}
			Console.WriteLine(Scene.frame + " frames run, state " + state + ", save in " + save_path);
			return 0;
		}
	}
}
