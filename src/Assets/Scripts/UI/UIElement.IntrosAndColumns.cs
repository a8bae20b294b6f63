/*
 * Draws the tutorial popups for new game modes, new cats and new powers, the three-mission list,
 * and the scrolling upgrade columns for costumes (column 1), cat unlocks (column 2) and modifiers
 * (column 3). Each popup dims the screen, calls SlideStart, lays its parts out from `position` by
 * moving a local copy down the screen, and ends with SlideElements2. Each column starts at
 * `position` shifted up by game.column_upgrades_view[col]. It hands rows to DrawExpandableItem,
 * which pushes the ref position further down when a row is open, and then passes the final y to
 * UpdateGameColumnScrollMax. Expansion, animation and scroll state shared between calls lives on
 * game, in arrays indexed by column.
 */
using System;
using UnityEngine;

namespace Ralvelia
{
	public partial class UIElement {
		//TUTORIAL///////////////////////////////////////////
		public void DrawTutorial() {
			// Values 0 to 6 go straight to DrawModeIntro. Values 7 to 13 first write a cat index
			// into game.tutorial_cat, so 7 gives cat 6, 10 gives cat 1 and 13 gives cat 0. Any
			// other value draws nothing.
			switch (game.tutorial_type) {
				//mode
				case 0:
					DrawModeIntro(game.tutorial_type);
					break;
				case 1:
					DrawModeIntro(game.tutorial_type);
					break;
				case 3:
					DrawModeIntro(game.tutorial_type);
					break;
				case 2:
					DrawModeIntro(game.tutorial_type);
					break;
				case 4:
					DrawModeIntro(game.tutorial_type);
					break;
				case 5:
					DrawModeIntro(game.tutorial_type);
					break;
				case 6:
					DrawModeIntro(game.tutorial_type);
					break;
				//cat
				case 7:
					game.tutorial_cat = 6;
					DrawCatIntro((CatType)game.tutorial_cat);
					break;
				case 8:
					game.tutorial_cat = 5;
					DrawCatIntro((CatType)game.tutorial_cat);
					break;
				case 9:
					game.tutorial_cat = 4;
					DrawCatIntro((CatType)game.tutorial_cat);
					break;
				case 10:
					game.tutorial_cat = 1;
					DrawCatIntro((CatType)game.tutorial_cat);
					break;
				case 11:
					game.tutorial_cat = 2;
					DrawCatIntro((CatType)game.tutorial_cat);
					break;
				case 12:
					game.tutorial_cat = 3;
					DrawCatIntro((CatType)game.tutorial_cat);
					break;
				case 13:
					game.tutorial_cat = 0;
					DrawCatIntro((CatType)game.tutorial_cat);
					break;
			}
		}

		public void DrawModeIntro(int tut_type) {
			// This runs on every frame the popup is drawn, so tut_type must be a valid index into
			// tutorial_complete.
			game.tutorial_complete[tut_type] = true;

			// The dim overlay follows the popup's fade but never goes above 0.65 opacity.
			float alpha2 = Mathf.Min(0.65f, alpha);
			game.DrawQuadUI(Vector2.zero, 800, 450, game.C_ui_pause, alpha2);

			SlideStart();
			Vector2 pos2 = position;
			DrawLargeBG(pos2, 150, 480, 14);

			pos2.y -= 145;
			DrawTitle2("NEW GAME MODE!", pos2, 0.8f, 820);

			pos2.y += 65;
			float bonus_w4 = 500f;
			// The same 500 width places the side icons just past each end of the bar, at half the
			// width plus 1.
			game.DrawQuadBarHorizontal(pos2 + Vector2.up*3, 24, 24, bonus_w4, game.C_white, 67);
			game.DrawTitle(game.ModeString(true), pos2 + Vector2.up*1.5f, 1.1f, game.C_white, true);
			if (game.mode_dark) {
				game.DrawSpriteUI(pos2 + Vector2.right * (bonus_w4*0.5f + 1) + Vector2.up * 2.5f, 0.27f, 0.27f, game.C_white, 1, 87);
			}

			// Only one mode icon is drawn on the left. The order of the checks sets precedence
			// when several flags are set: rush, then challenge, then relay, then speed run. With
			// none set, sprite_mode stays -1 and nothing is drawn.
			int sprite_mode = -1;
			if (game.mode_rush) {
				sprite_mode = 82;
			} else if (game.mode_challenge) {
				sprite_mode = 81;
			} else if (game.mode_relay) {
				sprite_mode = 79;
			} else if (game.mode_speed_run) {
				sprite_mode = 80;
			}
			if (sprite_mode > -1) {
				game.DrawSpriteUI(pos2 - Vector2.right * (bonus_w4 * 0.5f + 1) + Vector2.up * 2.5f, 0.27f, 0.27f, game.C_white, 1, sprite_mode);
			}

			// Only modes 2 and 6 pass a third line. Any tut_type without a case draws no text.
			switch (tut_type) {
				case 0:
					DrawModeIntro2(pos2, "TIME TO BURST SOME BUBBLE CAGES!", "SAVE THE KITTENS AND GET ALL 3 SUNS", string.Empty);
					break;
				case 1:
					DrawModeIntro2(pos2, "NO GEMS, NO SUNS, JUST 5 QUICK SUB-LEVELS", "SAVE THE KITTENS AS FAST AS POSSIBLE", string.Empty);
					break;
				case 2:
					DrawModeIntro2(pos2, "LONG DISTANCE JUMPING AND ROLLING", "GO AS FAR AS YOU CAN WITH", "2 EXTRA JUMPS AND A LONGER FUSE");
					break;
				case 3:
					DrawModeIntro2(pos2, "OLD LAND, NEW SUNS, NEW CAT", "SAVE THE KITTENS AND GET ALL 3 SUNS", string.Empty);
					break;
				case 5:
					DrawModeIntro2(pos2, "OLD LAND, MORE SUNS, NEW CAT", "SAVE THE KITTENS AND GET ALL 5 SUNS", string.Empty);
					break;
				case 4:
					DrawModeIntro2(pos2, "MORE GEMS, MORE SUNS, MORE FUN", "SAVE THE KITTENS AND GET ALL 5 SUNS", string.Empty);
					break;
				case 6:
					DrawModeIntro2(pos2, "GEMS, GEMS, AND MORE GEMS", "GET AS MANY GEMS AS YOU CAN WITH", "2 EXTRA JUMPS AND A LONGER FUSE");
					break;
			}

			// This is measured from `position` and not from pos2, so the button sits at a fixed
			// spot 360 right and 110 down, whatever text was drawn above it.
			pos2.y = position.y + 110f;
			pos2.x = position.x + 360;
			SelectAndDrawIconItemSmall(12, pos2, 100, false);

			SlideElements2(-2, 0);
		}

