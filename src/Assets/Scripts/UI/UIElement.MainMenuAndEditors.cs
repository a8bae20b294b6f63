/*
 * Immediate-mode layouts for the reset-progress prompt, the main menu and the level, background
 * and prop editors, plus small shared drawing and slide helpers. Each Draw method runs once per
 * frame: it places labels and buttons, and the SelectAndDraw helpers hit-test the mouse against a
 * selection id and draw the item highlighted when game.menu_selection matches. Slide animation
 * relies on a marker: SlideStart stores game.quadIndex, the following draws append quads, and a
 * SlideElements variant shifts every quad emitted since the marker and then moves the marker to
 * the current index. Because of that, each group of draws must sit between a SlideStart or a
 * previous slide call and the next slide call. MicroSlamStart and MicroElementsSlam use a separate
 * marker, micro_start, in the same way.
 */
using UnityEngine;

namespace Ralvelia {
	public partial class UIElement : object {

	#region GAMEPLAY LAYOUTS

		public void DrawResetProgressMenu() {
			// Everything drawn below belongs to one slide group, so the final SlideElements2 call
			// moves the whole prompt as a single block.
			SlideStart();

			Vector2 pos = position;

			// Background is 180 tall and 490 wide; with gap 14 the inner bar is 166 tall.
			DrawLargeBG(pos, 180.0f, 49.0f*10.0f, 14.0f);

			DrawTitle2("RESET GAME PROGRESS?", pos - Vector2.up*17.5f*10.0f, 0.8f, 86.0f*10.0f);

			// Relative to the starting y: the title sits at -175, the two warning lines at -100
			// and -55, and the YES/NO buttons at +45.
			pos.y -= 10.0f*10.0f;

			game.DrawTitle("ALL PROGRESS - INCLUDING ALL GEMS, UPGRADES,", pos, 0.9f, game.C_white, true, true);
			
			pos.y += 4.5f*10.0f;

			game.DrawTitle("BOOSTS, POWERS, & COSTUMES - WILL BE LOST", pos, 0.9f, game.C_white, true, true);

			pos.y += 10.0f*10.0f;

			// YES uses selection id 0 and NO uses 99, 155 units to either side of the centre.
			SelectAndDrawNameItem("YES", pos - Vector2.right * 15.5f * 10.0f, 1.0f, 0);

			// The hint sits 60 units along Vector2.up from the YES button and only draws text;
			// nothing in this method times a hold.
			DrawStringSmallShadow("HOLD FOR 5 SECONDS", pos - Vector2.right * 15.5f*10.0f + Vector2.up*60.0f, 0.6f,
								StringOffset.CENTER, game.C_ui_text2);

			SelectAndDrawNameItem("NO", pos + Vector2.right * 15.5f * 10.0f, 1.0f, 99);

			SlideElements2(2.0f, 0.0f);
		}

		/// <summary>
		/// Draws two stacked horizontal bars of equal width, the outer one h tall and a second one
		/// h - gap tall, both nudged 3 units along +y. The inner bar is submitted after the outer
		/// one, so it sits on top.
		/// </summary>
		public void DrawLargeBG(Vector2 pos, float h, float w, float gap = 10.0f) {
			pos.y += 3.0f;
			game.DrawQuadBarHorizontal(pos, h, h, w, game.C_white, 31);
			game.DrawQuadBarHorizontal(pos, h - gap, h - gap, w, game.C_white, 30);
		}

		/// <summary>
		/// Same two-bar layout as DrawLargeBG, but it uses sprite indices 44 and 43.
		/// </summary>
		public void DrawMedBG(Vector2 pos, float h, float w, float gap = 10.0f) {
			pos.y += 3.0f;
			game.DrawQuadBarHorizontal(pos, h, h, w, game.C_white, 44);
			game.DrawQuadBarHorizontal(pos, h - gap, h - gap, w, game.C_white, 43);
		}

		/// <summary>
		/// Vertical counterpart of DrawLargeBG: w and w - gap are the bar thicknesses and h is the
		/// shared length.
		/// </summary>
		public void DrawLargeBGVertical(Vector2 pos, float w, float h, float gap = 10.0f) {
			pos.y += 3.0f;
			game.DrawQuadBarVertical(pos, w, w, h, game.C_white, 31);
			game.DrawQuadBarVertical(pos, w - gap, w - gap, h, game.C_white, 30);
		}

		/// <summary>
		/// Marks where the next slide group begins, as an index into the game's quad list.
		/// </summary>
		public void SlideStart() {
			slide_index_start = game.quadIndex;
		}

		/// <summary>
		/// Shifts the quads drawn since the marker vertically by an eased offset. When fading in,
		/// the offset is -400 + 400*berp scaled by s_multiply, so at berp 0 with s_multiply 1.1 the
		/// group is 440 units off and at berp 1 it is in place. When fading out, it is 600*(1 -
		/// berp). in_boost pushes a group's progress ahead and is halved on fade-out; Min clamps
		/// progress at 1, so with alpha 0.9 and boost 0.12 the group is already settled.
		/// </summary>
		public void SlideElements(float s_multiply, float in_boost = 0.0f) {
			float berp = fade_in ? Mathfx.Berp2(0, 1f, Mathf.Min(1, alpha+in_boost)) : Mathfx.Sinerp(0.0f, 1.0f, Mathf.Min(1.0f, alpha+in_boost*0.5f));
			float y_pos = fade_in ? -400 + 400*berp : 600*(1.0f-berp);

			// Offset is measured from slide_index_start to the current quad index, then the marker
			// is advanced so the next call only touches quads drawn after this one.
			game.PreviousQuadsOffset(slide_index_start, Vector2.up*(y_pos*s_multiply));
			slide_index_start = game.quadIndex;
		}

