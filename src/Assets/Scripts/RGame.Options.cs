/*
 * Runs the options-related menu screens, the idle background scene behind them, and small helpers
 * for text, toasts and tutorial overlays. Each menu update is a per-frame state machine on
 * sub_state: 0 builds the popup, 1 polls input, and exit states ramp overbrighten for one second
 * before setting next_game_state and resetting sub_state to 0. state_timer grows by
 * FRAMETIME_ACTUAL every frame and is zeroed on each transition, so every timed state measures
 * from its own start. Menus live in ui_manager[1] and are torn down with DestroyAllUI before
 * fading; tutorial overlays use ui_manager[0].
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class RGame
	{
		// Game functions
		// --------------

		public void LoadBGLevel(int override_types = -1)
		{
			// cat_bg guards the build, so repeat calls do nothing while the background scene is
			// already up.
			if(!cat_bg)
			{
				// The old level is cleared before the flag is set and the foreground loaded, so
				// the background scene starts from an empty level.
				ClearLevel();

				cat_bg = true;

				level_fg.LoadFG("mm_w1");
				level_fg.PostLoadFG();

				line_manager.CreateChains();

				// Max keeps at least one cat type when nothing is unlocked; the override only
				// applies when positive, so the default -1 or 0 keeps the unlocked count.
				num_cat_types = Mathf.Max(1, unlock_manager.CatsAvailable());
				if (override_types > 0)
				{
					num_cat_types = override_types;
				}

				// Buckets the cat count into a framing index: 1–2 gives 0, 3–5 gives 1, 6 or more
				// gives 2; e.g. an override of 4 picks j = 1. keyframe_manager.pos, scale and
				// cat_warps each need at least three entries.
				int j = (num_cat_types < 3) ? 0 : ((num_cat_types < 6) ? 1 : 2);

				camera.screen_center = keyframe_manager.pos[j];
				camera.scale = keyframe_manager.scale[j];
				num_cat_pos = cat_warps[j];

				// Runs last, after camera framing and num_cat_pos are set for the chosen bucket.
				cat_manager.SkipTeleport(num_cat_types);
			}
		}

		public void BGCatUpdate()
		{
			// Steps the background scene for one frame in a fixed order: physics, cats, items,
			// then each particle system. It handles no menu input.
			PhysicsUpdate();
			cat_manager.Update2();
			item_manager.Update();
			pm_back.Update();
			pm_main.Update();
			pm_spark.UpdateSparkle();
			pm_ring.Update();
			pm_score.Update();
			pm_floater.Update();
		}

		// Menu screens
		// ----------------------------------------------

		public void GraphicsUpdate()
		{
			// Hover selection is tracked only while waiting for input, not during popup creation
			// or the fade.
			if(sub_state == 1)
			{
				MouseSelectUpdate();
			}

			Vector2 ui_pos = SCREEN_CENTER;

			state_timer += FRAMETIME_ACTUAL;
			switch(sub_state)
			{
				case 0:
				{
					// Builds the popup once and moves straight to sub_state 1 on the same frame.
					MouseSelectReset();
					paused = false;

					ui_manager[1].CreateUIElement(ui_pos, 4000, UIElementType.GRAPHICS_POPUP);
					sub_state = 1;
				} break;

				case 1:
				{
					// Acts only on a completed press over an item; menu_selection of -1 means the
					// pointer is over nothing.
					if(InputPressComplete(99) && menu_selection > -1)
					{
						switch(menu_selection)
						{

							case 0:
							{
								// Steps the UI texture index with wraparound, applies it, then
								// asks the engine to unload assets no longer referenced.
								UnityManager.itexture_ui = NextTextureUI(UnityManager.itexture_ui);
								game_manager.SetUITextures();
								Resources.UnloadUnusedAssets();

								audio.PlayCue(136, 1.0f, 0, false);
							} break;

							case 1:
							{
								UnityManager.itexture = NextTexture(UnityManager.itexture);
								game_manager.SetGameTextures();
								// Game textures also reload the background textures before unused
								// assets are unloaded.
								LoadBGTextures(true);
								Resources.UnloadUnusedAssets();

								audio.PlayCue(136, 1.0f, 0, false);
								
							} break;

							case 2:
							{
								UnityManager.iparticle = NextParticle(UnityManager.iparticle);

								audio.PlayCue(136, 1.0f, 0, false);
								
							} break;

							// Item 99 is the back button: UI is destroyed first so nothing is
							// clickable during the fade.
							case 99:
							{
								sub_state = 2;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
							} break;
						}
					}
				} break;

				case 2:
				{
					// Dividing by 1.0 makes the fade exactly one second; at state_timer 0.5
					// overbrighten is 0.5. Past 1.0 the next state is requested and sub_state
					// returns to 0 so that screen starts by building its UI.
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						next_game_state = GameState.GS_OPTIONS;
						sub_state = 0;
					}
				} break;
				case 3:
				{
					// After a 0.1 second wait, flips the 30/60 frame-rate flag, applies it as the
					// engine target frame rate and returns to input polling.
					if(state_timer > 0.1f)
					{
						sub_state = 1;
						UnityManager.fps30 = !UnityManager.fps30;
						Application.targetFrameRate = (UnityManager.fps30) ? 30 : 60;
					}
				} break;
			}

			// MenuUpdate runs every frame whatever the sub_state.
			MenuUpdate();
		}

		/// <summary>
		/// Increments and wraps past TEXTURE_MAX to TEXTURE_MIN; with a maximum of 2 and minimum of
		/// 0, 2 becomes 0 and 1 becomes 2.
		/// </summary>
		public int NextTexture(int i)
		{
			i++;
			if(i > UnityManager.TEXTURE_MAX)
			{
				return UnityManager.TEXTURE_MIN;
			}
			return i;
		}

		/// <summary>
		/// Same wrap as NextTexture but capped by TEXTURE_MAX_UI, while still wrapping to
		/// TEXTURE_MIN.
		/// </summary>
		public int NextTextureUI(int i)
		{
			i++;
			if(i > UnityManager.TEXTURE_MAX_UI)
			{
				return UnityManager.TEXTURE_MIN;
			}
			return i;
		}

		/// <summary>
		/// Same wrap for the particle setting, bounded by PARTICLE_MIN and PARTICLE_MAX.
		/// </summary>
		public int NextParticle(int i)
		{
			i++;
			if(i > UnityManager.PARTICLE_MAX)
			{
				return UnityManager.PARTICLE_MIN;
			}
			return i;
		}

		public void AirplayModeUpdate()
		{
			if(sub_state == 1)
			{
				MouseSelectUpdate();
			}

			Vector2 ui_pos = SCREEN_CENTER;

			state_timer += FRAMETIME_ACTUAL;
			switch(sub_state)
			{
				case 0:
				{
					MouseSelectReset();
					paused = false;

					ui_manager[1].CreateUIElement(ui_pos, 4000, UIElementType.AIRPLAY_POPUP);
					sub_state = 1;
				} break;

				case 1:
				{
					if(InputPressComplete(99) && menu_selection > -1)
					{
						switch(menu_selection)
						{
							case 0:
							{
								// Item 0 does not toggle at once: it enters sub_state 3, which
								// flips the frame rate 0.1 seconds later and goes back to polling
								// with the popup still up.
								sub_state = 3;
								state_timer = 0;
								
								audio.PlayCue(136, 1.0f, 0, false);
							} break;

							case 99:
							{
								sub_state = 2;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
							} break;
						}
					}
				} break;

				case 2:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						// Leaving this popup fades to the profile screen.
						next_game_state = GameState.GS_PROFILE;
						sub_state = 0;
					}
				} break;
				case 3:
				{
					if(state_timer > 0.1f)
					{
						sub_state = 1;
						UnityManager.fps30 = !UnityManager.fps30;
						Application.targetFrameRate = (UnityManager.fps30) ? 30 : 60;
					}
				} break;
			}

			MenuUpdate();
		}

		public void MoreGamesUpdate()
		{
			if(sub_state == 1)
			{
				MouseSelectUpdate();
			}

			Vector2 ui_pos = SCREEN_CENTER;

			state_timer += FRAMETIME_ACTUAL;
			switch(sub_state)
			{
				case 0:
				{
					MouseSelectReset();
					paused = false;

					ui_manager[1].CreateUIElement(ui_pos, 4000, UIElementType.MORE_GAMES_MENU);
					sub_state = 1;
				} break;

				case 1:
				{
					// Each link item logs an event, opens an external address and plays a cue,
					// then stays in sub_state 1 so the player can pick again. Selection numbers
					// are not in list order, and items 13 and 2 open links without logging.
					if(InputPressComplete(99) && menu_selection > -1)
					{
						switch(menu_selection)
						{
							case 6:
							{
								FlurryLogEvent("MORE_GAMES_MENU", "sub_event", "CRUSH");
								Application.OpenURL("market://details?id=com.ralvelia.crush");
								audio.PlayCue(124, 1.0f, 0, false);
							} break;
							
							case 0:
							{
								FlurryLogEvent("MORE_GAMES_MENU", "sub_event", "SLYDRIS");
								Application.OpenURL("market://details?id=com.ralvelia.slydris");
								audio.PlayCue(124, 1.0f, 0, false);
							} break;
							
							case 1:
							{
								FlurryLogEvent("MORE_GAMES_MENU", "sub_event", "INFERNO");
								Application.OpenURL("market://details?id=com.ralvelia.inferno");
								audio.PlayCue(124, 1.0f, 0, false);
							} break;
							
							case 3:
							{
								FlurryLogEvent("MORE_GAMES_MENU", "sub_event", "RALVELIA");
								Application.OpenURL("http://play.google.com/store/apps/developer?id=Ralvelia");
								audio.PlayCue(124, 1.0f, 0, false);
							} break;

							case 4:
							{
								FlurryLogEvent("MORE_GAMES_MENU", "sub_event", "TWITTER");
								Application.OpenURL("http://twitter.com/Ralvelia/");
								audio.PlayCue(124, 1.0f, 0, false);
							} break;
							
							case 5:
							{
								FlurryLogEvent("MORE_GAMES_MENU", "sub_event", "FACEBOOK");
								Application.OpenURL("http://facebook.com/Ralvelia/");
								audio.PlayCue(124, 1.0f, 0, false);
							} break;

							case 13:
							{
								Application.OpenURL("http://ralvelia.com/");
								audio.PlayCue(124, 1.0f, 0, false);
							} break;

							case 2:
							{
								Application.OpenURL("amzn://apps/android?p=com.ralvelia.slydris");
								audio.PlayCue(124, 1.0f, 0, false);
							} break;

							case 99:
							{
								// Only the back item leaves this screen.
								FlurryLogEvent("MORE_GAMES_MENU", "sub_event", "LEAVE");

								sub_state = 2;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
							} break;
						}
					}
				} break;

				case 2:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						// The flag is cleared only once the fade out has finished.
						more_games_new = false;
						next_game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
					}
				} break;
				
			}

			MenuUpdate();
		}

		public void OptionsUpdate()
		{
			if(sub_state == 1)
			{
				MouseSelectUpdate();
			}

			Vector2 ui_pos = SCREEN_CENTER;

			state_timer += FRAMETIME_ACTUAL;
			switch(sub_state)
			{
				case 0:
				{
					MouseSelectReset();
					paused = false;

					ui_manager[1].CreateUIElement(ui_pos, 4000, UIElementType.OPTIONS_MENU);
					sub_state = 1;
				} break;

				case 1:
				{
					if(InputPressComplete(99) && menu_selection > -1)
					{
						// Toggles (0, 1) act in place; navigation items fade through distinct
						// sub_states: 2→4 profile, 3→2 credits, 7→7 graphics, 8→5 more games, 99→3
						// main menu.
						switch(menu_selection)
						{
							case 0:
							{
								option_sfx = !option_sfx;

								// The effect volume is full or zero; there is no level in between.
								audio.volume_fx = (option_sfx) ? 1 : 0;

								audio.PlayCue(136, 1.0f, 0, false);
								
								FlurryLogEvent("OPTION_MENU", "sub_event", "TOGGLE_SFX");
							} break;

							case 1:
							{
								option_music = !option_music;

								// The flag is set before PlayCurrentTrack so the track call sees
								// the new setting.
								audio.music_enabled = option_music;
								audio.PlayCurrentTrack();

								audio.PlayCue(136, 1.0f, 0, false);

								FlurryLogEvent("OPTION_MENU", "sub_event", "TOGGLE_MUSIC");
							} break;

							case 2:
							{
								sub_state = 4;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
								FlurryLogEvent("OPTION_MENU", "sub_event", "PROFILE_MENU");
							} break;

							case 3:
							{
								sub_state = 2;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
								FlurryLogEvent("OPTION_MENU", "sub_event", "CREDITS");
							} break;

							case 4:
							{ } break;

							case 7:
							{
								sub_state = 7;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
								FlurryLogEvent("OPTION_MENU", "sub_event", "GRAPHICS");
							} break;

							case 8:
							{
								sub_state = 5;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
								FlurryLogEvent("OPTION_MENU", "sub_event", "MORE_GAMES");
							} break;

							case 11:
							{

							} break;

							case 99:
							{
								sub_state = 3;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
								FlurryLogEvent("OPTION_MENU", "sub_event", "LEAVE");
							} break;
						}
					}
				} break;

				case 2:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						next_game_state = GameState.GS_CREDITS;
						sub_state = 0;
					}
				} break;
				
				case 3:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						// Only the exit to the main menu saves, after the fade, so option changes
						// are written on this path.
						MaybeSaveToDevice(10);

						next_game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
					}
				} break;
				
				case 4:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						next_game_state = GameState.GS_PROFILE;
						sub_state = 0;
					}
				} break;
				
				case 5:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						next_game_state = GameState.GS_MORE_GAMES;
						sub_state = 0;
					}
				} break;

				case 7:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						next_game_state = GameState.GS_GRAPHICS;
						sub_state = 0;
					}
				} break;
			}

			MenuUpdate();
		}

		public void ProfileUpdate()
		{
			if(sub_state == 1)
			{
				MouseSelectUpdate();
			}

			Vector2 ui_pos = SCREEN_CENTER;

			state_timer += FRAMETIME_ACTUAL;
			switch(sub_state)
			{
				case 0:
				{
					MouseSelectReset();
					paused = false;

					ui_manager[1].CreateUIElement(ui_pos, 4000, UIElementType.PROFILE_MENU);
					sub_state = 1;
				} break;

				case 1:
				{
					if(InputPressComplete(99) && menu_selection > -1)
					{
						switch(menu_selection)
						{
							case 0:
							{
								// Turning sync on defers the merge to sub_state 4 and shows a
								// starting message; turning it off only shows a message.
								option_cloud_sync = !option_cloud_sync;

								if(option_cloud_sync)
								{
									sub_state = 4;
									// The popup is not destroyed here, so it stays up through the
									// wait and input resumes when sub_state 4 returns to 1.
									state_timer = 0;

									ShowSimpleMessageBottom("STARTING SYNC...", 400, 3.0f);
								}
								else
								{
									ShowSimpleMessageBottom("ICLOUD SYNCHRONIZATION DISABLED", 500, 5.0f);
								}

								audio.PlayCue(136, 1.0f, 0, false);
								FlurryLogEvent("PROFILE_MENU", "sub_event", "CLOUD_TOGGLE");
							} break;

							case 1:
							{
								audio.PlayCue(124, 1.0f, 0, false);

								// Reset progress leads, after the fade, to a separate confirmation
								// screen, not to immediate clearing.
								sub_state = 2;
								state_timer = 0;
								DestroyAllUI();
								FlurryLogEvent("PROFILE_MENU", "sub_event", "RESET_PROGRESS");
							} break;

							case 2:
							{
								audio.PlayCue(124, 1.0f, 0, false);

								ResetHelp();

								ShowSimpleMessageBottom("HELP MESSAGES RESET", 400, 5.0f);

								FlurryLogEvent("PROFILE_MENU", "sub_event", "HELP_RESET");
							} break;
							
							case 3:
							{
								opt_notify_days = !opt_notify_days;
								// Both notification toggles call NotificationStuff right after
								// flipping their flag so the change applies at once.
								NotificationStuff();

								audio.PlayCue(136, 1.0f, 0, false);

								FlurryLogEvent("PROFILE_MENU", "sub_event", "NOTIFY_DAYS_TOGGLE");
							} break;

							case 4:
							{
								opt_notify_skips = !opt_notify_skips;
								NotificationStuff();

								audio.PlayCue(136, 1.0f, 0, false);

								FlurryLogEvent("PROFILE_MENU", "sub_event", "NOTIFY_SKIP_TOGGLE");
							} break;

							case 5:
							{
								// Flips the mirrored button layout and shows a message naming the
								// layout now in use.
								option_blast_left = !option_blast_left;

								if(option_blast_left)
								{
									ShowSimpleMessageBottom("USING MIRRORED BUTTON LAYOUT", 450, 5.0f);
								}
								else
								{
									ShowSimpleMessageBottom("USING NORMAL BUTTON LAYOUT", 450, 5.0f);
								}

								audio.PlayCue(136, 1.0f, 0, false);

								FlurryLogEvent("PROFILE_MENU", "sub_event", "MIRROR_LAYOUT");
							} break;

							// back
							case 99:
							{
								sub_state = 3;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
								FlurryLogEvent("PROFILE_MENU", "sub_event", "BACK");
							} break;
						}
					}
				} break;
				case 2:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						next_game_state = GameState.GS_RESET_PROGRESS;
						sub_state = 0;
					}
				} break;

				case 3:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						next_game_state = GameState.GS_OPTIONS;
						sub_state = 0;
					}
				} break;
				case 4:
				{
					// Waits half a second, with the starting message already shown, then merges
					// the stored data, runs post-load updating and returns to polling.
					if(state_timer > 0.5f)
					{
						LoadAndMergeCloud();
						UpdatePostLoad();

						ShowSimpleMessageBottom("ICLOUD SYNCHRONIZATION ENABLED", 500, 5.0f);
						sub_state = 1;
					}
				} break;
			}

			MenuUpdate();
		}

		public void ShowSimpleMessageBottom(string s, int w, float timer)
		{
			// Places the message at x 0, 30 units above UI_BOTTOM.
			Vector2 ui_pos = Vector2.zero;
			ui_pos.y = UI_BOTTOM - 30.0f;
			// Removes any existing basic message first, so a new one replaces the old instead of
			// stacking.
			ui_manager[1].DestroyType(UIElementType.BASIC_MESSAGE);

			int ui = ui_manager[1].CreateUIElement(ui_pos, 10999, UIElementType.BASIC_MESSAGE, s, string.Empty, w);
			// The element lifetime is set from timer after creation, overriding any default.
			ui_manager[1].ui_element[ui].death_timer = timer;
		}

		public void CreditsUpdate()
		{
			if(sub_state == 1)
			{
				MouseSelectUpdate();
			}

			Vector2 ui_pos = SCREEN_CENTER;

			state_timer += FRAMETIME_ACTUAL;
			switch(sub_state)
			{
				case 0:
				{
					MouseSelectReset();
					paused = false;
					// ui_credit keeps the credits element index for drag scrolling below.
					ui_credit = ui_manager[1].CreateUIElement(ui_pos, 4000, UIElementType.CREDITS_MENU);
					sub_state = 1;
					// Awards this achievement every time the credits screen opens.
					achieve_manager.AchieveAdd(40);
				} break;

				case 1:
				{
					if(InputPressComplete(99) && menu_selection > -1)
					{
						switch(menu_selection)
						{
							case 99:
							{
								sub_state = 2;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
							} break;
						}
					}

					// Dragging when no item is selected scrolls the credits. 999 marks that there
					// is no previous pointer sample, so the first held frame only records the
					// position.
					if(menu_selection < 0 && InputPressing())
					{
						if(credit_scroll_last != 999)
						{
							// The pointer's vertical movement since last frame, divided by 45, is
							// added to the credits scroll; moving from y 100 to 145 adds 1.
							float amt = mouse_position_ui.y - credit_scroll_last;
							if(ui_credit > -1)
							{
								ui_manager[1].ui_element[ui_credit].anim_state += amt / 45;
							}
							credit_scroll_last = mouse_position_ui.y;
						}
						else
						{
							credit_scroll_last = mouse_position_ui.y;
						}
					}
					else
					{
						// Releasing resets the sentinel so the next drag does not jump by the gap
						// between drags.
						credit_scroll_last = 999;
					}
				} break;
				
				case 2:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						next_game_state = GameState.GS_OPTIONS;
						sub_state = 0;
					}
				} break;

			}

			MenuUpdate();
		}

		public void ResetProgressUpdate()
		{
			if(sub_state == 1)
			{
				MouseSelectUpdate();
			}

			Vector2 ui_pos = SCREEN_CENTER;

			state_timer += FRAMETIME_ACTUAL;
			switch(sub_state)
			{
				case 0:
				{
					MouseSelectReset();
					paused = false;
					
					ui_manager[1].CreateUIElement(ui_pos, 4000, UIElementType.RESET_PROGRESS_MENU);
					sub_state = 1;
				} break;
				
				case 1:
				{
					if(InputPressComplete(99) && menu_selection > -1)
					{
						switch(menu_selection)
						{
							case 99:
							{
								sub_state = 3;
								state_timer = 0;
								
								DestroyAllUI();
								audio.PlayCue(124, 1.0f, 0, false);
							} break;
						}
					}
					
					// Holding item 0 runs a hold timer on FRAMETIME_UI, not FRAMETIME_ACTUAL;
					// letting go resets it to zero.
					if(InputPressing() && menu_selection == 0)
					{
						// wt holds the whole seconds before this frame's increment so crossing a
						// second boundary can be detected.
						int wt = (int)progress_hold_timer;
						progress_hold_timer += FRAMETIME_UI;
						// The data is cleared once the hold passes 5 seconds.
						if(progress_hold_timer > 5)
						{
							audio.PlayCue(124, 1.0f, 0, false);
							ClearData();
						}
						else
						{
							int t = (int)progress_hold_timer;
							// A countdown digit appears only when the whole-second part changes;
							// going from 0.98 to 1.01 shows "1".
							if(t != wt)
							{
								ShowSimpleMessageBottom(t.ToString(), 25, 1.0f); 
							}
						}
					}
					else
					{
						progress_hold_timer = 0;
					}
				} break;
				
				// This screen's back fade uses sub_state 3 and returns to the profile screen.
				case 3:
				{
					overbrighten = state_timer / 1.0f;
					if(state_timer > 1.0f)
					{
						next_game_state = GameState.GS_PROFILE;
						sub_state = 0;
					}
				} break;
			}
			
			MenuUpdate();
		}

		public void NextFeaturedGame()
		{
			// Cycles 0, 1, 2, 0; index 6, which the text lookups accept, is never reached here.
			featured_game = (featured_game + 1) % 3;
		}
		
		public string FeaturedGameName(int idx)
		{
			// Indexes 0, 1, 2 and 6 have text; index 2 matches 0, and any other index falls back
			// to the index 0 text. The three description lookups below follow the same scheme.
			switch(idx)
			{
				// Slydris
				case 0: { return "SLYDRIS"; } break;
				// Inferno
				case 1: { return "INFERNO+"; } break;
				// Slydris Pro
				case 2: { return "SLYDRIS"; } break;
				// Crush
				case 6: { return "CRUSH!"; } break;
			}
			return "SLYDRIS";
		}
		
		public string FeaturedGameDesc0(int idx)
		{
			switch(idx)
			{
				// Slydris
				case 0: { return "ELEGANT & UNIQUE PUZZLER"; } break;
				// Inferno
				case 1: { return "DUAL-STICK RPG-SHOOTER"; } break;
				// Slydris Pro
				case 2: { return "ELEGANT & UNIQUE PUZZLER"; } break;
				// Crush
				case 6: { return "UNIQUE ARCADE PUZZLER"; } break;
			}
			return "ELEGANT & UNIQUE PUZZLER";
		}
		
		public string FeaturedGameDesc1(int idx)
		{
			switch(idx)
			{
				// Slydris
				case 0: { return "\"BEST IOS GAME OF 2012\""; } break;
				// Inferno
				case 1: { return "40 ATMOSPHERIC LEVELS"; } break;
				// Slydris Pro
				case 2: { return "\"BEST IOS GAME OF 2012\""; } break;
				// Crush
				case 6: { return "STYLE, SPEED, & STRATEGY"; } break;
			}
			return "\"BEST IOS GAME OF 2012\"";
		}
		
		public string FeaturedGameDesc2(int idx)
		{
			switch(idx)
			{
				// Slydris
				case 0: { return "- GAMETRAILERS.COM"; } break;
				// Inferno
				case 1: { return "10 POWERFUL UPGRADES"; } break;
				// Slydris Pro
				case 2: { return "- GAMETRAILERS.COM"; } break;
				// Crush
				case 6: { return "3 MODES & 6 POWERS"; } break;
			}
			return "- GAMETRAILERS.COM";
		}

		// Engine affiliate services.
		// Statistics gathering.
		// --------------------------------------------------------

		// Kamcord
		public string KamcordModeName()
		{
			// Checked in priority order: challenge wins, with a prefix when the dark flag is also
			// set; dark alone counts only when no other mode flag is on, and no flag gives the
			// default name.
			if(mode_challenge) { return (mode_dark ? "Night " : "") + "Challenge"; }
			if(mode_relay) { return "Marathon"; }
			if(mode_rush) { return "Gem Rush"; }
			if(mode_speed_run) { return "Time Trial"; }
			if(mode_dark) { return "Night Rescue"; }

			return "Kitten Rescue";
		}

		public string KamcordCats()
		{
			// With two cats, both names are joined; otherwise only the first cat is named.
			if(two_cats)
			{
				return KamcordCat(cat_first) + " and " + KamcordCat(cat_second);
			}
			else
			{
				return KamcordCat(cat_first);
			}
		}
		
		public string KamcordCat(CatType ct)
		{
			// Any CatType not listed gets the fallback name.
			switch(ct)
			{
				case CatType.SHORTHAIR		: { return "Fuzzball"; }
				case CatType.BOBCAT			: { return "Clawdia"; }
				case CatType.CHEETAH		: { return "Bolt"; }
				case CatType.TIGER			: { return "Tygra"; }
				case CatType.SNOW_LEOPARD	: { return "Boing"; }
				case CatType.PANTHER		: { return "Midnight"; }
				case CatType.LION			: { return "Crush"; }
				case CatType.FIRECAT		: { return "Inferno"; }
				default						: { return "Unknown Cat"; }
			}
		}

		public void KamcordSettings()
		{

		}

		// Flurry
		public void FlurryLogEvent(string event_name, string key1, string value1)
		{

		}
		public void FlurryLogEvent(string event_name, string key1, string value1, string key2, string value2)
		{
			
		}
		public void FlurryLogEvent(string event_name, string key1, string value1, string key2, string value2, string key3, string value3)
		{
			
		}
		public void FlurryLogEvent(string event_name, string key1, string value1, string key2, string value2, string key3, string value3, string key4, string value4)
		{
			
		}

		public bool NotCatIntro()
		{
			// Any special mode counts as true; otherwise the current tile's cat availability
			// decides, and no current tile also gives true.
			if(mode_relay || mode_dark || mode_challenge || mode_speed_run || mode_rush)
			{
				return true;
			}

			if(map_cur_tile != null)
			{
				return unlock_manager.IsCatAvailable(map_cur_tile.cat_type);
			}
			else
			{
				return true;
			}
		}
		
		public void MaybeShowTutorialOverlay(TutorialOverlay to, float delay = 0, float death_timer = -1)
		{
			// Creates the overlay only for a DAY tile whose tutorial is unfinished; map_cur_tile
			// is read without a null check, so a current tile must exist. The four variants below
			// differ only in the level type they require.
			if(!map_cur_tile.tutorial_complete && map_cur_tile.level_type == LevelType.DAY)
			{
				int ui = ui_manager[0].CreateUIElement(SCREEN_CENTER, 1000, UIElementType.TUTORIAL_OVERLAY, string.Empty, string.Empty, (int)to);
				// The delay is stored in anim_state4 and death_timer is passed through, with the
				// default -1.
				ui_manager[0].ui_element[ui].anim_state4 = delay;
				ui_manager[0].ui_element[ui].death_timer = death_timer;
			}
		}
		
		public void MaybeShowTutorialOverlayDash(TutorialOverlay to, float delay = 0, float death_timer = -1)
		{
			if(!map_cur_tile.tutorial_complete && map_cur_tile.level_type == LevelType.DASH)
			{
				int ui = ui_manager[0].CreateUIElement(SCREEN_CENTER, 1000, UIElementType.TUTORIAL_OVERLAY, string.Empty, string.Empty, (int)to);
				ui_manager[0].ui_element[ui].anim_state4 = delay;
				ui_manager[0].ui_element[ui].death_timer = death_timer;
			}
		}
		
		public void MaybeShowTutorialOverlayChallenge(TutorialOverlay to, float delay = 0, float death_timer = -1)
		{
			if(!map_cur_tile.tutorial_complete && map_cur_tile.level_type == LevelType.CHALLENGE)
			{
				int ui = ui_manager[0].CreateUIElement(SCREEN_CENTER, 1000, UIElementType.TUTORIAL_OVERLAY, string.Empty, string.Empty, (int)to);
				ui_manager[0].ui_element[ui].anim_state4 = delay;
				ui_manager[0].ui_element[ui].death_timer = death_timer;
			}
		}
		
		public void MaybeShowTutorialOverlayMarathon(TutorialOverlay to, float delay = 0, float death_timer = -1)
		{
			if(!map_cur_tile.tutorial_complete && map_cur_tile.level_type == LevelType.RELAY)
			{
				int ui = ui_manager[0].CreateUIElement(SCREEN_CENTER, 1000, UIElementType.TUTORIAL_OVERLAY, string.Empty, string.Empty, (int)to);
				ui_manager[0].ui_element[ui].anim_state4 = delay;
				ui_manager[0].ui_element[ui].death_timer = death_timer;
			}
		}
		
		public void MaybeShowTutorialOverlayRush(TutorialOverlay to, float delay = 0, float death_timer = -1)
		{
			if(!map_cur_tile.tutorial_complete && map_cur_tile.level_type == LevelType.RUSH)
			{
				int ui = ui_manager[0].CreateUIElement(SCREEN_CENTER, 1000, UIElementType.TUTORIAL_OVERLAY, string.Empty, string.Empty, (int)to);
				ui_manager[0].ui_element[ui].anim_state4 = delay;
				ui_manager[0].ui_element[ui].death_timer = death_timer;
			}
		}
		
		public void KillTutorialOverlay()
		{
			// Removes every tutorial overlay in ui_manager[0], whichever helper created it.
			ui_manager[0].DestroyType(UIElementType.TUTORIAL_OVERLAY);
		}
	}
}