		/// <summary>
		/// Draws one description line, an OBJECTIVE heading and up to two objective lines below
		/// pos. With s3 empty the rows fall at +40, +110, +150 and +190. With s3 set the gap
		/// shrinks to 55, giving +40, +95, +135 and +175, so the extra line still fits.
		/// </summary>
		public void DrawModeIntro2(Vector2 pos, string s1, string s2, string s3 = "") {
			Color text_col = game.C_ui_text_hi;
			Color shadow_col = game.C_ui_text2;
			float SCL = 0.7f;
			float SCL2 = 1;

			//description
			pos.y += 40f;
			DrawStringSmallShadow(s1, pos, SCL, StringOffset.CENTER, shadow_col);

			//objective
			bool gap = s3 != string.Empty;
			pos.y += gap ? 55f : 70f;
			game.DrawTitle("OBJECTIVE", pos, SCL2, text_col, true);

			pos.y += 40f;
			DrawStringSmallShadow(s2, pos, SCL2, StringOffset.CENTER, shadow_col);

			pos.y += 40f;
			DrawStringSmallShadow(s3, pos, SCL2, StringOffset.CENTER, shadow_col);
		}


		//CAT///////////////////////////////////////////////// /////////////////////
		public void DrawCatIntro(CatType ct) {
			float alpha2 = Mathf.Min(0.65f, alpha);
			game.DrawQuadUI(Vector2.zero, 800, 450, game.C_ui_pause, alpha2);

			SlideStart();
			Vector2 pos2 = position;
			DrawLargeBG(pos2, 180, 340, 14);

			pos2.y -= 175;
			DrawTitle2("NEW BOMBCAT!", pos2, 0.8f, 710);

			pos2.y += 105;
			// The portrait is drawn 220 left of the popup centre.
			DrawCatPopupLeft(pos2 - Vector2.right*220, ct, 2, true);

			pos2.y += 90;
			game.DrawTitle("UNIQUE TRAITS", pos2, 1, game.C_white, true);

			pos2.y += 35;
			DrawStringSmallShadow(game.GetCatDesc(ct), pos2, 0.9f, StringOffset.CENTER, game.C_ui_text2);
			pos2.y += 45;
			game.DrawTitle("SPECIES", pos2, 1, game.C_white, true);

			pos2.y += 35;
			DrawStringSmallShadow(game.GetCatSpecies(ct), pos2, 0.9f, StringOffset.CENTER, game.C_ui_text2);

			// The button sits 10 below the species line and 300 to the right of centre.
			pos2.y += 10;
			pos2.x += 300;
			SelectAndDrawIconItemSmall(12, pos2, 100, false);

			SlideElements2(-2, 0);
		}
		//POWER///////////////////////////////////////////////// /////////////////////
		public void DrawPowerIntro(int pow_idx) {
			float alpha2 = Mathf.Min(0.65f, alpha);
			game.DrawQuadUI(Vector2.zero, 800, 450, game.C_ui_pause, alpha2);

			SlideStart();
			Vector2 pos2 = position;
			DrawLargeBG(pos2, 180, 340, 14);

			pos2.y -= 175;
			DrawTitle2("NEW POWER!", pos2, 0.8f, 710);

			pos2.y += 105;
			DrawPowerCenter(pos2 - Vector2.right*220, pow_idx);

			pos2.y += 110;
			game.DrawTitle("DESCRIPTION", pos2, 1, game.C_white, true);

			pos2.y += 35;
			DrawStringSmallShadow(game.power_manager.pows_desc[pow_idx], pos2, 0.9f, StringOffset.CENTER, game.C_ui_text_hi);
			pos2.y += 50;
			DrawStringSmallShadow(display_string, pos2, 0.9f, StringOffset.CENTER, game.C_ui_text2);

			// Both buttons share the row 145 below `position` and sit 300 either side of centre,
			// with ids 1003 and 1002.
			pos2.y = position.y + 145;
			SelectAndDrawIconItemSmall(144, pos2 - Vector2.right * 300, 1003, false);
			SelectAndDrawIconItemSmall(12, pos2 + Vector2.right * 300, 1002, false);
			SlideElements2(-2, 0);
		}
		/// <summary>
		/// pos is the icon centre. The bar starts 220 to its right, which cancels the caller's 220
		/// shift, so the bar lands on the popup centre. The name is drawn 260 right of the icon,
		/// which is 40 right of centre.
		/// </summary>
		public void DrawPowerCenter(Vector2 pos, int idx) {
			game.DrawQuadBarHorizontal(pos + Vector2.right*220, 60, 60, 440, game.C_white, 4);
			float SCL = 0.3f;
			// Sprite 25 is drawn first as a backing, and the power icon is drawn over it at the
			// larger 0.45 scale.
			game.DrawSpriteUI(pos, SCL, SCL, game.C_white, 1, 25);
			SCL = 0.45f;
			game.DrawSpriteUI(pos, SCL, SCL, game.C_white, 1, game.power_manager.pows_icon[idx]);
			game.DrawTitle(game.power_manager.pows_name[idx], pos + Vector2.right * 260, 2, game.C_white, true);
		}

