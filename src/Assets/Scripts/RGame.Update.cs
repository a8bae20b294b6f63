/*
 * Runs the game's per-frame loop and its input and main-menu handling. Update first commits any
 * pending state change, works out frame times with smoothed slow motion, sets audio filters and
 * particle tail rates, then calls UpdateInput and hands control to the update method for the
 * current game_state. UpdateInput turns mouse or touch into press-frame counters, release pulses,
 * drag detection and UI/level positions, which InputPressComplete and MouseSelectUpdate later
 * read. State handlers only set next_game_state, so a switch takes effect at the start of the next
 * Update. MainMenuUpdate is a sub_state machine that builds the menu, reacts to picks and fades
 * into other states.
 */
using System;
using UnityEngine;

namespace Ralvelia
{
	public partial class RGame 
	{
		public void InitInput()
		{
		}

		/// <summary>
		/// Keeps a counter of consecutive held frames for the mouse or the first touch. It also
		/// sets a one-frame release flag and drag ("scrolling") state, and raycasts the pointer
		/// onto the box collider: through the overlay camera for UI space and through the game
		/// camera for level space. Update calls it before dispatching, so handlers see this frame's
		/// input.
		/// </summary>
		public void UpdateInput()
		{

			// The two-frame history is shifted before this frame's raycast, so old1 holds last
			// frame's level position.
			mouse_level_old2	= mouse_level_old1;
			mouse_level_old1	= mouse_position_level;
			
			if(!use_touch){
				
				// Cleared every frame, so mouse_up is true only on the single frame after a held
				// button is let go.
				mouse_up = false;
				

				if(Input.GetMouseButton(0))
				{
					mouse_frames++;
				}
				else
				{
					// On the release frame scrolling is left as it was, so InputPressComplete can
					// ignore the release that ends a drag; scrolling is cleared only on the
					// following idle frame.
					if(mouse_frames>0)
					{
						mouse_up = true;
					}
					else
					{
						scrolling = false;
					}

					mouse_frames = 0;
				}
				
				
				// If the ray misses the collider, the position keeps its previous value. Y is
				// stored with its sign flipped.
				if (game_manager.box.Raycast(game_manager.camera_script.overlay_camera.ScreenPointToRay(Input.mousePosition), out raycast_hit, Mathf.Infinity))
				{
					mouse_position_ui.x		= raycast_hit.point.x;
					mouse_position_ui.y		= -raycast_hit.point.y;
				}

				
				if (game_manager.box.Raycast(game_manager.camera_script.the_camera.ScreenPointToRay(Input.mousePosition), out raycast_hit, Mathf.Infinity))
				{
					mouse_position_level.x	= raycast_hit.point.x;
					mouse_position_level.y	= -raycast_hit.point.y;
				}

				// The first held frame records the press anchor in both spaces.
				if(mouse_frames==1)
				{
					mouse_down_ui			= mouse_position_ui;
					mouse_down_level		= mouse_position_level;
					scrolling				= false;
				}
				else if(mouse_frames>1)
				{
					Vector2 blarg = (mouse_position_ui - mouse_down_ui);
					
					// 900 is a squared distance, so a drag starts once the pointer is more than 30
					// UI units from the anchor. For example, a delta of (20, 25) gives 400 + 625 =
					// 1025 > 900, and the drag is vertical because 20 < 25. The anchor then moves
					// to the current point.
					if(blarg.sqrMagnitude>900.0f && !scrolling)
					{
						scroll_vertical = ((Mathf.Abs(blarg.x)< Mathf.Abs(blarg.y)));
						mouse_down_ui = mouse_position_ui;
						scrolling = true;
					}
				}

			}else{

				// The touch branch mirrors the mouse branch, using only touch index 0.
				touch_up					= false;

				if(Input.touchCount > 0) 
				{                                              
					Touch touch	= Input.GetTouch(0); 

					touch_frames++;
					touch_pos = touch.position;

				}
				else
				{
					if(touch_frames>0)
					{
						touch_up = true;
						// touch_frames_old keeps the length, in frames, of the press that just
						// ended.
						touch_frames_old = touch_frames;
					}
					else
					{
						scrolling = false;
					}

					touch_frames = 0;
					// With no touch, the raycasts below are skipped, so UI and level positions
					// keep the last touched point.
					touch_pos = Vector2.zero;
				}
				
				if(touch_frames>0)
				{
					// The four-frame UI and level histories shift only while a finger is down.
					mouse_ui_old4 = mouse_ui_old3;
					mouse_ui_old3 = mouse_ui_old2;
					mouse_ui_old2 = mouse_ui_old1;
					mouse_ui_old1 = mouse_position_ui;
					
					mouse_lvl_old4 = mouse_lvl_old3;
					mouse_lvl_old3 = mouse_lvl_old2;
					mouse_lvl_old2 = mouse_lvl_old1;
					mouse_lvl_old1 = mouse_position_level;

					if (game_manager.box.Raycast(game_manager.camera_script.overlay_camera.ScreenPointToRay(touch_pos), out raycast_hit, Mathf.Infinity))
					{
						mouse_position_ui.x		= raycast_hit.point.x;
						mouse_position_ui.y		= -raycast_hit.point.y;
					}

					
					if (game_manager.box.Raycast(game_manager.camera_script.the_camera.ScreenPointToRay(touch_pos), out raycast_hit, Mathf.Infinity))
					{
						mouse_position_level.x	= raycast_hit.point.x;
						mouse_position_level.y	= -raycast_hit.point.y;
					}
				}

				if(touch_frames==1)
				{
					mouse_down_ui			= mouse_position_ui;
					mouse_down_level		= mouse_position_level;
					scrolling				= false;
				}
				else if(touch_frames>1)
				{
					Vector2 blarg = (mouse_position_ui - mouse_down_ui);
					
					// Unlike the mouse path, touch also latches should_scroll once per drag,
					// resetting scroll_offset to the current level point and last_scroll to zero.
					// This branch never clears should_scroll.
					if(blarg.sqrMagnitude>900.0f)
					{
						if(!scrolling)
						{
							scroll_vertical = ((Mathf.Abs(blarg.x)< Mathf.Abs(blarg.y)));
							mouse_down_ui = mouse_position_ui;
							scrolling = true;
						}
						
						if(!should_scroll)
						{
							should_scroll		= true;
							mouse_down_ui		= mouse_position_ui;
							mouse_down_level	= mouse_position_level;
							scroll_offset		= mouse_position_level;
							last_scroll			= Vector2.zero;
						}
					}
				}
			}

			/* This input block is strictly for Editor Debugging */

			if(Application.isEditor)
			{
				// Editor-only shortcuts: Shift+A fires the first four achievements and Shift+C
				// fires sample mission completions and additions.
				if(Input.GetKeyDown(KeyCode.A) && PressingShift())
				{
					NewAchievement(achieve_manager.achieve_names[0],achieve_manager.achieve_gems[0],0);
					NewAchievement(achieve_manager.achieve_names[1],achieve_manager.achieve_gems[1],1);
					NewAchievement(achieve_manager.achieve_names[2],achieve_manager.achieve_gems[2],2);
					NewAchievement(achieve_manager.achieve_names[3],achieve_manager.achieve_gems[3],3);
				}
				else if(Input.GetKeyDown(KeyCode.C) && PressingShift())
				{
					MissionComplete("CLEAR LEVEL WITH HORN-RIM GLASSES 6 TIMES", 200);
					MissionAddNew("COLLECT 600 GEMS",100,-1,0);
					MissionComplete("CLEAR LEVEL WEARING FEATHERED HAT 6 TIMES", 200);
					MissionAddNew("PLAY 15 LEVELS",50,-1,0);
				}
			}
		}
		