		/// <summary>
		/// Same as SlideElements, except fade-in starts from +400 instead of -400, so the group
		/// enters from the opposite side.
		/// </summary>
		public void SlideElements2(float s_multiply, float in_boost = 0.0f) {
			float berp = fade_in ? Mathfx.Berp2(0, 1f, Mathf.Min(1, alpha+in_boost)) : Mathfx.Sinerp(0.0f, 1.0f, Mathf.Min(1.0f, alpha+in_boost*0.5f));
			float y_pos = fade_in ? 400 - 400*berp : 600*(1.0f-berp);

			game.PreviousQuadsOffset(slide_index_start, Vector2.up*(y_pos*s_multiply));
			slide_index_start = game.quadIndex;
		}

		/// <summary>
		/// Same curves as SlideElements2, but progress comes from the fade argument instead of
		/// alpha, and fade_out = true selects the outgoing branch, the reverse sense of the fade_in
		/// field.
		/// </summary>
		public void SlideElements3(float s_multiply, float in_boost, float fade, bool fade_out) {
			float berp = fade_out ?  Mathfx.Sinerp(0.0f, 1.0f, Mathf.Min(1.0f, fade+in_boost*0.5f)) : Mathfx.Berp2(0, 1f, Mathf.Min(1, fade+in_boost));
			float y_pos = fade_out ? 600*(1.0f-berp) : 400-400*berp;

			game.PreviousQuadsOffset(slide_index_start, Vector2.up*(y_pos*s_multiply));
			slide_index_start = game.quadIndex;
		}
		/// <summary>
		/// Like SlideElements3, but both directions use Sinerp and fade-in starts from 600 instead
		/// of 400.
		/// </summary>
		public void SlideElements5(float s_multiply, float in_boost, float fade, bool fade_out) {
			float berp = fade_out ? Mathfx.Sinerp(0.0f, 1.0f, Mathf.Min(1.0f, fade+in_boost*0.5f)) : Mathfx.Sinerp(0.0f, 1.0f, Mathf.Min(1, fade+in_boost));
			float y_pos = fade_out ? 600*(1.0f-berp) : 600-600*berp;

			game.PreviousQuadsOffset(slide_index_start, Vector2.up*(y_pos*s_multiply));
			slide_index_start = game.quadIndex;
		}

		public void SlideElements4(float pos_y) { // calc these values as a function of screen-y position, so lower things slide faster.
			// Example: pos_y 0 gives s_multiply -2.0 and in_boost 0.2; pos_y 400 gives -2.2 and
			// 0.0. Past 400 the boost turns negative and delays the group.
			float s_multiply = -2.0f - pos_y*0.0005f;
			float in_boost = 0.2f - pos_y*0.0005f;
			float sine_slide = fade_in ? Mathfx.Sinerp(0.0f, 1.0f, Mathf.Min(1.0f, alpha+in_boost)) : Mathfx.Sinerp(0.0f, 1.0f, Mathf.Min(1.0f, alpha+in_boost*0.5f));
			// Both branches compute 600*(1 - sine_slide); fade-in and fade-out differ only in how
			// much of in_boost is applied.
			float y_pos = fade_in ? 600 - 600*sine_slide : 600*(1.0f-sine_slide);
			game.PreviousQuadsOffset(slide_index_start, Vector2.up*(y_pos*s_multiply));
			slide_index_start = game.quadIndex;
		}

		/// <summary>
		/// Horizontal version: on fade-in the group starts 300*s_multiply units along -x and slides
		/// to 0; on fade-out it moves toward +300.
		/// </summary>
		public void SlideElementsLR(float s_multiply, float in_boost = 0.0f) {
			float sine_slide = fade_in ? Mathfx.Sinerp(0.0f, 1.0f, Mathf.Min(1.0f, alpha+in_boost)) : Mathfx.Sinerp(0.0f, 1.0f, Mathf.Min(1.0f, alpha+in_boost*0.5f));
			float x_pos = fade_in ? -300 + 300*sine_slide : 300*(1.0f-sine_slide);
			game.PreviousQuadsOffset(slide_index_start, Vector2.right*(x_pos*s_multiply));
			slide_index_start = game.quadIndex;
		}

		public void MicroSlamStart() {
			micro_start = game.quadIndex;
		}

		/// <summary>
		/// Rescales and fades the quads drawn since MicroSlamStart around pos. Scale is 1 +
		/// Coserp(0,1,fade)*s_multiply and opacity is 1 - fade, so the group turns transparent as
		/// fade reaches 1. micro_start is not advanced, so repeat calls act on the same range.
		/// </summary>
		public void MicroElementsSlam(Vector2 pos, float fade, float s_multiply) {
			float scl = 1.0f + Mathfx.Coserp(0, 1, fade)*s_multiply;
			game.PreviousQuadsModify(micro_start, pos, 0.0f, scl, 1.0f-fade);
		}