		//MISSIONS
		public void DrawMissions() {
			SlideStart();
			Vector2 pos = position;

			DrawMiniBar("MISSIONS", pos - Vector2.up * 48f, 300);

			SlideElements2(-1, 0);

			for (int i = 0; i < 3; i++) {
				DrawAMission(pos, i);
				// After each row the first argument goes -1, -0.9, -0.8 and the second 0.0125,
				// 0.025, 0.0375, so each mission gets its own values.
				SlideElements2(-(1 - i * 0.1f), 0.0125f * (i + 1));
				pos.y += 59;
			}
		}

		/// <summary>
		/// Done missions use bar sprite 16 instead of 59 and swap to brighter text colours.
		/// </summary>
		public void DrawAMission(Vector2 pos, int idx) {
			bool done = game.mission_manager.completed[idx];
			Color col;

			Vector2 pos2 = pos;
			game.DrawQuadBarHorizontal(pos2, 28, 28, 440, game.C_white, done ? 16 : 59);
			if (game.mission_manager.flash[idx] > 0) {
				col = game.C_white;
				col.a = game.mission_manager.flash[idx];
				// The overlay's height is 33 minus five times flash, and its alpha equals flash.
				// At flash 1 it is 28 high and opaque, the same as the base bar. At 0.5 it is 30.5
				// high at half alpha. As flash falls toward 0, the overlay grows toward 33 and
				// fades out.
				float flash_w4 = (33 - game.mission_manager.flash[idx] * 5);
				game.DrawQuadBarHorizontal(pos2, flash_w4, flash_w4,  440, col, 16);
			}

			pos2.x -= 235;
			pos2.y -= 12;
			col = done ? game.C_ui_text_hi : game.C_ui_text2;
			DrawStringSmallShadow(game.mission_manager.name[idx], pos2, 0.6f, StringOffset.LEFT, col);
			pos2.y += 24;
			pos2.x += 15;
			col = done ? game.C_ui_text2 : game.C_ui_text1;
			// Progress reads as "amount / goal", with both numbers formatted by ConvertToScore.
			String s = game.ConvertToScore(game.mission_manager.amt[idx])+" / "+game.ConvertToScore(game.mission_manager.goal[idx]);
			DrawStringSmallShadow(s, pos2, 0.6f, StringOffset.LEFT, col);

			pos2.x = pos.x + 200;
			pos2.y -= 2;
			DrawGemPricePlus(pos2, game.mission_manager.gems[idx], 70f, 0.75f);
		}

