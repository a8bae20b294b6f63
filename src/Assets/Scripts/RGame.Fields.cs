using UnityEngine;
using System;

namespace Ralvelia {
	public partial class RGame {
					
		//Constants
		public const int MAX_DRAW_CATS = 9;
		/// <summary>
		/// Unlike ARROW_DOTS_MAX this is a mutable static, and C_arrow is sized by ARROW_DOTS_MAX.
		/// Raising it above 40 makes it longer than that array.
		/// </summary>
		public static int ARROW_DOTS = 20;
		public const int ARROW_DOTS_MAX = 40;
		public const int CM_SLOTS = 6;
		public const int CM_CAT = 8;
		
		public const float NOSE_Y = 0.03f;
		public const float MOUTH_Y = 0.30f;
		public const float MOUTH2_Y = 0.25f;
		public const float EYE1_Y = -0.34f;
		public const float EYE1_X = 0.27f;
		public const float EYE2_X = 0.29f;
		public const float EYE2_Y = -0.31f;
		public const float GLASSES_Y = -0.50f;
		public const float HAT_Y = -1.175f;
		public const float NECK_Y = 0.36f;
		public const float EAR_DIST = 1.08f;
		public const float EAR_ROT = -0.55f;
		public const float ARM_DIST = 0.91f;
		public const float ARM_ROT = -1.75f;
		public const float LEG_DIST = 1.02f;
		public const float LEG_ROT = -2.68f;
		
		//Global debug
		public float pusher_width;
		public bool bomb_button;
		public float burst_width;
		public float burst_pulse;
		public float burst_pulse_out;
		public Vector2 burst_pos;
		
		public int ks_sub_type;
		public float ks_blink_timer;
		
		public float kp_anim_amt;
		public float kp_anim_timer;
		public int kp_anim_state;
		
		public int cm_active_editor;	//0 = nothing, 1 = body, in cm.active_slot tells which part we are editing
		public bool cm_hide_ui;
		
		public bool cm_costume;	//Hacked so we can clear a temporary costume?
		
		//Costume
		public int cm_tex_body;	//ctypes index
		public int cm_tex_pattern;
		public int cm_tex_whiskers;
		public int cm_tex_ears;
		public int cm_tex_paws;
		
		public int cm_show_colors;	//none, body, eyes
		public int cm_cidx_body;	//[0 .. 8]
		public int cm_cidx_eyes;	//[0 .. 2]
		public int cm_edits;		//this costume
		
		public int cm_slot_active;
		
		public UnityRenderLayer[] url = new UnityRenderLayer[3];
		
		public bool prev_bg_night;
		public bool draw_debug;
		public bool hide_all_ui;
		public int cat_ui_layer = 1;
		public bool cat_tail_processed = false;
		
		public bool store_connecting = false;
		
		public float bg_rel_pos_x;
		public float bg_rel_pos_y;
		
		public float scrolling_hack1;
		public float scrolling_hack2;
		
		public float d_pulse;
		public float d_pulse_out;
		public float d_pulse2;
		public float d_pulse_out2;

		public float rot_offset;
		public float scl_y;
		
		public Color[] C_gem = new Color[4];
		public Color[] C_gem2 = new Color[3];
		public Color[] C_gem3 = new Color[4];
		
		public bool ui_particles_drawn = false;
		
		public const int GRID_X = 200;
		public const int GRID_Y = 100;
		public const float PROX_SZ1 = 0.63f;
		public const float PROX_SZ2 = 0.585f;
		public const float PROX_SZ3 = 0.52f;
		
		public const int TA_NUM = 48;
		public int ta_offset = 0;
		public bool ta_shrink_on = false;
		
		public const int MAX_TRACERS = 1000;
		public int num_tracers = 0;
		public int num_old_tracers = 0;
		public int num_tracers2 = 0;
		public int num_old_tracers2 = 0;
		
		//Fonts & Atlases
		
		private const int NUM_ATLASES = 6;
		private const int NUM_STORY_ATLASES = 3;
		private const int NUM_FONTS = 3;
		private const float STRING_OFFSET = 0.41f;
		
		/// <summary>
		/// These arrays are sized by the private counts above. Adding an atlas or font means
		/// raising NUM_ATLASES, NUM_STORY_ATLASES or NUM_FONTS first.
		/// </summary>
		public GameAtlas[] atlas = new GameAtlas[NUM_ATLASES];		
		public GameAtlas cur_atlas;
		
