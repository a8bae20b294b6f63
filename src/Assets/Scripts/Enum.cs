/*
 * Declares the shared enumerations for modifiers, costumes, save flags, levels, tutorials,
 * animation, missions, UI, powers, props, editor modes, keyframes and render layers. None of them
 * holds logic. Values come from declaration order, so inserting or reordering members changes what
 * any stored or indexed number refers to. Most enums end in a NUM_ member whose value equals the
 * count of members before it, counting from zero. A few set NONE to -1 so that the count leaves it
 * out. SaveProperty alone is a bit-flag set.
 */
namespace Ralvelia {
	// Used for Powerup mods
	// Make sure to update UpgradableProgress.MODIFIER_START_INDEX
	public enum ModifierType {
		/// <summary>
		/// NONE sits at -1, so ARC_LENGTH starts at 0 and NUM_MODIFIER_TYPES comes out as 7, the
		/// count of real modifiers only.
		/// </summary>
		NONE = -1,
		ARC_LENGTH,
		TRACER,
		GEM_BONUS,
		EXP_DAMAGE,
		EXP_IMPULSE,
		HEAVY_CAT,
		FUSE_EXTEND,

		NUM_MODIFIER_TYPES, // keep last
	};

	
	#region -- Costumes -----------------------------------------
	/// <summary>
	/// Values run in slot groups, each led by a none or default entry: glasses 0 to 6, hats 7 to
	/// 13, neck 14 to 18, eyes 19 to 22, effects 23 to 26. GLASSES_BLAST, GLASSES_BUGEYE,
	/// HAT_ADVENTURE and HAT_BASEBALL are appended after the effects at 27 to 30, so a slot's
	/// members are not one contiguous range. NUM_COSTUME_TYPES is 31.
	/// </summary>
	public enum CostumeType {
		GLASSES_NONE = 0,
		GLASSES_NERD,
		GLASSES_SUN,
		GLASSES_HORN,
		GLASSES_MONOCLE,
		GLASSES_AVIATOR,
		GLASSES_PATCH,

		HAT_NONE,
		HAT_BOW,
		HAT_FEATHER,
		HAT_CAPTAIN,
		HAT_CROWN,
		HAT_VIKING,
		HAT_TOP,

		NECK_NONE,
		NECK_BACKPACK,
		NECK_METALSHORTS,
		NECK_BOWTIE,
		NECK_DIAMOND,

		EYES_NORMAL,
		EYES_BLACK_ONLY,
		EYES_GEM,
		EYES_GLOW,

		EFFECT_NONE,
		EFFECT_SPARKLE,
		EFFECT_PASTEL,
		EFFECT_RAINBOW,

		GLASSES_BLAST,
		GLASSES_BUGEYE,
		HAT_ADVENTURE,
		HAT_BASEBALL,

		NUM_COSTUME_TYPES // keep last
	};
	#endregion -- Costumes ----------------------------------------

	#region -- SAVES / PROGRESS ---------------------------------
	// Used for Blocks and Containers that we want to save state for
	[System.Flags]
	public enum SaveProperty {
		/// <summary>
		/// Members are distinct powers of two, so they combine bitwise: INVULNERABLE | STUCK is 5,
		/// and NONE (0) means no property is set.
		/// </summary>
		NONE			= 0,
		INVULNERABLE	= 1,
		STATIONARY		= 2,
		STUCK			= 4,
	};
	#endregion -- SAVES / PROGRESS ---------------------------------

	#region -- LEVELS / MODES ------------------------------------
	// used for level select stuff
	public enum LevelType {
		/// <summary>
		/// DAY is 0 through RUSH at 6, giving NUM_LEVEL_TYPES 7. CHALLENGE is 2 both here and in
		/// LevelFilter.
		/// </summary>
		DAY = 0,
		NIGHT,
		CHALLENGE,
		CHAL_XTREME,
		DASH,
		RELAY,
		RUSH,

		NUM_LEVEL_TYPES  // keep last
	};
	
	public enum LevelFilter {
		NORMAL = 0,
		DARK,
		CHALLENGE,

		NUM_LEVEL_FILTERS  // keep last
	};

	public enum TileAnim {
		NONE = 0,
		BECOME_VISIBLE,
		BECOME_UNLOCKED,
		MOVED,
	};

	// Used for level select map. 
	public enum TileType {
		LEVEL = 0,
		BONUS,
		STARLOCK,
		CATLOCK,
		STORY,
		CAT_PIC,

		NUM_TILE_TYPES  // keep last
	};
	#endregion -- LEVELS / MODES -------------------------------