		public void DrawMainMenu() {
			// This first marker is overwritten by the SlideStart below, so whatever the ring call
			// adds is never offset by the slides that follow.
			SlideStart();
			Vector2 pos = position - Vector2.up*14*10;
			SelectAndDrawInvisRing(pos, 1999, 3.3f, false);

			game.CatUILayerStart();

			SlideStart();

			// The shadow colour is black at 30% opacity. Each arc is drawn first in it, shifted
			// slightly along +y, then in white at the true position.
			Color c = game.C_black;
			c.a = 0.3f;
			float gap = 13.5f*10.0f, cap = 1.5f*10.0f;
			float stroke = 25.0f;

			game.DrawArc360Inverted2(pos + Vector2.up*0.5f*10, gap, stroke, c, 52);
			game.DrawArc360Inverted2(pos, gap, stroke, game.C_white, 52);

			game.DrawArc360Inverted2(pos + Vector2.up*0.2f*10, gap, cap, c, 59);
			game.DrawArc360Inverted2(pos, gap, cap, game.C_white, 59);

			game.DrawParticlesUI();

			// Cat costume size is 40 scaled by the per-cat entry in k_size_mod for the current
			// tutorial cat.
			DrawCatCostumes(pos, (CatType)game.tutorial_cat, true, 40.0f * game.k_size_mod[game.tutorial_cat]);

			// This group holds the arcs, UI particles and cat. The logo that follows gets its own
			// group with a smaller multiplier and a small boost, so the two settle at different
			// times.
			SlideElements(1.1f, 0.0f);

			pos.y += 6.25f*10.0f*2;
			DrawLogo(pos, 0.35f, 1.0f);

			SlideElements(0.9f, 0.08f);

			// The layer is ended only after both slide groups, so the logo stays inside the cat UI
			// layer bracket.
			game.CatUILayerEnd();
			
			SlideStart();

			pos.y = 75f;

			game.DrawTitle("SPECIAL EDITION", pos, 1.5f, game.C_white, true, true);

			SlideElements(0.9f, 0.08f);

			// In sub_state 9 only the EXIT (id 99) and CANCEL (id 0) choices are drawn, in place
			// of the normal buttons.
			if(game.sub_state == 9) { // exit game?
				pos.y = 155.0f;	
				SelectAndDrawNameItem("EXIT", pos, 1.0f, 99);
				pos.y+= 110.0f;
				SelectAndDrawNameItem("CANCEL", pos, 1.0f, 0);

				SlideElements(0.9f, 0.08f);
			}
			else {
				pos.y = 200.0f;
				SelectAndDrawIconItemLarge(9, pos, 9);

				// Bottom-left corner button, inset by BTN_BOTTOM_SMALL and BTN_CORNER_SMALL from
				// the UI edges.
				pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
				pos.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
				SelectAndDrawIconItemSmall(5, pos, 1);


				pos.y -= 90.0f;
				pos.x -= 1.5f*10.0f;
				// Two smaller buttons (ids 19 and 20) are stacked 90 and 160 units away from the
				// corner button, along -y, and shifted 15 units along -x.
				SelectAndDrawIconItemSmall(54, pos - Vector2.up*70.0f, 19, false, 1.0f, 0.67f);
				SelectAndDrawIconItemSmall(53, pos, 20, false, 1.0f, 0.67f);

				SlideElements(0.8f, 0.08f);

				pos.y-= 19.0f*10.0f;
				pos.y -= 9.5f*10.0f;

				SlideElements(0.7f, 0.12f);

				pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
				pos.x = RGame.UI_RIGHT - BTN_CORNER_SMALL;
				SelectAndDrawIconItemSmall(144, pos, 2);

				pos.y -= 90.0f;
				pos.x += 1.5f*10.0f;

				SlideElements(0.85f, 0.06f);

				pos.y = RGame.UI_TOP + BTN_BOTTOM_SMALL;
				pos.x = RGame.UI_RIGHT - BTN_CORNER_SMALL;
				SelectAndDrawIconItemSmall(138, pos, 14);
				// The NEW! label's scale follows anim_state2, 0.7 + 0.05*anim_state2, so it pulses
				// with that value.
				if(game.more_games_new)
					game.DrawTitle("NEW!", pos+Vector2.up*3.0f, 0.7f + anim_state2*0.05f, game.C_white, true, true);

				SlideElements(0.9f, 0.04f);

				SlideElements(1.0f, 0.04f);

				pos.x = 0.0f;
				pos.y = 200.0f;
			}
		}

		public void DrawLogo(Vector2 pos, float scl, float a = 1.0f) {
			game.DrawSpriteUI(pos, scl, scl, game.C_white, a, 174);
		}
	#endregion
	#region EDITOR LAYOUTS