		/// <summary>
		/// The backdrop's animation value comes from game.column_anim[col]. The two strings sit 15
		/// above and 15 below pos.
		/// </summary>
		public void DrawColumnLabelBox(Vector2 pos, string s1, string s2, int col) {
			DrawBoxBackdropBright(pos, 210, 35, game.column_anim[col]);
			pos.y -= 15;
			DrawStringSmallShadow(s1, pos, 0.8f, StringOffset.CENTER, game.C_ui_text_hi);
			pos.y += 30;
			DrawStringSmallShadow(s2, pos, 0.8f, StringOffset.CENTER, game.C_ui_text2);
		}
		/// <summary>
		/// pos always moves by a net +41 (up 17, then down 58), even when the label is skipped.
		/// This keeps the rows below in the same place. The skip bounds match the culling band in
		/// DrawExpandableItem.
		/// </summary>
		public void DrawColumnLabelMinor(string s, ref Vector2 pos) {
			pos.y -= 17;
			if (pos.y > RGame.UI_BOTTOM + UPGRADE_HEIGHT + 5 || pos.y < position.y + 15) {

			} else {
				DrawMiniBar(s, pos, 450, true);
			}
			pos.y += 58;
		}
		/// <summary>
		/// Net advance is +40. This one is skipped only above the top edge, 10 above `position`.
		/// </summary>
		public void DrawColumnLabelMinor2(string s, ref Vector2 pos) {
			pos.y -= 20;
			if (pos.y < position.y - 10) {

			} else { 
				game.DrawQuadBarHorizontal(pos + Vector2.up*1, 17, 17, 450, game.C_white, 51);
				DrawStringSmallShadow(s, pos, 0.75f, StringOffset.CENTER, game.C_ui_text2);
			}
			pos.y += 60;
		}
		public void DrawSimpleLabelMinor(string s, Vector2 pos, float w) {
			// The bar colour is the halfway blend of the two button colours.
			Color col = Color.Lerp(game.C_ui_button1, game.C_ui_button0, 0.5f);
			game.DrawQuadBarHorizontal(pos + Vector2.up*1, 13, 13, w, col, 18);
			DrawStringSmallShadow(s, pos, 0.6f, StringOffset.CENTER, game.C_ui_text2);
		}
		/// <summary>
		/// bright switches the bar to sprite 52 and the text to the highlight colour.
		/// </summary>
		public void DrawMiniBar(string s, Vector2 pos, float w, bool bright = false) {
			game.DrawQuadBarHorizontal(pos + Vector2.up*1, COUNTER_SIZE2, COUNTER_SIZE2, w, game.C_white, bright?52:51);
			DrawStringSmallShadow(s, pos, 0.8f, StringOffset.CENTER, bright ? game.C_ui_text_hi : game.C_ui_text2);
		}

		//COSTUMES///////////////////////////////////////////////// /////////////////////
		public void DrawColumnCostumes() {
			SlideStart();
			int col = 1;
			Vector2 pos = position;

			// When a category is requested, the scroll is reset to 0 before layout. This makes the
			// temp_y values below scroll-free positions.
			if (game.bonus_costume_category > -1) {
				game.column_upgrades_offset[col] = game.column_upgrades_view[col] = 0;
			}
			pos.y -= game.column_upgrades_view[col];

			// Holds the y of each category label, so a requested category can be turned into a
			// scroll goal after layout.
			float[] temp_y = new float[5];

			pos.y += 93;
			temp_y[0] = pos.y;
			DrawColumnLabelMinor(game.costume_manager.category_name[0], ref pos);
			for (int i = 0; i < game.costume_manager.list_glasses.Length; i++) {
				DrawCostumeItem(ref pos, game.costume_manager.list_glasses[i], col, 0);
				SlideElements4(pos.y);
				pos.y += UPGRADE_SPACING;
			}

			temp_y[1] = pos.y;
			DrawColumnLabelMinor(game.costume_manager.category_name[1], ref pos);
			for (int i = 0; i < game.costume_manager.list_hat.Length; i++) {
				DrawCostumeItem(ref pos, game.costume_manager.list_hat[i], col, 1);
				SlideElements4(pos.y);
				pos.y += UPGRADE_SPACING;
			}

			temp_y[2] = pos.y;
			DrawColumnLabelMinor(game.costume_manager.category_name[2], ref pos);
			for (int i = 0; i < game.costume_manager.list_neck.Length; i++) {
				DrawCostumeItem(ref pos, game.costume_manager.list_neck[i], col, 2);
				SlideElements4(pos.y);
				pos.y += UPGRADE_SPACING;
			}

			temp_y[3] = pos.y;
			DrawColumnLabelMinor(game.costume_manager.category_name[3], ref pos);
			for (int i = 0; i < game.costume_manager.list_eye.Length; i++) {
				DrawCostumeItem(ref pos, game.costume_manager.list_eye[i], col, 3);
				SlideElements4(pos.y);
				pos.y += UPGRADE_SPACING;
			}

			temp_y[4] = pos.y;
			DrawColumnLabelMinor(game.costume_manager.category_name[4], ref pos);
			for (int i = 0; i < game.costume_manager.list_effect.Length; i++) {
				DrawCostumeItem(ref pos, game.costume_manager.list_effect[i], col, 4);
				SlideElements4(pos.y);
				pos.y += UPGRADE_SPACING;
			}

			// bonus_costume_category must be between 0 and 4 here. The goal becomes that label's y
			// plus 136, and the request is reset to -1, so the jump happens only once.
			if (game.bonus_costume_category > -1) {
				game.column_upgrades_goal[col] = temp_y[game.bonus_costume_category] + 136;
				game.bonus_costume_category = -1;
			}

			UpdateGameColumnScrollMax(col, pos.y);

			// The preview is drawn at a fixed point, y 0 and 100 left of the right edge,
			// independent of the scroll.
			pos.y = 0;
			pos.x = RGame.UI_RIGHT - 100;
			game.DrawSpriteUI(pos, 0.37f, 0.37f, game.C_white, 1, 25);
			SelectAndDrawInvisRing(pos, 1999, 1.85f, false);
			SlideElements4(pos.y);

			// The particles and the costumed cat are drawn between CatUILayerStart and
			// CatUILayerEnd, with sliding restarted for that layer.
			game.CatUILayerStart();
			SlideStart();

			game.DrawParticlesUI();

			DrawCatCostumes(pos, CatType.SHORTHAIR, false,  25f);
			SlideElements4(pos.y);

			game.CatUILayerEnd();
		}
		/// <summary>
		/// idx is a costume id into costume_manager, and category picks the unlock flag and icon.
		/// toggles is true, so a bought costume shows EQUIP or UNEQUIP instead of a price.
		/// </summary>
		public void DrawCostumeItem(ref Vector2 pos, int idx, int col, int category) {
			DrawExpandableItem(game.costume_manager.name[idx], game.costume_manager.desc[idx], "UNLOCK", game.ConvertToScore(game.costume_manager.cost[idx]), ref pos, col, idx, game.costume_manager.enabled[idx], game.costume_manager.bought[idx], game.costume_manager.category_unlocked[category], game.costume_manager.category_icons[category], true);
		}