	#region -- UNLOCKS / REQUIREMENTS ------------------------
	public enum UnlockTypes {
		/// <summary>
		/// The order differs from CatType: CAT_TIGER is 3 here while TIGER is 1 there, so a plain
		/// cast between the two gives a different cat. CAT_FIRECAT follows the sentinel at 8,
		/// outside the 0 to 6 range that NUM_UNLOCKS (7) counts.
		/// </summary>
		CAT_SHORTHAIR = 0,
		CAT_BOBCAT,
		CAT_CHEETAH,
		CAT_TIGER,
		CAT_SNOW_LEOPARD,
		CAT_PANTHER,
		CAT_LION,

		NUM_UNLOCKS,
		CAT_FIRECAT
	};
	#endregion -- UNLOCKS / REQUIREMENTS ------------------------

	#region -- TUTORIAL -------------------------------------
	public enum TutorialType {
		/// <summary>
		/// Game modes take 0 to 6 and cats 7 to 13, so NUM_TUTORIAL_TYPES is 14. The cat block has
		/// its own order, e.g. CAT_SHORTHAIR is 7 here but SHORTHAIR is 6 in CatType.
		/// </summary>
		MODE_KITTEN_RESCUE = 0,
		MODE_TIME_TRIAL,
		MODE_MARATHON,
		MODE_CHALLENGE,
		MODE_NIGHT_RESCUE,
		MODE_NIGHT_CHALLENGE,
		MODE_GEM_RUSH,
		CAT_SHORTHAIR,
		CAT_LYNX,
		CAT_CHEETAH,
		CAT_TIGER,
		CAT_SNOW,
		CAT_PANTHER,
		CAT_LION,

		NUM_TUTORIAL_TYPES  // keep last
	};

	public enum TutorialOverlay {
		T1_1_TAP_HOLD = 0,
		T1_1_RELEASE_TO_JUMP,
		T1_1_FUSE_TIMER,
		T1_1_SAVED_KITTENS,
		T1_1_MISSED_CAGE,
		T1_1_MISSED_SUNS,
		T1_2_BOOM_BUTTON,
		T1_3_TWO_JUMPS,
		T1_4_DRAG_SCROLL,
		T1_6_THIRD_TAP,
		T1_6_NOW,
		T1_7_BOOM_BUTTON,
		T1_7_NOW,
		T1_10_MID_AIR,
		T1_11_ACTIVATE_POWER,
		T1_12_BOOM_BUTTON,
		T1_13_BOMB_BLAST,
		T1_X_MISSED_SUNS,
		D1_1_PRESS_THIS,
		D1_1_NOW,
		D1_2_TIME_RESET,
		D1_3_TIME_RESET,
		D1_6_THIRD_TAP,
		CX_CHALLENGE_ATTEMPTS,
		RX_RUSH_ATTEMPTS,
		MX_MAXIMIZE_SPEED,

		NUM_TUTORIAL_OVERLAYS  // keep last
	};
	#endregion -- TUTORIAL -----------------------------------

	#region -- ANIMATION / FX ------------------------------------
	// Main body animations, some linked to changes in health state
	public enum BodyAnim {
		/// <summary>
		/// There is no count member. Standing entries take 1 to 9, pokes 10 to 21, active entries
		/// 22 to 27 and flying entries 28 to 29.
		/// </summary>
		NONE = 0,
		STAND_DEFAULT,
		STANDO_WHOA,
		STANDO_TELEPORT,
		STANDO_TELEPORT_OUT,
		STANDO_IDLE_WAVE,
		STANDO_IDLE_STRETCH,
		STAND0_IDLE_DANCE1,
		STAND0_IDLE_DANCE2,
		STAND0_IDLE_DANCE3,

		POKE_MEOW,
		POKE_SAD,
		POKE_NOT_IMPRESSED,
		POKE_ANGRY,
		POKE_ANGRY2,
		POKE_SURPRISED,
		POKE_SURPRISED2,
		POKE_TICKLED,
		POKE_TICKLED2,
		POKE_GIGGLE,
		POKE_GIGGLE2,
		POKE_TELEPORT,

		ACTIVE_GROUND,
		ACTIVE_JUMP,
		ACTIVEOG_GRR,
		ACTIVEOG_WIDE_EYES,
		ACTIVEOG_ZEALOUS,
		ACTIVEOG_PREJUMP,

		FLYING_UP,
		FLYING_READY,
	};
	