		public GameAtlas[] story_atlas = new GameAtlas[NUM_STORY_ATLASES];		
		public FontInfo[] font = new FontInfo[NUM_FONTS];
		public FontInfo cur_font;
		
		public const int ARC360_SEGMENTS = 32;
		/// <summary>
		/// Radians per piece of a 32-piece circle: 2π / 32 ≈ 0.196 (11.25°). The 64-piece step
		/// below is half of that, ≈ 0.098 (5.625°).
		/// </summary>
		public const float DEGREES_ARC360 = (Mathf.PI*2.0f) / (float)ARC360_SEGMENTS;
		
		public const int ARC360_SEGMENTS2 = 64;
		public const float DEGREES_ARC3602 = (Mathf.PI*2.0f) / (float)ARC360_SEGMENTS2;
		
		public const int ARC90_SEGMENTS = 8;
		/// <summary>
		/// (π/2) / 8 ≈ 0.196, so an eight-piece quarter arc uses the same angular step as the
		/// 32-piece circle.
		/// </summary>
		public const float DEGREES_ARC90 = (Mathf.PI*0.5f) / (float)ARC90_SEGMENTS;
		
		public const float TAIL_CORNER_MIN_SQ = 0.8f;

		public const int VIEWPORT_WIDTH = 960;
		public const int VIEWPORT_HEIGHT = 640;
		
		public const float FRAMETIME_IDEAL = 0.016666668f;	// (1.0f/60.0f) //The game is designed for a Unity fixed timestep of 60 fps
		public const float FRAMETIME_MINIMUM = 0.033333335f;	// (1.0f/30.0f) //The slowest a frame can take and still play properly
		public const float FRAMETIME_TOO_SLOW = 0.025f;	//We want even faster than min because we lose a little perf when we're close to it
		  
		/// <summary>
		/// Read as IDEAL / SHORTEST, a ratio of 20 puts the shortest accepted frame at 0.0167 / 20
		/// ≈ 0.00083 s.
		/// </summary>
		public const float FRAMETIME_RATIO_MAXIMUM = 20.0f; //the shortest a frame should ever take : IDEAL / SHORTEST
		
		public static int DEC_TEXTURES = 0;
		
		public Vector3[] vertices;
		public Vector2[] UVs;
		public Color[] colors;
		public int numTotalQuads;
		public int quadIndex;
		public float z_offset;
		private UnityRenderLayer url_drawing;
		
		public const float ARENA_MAX_WIDTH = 2160f;
		public const float ARENA_MAX_HEIGHT = 2160f;
		/// <summary>
		/// Despite the names these are radians: DEGREES_360 is 2π, DEGREES_90 is π/2 and DEGREES_1
		/// is π/180 ≈ 0.01745. Pass them to Mathf trig calls as they are, not through Deg2Rad.
		/// </summary>
		public const float DEGREES_360 = 6.2831855f;
		public const float DEGREES_270 = 4.712389f;
		public const float DEGREES_180 = 3.1415927f;
		public const float DEGREES_135 = 2.3561945f;
		public const float DEGREES_120 = 2.0943952f;
		public const float DEGREES_90 = 1.5707964f;
		public const float DEGREES_60 = 1.0471976f;
		public const float DEGREES_45 = 0.7853982f;
		public const float DEGREES_30 = 0.5235988f;
		public const float DEGREES_15 = 0.2617994f;
		public const float DEGREES_5 = 0.08726647f;
		public const float DEGREES_1 = 0.017453292f;
		public const float DEGREES_0 = 0f;

		//Editor
		public LevelFilter level_filter;
		public RenderGeometry editor_geometry;
		public EditorLevelMode editor_level_mode;
		public bool editor_show_grid;
		public int obj_type_selected;
		public bool close_pt2;
		
		public bool slow_frametime;
		
		//Geometry
		public Color[] C_arrow = new Color[ARROW_DOTS_MAX];
		
		public float pulse;
		public float pulse2;
		public float pulse_out;
		public float pulse_out2;
		
		//Game
		public const int NUM_WORLDS = 4;
		public bool paused;
		public bool option_cloud_sync;
		public bool option_blast_left;
		