		public void DrawEditorLevel() {
			Vector2 pos = position;
			pos.y = position.y - 300.0f;
			// Header shows the title, and 30 units below it the upper-cased editor name of
			// level_fg.
			DrawStringSmall("LEVEL EDITOR", pos, 1.0f, StringOffset.CENTER, game.C_red_dark);
			DrawStringSmall(game.ToCaps(game.level_fg.fg_editor_name), pos+Vector2.up*30, 0.8f, StringOffset.CENTER, game.C_red_dark);

			pos.x = position.x - 300.0f;
			pos.x -= 105.0f;

			// Mode tabs take selection ids 0–3 and get their labels from
			// EditorLevelMode.ToString(), so they rely on the first four enum values being 0..3.
			// The red quad for the active mode is drawn before the button so it sits behind it.
			for(int i = 0; i < 4; i++) {
				if((int)game.editor_level_mode == i)
					game.DrawQuadUI(pos, 52.0f, 11.0f, game.C_red, alpha);
				SelectAndDrawEditorItem4(((EditorLevelMode)(i)).ToString(), pos, i);
				pos.x += 70.0f*1.5f;
			}

			// level filter - easy, normal, hard

			pos.x = position.x - 300.0f;
			pos.x -= 105.0f;
			pos.y += 70.0f*0.5f;
			// Difficulty filter tabs reuse the tab layout one half-row lower, with ids 200–202.
			for(int i = 0; i < 3; i++) {
				if((int)game.level_filter == i)
					game.DrawQuadUI(pos, 52.0f, 11.0f, game.C_red, alpha);
				SelectAndDrawEditorItem4(((LevelFilter)(i)).ToString(), pos, i + 200);
				pos.x += 70.0f*1.5f;
			}
			// After three steps pos.x is position.x - 90, so the rush gem total appears in the
			// slot after the last filter tab.
			if(game.mode_rush) {
				string st = game.item_manager.GemsTotal().ToString();
				DrawStringSmall("GEMS - "+st, pos, 0.4f, StringOffset.CENTER, game.C_white);
			}

			pos.y += 25.0f;
			pos.x = position.x - 450.0f;
			DrawGeometryShortcutReminders(pos);

			pos.x = position.x - 350;
			pos.y += 25.0f;
			
			SelectAndDrawEditorItem3("NEXT BG", pos, 100);

			pos.y += 70.0f * 0.5f;
			string st2 = game.editor_show_grid ? "HIDE GRID" : "SHOW GRID";
			SelectAndDrawEditorItem3(st2, pos, 9);

			pos.y += 70.0f * 0.5f;
			st2 = game.mode_relay ? "RELAY - ON" : "RELAY - OFF";
			SelectAndDrawEditorItem3(st2, pos, 14);

			pos.y += 70.0f * 0.5f;
			st2 = game.mode_rush ? "RUSH - ON" : "RUSH - OFF";
			SelectAndDrawEditorItem3(st2, pos, 15);

			pos.y += 70.0f * 0.5f;
			// XTREME reads ON only when both mode_dark and mode_challenge are set.
			st2 = (game.mode_dark && game.mode_challenge) ? "XTREME - ON" : "XTREME - OFF";
			SelectAndDrawEditorItem3(st2, pos, 16);				

			// This left column is built upward from position.y + 300: SAVE at +300, LOAD at +265,
			// CLEAR at +230, the floater value at +195 and its PREV/NEXT pair at +160.
			pos.y = position.y + 300.0f;			

			pos.x = position.x - 350;
			SelectAndDrawEditorItem3("SAVE LEVEL", pos, 4);
			pos.y -= 70.0f * 0.5f;

			SelectAndDrawEditorItem3("LOAD LEVEL", pos, 5);
			pos.y -= 70.0f * 0.5f;

			SelectAndDrawEditorItem3("CLEAR LEVEL", pos, 6);
			pos.y -= 70.0f * 0.5f;

			// magic # floater
			string st3 = game.level_fg.floater.ToString();
			DrawStringSmall(st3, pos, 0.6f, StringOffset.CENTER, game.C_gray);
			pos.y -= 70.0f * 0.5f;
			SelectAndDrawEditorItem4("PREV", pos - Vector2.right*55.0f, 7);
			SelectAndDrawEditorItem4("NEXT", pos + Vector2.right*55.0f, 8);

			pos.x = position.x + 350;
			pos.y = position.y - 300.0f;

			// The right-hand column depends on the active mode, and each mode uses its own id
			// range: GEOM 10–13 and 20–23, DEC 30–36, OBJ 40–45 plus 50–68 and 70–76, CAM 101–109.
			switch(game.editor_level_mode) {
				case EditorLevelMode.GEOM:
					SelectAndDrawEditorItem4("PREV", pos - Vector2.right*55.0f, 10);
					SelectAndDrawEditorItem4("NEXT", pos + Vector2.right*55.0f, 11);

					pos.y += 25.0f;
					// Layer argument 0 is BG, 1 is FG and -1 is the editor's imported geometry;
					// DrawLayerStats2 highlights whichever equals bg_active_layer.
					DrawLayerStats2(pos, game.level_fg.bg_geometry, 0);

					pos.y += 25.0f;
					DrawLayerStats2(pos, game.level_fg.fg_geometry, 1);

					pos.y += 25.0f;
					DrawLayerStats2(pos, game.g_editor.geometry, -1);

					pos.y += 25.0f;
					SelectAndDrawEditorItem3("IMPORT-TO-BG", pos, 12);
					pos.y += 70.0f*0.5f;

					SelectAndDrawEditorItem3("IMPORT-TO-FG", pos, 13);
					pos.y += 55.0f;

					SelectAndDrawEditorItem3("IMPORT GEOMETRY", pos, 20);
					pos.y += 70.0f*0.5f;
					// The extra flag passed here is whether bg_active_layer is below zero, i.e.
					// whether no layer is active.
					SelectAndDrawEditorItem3("EXPORT GEOMETRY", pos, 23, game.bg_active_layer < 0);
					pos.y += 70.0f*0.5f;
					SelectAndDrawEditorItem3("CLEAR GEOMETRY", pos, 21);

					pos.y += 70.0f*0.5f;
					SelectAndDrawEditorItem3("CHOOSE TEXTURE", pos, 22, game.bg_active_layer < 0);
					break;
				case EditorLevelMode.DEC:
					// Square brackets mark whichever layer decorator_fg currently targets, and the
					// matching stats row below is highlighted.
					string st_bg = game.decorator_fg ? "[FG]" : "FG";
					SelectAndDrawEditorItem4(st_bg, pos - Vector2.right*55.0f, 30);
					st_bg = (!game.decorator_fg) ? "[BG]" : "BG";
					SelectAndDrawEditorItem4(st_bg, pos + Vector2.right*55.0f, 31);

					pos.y += 25.0f;
					DrawDecoratorStats(pos, "BACKGROUND", game.level_fg.bg_num_decs, !game.decorator_fg);
					pos.y += 25.0f;
					DrawDecoratorStats(pos, "FOREGROUND", game.level_fg.fg_num_decs, game.decorator_fg);

					pos.y += 70.0f*0.5f;
					SelectAndDrawEditorItem3("ADD NEW", pos, 32);
					pos.y += 70.0f*0.5f;

					SelectAndDrawEditorItem4("NEXT TEX", pos - Vector2.right*55.0f, 35);
					SelectAndDrawEditorItem4("PREV TEX", pos + Vector2.right*55.0f, 36);
					pos.y += 70.0f*0.5f;
					SelectAndDrawEditorItem3("DUPLICATE", pos, 33);
					pos.y += 70.0f*0.5f;
					SelectAndDrawEditorItem3("DELETE", pos, 34);
					break;
				case EditorLevelMode.OBJ:
					DrawDecoratorStats(pos, "PROPS", game.prop_manager.num_props, false);
					pos.y += 25.0f;
					DrawDecoratorStats(pos, "ITEMS", game.item_manager.num_items, false);
					pos.y += 25.0f;
					DrawDecoratorStats(pos, "CATS", game.cat_manager.num_cats, false);

					pos.y += 70.0f*0.5f;

					SelectAndDrawEditorItem4("DUPE", pos - Vector2.right*55.0f, 40);
					SelectAndDrawEditorItem4("DELETE", pos + Vector2.right*55.0f, 41);
					pos.y += 70.0f*0.5f;
					SelectAndDrawEditorItem4(FilterOther1st(), pos - Vector2.right*55.0f, 44);
					SelectAndDrawEditorItem4(FilterOther2nd(), pos + Vector2.right*55.0f, 45);
					pos.y += 70.0f*0.5f;
					// The label depends on obj_type_selected: when it equals 2 the button reads
					// MAKE CAT 1ST, otherwise TOGGLE STUCK, both on id 42.
					SelectAndDrawEditorItem3(game.obj_type_selected == 2 ? "MAKE CAT 1ST" : "TOGGLE STUCK", pos, 42);
					pos.y += 70.0f*0.5f;
					SelectAndDrawEditorItem3("LOAD NEW PROP", pos, 43);
					pos.y += 70.0f*0.5f;

					float temp_y = pos.y;
					pos.x -= 55.0f;
					// Placement palette: id 50+i maps to ItemType i for 19 entries, 21 units
					// apart, and a red quad marks the one equal to obj_to_place.
					for(int i = 0; i < 19; i++) {
						if(game.obj_to_place == 50+i)
							game.DrawQuadUI(pos, 52.0f, 11.0f, game.C_red, alpha);
						SelectAndDrawEditorItem5(((ItemType)(i)).ToString(), pos, 50+i);
						pos.y += 21;
					}

					pos.y = temp_y;
					pos.x += 110.0f;

					// Second palette column, 110 units to the right, offers seven CatType values
					// on ids 70–76.
					for(int i = 0; i < 7; i++) {
						if(game.obj_to_place == 70+i)
							game.DrawQuadUI(pos, 52.0f, 11.0f, game.C_red, alpha);
						SelectAndDrawEditorItem5(((CatType)(i)).ToString(), pos, 70+i);
						pos.y += 21;
					}
					pos.y = position.y - 280.0f;
					pos.x = position.x - 195.0f;
					break;
				case EditorLevelMode.CAM:
					// Lists keyframes 0–4, one row each 25 units apart.
					for(int i = 0; i < 5; i++) {
						DrawKeyframeStats(pos, i);
						pos.y += 25.0f;
					}

					pos.y += 10.0f;
					SelectAndDrawEditorItem4("PREV", pos - Vector2.right*55.0f, 101);
					SelectAndDrawEditorItem4("NEXT", pos + Vector2.right*55.0f, 102);

					pos.y += 70.0f*0.5f;
					SelectAndDrawEditorItem3("ENABLE/DISABLE", pos, 103);
					pos.y += 25.0f;
					SelectAndDrawEditorItem3("FADE TYPE", pos, 104);
					pos.y += 25.0f;
					SelectAndDrawEditorItem4("TIME -", pos - Vector2.right*55.0f, 107);
					SelectAndDrawEditorItem4("TIME +", pos + Vector2.right*55.0f, 108);
					pos.y += 25.0f;
					SelectAndDrawEditorItem3("JUMP TO", pos, 106);
					pos.y += 25.0f;
					SelectAndDrawEditorItem3("TO START", pos, 109);
					pos.y += 70.0f*0.5f;
					SelectAndDrawEditorItem3("SET CURRENT", pos, 105);
					break;
			}

			pos.y = position.y + 300.0f;
			pos.x = position.x;
			// BACK (99) and PLAY (98) are shared by every mode and sit at the bottom centre.
			SelectAndDrawEditorItem3("BACK", pos, 99);

			pos.y -= 70.0f*0.5f;
			SelectAndDrawEditorItem3("PLAY (Enter)", pos, 98);
		}