	// Animate the face using one of these options
	public enum FaceAnim {
		/// <summary>
		/// There is no count member; values run from NONE at 0 to QUICK_GLANCE at 10.
		/// </summary>
		NONE = 0,
		BLINK_DOWN,
		BLINK_UP,
		EAR_TWITCH,
		WINCE,
		BOUNCE,
		EYE_ROLL,
		BIG_SAD_EYES,
		BLINK_BOTH,
		SLEEP,
		QUICK_GLANCE,
	};

	/// <summary>
	/// NONE at -1 keeps LION at 0, so NUM_CAT_TYPES is 7 and covers LION through SHORTHAIR. FIRECAT
	/// comes after it at 8 and lies outside that count.
	/// </summary>
	public enum CatType {
		NONE = -1,
		LION = 0,
		TIGER			,
		SNOW_LEOPARD	,
		PANTHER			,
		CHEETAH			,
		BOBCAT			,
		SHORTHAIR		,
		NUM_CAT_TYPES   ,
		FIRECAT
	};

	public enum ExplosionType {
		/// <summary>
		/// NONE is 0 and is counted, so NUM_EXPLOSION_TYPES is 4: three other kinds plus NONE.
		/// </summary>
		NONE = 0,
		ROCK,
		WOOD,
		METAL,

		NUM_EXPLOSION_TYPES //keep last
	};

	public enum CameraShakeType {
		/// <summary>
		/// Four families of four steps are laid out consecutively: STEEP 0 to 3, POWER 4 to 7,
		/// UPDOWN 8 to 11, SIDEWAYS 12 to 15. A family's first member plus a step gives that step,
		/// e.g. POWER_0 + 2 is POWER_2 (6). NUM_CAMERA_SHAKE_TYPES is 16.
		/// </summary>
		STEEP_0,
		STEEP_1,
		STEEP_2,
		STEEP_3,

		POWER_0,
		POWER_1,
		POWER_2,
		POWER_3,

		UPDOWN_0,
		UPDOWN_1,
		UPDOWN_2,
		UPDOWN_3,

		SIDEWAYS_0,
		SIDEWAYS_1,
		SIDEWAYS_2,
		SIDEWAYS_3,

		NUM_CAMERA_SHAKE_TYPES  // keep last
	};

	public enum PanelType {

		/// <summary>
		/// Members come in pairs of a base style and its variant, from FADE 0 / SLOW_FADE 1 up to
		/// SLAM 6 / SLOW_SLAM 7, so NUM_PANEL_TYPES is 8.
		/// </summary>
		FADE = 0,
		SLOW_FADE,

		POP,
		POP_MINOR,

		ZOOM,
		SLOW_ZOOM,

		SLAM,
		SLOW_SLAM,

		NUM_PANEL_TYPES	 // keep last
	};

	public enum FloaterType {
		GLOW_UP = 0,
		GLOW_DN,
		GLOW_LG,
		BUBBLES,
		RAIN,
		SNOW,
		WIND_STREAK,

		NUM_FLOATER_TYPES  // keep last
	};
	#endregion -- ANIMATION / FX --------------------------------

	#region -- MISSIONS -------------------------------
	public enum MissionType {
		/// <summary>
		/// USE_POWER is 0 and the values run without gaps to FIVE_STAR_LEVEL at 29, so
		/// NUM_MISSION_TYPES is 30.
		/// </summary>
		USE_POWER				= 0,
		USE_ANY_POWER			,
		USE_ANY_UPGRADED_POWER	,
		
		SAVE_KITTEN				,
		DETONATE_BOMB			,
		CRUSH_CAGE				,
		COLLECT_GEM				,
		COLLECT_STAR			,
		DO_BLAST				,
		COMPLETE_LEVEL			,
		
		COMPLETE_COSTUME_EYE	,
		COMPLETE_COSTUME_HAT	,
		
		COMPLETE_BOOST			,
		COMPLETE_UPGRADED_CAT	,

		HIT_BUMPER				,
		DESTROY_ROCKS			,
		TOP_SPEED				,

		TRAVEL_DISTANCE			,
		PLAY_LEVELS				,

		DESTROY_PEGS			,
		HIT_BUZZSAW				,
		COLLECT_STAR_EXPLOSIVELY,
		COLLECT_STAR_INDIRECTLY	,

		// star based missions
		ALL_GEMS_LEVEL			,
		/// <summary>
		/// ZERO_STAR_LEVEL through FIVE_STAR_LEVEL are consecutive (24 to 29), so ZERO_STAR_LEVEL
		/// plus a star count n gives the entry for n stars, e.g. plus 3 is THREE_STAR_LEVEL (27).
		/// </summary>
		ZERO_STAR_LEVEL			,
		ONE_STAR_LEVEL			,
		TWO_STAR_LEVEL			,
		THREE_STAR_LEVEL		,
		FOUR_STAR_LEVEL			,
		FIVE_STAR_LEVEL			,