		/// <summary>
		/// True on any held frame of either input.
		/// </summary>
		public bool InputPressing()
		{
			if(touch_frames>0 || mouse_frames>0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True only on the first frame of a press, when a counter equals 1.
		/// </summary>
		public bool InputPressed()
		{
			if(touch_frames==1 || mouse_frames==1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A release counts unless a drag is in progress on a scrollable screen. Escape can also
		/// complete a press: it writes back_selection into menu_selection, so the caller handles it
		/// like picking that item. The default of -1 disables this, and second_frame blocks it.
		/// </summary>
		public bool InputPressComplete(int back_selection = -1)
		{
			if(!scrolling || !screen_can_scroll)
			{
				if((touch_up || mouse_up))
				{
					return true;
				}
			}

			if(Input.GetKeyDown(KeyCode.Escape) && back_selection > -1 && !second_frame)
			{
				menu_selection = back_selection;
				return true;
			}
			return false;
		}

		/// <summary>
		/// In the editor both HasMouse and HasTouch can be true; on devices they are exact
		/// opposites, set by UnityManager.TOUCH.
		/// </summary>
		public bool HasMouse()
		{
			if(Application.isEditor)
			{
				return true;
			}

			if(!UnityManager.TOUCH)
			{
				return true;
			}

			return false;
		}

		public bool HasTouch()
		{
			if(UnityManager.TOUCH)
			{
				return true;
			}
			return false;
		}

		public bool PressingShift()
		{
			if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			{
				return true;	
			}
			return false;
		}

		public bool PressingControl()
		{
			if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
			{
				return true;	
			}
			return false;
		}

		public bool PressingAlt()
		{
			if(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
			{
				return true;	
			}
			return false;
		}

		public bool PressingSpace()
		{
			if(Input.GetKey(KeyCode.Space))
			{
				return true;	
			}
			return false;
		}

		/// <summary>
		/// True only when none of Shift, Alt, Control or Space is held.
		/// </summary>
		public bool PressingNothing()
		{
			if(!PressingShift() && !PressingAlt() && !PressingControl() && !PressingSpace())
			{
				return true;
			}
			return false;
		}
		/**
		 * 
		 * 		GameCircle Work
		 * 
		 * */
		
		public bool GameCircleActive()
		{
			#pragma warning disable
			return game_circle;
			#pragma warning restore
		}

		public void InitGameCircle()
		{
			#pragma warning disable
			#pragma warning restore
		}
		
		/// <summary>
		/// Marks the service as ready and shows the status in the debug text.
		/// </summary>
		public void ServiceReadyHandler()
		{
			debug_text1 = "READY"; 
			game_circle = true;
		}
		
		public void ServiceNotReadyHandler(string s)
		{
			debug_text1 = "NOT READY"; 
			debug_text2 = s.ToUpper(); 
			game_circle = false;
		}
		
		/// <summary>
		/// Clears the first 14 tutorial flags, so tutorial_complete must have at least 14 entries.
		/// </summary>
		public void ResetHelp()
		{
			map_manager.ResetTutorials();
			for(int i = 0; i < 14; i++)
			{
				tutorial_complete[i] = false;
			}
		}


		/// <summary>
		/// Both state fields are set to GS_INIT together, so the first Update sees no change. That
		/// Update loads debris geometry and moves to GS_INTRO.
		/// </summary>
		public void Initialize()
		{

			next_game_state = game_state = GameState.GS_INIT;
			state_timer		= 0.0f;
			sub_state		= 0;			

			InitAdditionalDrawing();

			//Game Camera/batch Initialization
			
			camera.InitializeCamera(SCREEN_CENTER, 1);
			//end camera/batch init
			
			//Farseer Physics setup
			
			world = new FarseerPhysics.Dynamics.World(
				new Microsoft.Xna.Framework.FVector2(0, 8f));
			
			iPadiPhoneDifferences();

			// overbrighten starts at 1.06, above the 1.05 threshold the main menu waits for before
			// building itself.
			active_column = 3;
			overbrighten = 1.06f;
			paused = false;

			p_explode = UnityManager.iparticle;
			p_tail1 = 1;
			p_tail2 = 2;

			// first_story is true while the first STORY tile is not complete; the Play pick uses
			// it to route to the story instead of the map.
			first_story = !(map_manager.GetTypeTileByIndex(TileType.STORY, 0).complete);
		}
		
		/// <summary>
		/// Tablets lower all four column scroll limits by 80. Other devices set tighter touch and
		/// select buffers; wide screens also widen WORLD_GAP by 75 and sync the scroll goal, offset
		/// and view to it. These edits are relative to the current values, so each call shifts them
		/// again.
		/// </summary>
		public void iPadiPhoneDifferences()
		{
			if(UnityManager.tablet)
			{
				for(int i = 0; i < 4; i++)
				{
					COLUMN_SCROLL_MAX[i] -= 80.0f;
				}
			}
			else
			{
				UI_TOUCH_BUFFER			= 10.0f;
				UI_SELECT_BUFFER		= 40.0f;
				CAT_REALLY_ACTIVE_MOD	= 10.0f;
				
				if(UnityManager.screen_wide)
				{
					UIElement.WORLD_GAP += 75;
					scroll_world_goal		= UIElement.WORLD_GAP;
					scroll_world_offset		= UIElement.WORLD_GAP;
					scroll_world_view		= UIElement.WORLD_GAP;
				}
			}
		}

		/// <summary>
		/// Fixed per-frame order: commit the state change (stopping all sounds when it differs),
		/// derive frame times and slow motion, update input, handle pause audio and timers,
		/// dispatch, save, reset hover selection, then check for a new day.
		/// </summary>
		public void Update()
		{

			if(game_state != next_game_state)
			{
				audio.KillAllSounds();
			}
				
			game_state			= next_game_state;

			// Frame time comes from fixedDeltaTime. The draw time is doubled in 30 fps mode, and
			// the UI ratio is taken before slow-motion scaling so the UI keeps normal speed.
			FRAMETIME_ACTUAL	= Time.fixedDeltaTime;
			
			FRAMETIME_DRAW		= (UnityManager.fps30)?FRAMETIME_ACTUAL*2.0f:FRAMETIME_ACTUAL;
			FRAMETIME_UI		= FRAMETIME_ACTUAL;
			FRAMETIME_RATIO_UI	= Mathf.Min( FRAMETIME_ACTUAL / FRAMETIME_IDEAL, FRAMETIME_RATIO_MAXIMUM);
			
			// Flags a slow frame below 25 fps; for example, deltaTime 0.05 gives 20 fps, which
			// sets slow_frametime.
			float tf = 1.0f/Time.deltaTime;
			slow_frametime = (tf < 25.0f);
			
			float current_slow_mo_factor = power_manager.slow_mo_factor;
			// Freeze forces 0.2 speed while the pusher or boom button shows. sound_plus_slowmo
			// latches so the cue plays only once on entry.
			if(power_manager.freeze_pusher && (show_pusher || boom_button_highlight))
			{
				current_slow_mo_factor = 0.2f;
				
				if(!sound_plus_slowmo)
				{
					sound_plus_slowmo = true;
					audio.PlayCue(67, 1.0f, 0, false);
				}
			}else{
				sound_plus_slowmo = false;			
			}
			
			// Smoothing recovers at 0.5 per second and slows at 2 per second. Going from 0.2 to
			// 1.0 takes 1.6 s; going from 1.0 to 0.2 takes 0.4 s.
			if(slow_mo_smoothed < current_slow_mo_factor)
			{
				slow_mo_smoothed = Mathf.Min(slow_mo_smoothed + 0.5f * FRAMETIME_ACTUAL, 
				                             current_slow_mo_factor);
			}else if(slow_mo_smoothed > current_slow_mo_factor)
			{
				slow_mo_smoothed = Mathf.Max(slow_mo_smoothed - 2.0f * FRAMETIME_ACTUAL, 
				                             current_slow_mo_factor);
			}
			
			// Slow motion scales frame time only in unpaused gameplay. Everything below, including
			// won_filter and FRAMETIME_RATIO, uses the scaled value.
			if(game_state == GameState.GS_GAMEPLAY && !paused && slow_mo_smoothed < 1.00f)
			{
				FRAMETIME_ACTUAL *= slow_mo_smoothed;
			}

			// The filter ramps between 0 and 1 at 1.5 per second, about 0.67 s end to end.
			// won_filter_on is cleared each frame, so other code must set it every frame to keep
			// the filter rising.
			if(won_filter_on)
			{
				won_filter = Mathf.Min(1, won_filter + FRAMETIME_ACTUAL * 1.5f);
			}else{
				won_filter = Mathf.Max(0, won_filter - FRAMETIME_ACTUAL * 1.5f);
			}
			won_filter_on = false;


			audio.AdjustMusicFilter(1.0f-slow_mo_smoothed, won_filter);
			
			
			// smt picks particle tail emission gates, halved on slow frames. For example, with
			// iparticle 1 and smt 0.5, p_tail1 is 1 only when frame_counter_4 is 0 and p_tail2
			// only when frame_counter_2 is 0.
			float smt = (slow_frametime ? 0.5f: 1.0f) * current_slow_mo_factor;
			if(smt>0.9f)
			{
				
				if(UnityManager.iparticle != 1)
				{
					p_tail1 = 1;
					p_tail2 = 2;
				}
				else
				{
					p_tail1 = ((frame_counter_2==0)?1:0);
					p_tail2 = 1;
				}
			}
			else if(smt>0.4f)
			{				
				if(UnityManager.iparticle != 1)
				{
					p_tail1 = ((frame_counter_2==0)?1:0);
					p_tail2 = 1;
				}
				else
				{
					p_tail1 = ((frame_counter_4==0)?1:0);
					p_tail2 = ((frame_counter_2==0)?1:0);
				}
			}
			else
			{
				if(UnityManager.iparticle != 1)
				{
					p_tail1 = ((frame_counter_4==0)?1:0);
					p_tail2 = ((frame_counter_2==0)?1:0);
				}
				else
				{
					p_tail1 = ((frame_counter_2 ==0 && frame_counter_3 == 0)?1:0);
					p_tail2 = ((frame_counter_4 ==0)?1:0);
				}
			}

			// This ratio uses the slow-motion-scaled time, capped at FRAMETIME_RATIO_MAXIMUM.
			FRAMETIME_RATIO			= Mathf.Min( FRAMETIME_ACTUAL / FRAMETIME_IDEAL, FRAMETIME_RATIO_MAXIMUM);
			UpdateInput();

			// Audio pause and unpause fire only on the frame paused changes, detected via
			// was_paused.
			if(paused && !was_paused)
			{
				audio.PauseStoppable();
			}
			else if(!paused && was_paused)
			{
				audio.UnPauseStoppable();
			}
			
			was_paused = paused;
			// Notification timers count down in unscaled UI time and stop at 0.
			achieve_timer		= Mathf.Max(0,achieve_timer - FRAMETIME_UI);
			mission_timer		= Mathf.Max(0,mission_timer - FRAMETIME_UI);

			switch(game_state)
			{
			// GS_INIT runs for a single frame.
			case GameState.GS_INIT:
				prop_manager.LoadDebrisGeometry();
				next_game_state = GameState.GS_INTRO;
			break;
			case GameState.GS_INTRO: 
				IntroUpdate();
			break;
			case GameState.GS_MAIN_MENU:
				MainMenuUpdate();
			break;
			case GameState.GS_STORY:
				StoryUpdate();
			break;
			case GameState.GS_RATE:
				RateUpdate();
			break;
			case GameState.GS_CHALLENGE_PRIZE:
				ChallengePrizeUpdate();
			break;
			case GameState.GS_UPGRADES:
				UpgradesUpdate();
			break;
			case GameState.GS_OPTIONS:
				OptionsUpdate();
			break;
			case GameState.GS_CATMAKER:
				CatMakerUpdate();
			break;
			case GameState.GS_CATMAKER_SLOTS:	
				CatMakerSlotsUpdate();
			break;
			case GameState.GS_MORE_GAMES:
				MoreGamesUpdate();
			break;
			case GameState.GS_GRAPHICS:			
				GraphicsUpdate();
			break;
			case GameState.GS_PROFILE:
				ProfileUpdate();
			break;
			case GameState.GS_RESET_PROGRESS:
				ResetProgressUpdate();
			break;
			case GameState.GS_CREDITS:
				CreditsUpdate();
			break;
			case GameState.GS_MAP:
				MapUpdate();
			break;
			case GameState.GS_EDITOR_PROP:
				EditorPropUpdate();
			break;
			case GameState.GS_EDITOR_BG:
				EditorBGUpdate();
			break;
			case GameState.GS_EDITOR_LEVEL:
				EditorLevelUpdate();
			break;
			case GameState.GS_GAMEPLAY:
				GameplayUpdate();
			break;
			}
			// After dispatch, the hover selection is reset to -1. UI code must set
			// mouse_menu_selection again each frame for MouseSelectUpdate to see a hover.
			UpdateSaving();
			mouse_menu_selection = -1;

			//INPUT!
			
			if(Application.isEditor)
			{
				
				// Editor-only: Shift+U toggles all UI and Space saves a screenshot named by time
				// since level load.
				if(Input.GetKeyDown(KeyCode.U) && PressingShift())
				{
					hide_all_ui = !hide_all_ui;
				}

				//Press Space to take a ScreenShot
				if(Input.GetKeyDown(KeyCode.Space))
				{
					Application.CaptureScreenshot("SCREENSHOTS/BC_"+Time.timeSinceLevelLoad.ToString()+".PNG", 1);
				}

			}
			// Runs only when flagged and outside intro and story, and the flag is cleared whether
			// or not a day passed. In gameplay (except sub_state 8) it pauses with pause_state 10
			// and removes any tutorial popup. Otherwise it sets both state fields at once, jumping
			// to the main menu immediately.
			if(check_for_next_day && game_state != GameState.GS_INTRO && game_state != GameState.GS_STORY)
			{		
				if(IsNewDay())
				{
					MaybeNextDay();
					if(game_state == GameState.GS_GAMEPLAY && sub_state != 8)
					{
						if(!paused || pause_tutorial)
						{
							if(pause_tutorial)
							{
								DestroyTutorial();
							}
							paused = true;
							pause_tutorial = false;
							pause_state = 10;
						}
						
					}
					else
					{
						
						DestroyAllUI();
						
						next_game_state = game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
					}
				}
				
				check_for_next_day = false;
				
			}
			//End input	
			

		}
		
		public void DestroyTutorial()
		{
			ui_manager[1].DestroyType(UIElementType.TUTORIAL);
		}

		/// <summary>
		/// A hovered item is committed on the 2nd or 3rd held frame, so a short tap registers.
		/// Hovering a different item while held clears the selection, and a drag on a scrollable
		/// screen cancels it. Returns true only when the selection newly changes to a value from 0
		/// to 1989. For example, hover 4 with mouse_frames 2 sets menu_selection 4 and returns true
		/// with a cue.
		/// </summary>
		public bool MouseSelectUpdate()
		{
			if(store_connecting)		{ return false; }
			if(second_frame)			{ return false; }
			if(mouse_menu_selection != -1)
			{
				if(!scrolling || !screen_can_scroll)
				{

					int old = menu_selection;
					if(mouse_frames == 2 || touch_frames == 2|| mouse_frames == 3 || touch_frames == 3)
					{	
						menu_selection = mouse_menu_selection;
					}
					else if(menu_selection != mouse_menu_selection)
					{
						menu_selection = -1;
					}

					if(old != menu_selection && menu_selection != -1 && menu_selection < 1990)
					{
						audio.PlayCue(123, 1.0f, 0, false);

						return true;
					}
				}
				else
				{
					menu_selection = -1;
					mouse_menu_selection = -1;
				}
			}else{
				menu_selection = -1;
				mouse_menu_selection = -1;
			}
			return false;
		}

		/// <summary>
		/// Same rules as MouseSelectUpdate, but only hover values above 999 are accepted; any lower
		/// hover clears the selection.
		/// </summary>
		public bool PopupMouseSelectUpdate()
		{
			if(store_connecting)		{ return false; }
			if(second_frame)			{ return false; }
			if(mouse_menu_selection > 999)
			{
				if(!scrolling || !screen_can_scroll)
				{
					
					int old = menu_selection;
					if(mouse_frames == 2 || touch_frames == 2 || mouse_frames == 3 || touch_frames == 3)
					{	
						menu_selection = mouse_menu_selection;
					}
					else if(menu_selection != mouse_menu_selection)
					{
						menu_selection = -1;
					}
					
					if(old != menu_selection && menu_selection != -1 && menu_selection < 1990)
					{
						audio.PlayCue(123, 1.0f, 0, false);
						
						return true;
					}
				}
				else
				{
					menu_selection = -1;
					mouse_menu_selection = -1;
				}
			}else{
				menu_selection = -1;
				mouse_menu_selection = -1;
			}

			return false;
		}
		
		public void MouseSelectReset()
		{
			menu_selection = -1;
			mouse_menu_selection = -1;
		}

		/// <summary>
		/// Menu music uses track 4 in dark mode, else track 3.
		/// </summary>
		public void PlayMusicMenu()
		{
			if(mode_dark)
			{
				PlayMusicTrack(4);			
			}
			else
			{
				PlayMusicTrack(3);			
			}
		}

		/// <summary>
		/// Rush mode takes priority over dark mode when choosing the gameplay track.
		/// </summary>
		public void PlayMusicGameplay()
		{
			if(mode_rush)
			{
				PlayMusicTrack(0);
			}
			else if(mode_dark)
			{
				PlayMusicTrack(2);			
			}
			else
			{
				PlayMusicTrack(1);			
			}
		}

		
		/// <summary>
		/// sub_state 0 waits for the fade, then builds the menu; 1 handles picks; 3, 4, 6, 7 and 8
		/// brighten over one second and switch state; 9 is the quit confirmation; 20 is welcome
		/// back; 30 is the store. Hover selection is only updated in 1 and 9.
		/// </summary>
		public void MainMenuUpdate()
		{
			if(sub_state == 1 || sub_state == 9)
			{
				MouseSelectUpdate();
			}

			Vector2 v		= SCREEN_CENTER;
			
			state_timer	+= FRAMETIME_ACTUAL;
			
			if(sub_state == 0)
			{
				if(overbrighten <= 1.05f)
				{
					PlayMusicMenu();
					LoadBGTextures(false);
					MouseSelectReset();
					paused = false;
					
					ui_manager[1].CreateUIElement(v, 4000, UIElementType.MAIN_MENU);
					sub_state		= 1;
					
					MaybeNextDay();	
					ClearLevel();
					tutorial_cat = (int) unlock_manager.RandomUnlockedCat();
					cat_anim_ui[tutorial_cat].StartTeleportIn(0.8f, 1.2f);

					// Crystal offers reopen at most once per 0.25 minutes (15 s) of wall-clock
					// time.
					if(DateTime.Now > next_crystal)
					{
						CrystalOffers.ActivateUI();
						next_crystal = DateTime.Now.AddMinutes(0.25);
					}
				}
			}
			else if(sub_state == 1)
			{
				// Passing 99 makes Escape select 99, which opens the quit confirmation.
				if(InputPressComplete(99))
				{
					if (menu_selection == 0)
					{
						sub_state		= 2;
						state_timer		= 0;
						DestroyAllUI();
					}
					else if (menu_selection == 1)
					{
						CrystalOffers.DeactivateUI();
						sub_state		= 3;
						state_timer		= 0;
						DestroyAllUI();	
						
						audio.PlayCue(124, 1.0f, 0, false);
						FlurryLogEvent("MAIN_MENU", "sub_event","OPTIONS");

					}
					else if (menu_selection == 2)
					{
						CrystalOffers.DeactivateUI();
						sub_state		= 4;
						state_timer		= 0;
						DestroyAllUI();	
						
						audio.PlayCue(124, 1.0f, 0, false);
						FlurryLogEvent("MAIN_MENU", "sub_event","UPGRADES");
					}
					else if(menu_selection == 3)
					{
						// Switches UpdateInput between its mouse and touch branches.
						use_touch = !use_touch;
						menu_selection = -1;
					}
					else if(menu_selection == 5)
					{
						// Selections 5 and 6 unlock everything, or grant 10000 gems and advance
						// the day.
						CheatUnlockEverything();

						audio.PlayCue(69, 1.0f, 0, false);
					}
					else if(menu_selection == 6)
					{
						gems_total += 10000;
						NextDay();
						audio.PlayCue(124, 1.0f, 0, false);
					}
					else if(menu_selection == 8)
					{
						CrystalOffers.DeactivateUI();
						StoreUpdate();
						sub_state = 30;
						audio.PlayCue(124, 1.0f, 0, false);
						
						FlurryLogEvent("MAIN_MENU", "sub_event","STORE");
					}
					else if(menu_selection == 9)
					{
						CrystalOffers.DeactivateUI();
						sub_state		= 6;
						state_timer		= 0;
						DestroyAllUI();	
						
						if(first_story)
						{
							MusicFadeWithScreen();
						}

						audio.PlayCue(124, 1.0f, 0, false);
						
						FlurryLogEvent("MAIN_MENU", "sub_event","PLAY_MAP");
					}

					else if(menu_selection == 13)
					{
						CrystalOffers.DeactivateUI();
						sub_state		= 7;
						state_timer		= 0;
						DestroyAllUI();	
						
						audio.PlayCue(124, 1.0f, 0, false);
						
						FlurryLogEvent("MAIN_MENU", "sub_event","CAT_MAKER");
					}
					else if(menu_selection == 14)
					{
						CrystalOffers.DeactivateUI();
						sub_state		= 8;
						state_timer		= 0;
						DestroyAllUI();	
						
						audio.PlayCue(124, 1.0f, 0, false);
						
						FlurryLogEvent("MAIN_MENU", "sub_event","MORE_GAMES");
					}

					else if(menu_selection == 10)
					{
						scrolling_hack_on = false;
						next_game_state = GameState.GS_EDITOR_LEVEL;
						mode_speed_run = mode_relay = false;
						sub_state = 0;
						DestroyAllUI();
					}
					else if(menu_selection == 11)
					{
						next_game_state = GameState.GS_EDITOR_BG;
						sub_state = 0;
						DestroyAllUI();
					}
					else if(menu_selection == 12)
					{
						next_game_state = GameState.GS_EDITOR_PROP;
						sub_state = 0;
						DestroyAllUI();
					}
					else if(menu_selection == 19)
					{
						Application.OpenURL("http://social-one.example/gamepage/");
						
						audio.PlayCue(124, 1.0f, 0, false);
						
						FlurryLogEvent("MAIN_MENU", "sub_event","TWITTER");
					}
					else if(menu_selection == 20)
					{
						Application.OpenURL("http://social-two.example/gamepage/");
						
						audio.PlayCue(124, 1.0f, 0, false);
						
						FlurryLogEvent("MAIN_MENU", "sub_event","FACEBOOK");
					}
					else if(menu_selection == 99)
					{
						sub_state		= 9;
						
						audio.PlayCue(124, 1.0f, 0, false);
						
						menu_selection	= -1;
					}
					else if(menu_selection == 1999)
					{
						FlurryLogEvent("POKE_CAT", "cat", GetCatName(tutorial_cat), "where", "MAIN");
						
						cat_anim_ui[tutorial_cat].PlayPokeAnim();
					}
				}
			}
			else if(sub_state == 3)
			{
				// state_timer was reset to 0 on the pick, so overbrighten rises from 0 to 1 over
				// one second before the switch. The same pattern repeats in sub_states 4, 6, 7 and
				// 8.
				overbrighten = state_timer / 1.0f;
				
				if(state_timer > 1.0f)
				{
					DestroyAllUIParticles();
					next_game_state = GameState.GS_OPTIONS;
					sub_state	= 0;
				}
			}
			else if(sub_state == 4)
			{
				overbrighten = state_timer / 1.0f;
				
				if(state_timer > 1.0f)
				{
					DestroyAllUIParticles();
					// Remembers the main menu so the upgrades screen can return to it.
					back_game_state = game_state;
					next_game_state = GameState.GS_UPGRADES;
					sub_state		= 0;
				}
			}
			else if(sub_state == 6)
			{
				overbrighten = state_timer / 1.0f;
				
				if(state_timer > 1.0f)
				{
					DestroyAllUIParticles();
					
					if(first_story)
					{
						story_index = 0;
						next_game_state = GameState.GS_STORY;
					}else{
						next_game_state = GameState.GS_MAP;
					}
					
					sub_state		= 0;
				}
			}
			else if(sub_state == 7)
			{
				overbrighten = state_timer / 1.0f;
				
				if(state_timer > 1.0f)
				{
					DestroyAllUIParticles();
					next_game_state = GameState.GS_CATMAKER;
					sub_state		= 0;
				}
			}
			else if(sub_state == 8)
			{
				overbrighten = state_timer / 1.0f;
				
				if(state_timer > 1.0f)
				{
					DestroyAllUIParticles();
					next_game_state = GameState.GS_MORE_GAMES;
					sub_state		= 0;
				}
			}
			else if(sub_state == 20)
			{
				// Offers stay hidden while the welcome-back store runs, then return with sub_state
				// 1.
				CrystalOffers.DeactivateUI();
				WelcomeBackUpdate();
				if(!store_active)
				{
					sub_state = 1;
					CrystalOffers.ActivateUI();
				}
			}
			else if(sub_state == 30)
			{
				StoreUpdate();
				if(!store_active)
				{
					sub_state = 1;
				}
			}
			else if(sub_state == 9)
			{
				// Here 0 goes back to the menu, and 99 (also sent by Escape) saves and then quits.
				if(InputPressComplete(99))
				{
					if(menu_selection > -1)
					{
						if(menu_selection == 0)
						{
							sub_state		= 1;
							
							audio.PlayCue(124, 1.0f, 0, false);							
							menu_selection = -1;
						}
						else if(menu_selection == 99)
						{
							SaveToDevice();

							audio.PlayCue(124, 1.0f, 0, false);
							
							Application.Quit();
							menu_selection = -1;
						}
					}
				}
			}
			
			// A pending new-day popup overrides whatever sub_state was reached this frame, forcing
			// 20.
			if(show_next_day_popup)
			{
				show_next_day_popup = false;
				welcome_back = true;
				store_state = 0;

				ui_manager[1].CreateUIElement(v, 10000, UIElementType.POPUP_WELCOME_BACK, "WELCOME BACK!");
				audio.PlayCue(137, 1.0f, 0, false);
				sub_state = 20;
			}
		
			// MenuUpdate runs every frame, whatever the sub_state.
			MenuUpdate();

		}

		/// <summary>
		/// Takes the smallest pos_x among alive, incomplete STARLOCK tiles, ignoring any at 999 or
		/// more. If there are none, or hack_all is set, it takes the largest pos_x among alive
		/// tiles, or 0. The result is shifted by 324 beyond MapPosXToUI; for example, pos_x 5 gives
		/// 216 - 324 = -108.
		/// </summary>
		public float ClosestLockedStarX(bool hack_all = false)
		{
			int closest		= -1;
			int closest_dist= 999;
			if(!hack_all)
			{
				for (int i = 0; i < MapManager.MAX_TILES; i++)
				{
					if (map_manager.tile[i].alive && map_manager.tile[i].type == TileType.STARLOCK)
					{
						MapTile mt = map_manager.tile[i];
						if(mt.pos_x < closest_dist && !mt.complete)
						{
							closest_dist = mt.pos_x;
							closest = i;
						}
					}
				}
			}
			
			if(closest < 0)
			{
				closest_dist		= 0;
				for (int i = 0; i < MapManager.MAX_TILES; i++)
				{
					if (map_manager.tile[i].alive)
					{
						MapTile mt = map_manager.tile[i];
						if(mt.pos_x > closest_dist)
						{
							closest_dist = mt.pos_x;
							closest = i;
						}
					}
				}	
			}
			return (MapPosXToUI(closest_dist) - (108.0f * 3));
		}

		/// <summary>
		/// Returns the UI x of the rightmost alive, unlocked tile; if none lies past 0, this is
		/// MapPosXToUI(0) = -324.
		/// </summary>
		public float FurthestUnlockedTileX()
		{
			int furthest		= -1;
			int furthest_x= 0;
			for (int i = 0; i < MapManager.MAX_TILES; i++)
			{
				if (map_manager.tile[i].alive && map_manager.tile[i].unlocked)
				{
					MapTile mt = map_manager.tile[i];
					if(mt.pos_x > furthest_x)
					{
						furthest_x = mt.pos_x;
						furthest = i;
					}
				}
			}
			return MapPosXToUI(furthest_x);
		}

		/// <summary>
		/// Each map column is 108 units, offset by three columns, so pos_x 3 maps to 0.
		/// </summary>
		public float MapPosXToUI(int posx)
		{
			return (posx* 108.0f - (108.0f * 3));
		}

		/// <summary>
		/// Stores only the tile's index as the current level.
		/// </summary>
		public void UseMove(MapTile mt)
		{
			move_current_level = mt.index;
		}
	}
}