		/// <summary>
		/// Gems charged by the skip button (104) on the won/lost menu. The press is refused with
		/// NOT ENOUGH GEMS when the total is below this.
		/// </summary>
		public const int SKIP_COST = 500;
		/// <summary>
		/// RestartLevel sets the dash restart price with the literals 50 + sr_restarts * 5, which
		/// match these two values. For example, three restarts cost 65, and a full restart puts it
		/// back to 50.
		/// </summary>
		public const int RESTART1_BASE_COST = 50;
		public const int RESTART1_INC_COST = 5;
		
		
		public bool show_wlm_buttons;
		public bool show_wlm_can_skip;
		public bool show_wlm_missions;
		public bool show_wlm_replay;
		
		public Vector2 mouse_position_ui;	//Mouse pos in game screen coords (550x380)
		public Vector2 mouse_position_level;	//Mouse in GameBG world coords
		public RaycastHit raycast_hit;
		
		public int menu_selection;
		public int world_num;
		public int level_num;
		
		public bool wait_for_complete;
		public MapTile map_cur_tile;
		public int map_cur_idx;
		
		public int force_upgrade_type;
		public bool gave_slowmo;
		public bool gave_extend;
		
		public bool gave_megacat;
		
		public bool mode_speed_run;
		public bool mode_relay;
		public bool mode_dark;
		public bool mode_challenge;
		public bool mode_rush;
		
		public DateTime skips_next_time;
		
		public const string STAR_NAME = "SUN";
		public const string STARS_NAME = "SUNS";
		public const string STARLOCK_NAME = "SUNLOCK";
		
		public const int CHAL_NEW_TRIES = 5;
		public const int CHAL_PRIZES = 4;
		public const int CHAL_NEW_TRY_COST_CHEAP = 100;
		public const int CHAL_NEW_TRY_COST_BASE = 500;
		
		public bool two_cats;
		
		public bool show_4_stars;
		
		public bool old_school_mode;
		public bool old_school_allowed;
		
		public float sr_timer;
		public bool sr_timer_active;
		public float sr_time_total;
		/// <summary>
		/// Position inside a five-level dash group, level_num % 5. Level 7 is sub-level 2 of the
		/// group that starts at level 5, which sr_sub_level_start then holds.
		/// </summary>
		public int sr_sub_level;
		/// <summary>
		/// Sub-level at the last mid-group restart. The restart flash pays 25 gems per sub-level
		/// cleared since then, so restarting on 3 after a restart on 1 pays 50.
		/// </summary>
		public int sr_levels_previous;
		public int sr_sub_level_start;
		public int sr_restarts;
		public bool first_speed_run;
		
		/// <summary>
		/// X of the first alive cat when the relay level starts. Distance is measured along x only,
		/// from here.
		/// </summary>
		public float relay_start;
		/// <summary>
		/// Furthest x reached past relay_start. MeasureDistance only ever raises it, so moving back
		/// never lowers it.
		/// </summary>
		public float relay_dist;
		
		public int chal_gems;
		public bool chal_complete;
		public int chal_retries;
		public bool challenge_all_done;
		
		public int move_current_level;
	
		public int day_today;
		public int day_yesterday;
		public bool gem_rush_played;
		public int gems_level;				//gems this level
		public long gems_counting;			//gems counting up to gems
		public int stars_total;				//total stars you've gotten
		public int stars_level;				//stars this level
		public int stars_counting;			//stars counting up to stars
		public int kittens_level;			//cats now
		public int kittens_level_start;		//cats at the beginning of the level
		public int kittens_level_last;		//cats when we last got a cat, used for combo
		public float stars_flash;			//flash/highlight the star display in the level finish screen?
		public float gems_flash;			//flash/highlight the gem display in the level finish screen?
		public float kittens_flash;			//flash/highlight the cat display in the level finish screen?
		public float timer_flash;			//flash/highlight the time display in the level finish screen?
		public float dist_flash;			//flash/highlight the distance display in the level finish screen?

		public int lvl_top_speed;			//show how fast you are flying now? make sure we don't go too fast to show this
		public bool rate_the_game_done;		//if you've either reviewed or set blocked
		public int rtg_level_min;			//the level where you will start to see this popup, 8
		public bool rtg_final;				//did you choose the "take me to the store" button?
		
		public int sound_spawn;				//index of sound played when a cat spawns
		
		public float music_fade_amt;
		public bool music_fade_out;
		public bool music_fade_in;
		public bool music_fade_wait;
		public bool music_out_with_screen;
		