		NUM_MISSION_TYPES  // keep last
	};
	#endregion -- MISSIONS ------------------------------

	#region -- MENUS / UI ----------------------------------
	public enum StringOffset {
		LEFT = 0,
		CENTER,
		RIGHT,

		NUM_STRING_OFFSTYPES // keep last
	};

	public enum GameState {
		/// <summary>
		/// There is no NUM_ sentinel here. The last member, GS_GAMEPLAY, is itself the highest
		/// value at 19, and the three editor states just before it take 16 to 18.
		/// </summary>
		GS_INIT = 0,
		GS_INTRO,

		GS_MAIN_MENU,
		GS_MAP,
		GS_STORY,
		GS_RATE,
		GS_MORE_GAMES,
		GS_GRAPHICS,
		GS_CHALLENGE_PRIZE,
		GS_UPGRADES,
		GS_OPTIONS,
		GS_CATMAKER,
		GS_CATMAKER_SLOTS,
		GS_PROFILE,
		GS_RESET_PROGRESS,
		GS_CREDITS,

		GS_EDITOR_PROP,
		GS_EDITOR_BG,
		GS_EDITOR_LEVEL,

		// Must be last for other functions to work
		GS_GAMEPLAY,	// Gameplay should go after editor/pause
	};

	public enum GameSubState {
		/// <summary>
		/// There is no count member; values run from SPAWN at 0 to GOTO_UNPAUSE at 15, with
		/// GAMEPLAY at 6 and the finish states at 8 to 12.
		/// </summary>
		SPAWN	= 0,
		FORCE_SPAWN,
		INTRO,
		TUTORIAL,
		TUTORIAL2,
		TUTORIAL3,

		GAMEPLAY,
		POWER_ON,

		FINISH,
		FINISH_WAIT,
		FINISH_WILL_RESTART,
		FINISH_RUSH_WAIT,
		SETTLE,

		GOTO_LEVELS,
		GOTO_RESPAWN,
		GOTO_UNPAUSE,
	};
	
	// Order MUST match Level Select Map Layout
	public enum UIElementType {
		/// <summary>
		/// Values follow declaration order from MAIN_MENU at 0 to DEALS_MENU at 66, making
		/// NUM_UIELEMENT_TYPES 67. An insertion anywhere shifts every later element.
		/// </summary>
		MAIN_MENU = 0,

		MAP,
		MAP_BUTTONS,

		CHALLENGE_PRIZE,
		POWER_ACTIVATE,
		UPGRADES_HEADER,
		COLUMN_IAP,
		COLUMN_COSTUMES,
		COLUMN_UNLOCKS,
		COLUMN_MODIFIERS,
		COLUMN_POWERS,
		COLUMN_ACHIEVEMENTS,

		GAME_UI,
		GAME_COUNTERS,
		GAME_NEXT_CAT,
		GAME_CAT_BOOM_BUTTON,
		GAME_PUSHER,
		GAME_SKIP_END,

		OPTIONS_MENU,
		PROFILE_MENU,
		RESET_PROGRESS_MENU,
		CREDITS_MENU,

		PAUSE_MENU,
		WON_MENU,
		WON_MENU_BUTTONS,
		LOST_MENU,
		LOST_MENU_BUTTONS,

		MISSIONS,
		CAT_MINI,

		POPUP_CONFIRM,
		POPUP_NOT_ENOUGH,
		POPUP_NIGHT,
		POPUP_POWER_INTRO,
		POPUP_BONUS,
		POPUP_INFO,
		POPUP_ATTEMPT_ITEM,
		POPUP_NOTENOUGH_ITEM,
		POPUP_STARLOCK_INFO,
		POPUP_MOVES_INFO,
		POPUP_SKIP_INFO,
		POPUP_STORE,
		POPUP_WELCOME_BACK,
		POPUP_RATE_THE_GAME,
		POPUP_BONUS_UNLOCKS,
		POPUP_NOT_YET,
		POPUP_HELP,

		BASIC_MESSAGE,
		SKIPS_REFILLED,
		MISSION_COMPLETED,
		MISSION_ADD_NEW,

		TUTORIAL,
		TUTORIAL_OVERLAY,
		TUTORIAL_MODE,

		STORY_NEXT_BUTTON,

		EDITOR_PROP,
		EDITOR_BG,
		EDITOR_LEVEL,

		ACHIEVEMENT_ADD,