		/// <summary>
		/// Turns the game's current first "other" filter value into a label for button 44.
		/// </summary>
		public string FilterOther1st() {
			return game.OtherFilter1st().ToString();
		}

		public string FilterOther2nd() {
			return game.OtherFilter2nd().ToString();
		}

		/// <summary>
		/// Draws each string on its own line, 15 units apart, in small dark-gray centred text.
		/// </summary>
		public void DrawTips(Vector2 pos, string[] s) {
			for(int i = 0; i < s.Length; i++) {
				DrawStringSmall(s[i], pos, 0.4f, StringOffset.CENTER, game.C_gray_dark);
				pos.y+= 15;
			}
		}

		/// <summary>
		/// One keyframe row: index on the left, in brackets when kf.enabled is set (e.g. "[2]" vs
		/// "2"); time to two decimals in the middle; fade value on the right.
		/// </summary>
		public void DrawKeyframeStats(Vector2 pos, int idx) {
            KeyframeManager kf = game.keyframe_manager;

			// The row whose index equals obj_selected gets a black backing quad.
			if(idx == game.obj_selected) {
				game.DrawQuadUI(pos, 105.0f, 10.0f, game.C_black, alpha);
			}

			string st = (kf.enabled[idx] ? "[" + idx.ToString() + "]" : idx.ToString());
			DrawStringSmall(st, pos - Vector2.right*102.0f, 0.4f, StringOffset.LEFT, game.C_gray);

			st = game.ConvertFloatTo2Dec(kf.time[idx], false);
			DrawStringSmall(st, pos - Vector2.right*12.0f, 0.4f, StringOffset.CENTER, game.C_gray);

			st = kf.fade[idx].ToString();
			DrawStringSmall(st, pos + Vector2.right*102.0f, 0.4f, StringOffset.RIGHT, game.C_gray);
		}
		
