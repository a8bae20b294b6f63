/*
 * Draws the in-level HUD and the level-results screen, one frame at a time, from fields on `game`.
 * During play it draws the blast button with its timer bar, the corner buttons, the power icons
 * and a skip button. After a level it draws a results panel with a title, timed gem-bonus lines,
 * popping stars, best records and speed-run splits, then the result buttons. Each group is drawn
 * after `SlideStart` and closed by a `SlideElements` call whose offset and delay differ per group.
 * `anim_state5` acts as the per-element fade or timeline clock, and `counter1`/`counter2` record
 * which timed events have already fired so their sounds and gem additions happen once even though
 * drawing repeats every frame.
 */
using System;
using UnityEngine;

namespace Ralvelia {
	public partial class UIElement {
		/// <summary>
		/// Draws the blast button in a bottom corner, with a remaining-blasts count, a timer bar
		/// above it and an optional help ring and arrow.
		/// </summary>
		public void DrawGameCatBoomButton() {
			// `anim_state5` moves toward 0 while the UI is hidden or a restart is forced, and
			// toward 1 otherwise, by `FRAMETIME_DRAW` per frame, so a full fade takes
			// 1/`FRAMETIME_DRAW` frames.
			bool fade_out = this.fade_die;
			if (this.game.hide_game_ui || this.game.force_level_restart) {
				this.anim_state5 = Mathf.Max(0f, this.anim_state5 - RGame.FRAMETIME_DRAW / 1f);
				fade_out = true;
			} else {
				this.anim_state5 = Mathf.Min(1f, this.anim_state5 + RGame.FRAMETIME_DRAW / 1f);
			}
			// The visible fade is the lower of this fade-in and the element's own alpha.
			float fade = Mathf.Min(this.anim_state5, this.alpha);
			Cat cat = this.game.cat_manager.ActiveCat();
			if (cat == null) {
				// `anim_state4` scales the button and bar, growing four times as fast as the fade,
				// so they shrink to nothing whenever no cat is active.
				this.anim_state4 = Mathf.Max(0f, this.anim_state4 - RGame.FRAMETIME_DRAW * 4f);
			} else {
				this.anim_state4 = Mathf.Min(1f, this.anim_state4 + RGame.FRAMETIME_DRAW * 4f);
			}
			Vector2 pos;
			// With `blast_limit` 3: after 1 blast this gives 1 and shows "1"; after 2 blasts it
			// gives 0 and shows nothing; with no cat it is -1, also shown as nothing.
			int blasts_left = (cat == null) ? -1 : (cat.blast_limit - cat.blasts - 1);
			string blasts_str = (blasts_left > 0) ? blasts_left.ToString() : string.Empty;
			this.SlideStart();
			pos.x = (this.game.option_blast_left ? (RGame.UI_LEFT + 84f) : (RGame.UI_RIGHT - 84f));
			pos.y = RGame.UI_BOTTOM - 88f;
			bool flying = (cat == null) ? false : cat.flying;
			float scale = this.anim_state4 * 1.25f;
			// True when at most one blast remains, e.g. limit 3 and 2 blasts used gives 3-2=1.
			// This is the same case in which `blasts_str` is empty.
			bool last_blast = cat != null && !(cat.blast_limit - cat.blasts > 1);
			bool highlight = false;
			// `&&` binds tighter than `||`, so the button is highlighted if the draw call reports
			// it, if it is the last blast while the pusher shows, or if there is no cat. The
			// fourth argument is true when the cat isn't flying or is on its last blast.
			if (this.SelectAndDrawBombItem(blasts_str, pos, 2, !flying || last_blast, 1f, scale) || (last_blast && this.game.show_pusher || cat == null)) {
				highlight = true;
			}
			// Sprite 66 is used when highlighted and 60 otherwise, drawn 3 units above the button.
			this.game.DrawSpriteUI(pos + Vector2.up * 3f, 0.26f * scale, 0.26f * scale, this.game.C_white, 1f, highlight ? 66 : 60);
			Vector2 btn_pos = pos;
			// The timer bar sits 65 units above the button, and both offset and width scale with
			// `anim_state4`.
			pos.y += 65f * this.anim_state4;
			float bar_w = 105f * this.anim_state4;
			this.game.DrawQuadBarHorizontal(pos, 14f * this.anim_state4, 14f * this.anim_state4, bar_w, this.game.C_white, highlight ? 68 : 69);
			if (cat != null) {
				// The timer fraction is cached in `anim_state6` so the bar keeps its last length
				// while the cat is gone and the bar shrinks away.
				this.anim_state6 = cat.timer / cat.timer_default;
			}
			float timer_frac = this.anim_state6;
			float timer_used = 1f - timer_frac;
			// The bar loses width as the timer runs and moves right by half the lost width.
			// Example: `bar_w` 105 and `timer_frac` 0.6 give width 63 shifted right by 21, so its
			// right end matches that of the full 105-wide bar when bars are drawn centred.
			this.game.DrawQuadBarHorizontal(pos + Vector2.right * (timer_used * bar_w * 0.5f), 9f * this.anim_state4, 9f * this.anim_state4, bar_w * timer_frac, this.game.C_white, 29);
			Color c = this.game.C_ui_text2;
			// The overlay's alpha flickers randomly, with a range that rises as time is used:
			// 0.1–0.15 at a full timer and 0.45–0.75 when it is empty.
			c.a = UnityEngine.Random.Range(0.35f * timer_used + 0.1f, 0.6f * timer_used + 0.15f);
			this.game.DrawQuadBarHorizontal(pos + Vector2.right * (timer_used * bar_w * 0.5f) - Vector2.up, 11f * this.anim_state4, 11f * this.anim_state4, bar_w * timer_frac, c, 57);
			// The help ring is drawn twice: a black copy 2 units higher at 40% alpha as a shadow,
			// then the white ring.
			if (this.game.boom_help_alpha > 0f) {
				c = this.game.C_black;
				c.a = 0.4f * this.game.boom_help_alpha;
				this.game.DrawArc360Segments(btn_pos + Vector2.up * 2f, 80f, 5f, this.game.pulse * 0.25f, c, 128);
				c = this.game.C_white;
				c.a = this.game.boom_help_alpha;
				this.game.DrawArc360Segments(btn_pos, 80f, 5f, this.game.pulse * 0.25f, c, 128);
				// The arrow's distance swings with `anim_state2`, and it is placed that far below
				// and to the left of the button on each axis.
				float arrow_dist = 85f + this.anim_state2 * 9f;
				btn_pos.y -= arrow_dist;
				btn_pos.x -= arrow_dist;
				this.DrawTutArrow(btn_pos, 2.3561945f, 0.26f, this.game.boom_help_alpha);
			}
			this.SlideElements3(-0.9f, 0.05f, fade, fade_out);
		}
		/// <summary>
		/// Draws the two corner-button columns on the side opposite the blast button, and the
		/// unlocked power icons on the blast button's side.
		/// </summary>
		public void DrawGameUI() {
			Vector2 pos;
			bool fade_out = this.fade_die;
			if (this.game.hide_game_ui || this.game.force_level_restart) {
				this.anim_state5 = Mathf.Max(0f, this.anim_state5 - RGame.FRAMETIME_DRAW / 1f);
				fade_out = true;
			} else {
				this.anim_state5 = Mathf.Min(1f, this.anim_state5 + RGame.FRAMETIME_DRAW / 1f);
			}
			float fade = Mathf.Min(this.anim_state5, this.alpha);
			this.SlideStart();
			pos.y = RGame.UI_TOP + BTN_CORNER_SMALL;
			// The button column goes on the right when the blast button is on the left, and vice
			// versa.
			pos.x = (this.game.option_blast_left ? (RGame.UI_RIGHT - BTN_CORNER_SMALL) : (RGame.UI_LEFT + BTN_CORNER_SMALL));
			if (this.game.mode_speed_run) {
				// In speed runs the first restart button is never disabled and is closed as its
				// own slide group before its help ring is drawn.
				this.SelectAndDrawIconItemSmall(8, pos, 0, false, 1f, 1f);
				this.SlideElements3(0.9f, 0f, fade, fade_out);
				if (this.game.restart1_help_alpha > 0f) {
					Vector2 help_pos = pos;
					help_pos.y += 2f;
					Color c = this.game.C_black;
					c.a = 0.4f * this.game.restart1_help_alpha;
					this.game.DrawArc360Segments(help_pos + Vector2.up * 2f, 52f, 4f, this.game.pulse * 0.25f, c, 128);
					c = this.game.C_white;
					c.a = this.game.restart1_help_alpha;
					this.game.DrawArc360Segments(help_pos, 52f, 4f, this.game.pulse * 0.25f, c, 128);
					float arrow_dist = 65f + this.anim_state2 * 7f;
					help_pos.y += arrow_dist;
					help_pos.x += arrow_dist;
					this.DrawTutArrow(help_pos, -0.7853982f, 0.2f, this.game.restart1_help_alpha);
				}
				pos.y += 105f;
				// The second restart button is disabled when the gems held are fewer than
				// `RESTART1_COST` or on sub-level 0. Its gem price is shown only for later
				// sub-levels.
				this.SelectAndDrawIconItemSmall(74, pos, 5, RGame.RESTART1_COST > this.game.gems_total || this.game.sr_sub_level == 0, 1f, 1f);
				if (this.game.sr_sub_level > 0) {
					this.DrawGemPrice(pos + Vector2.up * 35f, RGame.RESTART1_COST, -1f, 0.75f);
				}
				if (this.game.restart2_help_alpha > 0f) {
					Vector2 help_pos = pos;
					help_pos.y += 2f;
					Color c = this.game.C_black;
					c.a = 0.4f * this.game.restart2_help_alpha;
					this.game.DrawArc360Segments(help_pos + Vector2.up * 2f, 52f, 4f, this.game.pulse * 0.25f, c, 128);
					c = this.game.C_white;
					c.a = this.game.restart2_help_alpha;
					this.game.DrawArc360Segments(help_pos, 52f, 4f, this.game.pulse * 0.25f, c, 128);
					float arrow_dist = 65f + this.anim_state2 * 7f;
					help_pos.y += arrow_dist;
					help_pos.x += arrow_dist;
					this.DrawTutArrow(help_pos, -0.7853982f, 0.2f, this.game.restart2_help_alpha);
				}
			} else {
				// Outside speed runs the first button is disabled when the level tile isn't
				// playable or in rush mode. Challenge mode also shows a lives counter beside it.
				this.SelectAndDrawIconItemSmall(8, pos, 0, !this.game.LevelTilePlayable() || this.game.mode_rush, 1f, 1f);
				if (this.game.mode_challenge) {
					this.DrawLivesCounter(pos + Vector2.one * 33f, this.game.map_cur_tile, 0.21f, 1f);
				}
			}
			// In speed runs this group holds the second restart button; otherwise it holds the
			// first button.
			this.SlideElements3(1f, 0.02f, fade, fade_out);
			pos.y += 105f;
			this.SelectAndDrawIconItemSmall(10, pos, 1, false, 1f, 1f);
			this.SlideElements3(1.1f, 0.04f, fade, fade_out);
			// Resets to the top row on the opposite side for the power icons.
			pos.y = RGame.UI_TOP + BTN_CORNER_SMALL;
			pos.x = (this.game.option_blast_left ? (RGame.UI_LEFT + BTN_CORNER_SMALL) : (RGame.UI_RIGHT - BTN_CORNER_SMALL));
			// Power icons are skipped in relay and rush modes.
			if (!this.game.mode_relay && !this.game.mode_rush) {
				for (int i = 0; i < 3; i++) {
					// Only unlocked powers are drawn and only they move `pos` down by 105, so
					// locked slots leave no gap. The slide offset and delay still step with the
					// index `i`, so a locked slot leaves a gap in the stagger timing.
					if (this.game.power_manager.pows_unlocked[i]) {
						this.DrawPowerIcon(pos, i);
						this.SlideElements3(1f + i * 0.1f, 0f + i * 0.03f, fade, fade_out);
						pos.y += 105f;
					}
				}
			}
		}
		/// <summary>
		/// Draws the bottom-centre skip button, shown only while the game waits for the level to
		/// complete.
		/// </summary>
		public void DrawGameSkipEnd() {
			Vector2 pos;
			bool fade_out = this.fade_die;
			// The button hides when not waiting, when the UI is hidden (unless `micro_state` is
			// 6), when paused or when a restart is forced.
			if (!this.game.wait_for_complete || (this.game.hide_game_ui && this.game.micro_state != 6) || (this.game.paused || this.game.force_level_restart)) {
				// The fade floors at -0.5 instead of 0, so after hiding it takes extra frames to
				// climb back above 0 before the button can reappear.
				this.anim_state5 = Mathf.Max(-0.5f, this.anim_state5 - RGame.FRAMETIME_DRAW / 1f);
				fade_out = true;
			} else {
				this.anim_state5 = Mathf.Min(1f, this.anim_state5 + RGame.FRAMETIME_DRAW / 1f);
			}
			float fade = Mathf.Min(this.anim_state5, this.alpha);
			pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
			pos.x = 0f;
			this.SlideStart();
			// The button is selectable and drawn only while fade is above 0, but its slide group
			// is still closed every frame.
			if (fade > 0f) {
				this.SelectAndDrawIconItemSmall(7, pos, 15, false, 1f, 1f);
			}
			this.SlideElements5(-0.7f, 0f, fade, fade_out);
		}
		/// <summary>
		/// Draws one power icon. An active power is drawn as a static glowing sprite, and an
		/// inactive one as a selectable button with an amount counter.
		/// </summary>
		public void DrawPowerIcon(Vector2 pos, int idx) {
			float scl = 0.2f;
			if (this.game.power_manager.pows_active[idx]) {
				// The glow's alpha flickers randomly between 0.6 and 0.7 each frame.
				this.game.DrawSpriteUI(pos, 0.2f, 0.2f, this.game.C_ui_text2, UnityEngine.Random.Range(0.6f, 0.7f), 57);
				// This raises `pos` by 3, so for an active power the help ring below ends up 5
				// units higher instead of 2.
				pos.y += 3f;
				this.game.DrawSpriteUI(pos, scl, scl, this.game.C_white, 1f, 66);
				if (this.game.power_manager.pows_upgraded[idx]) {
					this.game.DrawSpriteUI(pos, scl, scl, this.game.C_white, 1f, 65);
				}
				// The layers are stacked base, upgrade overlay (sprite 65), then the power's own
				// icon.
				this.game.DrawSpriteUI(pos, scl, scl, this.game.C_white, 1f, this.game.power_manager.pows_icon[idx]);
			} else {
				this.game.DrawSpriteUI(pos + Vector2.up * 3f, scl, scl, this.game.C_white, 1f, 60);
				// The button is disabled if the cat has already used this power, none of it is
				// left, or no active cat is alive.
				bool disabled = this.game.power_manager.pows_used_by_cat[idx] || this.game.power_manager.pows_amt[idx] == 0 || this.game.cat_manager.NoAliveActiveCat();
				if (this.game.power_manager.pows_upgraded[idx]) {
					// Upgraded powers use the two-sprite variant with overlay 65. Both variants
					// use selection id 10 plus the index.
					this.SelectAndDrawIconItemSmall2(this.game.power_manager.pows_icon[idx], 65, pos, 10 + idx, disabled, 1f, 0.75f);
				} else {
					this.SelectAndDrawIconItemSmall(this.game.power_manager.pows_icon[idx], pos, 10 + idx, disabled, 1f, 0.75f);
				}
				this.DrawButtonCounter(pos + Vector2.one * 30f, this.game.power_manager.pows_amt[idx], 0.21f, 1f);
			}
			// The help ring and arrow appear only on the first power slot, with the arrow placed
			// above and to the left of it.
			if (this.game.power_help_alpha > 0f && idx == 0) {
				pos.y += 2f;
				Color c = this.game.C_black;
				c.a = 0.4f * this.game.power_help_alpha;
				this.game.DrawArc360Segments(pos + Vector2.up * 2f, 52f, 4f, this.game.pulse * 0.25f, c, 128);
				c = this.game.C_white;
				c.a = this.game.power_help_alpha;
				this.game.DrawArc360Segments(pos, 52f, 4f, this.game.pulse * 0.25f, c, 128);
				float arrow_dist = 65f + this.anim_state2 * 7f;
				pos.y += arrow_dist;
				pos.x -= arrow_dist;
				this.DrawTutArrow(pos, 0.7853982f, 0.2f, this.game.power_help_alpha);
			}
		}
		/// <summary>
		/// Draws tutorial sprite 129 rotated by `rot`. A black copy 2 units higher at 40% of `a`
		/// acts as a shadow, drawn before the white copy.
		/// </summary>
		public void DrawTutArrow(Vector2 pos, float rot, float scl, float a) {
			this.game.DrawSpriteUIRotated(pos + Vector2.up * 2f, scl, scl, rot, this.game.C_black, a * 0.4f, 129);
			this.game.DrawSpriteUIRotated(pos, scl, scl, rot, this.game.C_white, a, 129);
		}
		/// <summary>
		/// Draws the results panel: title, gem-bonus lines, the gem or star bar, and best-record or
		/// split info for relay and speed-run modes.
		/// </summary>
		public void DrawWonMenu() {
			// local variables
			Vector2 pos;
			this.SlideStart();
			pos = this.position;
			pos.y = this.position.y - 65f;
			this.DrawLargeBG(pos, 160f, 250f, 12f);
			string title = string.Empty;
			// Title checks run in order: relay, speed run, rush, all stars, dark, then normal.
			// "LEVEL MASTERED!" needs all gems perfect and not challenge mode.
			if (this.game.mode_relay) {
				title = "DISTANCE: " + this.game.ConvertToScore((long)this.game.relay_dist) + " PAWS";
			} else if (this.game.mode_speed_run) {
				title = "TOTAL TIME: " + this.game.ConvertFloatTo2Dec(this.game.sr_time_total, false);
			} else if (this.game.mode_rush) {
				title = "GEMS RUSH COMPLETE!";
			} else if (this.game.finish_all_stars) {
				title = ((!this.game.all_gems_perfect || this.game.mode_challenge) ? "LEVEL COMPLETE!" : "LEVEL MASTERED!");
			} else if (this.game.mode_dark) {
				// Dark levels score out of 5 and normal ones out of 3, so fewer than 4 (or 2)
				// stars means at least two were missed and the plural is used.
				title = ((this.game.finish_stars < 4) ? "SUNS MISSED!" : "SUN MISSED!");
			} else {
				title = ((this.game.finish_stars < 2) ? "SUNS MISSED!" : "SUN MISSED!");
			}
			this.DrawTitle2(title, pos - Vector2.up * 150f, 0.65f, 710f);
			this.SlideElements2(1f, 0.06f);
			Vector2 bar_pos = pos - Vector2.up * 70f;
			if (this.game.show_finish_gems) {
				pos.y -= ((this.game.mode_relay || this.game.mode_speed_run) ? 0f : 5f);
				for (int i = 0; i < this.game.num_gem_bonuses; i++) {
					// Each bonus line appears once `anim_state5` passes its `gb_delay`.
					if (this.anim_state5 > this.game.gb_delay[i]) {
						this.MicroSlamStart();
						// `counter1` counts the lines already announced, so each line adds its
						// gems to `gems_counting` and plays its cue once, not every frame.
						// Returning from upgrades skips both, so gems aren't counted twice.
						if (this.counter1 <= i) {
							this.counter1 = i + 1;
							if (this.game.gb_add[i] && !this.game.returning_from_upgrades) {
								this.game.gems_counting += this.game.gb_amt[i];
								this.game.gems_flash = 1f;
								this.game.audio.PlayCue(133, 1f, 0f, false);
							} else if (!this.game.returning_from_upgrades && this.game.gb_bold[i]) {
								this.game.audio.PlayCue(133, 0.9f, 0.15f, false);
								this.game.audio.PlayCue(118, 1f, 0f, false);
							}
						}
						// Bold lines get a backing bar, a "+" amount with a gem icon, and 5 extra
						// units above and below. A negative amount shows only the centred name.
						if (this.game.gb_bold[i]) {
							pos.y += 5f;
							this.game.DrawQuadBarHorizontal(pos + Vector2.up * 1.5f, 15f, 15f, 420f, this.game.C_white, 36);
							if (this.game.gb_amt[i] >= 0) {
								this.DrawStringSmallShadow(this.game.gb_name[i], pos - Vector2.right * 215f, 0.75f, StringOffset.LEFT, this.game.C_ui_text_hi);
								this.DrawStringSmallShadow("+" + this.game.gb_amt[i], pos + Vector2.right * 195f, 0.75f, StringOffset.RIGHT, this.game.C_ui_text_hi);
								this.DrawAGem(pos + Vector2.right * 210f, 13f);
							} else {
								this.DrawStringSmallShadow(this.game.gb_name[i], pos, 0.75f, StringOffset.CENTER, this.game.C_ui_text_hi);
							}
							pos.y += 5f;
						} else if (this.game.gb_amt[i] >= 0) {
							this.DrawStringSmallShadow(this.game.gb_name[i], pos - Vector2.right * 210f, 0.6f, StringOffset.LEFT, this.game.C_ui_text2);
							this.DrawStringSmallShadow(this.game.gb_amt[i].ToString(), pos + Vector2.right * 210f, 0.6f, StringOffset.RIGHT, this.game.C_ui_text_hi);
						} else if (this.game.NextLevelLocked() || this.game.mode_rush) {
							this.DrawStringSmallShadow(this.game.gb_name[i], pos, 0.6f, StringOffset.CENTER, this.game.C_ui_text_hi);
						}
						// Each line's flash decays at twice `FRAMETIME_DRAW` per frame and drives
						// the slam effect while it is above 0.
						this.game.gb_flash[i] = Mathf.Max(0f, this.game.gb_flash[i] - RGame.FRAMETIME_DRAW * 2f);
						if (this.game.gb_flash[i] > 0f) {
							this.MicroElementsSlam(pos, this.game.gb_flash[i], 0.8f);
						}
					}
					// Every line takes a 22-unit slot even before it appears, so later lines don't
					// move when earlier ones show up.
					pos.y += 22f;
				}
			}
			this.SlideElements2(1f, 0.06f);
			pos = bar_pos;
			if (this.game.mode_rush) {
				this.game.DrawQuadBarHorizontal(pos, 52f, 52f, 180f, this.game.C_white, 32);
				// Rush mode counts gems up as `anim_state5` goes from 0.5 to 1.5. For example, 300
				// gems at `anim_state5` 1.0 shows 150.
				float gems_frac = Mathf.Clamp01(this.anim_state5 - 0.5f);
				int gems_shown = (int)(this.game.gems_level * gems_frac);
				// A tick plays each time the shown count passes the last ticked value by more than
				// 20, with pitch rising as the count grows.
				if (gems_shown > this.counter2 + 20) {
					this.game.audio.PlayCue(118, 0.8f, -0.2f + 0.001f * (float)this.counter2, false);
					this.counter2 = gems_shown;
				}
				this.DrawStringLargeShadow(((int)(this.game.gems_level * gems_frac)).ToString(), pos + Vector2.right * 40f, 1f, StringOffset.RIGHT, this.game.C_ui_text_hi);
				this.DrawAGem(pos + Vector2.right * 90f, 40f);
			} else if (this.game.mode_dark) {
				this.game.DrawQuadBarHorizontal(pos, 52f, 52f, 410f, this.game.C_white, 32);
				// Five stars are drawn 95 units apart from -190 to +190 around the bar centre.
				// Star j pops once `anim_state5` exceeds 1 + 0.4·j.
				pos.x -= 190f;
				for (int j = 0; j < 5; j++) {
					this.game.DrawSpriteUI(pos, 0.28f, 0.28f, this.game.C_white, 1f, 22);
					if (this.game.finish_stars > j && this.anim_state5 > 1f + 0.4f * ((float)j)) {
						// `counter2` holds how many star cues have played, so each cue fires once,
						// in order, with rising pitch. The fifth star adds an extra sound.
						if (j + 1 > this.counter2) {
							this.counter2 = j + 1;
							switch (this.counter2) {
							case 1:
								this.game.audio.PlayCue(126, 1f, -0.11f, false);
								break;
							case 2:
								this.game.audio.PlayCue(126, 1f, -0f, false);
								break;
							case 3:
								this.game.audio.PlayCue(127, 1f, 0f, false);
								break;
							case 4:
								this.game.audio.PlayCue(127, 1f, 0.12f, false);
								break;
							case 5:
								this.game.audio.PlayCue(128, 1f, 0.12f, false);
								this.game.audio.PlayCue(99, 0.5f, 0f, false);
								break;
							}
						}
						// `star_t` runs from 0 to 1 after the star's start time. The star springs
						// to scale 0.25 while three burst layers grow and fade out as `star_t`
						// reaches 1.
						float star_t = Mathf.Min(1f, this.anim_state5 - (1f + 0.4f * ((float)j)));
						float star_scl = Mathfx.Berp(0f, 0.25f, star_t);
						this.game.DrawSpriteUI(pos, star_scl, star_scl, this.game.C_white, 1f, 21);
						if (star_t < 1f) {
							this.game.DrawSpriteUI(pos, 0.4f * star_t, 0.4f * star_t, this.game.C_gem2[2], (1f - star_t) * (1f - star_t), 57);
							this.game.DrawSpriteUI(pos, 0.25f * (1f + star_t), 0.25f * (1f + star_t), this.game.C_white, 0.6f * (1f - star_t), 21);
							this.game.DrawSpriteUI(pos, 0.2f * (1f + star_t * 3f), 0.2f * (1f + star_t * 3f), this.game.C_gem[2], 0.5f * (1f - star_t), 112);
						}
					}
					pos.x += 95f;
				}
				// After five steps of 95 from -190, `pos.x` is at +285, so this returns it to the
				// bar centre.
				pos.x -= 285f;
			} else {
				// A fourth star slot is shown if four were earned or the level shows a fourth
				// star, which widens the bar from 225 to 325.
				bool four_stars = this.game.finish_stars > 3 || this.game.show_level_star4;
				this.game.DrawQuadBarHorizontal(pos, 52f, 52f, four_stars ? 325f : 225f, this.game.C_white, 32);
				pos.x -= (four_stars ? 150f : 100f);
				for (int k = 0; k < (four_stars ? 4 : 3); k++) {
					this.game.DrawSpriteUI(pos, 0.28f, 0.28f, this.game.C_white, 1f, 22);
					// Normal stars are 100 units apart and pop at 0.5-unit intervals of
					// `anim_state5`.
					if (this.game.finish_stars > k && this.anim_state5 > 1f + 0.5f * ((float)k)) {
						if (k + 1 > this.counter2) {
							this.counter2 = k + 1;
							switch (this.counter2) {
							case 1:
								this.game.audio.PlayCue(126, 1f, 0f, false);
								break;
							case 2:
								this.game.audio.PlayCue(127, 1f, 0f, false);
								break;
							case 3:
								// The third star plays the final-star sound only when exactly 3
								// were earned; otherwise a higher-pitched step sound plays because
								// a fourth will follow.
								if (this.game.finish_stars == 3) {
									this.game.audio.PlayCue(128, 1f, 0f, false);
								} else {
									this.game.audio.PlayCue(127, 1f, 0.12f, false);
								}
								break;
							case 4:
								this.game.audio.PlayCue(128, 1f, 0.12f, false);
								this.game.audio.PlayCue(101, 0.6f, 0f, false);
								break;
							}
						}
						float star_t = Mathf.Min(1f, this.anim_state5 - (1f + 0.5f * ((float)k)));
						float star_scl = Mathfx.Berp(0f, 0.25f, star_t);
						int depth = 21;
						this.game.DrawSpriteUI(pos, star_scl, star_scl, this.game.C_white, 1f, depth);
						if (star_t < 1f) {
							this.game.DrawSpriteUI(pos, 0.4f * star_t, 0.4f * star_t, this.game.C_gem2[2], (1f - star_t) * (1f - star_t), 57);
							this.game.DrawSpriteUI(pos, 0.25f * (1f + star_t), 0.25f * (1f + star_t), this.game.C_white, 0.6f * (1f - star_t), depth);
							this.game.DrawSpriteUI(pos, 0.2f * (1f + star_t * 3f), 0.2f * (1f + star_t * 3f), this.game.C_gem[2], 0.5f * (1f - star_t), 112);
						}
					}
					if (this.game.mode_speed_run) {
						this.game.DrawQuadBarHorizontal(pos + Vector2.up * 45f, 13f, 13f, 60f, this.game.C_white, 36);
						Color c = (this.game.finish_stars > k) ? this.game.C_ui_text_hi : this.game.C_ui_text1;
						// Speed-run goal times are read in reverse, so star 0 shows
						// `dash_goal_times[3]`, while relay distances are read in star order.
						this.DrawStringSmallShadow(this.game.ConvertFloatTo2Dec(this.game.dash_goal_times[3 - k], false), pos + Vector2.up * 43f, 0.6f, StringOffset.CENTER, c);
					} else if (this.game.mode_relay) {
						this.game.DrawQuadBarHorizontal(pos + Vector2.up * 45f, 13f, 13f, 60f, this.game.C_white, 36);
						Color c = (this.game.finish_stars > k) ? this.game.C_ui_text_hi : this.game.C_ui_text1;
						this.DrawStringSmallShadow(this.game.ConvertToScore(this.game.relay_goal_dists[k]) + "P", pos + Vector2.up * 43f, 0.6f, StringOffset.CENTER, c);
					}
					pos.x += 100f;
				}
				// This returns `pos.x` to the bar centre: -150 + 4·100 = 250, or -100 + 3·100 =
				// 200.
				pos.x -= (four_stars ? 250f : 200f);
			}
			this.SlideElements2(1.1f, 0.08f);
			pos.x = 245f;
			pos.y = bar_pos.y - 55f;
			// Relay returns here, so the speed-run block never runs for it. Other modes draw
			// nothing below the stars.
			if (this.game.mode_relay) {
				if (this.game.best_relay) {
					this.DrawBestNew("NEW BEST!", pos);
				} else if (!this.game.finish_complete_first && this.game.map_cur_tile.played > 1) {
					this.DrawBestOld("BEST", this.game.ConvertToScore(this.game.map_cur_tile.best) + "P", pos);
				}
				this.SlideElements2(1.4f, 0.1f);
				return;
			}
			if (this.game.mode_speed_run) {
				if (this.game.best_dash) {
					this.DrawBestNew("NEW BEST!", pos);
				} else if (!this.game.finish_complete_first && this.game.map_cur_tile.played > 1) {
					this.DrawBestOld("BEST", this.game.ConvertIntTo2Dec(this.game.map_cur_tile.best), pos);
				}
				this.SlideElements2(1.4f, 0.1f);
				pos.x = RGame.UI_RIGHT - 70f;
				pos.y = -180f;
				this.DrawTimeSplits(pos);
				this.SlideElements2(1.5f, 0.12f);
			}
		}
		/// <summary>
		/// Draws a titled panel of five split times, 23 units apart. Splits before
		/// `sr_levels_previous` use the dimmer colour.
		/// </summary>
		public void DrawTimeSplits(Vector2 pos) {
			this.DrawLargeBG(pos + Vector2.up * 32f + Vector2.right * 100f, 90f, 190f, 10f);
			this.game.DrawTitle("SPLITS", pos - Vector2.up * 28f, 0.8f, this.game.C_ui_text_hi, true, true);
			Color c = this.game.C_white;
			c.a = 0.5f;
			bool dash_drawn = false;
			for (int i = 0; i < 5; i++) {
				this.game.DrawQuadBarHorizontal(pos, 11.5f, 11.5f, 65f, c, 51);
				// A negative time means the split isn't set. Only the first such row shows "-";
				// later ones show just the empty bar.
				if (this.game.sr_times[i] < 0f) {
					if (!dash_drawn) {
						this.DrawStringSmallShadow("-", pos, 0.6f, StringOffset.CENTER, this.game.C_ui_text_hi);
						dash_drawn = true;
					}
				} else {
					this.DrawStringSmallShadow(this.game.ConvertFloatTo2Dec(this.game.sr_times[i], false), pos, 0.6f, StringOffset.CENTER, (i < this.game.sr_levels_previous) ? this.game.C_ui_text2 : this.game.C_ui_text_hi);
				}
				pos.y += 23f;
			}
		}
		/// <summary>
		/// Draws a "new best" badge: sprite 34, a bar and the title text over it.
		/// </summary>
		public void DrawBestNew(string s, Vector2 pos) {
			this.game.DrawSpriteUI(pos, 0.2f, 0.2f, this.game.C_white, 1f, 34);
			this.game.DrawQuadBarHorizontal(pos + Vector2.up * 1f, 17f, 17f, 110f, this.game.C_white, 52);
			this.game.DrawTitle(s, pos, 0.8f, this.game.C_white, true, true);
		}
		/// <summary>
		/// Draws a previous-best badge with sprite 35, the label above and the value on a bar below
		/// it.
		/// </summary>
		public void DrawBestOld(string s1, string s2, Vector2 pos) {
			this.game.DrawSpriteUI(pos, 0.2f, 0.2f, this.game.C_white, 1f, 35);
			this.game.DrawTitle(s1, pos - Vector2.up * 18f, 0.8f, this.game.C_white, true, true);
			this.game.DrawQuadBarHorizontal(pos + Vector2.up * 15f, 17f, 17f, 75f, this.game.C_white, 52);
			this.DrawStringSmallShadow(s2, pos + Vector2.up * 14f, 0.8f, StringOffset.CENTER, this.game.C_ui_text_hi);
		}
		/// <summary>
		/// Draws the results buttons: level name, star and gem counters, then the retry, map and
		/// next buttons for the mode and outcome. Ids 100, 101, 102 and 103 always go with icons 7,
		/// 8, 14 and 144.
		/// </summary>
		public void DrawWonMenuButtons() {
			// local variables
			Vector2 pos;
			// start of function
			this.SlideStart();
			pos = Vector2.zero;
			pos.y = RGame.UI_TOP + 40f;
			this.DrawLevelName(pos, false);
			this.SlideElements2(0.9f, 0f);
			this.DrawStarCounter(pos + Vector2.right * 310f, 1f, this.game.stars_total);
			// The gem counter shows `gems_counting`, so it rises as `DrawWonMenu` adds each bonus
			// line.
			this.DrawGemCounter(pos - Vector2.right * 310f, 1f, this.game.gems_counting);
			this.SlideElements2(0.95f, 0.04f);
			if (this.game.show_wlm_replay && UnityManager.kamcord_on) {
				pos.y = RGame.UI_TOP + 100f;
				pos.x = RGame.UI_LEFT + 35f;
				this.game.DrawQuadBarHorizontal(pos + Vector2.up * 3f - Vector2.right * 35f, 35f, 35f, 70f, this.game.C_white, 25);
				this.SelectAndDrawIconItemSmallFlip(99, pos, 106, false, 1f, 0.67f);
				this.SlideElements2(1f, 0.06f);
			}
			if (this.game.mode_rush) {
				pos.y = RGame.UI_BOTTOM - 110f;
				pos.x = RGame.UI_LEFT + 105f;
				// In rush mode, retry is disabled once the tile has fewer than 1 life.
				this.SelectAndDrawIconItemLarge(8, pos, 101, this.game.map_cur_tile.lives < 1, 1f, 1f);
				pos.y = RGame.UI_BOTTOM - 110f;
				pos.x = RGame.UI_RIGHT - 105f;
				this.SelectAndDrawIconItemLarge(14, pos, 102, false, 1f, 1f);
			} else if (!this.game.finish_all_stars) {
				// Levels finished without all stars use the lost-screen buttons.
				this.DrawLostButtons(pos);
			} else if (this.game.mode_challenge) {
				// In challenge mode, a tile with negative lives gets the full retry, lives, map
				// and disabled-next layout. Otherwise only a large next button is drawn.
				if (this.game.map_cur_tile.lives < 0) {
					pos.y = RGame.UI_BOTTOM - 60f;
					pos.x = RGame.UI_LEFT + 55f;
					this.SelectAndDrawIconItemSmall(8, pos, 101, false, 1f, 1f);
					this.DrawLivesCounter(pos + Vector2.one * 35f, this.game.map_cur_tile, 0.23f, 1f);
					pos.y -= 105f;
					pos.x = RGame.UI_LEFT + 55f;
					this.SelectAndDrawIconItemSmall(144, pos, 103, false, 1f, 1f);
					pos.y = RGame.UI_BOTTOM - 110f;
					pos.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(14, pos, 102, false, 1f, 1f);
					pos.y -= 150f;
					pos.x = RGame.UI_RIGHT - 55f;
					this.SelectAndDrawIconItemSmall(7, pos, 100, true, 1f, 1f);
				} else {
					pos.y = RGame.UI_BOTTOM - 110f;
					pos.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(7, pos, 100, false, 1f, 1f);
				}
			} else {
				pos.y = RGame.UI_BOTTOM - 60f;
				pos.x = RGame.UI_LEFT + 55f;
				// Retry and button 144 are disabled when the player must return to the map.
				this.SelectAndDrawIconItemSmall(8, pos, 101, this.game.must_return_to_map, 1f, 1f);
				pos.y -= 105f;
				if (this.game.show_wlm_buttons) {
					this.SelectAndDrawIconItemSmall(144, pos, 103, this.game.must_return_to_map, 1f, 1f);
				}
				// In the first two cases "next" is always disabled. Only when the next tile is
				// complete or out of lives and no map return is forced does it depend on whether a
				// next level exists.
				if (!this.game.NextLevelTileCompleteOrNoLives(this.game.map_cur_tile)) {
					pos.y = RGame.UI_BOTTOM - 110f;
					pos.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(14, pos, 102, false, 1f, 1f);
					pos.y -= 150f;
					pos.x = RGame.UI_RIGHT - 55f;
					this.SelectAndDrawIconItemSmall(7, pos, 100, true, 1f, 1f);
				} else if (this.game.must_return_to_map) {
					pos.y = RGame.UI_BOTTOM - 110f;
					pos.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(14, pos, 102, false, 1f, 1f);
					pos.y -= 150f;
					pos.x = RGame.UI_RIGHT - 55f;
					this.SelectAndDrawIconItemSmall(7, pos, 100, true, 1f, 1f);
				} else {
					pos.y = RGame.UI_BOTTOM - 110f;
					pos.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(14, pos, 102, false, 1f, 1f);
					pos.y -= 150f;
					pos.x = RGame.UI_RIGHT - 55f;
					this.SelectAndDrawIconItemSmall(7, pos, 100, this.game.NoNextLevel(this.game.map_cur_tile), 1f, 1f);
				}
			}
			this.SlideElements2(-0.9f, 0f);
		}
	}
}
