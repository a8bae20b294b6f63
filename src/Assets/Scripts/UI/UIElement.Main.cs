/*
 * Each UIElement is one on-screen UI piece whose behaviour is chosen by its type field. The
 * constructor leaves an instance not alive. A Create overload revives it by setting position,
 * type, sort and owner, clearing the strings and calling Initialize, which resets all animation
 * state and applies per-type tweaks. Each frame, Update moves alpha toward 1 or 0, marks the
 * element dead once a requested fade-out ends, and advances the anim_state phases, flashes and
 * countdowns for its type. Draw then sends visible elements to the draw method for their type. The
 * anim_state fields are shared scratch values whose meaning changes with type.
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class UIElement {
		//UI MAIN
		public const int NUM_BUTTONS = 20;
		public const float MISSION_WIDTH = 220;
		public const float UPGRADE_WIDTH = 250;
		public const float UPGRADE_WIDTH2 = 500;
		public const float UPGRADE_HEIGHT = 33;
		public const float UPGRADE_SPACING = 72;
		public const float UPGRADE_OPEN_HEIGHT = 35;
		public const float COLUMN_GAP = 900;
		public const float COUNTER_WIDTH = 310;
		const float COUNTER_SIZE = 32; 
		const float COUNTER_SIZE2 = 18; 
		const float COUNTER_SCL1 = 0.15f; 
		const float COUNTER_SCL2 = 0.15f; 
		const float COUNTER_SCL3 = 0.2f; 
		const float COUNTER_SPC = 70; 
		public const int MAX_POINTERS = 20;
		public const float TITLE_GAP_TOP = 40;
		public const float BTN_CORNER_SMALL = 55;
		public const float BTN_BOTTOM_SMALL = 60;
		public const float BTN_CORNER_LARGE = 105;
		public const float BTN_BOTTOM_LARGE = 110;
		public const float BTN_SPACE_SMALL = 105;
		public const float BTN_SPACE_LARGE = 150;
		public const float LEVEL_GAP_X = 155;
		public const float LEVEL_GAP_Y = 155;
		public const string DIST_LETTER = "P";
		public const string DIST_NAME = "PAWS";
		public const string STAR_NAME = "SUN";
		public const string STARS_NAME = "SUNS";
		public const string STARLOCK_NAME = "SUNLOCK";
		public const float MAP_SZ = 108;
		public const float MAP_DEFAULT_X_OFFSET = 324;
		public const float STORE_SPD = 0.6f;
		public const float STORE_SPACING = 100;
		public const float STORE_WIDTH = 220;
		public const float STORE_WIDTH2 = 440;
		public const float CREDIT_WRAP = 48;
		public const float CREDIT_SPEED = 45; //pixels per second
		/// <summary>
		/// 45*48 is CREDIT_SPEED times CREDIT_WRAP, so CREDIT_MAX is 2160.
		/// </summary>
		public const float CREDIT_MAX = 45*48;
		/// <summary>
		/// Each pair of fade thresholds is CREDIT_FADE_RANGE apart: 245-230 and 325-310 are both
		/// 15.
		/// </summary>
		public const float CREDIT_FADE1 = 230;
		public const float CREDIT_FADE2 = 245;
		public const float CREDIT_FADE3 = 310;
		public const float CREDIT_FADE4 = 325;
		public const float CREDIT_FADE_RANGE = 15;
		public const float LEVEL_ITEM_W = 62;
		public const float ICON_ITEM_W = 45;
		public const float EDITOR_ITEM_W1 = 250;
		public const float EDITOR_ITEM_H1 = 15;
		public const float EDITOR_ITEM_W2 = 150;
		public const float EDITOR_ITEM_H2 = 15;
		public const float EDITOR_ITEM_W3 = 100;
		public const float EDITOR_ITEM_H3 = 9;
		public const float EDITOR_ITEM_W4 = 50;
		public const float EDITOR_ITEM_H4 = 9;
		public const float STAR_SPACING5 = 23;
		public const float STAR_SPACING3 = 31;
		public const float COLOR_BOX_W = 35;
		public const float COLOR_BOX_H = 29;
		public const float FAT_ITEM_W = 45;
		public const float FAT_ITEM_H = 45;

		public const float LARGE_STRING = 25; 
		public const float SMALL_STRING = 15;
		public const float LARGE_OFFSET = 8.7f;
		public const float SMALL_OFFSET = 5f;

	    #region Members
	    private RGame game;
		public int element_num;
		public UIElementType type;
		public int sort;
		public bool alive;
		public bool menu;
		public Vector2 position;
		public float rotation;
		public float alpha;
		public int owner;
		public bool fade_in;
		public bool fade_die;
		public float fade_speed;
		/// <summary>
		/// In Update, anim_state and anim_state3 are usually phases kept in [0, 2π) by the modulo,
		/// and anim_state2 and anim_state4 are their 0.5+0.5·sin values in [0, 1]. For the mission,
		/// achievement and tutorial overlay types, anim_state4 is instead a delay that holds alpha
		/// at 0. For the skip, mission, achievement and power types, anim_state3 is a flash level
		/// that decays from 1 to 0.
		/// </summary>
		public float anim_state,anim_state2,anim_state3,anim_state4,anim_state5,anim_state6; //anim_state4 = hide_delay/MissionAddNew, anim_state5=time alive|powerup timer|old_selection
		public string display_string;
		public string display_string2;
		public string display_string3;
		public string display_string4;
		public bool unlocked;
		public float death_timer;
		public bool flash;
		/// <summary>
		/// Both this initializer and Initialize set -1, so a reused element starts with the same
		/// value as a new one.
		/// </summary>
		public int open_panel = -1;
		public bool special1;
		public bool special2;
		public int counter1,counter2;
		public bool no_pause_highlight;
		/// <summary>
		/// Has one entry per button. Initialize zeroes all NUM_BUTTONS entries on every Create.
		/// </summary>
		public float[] button_anim = new float[NUM_BUTTONS];
		public float VY = -8.5f; //mission item velocity
		public float VX = -45.5f; //mission item velocity
		public float VS = 0.55f; //mission item velocity
		public float VR = 92.5f; //mission item velocity

		public int num_dp;
		/// <summary>
		/// num_dp and these MAX_POINTERS-long arrays are not reset by Create or Initialize, so they
		/// keep whatever a previous use of the element left in them.
		/// </summary>
		public int[] dp_idx = new int[MAX_POINTERS]; //object pointers
		public float[] dp_rot = new float[MAX_POINTERS]; //object rotation values
		public Vector2[] dp_dir = new Vector2[MAX_POINTERS]; //object direction values
		public float NEXT_CAT_DIST = 200; //pixels

		public int[] spin_tex = new int[]{23,23,24,24,64,63,62,143}; //spinning sun backgroud texture
		/// <summary>
		/// Holds one scale per entry of spin_tex, and both arrays have eight entries, so they must
		/// be edited together.
		/// </summary>
		public float[] spin_tex_sz = new float[]{1f,.8f,.8f,.7f,1f,1f,1f,.75f}; //spinning sun backgroud texture


		public int slide_index_start;
		public float slide_amount;
		public int micro_start;
		#endregion

		/// <summary>
		/// A new element is not alive until one of the Create overloads runs Initialize.
		/// </summary>
		public UIElement(RGame g){
			game=g;
			alive=false;
		}
		
		/// <summary>
		/// A static mutable field, so one value is shared by every UIElement and can change at
		/// runtime.
		/// </summary>
		public static float WORLD_GAP = 675;
		
		/// <summary>
		/// The strings are assigned after the base Create because it resets all four display
		/// strings to empty. Assigning them first would lose them.
		/// </summary>
		public void Create(Vector2 pos,int e_num,int s,UIElementType ut,int o,string s1) {
			Create(pos,e_num,s,ut,o);
			display_string=s1;
		}
		public void Create(Vector2 pos,int e_num,int s,UIElementType ut,int o,string s1,string s2) {
			Create(pos,e_num,s,ut,o);
			display_string=s1;
			display_string2=s2;
		}
		public void Create(Vector2 pos,int e_num,int s,UIElementType ut,int o,string s1,string s2,string s3) {
			Create(pos,e_num,s,ut,o);
			display_string=s1;
			display_string2=s2;
			display_string3=s3;
		}
		/// <summary>
		/// counter1 is set after the base Create because Initialize zeroes counter1.
		/// </summary>
		public void Create(Vector2 pos,int e_num,int s,UIElementType ut,int o,string s1,string s2,int c) {
			Create(pos,e_num,s,ut,o);
			display_string=s1;
			display_string2=s2;
			counter1=c;
		}
		/// <summary>
		/// type must be assigned before Initialize runs, because Initialize switches on it.
		/// Position, owner and the strings are set here and are not touched by Initialize.
		/// </summary>
		public void Create(Vector2 pos,int e_num,int s,UIElementType ut,int o) {
			position=pos;
			type=ut;
			element_num=e_num;
			sort=s;
			display_string = string.Empty;
			display_string2 = string.Empty;
			display_string3 = string.Empty;
			display_string4 = string.Empty;
			owner=o;
			Initialize();
		}

		/// <summary>
		/// Sets alive and fade_in, with alpha 0, so the element fades in from invisible on the next
		/// Update calls. The type switch then adjusts only the fields that differ from these
		/// defaults.
		/// </summary>
		public void Initialize(){
			alive=true;
			menu = false;
			unlocked = true;
			alpha = 0; fade_in = true; fade_die = false; flash = false;
			special1 = false; special2 = false; counter1=0;counter2=0;
			fade_speed = 1;
			anim_state=0; anim_state2=0; anim_state3=0; anim_state4=0; anim_state5=0; anim_state6=0;
			rotation=0;
			// -1 disables the countdown, because Update only decrements death_timer while it is
			// greater than 0.
			death_timer = -1;
			open_panel = -1;
			for(int a=0; a<NUM_BUTTONS; a++) {
				button_anim[a] = 0;
			}
			no_pause_highlight = false;

			switch(type){
			case UIElementType.TUTORIAL_OVERLAY:
				// Doubling fade_speed halves both the fade-in and the fade-out time.
				fade_speed *= 2;
				break;
			case UIElementType.GAME_UI:
				no_pause_highlight=true;
				anim_state5=0;
				break;
			case UIElementType.GAME_NEXT_CAT:
				no_pause_highlight=true;
				break;
			case UIElementType.GAME_COUNTERS:
				anim_state5=1;
				break;
			case UIElementType.CAT_MINI:
				// Gives CAT_MINI a countdown of 6 when cat_manager.TwoCats() is true and 5
				// otherwise. Update then fades the element out when the countdown ends.
				death_timer = game.cat_manager.TwoCats() ? 6 : 5;
				break;
			default:
				break;
			}
		}

		public void Update(){
			// alpha changes by fade_speed·FRAMETIME_UI per frame and is clamped to [0, 1]. For
			// example, with fade_speed 2 and a frame time of 0.05, alpha goes 0, 0.1, 0.2, and so
			// on, and reaches 1 after 10 frames.
			if(fade_in) {
				if(alpha<1) {
					alpha=Mathf.Min(1,alpha+fade_speed*RGame.FRAMETIME_UI);
				}
			} else {
				if(alpha>0) {
					alpha=Mathf.Max(0,alpha-fade_speed*RGame.FRAMETIME_UI);
				} else if(fade_die&&alive) {
					alive=false;
				}
			}
			switch(type){
			case UIElementType.COLUMN_IAP:
			case UIElementType.COLUMN_COSTUMES:
			case UIElementType.COLUMN_UNLOCKS:
			case UIElementType.COLUMN_MODIFIERS:
			case UIElementType.COLUMN_POWERS:
			case UIElementType.COLUMN_ACHIEVEMENTS:
				// Phase steps are scaled by FRAMETIME_RATIO_UI, so the pulse speed follows the
				// frame rate ratio. The modulo keeps the float small. anim_state3 advances at
				// 0.015 against 0.05, so its cycle is about 3.3 times slower.
				anim_state=(anim_state+0.05f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state2=0.5f+Mathf.Sin(anim_state)*0.5f;
				anim_state3=(anim_state3+0.015f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state4=0.5f+Mathf.Sin(anim_state3)*0.5f;
				break;
			case UIElementType.GAME_PUSHER:
				anim_state=(anim_state+0.09f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state2=0.5f+Mathf.Sin(anim_state)*0.5f;
				anim_state5=(anim_state5+0.09f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				// anim_state6 is 0.5−0.5·cos(anim_state), which gives a 0..1 wave a quarter cycle
				// behind anim_state2.
				anim_state6=0.5f-Mathf.Cos(anim_state)*0.5f;
				// anim_state3 rises at 15 per unit of frame time and falls at 10, so it appears
				// faster than it disappears.
				if(game.show_pusher) {
					anim_state3 = Mathf.Min(1,anim_state3+RGame.FRAMETIME_UI*15);
				} else {
					anim_state3 = Mathf.Max(0,anim_state3-RGame.FRAMETIME_UI*10);
				}
				break;
			case UIElementType.GAME_CAT_BOOM_BUTTON:
				anim_state=(anim_state+0.1f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state2=0.5f+Mathf.Sin(anim_state)*0.5f;
				// Fades in only while the jump-to-cat button is inactive and an active cat exists
				// that has teleported in. The active_cat>-1 test comes first so the cat array is
				// never indexed with -1.
				if(!game.jump_to_cat_button_active && game.active_cat>-1 && game.cat_manager.cat[game.active_cat].teleported_in) {
					anim_state3 = Mathf.Min(1,anim_state3+RGame.FRAMETIME_UI*5);
				} else {
					anim_state3 = Mathf.Max(0,anim_state3-RGame.FRAMETIME_UI*5);
				}
				break;
			case UIElementType.GAME_NEXT_CAT:
				anim_state=(anim_state+0.04f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				// Uses the opposite of the boom button's jump_to_cat_button_active test, so as one
				// of these fades in the other fades out.
				if(game.jump_to_cat_button_active) {
					anim_state3 = Mathf.Min(1,anim_state3+RGame.FRAMETIME_UI*5);
				} else {
					anim_state3 = Mathf.Max(0,anim_state3-RGame.FRAMETIME_UI*5);
				}
				break;
            case UIElementType.WON_MENU:
			case UIElementType.LOST_MENU:
				anim_state=(anim_state+0.05f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state2=0.5f+Mathf.Sin(anim_state)*0.5f;
				anim_state3=(anim_state3+0.015f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state4=0.5f+Mathf.Sin(anim_state3)*0.5f;
				// anim_state5 grows without wrapping, so it holds the time elapsed since
				// Initialize.
				anim_state5 += RGame.FRAMETIME_UI;
				break;
			case UIElementType.SKIPS_REFILLED:
				// The countdown clamps at 0, so FadeAndDie fires exactly once. On later frames
				// death_timer is 0 and fails the >0 test.
				if(death_timer>0) {
					death_timer=Mathf.Max(0,death_timer-RGame.FRAMETIME_UI);
					if(death_timer<=0) {
						FadeAndDie();
					}
				}
				// The flash waits until the element is almost fully visible. It then fires once,
				// setting anim_state3 to 1 and playing the cue, and clears flash so it does not
				// repeat. anim_state3 then decays to 0 over one unit of frame time.
				anim_state3=Mathf.Max(0,anim_state3-RGame.FRAMETIME_UI);
				if(flash&&alpha>0.99f) {
					flash=false;
					anim_state3=1;
					game.audio.PlayCue(134,1,0,false);
				}
				break;
			case UIElementType.TUTORIAL_OVERLAY:
				// While the anim_state4 delay runs, alpha is forced back to 0 after the fade step
				// above, so Draw shows nothing until the delay ends.
				if(anim_state4>0) {
					alpha=0;
					anim_state4=Mathf.Max(0,anim_state4-RGame.FRAMETIME_UI);
				}
				anim_state=(anim_state+0.05f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state2=0.5f+Mathf.Sin(anim_state)*0.5f;
				if(death_timer>0) {
					death_timer=Mathf.Max(0,death_timer-RGame.FRAMETIME_UI);
					if(death_timer<=0) {
						FadeAndDie();
					}
				}
				break;
			case UIElementType.BASIC_MESSAGE:
				anim_state=(anim_state+0.05f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state2=0.5f+Mathf.Sin(anim_state)*0.5f;
				if(death_timer>0) {
					death_timer=Mathf.Max(0,death_timer-RGame.FRAMETIME_UI);
					if(death_timer<=0) {
						FadeAndDie();
					}
				}
				break;
			case UIElementType.MISSION_COMPLETED:
			case UIElementType.MISSION_ADD_NEW:
				// During the delay, the flash, the phase and the death countdown are all frozen,
				// so the visible lifetime starts only after anim_state4 reaches 0.
				if(anim_state4>0) {
					alpha=0;
					anim_state4=Mathf.Max(0,anim_state4-RGame.FRAMETIME_UI);
				} else {
					anim_state3=Mathf.Max(0,anim_state3-RGame.FRAMETIME_UI);
					if(flash&&alpha>0.99f) {
						flash=false;
						anim_state3=1;
						// Same flash mechanism as SKIPS_REFILLED, but the cue depends on which of
						// the two mission types this is.
						if(type==UIElementType.MISSION_COMPLETED)
							game.audio.PlayCue(135,1,0,false);
						else
							game.audio.PlayCue(139,1,0,false);
					}
					anim_state=(anim_state+0.03f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
					anim_state2=0.5f+0.5f*Mathf.Sin(anim_state);
					if(death_timer>0) {
						death_timer=Mathf.Max(0,death_timer-RGame.FRAMETIME_UI);
						if(death_timer<=0) {
							FadeAndDie();
						}
					}
				}
				break;
			case UIElementType.ACHIEVEMENT_ADD:
				if(anim_state4>0) {
					alpha=0;
					anim_state4=Mathf.Max(0,anim_state4-RGame.FRAMETIME_UI);
				} else {
					anim_state3=Mathf.Max(0,anim_state3-RGame.FRAMETIME_UI);
					if(flash&&alpha>0.99f) {
						flash=false;
						anim_state3=1;
						game.audio.PlayCue(117,1,0,false);
					}
					anim_state=(anim_state+0.03f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
					anim_state2=0.5f+0.5f*Mathf.Sin(anim_state);
					if(death_timer>0) {
						death_timer=Mathf.Max(0,death_timer-RGame.FRAMETIME_UI);
						if(death_timer<=0) {
							FadeAndDie();
						}
					}
				}
				break;
			case UIElementType.CAT_MINI:
				if(death_timer>0) {
					death_timer=Mathf.Max(0,death_timer-RGame.FRAMETIME_UI);
					if(death_timer<=0) {
						FadeAndDie();
					}
				}
				break;
			case UIElementType.POWER_ACTIVATE:
				// Here flash is set by the code itself the first time alpha reaches 1 and stays
				// true. anim_state3 is therefore set to 1 only once and then decays.
				if(!flash&&alpha>=1) { flash=true; anim_state3=1; }
				anim_state3=Mathf.Max(0,anim_state3-RGame.FRAMETIME_UI);
				break;
			case UIElementType.GAME_UI:
				anim_state=(anim_state+0.1f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state2=0.5f+Mathf.Sin(anim_state)*0.5f;
				break;
			case UIElementType.MAP:
				anim_state=(anim_state+0.075f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state2=0.5f+Mathf.Sin(anim_state)*0.5f;
				anim_state3=(anim_state3+0.015f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state4=0.5f+Mathf.Sin(anim_state3)*0.5f;
				break;
			// Types without their own case get the standard pair of slow and fast pulses.
			default:
				anim_state=(anim_state+0.05f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state2=0.5f+Mathf.Sin(anim_state)*0.5f;
				anim_state3=(anim_state3+0.015f*RGame.FRAMETIME_RATIO_UI)%(Mathf.PI*2.0f);
				anim_state4=0.5f+Mathf.Sin(anim_state3)*0.5f;
				break;
			// The order of cases does not matter in a C# switch. CREDITS_MENU gets no animation
			// update, so its anim_state values stay as Initialize left them.
			case UIElementType.CREDITS_MENU:
				break;
            }
		}

		/// <summary>
		/// Does not clear alive directly. Update fades alpha down at fade_speed and clears alive
		/// only when alpha reaches 0, so the element keeps drawing while it fades out.
		/// </summary>
		public void FadeAndDie(){
			fade_die=true;
			fade_in=false;
		}

		/// <summary>
		/// Only alpha is tested, not alive. An element held at alpha 0 by a delay draws nothing,
		/// and types without a case here also draw nothing.
		/// </summary>
		public void Draw(){
			if(alpha>0) {
		        switch(type) {
			        default:
				        break;
					case UIElementType.CAT_MINI:
						DrawCatMini();
						break;
			        case UIElementType.MISSIONS:
				        DrawMissions();
				        break;
			        case UIElementType.UPGRADES_HEADER:
				        DrawUpgradesHeader();
				        break;
			        case UIElementType.COLUMN_UNLOCKS:
				        DrawColumnUnlocks();
				        break;
			        case UIElementType.COLUMN_POWERS:
				        DrawColumnPowers();
				        break;
			        case UIElementType.COLUMN_COSTUMES:
				        DrawColumnCostumes();
				        break;
			        case UIElementType.COLUMN_MODIFIERS:
				        DrawColumnModifiers();
				        break;
			        case UIElementType.COLUMN_ACHIEVEMENTS:
				        DrawColumnAchievements();
				        break;
			        case UIElementType.MAIN_MENU:
				        DrawMainMenu();
				        break;
			        case UIElementType.MAP:
				        DrawMap();
				        break;
			        case UIElementType.MAP_BUTTONS:
				        DrawMapButtons();
				        break;
					case UIElementType.CHALLENGE_PRIZE:
						DrawChallengePrize();
						break;
			        case UIElementType.GAME_UI:
				        DrawGameUI();
				        break;
					case UIElementType.GAME_SKIP_END:
						DrawGameSkipEnd();
						break;
			        case UIElementType.GAME_COUNTERS:
				        DrawGameCounters();
				        break;
			        case UIElementType.GAME_NEXT_CAT:
				        DrawGameNextCat();
				        break;
					case UIElementType.GAME_CAT_BOOM_BUTTON:
						DrawGameCatBoomButton();
						break;
					case UIElementType.GAME_PUSHER:
						DrawGamePusher();
						break;
			        case UIElementType.OPTIONS_MENU:
				        DrawOptionsMenu();
				        break;
			        case UIElementType.CREDITS_MENU:
				        DrawCreditsMenu();
				        break;
					case UIElementType.PROFILE_MENU:
						DrawProfileMenu();
						break;
			        case UIElementType.RESET_PROGRESS_MENU:
				        DrawResetProgressMenu();
				        break;
			        case UIElementType.PAUSE_MENU:
				        DrawPauseMenu();
				        break;
			        case UIElementType.WON_MENU:
				        DrawWonMenu();
				        break;
			        case UIElementType.WON_MENU_BUTTONS:
				        DrawWonMenuButtons();
				        break;
			        case UIElementType.LOST_MENU:
				        DrawLostMenu();
				        break;
			        case UIElementType.LOST_MENU_BUTTONS:
				        DrawLostMenuButtons();
				        break;
			        case UIElementType.POWER_ACTIVATE:
				        DrawPowerActivate();
				        break;
			        case UIElementType.POPUP_CONFIRM:
				        DrawPopupConfirm();
				        break;
					case UIElementType.POPUP_RATE_THE_GAME:
						DrawPopupRateTheGame();
						break;
			        case UIElementType.POPUP_NOT_ENOUGH:
				        DrawPopupNotEnough();
				        break;
			        case UIElementType.POPUP_HELP:
				        DrawPopupHelp();
				        break;
					case UIElementType.POPUP_NIGHT:
						DrawPopupNight();
						break;
					case UIElementType.POPUP_INFO:
						DrawPopupInfo();
						break;
					case UIElementType.POPUP_STARLOCK_INFO:
						DrawPopupStarlockInfo();
						break;
					case UIElementType.POPUP_SKIP_INFO:
						DrawPopupSkipInfo();
						break;
					case UIElementType.POPUP_NOT_YET:
						DrawPopupNotYet();
						break;
			        case UIElementType.POPUP_STORE:
				        DrawPopupStore();
				        break;
					case UIElementType.POPUP_POWER_INTRO:
						DrawPopupPowerIntro();
						break;
			        case UIElementType.POPUP_BONUS:
				        DrawPopupBonus();
				        break;
					case UIElementType.POPUP_BONUS_UNLOCKS:
						DrawPopupBonusUnlocks();
						break;
					case UIElementType.POPUP_WELCOME_BACK:
						DrawPopupWelcomeBack();
						break;
					case UIElementType.EDITOR_PROP:
						DrawEditorProp();
						break;
					case UIElementType.EDITOR_BG:
						DrawEditorBG();
						break;
					case UIElementType.EDITOR_LEVEL:
						DrawEditorLevel();
						break;
					case UIElementType.TUTORIAL:
						DrawTutorial();
						break;
					case UIElementType.ACHIEVEMENT_ADD:
						DrawAchievementAdd();
						break;
					case UIElementType.SKIPS_REFILLED:
						DrawSkipsRefilled();
						break;
					case UIElementType.MISSION_COMPLETED:
						DrawMissionCompleted();
						break;
			        case UIElementType.MISSION_ADD_NEW:
				        DrawMissionAddNew();
				        break;
			        case UIElementType.BASIC_MESSAGE:
				        DrawBasicMessage();
				        break;
					case UIElementType.STORY_NEXT_BUTTON:
						DrawStoryNextButton();
						break;
					case UIElementType.TUTORIAL_OVERLAY:
						DrawTutorialOverlay();
						break;
					case UIElementType.MORE_GAMES_MENU:
						DrawMoreGamesMenu();
						break;
					case UIElementType.GRAPHICS_POPUP:
						DrawGraphicsPopup();
						break;
					case UIElementType.AIRPLAY_POPUP:
						DrawAirplayPopup();
						break;
					case UIElementType.CAT_MAKER_MAIN:
						DrawCatMakerMain();
						break;
					case UIElementType.CAT_MAKER_SLOTS:
						DrawCatMakerSlots();
						break;
		        }
			}
		}
#region Cat Maker Slots
		/// <summary>
		/// Lays out six slot buttons in two columns of three, 135 apart. The columns are at
		/// UI_LEFT+85 and UI_LEFT+220, and the rows at y −135, 0 and 135. For example, slot 4 sits
		/// at (UI_LEFT+220, 0). The title, slots and corner icon are drawn between SlideStart and
		/// SlideElements calls. The ring and cat are drawn after CatUILayerStart and before
		/// CatUILayerEnd, which must run in that order.
		/// </summary>
		public void DrawCatMakerSlots() {
			SlideStart();
			Vector2 lvl_center = Vector2.zero;
			lvl_center.y = RGame.UI_TOP + TITLE_GAP_TOP;
			DrawTitle("CREATE-A-CAT SLOTS",lvl_center,1,500f);

			SlideElements(1.1f,0);
			
			float gap_y=135;
			lvl_center.y = 0 - gap_y;
			lvl_center.x = RGame.UI_LEFT + BTN_CORNER_SMALL + 30;

			DrawSlotItem(lvl_center,1);
			DrawSlotItem(lvl_center + Vector2.right * gap_y,2);
			lvl_center.y += gap_y;
			DrawSlotItem(lvl_center,3);
			DrawSlotItem(lvl_center + Vector2.right * gap_y,4);
			lvl_center.y += gap_y;
			DrawSlotItem(lvl_center,5);
			DrawSlotItem(lvl_center + Vector2.right * gap_y,6);
			
			// The icon item is placed BTN_CORNER_SMALL in from the left edge and BTN_BOTTOM_SMALL
			// up from the bottom edge.
			lvl_center.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
			lvl_center.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
			SelectAndDrawIconItemSmall(2,lvl_center,99,false,1,1);
			
			SlideElements(0.95f,0.06f);

			// The invisible ring, the drawn arcs and the cat all share ring_loc, 120 to the right
			// of the origin, so they must move together.
			Vector2 ring_loc = Vector2.right*120;
			
			SelectAndDrawInvisRing(ring_loc,1999,3.3f,false);
			
			game.CatUILayerStart();
			
			SlideStart();
			
			Color shade = game.C_black;
			shade.a=.3f;
			float r_sz = 145;
			float ring_thickness = 15;
			float l_offset = 25f;

			// Each arc is drawn twice. First comes a 30%-alpha black copy offset along Vector2.up,
			// then a white copy on top at ring_loc, so the dark pass shows as a shadow. The outer
			// pair uses thickness 25 with last argument 52, and the inner pair uses thickness 15
			// with last argument 59.
			game.DrawArc360Inverted2(ring_loc + Vector2.up*5,r_sz,l_offset,shade,52);
			game.DrawArc360Inverted2(ring_loc,r_sz,l_offset,game.C_white,52);
			
			game.DrawArc360Inverted2(ring_loc + Vector2.up*2,r_sz,ring_thickness,shade,59);
			game.DrawArc360Inverted2(ring_loc,r_sz,ring_thickness,game.C_white,59);
			
			game.DrawParticlesUI();
			
			// The costume is shown for FIRECAT, with the flag passed as the inverse of
			// game.cm_costume. Its size is 45 scaled by the k_size_mod entry for
			// game.tutorial_cat.
			DrawCatCostumes(ring_loc,CatType.FIRECAT,!game.cm_costume,45*game.k_size_mod[game.tutorial_cat]);

			SlideElements(1.3f,0);

			game.CatUILayerEnd();
		}

		/// <summary>
		/// slot runs from 1 while cm_slot_active counts from 0, hence slot-1. For example,
		/// cm_slot_active 2 gives slot 3 sprite 66, and every other slot gets sprite 60. The slot
		/// number is also used as the item's text and id.
		/// </summary>
		public void DrawSlotItem(Vector2 pos,int slot) {
			game.DrawSpriteUI(pos + Vector2.up*3,0.27f,0.27f,game.C_white,1,slot-1==game.cm_slot_active ? 66 : 60); //slot highlight icon
			SelectAndDrawNameItemLetter(slot.ToString(),pos,0,slot,false,1,1,1);
		}
#endregion
	}
}
