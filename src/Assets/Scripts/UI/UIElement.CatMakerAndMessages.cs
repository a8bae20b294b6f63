/*
 * Draws the create-a-cat editor, the in-game cat popups, the tutorial hint banners and the timed
 * notice banners (skip recharged, mission complete, new mission, goal complete, plain message).
 * Each method reads `game` state and this element's animation fields (`alpha`, `fade_in`,
 * `anim_state3`, `counter1`, `display_string`, `position`) and issues draw calls. Draws are
 * grouped: `SlideStart` opens a group, and a `SlideElements`, `SlideElements2` or
 * `SlideElementsLR` call after the draws closes it with that group's own arguments. Animated cats
 * are drawn between `game.CatUILayerStart` and `game.CatUILayerEnd`, with their own slide group
 * inside that bracket.
 */
using UnityEngine; 
using System.Xml.Serialization;

namespace Ralvelia
{
    public partial class UIElement
    {
		/// <summary>
		/// Builds the whole editor screen each call. When `cm_hide_ui` is set, only the invisible
		/// ring and the cat are drawn. Buttons are told apart by selection id: left column 0, 4, 3
		/// and 1, costume icon 2, tabs 200 to 202, right column 10 to 15, 20 to 22 or 30 to 33 by
		/// tab, palette boxes from 100, 120 or 140, and ring 1999.
		/// </summary>
		public void DrawCatMakerMain ()
		{
			SlideStart ();

			Vector2 pos = Vector2.zero;
			pos.y = RGame.UI_TOP + TITLE_GAP_TOP;
			if (!game.cm_hide_ui) {
				DrawTitle ("CREATE-A-CAT", pos, 1f, UPGRADE_WIDTH2);
				// Each following group steps its `SlideElements` arguments (1.05/0.02, 1/0.04,
				// 0.95/0.06, ...), so every button in a column gets different values.
				SlideElements (1.1f);
				
				pos.x = RGame.UI_LEFT + 75;
				SelectAndDrawNameItem ("SLOTS", pos, 0.5f, 0, false, 1f, 0.5f, 1f);
				SlideElements (1.05f, 0.02f);
				
				float spc = 85;
				pos.y += spc;
				SelectAndDrawNameItem ("NEXT BG", pos, 0.5f, 4, false, 1f, 0.5f, 1f);
				SlideElements (1f, 0.04f);
				
				pos.y += spc;
				SelectAndDrawNameItem ("HIDE UI", pos, 0.5f, 3, false, 1f, 0.5f, 1f);
				SlideElements (0.95f, 0.06f);
				
				pos.y += spc;
				SelectAndDrawNameItem ("COSTUMES", pos, 0.5f, 1, false, 1f, 0.5f, 1f);
				// The icon beside COSTUMES shows the costume on/off state: a two-part icon when
				// `cm_costume` is set, a single icon otherwise.
				if (game.cm_costume) {
					SelectAndDrawIconItemSmall2 (12, 66, pos + Vector2.right * 100f, 2, false, 1f, 0.5f);
				} else {
					SelectAndDrawIconItemSmall (60, pos + Vector2.right * 100f, 2, false, 1f, 0.5f);
				}
				SlideElements (0.9f, 0.08f);
					
				// `cm_show_colors` picks the open palette: 0 none, 1 eyes, 2 body, any other value
				// pattern. Each branch also leaves `pos.y` where the two bottom-left buttons
				// start.
				if (game.cm_show_colors == 0) {
					pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
				}
				else if (game.cm_show_colors == 1) {
					pos.y = RGame.UI_BOTTOM - 34;
					pos.x = 0; 
					DrawColorRow (pos, game.cm_cidx_eyes, 140, game.cma_color_eyes);

					SlideElements (1.05f, 0.02f);
					// On narrow screens the bottom buttons stack 85 units above the palette row.
					// On wide screens they go back to normal bottom-button height beside it.
					if (!UnityManager.screen_wide) {
						pos.y -= 85;
					} else {
						pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
					}
				}
				else {
					// Body and pattern share one index, so one row is drawn from `cidx` and the
					// other from `cidx - 12`. For example, cidx 14 gives body active 14 and
					// pattern active 2, so only the pattern row highlights its third box. Cidx 3
					// gives pattern active -9, which matches no box.
					int cidx = game.cm_show_colors == 2 ? game.cm_cidx_body : game.cm_cidx_pattern;
					pos.y = RGame.UI_BOTTOM - 34;
					pos.x = 0; 
					DrawColorRow (pos, cidx, 100, game.cma_color_body);
					
					SlideElements (1.05f, 0.02f);
					pos.y -= 63;
					DrawColorRow (pos, cidx - 12, 120, game.cma_color_pattern);

					SlideElements (1f, 0.04f);
					if (!UnityManager.screen_wide) {
						pos.y -= 85;
					} else {
						pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
					}
				}
				
				pos.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
				SelectAndDrawIconItemSmall (2, pos, 99, false, 1f, 1f);
				SlideElements (0.95f, 0.06f);
				
				pos.y -= 85;
				pos.x = RGame.UI_LEFT + 40f;
				SelectAndDrawIconItemSmall (99, pos, 5, false, 1f, 0.67f);
				SlideElements (0.9f, 0.08f);

				pos.x = 0;
				pos.y = RGame.UI_TOP + TITLE_GAP_TOP + 65;
					
				// Three tabs are spaced 150 apart at x = -150, 0 and 150. The backing bar is
				// 150*2+80 = 380 wide, so it spans all three plus 40 on each side.
				float sp = 150f;
				game.DrawQuadBarHorizontal (pos + Vector2.up * 4, 37, 37, sp * 2 + 80f, game.C_white, 25);
				pos.x -= sp * 1f;
				for (int i = 0; i < 3; i++) {
					// Only the active tab gets the highlight bar and full scale 1. The others are
					// drawn at 0.8.
					if (i == game.cm_active_editor) {
						game.DrawSpriteBarHorizontal (pos + Vector2.up * 3, 0.18f, 0.18f, 0.5f, game.C_white, 33);
						SelectAndDrawNameItem (game.cm_header_names [i], pos, 0.5f, 200 + i, false, 1f, 0.5f, 1f);
					} else {
						SelectAndDrawNameItem (game.cm_header_names [i], pos, 0.5f, 200 + i, false, 0.8f, 0.5f, 1f);
					}
					pos.x += sp;
				}
					
				SlideElements (1.075f, 0.01f);

				// The right-hand column depends on the active tab and reuses the 85-unit spacing
				// of the left column.
				float dy = spc;
				switch (game.cm_active_editor) {
				case 0:
					pos.y = RGame.UI_TOP + TITLE_GAP_TOP;
					pos.x = RGame.UI_RIGHT - 75;
					SelectAndDrawNameItem ("OUTER FUR", pos, 0.5f, 10, false, 1f, 0.5f, 1f);
					SlideElements (1.05f, 0.02f);
					
					pos.y += dy;
					SelectAndDrawNameItem ("INNER FUR", pos, 0.5f, 11, false, 1f, 0.5f, 1f);
					SlideElements (1.03f, 0.03f);
					
					pos.y += dy;
					SelectAndDrawNameItem ("TAIL", pos, 0.5f, 12, false, 1f, 0.5f, 1f);
					SlideElements (1.01f, 0.04f);
					
					pos.y += dy;
					SelectAndDrawNameItem ("WHISKERS", pos, 0.5f, 13, false, 1f, 0.5f, 1f);
					SlideElements (0.99f, 0.05f);
					
					pos.y += dy;
					SelectAndDrawNameItem ("EARS", pos, 0.5f, 14, false, 1f, 0.5f, 1f);
					SlideElements (0.97f, 0.06f);
					
					pos.y += dy;
					SelectAndDrawNameItem ("PAWS", pos, 0.5f, 15, false, 1f, 0.5f, 1f);
					SlideElements (0.95f, 0.07f);
					break;
				case 1:
					pos.y = RGame.UI_TOP + TITLE_GAP_TOP;
					pos.x = RGame.UI_RIGHT - 75;

					// The highlight bar marks the entry whose palette is open. It uses the same
					// `cm_show_colors` codes as the palette branch above: 2 body, 3 inner fur, 1
					// eyes.
					if (game.cm_show_colors == 2) {
						game.DrawSpriteBarHorizontal (pos + Vector2.up * 3, 0.18f, 0.18f, 0.5f, game.C_white, 33);
					}
					SelectAndDrawNameItem ("BODY", pos, 0.5f, 20, false, 1f, 0.5f, 1f);
					SlideElements (1.05f, 0.02f);
					
					pos.y += dy;
					if (game.cm_show_colors == 3) {
						game.DrawSpriteBarHorizontal (pos + Vector2.up * 3, 0.18f, 0.18f, 0.5f, game.C_white, 33);
					}
					SelectAndDrawNameItem ("INNER FUR", pos, 0.5f, 21, false, 1f, 0.5f, 1f);
					SlideElements (1f, 0.04f);
					
					pos.y += dy;
					if (game.cm_show_colors == 1) {
						game.DrawSpriteBarHorizontal (pos + Vector2.up * 3, 0.18f, 0.18f, 0.5f, game.C_white, 33);
					}
					SelectAndDrawNameItem ("EYES", pos, 0.5f, 22, false, 1f, 0.5f, 1f);
					SlideElements (0.95f, 0.06f);
					break;
				case 2:
					pos.y = RGame.UI_TOP + TITLE_GAP_TOP;
					pos.x = RGame.UI_RIGHT - 75;

					// Each size entry gets a counter showing its current value, drawn left of the
					// button by `DrawSizeLabel`.
					DrawSizeLabel (pos, game.cm_sz_body);
					SelectAndDrawNameItem ("BODY", pos, 0.5f, 30, false, 1f, 0.5f, 1f);
					SlideElements (1.05f, 0.02f);
					
					pos.y += dy;
					DrawSizeLabel (pos, game.cm_sz_fur);
					// FUR is passed `cm_tex_body == 0` as the fourth flag. It is the only entry in
					// the editor whose flag depends on state.
					SelectAndDrawNameItem ("FUR", pos, 0.5f, 31, game.cm_tex_body == 0, 1f, 0.5f, 1f);
					SlideElements (1f, 0.04f);
					
					pos.y += dy;
					DrawSizeLabel (pos, game.cm_sz_length);
					SelectAndDrawNameItem2 ("TAIL", "LENGTH", pos, 0.5f, 32, false, 1f, 0.5f);
					SlideElements (0.95f, 0.06f);
					
					pos.y += dy;
					DrawSizeLabel (pos, game.cm_sz_thick);
					SelectAndDrawNameItem2 ("TAIL", "WIDTH", pos, 0.5f, 33, false, 1f, 0.5f);
					SlideElements (0.9f, 0.08f);
					break;
				}
			}
			// kitty
			pos = Vector3.zero;
			// The ring covers the cat at the center with selection id 1999. It is added even when
			// the rest of the UI is hidden.
			SelectAndDrawInvisRing (pos, 1999, 3.3f, false);

			game.CatUILayerStart();

			// A fresh group is opened inside the cat layer so the rings and cat slide with their
			// own 1.3 factor, separate from the buttons above.
			SlideStart ();
			
			Color cbk = game.C_black;
			cbk.a = 0.3f;
			float lr = 145f;
			float ls = 15f;
			float ws = 25f;
			// Each ring is drawn twice: first as a 30%-alpha black copy shifted down the screen (5
			// or 2 units), then white on top, giving a drop shadow. The outer ring is 25 wide and
			// the inner 15, both at radius 145.
			game.DrawArc360Inverted2 (pos + Vector2.up * 5, lr, ws, cbk, 52);
			game.DrawArc360Inverted2 (pos, lr, ws, game.C_white, 52);
			game.DrawArc360Inverted2 (pos + Vector2.up * 2, lr, ls, cbk, 59);
			game.DrawArc360Inverted2 (pos, lr, ls, game.C_white, 59);
			
			game.DrawParticlesUI ();
			// The cat is drawn as FIRECAT, but its scale comes from `k_size_mod` at
			// `tutorial_cat`. `no_costumes` is the inverse of the costume toggle.
			DrawCatCostumes (pos, CatType.FIRECAT, 
			               !game.cm_costume, 45f * game.k_size_mod[game.tutorial_cat]);
			SlideElements (1.3f);
			game.CatUILayerEnd();
		}
		