		//CATS///////////////////////////////////////////////// /////////////////////
		public void DrawColumnUnlocks() {
			SlideStart();
			int col = 2;
			Vector2 pos = position;

			pos.y -= game.column_upgrades_view[col];

			pos.y += 93;
			for (int i = 0; i < 7; i++) {
				DrawUnlockItem(ref pos, i, col);
				SlideElements4(pos.y);
				pos.y += UPGRADE_SPACING;
			}

			UpdateGameColumnScrollMax(col, pos.y);
		}
		/// <summary>
		/// force_expand always writes to column_expanded[2], whatever col is, so that row opens.
		/// Unavailable cats show "UNKNOWN CAT". In old_school_mode the displayed cost is halved, so
		/// 5000 becomes 2500. The active and bought flags both come from unlock_complete.
		/// </summary>
		public void DrawUnlockItem(ref Vector2 pos, int idx, int col, bool force_expand=false) {
			if (force_expand) {
				game.column_expanded[2] = idx;
			}
			DrawExpandableItem(game.unlock_manager.unlock_available[idx]?game.unlock_manager.unlock_name[idx]:"UNKNOWN CAT", game.unlock_manager.unlock_desc[idx], "UPGRADE", game.ConvertToScore(game.unlock_manager.unlock_gems[idx] / ((game.old_school_mode) ? 2 : 1)), ref pos, col, idx, game.unlock_manager.unlock_complete[idx], game.unlock_manager.unlock_complete[idx], game.unlock_manager.unlock_available[idx], game.unlock_manager.unlock_icon[idx]);
		}
		/// <summary>
		/// Unlike DrawUnlockItem, this shows the real name and the full gem cost whatever the
		/// availability or old_school_mode. It uses the non-scrolling DrawExpandedItem at the given
		/// pos in column 2.
		/// </summary>
		public void DrawUnlockItem2(Vector2 pos, int idx) {
			DrawExpandedItem(game.unlock_manager.unlock_name[idx], game.unlock_manager.unlock_desc[idx], "UPGRADE", game.ConvertToScore(game.unlock_manager.unlock_gems[idx]), pos, 2, idx, game.unlock_manager.unlock_complete[idx], game.unlock_manager.unlock_complete[idx], game.unlock_manager.unlock_icon[idx]);
		}

