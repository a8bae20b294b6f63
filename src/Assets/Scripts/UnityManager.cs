using UnityEngine;
using Ralvelia;

// The MonoBehaviour Unity runs, on the main camera beside UnityCamera and UnityAudioLayer: starts the game and runs its frames.
public class UnityManager : MonoBehaviour
{
	public const int RENDER_LAYERS = 12;

	// the screen
	public static float ratio;
	public static bool tablet;
	public static bool screen_wide;
	public static bool screen_narrow;

	public static bool TOUCH;
	public static bool in_editor;
	public static bool kamcord_on;

	// settings the graphics and options menus change and the save keeps
	public static bool fps30;
	public static int ipowerful = 4;
	public static int TEXTURE_MIN = 0;
	public static int TEXTURE_MAX = 2;
	public static int TEXTURE_MAX_UI = 2;
	public static int PARTICLE_MIN = 1;
	public static int PARTICLE_MAX = 3;
	public static int itexture = 2;
	public static int itexture_ui = 2;
	public static int iparticle = 3;

	// texture sizes by itexture: the graphics menu's LOW, NORMAL, HIGH
	static readonly string[] TEXTURE_SIZE = { "LOW", "NORMAL", "HIGH" };

	public UnityCamera camera_script;
	public UnityAudioLayer audio_layer_script;
	public UnityRenderLayer[] render_layer_script;
	public Material default_material;
	public BoxCollider box;
	public RGame game;

	public void Start()
	{
		// Width over height, e.g. 1024x768 gives 1.33 (narrow, so tablet) and 1136x640 gives 1.78
		// (wide); a ratio from 1.45 to 1.6 is neither.
		ratio = (float)Screen.width / Screen.height;
		screen_narrow = ratio < 1.45f;
		screen_wide = ratio > 1.6f;
		// Tablet follows the ratio alone, not the platform or the screen size.
		tablet = screen_narrow;
		TOUCH = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
		in_editor = Application.isEditor;
		Application.targetFrameRate = fps30 ? 30 : 60;

		camera_script = GetComponent<UnityCamera>();
		// Needs ratio and tablet set above first.
		camera_script.Init(ratio, tablet);

		audio_layer_script = GetComponent<UnityAudioLayer>();
		audio_layer_script.InitAudio();

		default_material = new Material();
		render_layer_script = new UnityRenderLayer[RENDER_LAYERS];
		for (int i = 0; i < RENDER_LAYERS; i++)
		{
			render_layer_script[i] = new GameObject("Render Layer " + i).AddComponent<UnityRenderLayer>();
		}

		game = new RGame(this);
		// The two texture setters write into the material of every one of the RENDER_LAYERS
		// layers, so each layer must have one by then; Initialize comes after the textures are in
		// place.
		game.InitAtlasUVs();
		game.InitDrawing();
		SetGameTextures();
		SetUITextures();
		game.Initialize();
	}

	public void Update()
	{
		// Reset every frame, so only the second of the two steps sees true.
		game.second_frame = false;
		game.Update();
		if (fps30)
		{
			// at 30 fps the game steps twice a frame
			game.second_frame = true;
			game.Update();
		}

		// Exactly one of the two draw calls runs, once per frame, after all steps.
		if (game.game_state == GameState.GS_STORY)
		{
			game.StoryDraw();
		}
		else
		{
			game.Draw();
		}
	}

	public void SetGameTextures()
	{
		SetAtlasTexture(0, itexture);
	}

	public void SetUITextures()
	{
		SetAtlasTexture(1, itexture_ui);
	}

	// sized: at the game texture size; shared: url2 draws with url's material; story: a story picture
	public void SetTextureByName(UnityRenderLayer url, UnityRenderLayer url2, string name, bool sized = false, bool shared = false, bool story = false)
	{
		// Story wins over sized, e.g. sized at itexture 2 loads Textures, DIR_SEP, HIGH, DIR_SEP,
		// name; Resources.Load gives null for a missing path, which leaves the layer untextured.
		url.material.mainTexture = LoadTexture((story ? "Story" + RGame.DIR_SEP : (sized ? TEXTURE_SIZE[itexture] + RGame.DIR_SEP : "")) + name);
		if (url2 != null)
		{
			// Shared hands over the same Material, so later texture changes reach both layers;
			// otherwise url2 gets a copy taken now.
			url2.material = shared ? url.material : new Material(url.material);
		}
	}

	// the texture of the layers drawn from atlas[index], but for the story's
	void SetAtlasTexture(int index, int size)
	{
		// Size must be 0..2 to index TEXTURE_SIZE, e.g. index 1 at size 2 loads HIGH/GameAtlas1.
		Texture texture = LoadTexture(TEXTURE_SIZE[size] + RGame.DIR_SEP + "GameAtlas" + index);
		foreach (UnityRenderLayer url in render_layer_script)
		{
			// The story layer keeps the picture set through SetTextureByName.
			if (url.atlas_index == index && url.layer != UnityRenderLayer.STORY_LAYER)
			{
				url.material.mainTexture = texture;
			}
		}
	}

	Texture LoadTexture(string path)
	{
		return (Texture)Resources.Load("Textures" + RGame.DIR_SEP + path, typeof(Texture2D));
	}
}
