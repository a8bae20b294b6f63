/*
 * Sets up the RGame instance: field initializers, which C# runs before the constructor body, fill
 * its per-cat tuning tables, colour palette, font metrics, level and goal lists, and starting
 * option, progress and camera state. The constructor then records the UnityManager and builds
 * every subsystem, passing this RGame to each so all of them share its fields. Particle pool sizes
 * depend on UnityManager.ipowerful. The cat maker and globals are initialized once all managers
 * exist. The two UI managers are created in one pass and initialized in a second.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;

namespace Ralvelia {
public partial class RGame
{
	/// <summary>
	/// Nine entries each, the same length as the nine-entry per-cat tables below.
	/// </summary>
	public CatAnimDrawData[] cat_anim_ui = new CatAnimDrawData[9];
	public Tail[] ui_tail = new Tail[9];

	// per-cat tuning
	public float[] k_general_pitch = new float[]{-0.175f, -0.075f, 0.05f, -0.125f, -0.025f, 0.2f, 0.1f, -0.05f, 0f};
	/// <summary>
	/// Signed offsets spread around zero, one per slot, like k_general_pitch; the last slot is 0 in
	/// both tables.
	/// </summary>
	public float[] k_pain_pitch = new float[]{-0.15f, -0.175f, -0.025f, 0f, 0.125f, 0.15f, 0.05f, -0.05f, 0f};
	public float[] k_size = new float[]{1.2f, 1.15f, 1.05f, 1.1f, 1f, 0.95f, 0.9f, 0.95f, 1f};
	/// <summary>
	/// Runs roughly opposite to k_size: slot 0 has the largest k_size (1.2) and smallest modifier
	/// (0.95), while slot 6 has 0.9 and 1.01.
	/// </summary>
	public float[] k_size_mod = new float[]{0.95f, 0.96f, 0.98f, 0.97f, 0.99f, 1f, 1.01f, 1.02f, 1f};
	/// <summary>
	/// Values span 2.3 to 3.5; the cat maker's cma_sz_body range of 2.5 to 3.0 falls inside this
	/// span.
	/// </summary>
	public float[] k_cat_size = new float[]{3.5f, 3.3f, 2.9f, 3.1f, 2.6f, 2.5f, 2.3f, 2.7f, 2.5f};
	/// <summary>
	/// Multipliers near 1; slots 0 to 4 stretch the tail above 1, and slots 5 to 8 sit below it.
	/// </summary>
	public float[] k_tail_stretch = new float[]{1.25f, 1.15f, 1.2f, 1.1f, 1.2f, 0.85f, 0.8f, 0.9f, 0.8f};
	public float[] k_tail_thickness = new float[]{1.05f, 0.95f, 1.1f, 0.85f, 0.9f, 1.05f, 0.7f, 0.8f, 0.8f};
	/// <summary>
	/// Each colour comes from HSBColor.ConvertToColor with hue, saturation and brightness in 0..1,
	/// plus alpha when a fourth argument is given. Slots 3 and 8 have brightness 0, which gives
	/// black whatever the hue.
	/// </summary>
	public Color[] k_color_overlay = new Color[]{HSBColor.ConvertToColor(0.08f, 0.85f, 0.8f, 0.95f), HSBColor.ConvertToColor(0.07f, 0.1f, 1f, 0.95f), HSBColor.ConvertToColor(0.61f, 0.15f, 0.9f), HSBColor.ConvertToColor(0f, 0f, 0f, 1f), HSBColor.ConvertToColor(0.105f, 0.9f, 0.5f, 1f), HSBColor.ConvertToColor(0.08f, 0.95f, 1f, 0.8f), HSBColor.ConvertToColor(0.1f, 0.05f, 1f, 0.9f), HSBColor.ConvertToColor(0.07f, 0.9f, 0.7f, 1f), HSBColor.ConvertToColor(0f, 0f, 0f, 1f)};
	public Color[] k_color_body = new Color[]{HSBColor.ConvertToColor(0.08f, 0.85f, 1f), HSBColor.ConvertToColor(0.07f, 1f, 0.95f), HSBColor.ConvertToColor(0.62f, 0.05f, 0.85f), HSBColor.ConvertToColor(0f, 0.2f, 0.25f), HSBColor.ConvertToColor(0.105f, 0.9f, 1f), HSBColor.ConvertToColor(0.0325f, 1f, 0.85f), HSBColor.ConvertToColor(0.1f, 0.05f, 0.5f), HSBColor.ConvertToColor(0.01f, 0.9f, 0.7f), HSBColor.ConvertToColor(0f, 0f, 0.9f)};
	public Color[] k_color_shine = new Color[]{HSBColor.ConvertToColor(0.1f, 0.5f, 1f), HSBColor.ConvertToColor(0.09f, 0.5f, 1f), HSBColor.ConvertToColor(0.64f, 0.02f, 1f), HSBColor.ConvertToColor(0f, 0.25f, 0.4f), HSBColor.ConvertToColor(0.13f, 0.35f, 1f), HSBColor.ConvertToColor(0.12f, 0.7f, 1f), HSBColor.ConvertToColor(0.1f, 0.05f, 1f), HSBColor.ConvertToColor(0.03f, 0.85f, 0.9f), HSBColor.ConvertToColor(0f, 0f, 1f)};
	public Color[] k_color_eye = new Color[]{HSBColor.ConvertToColor(0.31f, 1f, 0.75f), HSBColor.ConvertToColor(0.58f, 0.6f, 1f), HSBColor.ConvertToColor(0.22f, 0.9f, 1f), HSBColor.ConvertToColor(0.78f, 0.9f, 0.85f), HSBColor.ConvertToColor(0.04f, 1f, 0.9f), HSBColor.ConvertToColor(0.11f, 1f, 0.9f), HSBColor.ConvertToColor(0.65f, 0.8f, 1f), HSBColor.ConvertToColor(0.01f, 0.9f, 0.3f), HSBColor.ConvertToColor(0.6f, 1f, 1f)};
	/// <summary>
	/// Every slot is pure white (saturation 0, brightness 1) except slot 7, which has hue 0.13 and
	/// saturation 0.8.
	/// </summary>
	public Color[] k_color_whites = new Color[]{HSBColor.ConvertToColor(0f, 0f, 1f), HSBColor.ConvertToColor(0f, 0f, 1f), HSBColor.ConvertToColor(0f, 0f, 1f), HSBColor.ConvertToColor(0f, 0f, 1f), HSBColor.ConvertToColor(0f, 0f, 1f), HSBColor.ConvertToColor(0f, 0f, 1f), HSBColor.ConvertToColor(0f, 0f, 1f), HSBColor.ConvertToColor(0.13f, 0.8f, 0.9f), HSBColor.ConvertToColor(0f, 0f, 1f)};
	public Color[] k_color_smoke = new Color[]{HSBColor.ConvertToColor(0.14f, 0.1f, 1f), HSBColor.ConvertToColor(0.08f, 0.1f, 1f), HSBColor.ConvertToColor(0.62f, 0.05f, 1f), HSBColor.ConvertToColor(0f, 0.15f, 0.15f), HSBColor.ConvertToColor(0.09f, 0.1f, 1f), HSBColor.ConvertToColor(0.14f, 0.1f, 1f), HSBColor.ConvertToColor(0.1f, 0f, 0.98f), HSBColor.ConvertToColor(0.01f, 0.1f, 0.4f), HSBColor.ConvertToColor(0f, 0f, 1f)};
	/// <summary>
	/// Texture indices per slot; the last three slots share 138 here, and k_tail_tex gives them
	/// 130.
	/// </summary>
	public int[] k_overlay = new int[]{137, 141, 142, 146, 140, 139, 138, 138, 138};
	public int[] k_tail_tex = new int[]{128, 148, 147, 145, 131, 129, 130, 130, 130};
	/// <summary>
	/// Four slots hold -1 instead of a texture index, so any reader of this table must test for -1
	/// before using the value to fetch a texture.
	/// </summary>
	public int[] k_fur_tex = new int[]{136, 143, 144, -1, -1, 134, 135, -1, -1};
	/// <summary>
	/// Every slot uses 54 except slot 5 (132); k_leg_tex keeps the same pattern with 53 and 133,
	/// and k_ear_tex also gives slot 5 a value used by no other slot.
	/// </summary>
	public int[] k_arm_tex = new int[]{54, 54, 54, 54, 54, 132, 54, 54, 54};
	public int[] k_ear_tex = new int[]{151, 153, 153, 152, 152, 55, 153, 152, 153};
	public int[] k_leg_tex = new int[]{53, 53, 53, 53, 53, 133, 53, 53, 53};
	public int[] k_nose_tex = new int[]{112, 113, 117, 114, 116, 111, 115, 115, 115};
	public float[] k_fur_scale = new float[]{0.98f, 0.975f, 0.98f, 0.98f, 0.97f, 0.97f, 1f, 0.97f, 1f, 0.98f};

	// cat part sizes
	public Vector2 cs_arm = new Vector2(0.292f, 0.276f);
	/// <summary>
	/// Each Vector2 is a size pair for one drawn cat part.
	/// </summary>
	public Vector2 cs_leg = new Vector2(0.244f, 0.172f);
	public Vector2 cs_ear = new Vector2(0.324f, 0.288f);
	public Vector2 cs_nose = new Vector2(0.88f, 0.16f);
	public Vector2 cs_mouth = new Vector2(0.64f, 0.24f);
	public Vector2 cs_mouth2 = new Vector2(0.8f, 0.352f);
	public Vector2 cs_eye1 = new Vector2(0.3024f, 0.35279998f);
	public Vector2 cs_eye2 = new Vector2(0.2604f, 0.2842f);
	public Vector2 cs_glasses = new Vector2(1.0496f, 0.4838f);
	/// <summary>
	/// Same width as cs_glasses (1.0496); only the second component differs.
	/// </summary>
	public Vector2 cs_hat = new Vector2(1.0496f, 0.75439996f);
	public Vector2 cs_neck = new Vector2(0.99219996f, 0.67239994f);
	public Vector2 cs_eye3 = new Vector2(0.248f, 0.268f);
	public Vector2 cs_eye4 = new Vector2(0.23099999f, 0.26459998f);
	public Vector2 cs_eye5 = new Vector2(0.1712f, 0.19688f);
	public Vector2 cs_eye6 = new Vector2(0.07176f, 0.06204f);
	/// <summary>
	/// Both components are equal, so the mane size is square.
	/// </summary>
	public Vector2 cs_mane = new Vector2(1.171875f, 1.171875f);

	/// <summary>
	/// Four arrays of 40 entries each; any code that walks them with one index relies on all four
	/// keeping this same length.
	/// </summary>
	public float[] traj_sz = new float[40];
	public float[] traj_rot = new float[40];
	public Vector2[] traj_pos = new Vector2[40];
	public Vector2[] traj_corner = new Vector2[40];
	/// <summary>
	/// Private tilt amounts, visible only inside RGame.
	/// </summary>
	private float eye_tilt1 = 0.15f;
	private float eye_tilt2 = 0.1f;
	public Vector2 ks_tail_offset = Vector2.zero;
	public bool ks_blink = true;

	// cat maker
	public CatMakerSlot[] cm_slots = new CatMakerSlot[6];
	/// <summary>
	/// Three header labels, one string per cat maker heading.
	/// </summary>
	public string[] cm_header_names = new string[]{"SHAPE", "COLOR", "SIZE"};
	public int cm_tex_tail = 7;
	public int cmx_tex_body = 6;
	public int cmx_tex_pattern = 8;
	public int cmx_tex_whiskers = 7;
	public int cmx_tex_tail = 8;
	public int cmx_tex_ears = 4;
	public int cmx_tex_paws = 2;
	public int cm_cidx_pattern = 12;
	/// <summary>
	/// Twelve slots each, starting as Color's default (all components zero) until filled.
	/// </summary>
	public Color[] cma_color_body = new Color[12];
	public Color[] cma_color_pattern = new Color[12];
	public Color[] cma_color_eyes = new Color[12];
	/// <summary>
	/// Start values of 1 or 2, which lie inside the 0..5 index range of the six-entry cma_sz_
	/// tables below.
	/// </summary>
	public int cm_sz_body = 1;
	public int cm_sz_fur = 2;
	public int cm_sz_length = 1;
	public int cm_sz_thick = 1;
	/// <summary>
	/// Evenly stepped: entry i is 2.5 + 0.1 × i, so index 5 gives 3.0. Likewise cma_sz_fur is 0.94
	/// + 0.02 × i, cma_sz_length is 0.6 + 0.1 × i and cma_sz_thick is 0.8 + 0.08 × i.
	/// </summary>
	public float[] cma_sz_body = new float[]{2.5f, 2.6f, 2.7f, 2.8f, 2.9f, 3f};
	/// <summary>
	/// Falls as cma_sz_body rises at the same position: index 0 holds 0.14 beside a body of 2.5,
	/// and index 5 holds -0.12 beside 3.0.
	/// </summary>
	public float[] cma_sz_pitch = new float[]{0.14f, 0.07f, 0.01f, -0.04f, -0.08f, -0.12f};
	public float[] cma_sz_fur = new float[]{0.94f, 0.96f, 0.98f, 1f, 1.02f, 1.04f};
	public float[] cma_sz_length = new float[]{0.6f, 0.7f, 0.8f, 0.9f, 1f, 1.1f};
	public float[] cma_sz_thick = new float[]{0.8f, 0.88f, 0.96f, 1.04f, 1.12f, 1.2f};

	// font metrics
	public int[] font_p1 = new int[]{0, 128, 242, 358, 481, 595, 698, 816, 936, 1040, 1145, 1263, 1358, 1510, 1620};
	/// <summary>
	/// Each font_pN table holds one more entry than its font_oN and font_aN tables: 15/14/14 for
	/// set 1, 13/12/12 for set 2 and 19/18/18 for set 3.
	/// </summary>
	public int[] font_p2 = new int[]{11, 144, 268, 399, 526, 639, 746, 871, 987, 1118, 1240, 1351, 1455};
	public int[] font_p3 = new int[]{12, 133, 228, 344, 454, 566, 673, 793, 901, 1029, 1139, 1237, 1336, 1422, 1504, 1581, 1655, 1740, 1829};
	/// <summary>
	/// Offsets fall between neighbouring font_p1 entries; for example, 100 lies between 0 and 128,
	/// and 1610 between 1510 and 1620.
	/// </summary>
	public int[] font_o1 = new int[]{100, 220, 337, 459, 573, 681, 793, 919, 1028, 1132, 1242, 1339, 1483, 1610};
	public int[] font_o2 = new int[]{117, 244, 374, 502, 611, 729, 843, 967, 1109, 1225, 1341, 1442};
	public int[] font_o3 = new int[]{110, 205, 316, 425, 543, 650, 766, 889, 994, 1114, 1210, 1314, 1392, 1500, 1548, 1621, 1720, 1833};
	/// <summary>
	/// All values are negative, ranging from -27 to -11 across the three font_a tables.
	/// </summary>
	public int[] font_a1 = new int[]{-18, -15, -18, -20, -17, -22, -18, -22, -23, -23, -18, -21, -18, -22};
	public int[] font_a2 = new int[]{-16, -20, -16, -18, -15, -21, -24, -18, -27, -21, -24, -21};
	public int[] font_a3 = new int[]{-18, -18, -18, -16, -18, -18, -16, -25, -11, -18, -18, -18, -15, -18, -11, -11, -15, -20};
	/// <summary>
	/// font_length1 and font_length2 equal the last entries of font_p1 (1620) and font_p2 (1455);
	/// font_length3 is 1850, while font_p3 ends at 1829.
	/// </summary>
	public float font_length1 = 1620f;
	public float font_length2 = 1455f;
	public float font_length3 = 1850f;

	/// <summary>
	/// Starts at -1, a value no texture index can take.
	/// </summary>
	public int prev_bg_tex = -1;
	public float pause_fade = 1f;
	/// <summary>
	/// Five offsets; at every position scroll2_offset is larger, e.g. 200 here against 500 there.
	/// </summary>
	public float[] scroll1_offset = new float[]{200f, 250f, 240f, 120f, 0f};
	public bool scrolling_hack_on = true;
	public float[] scroll2_offset = new float[]{500f, 540f, 510f, 340f, 100f};

	// level colors
	public Color[] C_night1 = new Color[]{HSBColor.ConvertToColor(0.58f, 0.2f, 0.85f), HSBColor.ConvertToColor(0.75f, 0.3f, 0.85f), HSBColor.ConvertToColor(0.55f, 0.2f, 0.85f), HSBColor.ConvertToColor(0.5f, 0.25f, 0.88f)};
	public Color[] C_night2 = new Color[]{HSBColor.ConvertToColor(0.04f, 0.6f, 0.9f), HSBColor.ConvertToColor(0.95f, 0.25f, 0.9f), HSBColor.ConvertToColor(0.6f, 0.3f, 0.85f), HSBColor.ConvertToColor(0.1f, 0.25f, 0.85f)};
	/// <summary>
	/// Within each spark ladder, hue rises and saturation falls from 1 to 4: bomb sparks go from
	/// (0.06, 0.9) to (0.15, 0.5), and cage sparks go from saturation 1 down to 0.4.
	/// </summary>
	public Color C_bomb = HSBColor.ConvertToColor(0.05f, 0.1f, 1f);
	public Color C_bomb_highlight = HSBColor.ConvertToColor(0.07f, 0.02f, 1f);
	public Color C_bomb_smoke = HSBColor.ConvertToColor(0.06f, 0.05f, 0.2f);
	public Color C_bomb_sparks4 = HSBColor.ConvertToColor(0.15f, 0.5f, 1f);
	public Color C_bomb_sparks3 = HSBColor.ConvertToColor(0.13f, 0.65f, 1f);
	public Color C_bomb_sparks2 = HSBColor.ConvertToColor(0.1f, 0.8f, 1f);
	public Color C_bomb_sparks1 = HSBColor.ConvertToColor(0.06f, 0.9f, 1f);
	public Color C_cage_sparks4 = HSBColor.ConvertToColor(0.5f, 0.4f, 1f);
	public Color C_cage_sparks3 = HSBColor.ConvertToColor(0.5f, 0.7f, 1f);
	public Color C_cage_sparks2 = HSBColor.ConvertToColor(0.54f, 0.9f, 1f);
	public Color C_cage_sparks1 = HSBColor.ConvertToColor(0.58f, 1f, 0.9f);
	/// <summary>
	/// Two entries each, unlike the four-entry level arrays.
	/// </summary>
	public Color[] C_bump_bg = new Color[]{HSBColor.ConvertToColor(0.08f, 1f, 0.9f), HSBColor.ConvertToColor(0f, 1f, 0.8f)};
	public Color[] C_bump_fg = new Color[]{HSBColor.ConvertToColor(0.14f, 0.95f, 1f), HSBColor.ConvertToColor(0.02f, 1f, 1f)};
	public Color[] C_bump_center = new Color[]{HSBColor.ConvertToColor(0.16f, 0.8f, 1f), HSBColor.ConvertToColor(0.06f, 0.95f, 1f)};
	public Color[] C_bump_shine = new Color[]{HSBColor.ConvertToColor(0.16f, 0.4f, 1f), HSBColor.ConvertToColor(0.12f, 0.6f, 1f)};
	/// <summary>
	/// Brightness rises from 0.5 to 1 and hue from 0 to 0.08 across buzz 0 to 3.
	/// </summary>
	public Color C_buzz0 = HSBColor.ConvertToColor(0f, 1f, 0.5f);
	public Color C_buzz1 = HSBColor.ConvertToColor(0.02f, 1f, 0.8f);
	public Color C_buzz2 = HSBColor.ConvertToColor(0.05f, 0.95f, 1f);
	public Color C_buzz3 = HSBColor.ConvertToColor(0.08f, 0.9f, 1f);
	public Color[] C_wind1 = new Color[]{HSBColor.ConvertToColor(0.59f, 0.7f, 1f), HSBColor.ConvertToColor(0.11f, 0.8f, 0.9f), HSBColor.ConvertToColor(0.59f, 0.4f, 0.95f), HSBColor.ConvertToColor(0.08f, 1f, 0.95f)};
	public Color[] C_wind2 = new Color[]{HSBColor.ConvertToColor(0.56f, 0.5f, 1f), HSBColor.ConvertToColor(0.14f, 0.75f, 1f), HSBColor.ConvertToColor(0.56f, 0.02f, 1f), HSBColor.ConvertToColor(0.13f, 0.9f, 1f)};
	public Color[] C_wall1 = new Color[]{HSBColor.ConvertToColor(0.08f, 0.45f, 0.94f), HSBColor.ConvertToColor(0.12f, 0.45f, 1f), HSBColor.ConvertToColor(0.59f, 0.2f, 0.92f), HSBColor.ConvertToColor(0.1f, 0.45f, 0.97f)};
	public Color[] C_wall2 = new Color[]{HSBColor.ConvertToColor(0.95f, 0.45f, 0.9f), HSBColor.ConvertToColor(0.7f, 0.45f, 0.92f), HSBColor.ConvertToColor(0.59f, 0.4f, 0.85f), HSBColor.ConvertToColor(0.25f, 0.425f, 0.9f)};
	/// <summary>
	/// At each slot, debris1 is darker than wall1; brightness 0.8 against 0.94 at slot 0, for
	/// example.
	/// </summary>
	public Color[] C_debris1 = new Color[]{HSBColor.ConvertToColor(0.08f, 0.7f, 0.8f), HSBColor.ConvertToColor(0.12f, 0.7f, 0.86f), HSBColor.ConvertToColor(0.59f, 0.55f, 0.8f), HSBColor.ConvertToColor(0.1f, 0.7f, 0.85f)};
	public Color[] C_debris2 = new Color[]{HSBColor.ConvertToColor(0.95f, 0.55f, 0.75f), HSBColor.ConvertToColor(0.7f, 0.5f, 0.76f), HSBColor.ConvertToColor(0.59f, 0.35f, 0.7f), HSBColor.ConvertToColor(0.23f, 0.425f, 0.75f)};
	public Color[] C_smoke1 = new Color[]{HSBColor.ConvertToColor(0.1f, 0.8f, 1f), HSBColor.ConvertToColor(0.12f, 0.5f, 1f), HSBColor.ConvertToColor(0.59f, 0.3f, 0.95f), HSBColor.ConvertToColor(0.11f, 0.85f, 1f)};
	public Color[] C_smoke2 = new Color[]{HSBColor.ConvertToColor(0.04f, 0.8f, 0.8f), HSBColor.ConvertToColor(0.9f, 0.3f, 0.75f), HSBColor.ConvertToColor(0.59f, 0.4f, 0.8f), HSBColor.ConvertToColor(0.12f, 0.75f, 0.9f)};

	// tracers
	public float[] tracer_sz = new float[]{0.3f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0.02f, 0.04f, 0.06f, 0.08f, 0.1f, 0.12f, 0.14f, 0.16f, 0.18f, 0.2f, 0.22f, 0.24f, 0.26f, 0.28f, 0.3f, 0.32f, 0.34f, 0.36f, 0.38f, 0.4f, 0.42f, 0.44f, 0.46f, 0.48f, 0.5f, 0.52f, 0.54f, 0.56f, 0.58f, 0.6f};
	public float ta_shrink = 1f;
	/// <summary>
	/// Fixed pools of 1000 entries, each allocated once when RGame is built; tracer_pos2 and
	/// tracer_old_pos2 form a second set of the same size.
	/// </summary>
	public Vector2[] tracer_pos = new Vector2[1000];
	public Vector2[] tracer_old_pos = new Vector2[1000];
	public float[] tracer_scl = new float[1000];
	public bool tracer_1st_cat = true;
	public Vector2[] tracer_pos2 = new Vector2[1000];
	public Vector2[] tracer_old_pos2 = new Vector2[1000];

	/// <summary>
	/// Start empty, so nothing shows until code writes into them.
	/// </summary>
	public string debug_text1 = string.Empty;
	public string debug_text2 = string.Empty;
	public string debug_text3 = string.Empty;
	public Color C_red_font = HSBColor.ConvertToColor(0.13f, 0.75f, 1f);

	// editor
	public int bg_active_layer = -1;
	public bool decorator_fg = true;
	public int obj_to_place = 50;
	public int obj_selected = -1;
	public Vector2 last_point = Vector2.zero;
	/// <summary>
	/// Width and height are stored apart from the bounds: 2000 equals right − left (1000 − (−1000))
	/// and bottom − top, so changing one bound does not update them. Top holds the smaller y value.
	/// </summary>
	public float arena_width = 2000f;
	public float arena_height = 2000f;
	public float arena_top = -1000f;
	public float arena_bottom = 1000f;
	public float arena_left = -1000f;
	public float arena_right = 1000f;

	// palette
	public Color C_red = HSBColor.ConvertToColor(0f, 1f, 1f);
	public Color C_orange = HSBColor.ConvertToColor(0.08f, 1f, 1f);
	public Color C_yellow = HSBColor.ConvertToColor(0.16f, 1f, 1f);
	public Color C_green = HSBColor.ConvertToColor(0.31f, 0.8f, 1f);
	public Color C_aqua = HSBColor.ConvertToColor(0.5f, 1f, 1f);
	public Color C_blue = HSBColor.ConvertToColor(0.66f, 1f, 1f);
	public Color C_purple = HSBColor.ConvertToColor(0.83f, 1f, 1f);
	/// <summary>
	/// The _dark colours repeat the bright hues at brightness 0.5, though C_green uses hue 0.31 and
	/// saturation 0.8 where C_green_dark uses 0.33 and 1.
	/// </summary>
	public Color C_red_dark = HSBColor.ConvertToColor(0f, 1f, 0.5f);
	public Color C_orange_dark = HSBColor.ConvertToColor(0.08f, 1f, 0.5f);
	public Color C_yellow_dark = HSBColor.ConvertToColor(0.16f, 1f, 0.5f);
	public Color C_green_dark = HSBColor.ConvertToColor(0.33f, 1f, 0.5f);
	public Color C_aqua_dark = HSBColor.ConvertToColor(0.5f, 1f, 0.5f);
	public Color C_blue_dark = HSBColor.ConvertToColor(0.66f, 1f, 0.5f);
	public Color C_purple_dark = HSBColor.ConvertToColor(0.83f, 1f, 0.5f);
	/// <summary>
	/// Saturation is 0 for every grey, so hue has no effect; C_gray and C_gray5 hold the same
	/// value.
	/// </summary>
	public Color C_white = HSBColor.ConvertToColor(0f, 0f, 1f);
	public Color C_gray_light = HSBColor.ConvertToColor(0f, 0f, 0.75f);
	public Color C_gray = HSBColor.ConvertToColor(0f, 0f, 0.5f);
	public Color C_gray_dark = HSBColor.ConvertToColor(0f, 0f, 0.25f);
	public Color C_gray9 = HSBColor.ConvertToColor(0f, 0f, 0.9f);
	public Color C_gray8 = HSBColor.ConvertToColor(0f, 0f, 0.8f);
	public Color C_gray7 = HSBColor.ConvertToColor(0f, 0f, 0.7f);
	public Color C_gray6 = HSBColor.ConvertToColor(0f, 0f, 0.6f);
	public Color C_gray5 = HSBColor.ConvertToColor(0f, 0f, 0.5f);
	public Color C_gray4 = HSBColor.ConvertToColor(0f, 0f, 0.4f);
	public Color C_gray3 = HSBColor.ConvertToColor(0f, 0f, 0.3f);
	public Color C_gray2 = HSBColor.ConvertToColor(0f, 0f, 0.2f);
	public Color C_gray1 = HSBColor.ConvertToColor(0f, 0f, 0.1f);
	public Color C_black = HSBColor.ConvertToColor(0f, 0f, 0f);
	public Color C_ui_overbright = HSBColor.ConvertToColor(0.16f, 0.2f, 1f);
	/// <summary>
	/// Brightness 0 makes this black despite the hue and saturation given.
	/// </summary>
	public Color C_ui_pause = HSBColor.ConvertToColor(0.16f, 0.2f, 0f);
	public Color C_scroll_ring = HSBColor.ConvertToColor(0.09f, 1f, 0.95f);
	public Color C_arrow1 = HSBColor.ConvertToColor(0.1f, 0.9f, 1f);
	/// <summary>
	/// Saturation 0 makes this white; C_ui_text_hi is white for the same reason.
	/// </summary>
	public Color C_arrow2 = HSBColor.ConvertToColor(0.08f, 0f, 1f);
	public Color C_ui_text_hi = HSBColor.ConvertToColor(0.15f, 0f, 1f);
	public Color C_ui_text3 = HSBColor.ConvertToColor(0.16f, 0.35f, 1f);
	public Color C_ui_text2 = HSBColor.ConvertToColor(0.15f, 0.65f, 1f);
	/// <summary>
	/// Ordered text shades, with saturation falling from text0 (0.95) to text3 (0.35) as the colour
	/// lightens toward text_hi.
	/// </summary>
	public Color C_ui_text1 = HSBColor.ConvertToColor(0.1f, 0.8f, 1f);
	public Color C_ui_text0 = HSBColor.ConvertToColor(0.14f, 0.95f, 1f);
	public Color C_ui_title0 = HSBColor.ConvertToColor(0.09f, 1f, 1f);
	public Color C_ui_button_hi = HSBColor.ConvertToColor(0.14f, 0.8f, 1f);
	public Color C_ui_button2 = HSBColor.ConvertToColor(0.11f, 1f, 1f);
	public Color C_ui_button1 = HSBColor.ConvertToColor(0.08f, 1f, 0.9f);
	public Color C_ui_button0 = HSBColor.ConvertToColor(0.08f, 1f, 0.5f);
	public Color C_ui_button_lo = HSBColor.ConvertToColor(0.08f, 1f, 0.3f);
	public Color C_ui_label_hi = HSBColor.ConvertToColor(0.06f, 0.65f, 1f);
	public Color C_ui_label2 = HSBColor.ConvertToColor(0.04f, 0.8f, 1f);
	public Color C_ui_label1 = HSBColor.ConvertToColor(0.02f, 0.8f, 0.8f);
	public Color C_ui_label0 = HSBColor.ConvertToColor(0.02f, 0.9f, 0.6f);
	public Color C_ui_locked_hi = HSBColor.ConvertToColor(0.11f, 0.6f, 1f);
	public Color C_ui_locked2 = HSBColor.ConvertToColor(0.08f, 0.9f, 0.95f);
	public Color C_ui_locked1 = HSBColor.ConvertToColor(0.06f, 0.95f, 0.75f);
	public Color C_ui_locked0 = HSBColor.ConvertToColor(0.06f, 0.9f, 0.5f);
	public Color C_ui_locked_lo = HSBColor.ConvertToColor(0.06f, 0.9f, 0.25f);
	/// <summary>
	/// Hue falls from 0.16 to 0.02 and saturation rises from 0.7 to 1 as the spark number drops.
	/// </summary>
	public Color C_cat_spark4 = HSBColor.ConvertToColor(0.16f, 0.7f, 1f);
	public Color C_cat_spark3 = HSBColor.ConvertToColor(0.13f, 0.75f, 1f);
	public Color C_cat_spark2 = HSBColor.ConvertToColor(0.105f, 0.85f, 1f);
	public Color C_cat_spark1 = HSBColor.ConvertToColor(0.08f, 0.9f, 1f);
	public Color C_cat_spark0 = HSBColor.ConvertToColor(0.05f, 0.95f, 1f);
	public Color C_cat_spark_lo = HSBColor.ConvertToColor(0.02f, 1f, 0.9f);
	/// <summary>
	/// Purple hues near 0.77, with brightness rising from 0.5 to 1 across the three.
	/// </summary>
	public Color C_black_hole1 = HSBColor.ConvertToColor(0.76f, 1f, 0.5f);
	public Color C_black_hole2 = HSBColor.ConvertToColor(0.78f, 1f, 0.8f);
	public Color C_black_hole3 = HSBColor.ConvertToColor(0.79f, 0.9f, 1f);

	// options and progress
	public bool option_sfx = true;
	public bool option_music = true;
	public bool show_wlm_store = true;
	public bool mouse_controls = true;
	public int mouse_menu_selection = -1;
	public int worlds_unlocked = 1;
	/// <summary>
	/// Starts at 1; SKIPS_MAX (15) is three times SKIPS_PER_PURCHASE (5).
	/// </summary>
	public int skips_left = 1;
	public int SKIPS_PER_PURCHASE = 5;
	public int SKIPS_MAX = 15;
	public int SKIP_HOURS = 2;
	/// <summary>
	/// Both cat choices start as CatType.NONE.
	/// </summary>
	public CatType cat_first = CatType.NONE;
	public CatType cat_second = CatType.NONE;
	public bool iap_enabled = true;
	/// <summary>
	/// Five entries for sr_times, four each for dash_goal_times and relay_goal_dists.
	/// </summary>
	public float[] sr_times = new float[5];
	public float[] dash_goal_times = new float[4];
	public long[] relay_goal_dists = new long[4];
	public CatType chal_cat = CatType.SHORTHAIR;
	public int[] chal_cat_level = new int[7];
	public int chal_tries_left = 5;
	public int[] chal_prize = new int[4];
	/// <summary>
	/// chal_prize_name and chal_prize_icon each have four entries, matching chal_prize by position.
	/// </summary>
	public string[] chal_prize_name = new string[]{"SLOW-MO", "LONGTAIL", "MEGACAT", "GEMS"};
	public int[] chal_prize_icon = new int[]{64, 63, 62, 23};
	/// <summary>
	/// Starts at -1, outside the 0..3 range of the four prize tables.
	/// </summary>
	public int chal_prize_chosen = -1;
	public int days_in_a_row = 1;
	/// <summary>
	/// Stored as a long, starting at 2000.
	/// </summary>
	public long gems_total = 2000L;
	public int stars_level_start = 3;
	public int music_cur_track = -1;
	public int music_next_track = -1;
	public int bonus_costume_category = -1;
	public int[] pows_gotten = new int[3];
	public int[] pows_used = new int[3];
	public bool show_finish_gems = true;
	/// <summary>
	/// Six arrays of 15 entries each; code that indexes them together relies on all six keeping
	/// this same length.
	/// </summary>
	public string[] gb_name = new string[15];
	public int[] gb_amt = new int[15];
	public float[] gb_delay = new float[15];
	public float[] gb_flash = new float[15];
	public bool[] gb_add = new bool[15];
	public bool[] gb_bold = new bool[15];
	public bool alternate_frame = true;
	public bool first_launch = true;
	public float slow_mo_smoothed = 1f;
	public float smooth_time = 1f;
	public bool use_touch = true;
	/// <summary>
	/// Read from the local clock when RGame is built.
	/// </summary>
	private DateTime next_crystal = DateTime.Now;
	public int tile_to_load = -1;
	public float MAP_SCROLL_MAX = 700f;
	public float MAP_SCROLL_MAX2 = 1000f;
	public float SCROLL_FRAME_MAX = 150f;
	public bool hide_map_buttons = true;
	public bool scroll_to_end = true;
	public int ui_confirm = -1;
	public bool opt_notify_days = true;
	public bool opt_notify_skips = true;
	public int story_page_max = 5;
	public float story_timer_max = 10f;

	// spinners
	public int[] spinners = new int[]{0, 1, 2};
	public int[] spinners_mult = new int[]{1, 1, 1};
	public bool[] spinners_done = new bool[3];
	public float[] spinners_anim = new float[3];
	public bool welcome_back = true;
	public string spinner_award_string = string.Empty;
	public string spinner_category_string = string.Empty;
	/// <summary>
	/// Each amount doubles the one before: 25, 50, 100, 200.
	/// </summary>
	public int[] prize_gems = new int[]{25, 50, 100, 200};

	// store columns
	public int[] uw_costumes = new int[]{8};
	public int[] uw_upgrades = new int[]{1, 9};
	public int[] uw_boosts = new int[]{4, 18};
	public int[] uw_powers = new int[]{12, 31};
	public string upgrade_header = "BOOSTS";
	/// <summary>
	/// Six headers; column_info1, column_info2, COLUMN_SCROLL_MAX and every column_ state array
	/// below also hold six entries.
	/// </summary>
	public string[] column_header_names = new string[]{"STORE", "COSTUMES", "UPGRADES", "BOOSTS", "POWERS", "GOALS"};
	public string[] column_info1 = new string[]{"USE REAL MONEY TO BUY", "CHOOSE 1 OF EACH KIND", "UNLOCKED CATS CAN BE UPGRADED", "EQUIP 1 UNLOCKED BOOST AT A TIME", "USE POWERS WHILE PLAYING", "GOALS AWARD PLAYER WITH GEMS"};
	public string[] column_info2 = new string[]{"GEMS AND SPECIAL UNLOCKS", "COSTUMES DO NOT AFFECT GAMEPLAY", "CAT UPGRADES ARE PERMANENT", "UPGRADE FOR MORE BOOSTS AT ONCE", "BUY MORE USES WITH GEMS", "SOME ARE HIDDEN UNTIL FINISHED"};
	public float[] column_upgrades_goal = new float[6];
	public float[] column_upgrades_offset = new float[6];
	public float[] column_upgrades_view = new float[6];
	public float[] COLUMN_SCROLL_MAX = new float[]{245f, 1465f, 715f, 245f, 245f, 2095f};
	public float[] column_anim = new float[6];
	/// <summary>
	/// Every column starts at -1, outside any item index.
	/// </summary>
	public int[] column_expanded = new int[]{-1, -1, -1, -1, -1, -1};
	public float[] column_expand_anim = new float[6];
	public float[] power_flash = new float[3];
	/// <summary>
	/// Goal, offset and view all start at UIElement.WORLD_GAP, so no scroll is pending at first.
	/// </summary>
	public float scroll_world_goal = UIElement.WORLD_GAP;
	public float scroll_world_offset = UIElement.WORLD_GAP;
	public float scroll_world_view = UIElement.WORLD_GAP;
	/// <summary>
	/// Ascending thresholds; the gaps grow 60, 70, 80, 90, then stay at 100.
	/// </summary>
	public int[] stars_locks = new int[]{50, 110, 180, 260, 350, 450, 550, 650};

	// level lists
	public string[] world0_names = new string[]{"zero1_1", "zero2_1", "zero3_1", "zero4_1", "zero5_1", "zero7_1", "zero6_1", "zero8_1", "zero9_1", "zero10_2", "zero11_1", "zero12_1", "zero13_1", "zero14_1", "zero15_1"};
	public string[] world1_names = new string[]{"two1_1", "two2_1", "two3_1", "two4_1", "two5_1", "two6_1", "two7_1", "two8_1", "two9_1", "two10_1", "two11_1", "two12_1", "two13_1", "two14_1", "two15_1"};
	public string[] world2_names = new string[]{"three1_1", "three2_1", "three3_1", "three4_1", "three5_1", "three6_1", "three7_1", "three8_1", "three9_1", "three10_1", "three11_1", "three12_1", "three13_1", "three14_1", "three15_1"};
	/// <summary>
	/// four11_1 comes before four10_1 in this list, so position 9 holds four11_1.
	/// </summary>
	public string[] world3_names = new string[]{"four1_1", "four2_1", "four3_1", "four4_1", "four5_1", "four6_1", "four7_1", "four8_1", "four9_1", "four11_1", "four10_1", "four12_1", "four13_1", "four14_1", "four15_1"};
	public string[] world4_names = new string[]{"five1_1", "five2_1", "five3_1", "five4_1", "five5_1", "five6_1", "five7_1", "five8_1", "five9_1", "five10_1", "five11_1", "five12_1", "five13_1", "five14_1", "five15_1"};
	public string[] relay0_names = new string[]{"relay_one1_1", "relay_one2_1", "relay_one3_1"};
	public string[] relay1_names = new string[]{"relay_two1_1", "relay_two2_1", "relay_two3_1"};
	public string[] relay2_names = new string[]{"relay_three1_1", "relay_three2_1", "relay_three3_1"};
	public string[] relay3_names = new string[]{"relay_four1_1", "relay_four2_1", "relay_four3_1"};
	public string[] relay4_names = new string[]{"relay_five1_1", "relay_five2_1", "relay_five3_1"};
	/// <summary>
	/// Six names in each challenge list; names are reused from the world lists.
	/// </summary>
	public string[] challenge_shorthair_names = new string[]{"zero8_1", "zero12_1", "two10_1", "two14_1", "three7_1", "four2_1"};
	public string[] challenge_lynx_names = new string[]{"zero3_1", "two2_1", "two11_1", "three4_1", "three12_1", "four5_1"};
	public string[] challenge_cheetah_names = new string[]{"zero15_1", "zero9_1", "two8_1", "two12_1", "three8_1", "four6_1"};
	public string[] challenge_tiger_names = new string[]{"zero4_1", "zero7_1", "two5_1", "three1_1", "three15_1", "four8_1"};
	public string[] challenge_snow_names = new string[]{"zero5_1", "zero13_1", "two4_1", "two15_1", "three10_1", "four1_1"};
	public string[] challenge_panther_names = new string[]{"two7_1", "zero11_1", "two1_1", "two3_1", "three2_1", "four11_1"};
	public string[] challenge_lion_names = new string[]{"zero14_1", "two13_1", "three9_1", "three11_1", "four7_1", "four9_1"};
	/// <summary>
	/// Empty list; code reading it must cope with a length of 0.
	/// </summary>
	public string[] challenge_firecat_names = new string[0];
	public string[] rush_names = new string[]{"fourX_2", "threeX_2", "twoX2_2", "zeroX2_2"};
	public string[] rush_names2 = new string[]{"rushX1_2", "rushX2_2", "rushX3_2", "rushX4_2"};

	// goals
	public float[] dash0_times = new float[]{14f, 24f, 28f, 35f, 13f, 22f, 26f, 30f, 19f, 29f, 33f, 40f};
	public float[] dash1_times = new float[]{22f, 30f, 34f, 40f, 20f, 29f, 33f, 40f, 26f, 34f, 38f, 45f};
	public float[] dash2_times = new float[]{38f, 44f, 48f, 55f, 24f, 30f, 34f, 40f, 46f, 60f, 64f, 70f};
	public float[] dash3_times = new float[]{37f, 47f, 53f, 60f, 40f, 52f, 57f, 65f, 42f, 52f, 58f, 65f};
	public float[] dash4_times = new float[]{25f, 30f, 35f, 45f, 25f, 30f, 35f, 45f, 25f, 30f, 35f, 45f};
	/// <summary>
	/// Same layout as the dash tables: three ascending runs of four distances each, e.g. relay0
	/// runs 700–1200, 600–1000 and 400–850.
	/// </summary>
	public long[] relay0_dists = new long[]{700L, 900L, 1000L, 1200L, 600L, 700L, 800L, 1000L, 400L, 600L, 700L, 850L};
	public long[] relay1_dists = new long[]{1000L, 1100L, 1150L, 1350L, 700L, 800L, 850L, 1100L, 450L, 500L, 600L, 700L};
	public long[] relay2_dists = new long[]{700L, 800L, 850L, 1000L, 800L, 900L, 950L, 1100L, 600L, 700L, 750L, 850L};
	public long[] relay3_dists = new long[]{850L, 900L, 950L, 1100L, 850L, 900L, 950L, 1050L, 1050L, 1150L, 1250L, 1400L};
	public long[] relay4_dists = new long[]{800L, 900L, 1000L, 1100L, 800L, 900L, 1000L, 1100L, 800L, 900L, 1000L, 1100L};
	public int chal_cat_type = -1;
	/// <summary>
	/// Unity's integer Random.Range excludes the upper bound, so this is 4, 5 or 6, drawn once per
	/// RGame.
	/// </summary>
	public int back_to_map_count = UnityEngine.Random.Range(4, 7);

	// hints
	public int help_fail_limit = 2;
	/// <summary>
	/// Six entries that never decrease: 2, 2, 3, 4, 6, 9.
	/// </summary>
	public int[] help_fail_next = new int[]{2, 2, 3, 4, 6, 9};
	public string help_title = "SOME HELPFUL HINTS";
	public string help_text1 = "USE SOME BOOSTS, UPGRADES, POWERS,";
	public string help_text2 = "SKIPS, OR WHATEVER";
	public int num_cat_types = 1;
	public int[] cat_warps = new int[]{8, 12, 16};
	/// <summary>
	/// The float overload includes both ends, so the timer lies in 0..5; blast_cat uses the integer
	/// overload and lies in 0..5.
	/// </summary>
	public float blast_timer = UnityEngine.Random.Range(0f, 5f);
	public int blast_cat = UnityEngine.Random.Range(0, 6);
	public int ui_credit = -1;
	public float credit_scroll_last = -999f;
	public int tutorial_cat = -1;
	/// <summary>
	/// Fourteen flags, all false at start.
	/// </summary>
	public bool[] tutorial_complete = new bool[14];

	// camera follow
	public int active_cat = -1;
	public Vector2 old_cam_center = Vector2.zero;
	public Vector2 active_cat_blast = Vector2.zero;
	public Vector2 active_cat_blast2 = Vector2.zero;
	public Vector2 active_cat_blast3 = Vector2.zero;
	public float camera_follow = 1f;
	public bool should_scroll = true;
	public Vector2 scroll_start_ui = Vector2.zero;
	public Vector2 scroll_offset = Vector2.zero;
	public float scroll_override_dist = 30f;
	public bool player_can_scroll = true;
	public float zoom_smoothed_goal = 1f;
	public float zoom_smoothed = 1f;
	/// <summary>
	/// Private smoothing state starting at zero; only RGame code can change it.
	/// </summary>
	private Vector2 follow_vel = Vector2.zero;
	private Vector2 follow_pos = Vector2.zero;
	private Vector2 camera_vel = Vector2.zero;
	/// <summary>
	/// Ten tracked positions, all starting at the origin.
	/// </summary>
	public Vector2[] track_pos = new Vector2[10];

	/// <summary>
	/// By the time this body runs, every field initializer above has finished, so all tables and
	/// colours already hold their values.
	/// </summary>
	public RGame (UnityManager gm) 
	{
		// Stored first; the audio lookup further down reads game_manager.
		game_manager = gm;
		
		InitInput();
		// 2000 particles, whatever the value of ipowerful.
		pm_back = new ParticleManager(this, 500*4);
		// 3000 particles when UnityManager.ipowerful is above 3, otherwise 2000; at exactly 3 the
		// smaller pool is used.
		pm_main = new ParticleManager(this, 500*(UnityManager.ipowerful>3?6:4));
		// 1500 particles when ipowerful is above 3, otherwise 1000.
		pm_spark = new ParticleManager(this, 500*(UnityManager.ipowerful>3?3:2));

		pm_ring = new RingManager(this, 50);
		pm_score = new ScorePopupManager(this);
		pm_floater = new FloaterManager(this);

		// A second, smaller set of pools (20, 500 and 2000 particles, plus a ring pool of 10),
		// sized without regard to ipowerful.
		upm_back = new ParticleManager(this, 20*1);
		upm_main = new ParticleManager(this, 20*25);
		upm_spark = new ParticleManager(this, 500*4);
		upm_ring = new RingManager(this, 10);
		
		camera = new GameCamera(this);
		
		keyframe_manager = new KeyframeManager(this);
		
		story_manager = new StoryManager(this);
		
		power_manager = new PowerManager(this);
		
		costume_manager = new CostumeManager(this);
		iap_manager = new IAPManager(this);
		
		unlock_manager = new UnlockManager(this);
		achieve_manager = new AchievementManager(this);
		mission_manager = new MissionManager(this);

		map_manager = new MapManager(this);
		
		cat_manager = new CatManager(this);
		
		item_manager = new ItemManager(this);
		
		prop_manager = new PropManager(this);
		
		line_manager = new LineManager(this);
		
		level_bg = new LevelBG(this);
		level_fg = new LevelFG(this);
		
		g_editor = new GeometryEditor(this);
		editor = new Editor(this);
		
		// Runs after every manager and both editors are constructed, so anything it reaches
		// through this RGame already exists.
		InitCatMaker();
		
		audio = game_manager.audio_layer_script;
		
		// Called after audio and the cat maker are set up.
		InitializeGlobals();
		
		// Init the ui manager
		ui_manager = new UIManager[2];
		// Both UI managers are created before either is initialized, so ui_manager[0].Initialize
		// already finds ui_manager[1] present in the array.
		for ( int i = 0 ; i < 2 ; i++ )
			ui_manager[i] = new UIManager(this);			
		for ( int i = 0 ; i < 2 ; i++ )
			ui_manager[i].Initialize(i);			

	}
}
}