		public void DrawLayerStats2(Vector2 pos, RenderGeometry rg, int layer) {
			if(layer == game.bg_active_layer) {
				game.DrawQuadUI(pos, 105.0f, 10.0f, game.C_black, alpha);
			}

			// -1 reads IMP, 0 reads BG, and any other value reads FG.
			string st = (layer == -1 ? "IMP" : (layer == 0 ? "BG" : "FG"));
			DrawStringSmall(st, pos - Vector2.right*102.0f, 0.4f, StringOffset.LEFT, game.C_gray);

			st = rg.num_polys.ToString()+"-"+rg.num_edges.ToString();
			DrawStringSmall(st, pos - Vector2.right*0.0f, 0.4f, StringOffset.CENTER, game.C_gray);

			// The -1 check must come before the lookup, because layer_geometry is indexed by
			// layer.
			st = (layer == -1) ? "--" : game.level_bg.layer_geometry[layer].tex_name;
			DrawStringSmall(st, pos + Vector2.right*102.0f, 0.4f, StringOffset.RIGHT, game.C_gray);
		}

		/// <summary>
		/// Label on the left, count on the right, with an optional black backing quad.
		/// </summary>
		public void DrawDecoratorStats(Vector2 pos, string s, int count, bool highlight) {
			if(highlight) {
				game.DrawQuadUI(pos, 105.0f, 10.0f, game.C_black, alpha);
			}

			DrawStringSmall(s, pos - Vector2.right*102.0f, 0.4f, StringOffset.LEFT, game.C_gray);

			s = count.ToString();
			DrawStringSmall(s, pos + Vector2.right*102.0f, 0.4f, StringOffset.RIGHT, game.C_gray);
		}