		//Achievements/Missions
		public const float MISSION_POPUP_TIME = 5;
		public float mission_timer;		
		public float achieve_timer;
		
		//Lifetime stats
		public long gems_gotten;			
		public long gems_spent;
		
		//Game play values
		public int finish_stars;			//how many stars you got
		public bool finish_all_stars;		//all stars?
		public int finish_gems_collected;	//how many gems you got
		public bool finish_complete_first;	//complete first?
		public int finish_extra_cats;		//how many cats you gave away
		public int finish_cat_bonus_gems;	//how many gems given as a bonus for cats kept
		public bool all_gems_perfect;		//all gems got perfect time, no restarts
		public bool best_dash;				//best dash time
		public int dash_index;
		public int dist_gems;
		public bool best_relay;				//best relay time
		
		public const float STAND_PUSH = 0.15f;			//how hard we push other cats when standing on them
		
		public const int EXTRA_CAT_GEMS = 50;
		
		//Gems and popups
		public const int ALL_STARS_GEMS = 15;
		public const int GEMS_PER_STAR = 15;
		public const int ALL_STARS_GEMS_DARK = 25;
		public const int ALL_GEMS_DARK = 25;
		public const int ALL_GEMS_DARK_PERFECT = 50;
		public const int FIRST_COMPLETE_BONUS = 25;
		
		//Speed Runs
		public const int DASH_PER_LEVEL = 25;
		public const int DASH_PER_STAR = 15;
		public const int DASH_ALL_STAR_BONUS = 25;
		public const int DASH_4_STAR_BONUS = 50;
		public const int DASH_BEST_BONUS = 10;
		public const int DASH_NO_RESTART_BONUS = 25;
		public const float ITEM_PICKUP_SQ = 5;

		public const int CHALLENGE_LOST_BONUS = 25;
		public const int CHALLENGE_WON_BONUS = 50;
		public const int CHALLENGE_PER_STAR = 15;
		public const int CHALLENGE_ALL_STARS = 25;
		
		public const int RELAY_PER_STAR = 15;
		public const int RELAY_BEST_BONUS = 10;
		public const int RELAY_ALL_STAR_BONUS = 25;
		public const int RELAY_4_STAR_BONUS = 50;

		public const int GEM_RUSH_ALL = 500;
		public const int GEM_RUSH_BONUS = 250;
		
		//Achievements lifetime gems
		
		public const int GEMIFIED_AMT = 50;
		
		public const int MAX_GEM_BONUSES = 15;
		public int num_gem_bonuses;
		public float gb_total_delay;
		
		//Ui data
		public bool force_debug_log;
		
		public static float UI_TOUCH_BUFFER = 23.0f;
				
		public Vector2 mouse_pos;
		public int mouse_frames;
		public bool mouse_up;
		public Vector2 touch_pos;
		public int touch_frames;
		public int touch_frames_old;
		public bool touch_up;
		public bool scrolling;
		public Vector2 mouse_down_ui;
		public Vector2 mouse_down_level;
		public Vector2 mouse_blast_level;	//Mouse in GameBG world coords
		public Vector2 mouse_level_old1;
		public Vector2 mouse_level_old2;
		public Vector2 mouse_ui_old1;
		public Vector2 mouse_ui_old2;
		public Vector2 mouse_ui_old3;
		public Vector2 mouse_ui_old4;
		public Vector2 mouse_lvl_old1;
		public Vector2 mouse_lvl_old2;
		public Vector2 mouse_lvl_old3;
		public Vector2 mouse_lvl_old4;
						
		public ParticleManager pm_back;
		public ParticleManager pm_main;
		public ParticleManager pm_spark;
		public RingManager pm_ring;
		public ScorePopupManager pm_score;
		public FloaterManager pm_floater;
		
		public bool sound_plus_slowmo;
		
		//Managers
		public GameCamera camera;
		public KeyframeManager	keyframe_manager;	//Timed Action system
		public StoryManager story_manager;
		
		//Logic Managers for the UI
		public ParticleManager upm_back;
		public ParticleManager upm_main;
		public ParticleManager upm_spark;
		public RingManager upm_ring;
		