		/// <summary>
		/// Puts a highlight bar 25 units left of the button and a counter for `label` 87 units left
		/// of it, at scale 0.25.
		/// </summary>
		public void DrawSizeLabel (Vector2 pos, int label)
		{
			game.DrawSpriteBarHorizontal (pos + Vector2.up * 3 - Vector2.right * 25f, 0.18f, 0.18f, 0.75f, 
			                              game.C_white, 32);
			DrawButtonCounter (pos - Vector2.right * 87f + Vector2.up * 3.5f, label, 0.25f);
		}
		
		/// <summary>
		/// Draws 12 color boxes centered on `pos.x`. Starting 75*5.5 = 412.5 to the left, the boxes
		/// sit at -412.5 through +412.5. A palette with fewer than 12 entries draws nothing, and
		/// entries past 12 are ignored.
		/// </summary>
		public void DrawColorRow (Vector2 pos, int active, int sel_offset, Color[] colors)
		{
			if (colors.Length < 12) {
				return;
			}
			float dx = 75f;
			pos.x -= dx * 5.5f;
			for (int i = 0; i < 12; i++) {
				// Box i gets selection id `i + sel_offset`. It is highlighted only when `active`
				// equals i, so an out-of-range `active` highlights none.
				SelectAndDrawColorBox (colors [i], pos, i + sel_offset, active == i);
				pos.x += dx;
			}
		}