		public void DrawEditorBG() {
			Vector2 pos = position;
			pos.y = position.y - 300;
			DrawStringSmall("BG EDITOR", pos, 1.0f, StringOffset.CENTER, game.C_red_dark);
			DrawStringSmall(game.level_bg.bg_editor_name, pos+Vector2.up*30, 0.8f, StringOffset.CENTER, game.C_red_dark);

			// The shortcut hints start 450 units left of centre.
			pos.x = position.x - 450;
			DrawGeometryShortcutReminders(pos);

			pos.x = position.x - 350;
			pos.y += 70.0f;
			SelectAndDrawEditorItem3("IMPORT GEOMETRY", pos, 0);

			pos.y += 70.0f*0.5f;
			SelectAndDrawEditorItem3("CLEAR GEOMETRY", pos, 1);

			pos.y += 70.0f*0.5f;		
			SelectAndDrawEditorItem3("CHOOSE TEXTURE", pos, 2, game.bg_active_layer < 0);

			pos.y += 70.0f*0.5f;
			// Shows the scroll speed of the active layer as reported by GetActiveScrollSpeed.
			string st = "LAYER SPEED = "+game.GetActiveScrollSpeed();
			DrawStringSmall(st, pos, 0.6f, StringOffset.CENTER, game.C_gray);

			pos.y += 70.0f*0.5f;
			// Both speed buttons get the same flag, bg_active_layer < 0, as the texture chooser
			// above.
			SelectAndDrawEditorItem4("SPD DN", pos - Vector2.right*55.0f, 20, game.bg_active_layer < 0);
			SelectAndDrawEditorItem4("SPD UP", pos + Vector2.right*55.0f, 21, game.bg_active_layer < 0);

			pos.x = position.x + 350;
			pos.y = position.y - 300;
			
			SelectAndDrawEditorItem4("PREV", pos - Vector2.right*55.0f, 10);
			SelectAndDrawEditorItem4("NEXT", pos + Vector2.right*55.0f, 11);
			// Rows for background layers 0–2, then one for the imported geometry as layer -1.
			for(int i = 0; i < 3; i++) {
				pos.y += 25.0f;
				DrawLayerStats(pos, game.level_bg.layer_geometry[i], i);
			}
			pos.y += 25.0f;
			DrawLayerStats(pos, game.g_editor.geometry, -1);

			pos.y += 25.0f;
			SelectAndDrawEditorItem3("IMPORT-TO-BG0", pos, 40);

			pos.y += 70.0f*0.5f;
			SelectAndDrawEditorItem3("IMPORT-TO-BG1", pos, 41);

			pos.y += 70.0f*0.5f;
			SelectAndDrawEditorItem3("IMPORT-TO-BG2", pos, 42);

			pos.y = position.y + 300 - 70.0f*0.5f;
			pos.x = position.x - 350;
			SelectAndDrawEditorItem3("LOAD BG", pos, 3);

			pos.y += 70.0f*0.5f;
			SelectAndDrawEditorItem3("SAVE BG", pos, 4);

			// The floater value and its PREV/NEXT pair (ids 30 and 31) are stacked above LOAD BG.
			pos.y -= 70.0f;

			// magic # floater
			string st3 = game.level_bg.floater.ToString();
			DrawStringSmall(st3, pos, 0.6f, StringOffset.CENTER, game.C_gray);
			pos.y -= 70.0f*0.5f;
			SelectAndDrawEditorItem4("PREV", pos - Vector2.right*55.0f, 30);
			SelectAndDrawEditorItem4("NEXT", pos + Vector2.right*55.0f, 31);

			pos.y = 300 + position.y;
			pos.x = position.x + 350;

			// Colour swatch: a 100×9 gray quad with a 98×7 quad in the background colour drawn
			// over it, leaving a thin gray border.
			game.DrawQuadUI(pos, 100.0f, 9.0f, game.C_gray, alpha);
			game.DrawQuadUI(pos, 98.0f, 7.0f, game.level_bg.color, alpha);
			pos.y -= 25.0f;
			st = "HSB - "+game.HSBToString(game.level_bg.color);
			DrawStringSmall(st, pos, 0.4f, StringOffset.CENTER, game.C_gray);

			pos.y -= 25.0f;
			DrawStringSmall("QWE - Edit HSB", pos, 0.6f, StringOffset.CENTER, game.C_gray_dark);

			pos.y = position.y + 300;
			pos.x = position.x;
			SelectAndDrawEditorItem3("BACK", pos, 99);
		}

		public void DrawLayerStats(Vector2 pos, RenderGeometry rg, int layer) {
			if(layer == game.bg_active_layer) {
				game.DrawQuadUI(pos, 105.0f, 10.0f, game.C_black, alpha);
			}

			// Layer 2 reads BG2; the imported geometry reads IMP and shows "--" for both speed and
			// texture.
			string st = (layer == -1 ? "IMP" : "BG"+layer.ToString());
			DrawStringSmall(st, pos - Vector2.right*102.0f, 0.4f, StringOffset.LEFT, game.C_gray);

			st = rg.num_polys.ToString()+"-"+rg.num_edges.ToString();
			DrawStringSmall(st, pos - Vector2.right*50.0f , 0.4f, StringOffset.CENTER, game.C_gray);

			// Layer speed is formatted to two decimals, read from level_bg.layer_speed at the same
			// index as the geometry.
			st = (layer == -1) ? "--" : game.ConvertFloatTo2Dec(game.level_bg.layer_speed[layer], false);
			DrawStringSmall(st, pos - Vector2.right*5.0f, 0.4f, StringOffset.CENTER, game.C_gray);

			st = (layer == -1) ? "--" : game.level_bg.layer_geometry[layer].tex_name;
			DrawStringSmall(st, pos + Vector2.right*102.0f, 0.4f, StringOffset.RIGHT, game.C_gray);
		}

