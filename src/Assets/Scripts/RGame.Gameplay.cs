/*
 * Runs the per-frame gameplay loop for the partial RGame class as a state machine keyed on
 * sub_state: load (1), one-frame setup (0), intro (2), tutorial checks (3 to 5), live play (6),
 * power banner (7), end-of-level waits and menus (8 to 11), editor fall simulation (12), leaving
 * (13) and restart flash (14). Most states zero state_timer on entry, and later states compare it
 * against fixed thresholds. UI buttons hand work in through menu_selection, which state 6 reads
 * and clears. Helper methods below handle the dash timer, the settle-wait before a win, physics
 * stepping, relay distance, restarts and the level-start camera, and they share the sr_*, relay_*
 * and timer fields with the state machine.
 */
using UnityEngine;
using FarseerPhysics;
using FarseerPhysics.Factories;
using FarseerPhysics.Controllers;

namespace Ralvelia {
	public partial class RGame
	{
		/// <summary>
		/// Selection input is processed only below state 13, so nothing can be pressed during the
		/// leave and restart flashes. While paused, only the tutorial or pause menu, UI layer 1 and
		/// the background update; state_timer and the world stay frozen.
		/// </summary>
		public void GameplayUpdate() {
			if (sub_state < 13) {
				MouseSelectUpdate();
			}

			if (!paused) {
				// Real frame time is added before the switch, so a state that zeroes state_timer
				// still sees a small positive value on its next frame.
				state_timer += FRAMETIME_ACTUAL;
				switch (sub_state) {
				case 1:
					// State 1 loads the level and drops into setup (0) on the next frame.
					LoadLevel(world_num, level_num, true);
					sub_state = 0;
					break;
				// State 0 runs for a single frame: it rebuilds the UI, counts items, clears
				// per-level flags, prepares mode-specific timing and then moves to state 2.
				case 0:
					PlayMusicGameplay();
			
					DestroyAllUI();
					
					SetFilterForMode();
					RemoveObjectsForMode();
					
					ForceChallengeKeyframes();

					scrolling_hack_on = false;
					
					ui_manager[0].CreateUIElement(SCREEN_CENTER, 5000, UIElementType.GAME_UI);
					ui_manager[0].CreateUIElement(SCREEN_CENTER, 4999, UIElementType.GAME_SKIP_END);
					ui_manager[0].CreateUIElement(Vector2.up * (UI_TOP + 35f), 4500, UIElementType.GAME_COUNTERS);
					
					ui_manager[0].CreateUIElement(SCREEN_CENTER, 4499, UIElementType.GAME_PUSHER);
					ui_manager[0].CreateUIElement(SCREEN_CENTER, 4498, UIElementType.GAME_CAT_BOOM_BUTTON);
					ui_manager[0].CreateUIElement(SCREEN_CENTER, 4501, UIElementType.GAME_NEXT_CAT);
					
					// Both the start and the live counters take the same item counts here; the win
					// checks in state 6 test the live kittens_level against zero.
					stars_level_start = stars_level = item_manager.NumItemType(ItemType.STAR);
					kittens_level_start = kittens_level = item_manager.NumItemType(ItemType.CAGE);
					
					ResetCameraLevel();

					state_timer = 0;
					jump_to_cat_timer = 0;
				
					show_pusher = false;
				
					won_level = false;
					hide_game_ui = true;
					wait_for_complete = false;
					sorta_pause = false;
								
					got_all_gems = false;

					force_level_restart = false;
				
					gems_level = 0;
					pause_state = 0;
					cats_jumped = 0;
					boom_help_alpha = 0;
					power_help_alpha = 0;
					now_button = false;
					showed_challenge_info = false;
				
					// The now_button flag is turned on only in world 0, while that tile's tutorial
					// is incomplete: day levels with level_num 5 or 6, and dash levels with
					// level_num below 10.
					if (map_cur_tile.level_type == LevelType.DAY) {
						if (world_num == 0 && level_num == 5 && !map_cur_tile.tutorial_complete) {
							now_button = true;
						} else if (world_num == 0 && level_num == 6 && !map_cur_tile.tutorial_complete) {
							now_button = true;
						}
					} else {
						if (map_cur_tile.level_type == LevelType.DASH && world_num == 0 && level_num < 10 && !map_cur_tile.tutorial_complete) {
							now_button = true;
						}
					}
				
					cat_first = cat_manager.FirstCatType();
					two_cats = cat_manager.TwoCats();
					if (two_cats) {
						cat_second = cat_manager.SecondCatType();
					}

				
					Overbrighten(1.1f);
					// Dark mode shifts the floater set by four, so dark world 2 uses set 6.
					pm_floater.SetupFloaters(mode_dark ? 4 + world_num : world_num);
					pm_floater.StartFloaters();

								
					if (mode_speed_run) {
						if (map_cur_tile.stars > 3 || (show_4_stars && map_cur_tile.complete)) {
							show_level_star4 = true;
						} else {
							show_level_star4 = false;
						}
						
						
						sr_timer = 0f;
						// Dash levels come in groups of five. For level_num 7 the sub-level is 2,
						// so sr_time_total becomes sr_times[0] + sr_times[1] and the clock
						// continues from the earlier sub-levels.
						sr_sub_level = level_num % 5;
						sr_time_total = 0f;
						
						// On the first sub-level of a group, the group start is recorded, the five
						// times are cleared to -1 and the goal times are set.
						if (sr_sub_level == 0) {
							sr_sub_level_start = level_num;
							
							for (int i=0; i < 5; i++) {
								sr_times[i] = -1;
							}
							
							SetDashGoalTimes();
						} else {
							for (int i=0; i < sr_sub_level; i++) {
								sr_time_total += sr_times[i];
							}
						}
						
						
						sr_display_timer = sr_time_total;
						sr_timer_active = false;
					
					} else if (mode_relay) {
					
						if (map_cur_tile.stars > 3 || (show_4_stars && map_cur_tile.complete)) {
							show_level_star4 = true;
						} else {
							show_level_star4 = false;
						}
						
						// Relay distance is measured from the first alive cat's starting x.
						// dist_hundreds starts at 1, so the first distance flash comes at 100
						// units.
						relay_start = cat_manager.cat[cat_manager.FindFirstAliveCat()].position.x;
						relay_dist = 0f;
						dist_hundreds = 1;
						SetRelayGoalDists();
						
					} else {
						show_level_star4 = false;
					}

					tracer_1st_cat = true;
					power_manager.ResetPowers();
					power_manager.EnableModifiers();
				
					sub_state = 2;
					micro_state = 0;
					cats_used = 0;
					break;
				// Because && binds tighter than ||, the mini intro shows when (NotCatIntro() &&
				// !skip_intro) holds or when first_speed_run is set. This state then jumps
				// straight to 6.
				case 2: //FIRST CAT TRACE
				
					if (NotCatIntro() && !skip_intro || first_speed_run) {
						ui_manager[1].CreateUIElement(SCREEN_CENTER, 1000, UIElementType.CAT_MINI);
						cannot_ff_intro = false;
					} else {
						cannot_ff_intro = true;
					}
				
					first_speed_run = false;
					sub_state = 6;
					state_timer = 0f;
					break;
				
				// Each mode maps to a tutorial index from 0 to 6. Dark mode is tested first, so a
				// dark challenge gets 5, not 3. An incomplete tutorial pauses the game and opens
				// the tutorial menu.
				case 3:
					tutorial_type = -1;
				
					if (mode_dark) {
						if (mode_challenge) {
							tutorial_type = 5; //dark challenge
						} else if (mode_rush) {
							tutorial_type = 6; //dark rush
						} else {
							tutorial_type = 4; //dark/fur
						}
					} else {
						if (mode_challenge) {
							tutorial_type = 3; //challenge
							
							// These flags gate the challenge and marathon overlays in state 5.
							if (!tutorial_complete[tutorial_type]) {
								showed_challenge_info = true;
							}
							
						} else if (mode_relay) {
							tutorial_type = 2; //marathon
							
							if (!tutorial_complete[tutorial_type]) {
								showed_marathon_info = true;
							}
							
						} else if (mode_speed_run) {
							tutorial_type = 1; //dash
						} else { //normal
							tutorial_type = 0;
						}
					}
				
					if (tutorial_type > -1 && !tutorial_complete[tutorial_type]) {
						
						paused = true;
						pause_tutorial = true;
						pause_state = 0;
					}
				
					sub_state = 4;
					state_timer = 0f;

					break;
				
				// A tile whose cat is not yet unlocked maps to a cat tutorial index from 7 to 13.
				// A cat type that is not listed keeps -1 and causes no pause.
				case 4:
				
					tutorial_type = -1;
				
					if (!unlock_manager.IsCatAvailable(map_cur_tile.cat_type)) {
					
						switch(map_cur_tile.cat_type) {
						case CatType.SHORTHAIR:
							tutorial_type = 7;
							break;
						case CatType.BOBCAT:
							tutorial_type = 8;
							break;
						case CatType.CHEETAH:
							tutorial_type = 9;
							break;					
						case CatType.TIGER:
							tutorial_type = 10;
							break;											
						case CatType.SNOW_LEOPARD:
							tutorial_type = 11;
							break;
						case CatType.PANTHER:
							tutorial_type = 12;
							break;
						case CatType.LION:
							tutorial_type = 13;
							break;
						}
						
						//Override idle timers, so cat appears to warm up
						cat_anim_ui[(int) map_cur_tile.cat_type].StartAnim(BodyAnim.STAND_DEFAULT, -1f);
						cat_anim_ui[(int) map_cur_tile.cat_type].teleported_in = true;
						cat_anim_ui[(int) map_cur_tile.cat_type].idle_timer = Random.Range(2f, 2.5f);
						
						//Allows easier testing, as well as safety in case player fails tutorial
						unlock_manager.MakeCatAvailable(map_cur_tile.cat_type);

					}
				
					if (tutorial_type > -1 && !tutorial_complete[tutorial_type]) {
						
						paused = true;
						pause_tutorial = true;
						pause_state = 0;
					}
				
					sub_state = 5;
					state_timer = 0f;
					break;
				
				case 5:
					// Normal levels show overlays by level_num, which the inline comments write
					// one-based (level_num 3 is 1-4); the other modes each have their own overlay
					// call.
					if (!mode_speed_run && !mode_relay && !mode_dark && !mode_rush && !mode_challenge) {
					
						if (world_num == 0 && level_num == 0) { //1-1
							MaybeShowTutorialOverlay(TutorialOverlay.T1_1_TAP_HOLD);
					
						} else if (world_num == 0 && level_num == 3) { //1-4
							MaybeShowTutorialOverlay(TutorialOverlay.T1_4_DRAG_SCROLL, 0f, 15f);
					
						} else if (world_num == 0 && level_num == 6) { //1-7
							MaybeShowTutorialOverlay(TutorialOverlay.T1_7_BOOM_BUTTON, 0f, 25f);
					
						} else if (world_num == 0 && level_num == 10) { //1-11
							MaybeShowTutorialOverlay(TutorialOverlay.T1_11_ACTIVATE_POWER);
					
						} else if (world_num == 0 && level_num == 9) { //1-10
							MaybeShowTutorialOverlay(TutorialOverlay.T1_10_MID_AIR, 0f, 20f);
					
						} else if (world_num == 0 && level_num == 12) { //1-13
							MaybeShowTutorialOverlay(TutorialOverlay.T1_13_BOMB_BLAST, 0f, 20f);
					
						}
					
					} else if (mode_speed_run) {
						
						if (world_num == 0 && level_num == 0) {
							MaybeShowTutorialOverlayDash(TutorialOverlay.D1_1_PRESS_THIS);
					
						} else if (world_num == 0 && level_num == 1) {
							MaybeShowTutorialOverlayDash(TutorialOverlay.D1_2_TIME_RESET, 0f, 15f);
					
						} else if (world_num == 0 && level_num == 2) {
							MaybeShowTutorialOverlayDash(TutorialOverlay.D1_3_TIME_RESET, 0f, 15f);
					
						} else if (world_num == 0 && level_num == 5) {
							MaybeShowTutorialOverlayDash(TutorialOverlay.D1_6_THIRD_TAP, 1f);
						}
					
					
					} else if (mode_challenge) {
					
						if (showed_challenge_info) {
							MaybeShowTutorialOverlayChallenge(TutorialOverlay.CX_CHALLENGE_ATTEMPTS);
							showed_challenge_info = true;
						}
					
					
					} else if (mode_rush) {
					
						if (world_num == 0) {
							MaybeShowTutorialOverlayRush(TutorialOverlay.RX_RUSH_ATTEMPTS);
						}
					
					} else if (mode_relay && showed_marathon_info) {

						MaybeShowTutorialOverlayMarathon(TutorialOverlay.MX_MAXIMIZE_SPEED);
						showed_marathon_info = true;
					}

					sub_state = 6;
					state_timer = 0f;
					break;
		
				// State 6 is live play. It checks the win conditions, handles the pressed button,
				// runs the game loop and mode checks, then steps all world systems.
				case 6: //GAMEPLAY
				
					// A dash sub-level is won when no kittens remain. Its time is stored, and on
					// the fifth sub-level (index 4) all five are summed for display and the dash
					// finishes. State 8 then either loads the next sub-level or shows the end
					// menu.
					if (mode_speed_run && kittens_level <= 0) {
						sr_times[sr_sub_level] = sr_timer;
					
						if (sr_sub_level == 4) { //Show the total time with all sub-levels combined							
							sr_time_total = 0;
						
							for (int i=0; i < 5; i++) {
								sr_time_total += sr_times[i];
							}
							
							sr_display_timer = sr_time_total;
							FinishDashWon();
						}
						
						won_level = true;
						pause_state = 0;
						pause_timer = 0;
						state_timer = 0f;
						micro_state = 6;
						sub_state = 8;
						DestroyAllUI();
					}
					
					// Normal and challenge levels win only once every cage is cleared and no
					// kitten or cat is still airborne. State 9 then waits for loose items to
					// settle.
					if (!mode_relay && !mode_rush && kittens_level == 0 && item_manager.NoFlyingKittens() && cat_manager.NoFlyingCats()) {
					
						won_level = true;
						state_timer = 0f;
						micro_state = 6;
						sub_state = 9;
						hide_game_ui = true;
						stop_waiting_timer = 0f;
						
					} else {
						 					
						
						// A value above -1 means a button is held, so touches and scrolling are
						// blocked until the press completes. Selection 3 also sets
						// ignore_touch_short: if the press has not completed and exactly one touch
						// is down, the touch becomes a player scroll instead.
						if (menu_selection > -1) {
						
							ignore_touch = true;
							should_scroll = false;
							
							if (menu_selection == 3) {//recall dash
								ignore_touch_short = true;
							} else {
								ignore_touch_short = false;
							}
						
							if (InputPressComplete()) {
								ignore_touch = false;
								should_scroll = true;
								
								switch(menu_selection) {
								// Selection 5 pays RESTART1_COST gems and restarts without going
								// back to the group start (restart_all false). Selection 0 sets
								// restart_all. Both restart through the flash in state 14.
								case 0: case 5://case 0 - top left concede, 5 - overlay lose
									
									FlurryLogEvent("LEVEL_END" + map_cur_tile.index.ToString(), "sub_event", "QUICK_RESTART", "times", map_cur_tile.played.ToString());
								
									ui_manager[1].DestroyAll();
									ui_manager[0].DestroyAll();
									
									state_timer = 0f;
									sub_state = 14;
									audio.PlayCue(124);
									
									if (menu_selection == 5) { //50 gems restart
										TotalGemsSpend(RESTART1_COST);
										audio.PlayCue(139);
									
										gems_flash = 1f;
									
										restart_all = false;
		 
		
									} else {
									
										restart_all = true;
									}
								
								//pause
								break;
								// Clearing pause_tutorial sends the paused branch to PauseMenu
								// instead of TutorialMenu.
								case 1:
									FlurryLogEvent("LEVEL_END" + map_cur_tile.index.ToString(), "sub_event", "PAUSED", "times", map_cur_tile.played.ToString());
									
									paused = true;
									pause_tutorial = false;

									pause_state = 0;
									pause_timer = 0f;
									
									ui_manager[1].DestroyType(UIElementType.CAT_MINI);
									
									audio.PlayCue(124);
								
								break;
								
								case 4: //end level
	
									ui_manager[1].DestroyAll();
									ui_manager[0].DestroyAll();
									
									state_timer = 0f;
									sub_state = 13;
									break;
								case 2: //boom active 
									// This acts only when there is an active cat with blasts left;
									// its blast count is set to one below its limit before it is
									// launched.
									if (active_cat > -1 && cat_manager.cat[active_cat].blasts > 0) {
										
										if (world_num == 0 && level_num == 1) {
											KillTutorialOverlay();
										}
										
										cat_manager.cat[active_cat].blasts = cat_manager.cat[active_cat].blast_limit - 1;
										cat_manager.SendActiveCatFlying();
										
										audio.PlayCue(124);
									}
									break;
								case 3: //explicit scroll
									// Clearing scroll_by_player lets StopWaiting resume
									// FollowObjects; the old center and the 0.5 timer are stored
									// for the camera code.
									if (micro_state == 4) {
										micro_state = 5;
									}
									old_cam_center = camera.screen_center;
									jump_to_cat_timer = 0.5f;
									scroll_by_player = false;
									
									audio.PlayCue(124);
									break;
								case 10: case 11: case 12: //special power, depends on type
									if (world_num == 0 && level_num == 10) {
										KillTutorialOverlay();
									}
									
									// Selections 10 to 12 map to power indices 0 to 2. State 7
									// then holds for two seconds while the activation banner
									// shows.
									int pow_idx = menu_selection - 10;
									
									power_manager.ActivatePower(pow_idx);
									
									FlurryLogEvent("ACTIVATE_POWER", "power", ((PowerType)pow_idx).ToString(), "level", map_cur_tile.index.ToString());
									
									sub_state = 7;
									pause_timer = 0;
									
									ui_manager[1].CreateUIElement(SCREEN_CENTER, 5000, UIElementType.POWER_ACTIVATE, power_manager.last_activated_name, string.Empty, pow_idx);
									
									audio.PlayCue(124);
									
									break;
								case 20: case 21: case 22: case 23: case 24: case 25: case 26: case 27: //CAT_0_NOW, etc
									// Selections 20 to 27 pass cat indices 0 to 7 to MakeCatNext.
									cat_manager.MakeCatNext(menu_selection - 20);
									break;
								
								case 900: //footstep press, just play a cue
									audio.PlayCue(124);
									break;
								} 
								
								// Selection 15 survives across frames; every other selection is
								// consumed once handled.
								if (menu_selection != 15) {
									menu_selection = -1; //caution, Controller.cs crosses these #s for some menus
								}
							} else {
								if (ignore_touch_short) {
									if (Input.touchCount == 1) {
										should_scroll = true;
										scroll_by_player = true;
									}
									ignore_touch_short = false;
								}
							}
							
						} 
						
						
						GameplayLoop();
						
						if (mode_relay && next_game_state != GameState.GS_EDITOR_LEVEL) {
						
							//check if have cat
							if (cat_manager.ActiveCat() == null) { //relay won!
							
								won_level = true;
								pause_state = 0;
								pause_timer = 0f;
								micro_state = 6;
								sub_state = 8;
							
								FinishRelayWon();
							
							} else {
							
								MeasureDistance();
								
								power_manager.RelayUpdate();
							}
						} else if (mode_rush && next_game_state != GameState.GS_EDITOR_LEVEL && cat_manager.ActiveCat() == null) {
							
							state_timer = 0f;
							sub_state = 11;
						
						}
						
					}
					
					// The world systems step every frame in state 6, including the frame where a
					// win is detected.
					PhysicsUpdate();
					cat_manager.Update();
					prop_manager.Update();
					item_manager.Update();
					
					pm_back.Update();
					pm_main.Update();
					pm_spark.UpdateSparkle();
					pm_ring.Update();
					pm_score.Update();
					pm_floater.Update();
					
					// Keeps this frame's kitten count for the next frame.
					kittens_level_last = kittens_level;
					break;
				
				// The power banner counts in FRAMETIME_UI rather than FRAMETIME_ACTUAL. No physics
				// or world update runs here, so the world holds still for the two seconds.
				case 7: //special power active, in fiction
					
					pause_timer += FRAMETIME_UI;
					if (pause_timer > 2f) {
						sub_state = 6;

						ui_manager[1].DestroyType(UIElementType.POWER_ACTIVATE);
					}
					
					break;					
				case 8: case 9: case 10: case 11:
					//won screen
					if (sub_state == 11) { //rush
						
						// Rush finishes once the rocks have stopped, but not before 0.5 s and no
						// later than 1.49 s.
						if ((state_timer > 0.5f && prop_manager.NoRocks()) || state_timer > 1.49f) {
							won_level = true;
							pause_state = 0;
							pause_timer = 0f;
							micro_state = 6;
							sub_state = 8;
							FinishRushWon();
						}
						
					} else if (sub_state == 10) { //not in fiction - we're about to init-restart
						
						// The double comparison drops the tutorial overlay in the final half
						// second, and RestartLevel runs once 5 s have passed.
						if (state_timer > 5f - 0.5) { //call new restart 1/2s early
							KillTutorialOverlay();
						}
						
						if (state_timer > 5f) {
							RestartLevel();
						}
						
					} else if (sub_state == 9) { // times up - before fiction
					
						// State 9 leaves when the player presses selection 5, or when StopWaiting
						// reports that play has settled. StopWaiting is checked only after 0.5 s,
						// and challenge mode gets its own finish.
						bool exit = false;
					
						if (menu_selection > -1) {
						
							ignore_touch = true;
							should_scroll = false;
							
							if (menu_selection == 5) {//recall dash
								ignore_touch_short = true;
							} else {
								ignore_touch_short = false;
							}
						
							if (InputPressComplete()) {
								if (menu_selection == 5) {
									exit = true;
									audio.PlayCue(124);
								}
							}
						} else {
							if (ignore_touch_short) {
								if (Input.touchCount == 1) {
									should_scroll = true;
									scroll_by_player = true;
								}
								ignore_touch_short = false;
							};
						}
						
						if (state_timer > 0.5f) {
							wait_for_complete = true;
							if (StopWaiting()) {
								exit = true;
							}
						}
						
						if (exit) {
							wait_for_complete = false;
							sub_state = 8;
							pause_state = 0;
							pause_timer = 0f;
						
							if (mode_challenge) {
								FinishChallengeWon();
							} else {
								FinishLevelWon();
							}
						}
					
					} else {
						
						
						// On the first map tile, a cage left behind or suns left uncollected show
						// a hint and force a restart; tutorial day levels 1 to 6 force one for
						// missed suns only.
						if (world_num == 0 && level_num == 0 && !map_cur_tile.tutorial_complete && map_cur_tile.index == 1) { //1st box on map
							
							if (item_manager.NumItemType(ItemType.CAGE) > 0) {
								MaybeShowTutorialOverlay(TutorialOverlay.T1_1_MISSED_CAGE);
								force_level_restart = true;
							} else if (stars_level > 0) {
								MaybeShowTutorialOverlay(TutorialOverlay.T1_1_MISSED_SUNS);
								force_level_restart = true;
							}
								
						} else if (map_cur_tile.level_type == LevelType.DAY && world_num == 0 && level_num > 0 && level_num < 7 && !map_cur_tile.tutorial_complete) {
							
							if (stars_level > 0 && item_manager.NumItemType(ItemType.CAGE) < 1) {
								MaybeShowTutorialOverlay(TutorialOverlay.T1_X_MISSED_SUNS);
								force_level_restart = true;
							}
							
						}
						
						
						// Between dash sub-levels, overbrighten ramps from 0 to 1 over one second.
						// The next level_num then loads in place, keeping sr_times for the group
						// total.
						if (mode_speed_run && sr_sub_level != 4 && won_level) {
							overbrighten = state_timer / 1f;
							
							if (state_timer > 1f) {
								hide_game_ui = true;
							
								level_num++;
								LoadLevel(world_num, level_num, true);
							
								ResetTracer(true);
							
								sub_state = 0;
								next_game_state = GameState.GS_GAMEPLAY;
								ui_manager[0].DestroyAll();
							}
						} else if (force_level_restart) {
							// A forced restart goes through state 10's five-second wait.
							state_timer = 0;
							sub_state = 10;
						} else {
							KillTutorialOverlay();
							WonLostMenu();
							
							hide_game_ui = true;
							wait_for_complete = false;
						}
					}
					
					// The world keeps simulating behind the end screens.
					GameplayLoop();
					PhysicsUpdate();
					cat_manager.Update();
					prop_manager.Update();
					item_manager.Update();
					
					pm_back.Update();
					pm_main.Update();
					pm_spark.UpdateSparkle();
					pm_ring.Update();
					pm_score.Update();
					pm_floater.Update();
					
					break;
				
				
				// State 12 steps physics only for the editor fall test. Space stops it and returns
				// to the editor; Return also kills all momentum and re-runs setup.
				case 12:
					
						PhysicsUpdate();
						cat_manager.Update();
						prop_manager.Update();
						item_manager.Update();
					
						if (Input.GetKeyDown(KeyCode.Space)) {//KILL FALL
							sub_state = 0;
							cat_manager.FallSimulateOff();
							next_game_state = GameState.GS_EDITOR_LEVEL;
						}
						if (Input.GetKeyDown(KeyCode.Return)) {//KILL FALL
							cat_manager.FallSimulateOff();
							item_manager.KillMomentumAll();
							prop_manager.KillMomentumAll();
							sub_state = 0;
						}
					break;
				
				case 13: //overlay - leaving level, relay program totals
					// Fades up over one second, then clears the level and goes to the selection
					// state.
					overbrighten = state_timer / 1f;
					
					if (state_timer > 1f) {
						ClearLevel();
						sub_state = 0;
						next_game_state = GetSelectGameState();
					}
					
					break;
				// Gems are banked before the restart. In dash, each sub-level beyond
				// sr_levels_previous pays 25, so sub-level 3 with 1 previous pays 50, while
				// achievement 2 gets 3 × 25 = 75. Other modes bank gems_level and zero it.
				case 14: //restart - flash in and out for new gameplay
					overbrighten = state_timer / 1f;
					
					if (state_timer > 1f) {
						
						if (mode_speed_run) {
							achieve_manager.AchieveAddValue(2, sr_sub_level * 25);
							TotalGemsAdd((sr_sub_level - sr_levels_previous) * 25);
						} else {
							achieve_manager.AchieveAddValue(2, gems_level);
							TotalGemsAdd(gems_level);
							
							gems_level = 0;
						}
						
						// Setting skip_intro makes ResetCameraLevel skip the intro keyframes on
						// the restart.
						skip_intro = true;						
						RestartLevel();
					}
					
					break;
				}
				
				ResetSoundCounts();
		
				ui_manager[0].Update();
				ui_manager[1].Update();
			
				BackgroundUpdate();
				
			} else { //paused
				if (pause_tutorial) {
					hide_game_ui = true;
					TutorialMenu();
				} else {
					hide_game_ui = true;
					PauseMenu();
				}
				ui_manager[1].Update();
				BackgroundUpdate();
			}
			
			
		}
		