		/// <summary>
		/// Animates and draws one UI cat of type `ct` at `pos`. The animation state and tail come
		/// from per-type slots in `game.cat_anim_ui` and `game.ui_tail`.
		/// </summary>
		public void DrawCatCostumes (Vector2 pos, CatType ct = CatType.SHORTHAIR, 
		                             bool no_costumes = false, float scl = 18f)
		{
			int catt = (int)ct;
			CatAnimDrawData cd = game.cat_anim_ui [catt];
			cd.SetBody (pos, game.k_cat_size [catt] * scl);
			// At 30 fps the animation is stepped twice per drawn frame, and the tail likewise
			// below.
			if (UnityManager.fps30) {
				cd.ProcessAnim();
			}
			cd.ProcessAnim();
			// Until the cat has teleported in, its animation still advances but nothing is drawn.
			if (!cd.teleported_in) {
				return;
			}
				
			// The wind pushes the tail down and sideways: +x without costumes, -x with them. For
			// example, no_costumes gives (1, -0.5).
			Vector2 wind = Vector2.up * -0.5f - Vector2.right * (no_costumes ? -1f : 1f);
			if (UnityManager.fps30) {
				game.ui_tail [catt].ProcessTail (wind, false, false);
			}
			game.ui_tail [catt].ProcessTail (wind, false, false);
			// The wind is then reused as the tail root offset from the body. With scl 18 and size
			// 1 the factor is -7.2, so (1, -0.5) becomes (-7.2, 3.6), and it is scaled again by
			// `body_s` when added to `body_pos`.
			wind.x *= -(scl * 0.4f) * game.k_cat_size [catt];
			wind.y *= -(scl * 0.4f) * game.k_cat_size [catt];
			// `DrawTailPure` returns a vector that replaces `wind`. `TailEffects` receives it when
			// the tail is shorter than full length.
			wind = game.DrawTailPure (cd.body_pos + wind * cd.body_s, game.ui_tail [catt].tail_pos, scl * cd.body_s * 0.9f, 
			                    cd.tail_len, catt, cd.shaking_flash);
			if (cd.tail_len < 1f) {
				cd.TailEffects (wind, scl * game.k_tail_thickness [catt]);
			}

			// The body is drawn after the tail, so it covers the tail root.
			game.DrawCatPure (cd, catt, 
			                  game.k_cat_size [catt] * scl, cd.shaking, cd.shaking_flash, no_costumes);
		}

