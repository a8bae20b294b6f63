/*
 * Runs the shared per-frame menu update, loads levels and steps the won/lost screen. Each level
 * loader takes a file name from a per-world, relay, rush or per-cat table and passes it to
 * LoadLevelFile, which records world_num and level_num, optionally clears the level, then loads
 * the foreground and builds chains. WonLostMenu is a state machine on pause_state and pause_timer.
 * State 0 waits half a second and builds the menu. State 1 waits for a confirmed button. Values
 * 100-105 play a one-second brighten, then WonLostLeave picks the next game state and resets the
 * shared state fields.
 */
namespace Ralvelia
{
	public partial class RGame
	{
		// Menu screens
		// ----------------------------------------------

		// per-frame work shared by the menu states
		public void MenuUpdate()
		{
			// Both UI managers update first, then the four particle managers, then the background.
			ui_manager[0].Update();
			ui_manager[1].Update();

			upm_back.Update();
			upm_main.Update();
			upm_spark.Update();
			upm_ring.Update();

			BackgroundUpdate();
		}

		public void DestroyAllUI()
		{
			ui_manager[0].DestroyAll();
			ui_manager[1].DestroyAll();
		}

		public void DestroyAllUIParticles()
		{
			upm_back.DestroyAll();
			upm_main.DestroyAll();
			upm_spark.DestroyAll();
			upm_ring.DestroyAll();
		}

		// Level loading
		// ----------------------------------------------

		public void LoadLevel(int w, int lvl, bool clear)
		{
			// The jagged table is rebuilt on each call: w picks the world (0-4) and lvl the entry
			// in that world's list, so an index outside either throws IndexOutOfRangeException.
			string[][] names = {world0_names, world1_names, world2_names, world3_names, world4_names};
			LoadLevelFile(w, lvl, names[w][lvl], clear);
		}

		public void RelayLoadLevel(int w, int lvl, bool clear)
		{
			string[][] names = {relay0_names, relay1_names, relay2_names, relay3_names, relay4_names};
			LoadLevelFile(w, lvl, names[w][lvl], clear);
		}

		// a world's 1st rush tile plays rush_names, its 2nd rush_names2
		public void RushLoadLevel(int w, int lvl, bool clear)
		{
			// Here lvl only picks the table: 0 uses rush_names and any other value uses
			// rush_names2, and both are indexed by w; for example, w=2 and lvl=1 loads
			// rush_names2[2], and lvl=1 is still stored as level_num.
			LoadLevelFile(w, lvl, (lvl == 0 ? rush_names : rush_names2)[w], clear);
		}

		// the world comes from the level's file name
		public void LoadChallengeLevel(CatType ct, int lvl, out int w, bool clear)
		{
			// Any cat type the switch does not list keeps the firecat table.
			string[] names = challenge_firecat_names;
			switch (ct)
			{
				case CatType.SHORTHAIR		: { names = challenge_shorthair_names; } break;
				case CatType.BOBCAT			: { names = challenge_lynx_names; } break;
				case CatType.CHEETAH		: { names = challenge_cheetah_names; } break;
				case CatType.TIGER			: { names = challenge_tiger_names; } break;
				case CatType.SNOW_LEOPARD	: { names = challenge_snow_names; } break;
				case CatType.PANTHER		: { names = challenge_panther_names; } break;
				case CatType.LION			: { names = challenge_lion_names; } break;
			}

			// The world is read from the chosen name, so the out value is set before the file
			// loads.
			w = GetWorldNumFromName(names[lvl]);
			LoadLevelFile(w, lvl, names[lvl], clear);
		}

		// gameplay's sub_state 0 then sets the mode's filter, goals and camera
		private void LoadLevelFile(int w, int lvl, string name, bool clear)
		{
			world_num = w;
			level_num = lvl;

			// World and level numbers are set even when clear is false.
			if (clear)
			{
				ClearLevel();
			}

			// PostLoadFG and CreateChains run after LoadFG, in that order.
			level_fg.LoadFG(name);
			level_fg.PostLoadFG();

			line_manager.CreateChains();
		}

		// Map progress
		// ----------------------------------------------

		public void UnlockNextTiles(bool anim)
		{
			map_manager.UnlockNextTiles(map_cur_tile);
			map_manager.UpdateWillUnlock(anim);
		}

		public bool NextLevelLocked()
		{
			MapTile mt = map_manager.GetNextLevelTile(map_cur_tile);
			// False when there is no next tile at all; true only when one exists and is still
			// locked.
			return mt != null && !mt.unlocked;
		}

		public bool NoNextLevel(MapTile cur)
		{
			MapTile mt = map_manager.GetNextLevelTile(cur);
			// WonLostLeave uses this to turn Next or Skip into a return to the select screen.
			return mt == null || mt.type != TileType.LEVEL;
		}

		// Won / lost menu
		// ----------------------------------------------