		//MODIFIERS///////////////////////////////////////////////// /////////////////////
		public void DrawColumnModifiers() {
			SlideStart();
			int col = 3;
			Vector2 pos = position;

			pos.y -= game.column_upgrades_view[col];

			pos.y += 93;
			for (int i = 0; i < 7; i++) {
				DrawModifierItem(ref pos, i, col);
				SlideElements4(pos.y);
				pos.y += UPGRADE_SPACING;
			}

			DrawColumnLabelMinor("PERMANENT UPGRADES", ref pos);

			int idx = 7;
			string s;
			// The "|"-separated note is added only when the next slot is unlocked but this one is
			// not bought yet.
			if (game.power_manager.slot2_unlocked) {
				s = "USE 2 BOOSTS AT ONCE" + ((game.power_manager.slot3_unlocked && !game.power_manager.slot2_bought)?"|(REQUIRED FOR TRIPLE BOOST)":string.Empty);
				DrawExpandableItem("DOUBLE BOOST", s, "UPGRADE", game.ConvertToScore(10000), ref pos, col, idx, game.power_manager.slot2_bought, game.power_manager.slot2_bought, game.power_manager.slot2_unlocked, 104);
			} else {
				// Locked slots pass col + 10. DrawExpandableItem strips the 10 when looking up
				// expansion, but it compares 13 against active_column. It also draws the icon as a
				// dark silhouette.
				DrawExpandableItem("LOCKED UPGRADE", "USE 2 BOOSTS AT ONCE", "UPGRADE", game.ConvertToScore(10000), ref pos, col+ 10, idx, game.power_manager.slot2_bought, game.power_manager.slot2_bought, game.power_manager.slot2_unlocked, 104);
			}
			SlideElements4(pos.y);
			pos.y += UPGRADE_SPACING;
			idx++;
			if (game.power_manager.slot3_unlocked) {
				s = "USE 3 BOOSTS AT ONCE" + ((game.power_manager.slot4_unlocked && !game.power_manager.slot3_bought) ? "|(REQUIRED FOR QUADRUPLE BOOST)" : string.Empty);
				// Here `unlocked` also needs the previous slot bought, so triple needs double and
				// quadruple needs triple.
				DrawExpandableItem("TRIPLE BOOST", s, "UPGRADE", game.ConvertToScore(15000), ref pos, col, idx, game.power_manager.slot3_bought, game.power_manager.slot3_bought, (game.power_manager.slot2_bought && game.power_manager.slot3_unlocked), 103);
			} else {
				DrawExpandableItem("LOCKED UPGRADE", "USE 3 BOOSTS AT ONCE", "UPGRADE", game.ConvertToScore(15000), ref pos, col+10, idx, game.power_manager.slot3_bought, game.power_manager.slot3_bought, (game.power_manager.slot2_bought && game.power_manager.slot3_unlocked), 103);
			}
			SlideElements4(pos.y);
			pos.y += UPGRADE_SPACING;
			idx++;
			if (game.power_manager.slot4_unlocked) {
				DrawExpandableItem("QUADRUPLE BOOST", "USE 4 BOOSTS AT ONCE", "UPGRADE", game.ConvertToScore(20000), ref pos, col, idx, game.power_manager.slot4_bought, game.power_manager.slot4_bought, (game.power_manager.slot3_bought && game.power_manager.slot4_unlocked), 102);
			} else {
				DrawExpandableItem("LOCKED UPGRADE", "USE 4 BOOSTS AT ONCE", "UPGRADE", game.ConvertToScore(20000), ref pos, col+10, idx, game.power_manager.slot4_bought, game.power_manager.slot4_bought, (game.power_manager.slot3_bought && game.power_manager.slot4_unlocked), 102);
			}
			SlideElements4(pos.y);
			pos.y += UPGRADE_SPACING;

			UpdateGameColumnScrollMax(col, pos.y);

			// The stat box sits at a fixed spot, 90 below `position` and 90 left of the right
			// edge, and shows PowerManager.MOD_USED out of MOD_SLOTS.
			pos.y = position.y + 90;
			pos.x = RGame.UI_RIGHT - 90;
			DrawUpgradeStat(pos, "ACTIVE", PowerManager.MOD_USED.ToString() + " OF " + PowerManager.MOD_SLOTS.ToString());
			SlideElements4(pos.y);

			// arc_help_alpha moves by 3 times FRAMETIME_UI per frame and is clamped to between 0
			// and 1. DrawExpandableItem reads it to fade the arrows beside the buy button of icon
			// 111.
			if (game.arc_extend_force && alpha > 0.5f) {
				game.arc_help_alpha = Mathf.Min(1, game.arc_help_alpha + RGame.FRAMETIME_UI*3);
			} else {
				game.arc_help_alpha = Mathf.Max(0, game.arc_help_alpha - RGame.FRAMETIME_UI * 3);
			}
		}

		/// <summary>
		/// The background is centred 55 right of pos. The title sits 12 above pos and the value 16
		/// below it.
		/// </summary>
		public void DrawUpgradeStat(Vector2 pos, string s1, string s2) {
			DrawMedBG(pos + Vector2.right*55f, 38, 200, 8);
			DrawStringSmallShadow(s2, pos+Vector2.up*16, 0.6f, StringOffset.CENTER, game.C_ui_text2);
			game.DrawTitle(s1, pos-Vector2.up*12, 0.8f, game.C_white, true);
		}