		public void DrawEditorProp() {
			Vector2 pos = position - Vector2.up*300.0f;
			DrawStringSmall("PROP EDITOR", pos, 1.0f, StringOffset.CENTER, game.C_red_dark);
			DrawStringSmall(game.g_editor.g_editor_name, pos+Vector2.up*40.0f, 0.8f, StringOffset.CENTER, game.C_red_dark);

			pos.x = position.x - 450;
			DrawGeometryShortcutReminders(pos);

			pos.y = position.y + 230.0f;
			pos.x = position.x - 350;
			SelectAndDrawEditorItem3("IMPORT", pos, 0);
			pos.y += 35;
			SelectAndDrawEditorItem3("LOAD", pos, 1);
			pos.y += 35;
			SelectAndDrawEditorItem3("SAVE", pos, 2);

			pos.y = position.y + 230.0f;
			pos.x = position.x + 350;
			SelectAndDrawEditorItem3("PREVIOUS", pos, 10);
			pos.y += 35;
			// The current prop type is shown between the PREVIOUS (10) and NEXT (11) buttons.
			DrawStringSmall(game.g_editor.prop_type.ToString(), pos, 0.8f, StringOffset.CENTER, game.C_red);
			pos.y += 35;
			SelectAndDrawEditorItem3("NEXT", pos, 11);

			pos.y = position.y + 300;
			pos.x = position.x;
			SelectAndDrawEditorItem3("BACK", pos, 99);

		}

		/// <summary>
		/// Three hints laid out left to right, 105 units apart, starting at pos.
		/// </summary>
		public void DrawGeometryShortcutReminders(Vector2 pos) {
			DrawStringSmall("RMB - MOVE", pos, 0.4f, StringOffset.LEFT, game.C_gray_dark);
			pos.x += 105; DrawStringSmall("CT+RMB - SCL", pos, 0.4f, StringOffset.LEFT, game.C_gray_dark);
			pos.x += 105; DrawStringSmall("SH+RMB - ROT", pos, 0.4f, StringOffset.LEFT, game.C_gray_dark);
		}
	#endregion
	#region UTIL



		/// <summary>
		/// Draws a dim backing quad at half the current alpha, the label 22 units along -y, and the
		/// value centred on pos.
		/// </summary>
		public void DrawSimpleStat(Vector2 pos, string s_label, string s_value) {
			game.DrawQuadUI(pos, 100.0f, 1.0f*10, game.C_gray_dark, alpha*0.5f);

			DrawStringSmall(s_label, pos - Vector2.up*2.2f*10f, 0.6f, StringOffset.CENTER, game.C_gray);
			DrawStringSmall(s_value, pos, 0.6f, StringOffset.CENTER, game.C_gray_light);
		}

		/// <summary>
		/// Hit-tests a 43-unit circle unless the element is dying or force_fade is set. Items
		/// outside game.active_column are drawn faded and never highlighted: with active_column 1,
		/// an item in column 0 stays faded even when menu_selection equals its id.
		/// </summary>
		public void SelectAndDrawMiniItemName(string s, Vector2 pos, int selection, int column, float scl = 1.0f, bool force_fade = false) {
			if(!fade_die && !force_fade) {
				TestMouseInCircle(pos, 43.0f, selection);
			}
			bool a = (column != game.active_column) || force_fade;
			bool b = (game.menu_selection == selection) && (column == game.active_column);
			DrawMiniItemName(s, pos, b, a, scl);
		}

		/// <summary>
		/// Columnless variant: highlight depends only on menu_selection, and fade both dims the
		/// item and turns off the mouse test.
		/// </summary>
		public void SelectAndDrawMiniItemName2(string s, Vector2 pos, int selection, bool fade = false) {
			if(!fade_die && !fade) {
				TestMouseInCircle(pos, 43.0f, selection);
			}
			bool b = (game.menu_selection == selection);
			DrawMiniItemName(s, pos, b, fade, 1.0f);
		}

		public void DrawMiniItemName(string s, Vector2 pos, bool highlight, bool fade, float scl) {
			DrawMiniButton(pos, 3.5f*10.0f * scl, highlight, fade);
			// Text colour priority is highlight first, then fade, then normal.
			Color cc = highlight ?  game.C_ui_text_hi : fade ? game.C_ui_button2 : game.C_ui_text1;
			DrawStringSmallShadow(s, pos, (highlight ? 0.97f : 0.95f) * scl, StringOffset.CENTER, cc);
		}

		/// <summary>
		/// Draws a base quad of size scl - 3. When not faded, it adds a pulsing overlay whose alpha
		/// is 0.4 + 0.4*anim_state2. Highlighting scales the base by 1.08 and the overlay by a
		/// further 1.1: for scl 35 the base is 34.8 and the overlay 41.58.
		/// </summary>
		public void DrawMiniButton(Vector2 pos, float scl, bool highlight, bool fade) {
			if(highlight) scl  *= 1.08f;

			Color cc = highlight ? game.C_ui_button2 : game.C_ui_button1;

			// A faded button's base quad is drawn at 70% opacity, and the overlay is skipped.
			game.DrawQuadUI(pos, scl-3, scl-3, cc, fade ? 0.7f : 1.0f, 3);

			if(!fade) {
				if(highlight) scl *= 1.1f;
				cc = highlight ? game.C_ui_overbright : game.C_ui_button2;

				game.DrawQuadUI(pos, scl, scl, cc, 0.4f + 0.4f*anim_state2, 57);
			}
		}
	#endregion
	}
}