		// gameplay's sub_state 8, each frame; pause_state then holds the chosen button (100-105) while the screen fades
		public void WonLostMenu()
		{
			// The timer grows on every call in every state, so each state change below resets it
			// to 0.
			pause_timer += FRAMETIME_UI;
			switch (pause_state)
			{
				case 0:
				{
					if (pause_timer > 0.5f)
					{
						// Next tiles unlock only on a win of an already complete tile.
						if (won_level && map_cur_tile.complete)
						{
							UnlockNextTiles(true);
						}

						MouseSelectReset();
						ui_manager[0].DestroyAll();
						ui_manager[1].CreateUIElement(SCREEN_CENTER, 4000, won_level ? UIElementType.WON_MENU : UIElementType.LOST_MENU);
						ui_manager[1].CreateUIElement(SCREEN_CENTER, 4500, won_level ? UIElementType.WON_MENU_BUTTONS : UIElementType.LOST_MENU_BUTTONS);
						if (show_wlm_missions)
						{
							// below the menu's backdrop, between its corner buttons
							mission_manager.UpdateMissionAmounts();
							ui_manager[1].CreateUIElement(new UnityEngine.Vector2(0f, UI_BOTTOM - 150f), 4200, UIElementType.MISSIONS);
						}
						pause_state = 1;
					}
				} break;

				case 1:
				{
					// The checks run in order: 1999, then gem cost for 104/105, then attempts for
					// 101, and only then are 100-105 accepted; any other selection is ignored.
					if (InputPressComplete(102) && menu_selection > -1)
					{
						if (menu_selection == 1999)
						{
							PokeKitten();
						}
						else if ((menu_selection == 104 && !TotalGemsEnough(SKIP_COST)) || (menu_selection == 105 && !TotalGemsEnough(RESTART1_COST)))
						{
							audio.PlayCue(138, 1.0f, 0, false);
							ShowSimpleMessageBottom("NOT ENOUGH GEMS", 450, 3.0f);
						}
						else if (menu_selection == 101 && !LevelTilePlayable())
						{
							audio.PlayCue(138, 1.0f, 0, false);
							ShowSimpleMessageBottom("NO ATTEMPTS LEFT", 450, 3.0f);
						}
						else if (menu_selection >= 100 && menu_selection <= 105)
						{
							// 104 skips to the next level, 105 restarts the dash sub-level
							if (menu_selection == 104 || menu_selection == 105)
							{
								TotalGemsSpend(menu_selection == 104 ? SKIP_COST : RESTART1_COST);
								gems_flash = 1.0f;
								audio.PlayCue(139, 1.0f, 0, false);
							}
							// A skip marks the tile passed and unlocks its successors before the
							// screen fades.
							if (menu_selection == 104)
							{
								map_cur_tile.passed = true;
								UnlockNextTiles(true);
							}

							// Only 101 sets restart_all; 105 also restarts but leaves it false.
							restart_all = (menu_selection == 101);
							// Storing the button in pause_state sends the next frames to the
							// default branch.
							pause_state = menu_selection;
							pause_timer = 0;
							DestroyAllUI();
							audio.PlayCue(124, 1.0f, 0, false);
						}
					}
				} break;

				default:
				{
					// The brighten ramps from 0 to 1 over one second; at pause_timer 0.5 it is
					// 0.5.
					overbrighten = pause_timer / 1.0f;
					if (pause_timer > 1.0f)
					{
						WonLostLeave();
					}
				} break;
			}

			won_filter_on = true;
		}

		private void WonLostLeave()
		{
			// Read before pause_state may be rewritten to 102 below.
			returning_from_upgrades = (pause_state == 103);

			// Outside challenge mode this guarantees that case 100/104 below only runs when the
			// next tile exists and is a LEVEL tile, so its num lookup has a tile.
			if ((pause_state == 100 || pause_state == 104) && !mode_challenge && NoNextLevel(map_cur_tile))
			{
				pause_state = 102;
			}

			switch (pause_state)
			{
				case 100:
				case 104:
				{
					if (mode_challenge)
					{
						next_game_state = GameState.GS_CHALLENGE_PRIZE;
					}
					else
					{
						ResetTracer(true);
						LoadLevelTile(map_manager.GetNextLevelTile(map_cur_tile).num);
						next_game_state = GameState.GS_GAMEPLAY;
					}
				} break;

				case 101:
				case 105:
				{
					RestartLevel();
				} break;

				case 102:
				{
					ClearLevel();
					next_game_state = GetSelectGameState();
				} break;

				case 103:
				{
					back_game_state = GameState.GS_GAMEPLAY;
					// sub_state is saved here before the reset below sets it to 0.
					back_sub_state = sub_state;
					next_game_state = GameState.GS_UPGRADES;
				} break;
			}

			// Resetting these fields means the next won/lost screen starts at state 0 with a zero
			// timer.
			sub_state = 0;
			pause_state = 0;
			pause_timer = 0;
			MaybeSaveToDevice(1);
		}
	}
}
