/*
 * Runs the cat-maker screens and the layered drawing for each frame. The cat-maker screens are
 * state machines keyed on sub_state. On each completed press they act on menu_selection: they
 * change the cm_ selection indices, save or load slots, or fade out through overbrighten before
 * setting next_game_state. UpdateCatMakerData rebuilds slot 8 of the cat appearance tables from
 * those indices, using the cma_ palettes and size arrays and the CostumeTex lookups. InitDrawing
 * creates the twelve url render layers, so it must run before LoadBGTextures, LoadStoryTexture,
 * Draw or StoryDraw. Those methods fill each layer between paired StartDrawing and EndDrawing
 * calls, and the CatUILayer methods move the open layer among layers 9, 10 and 11.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Ralvelia
{
    public partial class RGame 
    {
		/// <summary>
		/// Maps the whisker choice to a texture id. Only indexes 1 to 6 have their own entry; 0 and
		/// any other value fall to the default. For example, idx 3 gives 113 and idx 9 gives 115.
		/// </summary>
		public int CostumeTexWhisker(int idx) {
			switch (idx) {
				default:
					return 115;
				case 1:
					return 117;
				case 2:
					return 116;
				case 3:
					return 113;
				case 4:
					return 114;
				case 5:
					return 111;
				case 6:
					return 112;
			}
		}

		/// <summary>
		/// Tail choices 1 to 7 each have their own id; 0 and any unlisted index return the default
		/// 130.
		/// </summary>
		public int CostumeTexTail(int idx) {
			switch (idx) {
				default:
					return 130;
				case 1:
					return 129;
				case 2:
					return 131;
				case 3:
					return 148;
				case 4:
					return 147;
				case 5:
					return 145;
				case 6:
					return 128;
				case 7:
					return 179;
			}
		}

		/// <summary>
		/// Only ear indexes 1 to 3 differ; everything else, including out-of-range values, returns
		/// 153.
		/// </summary>
		public int CostumeTexEar(int idx) {
			switch (idx) {
				default:
					return 153;
				case 1:
					return 55;
				case 2:
					return 152;
				case 3:
					return 151;
			}
		}

		/// <summary>
		/// UpdateCatMakerData feeds cm_tex_paws to both this and CostumeTexLeg, so one paw choice
		/// sets arms and legs together. Index 1 picks the alternate pair and any other value picks
		/// the default.
		/// </summary>
		public int CostumeTexArm(int idx) {
			switch (idx) {
				case 1:
					return 132;
				default:
					return 54;
			}
		}

		/// <summary>
		/// Mirrors CostumeTexArm and must keep the same index meaning, since both read cm_tex_paws.
		/// </summary>
		public int CostumeTexLeg(int idx) {
			switch (idx) {
				case 1:
					return 133;
				default:
					return 53;
			}
		}

		//========================================================================================================================================     

		public void InitCatMaker() {
			// Fills the palettes before building the slots. The six slots match the slot-screen
			// selections 1 to 6, where the active slot is the selection minus 1.
			InitCatMakerColors();
			cm_slots = new CatMakerSlot[6];
			for (int i = 0; i < 6; i++) {
				cm_slots[i] = new CatMakerSlot();
			}
		}

		public void InitCatMakerColors() {
			// The first seven palette entries reuse the built-in body colours in the order
			// 6,5,4,1,2,3,0. Saved colour indexes refer to this order, so changing it changes
			// which colour every existing index picks.
			cma_color_body[0] = k_color_body[6];
			cma_color_body[1] = k_color_body[5];
			cma_color_body[2] = k_color_body[4];
			cma_color_body[3] = k_color_body[1];
			cma_color_body[4] = k_color_body[2];
			cma_color_body[5] = k_color_body[3];
			cma_color_body[6] = k_color_body[0];
		
			// Entries 7 to 11 are extra colours written as 0 to 255 RGB and divided by 255 into
			// Unity's 0 to 1 range.
			cma_color_body[7] = new Color(160f / 255f, 110f / 255f, 50f / 255f);
			cma_color_body[8] = new Color(225f / 255f, 125f / 255f, 180f / 255f);
			cma_color_body[9] = new Color(121f / 255f, 90f / 255f, 232f / 255f);
			cma_color_body[10] = new Color(136f / 255f, 196f / 255f, 103f / 255f);
			cma_color_body[11] = new Color(232f / 255f, 205f / 255f, 155f / 255f);

			// Uses the same 6,5,4,1,2,3,0 reordering as the body palette, so a given index lines
			// up across both palettes.
			cma_color_pattern[0] = k_color_overlay[6];
			cma_color_pattern[1] = k_color_overlay[5];
			cma_color_pattern[2] = k_color_overlay[4];
			cma_color_pattern[3] = k_color_overlay[1];
			cma_color_pattern[4] = k_color_overlay[2];
			cma_color_pattern[5] = k_color_overlay[3];
			cma_color_pattern[6] = k_color_overlay[0];

			cma_color_pattern[7] = new Color(215f / 255f, 165f / 255f, 105f / 255f);
			cma_color_pattern[8] = new Color(180f / 255f, 75f / 255f, 130f / 255f);
			cma_color_pattern[9] = new Color(91f / 255f, 60f / 255f, 187f / 255f);
			cma_color_pattern[10] = new Color(172f / 255f, 235f / 255f, 133f / 255f);
			cma_color_pattern[11] = new Color(185f / 255f, 172f / 255f, 132f / 255f);

			// Same reordering as the other palettes; entries 7 to 11 are built from hue,
			// saturation and brightness, each in 0 to 1.
			cma_color_eyes[0] = k_color_eye[6];
			cma_color_eyes[1] = k_color_eye[5];
			cma_color_eyes[2] = k_color_eye[4];
			cma_color_eyes[3] = k_color_eye[1];
			cma_color_eyes[4] = k_color_eye[2];
			cma_color_eyes[5] = k_color_eye[3];
			cma_color_eyes[6] = k_color_eye[0];

			cma_color_eyes[7] = HSBColor.ConvertToColor(0, 0, 0.7f); // silver.
			cma_color_eyes[8] = HSBColor.ConvertToColor(0, 0, 0.4f); // dark silver.
			cma_color_eyes[9] = HSBColor.ConvertToColor(0.9f, 0.5f, 1f); // raspberry red
			cma_color_eyes[10] = HSBColor.ConvertToColor(0.17f, 0.9f, 1f); // gold
			cma_color_eyes[11] = HSBColor.ConvertToColor(0.09f, 0.7f, 0.6f); // burnt umber
		}

		public void UpdateCatMakerData() {
			// Counts every rebuild, including the one on entering the screen. Sub-state 2 rounds
			// the count with RoundIt, reports it and resets it when the player backs out.
			cm_edits++;
			// Body and pattern indexes share one combined 0 to 23 range. Values 0 to 11 read the
			// body palette and 12 to 23 read the pattern palette shifted by 12, so either part can
			// take a colour from either palette. For example, cm_cidx_body 14 gives
			// cma_color_pattern[2], while 5 gives cma_color_body[5].
			k_color_body[8] = (cm_cidx_body >= 12 ? cma_color_pattern[cm_cidx_body - 12] : cma_color_body[cm_cidx_body]);
			k_color_overlay[8] = (cm_cidx_pattern >= 12 ? cma_color_pattern[cm_cidx_pattern - 12] : cma_color_body[cm_cidx_pattern]);
			k_color_eye[8] = cma_color_eyes[cm_cidx_eyes];
			// Shine has no picker of its own; it follows the body colour, moved 60% of the way to
			// white.
			k_color_shine[8] = Color.Lerp(k_color_body[8], C_white, 0.6f);

			// Slot 8 of each k_ table is written only from the cm_ selections, so this method can
			// be rerun at any time to rebuild the custom cat.
			k_arm_tex[8] = CostumeTexArm(cm_tex_paws);
			k_leg_tex[8] = CostumeTexLeg(cm_tex_paws);
			k_ear_tex[8] = CostumeTexEar(cm_tex_ears);
			k_fur_tex[8] = CostumeTexBody(cm_tex_body);
			k_overlay[8] = CostumeTexPattern(cm_tex_pattern);
			k_nose_tex[8] = CostumeTexWhisker(cm_tex_whiskers);
			k_tail_tex[8] = CostumeTexTail(cm_tex_tail);

			// The body size index drives both size and pitch, so cma_sz_pitch must be at least as
			// long as cma_sz_body.
			k_cat_size[8] = cma_sz_body[cm_sz_body];
			k_general_pitch[8] = cma_sz_pitch[cm_sz_body];
			k_fur_scale[8] = cma_sz_fur[cm_sz_fur];
			k_size_mod[8] = 1f;

			k_tail_stretch[8] = cma_sz_length[cm_sz_length];
			k_tail_thickness[8] = cma_sz_thick[cm_sz_thick];
		}

		/// <summary>
		/// Sub-state 0 sets up and moves straight to 1, and 1 handles input. Sub-states 2, 3 and 4
		/// fade for one second, then set next_game_state and reset sub_state to 0, so the next
		/// screen starts at its own setup.
		/// </summary>
		public void CatMakerUpdate() {
			// The pointer is only tracked while the screen is interactive, so setup and fades
			// ignore it.
			if (sub_state == 1) {
				MouseSelectUpdate();
			}
			Vector2 center_pos = SCREEN_CENTER;
			// state_timer adds real frame time; the fade states compare it against one second.
			state_timer += FRAMETIME_ACTUAL;
			switch (sub_state) {
				case 0:
					// Rebuilds slot 8 before the main UI element is created, so the cat shows the
					// current selections from the first frame.
					cat_anim_ui[8].StartTeleportIn(9f * 1f / 15f, 1.2f);
					UpdateCatMakerData();
					MouseSelectReset();
					paused = false;
					ui_manager[1].CreateUIElement(center_pos, 4000, UIElementType.CAT_MAKER_MAIN);
					sub_state = 1;
					break;
				case 1:
					// While the UI is hidden, pressing the cat (1999) pokes it; any other
					// completed press shows the UI again.
					if (cm_hide_ui) {
						if (InputPressComplete()) {
							if (menu_selection == 1999) {
								cat_anim_ui[8].PlayPokeAnim();
								FlurryLogEvent("POKE_CAT", "cat", GetCatName(tutorial_cat), "where", "CATMAKER");
							} else {
								cm_hide_ui = !cm_hide_ui;
								audio.PlayCue(136);
							}
						}
					}
					else if (InputPressComplete() && menu_selection > -1) {
						// Selection ranges: 0 to 5 are top-level actions, 10 to 15 cycle textures,
						// 20 to 22 open a colour picker, 30 to 33 cycle sizes, 99 goes back, 100
						// to 159 are colours, 200 to 202 pick an editor tab and 1999 is the cat.
						switch (menu_selection) {
							case 0:
								// Each action from 0 to 5 first saves the active slot, so the
								// current edits are stored before leaving or toggling. Action 0
								// fades toward the slots screen (state 4) and action 1 fades
								// toward upgrades (state 3).
								SaveCatMakerSlot(cm_slot_active);
								sub_state = 4;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124);
								break;
							case 1:
								SaveCatMakerSlot(cm_slot_active);
								sub_state = 3;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124);
								break;
							case 2:
								SaveCatMakerSlot(cm_slot_active);
								cm_costume = !cm_costume;
								audio.PlayCue(136);
								break;
							case 3:
								SaveCatMakerSlot(cm_slot_active);
								cm_hide_ui = !cm_hide_ui;
								audio.PlayCue(136);
								break;
							case 4:
								SaveCatMakerSlot(cm_slot_active);
								NextBackground();
								audio.PlayCue(124);
								break;
							case 5:
								SaveCatMakerSlot(cm_slot_active);
								break;

							case 10:
								// Each texture cycle wraps with a modulo of its count; for
								// example, with cmx_tex_body 4, index 3 steps to 0.
								cm_tex_body = (cm_tex_body + 1) % cmx_tex_body;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;
							case 11:
								cm_tex_pattern = (cm_tex_pattern + 1) % cmx_tex_pattern;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;
							case 12:
								cm_tex_tail = (cm_tex_tail + 1) % cmx_tex_tail;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;
							case 13:
								cm_tex_whiskers = (cm_tex_whiskers + 1) % cmx_tex_whiskers;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;
							case 14:
								cm_tex_ears = (cm_tex_ears + 1) % cmx_tex_ears;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;
							case 15:
								cm_tex_paws = (cm_tex_paws + 1) % cmx_tex_paws;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;

							case 20:
								// cm_show_colors tells the colour branch below which index to
								// write: 2 writes the body index, 1 means the eye colours, and any
								// other value writes the pattern index.
								cm_show_colors = 2; // body
								audio.PlayCue(124);
								break;
							case 21:
								cm_show_colors = 3; // fur
								audio.PlayCue(124);
								break;
							case 22:
								cm_show_colors = 1; // eyes
								audio.PlayCue(124);
								break;

							case 30:
								// Sizes wrap on the array length, so the index UpdateCatMakerData
								// reads always stays inside the array.
								cm_sz_body = (cm_sz_body + 1) % cma_sz_body.Length;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;
							case 31:
								cm_sz_fur = (cm_sz_fur + 1) % cma_sz_fur.Length;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;
							case 32:
								cm_sz_length = (cm_sz_length + 1) % cma_sz_length.Length;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;
							case 33:
								cm_sz_thick = (cm_sz_thick + 1) % cma_sz_thick.Length;
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;

							case 99:
								sub_state = 2;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124);
								break;

							case 200:
							case 201:
							case 202:
								// Maps 200 to 202 onto editor 0 to 2 and closes any open colour
								// picker.
								cm_active_editor = menu_selection - 200;
								cm_show_colors = 0;
								audio.PlayCue(124);
								break;

							case 1999:
								cat_anim_ui[8].PlayPokeAnim();
								FlurryLogEvent("POKE_CAT", "cat", GetCatName(tutorial_cat), "where", "CATMAKER");
								break;	

							default:
								// colors:
								if (menu_selection >= 100 && menu_selection < 120) {
									if (cm_show_colors == 2) {
										cm_cidx_body = menu_selection - 100;
									} else {
										cm_cidx_pattern = menu_selection - 100;
									}
								} else if (menu_selection >= 120 && menu_selection < 140) {
									if (cm_show_colors == 2) {
										cm_cidx_body = menu_selection - 120 + 12;
									} else {
										cm_cidx_pattern = menu_selection - 120 + 12;
									}
								} else if (menu_selection >= 140 && menu_selection < 160) {
									cm_cidx_eyes = menu_selection - 140;
								}
								UpdateCatMakerData();
								audio.PlayCue(136);
								break;
						}
					}
					break;
				case 2:
					// overbrighten rises from 0 to 1 over the second. Draw squares it for the
					// overlay alpha, so the white fade starts slowly and then speeds up.
					overbrighten = (state_timer) / 1f;
					if (state_timer > 1f) {
						// The edit count is bucketed before it is sent, then zeroed so the next
						// visit counts from zero.
						int cm_edits_r = RoundIt(cm_edits);
						FlurryLogEvent("CATMAKER", "sub_event", "BACK", "edits", cm_edits_r.ToString());
						cm_edits = 0;
						DestroyAllUIParticles();
						MaybeSaveToDevice(10);
						next_game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
					}
					break;
				case 3:
					overbrighten = (state_timer) / 1f;
					if (state_timer > 1f) {
						FlurryLogEvent("CATMAKER", "sub_event", "GO_COSTUMES");
						DestroyAllUIParticles();
						// back_game_state is set to the cat maker so the upgrades screen has this
						// screen as its return target.
						active_column = 1;
						back_game_state = GameState.GS_CATMAKER;
						next_game_state = GameState.GS_UPGRADES;
						sub_state = 0;
					}
					break;
				case 4:
					overbrighten = (state_timer) / 1f;
					if (state_timer > 1f) {
						FlurryLogEvent("CATMAKER", "sub_event", "GO_SLOTS");
						DestroyAllUIParticles();	
						sub_state = 0;	
						next_game_state = GameState.GS_CATMAKER_SLOTS;
					}
					break;
			}
			MenuUpdate();
		}

		// save game, switch slots, back.		   
		public void CatMakerSlotsUpdate() {
			if (sub_state == 1) {
				MouseSelectUpdate();
			}
			Vector2 center_pos = SCREEN_CENTER;
			state_timer += FRAMETIME_ACTUAL;
			switch (sub_state) {
				case 0:
					MouseSelectReset();
					paused = false;
					ui_manager[1].CreateUIElement(center_pos, 4000, UIElementType.CAT_MAKER_SLOTS);
					sub_state = 1;
					break;
				case 1:
					if (InputPressComplete() && menu_selection > -1) {
						switch(menu_selection) {
							case 1:
							case 2:
							case 3:
							case 4:
							case 5:
							case 6:
								// Picking the slot that is already active only plays the cue.
								// Otherwise the old slot is saved before cm_slot_active changes,
								// so its edits persist.
								if (menu_selection-1 != cm_slot_active) {
									SaveCatMakerSlot(cm_slot_active);
									cm_slot_active = menu_selection-1;
									sub_state = 3;
									state_timer = 0f;
									// The cat is hidden at once, and state 3 waits 0.25 s before
									// loading, so the appearance changes while the cat is not
									// visible.
									cat_anim_ui[8].InstantTeleport();
								}
								audio.PlayCue(124);
								break;

							case 99:
								sub_state = 2;
								state_timer = 0;
								DestroyAllUI();
								audio.PlayCue(124);
								break;

							case 1999:
								cat_anim_ui[8].PlayPokeAnim();
								FlurryLogEvent("POKE_CAT", "cat", GetCatName(tutorial_cat), "where", "CATMAKER_SLOTS");
								break;	
						}
					}
					break;
				case 2:
					overbrighten = (state_timer) / 1f;
					if (state_timer > 1f) {
						FlurryLogEvent("CATMAKER", "sub_event", "SLOT_BACK");
						DestroyAllUIParticles();	
						next_game_state = GameState.GS_CATMAKER;
						sub_state = 0;
					}
					break;
				case 3:
					if (state_timer > 0.25f) {
						cat_anim_ui[8].StartTeleportIn(0.1f, 0.15f);
						// Loading must come before UpdateCatMakerData, because slot 8 is rebuilt
						// from the cm_ values that the load sets.
						LoadCatMakerSlot(cm_slot_active);
						UpdateCatMakerData();
						sub_state = 1;
						state_timer = 0;
					}
					break;
				case 41:
					 // Holds the screen, with no input handled, until WaitForTransaction returns
					 // true, then goes back to sub-state 1.
					 if (WaitForTransaction()) {
						sub_state = 1; 
					 }
					break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Buckets get coarser as the value grows. Below 10 the value is returned exactly,
		/// including negatives. Up to 49 it drops to a multiple of 5 (37 gives 35), up to 199 to
		/// tens (137 gives 130), up to 999 to 25s (612 gives 600) and up to 9999 to hundreds (4321
		/// gives 4300).
		/// </summary>
		public int RoundIt(int v) {
			if (v < 10) { return v; }
			if (v < 50) { return (v/5)*5; }
			if (v < 200) { return (v/10)*10; }
			if (v < 1000) { return (v/25)*25; }

			// rounding in this range, potential troll-level, return even number of hundreds.
			if (v < 10000) { return (v/100)*100; }
			
			// long tail, return 10k minimum.
			return 10000;
		}

		public void NextBackground() {
			// World 0 to 3 plus 4 when dark forms an index from 0 to 7. It steps by one and wraps
			// within the count of unlocked starlocks, capped at 8. For example, world 2 dark is 6;
			// with 8 unlocked it becomes 7, which is world 3 dark. From index 4 with 5 unlocked it
			// wraps to 0, which is world 0 light.
			int num_starlocks = Mathf.Min(8, HighestStarlockIndex());
			int bg_index = world_num + (mode_dark ? 4 : 0);
			bg_index = (bg_index + 1) % num_starlocks;
			world_num = (bg_index % 4);
			mode_dark = (bg_index > 3);
			// LoadBGTextures returns early when world and dark mode are unchanged.
			LoadBGTextures();
		}

		/// <summary>
		/// Returns the largest tile index plus 2 among alive, unlocked STARLOCK tiles, or 0 if
		/// there are none. For example, a highest index of 3 gives 5.
		/// </summary>
		public int HighestStarlockIndex() {
			int ret = 0;
			for (int i = 0; i < MapManager.MAX_TILES; i++) {
				if (map_manager.tile[i].alive &&  map_manager.tile[i].unlocked) {
					if (map_manager.tile[i].type == TileType.STARLOCK) {
						ret = Mathf.Max(ret, map_manager.tile[i].index + 2);
					}
				}
			}
			return ret;
		}

		public void InitDrawing() {
			// Each layer starts at 16 quads minimum and step, 1 step, and no tile or atlas. The
			// switch then overrides these per index, and the overrides must stay before
			// InitRenderLayer(i), which receives them.
			url = new UnityRenderLayer[12];
			for (int i = 0; i < 12; i++) {
				url[i] = game_manager.render_layer_script[i];
				url[i].material = game_manager.default_material;
				url[i].X_QUADS_MIN = 16;
				url[i].X_QUADS_STEP = 16;
				url[i].X_STEPS = 1;
				url[i].tile_index = -1;
				url[i].atlas_index = -1;
				switch(i) {
					// Layers 0 to 2 are small sky layers; layer 7 uses atlas 0; layers 8 and 10
					// are UI overlays on atlas 1; layers 9 and 11 are UI overlays on atlas 0.
					case 0:
					case 1:
					case 2:
						url[i].X_QUADS_MIN = 2;
						url[i].X_QUADS_STEP = 2;
						url[i].X_STEPS = 2;
						url[i].SetSkyLayer();
						break;
					case 3:
					case 6:
						url[i].X_QUADS_MIN = 64;
						url[i].X_QUADS_STEP = 64;
						url[i].X_STEPS = 8;
						break;
					case 4:
					case 5:
						url[i].X_QUADS_MIN = 64;
						url[i].X_QUADS_STEP = 64;
						url[i].X_STEPS = 16;
						break;
					case 7:
						url[i].X_QUADS_MIN = 128;
						url[i].X_QUADS_STEP = 128;
						url[i].X_STEPS = 40;
						url[i].atlas_index = 0;
						break;
					case 8:
					case 10:
						url[i].X_QUADS_MIN = 128;
						url[i].X_QUADS_STEP = 128;
						url[i].X_STEPS = 32;
						url[i].SetOverlayLayer();
						url[i].atlas_index = 1;
						url[i].ui_layer = true;
						break;
					case 9:
					case 11:
						url[i].X_QUADS_MIN = 128;
						url[i].X_QUADS_STEP = 128;
						url[i].X_STEPS = 8;
						url[i].SetOverlayLayer();
						url[i].atlas_index = 0;
						url[i].ui_layer = true;
						break;
				}
				url[i].InitRenderLayer(i);
			}

			// Starts the story camera on a white background; LoadStoryTexture later switches it to
			// black.
			game_manager.camera_script.story_camera.camera.backgroundColor = C_white;
			InitAdditionalDrawing();
		}

		public void LoadBGTextures(bool force_reload = false) {
			// The world and dark mode are cached in prev_bg_tex and prev_bg_night to skip
			// redundant loads; force_reload bypasses the cache. DrawBGLayer1 and DrawBGLayer2 draw
			// nothing while prev_bg_tex is negative.
			if (world_num == prev_bg_tex && mode_dark == prev_bg_night && !force_reload) { return; }

			prev_bg_night = mode_dark;
			prev_bg_tex = world_num;

			// The prefix is "N" for dark or "W" for light, followed by the world number counted
			// from 1. For example, world_num 1 in dark mode gives "N2", so layer 0 loads "N2BG".
			string pf = (mode_dark ? "N" : "W")+(world_num+1).ToString();
			game_manager.SetTextureByName(url[0], null, pf+"BG");
			game_manager.SetTextureByName(url[1], null, pf+"SCROLL1");
			game_manager.SetTextureByName(url[2], null, pf+"SCROLL2");
			game_manager.SetTextureByName(url[4], null, pf+"WALL");
			game_manager.SetTextureByName(url[5], null, pf+"GROUND");

			// fg decs.
			int atlas_id = world_num + 2;

			pf = "GameAtlas"+atlas_id.ToString();
			game_manager.SetTextureByName(url[3], url[6], pf, true, true, false);

			DEC_TEXTURES = atlas[atlas_id].num_entries;

			url[3].atlas_index = atlas_id;
			url[6].atlas_index = atlas_id;

			// LoadStoryTexture switches layers 1 and 3 to story mode, so a forced reload puts them
			// back into sky and game mode.
			if (force_reload) {
				url[1].SetSkyLayer();
				url[3].SetGameLayer();
			}

			// Releases assets left unreferenced after the texture swap.
			Resources.UnloadUnusedAssets();
		}

		public void LoadStoryTexture(int idx) {
			// Only layers 1 and 3 receive story textures. The atlas name is "GameAtlas1" followed
			// by idx, so idx 2 gives "GameAtlas12", while atlas_index is set to idx itself.
			game_manager.SetTextureByName(url[1], null, "STORY_BG", false, false, true);

			string pf = "GameAtlas1"+idx.ToString();
			game_manager.SetTextureByName(url[3], null, pf, false, false, true);

			url[3].atlas_index = idx;
			url[1].SetStoryLayer();
			url[3].SetStoryLayer();

			Resources.UnloadUnusedAssets();

			game_manager.camera_script.story_camera.camera.backgroundColor = C_black;
		}

		//=====================================================================================================================================

		public void StoryDraw() {
			// 0 sky
			StartDrawing(url[0]);
			// Every layer is opened and closed each frame, even the empty ones. The backdrop and
			// story objects are drawn only in sub-states 1 and 4.
			EndDrawing();
			
			// 1 scrolling1
			float bg_size = 960f;
			StartDrawing(url[1]);
			if (sub_state == 1 || sub_state == 4) {
				// The UVs take the full width and the middle 0.15 to 0.85 of the height. The quad
				// is about 1286 by 640, centred on the origin.
				Vector2[] bg_uv = new Vector2[4];
				bg_uv[0].x = 0f;
				bg_uv[0].y = 0.85f;

				bg_uv[1].x = 0f;
				bg_uv[1].y = 0.15f;

				bg_uv[2].x = 1f;
				bg_uv[2].y = 0.15f;

				bg_uv[3].x = 1f;
				bg_uv[3].y = 0.85f;
				DrawTileUV(Vector2.zero, bg_size * 1.34f, bg_size * 0.666667f, C_white, 1f, bg_uv);
			}
			EndDrawing();
			
			// 2 scrolling 2
			StartDrawing(url[2]);
			EndDrawing();

			// 3 deco + objects
			StartDrawing(url[3], true);
			if (sub_state == 1 || sub_state == 4) {
				story_manager.Draw();
			}
			EndDrawing();

			// 4 walls
			StartDrawing(url[4]);
			EndDrawing();

			// 5 sockets
			StartDrawing(url[5]);
			EndDrawing();

			// 6 ground
			StartDrawing(url[6]);
			EndDrawing();

			// cat 7
			StartDrawing(url[7]);
			EndDrawing();

			// 8 ui under 1
			StartDrawing(url[8]);
			DrawUIPause();
			EndDrawing();

			// cat 10
			StartDrawing(url[10]);
			EndDrawing();

			// 9 ui under 2
			StartDrawing(url[9]);
			EndDrawing();

			// 11 tutorial controllers
			StartDrawing(url[11]);

			if (overbrighten > 0f) {
				// The alpha is overbrighten squared; for example, 0.5 gives 0.25.
				DrawQuadUI(SCREEN_CENTER, 800f, 400f, C_white, overbrighten*overbrighten, 52);
			}
			EndDrawing();
		}

		//=====================================================================================================================================

		public void Draw() {
			// 0 sky
			StartDrawing(url[0]);
			// Layers are filled in the fixed order 0 to 8, and the CatUILayer methods then route
			// drawing among 9, 10 and 11. Each StartDrawing needs a matching EndDrawing before the
			// next layer opens.
			DrawBGSky();
			EndDrawing();

			// 1 scrolling 1
			StartDrawing(url[1]);
			DrawBGLayer1();
			EndDrawing();
			
			// 2 scrolling 2
			StartDrawing(url[2]);
			DrawBGLayer2();
			EndDrawing();

			// 3 deco
			StartDrawing(url[3]);
			DrawBGDecorators();
			EndDrawing();

			// 4 walls
			StartDrawing(url[4]);
			// Levels with built geometry draw its polygons; levels without any fall back to
			// drawing collision lines.
			if (level_fg.fg_geometry.num_polys > 0) {
				DrawRenderGeometryRaw(level_fg.fg_geometry);
			} else {
				// coll lines for old levels.
				DrawCollisionLines();
			}
			EndDrawing();

			// 5 sockets. 
			StartDrawing(url[5]);
			DrawRGEdges(level_fg.fg_geometry);
			EndDrawing();

			// 6 ground
			StartDrawing(url[6]);
			DrawFGDecorators();
			EndDrawing();

			// 7 sprites + entities
			StartDrawing(url[7]);
			// Font 1 is used for the world-space sprite layer; layer 8 switches to font 2.
			cur_font = font[1];

			DrawTracer();
			DrawParticles1();
			DrawProps();
			DrawItems();
			DrawParticles2();
			DrawScorePopup();
			DrawKittens();
			DrawParticles3();
			DrawCats();
			DrawFloaters();

			// Editor overlays are drawn into the same sprite layer, after the cats.
			if (game_state == GameState.GS_EDITOR_PROP) {
				DrawPropEditor();
			} else if (game_state == GameState.GS_EDITOR_BG) {
				DrawBGEditor();
			} else if (game_state == GameState.GS_EDITOR_LEVEL) {
				DrawLevelEditor();
			}
			
			EndDrawing();

			// These per-frame flags are cleared before layer 8 opens. CatUILayerStart advances
			// cat_ui_layer, and CatUILayerFinal and CatUILayerEnd read it.
			cat_ui_layer = 0;
			cat_tail_processed = false;
			ui_particles_drawn = false;

			// 8 ui under 1
			StartDrawing(url[8]);
			cur_font = font[2];
			if (!hide_all_ui) {
				// ui fixed size. 
				// screen-size darkener
				if (pause_overlay > 0f) {
					// The darkener is stronger in dark mode: pause_overlay times 0.35 instead of
					// 0.275.
					DrawQuadUI(SCREEN_CENTER, 800f, 400f, C_ui_pause, pause_overlay * (mode_dark ? 0.35f : 0.275f), 0);
				}
				DrawUIFront();
				DrawUIPause();

				if (Application.isEditor && Input.GetMouseButton(0)) {
					// mouse pointer.
					DrawMouseCursor();
				}
			}
			show_pusher_delay = show_pusher;

			// catui processed. flag that so there's no double draw.
			CatUILayerFinal();

			// "SAVING" fades with save_fade times overbrighten, and save_fade only counts down
			// while the white fade is showing.
			if (overbrighten > 0f) {
				DrawQuadUI(SCREEN_CENTER, 800f, 400f, C_white, overbrighten*overbrighten, 52);
				if (save_fade > 0f) {
					Color save_color = C_white;
					save_color.a = save_fade * overbrighten;
					DrawStringShadowed2("SAVING", Vector2.up * (UI_BOTTOM - 20f), 13f, save_color);
					save_fade -= FRAMETIME_DRAW;
				}
			}
			
			if (store_connecting) {
				Color store_con_color = C_black;
				store_con_color.a = 0.8f;
				// While store_connecting is set, a translucent black bar with "CONNECTING..." is
				// drawn near the centre.
				DrawQuadBarHorizontal(Vector2.zero, 30f, 30f, 250f, store_con_color, 7);
				DrawStringShadowed2("CONNECTING...", Vector2.up * 3f, 16f, C_white);
			}

			if (draw_debug) {
				DrawDebug();
			}

			// Closes whichever layer CatUILayerFinal left open.
			EndDrawing();
		}

		/// <summary>
		/// The first call closes the current layer and opens layer 9, the second opens layer 11,
		/// and later calls change nothing. The counter stops at 2.
		/// </summary>
		public void CatUILayerStart() {
			if (cat_ui_layer == 0) {
				EndDrawing();
				StartDrawing(url[9]);
				cur_font = font[1];
			} else if (cat_ui_layer == 1) {
				EndDrawing();
				StartDrawing(url[11]);
				cur_font = font[1];
			} else {
				// do nothing, cat someday will be under both.
			}
			cat_ui_layer = Mathf.Min(cat_ui_layer + 1, 2);
		}

		/// <summary>
		/// If no cat UI started this frame, layers 9 and 10 are opened and closed empty and layer
		/// 11 is left open for the rest of Draw. Otherwise the layer sequence advances one step.
		/// </summary>
		public void CatUILayerFinal() {
			if (cat_ui_layer == 0) {
				EndDrawing();
				StartDrawing(url[9]);
				EndDrawing();
				StartDrawing(url[10]);
				EndDrawing();
				StartDrawing(url[11]);						
				cur_font = font[1];
			} else {
				CatUILayerStart();
			}
		}

		/// <summary>
		/// Only acts after exactly one CatUILayerStart: it moves from layer 9 to layer 10 and
		/// switches to font 2.
		/// </summary>
		public void CatUILayerEnd() {
			if (cat_ui_layer == 1) {
				EndDrawing();
				StartDrawing(url[10]);
				cur_font = font[2];
			} else {
				// do nothing, cat someday will be under both.
			}
		}

		/// <summary>
		/// Stores the camera centre offset relative to the view size, clamped to ±0.5 and
		/// multiplied by camera.scale capped at 1; DrawBGLayer1 and DrawBGLayer2 reuse it. For
		/// example, a view width of 200 with an offset of 50 gives 0.25, which halves to 0.125 at
		/// scale 0.5. The floors of 120 and 100 keep the divisor from getting small.
		/// </summary>
		public void DrawBGSky() {
			float bg_bias;
			float bg_range = UnityManager.screen_narrow ? 400f : 260f;
			float bg_width = Mathf.Max(camera.real_right - camera.real_left, 120f);
			float bg_center_x = (camera.real_left + camera.real_right) * 0.5f;
			bg_rel_pos_x = Mathf.Clamp((bg_center_x - camera.screen_center.x) / bg_width, -0.5f, 0.5f) * Mathf.Min(1f, camera.scale);

			float bg_height = Mathf.Max(camera.real_bottom - camera.real_top, 100f);
			float bg_center_y = (camera.real_top + camera.real_bottom) * 0.5f;
			bg_rel_pos_y = Mathf.Clamp((bg_center_y - camera.screen_center.y) / bg_height, -0.5f, 0.5f) * Mathf.Min(1f, camera.scale);

			// late moment zone/screed sky movement reset, don't even bother...
			if (UnityManager.screen_wide) {
				bg_bias = 0f;
			} else {
				// The sky shifts by up to half the range; on narrow screens that is ±200.
				bg_bias = bg_rel_pos_x * bg_range;
			}

			DrawTileFull(Vector2.up * -50f + Vector2.right * bg_bias, 433f * 2f, 433f, C_white, 1f);
		}

		public void DrawBGLayer1() {
			if (prev_bg_tex < 0) {
				return;
			}
		
			// The texture shifts by 2.5 times the relative position across a UV span of 4. When
			// scrolling_hack_on is set, a time-driven drift of -0.0125 per second replaces the
			// shift, and modulo 1 keeps it within (-1, 1).
			float bg_uvrel_x = 2.5f * bg_rel_pos_x;
			if (scrolling_hack_on) {
				scrolling_hack1 = (scrolling_hack1 - FRAMETIME_DRAW * 0.0125f) % 1f;
				bg_uvrel_x = scrolling_hack1;
			}

			// texture draw type 2
			Vector2[] bg_uv = new Vector2[4];
			bg_uv[0].x = -bg_uvrel_x;
			bg_uv[0].y = 0.995f;

			bg_uv[1].x = -bg_uvrel_x;
			bg_uv[1].y = 0.005f;

			bg_uv[2].x = 4f - bg_uvrel_x;
			bg_uv[2].y = 0.005f;

			bg_uv[3].x = 4f - bg_uvrel_x;
			bg_uv[3].y = 0.995f;

			float bg_deltay = 300f * bg_rel_pos_y;
			// The size grows from 0.95 at camera scale 0 to 1.0 at scale 1.
			float bg_scale2 = 0.95f + camera.scale * 0.05f;
			DrawTileUV(Vector2.up * (scroll1_offset[prev_bg_tex] + bg_deltay), 960f * bg_scale2, 240f * bg_scale2, C_white, 1f, bg_uv);
		}

		public void DrawBGLayer2() {
			if (prev_bg_tex < 0) {
				return;
			}

			// Compared with layer 1, this layer drifts twice as fast, moves twice as far
			// vertically, covers half the UV span and scales more with the camera.
			float bg_uvrel_x = 2.5f * bg_rel_pos_x;
			if (scrolling_hack_on) {
				scrolling_hack2 = (scrolling_hack2 - FRAMETIME_DRAW * 0.025f) % 1f;
				bg_uvrel_x = scrolling_hack2;
			}

			// texture draw type 2
			Vector2[] bg_uv = new Vector2[4];
			bg_uv[0].x = -bg_uvrel_x;
			bg_uv[0].y = 0.9975f;

			bg_uv[1].x = -bg_uvrel_x;
			bg_uv[1].y = 0.0025f;

			bg_uv[2].x = 2f - bg_uvrel_x;
			bg_uv[2].y = 0.0025f;

			bg_uv[3].x = 2f - bg_uvrel_x;
			bg_uv[3].y = 0.9975f;

			float bg_deltay = 600f * bg_rel_pos_y;
			float bg_scale2 = 0.95f + camera.scale * 0.1f;
			DrawTileUV(Vector2.up * (scroll2_offset[prev_bg_tex] + bg_deltay), 960f * bg_scale2, 480f * bg_scale2, C_white, 1f, bg_uv);
		}

		public void DrawBGDecorators() {
			// d_pulse advances 0.75 per draw-second and wraps at DEGREES_360. rot_offset swings
			// between 0 and 0.035, and scl_y swings between -0.1 and 0.1 from cos(4·d_pulse).
			d_pulse = (d_pulse + FRAMETIME_DRAW * 0.75f ) % DEGREES_360;
			d_pulse_out = .5f + .5f * Mathf.Cos( d_pulse );
			d_pulse2 = (d_pulse2 + FRAMETIME_DRAW * 3f) % DEGREES_360;
			d_pulse_out2 = Mathf.Cos( d_pulse*4f );
			rot_offset = d_pulse_out * 0.035f;
			scl_y = d_pulse_out2 * -0.1f;
			Vector2 scl;
			bool show_level_star4 = this.show_level_star4;
			Decorator dec;
			Color deco_color = mode_dark ? C_night1[world_num] : C_white;
			for (int i = 0; i < LevelFG.MAX_DECORATORS; i++) {
				if (level_fg.bg_dec[i].alive) {
					// Decorators marked hide_4th are skipped unless show_level_star4 is set or the
					// level editor is active.
					if (level_fg.bg_dec[i].hide_4th && !show_level_star4 && game_state != GameState.GS_EDITOR_LEVEL) { continue; }
					dec = level_fg.bg_dec[i];
					// The wobble is divided by the sprite height so each sprite stretches by the
					// same absolute amount; odd and even indexes rotate in opposite directions.
					scl = dec.scl; scl.y += scl_y / cur_atlas.sprite_size[dec.tex_index].y;
					DrawSpriteRotatedOffset2(dec.pos, scl, dec.rot + ( i%2==1 ? rot_offset : -rot_offset ),
							deco_color, dec.tex_index, dec.flip);
				}
			}
		}

		public void DrawFGDecorators() {
			Decorator dec;
			// Foreground decorators have no animation and use the C_night2 tint at night.
			Color deco_color = mode_dark ? C_night2[world_num] : C_white;
			for (int i = 0; i < LevelFG.MAX_DECORATORS; i++) {
				if (level_fg.fg_dec[i].alive) {
					dec = level_fg.fg_dec[i];
					DrawSpriteRotated(dec.pos, dec.scl, dec.rot, deco_color, dec.tex_index, dec.flip);
				}
			}
		}

		private void DrawBGEditor() {
			DrawRenderGeometry(Vector2.zero, 0f, g_editor.geometry);
		}

		private void DrawLevelEditor() {
			DrawCollisionLines();
			if (editor_show_grid) {
				DrawSimpleGrid();	
			}
			DrawRenderGeometry(Vector2.zero, 0f, g_editor.geometry);

			// The outline width is 0.1 divided by camera.scale, which keeps the on-screen
			// thickness the same at any zoom.
			Color debug_color = HSBColor.ConvertToColor(0f, 0.9f, 0.9f, 0.8f);
			if (g_editor.coll_outline) {
				DrawPolyOutlinePairs(g_editor.coll_verts, debug_color, 0.1f / camera.scale);
			} else {
				DrawPolyOutlineLoop(g_editor.coll_verts, debug_color, 0.1f / camera.scale);
			}

			switch (editor_level_mode) {
				case EditorLevelMode.GEOM:
					// draw drag start indicator
					if (bg_active_layer == 1 && last_point != Vector2.zero) {
						DrawQuadUI(last_point, 0.5f / camera.scale, 0.5f / camera.scale, C_orange, 0.8f, 7);
					}
					DrawCameraLimits();
					break;
				case EditorLevelMode.DEC:
					DrawDecoratorInfo();
					break;
				case EditorLevelMode.OBJ:
					DrawObjectInfo();
					break;
				case EditorLevelMode.CAM:
					DrawCameraLimits();
					DrawKeyframes();
					break;
			}
		}
    }
}