		/// <summary>
		/// Records the time at which this round should end, for example sr_timer 3.2 with fuse 1.5
		/// gives 4.7; SpeedRunTimerEnd snaps sr_timer to it if it is positive.
		/// </summary>
		public void SpeedRunTimerStart(float fuse_time) {
			
			sr_round_time = fuse_time + (sr_timer);
		}
		public void SpeedRunTimerEnd() {
			
			if (sr_round_time > 0f) {
				sr_timer = sr_round_time;
			}

			sr_display_timer = sr_timer + sr_time_total;;
		}
		
		/// <summary>
		/// Advances the dash clock. A cue plays twice with a flash when the whole second changes,
		/// and a third cue plays when rounding to the nearest second changes, at each x.5 crossing:
		/// 2.45 to 2.52 rounds 2.95 to 2 and 3.02 to 3.
		/// </summary>
		public void SpeedRunTimer() {
			
			int last_seconds = (int) sr_display_timer;
			int last_tenths = (int) (sr_display_timer + 0.5f);
			
			sr_timer += FRAMETIME_ACTUAL;
			sr_display_timer = sr_timer + sr_time_total;
			
			if (last_seconds != (int) sr_display_timer) {
				timer_flash = 1f;
				audio.PlayCue(77);
				audio.PlayCue(77, 1f, -0.5f);
			}
			
			int this_tenths = (int) (sr_display_timer + 0.5f);
			
			if (last_tenths != this_tenths) {
				audio.PlayCue(77, 1f, 1f);
			}
			
		}
		