		//Managers
		public PowerManager power_manager;
		public IAPManager iap_manager;
		public CostumeManager costume_manager;
		public UnlockManager unlock_manager;
		public AchievementManager achieve_manager;
		public MissionManager mission_manager;
		public MapManager map_manager;
		public CatManager cat_manager;
		public ItemManager item_manager;
		public PropManager prop_manager;
		public LineManager line_manager;
		public GeometryEditor g_editor;
		public LevelBG level_bg;
		public LevelFG level_fg;
		/// <summary>
		/// The shown flow uses only indices 0 and 1: 0 holds the in-level HUD, and 1 holds overlays
		/// such as the won/lost menu, the mini cat and the power banner. Several steps clear just
		/// one of them, so put a new element on the index whose lifetime matches.
		/// </summary>
		public UIManager[] ui_manager;
		public Editor editor;			//Level editor	
		
		public bool check_for_next_day = false;
		public bool second_frame = false;
		
		//Game State
		public int back_level_num;			//for change state back
		public GameState back_game_state;
		/// <summary>
		/// State changes are requested by writing here rather than to game_state. The shown paths
		/// also set sub_state to 0, so the target state starts at its setup step.
		/// </summary>
		public GameState next_game_state;
		public GameState game_state;
	
		/// <summary>
		/// Gameplay steps: 1 loads, then falls to 0; 0 sets up the level; 2 starts the intro; 3-5
		/// pick tutorials; 6 is play; 7 shows a power banner; 8-11 end the level; 12 steps physics
		/// until Space or Return; 13 fades out to level select; 14 fades into a restart.
		/// </summary>
		public int sub_state;
		public int back_sub_state;
		public int micro_state;
		
		public float state_timer;
		
		//Return from paused
		public float won_filter;
		public bool won_filter_on;
		public bool was_paused;
		
		public bool alpha_mode;
		
		public UnityAudioLayer audio;
		
		public UnityManager game_manager;
		
		public bool game_circle;	//tapped once, waiting for tap 2, used for bombs/multi-tap zoom
		public float skip_timer;
		

		//Map ui
		public bool screen_can_scroll = true;
		public float scroll_map_goal;
		public float scroll_map_view;
		public float scroll_map_offset;
		
		public bool starlock_instant_break;
		public MapTile starlock_mt;
		public bool arc_extend_force;
		public bool store_back_to_popup;
		public int level_visible_num;
		public bool show_next_day_popup;
		public int daily_gems;
		public float load_fade_zalrizo;
		public float load_fade_ralvelia;
		
		public const float SCROLL_UI_DIST = 30.0f;
		public const float MAP_SCROLL_MIN = 0f;
		
		public const int PRIZE_AMT = 3;
		public const int PRIZE_AMT_DARK = 5;
		public const int SPINNER_TYPES = 7;
		
		public const int CATEGORY_BONUS_GEM = 100;
		public const int CATEGORY_BONUS_POWER = 200;
		
		public const int NUM_COLUMNS = 6;

		public const float WORLD_SCROLL_MIN = 0f;
		
		public const float SCROLL_FADE = 0.92f;
		public const float FADE_TIME = 1f;
		
		public const float SCROLL_FRAME_DEFAULT = 150.0f;
		public const int DASH_STARS = 4;
		public const int RELAY_STARS = 4;
		public const int MORE_GAMES = 2;
		public const int NUM_FEATURED_GAMES = 3;
		
		public static int p_explode;
		public static int p_tail1;
		public static int p_tail2;
		
		public const float SCROLL_BUFFER = 10;	//on iPhone this is small, on Android this is bigger because the atlas is twice the size & resolution
		public const float V_CAM_OFFSET = 5.0f;

		public const int MAX_TRACKS = 10;
		public const float TRACK_SPEED = 0.985f;		//0-20 should be 0.985
		
		//Level save variables
		public bool first_story = false;			//show this story on next level start?
		public int story_index = -1;				//index of story
		
		public int story_page = 0;
		public float story_timer = 0.0f;

		public int sleep_timer = 0;	//the device's sleep timeout, put back when a story ends
	
		public const int SAVE_TOLERANCE = 10;

		public bool spinner_all_done;
		public int spinner_next;
		
		public const long LONG_MULTIPLIER = 2000000000;
		
		//Check here for the Menu state
		public int store_state;
		public float store_timer;
		public bool store_active;
		public bool old_scroll;
		public bool store_purchase_succeeded;
		public bool store_product_info_got;
		public int store_transaction_idx;
		