		MORE_GAMES_MENU,
		PURCHASES_MENU,

		OLDSCHOOL_MENU,
		OLDSCHOOL_POPUP,

		GRAPHICS_POPUP,
		AIRPLAY_POPUP,

		CAT_MAKER_MAIN,
		CAT_MAKER_SLOTS,

		DEALS_MENU,

		NUM_UIELEMENT_TYPES // keep this last
	};

	public enum UILayerTypes {
		/// <summary>
		/// NUM_LAYER_TYPES is 2, one past PAUSE.
		/// </summary>
		FRONT = 0,
		PAUSE,

		NUM_LAYER_TYPES
	};
	#endregion -- MENUS / UI ---------------------------------

	#region -- PROGRESS ---------------------------
	// Used for powerups
	public enum PowerType {
		/// <summary>
		/// NONE at -1 leaves SLOW_MOTION at 0, so NUM_POWER_TYPES is 3. OVERBLAST follows at 4,
		/// beyond that count.
		/// </summary>
		NONE = -1,
		SLOW_MOTION = 0,
		EXTENSION	,
		MEGACAT		,

		NUM_POWER_TYPES	,
		OVERBLAST
	};

	public enum PowerRequirements {
		/// <summary>
		/// Unlike PowerType, NONE here is 0 and is counted, so NUM_POWER_REQUIREMENTS is 4.
		/// </summary>
		NONE = 0,
		ALIVE,
		ACTIVE,
		FLYING,

		NUM_POWER_REQUIREMENTS // keep last
	};

	public enum IAPType {
		GEMS_SMALL = 0,
		GEMS_MEDIUM,
		GEMS_MED_LARGE,
		GEMS_LARGE,

		NUM_IAP_TYPES  // keep last
	};
	#endregion -- PROGRESS -----------------

	#region -- PROPS -------------------------
	// Used for Backgrounds and Props
	public enum PropType {
		/// <summary>
		/// There are nine members, WOOD_DEBRIS 0 to METAL_IMP 8, so NUM_PROP_TYPES is 9.
		/// </summary>
		WOOD_DEBRIS = 0,
		WOOD,
		ROCK_DEBRIS,
		ROCK,
		ROCK_HARD,
		ROCK_IMP,
		METAL_DEBRIS,
		METAL_HARD,
		METAL_IMP,

		NUM_PROP_TYPES  // keep last
	};
	
	public enum ItemType {
		/// <summary>
		/// BOMB_SMALL at 0 through EFFECT_SMOKE at 18 gives NUM_ITEM_TYPES 19.
		/// </summary>
		BOMB_SMALL = 0,
		BOMB_LARGE,
		CAT_WARP,
		CAGE,
		GEM,
		STAR,
		PEG,
		BUMPER,
		KITTEN,
		BUZZ_SAW,
		YARN,
		CAT_FOCUS,
		FLAT_BUMP,
		BOOST,
		PROX_BOMB,
		POWERUP,
		BLACK_HOLE,
		FIREBALL,
		EFFECT_SMOKE,

		NUM_ITEM_TYPES  // keep last
	};
	#endregion -- PROPS -------------------

	#region -- EDITOR --
	public enum EditorLevelMode {
		/// <summary>
		/// NUM_EL_MODES is 4, one past CAM.
		/// </summary>
		GEOM = 0,
		DEC,
		OBJ,
		CAM,

		NUM_EL_MODES // keep last
	};
	#endregion -- EDITOR --

	#region -- KEYFRAMES --
	public enum KeyframeFade {
		/// <summary>
		/// NUM_KEYFRAME_FADES is 4, one past FADE_THIS.
		/// </summary>
		LINEAR = 0,
		FADE_BOTH,
		FADE_NEXT,
		FADE_THIS,

		NUM_KEYFRAME_FADES // keep last
	};
	#endregion -- KEYFRAMES --

	#region -- Rendering --
	public enum RenderLayers {
		/// <summary>
		/// Values rise with declaration order from BG_LAYER0 at 0 to CAT2 at 11, so
		/// NUM_RENDER_LAYERS is 12. UI (8) and UI2 (10) alternate with CAT (9) and CAT2 (11).
		/// </summary>
		BG_LAYER0 = 0,
		BG_LAYER1,
		BG_LAYER2,

		FG_DECS0,
		FG_LAYER1,
		FG_GRASS1,
		FG_DECS1,

		OBJECTS,
		UI,
		CAT,
		UI2,
		CAT2,

		NUM_RENDER_LAYERS // keep last
	};

	#endregion -- Rendering --
}