		/// <summary>
		/// Shows the tutorial hint selected by `counter1`, faded by `alpha`. Cases that point at an
		/// on-screen button also set that button's help alpha on `game`.
		/// </summary>
		public void DrawTutorialOverlay()
		{
			if (alpha == 0) {
				return;
			}
			
			Color c = game.C_ui_text2;
			c.a = alpha;
			
			Vector2 pos = position;
			Vector2 vx;
			float cp = 42f;
			float sc = 0.65f;
			// Hint 1 also draws a rotated sprite at a fixed level point converted to UI space. It
			// is sized by the camera scale and fades against `pulse_out`. The `sc` it overwrites
			// is not used again in case 1.
			if (counter1 == 1) {
				vx = Vector2.up * -8.5f + Vector2.right * -45.5f;
				vx = game.LevelToUI (vx);
				sc = 0.55f * game.camera.scale;
				game.DrawSpriteUIRotated (vx, sc, sc, 
				                          1.6144296f, game.C_white, 1f - game.pulse_out, 136);
			}

			SlideStart();
			switch (counter1) {
			case 25:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "MAXIMIZE YOUR SPEED");
				DrawStringSmallShadow ("(IF YOU SLOW DOWN, JUMP!)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 23:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "5 ATTEMPTS PER CHALLENGE");
				DrawStringSmallShadow ("(5 MORE EVERY DAY OR BUY WITH GEMS)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 24:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "TWO ATTEMPTS PER DAY");
				DrawStringSmallShadow ("(SO MAKE THEM COUNT)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 18:
				pos.y = RGame.UI_BOTTOM - 90;
				pos.x = RGame.UI_RIGHT - 410;
				DrawTutorialMessageSimple (pos, "GET CLOSE AND TAP THIS", 400);
				DrawStringSmallShadow ("(SAVE THE KITTEN FAST!)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);

				// The button help fades in during the second half of the message fade: alpha 0.5
				// or less gives 0, 0.75 gives 0.5, and 1 gives 1.
				game.boom_help_alpha = Mathf.Clamp01 ((alpha - 0.5f) * 2f);
				break;
			case 19:
				pos.y = -50;
				DrawTutorialMessageLarge (pos, "NOW!");
				break;
			case 20:
				pos.y = RGame.UI_TOP + 110f; 
				pos.x = RGame.UI_LEFT + 400; 
				DrawTutorialMessageSimple (pos, "TAP TO RESTART THE TIME TRIAL", 420);
				DrawStringSmallShadow ("(RESTARTS AT 1ST SUB-LEVEL)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				
				game.restart1_help_alpha = Mathf.Clamp01 ((alpha - 0.5f) * 2f);
				break;
			case 21:
				pos.y = RGame.UI_TOP + 150; 
				pos.x = RGame.UI_LEFT + 400; 
				DrawTutorialMessageSimple (pos, "TAP TO RESTART CURRENT SUB-LEVEL", 450);
				DrawStringSmallShadow ("(COSTS GEMS, SO USE IT SPARINGLY)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				
				game.restart2_help_alpha = Mathf.Clamp01 ((alpha - 0.5f) * 2f);
				break;
			case 0:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "TOUCH AND HOLD TO AIM");
				DrawStringSmallShadow ("(INSIDE THE ORANGE CIRCLE)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 1:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "RELEASE TO JUMP", 250);
				break;
			case 2:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "WAIT FOR THE FUSE", 320);
				DrawStringSmallShadow ("(CAT TELE-SPLODES WHEN FUSE RUNS OUT)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 4:
				pos.y = 0;
				// Cases 4 and 5 put the small line on the opposite side of the banner (`- cp`) so
				// it reads as a lead-in to the main line.
				DrawStringSmallShadow ("OOPS! YOU MISSED SOMETHING", pos - Vector2.up * cp, sc, StringOffset.CENTER, c);
				DrawTutorialMessageSimple (pos, "NEED TO SAVE THE KITTEN", 350);
				break;
			case 5:
				pos.y = 0;
				DrawStringSmallShadow ("OOPS! YOU MISSED SOMETHING", pos - Vector2.up * cp, sc, StringOffset.CENTER, c);
				DrawTutorialMessageSimple (pos, "NEED TO GET ALL 3 SUNS", 350);
				break;
			case 17:
				pos.y = 0;
				DrawTutorialMessageSimple (pos, "NEED TO GET ALL 3 SUNS", 350);
				DrawStringSmallShadow ("(REQUIRED TO UNLOCK NEXT LEVEL)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 6:
				pos.y = RGame.UI_BOTTOM - 90;
				pos.x = RGame.UI_RIGHT - 410;
				DrawTutorialMessageSimple (pos, "INSTEAD OF WAITING, TAP THIS", 400);
				DrawStringSmallShadow ("(WHEN CLOSE TO THE BUBBLE CAGE)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				
				game.boom_help_alpha = Mathf.Clamp01 ((alpha - 0.5f) * 2f);
				break;
			case 7:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "YOU CAN JUMP TWICE");
				DrawStringSmallShadow ("(TOUCH AND HOLD TO AIM AGAIN)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 8:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "DRAG TO SCROLL OR PINCH TO ZOOM", 450);
				DrawStringSmallShadow ("(OUTSIDE THE ORANGE CIRCLE)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 9:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "THIRD TOUCH TELE-SPLODES INSTANTLY", 470);
				DrawStringSmallShadow ("(TAP WHEN CLOSE TO THE KITTEN)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 10:
				pos.y = -50;
				DrawTutorialMessageLarge (pos, "NOW!");
				break;
			case 11:
				pos.y = RGame.UI_BOTTOM - 90;
				pos.x = RGame.UI_RIGHT - 430;
				DrawTutorialMessageSimple (pos, "TAP THIS TO TELE-SPLODE EARLY", 450);
				DrawStringSmallShadow ("(AFTER THE 1ST JUMP)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				
				game.boom_help_alpha = Mathf.Clamp01 ((alpha - 0.5f) * 2f);
				break;
			case 12:
				pos.y = -50;
				DrawTutorialMessageLarge (pos, "NOW!");
				break;
			case 13:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "DO A MID-AIR JUMP", 370);
				DrawStringSmallShadow ("(DO THEM IN TIME TRIALS TOO)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 14:
				pos.y = RGame.UI_TOP + 110f; 
				pos.x = RGame.UI_RIGHT - 400;
				// The message includes the name of the first power from `power_manager`.
				DrawTutorialMessageSimple (pos, "TAP THIS TO ACTIVATE " + game.power_manager.pows_name [0], 420);
				DrawStringSmallShadow ("(POWERS ARE ACTIVE UNTIL CAT TELE-SPLODES)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				
				game.power_help_alpha = Mathf.Clamp01 ((alpha - 0.5f) * 2f);
				break;
			case 15:
				pos.y = RGame.UI_BOTTOM - 90;
				pos.x = RGame.UI_RIGHT - 410;
				DrawTutorialMessageSimple (pos, "REMINDER: TELE-SPLODE BUTTON", 400);
				
				game.boom_help_alpha = Mathf.Clamp01 ((alpha - 0.5f) * 2f);
				break;
			case 16:
				pos.y = -200;
				DrawTutorialMessageSimple (pos, "BLAST THE BOMB");
				DrawStringSmallShadow ("(LET IT DO THE WORK)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			case 22:
				pos.y = 175;
				DrawTutorialMessageSimple (pos, "REMINDER: THIRD TOUCH TELE-SPLODES", 470);
				DrawStringSmallShadow ("(TAP ANYWHERE AFTER 2ND JUMP)", pos + Vector2.up * cp, sc, StringOffset.CENTER, c);
				break;
			}
			// All tutorial banners share one left-right slide with factor 0.7.
			SlideElementsLR (0.7f);
		}
		
		/// <summary>
		/// Draws a bar 25 half-high and `w` wide (320 by default) with large shadowed text at scale
		/// 0.5, both taking this element's alpha. Callers pass a wider `w` for longer strings.
		/// </summary>
		public void DrawTutorialMessageSimple (Vector2 pos, string s, float w = 320)
		{
			Color c = game.C_white;
			c.a = alpha;
			
			float hs = 25f;
			game.DrawQuadBarHorizontal (pos, hs, hs, w, c, 67);
			DrawStringLargeShadow (s, pos, 0.5f, StringOffset.CENTER, c);
		}

		/// <summary>
		/// A bigger version for short words such as "NOW!": a 40 half-high bar 100 wide, with text
		/// at scale 0.85.
		/// </summary>
		public void DrawTutorialMessageLarge (Vector2 pos, string s, float w = 100)
		{
			Color c = game.C_white;
			c.a = alpha;
			
			float hs = 40f;
			game.DrawQuadBarHorizontal (pos, hs, hs, w, c, 67);
			DrawStringLargeShadow (s, pos, 0.85f, StringOffset.CENTER, c);
		}

		/// <summary>
		/// In speed-run mode only the level name is drawn. Otherwise one or two cat popups are
		/// drawn in the bottom-left corner.
		/// </summary>
		public void DrawCatMini ()
		{
			SlideStart ();
			Vector2 pos = Vector2.up * (RGame.UI_TOP + TITLE_GAP_TOP);
			DrawLevelName (pos, true);
			SlideElements2 (1.1f, 0.025f);
			if (game.mode_speed_run) {
				return;
			}
			pos.x = RGame.UI_LEFT + 50f;
			pos.y = RGame.UI_BOTTOM - BTN_CORNER_SMALL;
			
			float popup_h = 80;
			
			// With `option_blast_left` the popups shift 150 right.
			if (game.option_blast_left) {
				pos.x += 150;
			}
			// With two cats the first popup moves 75 (80 - 5) from the corner, and the second goes
			// 80 back, ending 5 past the single-cat spot.
			if (game.two_cats) {
				pos.y -= popup_h - 5;
			}
			DrawCatPopupLeft (pos, game.cat_first, 1f, false);
					
			SlideElements2 (-1.3f, 0.05f);
			if (game.two_cats) {
				pos.y += popup_h;
				DrawCatPopupLeft (pos, game.cat_second, 1f, false);
				SlideElements2 (-1.2f);
			}
		}
		
		/// <summary>
		/// Draws a name plate for cat type `ct`. Its bar extends 220*scl to the right of the icon,
		/// styled 27 when `bright` and 4 otherwise.
		/// </summary>
		public void DrawCatPopupLeft (Vector2 pos, CatType ct, float scl = 1f, bool bright = false)
		{
			game.DrawQuadBarHorizontal (pos + Vector2.right * (110f * scl), 30f * scl, 30f * scl, 220f * scl, 
			                            game.C_white, 
			                            bright ? 27 : 4);

			game.DrawSpriteUI (pos + Vector2.up * 2, 0.21f * scl, 0.21f * scl, game.C_black, 0.4f, 32);
			game.DrawSpriteUI (pos, 0.21f * scl, 0.21f * scl, game.C_white, 1f, 32);

			// The bright variant draws the live animated cat in the cat layer with its own
			// invisible ring. The other variant draws the static cat icon with a 40% black shadow
			// one unit down the screen.
			if (bright) {
				SelectAndDrawInvisRing (pos, 1999, 1.05f * scl, false);
				SlideElements2 (-2f);
				// kitty
				game.CatUILayerStart();
				SlideStart();
				game.DrawParticlesUI ();
				DrawCatCostumes (pos, ct, true, 19f * game.k_size_mod [(int)ct]);
				SlideElements2 (-2f);
				game.CatUILayerEnd();
				// A group is reopened after the cat layer, so the name title below belongs to the
				// caller's next slide call.
				SlideStart();
			} else {
				game.DrawSpriteUI (pos + Vector2.up, 0.26f * scl, 0.26f * scl, game.C_black, 0.4f, 
				                   game.GetCatIcon (ct));
				game.DrawSpriteUI (pos, 0.26f * scl, 0.26f * scl, game.C_white, 1f, 
				                   game.GetCatIcon (ct));
			}


			game.DrawTitle (game.GetCatName (ct), pos + Vector2.right * (130f * scl), 
			                1f * scl, game.C_white, true, true);
		}
		
		/// <summary>
		/// Draws one icon button (selection id 0) in the bottom-right corner.
		/// </summary>
		public void DrawStoryNextButton()
		{
			SlideStart ();
			
			Vector2 pos;
			pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
			pos.x = RGame.UI_RIGHT - BTN_CORNER_SMALL;
			SelectAndDrawIconItemSmall (7, pos, 0, false, 1f, 1f);
			
			SlideElements2 (-0.5f);
		}

		/// <summary>
		/// Shows the recharge banner 80 units above the UI bottom while `alpha` is positive.
		/// </summary>
		public void DrawSkipsRefilled()
		{
			if (alpha <= 0) {
				return;
			}
			Vector2 pos = position;
			pos.y = RGame.UI_BOTTOM - 40f - 40f;
			
			SlideStart();
			game.DrawQuadBarHorizontal (pos, 35, 35, 420, game.C_white, 44);
			game.DrawQuadBarHorizontal (pos, 29f, 29f, 420, game.C_white, 73);
			game.DrawTitle ("SKIP RECHARGED!", pos, 1f, game.C_white);
			
			float scl = 0.15f;
			game.DrawSpriteUI (pos - Vector2.right * 208, scl, scl, 
			                   game.C_white, 1f, 26); 
			game.DrawSpriteUI (pos - Vector2.right * 208, scl, scl, 
			                   game.C_white, 1f, 61);

			// `anim_state3` drives a flash bar that starts at the inner bar's half height 29 and
			// widens while fading. For example, 1 gives 29, 0.5 gives 34, and near 0 gives almost
			// 39.
			if (anim_state3 > 0) {
				Color cf = game.C_white;
				cf.a = anim_state3;
				scl = 29f + 10f * (1f - anim_state3);
				game.DrawQuadBarHorizontal (pos, scl, scl, 420, 
				                            cf, 16);
			}
			SlideElements2 (-0.8f);
		}
		
		/// <summary>
		/// Shows the mission-complete banner near y = 20 with the mission text and the `counter1`
		/// gem reward.
		/// </summary>
		public void DrawMissionCompleted()
		{
			if (alpha <= 0) {
				return;
			}
			Vector2 pos = position;
			pos.y = 20;
			SlideStart();

			// Sparkle sprite variants are used except while the banner is still fading in.
			bool sparkles = !(fade_in && alpha < 1f);
			
			game.DrawQuadBarHorizontal (pos + Vector2.up * 14, 48.5f, 48.5f, 585, game.C_white, 
			                                  sparkles ? 44 : 43);
			// When `anim_state3` is positive, a large colored glow is drawn behind the main bar.
			if (anim_state3 > 0) {
				Color cg = game.C_ui_text2;
				cg.a = anim_state3;
				game.DrawQuadBarHorizontal (pos, 70f, 70f, 600f, 
				                            cg, 57);
			}
			game.DrawQuadBarHorizontal (pos, 29f, 29f, 600f, game.C_white, 
			                                  sparkles ? 16 : 18);
			game.DrawTitle ("MISSION COMPLETE!", pos, 1f, game.C_white, true, false);
			
			// The mission text strip sits 40 below the title. `pos` is moved back afterwards so
			// the gems, icon and flash line up with the title.
			pos.y += 40f;
			game.DrawQuadBarHorizontal (pos, 40f - 25f, 40f - 25f, 600f, game.C_white, sparkles ? 52 : 51);
			DrawStringSmallShadow (display_string, pos, 0.6f, StringOffset.CENTER, game.C_ui_text_hi);
			
			pos.y -= 40f;
			DrawGemPricePlus (pos + Vector2.right * 275, counter1, -1, 0.8f);
			
			float scl = 0.15f;
			game.DrawSpriteUI (pos - Vector2.right * 300, scl, scl, 
			                   game.C_white, 1f, 32);
			if (sparkles) {
				game.DrawSpriteUI (pos - Vector2.right * 300, scl, scl, 
				                   game.C_white, 1f, 11);
			}
			
			if (anim_state3 > 0) {
				Color cf = game.C_white;
				cf.a = anim_state3;
				// The flash starts at the 29 half height of the title bar and grows to 39 as
				// `anim_state3` falls to 0.
				scl = 29f + 10f * (1f - anim_state3);
				game.DrawQuadBarHorizontal (pos, scl, scl, 600f, 
				                            cf, 16);
			}
			SlideElements (0.9f);
		}
		
		/// <summary>
		/// Shows the new mission 120 units from `position`, with the title and mission text 13
		/// units to each side of center and the gem value at +275.
		/// </summary>
		public void DrawMissionAddNew()
		{
			if (alpha <= 0) {
				return;
			}
			Vector2 pos = position;
			pos.y += 120;
			SlideStart();
			bool sparkles = !(fade_in && alpha < 1f);

			game.DrawQuadBarHorizontal (pos, 35, 35, 600f, game.C_white, 
			                                  sparkles ? 44 : 43);
			game.DrawQuadBarHorizontal (pos, 29f, 29f, 600f, game.C_white, 
			                                  sparkles ? 73 : 18);
			game.DrawTitle ("NEW MISSION", pos - Vector2.up * 13, 0.7f, game.C_white);

			DrawStringSmallShadow (display_string, pos + Vector2.up * 13, 0.6f, StringOffset.CENTER, game.C_ui_text_hi);
			DrawGemPricePlus (pos + Vector2.right * 275, counter1, -1f, 0.8f);
			
			if (anim_state3 > 0) {
				Color cf = game.C_white;
				cf.a = anim_state3;
				float scl = 29f + 10f * (1f - anim_state3);
				game.DrawQuadBarHorizontal (pos, scl, scl, 600f, 
				                            cf, 16);
			}
			SlideElements (0.9f);
		}
		
		/// <summary>
		/// Draws a plain text banner whose width is taken from `counter1`. `flash` switches both
		/// bars to their alternate sprites. Unlike the other banners it does not return early on
		/// zero alpha.
		/// </summary>
		public void DrawBasicMessage()
		{
			SlideStart();
			Vector2 pos = position;

			game.DrawQuadBarHorizontal (pos, 25f, 25f, counter1, game.C_white, 
			                            flash ? 44 : 43);
			game.DrawQuadBarHorizontal (pos, 19f, 19f, counter1, game.C_white, 
			                                  flash ? 73 : 18);
			
			DrawStringSmallShadow (display_string, pos + Vector2.up * 0.5f, 0.8f, StringOffset.CENTER, game.C_ui_text_hi);
			SlideElements2 (-1f);
		}

		/// <summary>
		/// Shows the goal-complete banner at title height, with the same sparkle, glow and flash
		/// pattern as the mission banner but wider (700).
		/// </summary>
		public void DrawAchievementAdd()
		{
			if (alpha <= 0) {
				return;
			}
			Vector2 pos = position;
			pos.y = RGame.UI_TOP + TITLE_GAP_TOP;
			SlideStart();

			bool sparkles = !(fade_in && alpha < 1f);

			game.DrawQuadBarHorizontal (pos, 40f, 40f, 700f, 
			                            game.C_white, 
			                            sparkles ? 44 : 43);
			if (anim_state3 > 0) {
				Color cg = game.C_ui_text2;
				cg.a = anim_state3;
				game.DrawQuadBarHorizontal (pos, 70f, 70f, 700, 
				                            cg, 57);
			}
			game.DrawQuadBarHorizontal (pos, 33f, 33f, 700f, 
			                            game.C_white, 
			                            sparkles ? 16 : 18);
			game.DrawTitle ("GOAL COMPLETE!", pos - Vector2.up * 16, 0.8f, game.C_white, true, false);
			
			DrawStringSmallShadow (display_string, pos + Vector2.up * 16, 0.7f, StringOffset.CENTER, game.C_ui_text_hi);
			
			DrawGemPricePlus (pos + Vector2.right * 310, counter1, -1, 1f);

			float scl = 0.165f;
			game.DrawSpriteUI (pos - Vector2.right * 350, scl, scl, 
			                   game.C_white, 1f, 32);
			if (sparkles) {
				game.DrawSpriteUI (pos - Vector2.right * 350, scl, scl, 
				                   game.C_white, 1f, 11);
			}
			
			if (anim_state3 > 0) {
				Color cf = game.C_white;
				cf.a = anim_state3;
				// The flash starts at the 33 half height of the inner bar, so it begins flush with
				// it.
				scl = 33f + 10f * (1f - anim_state3);
				game.DrawQuadBarHorizontal (pos, scl, scl, 700, 
				                            cf, 16);
			}
			SlideElements (1.5f);
		}
	}
}