		public bool store_transaction_failed;
		public bool store_transaction_cancelled;
		public bool store_transaction_succeeded;
		
		public bool scroll_vertical;
		public int active_column;
		
		public  float WORLD_SCROLL_MAX;
		
		public float last_diff;
		public float last_diff2;
		public float last_diff3;
		public float last_diff4;
		public float last_diff5;
		
		//Challenge vars
		public bool[] challenge_shorthair_done = new bool[7];
		public bool[] challenge_lynx_done = new bool[7];
		public bool[] challenge_cheetah_done = new bool[7];
		public bool[] challenge_tiger_done = new bool[7];
		public bool[] challenge_snow_done = new bool[7];
		public bool[] challenge_panther_done = new bool[7];
		public bool[] challenge_lion_done = new bool[7];
		public bool[] challenge_firecat_done = new bool[7];
		public int chal_num_levels;
		
		//Pause
		public int pause_state;
		public float pause_timer;
		public float pause_overlay;
		public bool missions_updated;
		public float pause_total_timer;
		public bool returning_from_upgrades;
		public MapTile next_mt;

		public bool help_on;
		public int help_show_times;
		public int help_fails;
		public int help_last_type;
		public int help_type;
		
		public int map_unlocked_count;
		public bool must_return_to_map;
		
		public bool cat_bg;
		public int cat_pos_idx;
		public int num_cat_pos;
		
		public bool crush_ready;
		
		public bool more_games_new;
		public int more_games_version;
		
		public float progress_hold_timer = 0.0f;
		
		public int featured_game;

		public FarseerPhysics.Dynamics.World world;
		
		public int substate_previous;
		
		//First Level Tutorial, handle popup positions
		public bool sorta_pause = false;

		//Cat config draw flags
		public bool cat_is_flying = false;
		public bool won_level = false;
		public bool got_all_gems = false;
		public bool show_level_star4 = false;
		public bool pause_tutorial;
		public int tutorial_type;

		public bool hide_game_ui;
		
		//Booster-help flashing
		public float boom_help_alpha;
		public float power_help_alpha;
		public float arc_help_alpha;
		public float restart1_help_alpha;
		public float restart2_help_alpha;
		
		public bool now_button = false;
		
		public bool showed_challenge_info = false;
		public bool showed_marathon_info = false;
		
		public bool cannot_ff_intro = false;
		public float sr_round_time;
		public float sr_display_timer;
		
		/// <summary>
		/// StopWaiting adds to this only while nothing heavy is moving, and it ends the wait past
		/// 0.25 s. It is cleared when a level is won, not when movement resumes, so still time adds
		/// up across separate pauses.
		/// </summary>
		public float stop_waiting_timer;
		
		/// <summary>
		/// Next 100-unit relay mark that flashes the distance. It starts at 1, so flashes come at
		/// 100, then 200, and so on.
		/// </summary>
		int dist_hundreds;
		
		public bool skip_intro;
		public int cats_jumped;
		public bool restart_all;
		public int cats_used;
		
		public Vector2 last_scroll;
		public bool ignore_touch;
		public bool ignore_touch_short;	//Triple taps from restart, last item skipping, crushing
		public bool scroll_by_player;
		public bool zoom_by_player;
		public bool never_scroll_too_close;
		public float player_scroll_timer;
		public float cat_scroll_border_fade;
		public float jump_to_cat_timer;
		public bool jump_to_cat_show_button;
		public bool boom_button_highlight;
		public bool show_pusher = false;
		public bool show_pusher_delay = false;
		public bool ff_intro;
		public bool force_level_restart = false;

		//Touch stuff
		public int last_touch_count;
		public bool touch_zoom;
		public float touch_zoom_dist;
		
		public Vector2 track_total_position;
		public int track_num;

		/// <summary>
		/// The fades set this to state_timer or pause_timer, so it ramps from 0 to 1 over one
		/// second before the state moves on.
		/// </summary>
		public float overbrighten;
		public int frame_counter_2 = 0;
		public int frame_counter_3 = 0;
		public int frame_counter_4 = 0;
		public int frame_counter_10 = 0;
		public int frame_counter_20 = 0;
		
		public float pulse_wiggle;
		
		public bool jump_to_cat_button_active = false;
		
		public int save_priority_total = 0;
		public float save_fade = 0;
		public bool ready_to_save = false;
	}
}
