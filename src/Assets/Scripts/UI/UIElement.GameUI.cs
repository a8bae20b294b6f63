using System;
using UnityEngine;

namespace Ralvelia {
	public partial class UIElement {
		public void DrawGameCatBoomButton() {
			bool flag = this.fade_die;
			if (this.game.hide_game_ui || this.game.force_level_restart) {
				this.anim_state5 = Mathf.Max(0f, this.anim_state5 - RGame.FRAMETIME_DRAW / 1f);
				flag = true;
			} else {
				this.anim_state5 = Mathf.Min(1f, this.anim_state5 + RGame.FRAMETIME_DRAW / 1f);
			}
			float num = Mathf.Min(this.anim_state5, this.alpha);
			Cat cat = this.game.cat_manager.ActiveCat();
			if (cat == null) {
				this.anim_state4 = Mathf.Max(0f, this.anim_state4 - RGame.FRAMETIME_DRAW * 4f);
			} else {
				this.anim_state4 = Mathf.Min(1f, this.anim_state4 + RGame.FRAMETIME_DRAW * 4f);
			}
			Vector2 vector;
			int num8 = (cat == null) ? -1 : (cat.blast_limit - cat.blasts - 1);
			string text = (num8 > 0) ? num8.ToString() : string.Empty;
			this.SlideStart();
			vector.x = (this.game.option_blast_left ? (RGame.UI_LEFT + 84f) : (RGame.UI_RIGHT - 84f));
			vector.y = RGame.UI_BOTTOM - 88f;
			bool flag3 = (cat == null) ? false : cat.flying;
			float num9 = this.anim_state4 * 1.25f;
			bool flag5 = cat != null && !(cat.blast_limit - cat.blasts > 1);
			bool flag4 = false;
			if (this.SelectAndDrawBombItem(text, vector, 2, !flag3 || flag5, 1f, num9) || (flag5 && this.game.show_pusher || cat == null)) {
				flag4 = true;
			}
			this.game.DrawSpriteUI(vector + Vector2.up * 3f, 0.26f * num9, 0.26f * num9, this.game.C_white, 1f, flag4 ? 66 : 60);
			Vector2 vector2 = vector;
			vector.y += 65f * this.anim_state4;
			float num12 = 105f * this.anim_state4;
			this.game.DrawQuadBarHorizontal(vector, 14f * this.anim_state4, 14f * this.anim_state4, num12, this.game.C_white, flag4 ? 68 : 69);
			if (cat != null) {
				this.anim_state6 = cat.timer / cat.timer_default;
			}
			float num13 = this.anim_state6;
			float num14 = 1f - num13;
			this.game.DrawQuadBarHorizontal(vector + Vector2.right * (num14 * num12 * 0.5f), 9f * this.anim_state4, 9f * this.anim_state4, num12 * num13, this.game.C_white, 29);
			Color color = this.game.C_ui_text2;
			color.a = UnityEngine.Random.Range(0.35f * num14 + 0.1f, 0.6f * num14 + 0.15f);
			this.game.DrawQuadBarHorizontal(vector + Vector2.right * (num14 * num12 * 0.5f) - Vector2.up, 11f * this.anim_state4, 11f * this.anim_state4, num12 * num13, color, 57);
			if (this.game.boom_help_alpha > 0f) {
				color = this.game.C_black;
				color.a = 0.4f * this.game.boom_help_alpha;
				this.game.DrawArc360Segments(vector2 + Vector2.up * 2f, 80f, 5f, this.game.pulse * 0.25f, color, 128);
				color = this.game.C_white;
				color.a = this.game.boom_help_alpha;
				this.game.DrawArc360Segments(vector2, 80f, 5f, this.game.pulse * 0.25f, color, 128);
				float num15 = 85f + this.anim_state2 * 9f;
				vector2.y -= num15;
				vector2.x -= num15;
				this.DrawTutArrow(vector2, 2.3561945f, 0.26f, this.game.boom_help_alpha);
			}
			this.SlideElements3(-0.9f, 0.05f, num, flag);
		}
		public void DrawGameUI() {
			Vector2 vector;
			bool flag = this.fade_die;
			if (this.game.hide_game_ui || this.game.force_level_restart) {
				this.anim_state5 = Mathf.Max(0f, this.anim_state5 - RGame.FRAMETIME_DRAW / 1f);
				flag = true;
			} else {
				this.anim_state5 = Mathf.Min(1f, this.anim_state5 + RGame.FRAMETIME_DRAW / 1f);
			}
			float num = Mathf.Min(this.anim_state5, this.alpha);
			this.SlideStart();
			vector.y = RGame.UI_TOP + BTN_CORNER_SMALL;
			vector.x = (this.game.option_blast_left ? (RGame.UI_RIGHT - BTN_CORNER_SMALL) : (RGame.UI_LEFT + BTN_CORNER_SMALL));
			if (this.game.mode_speed_run) {
				this.SelectAndDrawIconItemSmall(8, vector, 0, false, 1f, 1f);
				this.SlideElements3(0.9f, 0f, num, flag);
				if (this.game.restart1_help_alpha > 0f) {
					Vector2 vector2 = vector;
					vector2.y += 2f;
					Color c = this.game.C_black;
					c.a = 0.4f * this.game.restart1_help_alpha;
					this.game.DrawArc360Segments(vector2 + Vector2.up * 2f, 52f, 4f, this.game.pulse * 0.25f, c, 128);
					c = this.game.C_white;
					c.a = this.game.restart1_help_alpha;
					this.game.DrawArc360Segments(vector2, 52f, 4f, this.game.pulse * 0.25f, c, 128);
					float num2 = 65f + this.anim_state2 * 7f;
					vector2.y += num2;
					vector2.x += num2;
					this.DrawTutArrow(vector2, -0.7853982f, 0.2f, this.game.restart1_help_alpha);
				}
				vector.y += 105f;
				this.SelectAndDrawIconItemSmall(74, vector, 5, RGame.RESTART1_COST > this.game.gems_total || this.game.sr_sub_level == 0, 1f, 1f);
				if (this.game.sr_sub_level > 0) {
					this.DrawGemPrice(vector + Vector2.up * 35f, RGame.RESTART1_COST, -1f, 0.75f);
				}
				if (this.game.restart2_help_alpha > 0f) {
					Vector2 vector3 = vector;
					vector3.y += 2f;
					Color c = this.game.C_black;
					c.a = 0.4f * this.game.restart2_help_alpha;
					this.game.DrawArc360Segments(vector3 + Vector2.up * 2f, 52f, 4f, this.game.pulse * 0.25f, c, 128);
					c = this.game.C_white;
					c.a = this.game.restart2_help_alpha;
					this.game.DrawArc360Segments(vector3, 52f, 4f, this.game.pulse * 0.25f, c, 128);
					float num3 = 65f + this.anim_state2 * 7f;
					vector3.y += num3;
					vector3.x += num3;
					this.DrawTutArrow(vector3, -0.7853982f, 0.2f, this.game.restart2_help_alpha);
				}
			} else {
				this.SelectAndDrawIconItemSmall(8, vector, 0, !this.game.LevelTilePlayable() || this.game.mode_rush, 1f, 1f);
				if (this.game.mode_challenge) {
					this.DrawLivesCounter(vector + Vector2.one * 33f, this.game.map_cur_tile, 0.21f, 1f);
				}
			}
			this.SlideElements3(1f, 0.02f, num, flag);
			vector.y += 105f;
			this.SelectAndDrawIconItemSmall(10, vector, 1, false, 1f, 1f);
			this.SlideElements3(1.1f, 0.04f, num, flag);
			vector.y = RGame.UI_TOP + BTN_CORNER_SMALL;
			vector.x = (this.game.option_blast_left ? (RGame.UI_LEFT + BTN_CORNER_SMALL) : (RGame.UI_RIGHT - BTN_CORNER_SMALL));
			if (!this.game.mode_relay && !this.game.mode_rush) {
				for (int i = 0; i < 3; i++) {
					if (this.game.power_manager.pows_unlocked[i]) {
						this.DrawPowerIcon(vector, i);
						this.SlideElements3(1f + i * 0.1f, 0f + i * 0.03f, num, flag);
						vector.y += 105f;
					}
				}
			}
		}
		public void DrawGameSkipEnd() {
			Vector2 vector;
			bool flag = this.fade_die;
			if (!this.game.wait_for_complete || (this.game.hide_game_ui && this.game.micro_state != 6) || (this.game.paused || this.game.force_level_restart)) {
				this.anim_state5 = Mathf.Max(-0.5f, this.anim_state5 - RGame.FRAMETIME_DRAW / 1f);
				flag = true;
			} else {
				this.anim_state5 = Mathf.Min(1f, this.anim_state5 + RGame.FRAMETIME_DRAW / 1f);
			}
			float num = Mathf.Min(this.anim_state5, this.alpha);
			vector.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
			vector.x = 0f;
			this.SlideStart();
			if (num > 0f) {
				this.SelectAndDrawIconItemSmall(7, vector, 15, false, 1f, 1f);
			}
			this.SlideElements5(-0.7f, 0f, num, flag);
		}
		public void DrawPowerIcon(Vector2 pos, int idx) {
			float num = 0.2f;
			if (this.game.power_manager.pows_active[idx]) {
				this.game.DrawSpriteUI(pos, 0.2f, 0.2f, this.game.C_ui_text2, UnityEngine.Random.Range(0.6f, 0.7f), 57);
				pos.y += 3f;
				this.game.DrawSpriteUI(pos, num, num, this.game.C_white, 1f, 66);
				if (this.game.power_manager.pows_upgraded[idx]) {
					this.game.DrawSpriteUI(pos, num, num, this.game.C_white, 1f, 65);
				}
				this.game.DrawSpriteUI(pos, num, num, this.game.C_white, 1f, this.game.power_manager.pows_icon[idx]);
			} else {
				this.game.DrawSpriteUI(pos + Vector2.up * 3f, num, num, this.game.C_white, 1f, 60);
				bool flag = this.game.power_manager.pows_used_by_cat[idx] || this.game.power_manager.pows_amt[idx] == 0 || this.game.cat_manager.NoAliveActiveCat();
				if (this.game.power_manager.pows_upgraded[idx]) {
					this.SelectAndDrawIconItemSmall2(this.game.power_manager.pows_icon[idx], 65, pos, 10 + idx, flag, 1f, 0.75f);
				} else {
					this.SelectAndDrawIconItemSmall(this.game.power_manager.pows_icon[idx], pos, 10 + idx, flag, 1f, 0.75f);
				}
				this.DrawButtonCounter(pos + Vector2.one * 30f, this.game.power_manager.pows_amt[idx], 0.21f, 1f);
			}
			if (this.game.power_help_alpha > 0f && idx == 0) {
				pos.y += 2f;
				Color color = this.game.C_black;
				color.a = 0.4f * this.game.power_help_alpha;
				this.game.DrawArc360Segments(pos + Vector2.up * 2f, 52f, 4f, this.game.pulse * 0.25f, color, 128);
				color = this.game.C_white;
				color.a = this.game.power_help_alpha;
				this.game.DrawArc360Segments(pos, 52f, 4f, this.game.pulse * 0.25f, color, 128);
				float num2 = 65f + this.anim_state2 * 7f;
				pos.y += num2;
				pos.x -= num2;
				this.DrawTutArrow(pos, 0.7853982f, 0.2f, this.game.power_help_alpha);
			}
		}
		public void DrawTutArrow(Vector2 pos, float rot, float scl, float a) {
			this.game.DrawSpriteUIRotated(pos + Vector2.up * 2f, scl, scl, rot, this.game.C_black, a * 0.4f, 129);
			this.game.DrawSpriteUIRotated(pos, scl, scl, rot, this.game.C_white, a, 129);
		}
		public void DrawWonMenu() {
			// local variables
			Vector2 vector;
			this.SlideStart();
			vector = this.position;
			vector.y = this.position.y - 65f;
			this.DrawLargeBG(vector, 160f, 250f, 12f);
			string text = string.Empty;
			if (this.game.mode_relay) {
				text = "DISTANCE: " + this.game.ConvertToScore((long)this.game.relay_dist) + " PAWS";
			} else if (this.game.mode_speed_run) {
				text = "TOTAL TIME: " + this.game.ConvertFloatTo2Dec(this.game.sr_time_total, false);
			} else if (this.game.mode_rush) {
				text = "GEMS RUSH COMPLETE!";
			} else if (this.game.finish_all_stars) {
				text = ((!this.game.all_gems_perfect || this.game.mode_challenge) ? "LEVEL COMPLETE!" : "LEVEL MASTERED!");
			} else if (this.game.mode_dark) {
				text = ((this.game.finish_stars < 4) ? "SUNS MISSED!" : "SUN MISSED!");
			} else {
				text = ((this.game.finish_stars < 2) ? "SUNS MISSED!" : "SUN MISSED!");
			}
			this.DrawTitle2(text, vector - Vector2.up * 150f, 0.65f, 710f);
			this.SlideElements2(1f, 0.06f);
			Vector2 vector2 = vector - Vector2.up * 70f;
			if (this.game.show_finish_gems) {
				vector.y -= ((this.game.mode_relay || this.game.mode_speed_run) ? 0f : 5f);
				for (int i = 0; i < this.game.num_gem_bonuses; i++) {
					if (this.anim_state5 > this.game.gb_delay[i]) {
						this.MicroSlamStart();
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
						if (this.game.gb_bold[i]) {
							vector.y += 5f;
							this.game.DrawQuadBarHorizontal(vector + Vector2.up * 1.5f, 15f, 15f, 420f, this.game.C_white, 36);
							if (this.game.gb_amt[i] >= 0) {
								this.DrawStringSmallShadow(this.game.gb_name[i], vector - Vector2.right * 215f, 0.75f, StringOffset.LEFT, this.game.C_ui_text_hi);
								this.DrawStringSmallShadow("+" + this.game.gb_amt[i], vector + Vector2.right * 195f, 0.75f, StringOffset.RIGHT, this.game.C_ui_text_hi);
								this.DrawAGem(vector + Vector2.right * 210f, 13f);
							} else {
								this.DrawStringSmallShadow(this.game.gb_name[i], vector, 0.75f, StringOffset.CENTER, this.game.C_ui_text_hi);
							}
							vector.y += 5f;
						} else if (this.game.gb_amt[i] >= 0) {
							this.DrawStringSmallShadow(this.game.gb_name[i], vector - Vector2.right * 210f, 0.6f, StringOffset.LEFT, this.game.C_ui_text2);
							this.DrawStringSmallShadow(this.game.gb_amt[i].ToString(), vector + Vector2.right * 210f, 0.6f, StringOffset.RIGHT, this.game.C_ui_text_hi);
						} else if (this.game.NextLevelLocked() || this.game.mode_rush) {
							this.DrawStringSmallShadow(this.game.gb_name[i], vector, 0.6f, StringOffset.CENTER, this.game.C_ui_text_hi);
						}
						this.game.gb_flash[i] = Mathf.Max(0f, this.game.gb_flash[i] - RGame.FRAMETIME_DRAW * 2f);
						if (this.game.gb_flash[i] > 0f) {
							this.MicroElementsSlam(vector, this.game.gb_flash[i], 0.8f);
						}
					}
					vector.y += 22f;
				}
			}
			this.SlideElements2(1f, 0.06f);
			vector = vector2;
			if (this.game.mode_rush) {
				this.game.DrawQuadBarHorizontal(vector, 52f, 52f, 180f, this.game.C_white, 32);
				float num = Mathf.Clamp01(this.anim_state5 - 0.5f);
				int num2 = (int)(this.game.gems_level * num);
				if (num2 > this.counter2 + 20) {
					this.game.audio.PlayCue(118, 0.8f, -0.2f + 0.001f * (float)this.counter2, false);
					this.counter2 = num2;
				}
				this.DrawStringLargeShadow(((int)(this.game.gems_level * num)).ToString(), vector + Vector2.right * 40f, 1f, StringOffset.RIGHT, this.game.C_ui_text_hi);
				this.DrawAGem(vector + Vector2.right * 90f, 40f);
			} else if (this.game.mode_dark) {
				this.game.DrawQuadBarHorizontal(vector, 52f, 52f, 410f, this.game.C_white, 32);
				vector.x -= 190f;
				for (int j = 0; j < 5; j++) {
					this.game.DrawSpriteUI(vector, 0.28f, 0.28f, this.game.C_white, 1f, 22);
					if (this.game.finish_stars > j && this.anim_state5 > 1f + 0.4f * ((float)j)) {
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
						float num3 = Mathf.Min(1f, this.anim_state5 - (1f + 0.4f * ((float)j)));
						float num4 = Mathfx.Berp(0f, 0.25f, num3);
						this.game.DrawSpriteUI(vector, num4, num4, this.game.C_white, 1f, 21);
						if (num3 < 1f) {
							this.game.DrawSpriteUI(vector, 0.4f * num3, 0.4f * num3, this.game.C_gem2[2], (1f - num3) * (1f - num3), 57);
							this.game.DrawSpriteUI(vector, 0.25f * (1f + num3), 0.25f * (1f + num3), this.game.C_white, 0.6f * (1f - num3), 21);
							this.game.DrawSpriteUI(vector, 0.2f * (1f + num3 * 3f), 0.2f * (1f + num3 * 3f), this.game.C_gem[2], 0.5f * (1f - num3), 112);
						}
					}
					vector.x += 95f;
				}
				vector.x -= 285f;
			} else {
				bool flag = this.game.finish_stars > 3 || this.game.show_level_star4;
				this.game.DrawQuadBarHorizontal(vector, 52f, 52f, flag ? 325f : 225f, this.game.C_white, 32);
				vector.x -= (flag ? 150f : 100f);
				for (int k = 0; k < (flag ? 4 : 3); k++) {
					this.game.DrawSpriteUI(vector, 0.28f, 0.28f, this.game.C_white, 1f, 22);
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
						float num5 = Mathf.Min(1f, this.anim_state5 - (1f + 0.5f * ((float)k)));
						float num6 = Mathfx.Berp(0f, 0.25f, num5);
						int depth = 21;
						this.game.DrawSpriteUI(vector, num6, num6, this.game.C_white, 1f, depth);
						if (num5 < 1f) {
							this.game.DrawSpriteUI(vector, 0.4f * num5, 0.4f * num5, this.game.C_gem2[2], (1f - num5) * (1f - num5), 57);
							this.game.DrawSpriteUI(vector, 0.25f * (1f + num5), 0.25f * (1f + num5), this.game.C_white, 0.6f * (1f - num5), depth);
							this.game.DrawSpriteUI(vector, 0.2f * (1f + num5 * 3f), 0.2f * (1f + num5 * 3f), this.game.C_gem[2], 0.5f * (1f - num5), 112);
						}
					}
					if (this.game.mode_speed_run) {
						this.game.DrawQuadBarHorizontal(vector + Vector2.up * 45f, 13f, 13f, 60f, this.game.C_white, 36);
						Color c = (this.game.finish_stars > k) ? this.game.C_ui_text_hi : this.game.C_ui_text1;
						this.DrawStringSmallShadow(this.game.ConvertFloatTo2Dec(this.game.dash_goal_times[3 - k], false), vector + Vector2.up * 43f, 0.6f, StringOffset.CENTER, c);
					} else if (this.game.mode_relay) {
						this.game.DrawQuadBarHorizontal(vector + Vector2.up * 45f, 13f, 13f, 60f, this.game.C_white, 36);
						Color c = (this.game.finish_stars > k) ? this.game.C_ui_text_hi : this.game.C_ui_text1;
						this.DrawStringSmallShadow(this.game.ConvertToScore(this.game.relay_goal_dists[k]) + "P", vector + Vector2.up * 43f, 0.6f, StringOffset.CENTER, c);
					}
					vector.x += 100f;
				}
				vector.x -= (flag ? 250f : 200f);
			}
			this.SlideElements2(1.1f, 0.08f);
			vector.x = 245f;
			vector.y = vector2.y - 55f;
			if (this.game.mode_relay) {
				if (this.game.best_relay) {
					this.DrawBestNew("NEW BEST!", vector);
				} else if (!this.game.finish_complete_first && this.game.map_cur_tile.played > 1) {
					this.DrawBestOld("BEST", this.game.ConvertToScore(this.game.map_cur_tile.best) + "P", vector);
				}
				this.SlideElements2(1.4f, 0.1f);
				return;
			}
			if (this.game.mode_speed_run) {
				if (this.game.best_dash) {
					this.DrawBestNew("NEW BEST!", vector);
				} else if (!this.game.finish_complete_first && this.game.map_cur_tile.played > 1) {
					this.DrawBestOld("BEST", this.game.ConvertIntTo2Dec(this.game.map_cur_tile.best), vector);
				}
				this.SlideElements2(1.4f, 0.1f);
				vector.x = RGame.UI_RIGHT - 70f;
				vector.y = -180f;
				this.DrawTimeSplits(vector);
				this.SlideElements2(1.5f, 0.12f);
			}
		}
		public void DrawTimeSplits(Vector2 pos) {
			this.DrawLargeBG(pos + Vector2.up * 32f + Vector2.right * 100f, 90f, 190f, 10f);
			this.game.DrawTitle("SPLITS", pos - Vector2.up * 28f, 0.8f, this.game.C_ui_text_hi, true, true);
			Color c = this.game.C_white;
			c.a = 0.5f;
			bool flag = false;
			for (int i = 0; i < 5; i++) {
				this.game.DrawQuadBarHorizontal(pos, 11.5f, 11.5f, 65f, c, 51);
				if (this.game.sr_times[i] < 0f) {
					if (!flag) {
						this.DrawStringSmallShadow("-", pos, 0.6f, StringOffset.CENTER, this.game.C_ui_text_hi);
						flag = true;
					}
				} else {
					this.DrawStringSmallShadow(this.game.ConvertFloatTo2Dec(this.game.sr_times[i], false), pos, 0.6f, StringOffset.CENTER, (i < this.game.sr_levels_previous) ? this.game.C_ui_text2 : this.game.C_ui_text_hi);
				}
				pos.y += 23f;
			}
		}
		public void DrawBestNew(string s, Vector2 pos) {
			this.game.DrawSpriteUI(pos, 0.2f, 0.2f, this.game.C_white, 1f, 34);
			this.game.DrawQuadBarHorizontal(pos + Vector2.up * 1f, 17f, 17f, 110f, this.game.C_white, 52);
			this.game.DrawTitle(s, pos, 0.8f, this.game.C_white, true, true);
		}
		public void DrawBestOld(string s1, string s2, Vector2 pos) {
			this.game.DrawSpriteUI(pos, 0.2f, 0.2f, this.game.C_white, 1f, 35);
			this.game.DrawTitle(s1, pos - Vector2.up * 18f, 0.8f, this.game.C_white, true, true);
			this.game.DrawQuadBarHorizontal(pos + Vector2.up * 15f, 17f, 17f, 75f, this.game.C_white, 52);
			this.DrawStringSmallShadow(s2, pos + Vector2.up * 14f, 0.8f, StringOffset.CENTER, this.game.C_ui_text_hi);
		}
		public void DrawWonMenuButtons() {
			// local variables
			Vector2 vector;
			// start of function
			this.SlideStart();
			vector = Vector2.zero;
			vector.y = RGame.UI_TOP + 40f;
			this.DrawLevelName(vector, false);
			this.SlideElements2(0.9f, 0f);
			this.DrawStarCounter(vector + Vector2.right * 310f, 1f, this.game.stars_total);
			this.DrawGemCounter(vector - Vector2.right * 310f, 1f, this.game.gems_counting);
			this.SlideElements2(0.95f, 0.04f);
			if (this.game.show_wlm_replay && UnityManager.kamcord_on) {
				vector.y = RGame.UI_TOP + 100f;
				vector.x = RGame.UI_LEFT + 35f;
				this.game.DrawQuadBarHorizontal(vector + Vector2.up * 3f - Vector2.right * 35f, 35f, 35f, 70f, this.game.C_white, 25);
				this.SelectAndDrawIconItemSmallFlip(99, vector, 106, false, 1f, 0.67f);
				this.SlideElements2(1f, 0.06f);
			}
			if (this.game.mode_rush) {
				vector.y = RGame.UI_BOTTOM - 110f;
				vector.x = RGame.UI_LEFT + 105f;
				this.SelectAndDrawIconItemLarge(8, vector, 101, this.game.map_cur_tile.lives < 1, 1f, 1f);
				vector.y = RGame.UI_BOTTOM - 110f;
				vector.x = RGame.UI_RIGHT - 105f;
				this.SelectAndDrawIconItemLarge(14, vector, 102, false, 1f, 1f);
			} else if (!this.game.finish_all_stars) {
				this.DrawLostButtons(vector);
			} else if (this.game.mode_challenge) {
				if (this.game.map_cur_tile.lives < 0) {
					vector.y = RGame.UI_BOTTOM - 60f;
					vector.x = RGame.UI_LEFT + 55f;
					this.SelectAndDrawIconItemSmall(8, vector, 101, false, 1f, 1f);
					this.DrawLivesCounter(vector + Vector2.one * 35f, this.game.map_cur_tile, 0.23f, 1f);
					vector.y -= 105f;
					vector.x = RGame.UI_LEFT + 55f;
					this.SelectAndDrawIconItemSmall(144, vector, 103, false, 1f, 1f);
					vector.y = RGame.UI_BOTTOM - 110f;
					vector.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(14, vector, 102, false, 1f, 1f);
					vector.y -= 150f;
					vector.x = RGame.UI_RIGHT - 55f;
					this.SelectAndDrawIconItemSmall(7, vector, 100, true, 1f, 1f);
				} else {
					vector.y = RGame.UI_BOTTOM - 110f;
					vector.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(7, vector, 100, false, 1f, 1f);
				}
			} else {
				vector.y = RGame.UI_BOTTOM - 60f;
				vector.x = RGame.UI_LEFT + 55f;
				this.SelectAndDrawIconItemSmall(8, vector, 101, this.game.must_return_to_map, 1f, 1f);
				vector.y -= 105f;
				if (this.game.show_wlm_buttons) {
					this.SelectAndDrawIconItemSmall(144, vector, 103, this.game.must_return_to_map, 1f, 1f);
				}
				if (!this.game.NextLevelTileCompleteOrNoLives(this.game.map_cur_tile)) {
					vector.y = RGame.UI_BOTTOM - 110f;
					vector.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(14, vector, 102, false, 1f, 1f);
					vector.y -= 150f;
					vector.x = RGame.UI_RIGHT - 55f;
					this.SelectAndDrawIconItemSmall(7, vector, 100, true, 1f, 1f);
				} else if (this.game.must_return_to_map) {
					vector.y = RGame.UI_BOTTOM - 110f;
					vector.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(14, vector, 102, false, 1f, 1f);
					vector.y -= 150f;
					vector.x = RGame.UI_RIGHT - 55f;
					this.SelectAndDrawIconItemSmall(7, vector, 100, true, 1f, 1f);
				} else {
					vector.y = RGame.UI_BOTTOM - 110f;
					vector.x = RGame.UI_RIGHT - 105f;
					this.SelectAndDrawIconItemLarge(14, vector, 102, false, 1f, 1f);
					vector.y -= 150f;
					vector.x = RGame.UI_RIGHT - 55f;
					this.SelectAndDrawIconItemSmall(7, vector, 100, this.game.NoNextLevel(this.game.map_cur_tile), 1f, 1f);
				}
			}
			this.SlideElements2(-0.9f, 0f);
		}
	}
}