		//GENERAL///////////////////////////////////////////////// /////////////////////
		public void DrawUpgradeGC(Vector2 pos) {
			// The last argument is true when GameCircle is not active.
			SelectAndDrawNameItem("GAMECIRCLE", pos, 0.5f, 95, !game.GameCircleActive());
		}

		/// <summary>
		/// True when x is more than 850 from 0 either way, so 900 or -851 count and 850 does not.
		/// TooFarOffscreen2 uses 2500.
		/// </summary>
		public bool TooFarOffscreen(float pos_x) {
			return (pos_x < -850) || (pos_x > 850);
		}
		public bool TooFarOffscreen2(float pos_x) {
			return (pos_x < -2500) || (pos_x > 2500);
		}

		public void UpdateGameColumnScrollMax(int col, float pos_y) {
			// pos_y plus the current view gives the unscrolled content end. The visible height,
			// 345 or 385 on tablets, is then subtracted. Columns 1 to 4 with no row open add the
			// 66.5 that an open row adds, so the limit does not jump when a row opens or closes.
			// For example, pos_y 700 and view 100 on a phone give 800 - 345 + 66.5 = 521.5. Short
			// content clamps the result to 0.
			game.COLUMN_SCROLL_MAX[col] = Mathf.Max(0, pos_y + game.column_upgrades_view[col] - (UnityManager.tablet ? 385 : 345) + (col > 0 && col < 5 && game.column_expanded[col] < 0 ? 66.5f : 0));
		}

