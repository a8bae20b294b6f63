/*
 * Draws menu items in immediate mode, together with counters, star rows, editor rows and shadowed
 * text. Each Select method first hit-tests the pointer against its rectangle or circle through
 * TestMouseInRect or TestMouseInCircle, which may write game.mouse_menu_selection. It then
 * compares game.menu_selection with its own selection id to choose between the highlighted look
 * and the normal look. Hit tests are skipped while fade_die is set or the item is faded. A
 * highlighted item draws at 0.255 times scale on sprite 26; a normal item draws at 0.27 on sprite
 * 3, or on sprite 4 when faded.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

namespace Ralvelia {
    public partial class UIElement {

		#region commonUI
		
		public void SelectAndDrawNameItem1or2(string s, Vector2 pos, float w, int selection, bool fade, float alpha = 1f, float scale = 1f) {
			// Splitting with a count of 2 breaks only at the first '|': "A|B|C" gives "A" and
			// "B|C", and a string with no '|' stays one line.
			string[] spl = s.Split (new char[]{'|'}, 2);
			if (spl.Length == 1) {
				SelectAndDrawNameItem(s, pos, w, selection, fade, alpha, scale);
			}
			else
				SelectAndDrawNameItem2(spl[0], spl[1], pos, w, selection, fade, alpha, scale);
		}

		public void DrawSplitTitle(string s, Vector2 pos, float scl) {
			string[] spl = s.Split (new char[]{'|'}, 2);
			if (spl.Length == 1) {
				game.DrawTitle(s, pos, scl, game.C_white, true, true);
			}
			else {
				// The two halves sit 22*scl before and after pos on y, so the gap scales with the
				// title.
				game.DrawTitle(spl[0], pos - Vector2.up * 22f * scl, scl, game.C_white, true, true);
				game.DrawTitle(spl[1], pos + Vector2.up * 22f * scl, scl, game.C_white, true, true);
			}
		}

		public bool SelectAndDrawBombItem(string s, Vector2 pos, int selection, bool fade, float alpha = 1f, float scale = 1f) {
			if (!fade_die && !fade) {
				// The hit circle radius is 45*1.1*scale, which is 49.5 at scale 1 before the
				// buffers are added.
				float x = 45f * (1.1f * scale);
				TestMouseInCircle(pos, x, selection);
			}
			
			// Fading halves alpha here and halves the text alpha again below, so a faded item's
			// text ends at alpha*0.25 while its sprite uses alpha*0.5.
			alpha *= fade ? 0.5f : 1f;
			
			Color c = game.C_white;
			c.a = alpha * (fade ? 0.5f : 1f);
			
			bool highlight = game.menu_selection == selection;
			
			if (highlight) {
				// game.bomb_button follows this item's highlight each time it is drawn.
				game.bomb_button = true;
				
				float s_ = 0.255f * scale;
				
				game.DrawSpriteUI(new Vector2(pos.x,
				                              pos.y + 3f), s_, s_, game.C_white, alpha, 70);
				
				game.DrawTitle(s, pos, scale*2f, c);
			}
			else {
				game.bomb_button = false;

				float s_ = 0.27f * scale;
				
				game.DrawSpriteUI(new Vector2(pos.x,
				                              pos.y + 3f), s_, s_, game.C_white, alpha, 71);
				
				game.DrawTitle(s, pos, scale*2.12f, c);
			}
			
			return highlight;
		}
		
		public void SelectAndDrawNameItemMap(string s, int tex, Vector2 pos, float w, int selection, bool fade, float alpha = 1f, float scale = 1f, float text_sz = 1f, bool squeeze = true, bool incomp = false) {
			if (!fade_die && !fade) {
				float x = 45f * (1.1f * scale);
				// The rectangle's half-height is x and its half-width adds half the bar width; if
				// sprite_size[3].x were 100 with w=2 at scale 1, the half-width would be
				// 49.5+100=149.5.
				float y = x + game.cur_atlas.sprite_size[3].x * w * 0.5f;
				TestMouseInRect(pos, y, x, selection);
			}

			// incomp gives white text, otherwise C_ui_text3; the bar and icon colour take the same
			// alpha.
			Color tc = incomp ? game.C_white : game.C_ui_text3;
			
			tc.a = alpha * (fade ? 0.5f : 1f);
			
			Color c = game.C_white;
			c.a = tc.a;
			
			bool highlight = game.menu_selection == selection;
			
			if (highlight) {
				float s_ = 0.255f * scale;
				// The icon draws at 90% of the bar's scale.
				float s2_ = s_ * 0.9f;
				
				// The squeeze factor 0.9444444 equals 0.255/0.27, so the highlighted bar narrows
				// in the same ratio as its height; for example, w=2 becomes about 1.889.
				game.DrawSpriteBarHorizontal(pos + Vector2.up * 3f, s_, s_, squeeze ? w*0.9444444f :w, c, 26);
				game.DrawSpriteUI(pos + Vector2.up * 3f, s2_, s2_, c, c.a, tex);
				
				// The text likewise shrinks from 1.35 to 1.275, which is the same 0.9444 ratio.
				game.DrawTitle(s, pos, scale * 1.275f * text_sz, tc);
			}
			else {
				float s_ = 0.27f * scale;
				float s2_ = s_ * 0.9f;
				
				game.DrawSpriteBarHorizontal(pos + Vector2.up * 3f, s_, s_, w, c, fade ? 4 : 3);
				game.DrawSpriteUI(pos + Vector2.up * 3f, s2_, s2_, c, c.a, tex);
				
				game.DrawTitle(s, pos, scale * 1.35f * text_sz, tc);
			}
		}

		public void SelectAndDrawNameItem(string s, Vector2 pos, float w, int selection, bool fade = false, float alpha = 1f, float scale = 1f, float text_sz = 1f, bool squeeze = true) {
			if (!fade_die && !fade) {
				float x = 45f * (1.1f * scale);
				float y = x + game.cur_atlas.sprite_size[3].x * w * 0.5f;
				TestMouseInRect(pos, y, x, selection);
			}

			Color c = game.C_white;
			c.a = alpha * (fade ? 0.5f : 1f);
			
			bool highlight = game.menu_selection == selection;
			
			if (highlight) {
				float s_ = 0.255f * scale;
				
				game.DrawSpriteBarHorizontal(pos + Vector2.up * 3f, s_, s_, squeeze ? w*0.9444444f :w, c, 26);
				
				game.DrawTitle(s, pos, scale * 1.275f * text_sz, c);
			}
			else {
				float s_ = 0.27f * scale;
				
				game.DrawSpriteBarHorizontal(pos + Vector2.up * 3f, s_, s_, w, c, fade ? 4 : 3);
				
				game.DrawTitle(s, pos, scale * 1.35f * text_sz, c);
			}
		}

		public void SelectAndDrawNameItemLetter(string s, Vector2 pos, float w, int selection, bool fade, float alpha = 1f, float scale = 1f, float txt_scl = 1f) {
			if (!fade_die && !fade) {
				float x = 45f * (1.1f * scale);
				TestMouseInCircle(pos, x, selection);
			}
			
			Color c = game.C_white;
			c.a = alpha * (fade ? 0.5f : 1f);
			
			bool highlight = game.menu_selection == selection;
			
			if (highlight) {
				float s_ = 0.255f * scale;
				
				// The backing sprite takes the raw alpha, while the letter uses c.a, which fading
				// halves.
				game.DrawSpriteUI(pos + Vector2.up * 3f, s_, s_, game.C_white, alpha, 26);
				game.DrawTitle(s, pos, scale * 2f * txt_scl, c, true, false);
			}
			else {
				float s_ = 0.27f * scale;
				
				game.DrawSpriteUI(pos + Vector2.up * 3f, s_, s_, game.C_white, alpha, fade ? 4 : 3);
				game.DrawTitle(s, pos, scale * 2.12f * txt_scl, c, true, false);
			}
		}

		public void SelectAndDrawNameItem2(string s1, string s2, Vector2 pos, float w, int selection, bool fade, float alpha = 1f, float scale = 1f) {
			if (!fade_die && !fade) {
				float x = 45f * (1.1f * scale);
				float y = x + game.cur_atlas.sprite_size[3].x * w * 0.5f;
				TestMouseInRect(pos, y, x, selection);
			}
			
			Color c = game.C_white;
			c.a = alpha * (fade ? 0.5f : 1f);
			
			bool highlight = game.menu_selection == selection;
			
			if (highlight) {
				float s_ = 0.255f * scale;
				
				game.DrawSpriteBarHorizontal(pos + Vector2.up * 3f, s_, s_, w * 0.9444444f, c, 26);
				
				// The two lines sit s_*80 off centre: 20.4 when highlighted and 21.6 when normal
				// at scale 1.
				game.DrawTitle(s1, pos - Vector2.up * (s_ * 80f), scale * 1.205f, c, true, true);
				game.DrawTitle(s2, pos + Vector2.up * (s_ * 80f), scale * 1.205f, c, true, true);
			}
			else {
				float s_ = 0.27f * scale;
				
				game.DrawSpriteBarHorizontal(pos + Vector2.up * 3f, s_, s_, w, c, fade ? 4 : 3);
				
				game.DrawTitle(s1, pos - Vector2.up * (s_ * 80f), scale * 1.27f, c, true, true);
				game.DrawTitle(s2, pos + Vector2.up * (s_ * 80f), scale * 1.27f, c, true, true);
			}
		}
		
		public void DrawMapCounter(Vector2 pos, float offset, float scl) {
			// The badge moves +offset on x and -offset on y from the given anchor.
			pos.x += offset;
			pos.y -= offset;

			int cnt = game.map_unlocked_count;

			// A count of zero or less draws nothing. A count of 1 draws a static badge. Larger
			// counts pulse with anim_state2 and add a glow whose alpha is re-rolled each frame
			// between 0.4 and 0.45.
			if (cnt > 0) {
				if (cnt == 1) {
					game.DrawSpriteUI(pos, scl, scl, game.C_white, 1f, 36);
					
					DrawStringSmallShadow("1", pos-Vector2.up*(scl*4f),
					                      scl*3f, StringOffset.CENTER, game.C_ui_text2);
				}
				else {
					float s = scl * (1f + anim_state2 * 0.1f);
					game.DrawSpriteUI(pos, s*0.45f, s*0.45f, game.C_ui_text2, UnityEngine.Random.Range(0.4f, 0.45f), 57);
					
					game.DrawSpriteUI(pos, s, s, game.C_white, 1f, 36);
					
					DrawStringSmallShadow(cnt.ToString(), pos-Vector2.up*(s*4f),
					                      s*3f, StringOffset.CENTER, game.C_ui_text2);
				}
			}
		}
		
		public void DrawLivesCounter(Vector2 pos, MapTile mt, float scl = 0.23f, float alpha = 1f) {
			// The default scale of 0.23 becomes 0.2875 after the 1.25 factor.
			DrawLivesCounter2(pos, mt, scl * 1.25f, alpha);
		}

		public void DrawLivesCounter2(Vector2 pos, MapTile mt, float scl, float alpha = 1f) {
			// Complete tiles show a mark instead of a number; otherwise lives are clamped at 0, so
			// negative lives print as "0".
			if (mt.complete) {
				game.DrawSpriteUI(pos, scl, scl, game.C_white, alpha, 86);
				game.DrawSpriteUI(pos, scl * 0.5f, scl * 0.5f, game.C_ui_text_hi, alpha, 75);
			} else {
				game.DrawSpriteUI(pos, scl, scl, game.C_white, alpha, 86);

				int l = Mathf.Max(0, mt.lives);

				Color c = game.C_ui_text_hi;
				c.a = alpha;

				game.DrawTitle (l.ToString (), pos - Vector2.up * scl *4f, scl * 3.25f, c, true, true);
			}
		}
		
		public void DrawUsedCounter(Vector2 pos, MapTile mt, float scl, float alpha = 1f) {
			game.DrawSpriteUI(pos, scl, scl, game.C_white, alpha, 36);
			
			// Zero lives overlays sprite 12, one life adds nothing, and more than one prints the
			// count at a diagonal offset of scl*34.
			if (mt.lives == 0) {
				game.DrawSpriteUI(pos, scl*0.5f, scl*0.5f, game.C_white, alpha, 12);
			} else if (mt.lives > 1) {
				game.DrawTitle(mt.lives.ToString(), pos+Vector2.one*(scl*34f),
				               scl*2.5f, game.C_white, true, true);
			}
		}

		public void DrawTimeCounter(Vector2 pos, System.DateTime next_time, float scl, bool wide = false) {
			game.DrawSpriteBarHorizontal(pos, scl, scl, 6f * scl, game.C_white, 36);
			Color c = game.C_ui_text2;
			
			// This icon uses the element's own alpha field, since the method has no alpha
			// parameter.
			game.DrawSpriteUI(pos - Vector2.right * scl * 72f*3f, scl * 0.75f, scl * 0.75f, game.C_white, alpha, 80);

			DateTime t = DateTime.Now;
			
			// Days fold into the hours field: 1 day 2h 5m 7s prints "26:05:07". Only the seconds
			// are clamped, so negative seconds print as "00".
			TimeSpan sp = next_time - t;
			
			string s = (sp.Days * 24 + sp.Hours).ToString() + ":" + (sp.Minutes > 9 ? "" : "0") + sp.Minutes.ToString() + ":" + (sp.Seconds > 9 ? "" : "0") + Mathf.Max(0, sp.Seconds).ToString();
			
			DrawStringSmallShadow(s, pos - Vector2.up * scl * 6f - Vector2.right * scl * 72f * 2f, scl * (wide ? 2.4f : 2.6f), StringOffset.LEFT, c);
		}
		
		public void DrawButtonCounter(Vector2 pos, int counter, float scl, float alpha = 1f) {
			game.DrawSpriteUI(pos, scl, scl, game.C_white, alpha, 36);
			
			Color c = game.C_ui_text2;
			c.a = alpha;
			
			DrawStringSmallShadow(counter.ToString(), pos-Vector2.up*(scl*4f),
			                      scl*3f, StringOffset.CENTER, c);
		}

		public void DrawButtonCounterPlus(Vector2 pos, int counter, float scl, float alpha = 1f) {
			game.DrawSpriteUI(pos, scl, scl, game.C_white, alpha, 36);
			
			Color c = game.C_ui_text2;
			c.a = alpha;
			
			// Adding the char to the string concatenates, so a counter of 5 prints "+5".
			DrawStringSmallShadow('+' + counter.ToString(), pos-Vector2.up*(scl*4f),
			                      scl*3f, StringOffset.CENTER, c);
		}
		#endregion

		#region iconSprites
		public void DrawIconItemDone(int tex_index, Vector2 pos, float scale = 1f) {
			float s = .27f * scale;
			// Sprite 4 draws underneath, then the icon on top at the same scale.
			game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, 1f, 4);
			game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, 1f, tex_index);
		}
		
		public void SelectAndDrawIconItemSmall(int tex_index, Vector2 pos, int selection, bool fade = false, float alpha = 1f, float scale = 1f) {
			if (!fade_die && !fade) TestMouseInCircle(pos, 45f * (1.1f*scale), selection);

			// The icon is drawn with alpha*alpha, so it fades faster than its backing; a faded
			// item at alpha 1 gives 0.5 for the backing and 0.25 for the icon.
			alpha *= fade ? 0.5f : 1f;
			
			bool highlight = game.menu_selection == selection;
			
			if (highlight) {
				float s = .255f * scale;
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha, 26);
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha*alpha, tex_index);
			}
			else {
				float s = .27f * scale;
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha, fade ? 4 : 3);
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha*alpha, tex_index);
			}
		}

		public void SelectAndDrawIconItemSmallFlip(int tex_index, Vector2 pos, int selection, bool fade, float alpha = 1f, float scale = 1f) {
			if (!fade_die && !fade) TestMouseInCircle(pos, 45f * (1.1f*scale), selection);

			alpha *= fade ? 0.5f : 1f;
			
			bool highlight = game.menu_selection == selection;
			
			if (highlight) {
				float s = .255f * scale;
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha, 26);
				game.DrawSpriteUIFlip(pos + Vector2.up * 3f, s, s, game.C_white, alpha*alpha, tex_index);
			}
			else {
				float s = .27f * scale;
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha, fade ? 4 : 3);
				game.DrawSpriteUIFlip(pos + Vector2.up * 3f, s, s, game.C_white, alpha*alpha, tex_index);
			}
		}

		public void SelectAndDrawIconItemSmall2(int tex_index, int tex_index2, Vector2 pos, int selection, bool fade, float alpha = 1f, float scale = 1f) {
			if (!fade_die && !fade) TestMouseInCircle(pos, 45f * (1.1f*scale), selection);

			alpha *= fade ? 0.5f : 1f;
			
			bool highlight = game.menu_selection == selection;
			
			if (highlight) {
				float s = .255f * scale;
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha, 26);
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha*alpha, tex_index2);
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha*alpha, tex_index);
			}
			else {
				float s = .27f * scale;
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha, fade ? 4 : 3);
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha*alpha, tex_index2);
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha*alpha, tex_index);
			}
		}
		
		/// <summary>
		/// The toggle state picks backing 34 or 25. The off state passes alpha*0.75, which the
		/// small item squares to 0.5625 for the icon.
		/// </summary>
		public void SelectAndDrawIconItemToggle(int tex_index, Vector2 pos, int selection, bool toggle, float alpha = 1f, float scale = 1f) {
			float s = .27f * (scale * 1f);
			
			if (toggle)
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha, 34);
			else
				game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha, 25);
			
			SelectAndDrawIconItemSmall(tex_index, pos, selection, false, toggle ? alpha : alpha*0.75f, scale * 1f);
		}
		
		/// <summary>
		/// The scale of 1.5 also reaches the hit circle inside SelectAndDrawIconItemSmall, with a
		/// radius of 45*1.1*1.5=74.25.
		/// </summary>
		public void SelectAndDrawIconItemLarge(int tex_index, Vector2 pos, int selection, bool fade = false, float alpha = 1f, float scale = 1f) {
			float s = .27f * (scale * 1.5f);
			
			game.DrawSpriteUI(pos + Vector2.up * 3f, s, s, game.C_white, alpha * (fade ? 0.5f : 1f), 25);
			
			SelectAndDrawIconItemSmall(tex_index, pos, selection, fade, alpha, scale * 1.5f);
		}
		
		public void SelectAndDrawNameItemLarge(string s, Vector2 pos, int selection, bool fade, float alpha = 1f, float scale = 1f) {
			float s_ = .27f * (scale * 1.5f);
			
			Color c = game.C_white;
			c.a = alpha * (fade ? 0.5f : 1f);
			
			// The outer bar is 1.13*scale wide, and the inner name item gets w=scale*1.5 at 1.5
			// times the scale.
			game.DrawSpriteBarHorizontal(pos + Vector2.up * 3f, s_, s_, 1.13f * scale, c, 25);
			
			SelectAndDrawNameItem(s, pos, scale * 1.5f, selection, fade, alpha, scale * 1.5f);
		}
		#endregion

		#region iconShapes
		public bool SelectAndDrawInvisRing(Vector2 pos, int selection, float custom_scl, bool draw = false) {
			// A custom_scl of zero or less turns off hit testing, yet the method still returns
			// true if menu_selection already equals this id.
			if (!fade_die && custom_scl > 0f) TestMouseInCircle(pos, 45f * (custom_scl * 1.05f), selection);
			
			bool highlight = game.menu_selection == selection;

			if (draw && highlight) {
				// The translucent quad draws only when draw is set and the ring is highlighted.
				game.DrawQuadUI(pos, 45f * custom_scl, 45f * custom_scl, game.C_white, 0.2f, 66);
			}

			return highlight;
		}
		 
		public void DrawAStar(Vector2 pos, float scl, bool full) {
			// The full and mini star sprites use different base factors, .006 and .0135, applied
			// to scl.
			scl *= .006f;
			
			if (full) {
				game.DrawSpriteUI(pos, scl, scl, game.C_white, 1f, 21);

			} else {
				game.DrawSpriteUI(pos, scl, scl, game.C_white, 1f, 22);

			}
		}
		
		public void DrawAStarMini(Vector2 pos, float scl, bool full) {
			scl *= .0135f;
			
			if (full) {
				game.DrawSpriteUI(pos, scl, scl, game.C_white, 1f, 94);
				
			} else {
				game.DrawSpriteUI(pos, scl, scl, game.C_white, 1f, 93);
				
			}
		}

		
		
		public void Draw5Stars(Vector2 pos, float scl, int full) {
			game.DrawQuadBarHorizontal(pos + Vector2.up, 21f * scl, 21f * scl, 92f * scl, game.C_white, 36);
			
			// Starting two spacings left centres the row: the stars sit at -2, -1, 0, 1 and 2
			// spacings from pos.
			pos.x -= scl * STAR_SPACING5 * 2f;
			
			float s = scl*.22f;
			
			for (int i = 0; i < 5; i++) {
				// The first full stars are filled, so full of 5 or more fills all and full of 0 or
				// less fills none.
				if (i < full)
					game.DrawSpriteUI(pos, s, s, game.C_white, 1f, 94);
				else 
					game.DrawSpriteUI(pos, s, s, game.C_white, 1f, 93);
				
				pos.x += scl * STAR_SPACING5;
			}
		}

		public void Draw3or4Stars(Vector2 pos, float scl, int full, bool force_4 = false) {
			// Fewer than 4 full stars without force_4 draws the 3-star row. The 4-star row uses
			// bar sprite 90 only when exactly 4 are full.
			if (full < 4 && !force_4) {
				Draw3Stars(pos, scl, full);
				return;
			}

			game.DrawQuadBarHorizontal(pos + Vector2.up, 21f * scl, 21f * scl, 93f * scl, game.C_white, full == 4 ? 90 : 36);
			
			// A start of -1.5 spacings gives 4 stars at -1.5, -0.5, 0.5 and 1.5.
			pos.x -= scl * STAR_SPACING3 * 1.5f;
			
			float s = scl*.22f;
			
			for (int i = 0; i < 4; i++) {
				if (i < full)
					game.DrawSpriteUI(pos, s, s, game.C_white, 1f, 94);
				else 
					game.DrawSpriteUI(pos, s, s, game.C_white, 1f, 93);
				
				pos.x += scl * STAR_SPACING3;
			}
		}

		public void Draw3Stars(Vector2 pos, float scl, int full) {
			game.DrawQuadBarHorizontal(pos + Vector2.up, 21f * scl, 21f * scl, 62f * scl, game.C_white, 36);
			
			// A start of one spacing left places the 3 stars at -1, 0 and +1.
			pos.x -= scl * STAR_SPACING3;
			
			float s = scl*.22f;
			
			for (int i = 0; i < 3; i++) {
				if (i < full)
					game.DrawSpriteUI(pos, s, s, game.C_white, 1f, 94);
				else 
					game.DrawSpriteUI(pos, s, s, game.C_white, 1f, 93);

				pos.x += scl * STAR_SPACING3;
			}
		}

		public void DrawStarsCount(Vector2 pos, float scl, string s, bool all, float w = 100f) {
			game.DrawQuadBarHorizontal(pos, COUNTER_SIZE2, COUNTER_SIZE2, w, game.C_white, all ? 52 : 51);
			
			float s_ = scl * 15f;
			
			// The star sits at (w/2-10)*scl right of centre, and the text ends 20*scl left of it;
			// with w=100 and scl=1 that is +40 and +20. The bar width itself is not multiplied by
			// scl.
			pos.x += (w * 0.5f - 10f) * scl;
			DrawAStarMini(pos, s_, true);
			
			pos.x -= 20f * scl;
			
			DrawStringSmallShadow(s, pos, scl * 0.8f, StringOffset.RIGHT, game.C_ui_text2);
		}
		
		public void SelectAndDrawColorBox(Color c, Vector2 pos, int selection, bool active) {
			if (!fade_die) TestMouseInRect(pos, 35f, COLOR_BOX_H, selection);
			
			bool highlight = game.menu_selection == selection;
			
			DrawColorBox(c, pos, highlight, active);
		}

		public void DrawColorBox(Color c, Vector2 pos, bool highlight, bool active) {
			if (active) {
				// An active box adds a 39x33 frame behind the 35-wide box.
				game.DrawQuadUI(pos, 39f, 33f, game.C_white, 1f, 27);
			}
			
			game.DrawQuadUI(pos, 35f, COLOR_BOX_H, game.C_white, 1f, highlight ? 26 : 3);
			game.DrawQuadUI(pos, 25f, 19f, c, 1f, 132);
		}


		public void SelectAndDrawFatItem(string s, Vector2 pos, int selection, float sz = 1f) {
			if (!fade_die) TestMouseInRect(pos, 45f*sz, 45f*sz, selection);
			
			bool highlight = game.menu_selection == selection;
			
			DrawFatItem(s, pos, highlight, sz);
		}
		
		public void DrawFatItem(string s, Vector2 pos, bool highlight, float sz) {
			Color c = highlight ?
				game.C_gray : game.C_gray_dark;
			
			// The quad alpha is the element's alpha times 0.7.
			game.DrawQuadUI(pos, 45f*sz, 45f*sz, c, 0.7f*alpha, 3);
			
			c = highlight ? game.C_red : game.C_white;
			
			DrawStringSmall(s, pos, 0.8f * sz, StringOffset.CENTER, c);
		}
		#endregion

		#region editorSprites
		public void SelectAndDrawEditorItem1(string s, Vector2 pos, int selection, bool fade) {
			// Editor rows use fixed half-sizes: 250x15 here, then 150x15, 100x9 and
			// EDITOR_ITEM_W4x9. A highlighted row turns lighter gray with red text.
			if (!fade_die && !fade) TestMouseInRect(pos, 250f, 15f, selection);
			
			bool highlight = game.menu_selection == selection;
			
			DrawEditorItem1(s, pos, highlight, fade);
		}
		
		public void DrawEditorItem1(string s, Vector2 pos, bool highlight, bool fade) {
			Color c = highlight ?
				game.C_gray : game.C_gray_dark;
			
			game.DrawQuadUI(pos, 250f, 15f, c, alpha*(fade?0.5f:1f), 0);
			
			c = highlight ? game.C_red : game.C_white;
			
			DrawStringSmallAlpha(s, pos, 1f, StringOffset.CENTER, c, alpha*(fade?0.5f:1f));
		}
		
		public void SelectAndDrawEditorItem2(string s, Vector2 pos, int selection, bool fade) {
			if (!fade_die && !fade) TestMouseInRect(pos, 150f, 15f, selection);
			
			bool highlight = game.menu_selection == selection;
			
			DrawEditorItem2(s, pos, highlight, fade);
		}
		
		public void DrawEditorItem2(string s, Vector2 pos, bool highlight, bool fade) {
			Color c = highlight ?
				game.C_gray : game.C_gray_dark;
			
			game.DrawQuadUI(pos, 150f, 15f, c, alpha*(fade?0.5f:1f), 0);
			
			c = highlight ? game.C_red : game.C_white;
			
			DrawStringSmallAlpha(s, pos, 1f, StringOffset.CENTER, c, alpha*(fade?0.5f:1f));
		}
		
		public void SelectAndDrawEditorItem3(string s, Vector2 pos, int selection, bool fade = false) {
			if (!fade_die && !fade) TestMouseInRect(pos, 100f, 9f, selection);
			
			bool highlight = game.menu_selection == selection;
			
			DrawEditorItem3(s, pos, highlight, fade);
		}
		
		public void DrawEditorItem3(string s, Vector2 pos, bool highlight, bool fade) {
			Color c = highlight ?
				game.C_gray : game.C_gray_dark;
			
			game.DrawQuadUI(pos, 100f, 9f, c, alpha*(fade?0.5f:1f), 0);
			
			c = highlight ? game.C_red : game.C_white;
			
			DrawStringSmallAlpha(s, pos, 0.6f, StringOffset.CENTER, c, alpha*(fade?0.5f:1f));
		}
		
		public void SelectAndDrawEditorItem4(string s, Vector2 pos, int selection, bool fade = false) {
			if (!fade_die && !fade) TestMouseInRect(pos, EDITOR_ITEM_W4, 9f, selection);
			
			bool highlight = game.menu_selection == selection;
			
			DrawEditorItem4(s, pos, highlight, fade);
		}
		
		public void DrawEditorItem4(string s, Vector2 pos, bool highlight, bool fade) {
			Color c = highlight ?
				game.C_gray : game.C_gray_dark;
			
			game.DrawQuadUI(pos, EDITOR_ITEM_W4, 9f, c, alpha*(fade?0.5f:1f), 0);
			
			c = highlight ? game.C_red : game.C_white;
			
			DrawStringSmallAlpha(s, pos, 0.6f, StringOffset.CENTER, c, alpha*(fade?0.5f:1f));
		}
		
		/// <summary>
		/// Item 5 uses the same box as item 4 but draws smaller text, at 0.35 instead of 0.6.
		/// </summary>
		public void SelectAndDrawEditorItem5(string s, Vector2 pos, int selection, bool fade = false) {
			if (!fade_die && !fade) TestMouseInRect(pos, EDITOR_ITEM_W4, 9f, selection);
			
			bool highlight = game.menu_selection == selection;
			
			DrawEditorItem5(s, pos, highlight, fade);
		}
		
		public void DrawEditorItem5(string s, Vector2 pos, bool highlight, bool fade) {
			Color c = highlight ?
				game.C_gray : game.C_gray_dark;
			
			game.DrawQuadUI(pos, EDITOR_ITEM_W4, 9f, c, alpha*(fade?0.5f:1f), 0);
			
			c = highlight ? game.C_red : game.C_white;
			
			DrawStringSmallAlpha(s, pos, 0.35f, StringOffset.CENTER, c, alpha*(fade?0.5f:1f));
		}
		
		public void DrawEditorHeader(Vector2 pos, string s) {
			game.DrawQuadUI(pos, 500f, 15f, game.C_gray, alpha, 0);
			
			DrawStringSmall(s, pos, 1f, StringOffset.CENTER, game.C_white);
		}
		#endregion

		
		
		
		public void TestMouseInRect(Vector2 pos, float x, float y, int selection) {
			// While paused with no_pause_highlight set, no item can take the selection.
			if (game.paused && no_pause_highlight)
				return;

			// The already-selected item gets UI_SELECT_BUFFER of extra margin, so the selection
			// holds while the pointer drifts a little.
			if (selection == game.menu_selection) {
				x += RGame.UI_SELECT_BUFFER;
				y += RGame.UI_SELECT_BUFFER;
			}
			
			x += RGame.UI_TOUCH_BUFFER;
			y += RGame.UI_TOUCH_BUFFER;
			
			// The Rect is built from its corner with size 2x by 2y, so it is centred on pos. A hit
			// counts only while input is pressed, and it writes mouse_menu_selection rather than
			// menu_selection.
			if (new Rect(pos.x - x, pos.y - y, x * 2f, y * 2f).Contains(game.mouse_position_ui) && game.InputPressing())
				game.mouse_menu_selection = selection; 
		}
		
		public void TestMouseInCircle(Vector2 pos, float x, int selection) {
			if (game.paused && no_pause_highlight)
				return;

			if (selection == game.menu_selection)
				x += RGame.UI_SELECT_BUFFER;
			
			x += RGame.UI_TOUCH_BUFFER;

			// A cheap bounding-square test comes first, then squared distance is compared with x*x
			// so no square root is needed.
			Rect r = new Rect(pos.x - x, pos.y - x, x * 2f, x * 2f);
			
			if (r.Contains(game.mouse_position_ui) && game.InputPressing()) {
				float sq_dist = (pos-game.mouse_position_ui).sqrMagnitude;

				if (sq_dist <= x*x) game.mouse_menu_selection = selection; 
			}
		}

		public void DrawStringLargeShadow(string s, Vector2 pos,
		                                   float scale, StringOffset so, Color c1
		                                   ) {
			// The shadow is black at 40% of c1's alpha and is drawn first, offset by Vector2.up*2,
			// so the main text covers it.
			Color c = Color.black;
			c.a = 0.4f*c1.a;

			// Text moves by scale*LARGE_OFFSET on y; a StringOffset value the switch does not list
			// draws nothing.
			pos.y += scale*LARGE_OFFSET;
			
			switch (so) {
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos+Vector2.up*2f,
				                                   LARGE_STRING*scale, c);
				
				game.DrawStringAlignCenter(s, pos,
				                                   LARGE_STRING*scale, c1);
				
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos+Vector2.up*2f,
				                                  LARGE_STRING*scale, c);
				
				game.DrawStringAlignRight(s, pos,
				                                  LARGE_STRING*scale, c1);
				
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos+Vector2.up*2f,
				                                 LARGE_STRING*scale, c);
				
				game.DrawStringAlignLeft(s, pos,
				                                 LARGE_STRING*scale, c1);
				
				break;
			}
		}
		
		public void DrawStringLarge(string s, Vector2 pos,
		                                    float scale, StringOffset so, Color c1
		                                    ) {
			pos.y += scale*LARGE_OFFSET;
			
			switch (so) {
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos,
				                                   LARGE_STRING*scale, c1);
				
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos,
				                                  LARGE_STRING*scale, c1);
				
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos,
				                                 LARGE_STRING*scale, c1);
				
				break;
			}
		}

		public void DrawStringLargeAlpha(string s, Vector2 pos,
			float scale, StringOffset so, Color c1, float a
		) {
			pos.y += scale*LARGE_OFFSET;
			// The passed alpha replaces c1's own alpha instead of multiplying it.
			c1.a = a;
			
			switch (so) {
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos,
					LARGE_STRING*scale, c1);
				
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos,
					LARGE_STRING*scale, c1);
				
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos,
					LARGE_STRING*scale, c1);
				
				break;
			}
		}

		public void DrawStringSmall(string s, Vector2 pos,
		                                     float scale, StringOffset so, Color c1
		                                     ) {
			// Small text moves 5*scale on y and draws at size 15*scale.
			pos.y += scale*5f;

			switch (so) {
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos,
				                                   15f*scale, c1);
				
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos,
				                                  15f*scale, c1);
				
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos,
				                                 15f*scale, c1);
				
				break;
			}
		}
	}
}
