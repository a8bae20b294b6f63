/*
 * Shared static settings for RGame, all public and writable: UI bounds and frame-time values that
 * start at zero, plus costs, distances and positions.
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class RGame
	{
	public static int ARROW_DOTS_DEFAULT = 20;
	public static float UI_LEFT = 0;
	public static float UI_RIGHT = 0;
	public static float UI_TOP = 0;
	public static float UI_BOTTOM = 0;
	public static float UI_WIDTH = 0;
	public static float UI_HEIGHT = 0;
	public static float[] gem_hue = {45.0f/60.0f, 0.62f, 0.155f};

	/// <summary>
	/// PI * 0.0625 is PI/16 radians, 11.25 degrees, so 32 segments make a full circle.
	/// </summary>
	public static float ARC_SEGMENT = Mathf.PI * 0.0625f; 

	/// <summary>
	/// Built from Application.dataPath when these statics first initialize, so later changes don't
	/// update it.
	/// </summary>
	public static string TEXTURE_DIR = Application.dataPath + "/Textures/Tiles/";


	public static float FRAMETIME_RATIO = 0;
	public static float FRAMETIME_RATIO_UI = 0;

	public static float FRAMETIME_ACTUAL = 0;
	public static float FRAMETIME_DRAW = 0;
	public static float FRAMETIME_UI = 0;

	public static Vector2 SCREEN_CENTER = Vector2.zero;
	public static Vector2 ARENA_CENTER = new Vector2(1080, 1080);
	
	public static string DIR_SEP = "/";

	public static int RESTART1_COST = 50;
	public static int CHAL_NEW_TRY_COST = 500;
	
	public static Vector2 SOLID_BOX_CENTER =  Vector2.zero;	
	 
	/// <summary>
	/// Equals (0, 1000).
	/// </summary>
	public static Vector2 OFFSCREEN = Vector2.up * 1000;
	
	public static float UI_SELECT_BUFFER = 20;
	
	public static float CAT_REALLY_ACTIVE_DIST = 35;
	public static float CAT_REALLY_ACTIVE_MOD = 6;
	
	}


	
}