		/// <summary>
		/// Draws one upgrade row and, if that row is the column's open one, its sliding description
		/// panel and buy or equip button. A col of 10 or more marks a locked variant, and the
		/// expansion lookup uses col minus 10. sel is the row id compared with column_expanded and
		/// menu_selection.
		/// </summary>
		public void DrawExpandableItem(string s_name, string s_desc, string s_buy, string s_cost, ref Vector2 pos, int col, int sel, bool active, bool bought, bool unlocked, int icon, bool toggles=false, bool cat=false) {
			bool expanded = game.column_expanded[col < 10 ? col : col-10] == sel;
			bool culled = false;
			// Rows outside the visible band return at once, unless they are open. An open row
			// still runs so its panel can animate closed, and it still adds its 66.5 to pos.
			if (pos.y > RGame.UI_BOTTOM + UPGRADE_HEIGHT + 5 || pos.y < position.y + 15) {
				if (!expanded) {
					return;
				} else {
					culled = true;
				}
			}
			Vector2 pos2 = pos;

			if (unlocked && game.active_column == col) {
				TestMouseInRect(pos2, 283, UPGRADE_HEIGHT, sel);
			}

			bool sel_bool = (sel == game.menu_selection && col == game.active_column);
			// type_idx is 0 for locked, 1 for unlocked but not active, and 2 for active.
			int type_idx = !active ? ( unlocked ? 1 : 0 ) : 2;

			if (expanded) {
				if (culled) {
					// An open row scrolled out of view closes faster the further it is above the
					// top. A row 40 above position.y closes at 0.5 × 50 = 25. Rows below the
					// bottom give a negative value and use the minimum of 3. Opening always runs
					// at rate 2.
					float REAL_SPEED = Mathf.Max(0.5f * (position.y + 10 - pos.y), 3);
					game.column_expand_anim[col] = Mathf.Max(0, game.column_expand_anim[col] - RGame.FRAMETIME_DRAW * REAL_SPEED);
				} else {
					game.column_expand_anim[col] = Mathf.Min(1, game.column_expand_anim[col] + RGame.FRAMETIME_DRAW * 2);
				}

				// The raw animation value is eased with Sinerp. Below 0.01 the panel is not drawn
				// at all.
				anim_state6 = Mathfx.Sinerp(0, 1, game.column_expand_anim[col]);
				if (anim_state6 > 0.01f) {
					pos2.y += 63f * anim_state6;
					game.DrawQuadBarHorizontal(pos2 - Vector2.up*(30*anim_state6), 69.3f*anim_state6, 69.3f * anim_state6, 450, game.C_white, 31);
					pos2.x = pos.x - 270;
					DrawStringSmallMaybeSplit(s_desc, pos2, 0.6f, StringOffset.LEFT, game.C_ui_text2);

					pos2.x = pos.x + 210;
					pos2.y -= 1;
					float dist = anim_state6 * 31f;

					// A bought toggle item shows UNEQUIP only in column 3 while it is active, and
					// EQUIP while it is inactive. An unbought item shows s_buy.
					if (toggles && bought) {
						if (active) {
							if (col == 3) {
								SelectAndDrawNameItemLarge("UNEQUIP", pos2, 98, false, 1, 0.333f * anim_state6);
							}
						} else {
							SelectAndDrawNameItemLarge("EQUIP", pos2, 98, false, 1, 0.333f * anim_state6);
						}
					} else if (!bought) {
						SelectAndDrawNameItemLarge(s_buy, pos2, 98, false, 1, 0.333f * anim_state6);
						if (col == 3 && icon == 111 && game.arc_help_alpha > 0) {
							// The two arrows sit either side of the button, 60 away plus a wobble
							// from anim_state2.
							float arrow_dist = 60f + anim_state2 * 6;
							DrawTutArrow(pos2 + Vector2.right * arrow_dist, (Mathf.PI * 0.5f * 3), 0.15f * anim_state6, game.arc_help_alpha);
							DrawTutArrow(pos2 - Vector2.right * arrow_dist, (Mathf.PI * 0.5f * 1), 0.15f * anim_state6, game.arc_help_alpha);
						}
					}
				}
			}

			// The row body is skipped for culled rows. Only the open panel above was drawn.
			if (!culled) {
				pos2 = pos;
				DrawBoxBackdropState(pos2, 250, UPGRADE_HEIGHT, type_idx, sel_bool);

				if (icon > -1) {
					pos2.x -= 250;
					// Cat rows draw sprite 60 behind the icon. A locked cat shows a dark
					// silhouette with sprite 13 over it, and an unlocked one gets a soft shadow
					// one unit below.
					if (col == 2) {
						game.DrawSpriteUI(pos2, 0.13f, 0.13f, game.C_white, 1f, 60);
						if (!unlocked) {
							game.DrawSpriteUI(pos2, 0.21f, 0.21f, game.C_black, 0.7f, icon);
							game.DrawSpriteUI(pos2, 0.18f, 0.18f, game.C_white, 1, 13);
						} else {
							game.DrawSpriteUI(pos2 + Vector2.up, 0.21f, 0.21f, game.C_black, 0.4f, icon);
							game.DrawSpriteUI(pos2, 0.21f, 0.21f, game.C_white, 1f, icon);
						}
					} else {
						if (col == 4) {
							game.DrawSpriteUI(pos2, 0.2f, 0.2f, game.C_white,  unlocked ? 1 : 1, 65);
						}
						if (col >= 10) {
							game.DrawSpriteUI(pos2, 0.2f, 0.2f, game.C_black,  0.7f, icon);
						} else {
							game.DrawSpriteUI(pos2, 0.2f, 0.2f, game.C_white,  unlocked ? 1 : 1, icon);
						}
					}
					// Leaves room for the icon before the name. Without an icon, the name starts
					// at pos.x.
					pos2.x += 35;
				}

				game.DrawTitle(s_name, pos2, 0.8f, game.C_white, false, unlocked);

				pos2.x = pos.x + 210;
				// The right side shows one of three states. Bought shows a bar with sprite 32 and
				// adds sprite 11 when active. Unlocked shows the price, as money in column 0 and
				// gems elsewhere. Locked shows the bar with sprite 13.
				if (bought) {
					float SCL = 0.16f;
					game.DrawQuadBarHorizontal(pos2 + Vector2.up *2, COUNTER_SIZE2, COUNTER_SIZE2, 90, game.C_white, 67);
					game.DrawSpriteUI(pos2 + Vector2.up, SCL, SCL, game.C_black, 0.4f, 32);
					game.DrawSpriteUI(pos2 - Vector2.up, SCL, SCL, game.C_white, 1, 32);
					if (active) {
						game.DrawSpriteUI(pos2, 0.17f, 0.17f, game.C_white, 1f, 11);
					}
				} else if (unlocked) {
					if (col == 0) {
						DrawMoneyPrice2(pos2, s_cost, 1);
					} else {
						DrawGemPrice2(pos2, s_cost, 1);
					}
				} else {
					float SCL = 0.16f;
					game.DrawQuadBarHorizontal(pos2 + Vector2.up *2, COUNTER_SIZE2, COUNTER_SIZE2, 90, game.C_white, 67);
					game.DrawSpriteUI(pos2 + Vector2.up, SCL, SCL, game.C_black, 0.4f, 32);
					game.DrawSpriteUI(pos2 - Vector2.up, SCL, SCL, game.C_white, 1, 32);
					game.DrawSpriteUI(pos2, 0.18f, 0.18f, game.C_white, 1, 13);
				}

				// Only unlocked rows get the small indicator below them, using sprite 19 when open
				// and 20 when closed.
				if (unlocked) {
					pos2 = pos;
					pos2.y += 24.5f;
					if (expanded) {
						game.DrawQuadUI(pos2, 7, 5, game.C_white, 1, 19);
					} else {
						game.DrawQuadUI(pos2, 7, 5, game.C_white, 1, 20);
					}
				}
			}

			// Pushes the following rows below the open panel. This is the same 66.5 that
			// UpdateGameColumnScrollMax expects.
			if (expanded) { 
				pos.y += 66.5f;
			}
		}
	}
}