		/// <summary>
		/// Reports whether the post-win wait can end. It ends at once if all gems and stars are
		/// gone and no kittens remain. Otherwise it needs more than 0.25 s with nothing heavy
		/// moving. That quiet time is not reset when movement restarts, so gaps add up; state 6
		/// zeroes it on entering state 9.
		/// </summary>
		public bool StopWaiting() {
			
			if (!scroll_by_player) {
				FollowObjects();
			}
			
			if (item_manager.AllGemsStarsGone() && kittens_level == 0) {
				return true;
			}
			
			if (!item_manager.BombMoving() && !item_manager.BlackHoleGems() && !prop_manager.SomethingHeavyMoving() && !item_manager.CageMoving()) {
				stop_waiting_timer += FRAMETIME_ACTUAL;
				if (stop_waiting_timer > 0.25f) {
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// One world step per call, with length fixedDeltaTime × 2 × slow_mo_smoothed: 0.02 at full
		/// speed gives 0.04, and a zero slow-mo value freezes the world.
		/// </summary>
		public void PhysicsUpdate() {
			//calculate physics
			world.Step(Time.fixedDeltaTime * 2f * slow_mo_smoothed);
		}
		
		/// <summary>
		/// Counts only forward progress past the best so far. dist_hundreds rises by at most one
		/// per call, and only on calls where the distance grows, so a jump from 90 to 250 flashes
		/// once now and again on later gains.
		/// </summary>
		public void MeasureDistance() {
			
			int cat_a = cat_manager.FindCatWithOrder(0); //active cat
			
			if (cat_a > -1) {
				float x = cat_manager.cat[cat_a].position.x;
				
				float d = x - relay_start;
				
				if (d > relay_dist) {
					relay_dist = d;
					
					if (relay_dist >= dist_hundreds * 100) {
						dist_hundreds++;
						dist_flash = 1f;
					}
				}
			}			
		}

		//init new level, same world
		public void RestartLevel() {
			// The second tracer is cleared if at most one cat has jumped.
			if (cats_jumped <= 1) {
				Clear2ndTracer();
			}
			
			// Rush and challenge reload by map tile index; the other modes reload by world and
			// level through the overload.
			if (mode_rush) {
				LoadLevelTile(map_cur_idx);
	     		
				sub_state = 0;
				next_game_state = GameState.GS_GAMEPLAY;
			} else if (mode_challenge) {
				LoadLevelTile(map_cur_idx);
				sub_state = 0;
				next_game_state = GameState.GS_GAMEPLAY;
			} else {
				RestartLevel(world_num, level_num);
			}
		}
		
		//init new level, same world
		public void RestartLevel(int w, int lvl)
		{	
			if (mode_challenge) {
				DebugLog("TRIED TO LOAD CHALLENGE LEVEL THROUGH RESTART", true);
			} else if (mode_relay) {
				RelayLoadLevel(w, lvl, true);
			} else {
				if (mode_speed_run) {
				
					if (level_num != sr_sub_level_start) {
						sr_restarts++;
						sr_levels_previous = sr_sub_level;
					
						RESTART1_COST = 50 + sr_restarts * 5;
					}
				
					//start over
					if (restart_all) {
						RESTART1_COST = 50;
					
						ResetTracer(true);
					
						sr_restarts = 0;
						lvl = sr_sub_level_start;
						level_num = sr_sub_level_start;
						sr_levels_previous = 0;
					}
				
					restart_all = false;
				}
				
				LoadLevel(w, lvl, true);
			}
			
			map_cur_tile.played++;
			mission_manager.m_play_level++;
				
			sub_state = 0;
			next_game_state = GameState.GS_GAMEPLAY;
		}
		
		
		/// <summary>
		/// Places the level-start camera 5 units below the active cat; with no active cat it does
		/// nothing. Dash sets skip_intro first, so dash never plays the intro keyframes. Otherwise
		/// the intro plays when keyframe track 0 is enabled, and if not the camera jumps straight
		/// to its end pose.
		/// </summary>
		public void ResetCameraLevel() {
			
			int cat_a = cat_manager.FindCatWithOrder(0); //active cat
			
			if (cat_a < 0) {
				return; //no need to run update
			}
				
			Vector2 pos = cat_manager.cat[cat_a].position - Vector2.up * 5;
			camera.limit_zoom_out = 0.25f;
			if (mode_speed_run) {
				skip_intro = true;
				keyframe_manager.camera_limiting = true;
			}

		
			float cam_scale = 0.55f;
			if (mode_relay || mode_rush) {
				cam_scale = 0.45f;
			} else if (mode_speed_run) {
				cam_scale = 0.485f;
			} else {
				// These three normal tiles get a 0.5 scale instead of 0.55.
				if (map_cur_tile.index == 5 || map_cur_tile.index == 68 || map_cur_tile.index == 28) {
					cam_scale = 0.5f;
				}
			}
			
			if (keyframe_manager.enabled[0] && !skip_intro) {
				keyframe_manager.ResetTimeLine(pos, cam_scale);
			} else {
				keyframe_manager.done = true;
				keyframe_manager.start_scale = keyframe_manager.cur_scale = cam_scale * keyframe_manager.PlatformScale();
				keyframe_manager.start_pos = keyframe_manager.cur_pos = pos;
			}
			
			UpdateCameraToKeyframe();
			
			UpdateCatTeleports();
		}
		
		/// <summary>
		/// Advances the teleport timer of each alive cat; the overload subtracts a given amount
		/// instead.
		/// </summary>
		public void UpdateCatTeleports() {
			for (int i=0; i < CatManager.MAX_CATS; i++) {
				if (cat_manager.cat[i].alive) {
					cat_manager.cat[i].UpdateTeleportTimer();
				}
			}
		}
		public void UpdateCatTeleports(float time_dec) {
			for (int i=0; i < CatManager.MAX_CATS; i++) {
				if (cat_manager.cat[i].alive) {
					cat_manager.cat[i].teleport_timer -= time_dec;
				}
			}
		}
		/// <summary>
		/// Grows the camera scale by 0.1 × scale per second of frame time; a negative scale zooms
		/// the other way.
		/// </summary>
		public void ScaledCameraZoom(float scale) {
			camera.scale += FRAMETIME_ACTUAL * (0.1f * scale);
		}
		
	}
	
}
