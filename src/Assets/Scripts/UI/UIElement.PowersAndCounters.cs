/*
 * Draws the immediate-mode UI for the upgrade screen and the in-game HUD. It covers the scrolling
 * power and achievement columns, the header with tabs and star/gem counters, the gem-and-power
 * bar, the power activation popup, the per-mode counters with pointers toward items, and the arrow
 * toward the next cat. List methods take a position, draw one row and then advance it: callers add
 * 72 per row, and expanded rows add more. SlideElements calls animate whatever was drawn since the
 * last slide call. Selection ids, expand/animation fields on the game, and this element's
 * anim_state and pointer arrays tie the calls together across frames.
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class UIElement
	{
		/// <summary>
		/// Draws one list row plus its detail panel beneath it. The panel holds the description and
		/// one action button: EQUIP/UNEQUIP for bought toggles, or the buy label when not bought.
		/// The button's selection id is the row's id plus 1500. The row itself is drawn after the
		/// panel, with an optional icon, the name, and on the right either the bought badge or the
		/// gem price text.
		/// </summary>
		public void DrawExpandedItem(string s_name, string s_desc, string s_buy, string s_cost, Vector2 pos, int col, int sel, bool active, bool bought, int icon, bool toggles = false, bool cat = false)
		{
			Vector2 pos2 = pos;
			bool sel_bool = sel == this.game.menu_selection && col == this.game.active_column;
			int tex = (!active) ? 1 : 2;
			// The panel centre sits 63 below the row, and its bar is drawn 30 above that, so the
			// bar starts just under the row.
			pos2.y += 63f;
			this.game.DrawQuadBarHorizontal(pos2 - Vector2.up * 30f, 69.299995f, 69.299995f, 450f, this.game.C_white, 31);
			pos2.x = pos.x - 270f;
			// A '|' in the description splits it into two lines (see DrawStringSmallMaybeSplit).
			this.DrawStringSmallMaybeSplit(s_desc, pos2, 0.6f, StringOffset.LEFT, this.game.C_ui_text2);
			pos2.x = pos.x + 210f;
			pos2.y -= 1f;
			float dist = 31f;
			// For a bought toggle, UNEQUIP appears only in column 3 while active; EQUIP appears in
			// any column while inactive.
			if (toggles && bought)
			{
				if (active)
				{
					if (col == 3)
					{
						this.SelectAndDrawNameItemLarge("UNEQUIP", pos2, sel + 1500, false, 1f, 0.333f);
					}
				}
				else
				{
					this.SelectAndDrawNameItemLarge("EQUIP", pos2, sel + 1500, false, 1f, 0.333f);
				}
			}
			else if (!bought)
			{
				this.SelectAndDrawNameItemLarge(s_buy, pos2, sel + 1500, false, 1f, 0.333f);
				// Tutorial arrows flank the buy button only for icon 111 in column 3 while
				// arc_help_alpha is positive. Their distance bobs with anim_state2, e.g.
				// anim_state2 = 1 gives 66 units on each side. The two angles (3π/2 and π/2) make
				// the arrows face opposite ways.
				if (col == 3)
				{
					if (icon == 111)
					{
						if (this.game.arc_help_alpha > 0f)
						{
							float arrow_dist = 60f + this.anim_state2 * 6f;
							this.DrawTutArrow(pos2 + Vector2.right * arrow_dist, 4.712389f, 0.15f, this.game.arc_help_alpha);
							this.DrawTutArrow(pos2 - Vector2.right * arrow_dist, 1.5707964f, 0.15f, this.game.arc_help_alpha);
						}
					}
				}
			}
			pos2 = pos;
			this.game.DrawQuadBarHorizontal(pos2, 33f, 33f, 500f, this.game.C_white, 73);
			if (icon > -1)
			{
				pos2.x -= 250f;
				// Column 2 icons get a backing sprite and a shadow copy one unit up at 0.4 alpha.
				// In other columns, column 4 adds a backing sprite, and columns 10 and above tint
				// the icon black at 0.7 alpha.
				if (col == 2)
				{
					this.game.DrawSpriteUI(pos2, 0.13f, 0.13f, this.game.C_white, 1f, 60);
					this.game.DrawSpriteUI(pos2 + Vector2.up, 0.21f, 0.21f, this.game.C_black, 0.4f, icon);
					this.game.DrawSpriteUI(pos2, 0.21f, 0.21f, this.game.C_white, 1f, icon);
				}
				else
				{
					if (col == 4)
					{
						this.game.DrawSpriteUI(pos2, 0.2f, 0.2f, this.game.C_white, 1f, 65);
					}
					if (col >= 10)
					{
						this.game.DrawSpriteUI(pos2, 0.2f, 0.2f, this.game.C_black, 0.7f, icon);
					}
					else
					{
						this.game.DrawSpriteUI(pos2, 0.2f, 0.2f, this.game.C_white, 1f, icon);
					}
				}
				// With an icon, the name starts 35 right of it; without one, the name is drawn
				// from the row centre.
				pos2.x += 35f;
			}
			this.game.DrawTitle(s_name, pos2, 0.8f, this.game.C_white, false, true);
			pos2.x = pos.x + 210f;
			// Bought rows show a badge with a 0.4-alpha shadow, plus an extra sprite when active;
			// unbought rows show the cost string as a gem price.
			if (bought)
			{
				float scl = 0.16f;
				this.game.DrawQuadBarHorizontal(pos2 + Vector2.up * 2f, 18f, 18f, 90f, this.game.C_white, 67);
				this.game.DrawSpriteUI(pos2 + Vector2.up, scl, scl, this.game.C_black, 0.4f, 32);
				this.game.DrawSpriteUI(pos2 - Vector2.up, scl, scl, this.game.C_white, 1f, 32);
				if (active)
				{
					this.game.DrawSpriteUI(pos2, 0.17f, 0.17f, this.game.C_white, 1f, 11);
				}
			}
			else
			{
				this.DrawGemPrice2(pos2, s_cost, 1f);
			}
		}

		/// <summary>
		/// Splits only at the first '|' (count 2), so "A|B|C" draws "A" and "B|C". The halves go
		/// 20*scl above and below pos, e.g. ±12 for scl 0.6. scl only sets that spacing; the text
		/// is always drawn at 0.6.
		/// </summary>
		public void DrawStringSmallMaybeSplit(string s, Vector2 pos, float scl, StringOffset s_off, Color c)
		{
			char[] separator = new char[]
			{
				'|'
			};
			string[] spl = s.Split(separator, 2);
			if (spl.Length == 1)
			{
				this.DrawStringSmallShadow(s, pos, 0.6f, s_off, c);
			}
			else
			{
				this.DrawStringSmallShadow(spl[0], pos - Vector2.up * (20f * scl), 0.6f, s_off, c);
				this.DrawStringSmallShadow(spl[1], pos + Vector2.up * (20f * scl), 0.6f, s_off, c);
			}
		}

		/// <summary>
		/// idx indexes every mods_ array and is also the row's selection id. The cost comes from
		/// ModifierCost(idx) formatted by ConvertToScore, and the item is flagged as a toggle.
		/// </summary>
		public void DrawModifierItem(ref Vector2 pos, int idx, int col)
		{
			this.DrawExpandableItem(this.game.power_manager.mods_name[idx], this.game.power_manager.mods_desc[idx], "UNLOCK", this.game.ConvertToScore(this.game.ModifierCost(idx)), ref pos, col, idx, this.game.power_manager.mods_active[idx], this.game.power_manager.mods_bought[idx], this.game.power_manager.mods_unlocked[idx], this.game.power_manager.mods_icon[idx], true, false);
		}

		/// <summary>
		/// Column 4 list. It starts 93 below the column top, shifted up by the scroll offset
		/// column_upgrades_view[4]. Three power rows come first, then a label and three upgrade
		/// rows. Each row adds 72, plus whatever an expanded row added, and the final y is handed
		/// to UpdateGameColumnScrollMax so scrolling stops at the last row.
		/// </summary>
		public void DrawColumnPowers()
		{
			this.SlideStart();
			int col = 4;
			Vector2 pos = this.position;
			pos.y -= this.game.column_upgrades_view[col];
			pos.y += 93f;
			for (int i = 0; i < 3; i++)
			{
				this.DrawPowerItem(ref pos, i, col);
				this.SlideElements4(pos.y);
				pos.y += 72f;
			}
			this.DrawColumnLabelMinor("PERMANENT UPGRADES", ref pos);
			for (int j = 0; j < 3; j++)
			{
				this.DrawPowerUpgradeItem(ref pos, j, col);
				this.SlideElements4(pos.y);
				pos.y += 72f;
			}
			this.UpdateGameColumnScrollMax(col, pos.y);
		}

		public void DrawPowerUpgradeItem(ref Vector2 pos, int idx, int col)
		{
			// Upgrade rows use selection ids 3–5 (idx+3), so they don't share ids 0–2 with the
			// power rows. pows_upgraded is passed as both active and bought, so an upgraded row
			// shows as owned and active at once.
			this.DrawExpandableItem(this.game.power_manager.pows_name[idx] + " PLUS", this.game.power_manager.pows_desc2[idx], "UPGRADE", this.game.ConvertToScore(this.game.power_manager.pows_cost[idx]), ref pos, col, idx + 3, this.game.power_manager.pows_upgraded[idx], this.game.power_manager.pows_upgraded[idx], this.game.power_manager.pows_upgrade_unlocked[idx], this.game.power_manager.pows_icon[idx], false, false);
		}

		public void DrawPowerItem(ref Vector2 pos, int idx, int col)
		{
			// Power rows show the current pows_amt as their count. They pass active and bought as
			// false, so only the unlocked flag changes their backdrop.
			this.DrawPowerExpandable(this.game.power_manager.pows_name[idx], this.game.power_manager.pows_desc[idx], this.game.ConvertToScore(this.game.power_manager.pows_amt[idx]), ref pos, col, idx, false, false, this.game.power_manager.pows_unlocked[idx], this.game.power_manager.pows_icon[idx]);
		}

		/// <summary>
		/// Draws a power row with a count bubble. When it is the expanded row of its column, it
		/// also draws a panel of three buy buttons that opens and closes through
		/// column_expand_anim[col].
		/// </summary>
		public void DrawPowerExpandable(string s_name, string s_desc, string s_count, ref Vector2 pos, int col, int sel, bool active, bool bought, bool unlocked, int icon)
		{
			bool expanded = this.game.column_expanded[col] == sel;
			bool culled = false;
			// Rows with y above UI_BOTTOM+38 or below position.y+15 are skipped. The expanded row
			// still runs, so its animation can close and it still reserves its extra height.
			if (pos.y > RGame.UI_BOTTOM + 33f + 5f || pos.y < this.position.y + 15f)
			{
				if (!expanded)
				{
					return;
				}
				culled = true;
			}
			Vector2 pos2 = pos;
			// The mouse hit rect (316 by 33) is tested only for unlocked rows in the active
			// column.
			if (unlocked && this.game.active_column == col)
			{
				this.TestMouseInRect(pos2, 316f, 33f, sel);
			}
			bool sel_bool = sel == this.game.menu_selection && col == this.game.active_column;
			// Backdrop state: 0 when locked, 1 when unlocked but inactive, 2 when active.
			int tex = (!active) ? ((!unlocked) ? 0 : 1) : 2;
			if (expanded)
			{
				if (culled)
				{
					// While culled, the panel closes at a rate of at least 3 per second, faster
					// the further the row has scrolled past the top. For example, pos.y =
					// position.y - 50 gives 0.5*60 = 30 per second; a row past the bottom gives a
					// negative value, so the rate is 3.
					float real_speed = Mathf.Max(0.5f * (this.position.y + 10f - pos.y), 3f);
					this.game.column_expand_anim[col] = Mathf.Max(0f, this.game.column_expand_anim[col] - RGame.FRAMETIME_DRAW * real_speed);
				}
				else
				{
					// When visible, the panel opens at 2 per second, so fully in half a second.
					this.game.column_expand_anim[col] = Mathf.Min(1f, this.game.column_expand_anim[col] + RGame.FRAMETIME_DRAW * 2f);
				}
				// anim_state6 is a field shared by every row, so it holds the eased value of
				// whichever expanded row was drawn last.
				this.anim_state6 = Mathfx.Sinerp(0f, 1f, this.game.column_expand_anim[col]);
				if (this.anim_state6 > 0.01f)
				{
					pos2.y += 63f * this.anim_state6;
					this.game.DrawQuadBarHorizontal(pos2 - Vector2.up * (14f * this.anim_state6), 85.799995f * this.anim_state6, 85.799995f * this.anim_state6, 420f, this.game.C_white, 31);
					this.DrawStringSmallShadow(s_desc, pos2 - Vector2.up * 18f, 0.6f, StringOffset.CENTER, this.game.C_ui_text2);
					pos2.y += 22f * this.anim_state6;
					pos2.x = pos.x - 200f;
					// Three buy buttons sit at x offsets -200, 0 and +200 with selection ids
					// 90–92, shared by all powers. The flag passed is true when the purchase would
					// push the amount over 500, e.g. 450 + 100 = 550.
					for (int i = 0; i < 3; i++)
					{
						this.SelectAndDrawNameItemLarge(this.game.ConvertToScore(this.game.power_manager.buy_power_amt[i]) + " MORE", pos2, 90 + i, this.game.power_manager.pows_amt[sel] + this.game.power_manager.buy_power_amt[i] > 500, 1f, 0.333f * this.anim_state6);
						int gemCost = this.game.power_manager.buy_power_cost[i];
						this.DrawGemPrice(pos2 + Vector2.up * (27f * this.anim_state6), gemCost, -1f, 0.75f * this.anim_state6);
						pos2.x += 200f;
					}
				}
			}
			if (!culled)
			{
				pos2 = pos;
				this.DrawBoxBackdropState(pos2, 250f, 33f, tex, sel_bool);
				if (icon > -1)
				{
					pos2.x -= 250f;
					this.game.DrawSpriteUI(pos2, 0.2f, 0.2f, this.game.C_white, 1f, icon);
					pos2.x += 35f;
				}
				this.game.DrawTitle(s_name, pos2, 0.8f, this.game.C_white, false, true);
				// The count bubble is 250 right of centre. Locked rows draw a sprite instead of
				// the count, and the count grows to at most 1.3x as power_flash[sel] reaches 1.
				pos2.x = pos.x + 250f;
				float scl = 0.12f;
				this.game.DrawSpriteUI(pos2, scl, scl, this.game.C_white, 1f, 60);
				if (!unlocked)
				{
					this.game.DrawSpriteUI(pos2, 0.18f, 0.18f, this.game.C_white, 1f, 13);
				}
				else
				{
					this.DrawStringSmallShadow(s_count, pos2 - Vector2.up * 1.5f - Vector2.right * 1.5f, 1f + this.game.power_flash[sel] * 0.3f, StringOffset.CENTER, this.game.C_ui_text_hi);
				}
				// Unlocked rows get a small indicator 24.5 below the row, using sprite 19 when
				// expanded and 20 otherwise.
				if (unlocked)
				{
					pos2 = pos;
					pos2.y += 24.5f;
					if (expanded)
					{
						this.game.DrawQuadUI(pos2, 7f, 5f, this.game.C_white, 1f, 19);
					}
					else
					{
						this.game.DrawQuadUI(pos2, 7f, 5f, this.game.C_white, 1f, 20);
					}
				}
			}
			// An expanded row pushes the following rows down a further 101.5 (173.5 with the
			// caller's 72), whatever the current animation value.
			if (expanded)
			{
				pos.y += 101.5f;
			}
		}

		/// <summary>
		/// Column 5 list of 45 achievements. Indices 0–41 always show; 42–44 show only once
		/// complete or when show_4_stars is set. The scroll limit is taken before the COMPLETE stat
		/// is drawn, and that stat is anchored 90 below the column top, so it does not scroll.
		/// </summary>
		public void DrawColumnAchievements()
		{
			this.SlideStart();
			int col = 5;
			Vector2 pos = this.position;
			pos.y -= this.game.column_upgrades_view[col];
			pos.y += 93f;
			for (int i = 0; i < 45; i++)
			{
				if (this.game.achieve_manager.achieve_complete[i] || i <= 41 || this.game.show_4_stars)
				{
					this.DrawAchieveItem(pos, i);
					this.SlideElements4(pos.y);
					pos.y += 72f;
				}
			}
			this.UpdateGameColumnScrollMax(col, pos.y);
			pos.y = this.position.y + 90f;
			pos.x = RGame.UI_RIGHT - 90f;
			this.DrawUpgradeStat(pos, "COMPLETE", string.Concat(new object[]
			{
				AchievementManager.ACHIEVE_DONE,
				" OF ",
				AchievementManager.ACHIEVE_TYPES
			}));
			this.SlideElements4(pos.y);
			pos.y += 82f;
			this.SlideElements4(pos.y);
		}

		/// <summary>
		/// Draws one achievement row at a position passed by value, so the caller advances y. Rows
		/// outside the same bounds as the power list are skipped.
		/// </summary>
		public void DrawAchieveItem(Vector2 pos, int idx)
		{
			if (pos.y > RGame.UI_BOTTOM + 33f + 5f || pos.y < this.position.y + 15f)
			{
				return;
			}
			if (this.game.achieve_manager.achieve_complete[idx])
			{
				this.game.DrawQuadBarHorizontal(pos, 33f, 33f, 500f, this.game.C_white, 16);
				this.game.DrawTitle(this.game.achieve_manager.achieve_names[idx], pos - Vector2.up * 13f - Vector2.right * 220f, 0.7f, this.game.C_white, false, false);
				string s_status;
				// When the goal is above 1, the status shows the reached value, e.g. "COMPLETE
				// (value desc)". When the goal is 1 or less, the value is added only if it exceeds
				// 1.
				if (this.game.achieve_manager.achieve_goal[idx] > 1L)
				{
					s_status = string.Concat(new string[]
					{
						"COMPLETE (",
						this.game.ConvertToScore(this.game.achieve_manager.achieve_value[idx]),
						" ",
						this.game.achieve_manager.achieve_desc[idx],
						")"
					});
				}
				else
				{
					s_status = "COMPLETE";
					if (this.game.achieve_manager.achieve_value[idx] > 1L)
					{
						string str = s_status;
						s_status = str + " (" + this.game.ConvertToScore(this.game.achieve_manager.achieve_value[idx]) + " " + this.game.achieve_manager.achieve_desc[idx] + ")";
					}
				}
				this.DrawStringSmallShadow(s_status, pos + Vector2.up * 14f - Vector2.right * 220f, 0.6f, StringOffset.LEFT, this.game.C_ui_text_hi);
				float scl = 0.165f;
				this.game.DrawSpriteUI(pos - Vector2.right * 250f, scl, scl, this.game.C_white, 1f, 32);
				this.game.DrawSpriteUI(pos - Vector2.right * 250f, scl, scl, this.game.C_white, 1f, 11);
			}
			else
			{
				this.game.DrawQuadBarHorizontal(pos, 33f, 33f, 500f, this.game.C_white, 59);
				this.game.DrawTitle(this.game.achieve_manager.achieve_names[idx], pos - Vector2.up * 13f - Vector2.right * 220f, 0.7f, this.game.C_white, false, true);
				string s_progress;
				// Incomplete rows with a goal above 1 show "value OF goal desc"; single-step goals
				// show "NOT YET". The gem reward is drawn on the right.
				if (this.game.achieve_manager.achieve_goal[idx] > 1L)
				{
					s_progress = string.Concat(new string[]
					{
						this.game.ConvertToScore(this.game.achieve_manager.achieve_value[idx]),
						" OF ",
						this.game.ConvertToScore(this.game.achieve_manager.achieve_goal[idx]),
						" ",
						this.game.achieve_manager.achieve_desc[idx]
					});
				}
				else
				{
					s_progress = "NOT YET";
				}
				this.DrawStringSmallShadow(s_progress, pos + Vector2.up * 14f - Vector2.right * 220f, 0.6f, StringOffset.LEFT, this.game.C_ui_text2);
				this.DrawGemPricePlus(pos + Vector2.right * 210f, this.game.achieve_manager.achieve_gems[idx], -1f, 1f);
				float scl2 = 0.165f;
				this.game.DrawSpriteUI(pos - Vector2.right * 250f, scl2, scl2, this.game.C_white, 1f, 32);
			}
		}

		/// <summary>
		/// The shadow copy is drawn black at full alpha, offset 3 units on both axes, before the
		/// icon.
		/// </summary>
		public void DrawIconShadow(Vector2 pos, float scl, Color c, int tex)
		{
			this.game.DrawSpriteUI(pos + Vector2.one * 3f, scl, scl, this.game.C_black, 1f, tex);
			this.game.DrawSpriteUI(pos, scl, scl, c, 1f, tex);
		}

		/// <summary>
		/// Title at UI_TOP+40, with the star counter 310 right and the gem counter 310 left; each
		/// is followed by a slide call with delays of 0, 0.02 and 0.04. Tabs sit 64 lower: columns
		/// 1–5, 150 apart, starting 300 left of centre (centres -300 to +300, under a bar 680
		/// wide). Selection ids are 100+column.
		/// </summary>
		public void DrawUpgradesHeader()
		{
			this.SlideStart();
			Vector2 pos = Vector2.zero;
			pos.y = RGame.UI_TOP + 40f;
			this.DrawTitle(this.game.upgrade_header, pos, 1f, 500f);
			this.SlideElements(1.1f, 0f);
			this.DrawStarCounter(pos + Vector2.right * 310f, 1f, this.game.stars_total);
			this.SlideElements(1f, 0.02f);
			this.DrawGemCounter(pos - Vector2.right * 310f, 1f, this.game.gems_total);
			this.SlideElements(1f, 0.04f);
			pos.y += 64f;
			float sp = 150f;
			this.game.DrawQuadBarHorizontal(pos + Vector2.up * 4f, 37f, 37f, sp * 4f + 80f, this.game.C_white, 25);
			pos.x -= sp * 2f;
			for (int i = 1; i < 6; i++)
			{
				// The active column's tab gets a highlight bar and full brightness; the others are
				// drawn at 0.8.
				if (i == this.game.active_column)
				{
					this.game.DrawSpriteBarHorizontal(pos + Vector2.up * 3f, 0.18f, 0.18f, 0.5f, this.game.C_white, 33);
					this.SelectAndDrawNameItem(this.game.column_header_names[i], pos, 0.5f, 100 + i, false, 1f, 0.5f, 1f, true);
				}
				else
				{
					this.SelectAndDrawNameItem(this.game.column_header_names[i], pos, 0.5f, 100 + i, false, 0.8f, 0.5f, 1f, true);
				}
				pos.x += sp;
			}
			this.SlideElements(0.95f, 0.06f);
			pos.y = RGame.UI_BOTTOM - 110f + 20f;
			pos.x = RGame.UI_LEFT + 105f - 20f;
			// Bottom-left icon button with id 99, and a "?" button with id 97 placed 120 above it.
			this.SelectAndDrawIconItemLarge(2, pos, 99, false, 1f, 0.8f);
			this.SlideElements2(-0.8f, 0.04f);
			pos.x = RGame.UI_LEFT + 55f - 10f;
			pos.y -= 120f;
			this.SelectAndDrawNameItemLetter("?", pos, 0f, 97, false, 1f, 0.8f, 1f);
			this.SlideElements2(-0.85f, 0.02f);
			pos.y = RGame.UI_BOTTOM - 110f + 20f;
			pos.x = RGame.UI_RIGHT - 105f + 20f;
			this.SlideElements2(-0.75f, 0.06f);
		}

		/// <summary>
		/// The star counter's bar extends right of the anchor (centre +145), with the star 25 left
		/// and the text left-aligned at the anchor. DrawGemCounter mirrors this to the left and
		/// scales by up to 1.3x with gems_flash.
		/// </summary>
		public void DrawStarCounter(Vector2 pos, float scl, int count)
		{
			this.game.DrawQuadBarHorizontal(pos + Vector2.right * 145f + Vector2.up * 2f, 24f, 24f, 350f, this.game.C_white, 51);
			this.DrawAStarMini(pos - Vector2.right * 25f, 22f * scl, true);
			this.DrawStringSmallShadow(this.game.ConvertToScore(count), pos, 0.9f * scl, StringOffset.LEFT, this.game.C_ui_text_hi);
		}

		public void DrawGemCounter(Vector2 pos, float scl, long count)
		{
			this.game.DrawQuadBarHorizontal(pos - Vector2.right * 145f + Vector2.up * 2f, 24f, 24f, 350f, this.game.C_white, 51);
			scl *= 1f + 0.3f * this.game.gems_flash;
			this.DrawAGem(pos + Vector2.right * 25f, 22f * scl);
			this.DrawStringSmallShadow(this.game.ConvertToScore(count), pos, 0.9f * scl, StringOffset.RIGHT, this.game.C_ui_text_hi);
		}

		/// <summary>
		/// A 500-wide bar centred on pos. The gem sits at +250 with its total right-aligned at
		/// +225. Powers 2, 1 and 0 follow right to left, 100 apart: icons at +25, -75 and -175,
		/// with their amounts right-aligned 25 left of each icon.
		/// </summary>
		public void DrawGemAndPowerCounter(Vector2 pos, float scl)
		{
			float pow_scl = scl;
			this.game.DrawQuadBarHorizontal(pos + Vector2.up * 2f, 24f, 24f, 500f, this.game.C_white, 51);
			scl *= 1f + 0.3f * this.game.gems_flash;
			pos.x += 250f;
			this.DrawAGem(pos, 22f * scl);
			pos.x -= 25f;
			this.DrawStringSmallShadow(this.game.ConvertToScore(this.game.gems_total), pos, 0.9f * scl, StringOffset.RIGHT, this.game.C_ui_text_hi);
			pos.x -= 200f;
			for (int i = 2; i >= 0; i--)
			{
				this.game.DrawSpriteUI(pos + Vector2.up, 0.14f, 0.14f, this.game.C_white, 1f, this.game.power_manager.pows_icon[i]);
				pos.x -= 25f;
				pow_scl *= 1f + 0.3f * this.game.power_flash[i];
				this.DrawStringSmallShadow(this.game.power_manager.pows_amt[i].ToString(), pos, 0.9f * pow_scl, StringOffset.RIGHT, this.game.C_ui_text_hi);
				pos.x -= 75f;
			}
		}

		/// <summary>
		/// Popup for power counter1. alpha drives the scale through Berp while fading in and Sinerp
		/// otherwise. The glow's random 0.7–0.8 alpha changes every frame, and the backdrop
		/// switches to its highlighted sprite once alpha reaches 1 or the element is dying.
		/// </summary>
		public void DrawPowerActivate()
		{
			Vector2 pos = this.position;
			float scl = (!this.fade_in) ? Mathfx.Sinerp(0f, 1f, this.alpha) : Mathfx.Berp(0f, 1f, this.alpha);
			this.game.DrawSpriteUI(pos, scl * 0.75f, scl * 0.75f, this.game.C_ui_text2, UnityEngine.Random.Range(0.7f, 0.8f) * this.alpha, 57);
			bool highlight = this.fade_die || this.alpha >= 1f;
			float bg_scl = scl * 0.65f;
			this.game.DrawSpriteUI(pos, bg_scl, bg_scl, this.game.C_white, 1f, (!highlight) ? 60 : 66);
			// The icon's eased value is read 0.1 ahead while fading in and 0.05 ahead otherwise,
			// so the icon reaches full size before the backdrop.
			scl = 0.65f * ((!this.fade_in) ? Mathfx.Sinerp(0f, 1f, this.alpha + 0.05f) : Mathfx.Berp(0f, 1f, this.alpha + 0.1f));
			if (this.game.power_manager.pows_upgraded[this.counter1])
			{
				this.game.DrawSpriteUI(pos, scl, scl, this.game.C_white, 1f, 65);
			}
			this.game.DrawSpriteUI(pos, scl, scl, this.game.C_white, 1f, this.game.power_manager.pows_icon[this.counter1]);
			// Ring size is bg_scl + 0.25*(1-anim_state3), with alpha anim_state3. At 0.5 it is
			// bg_scl+0.125 at half alpha, so the ring widens as it fades.
			if (this.anim_state3 > 0f)
			{
				scl = (1f - this.anim_state3) * 0.25f + bg_scl;
				this.game.DrawSpriteUI(pos, scl, scl, this.game.C_white, this.anim_state3, 66);
			}
			this.MicroSlamStart();
			this.game.DrawTitle(this.display_string + ((!this.game.power_manager.pows_upgraded[this.counter1]) ? string.Empty : " PLUS"), pos, 2f, this.game.C_white, true, true);
			// Slam strength is 1-alpha³, e.g. alpha 0.5 gives 0.875, falling to 0 when fully
			// shown.
			this.MicroElementsSlam(pos, 1f - this.alpha * this.alpha * this.alpha, 2f);
		}

		/// <summary>
		/// HUD counters whose set and x positions depend on the game mode. anim_state5 moves toward
		/// 0 over one second while the UI is hidden or a restart is forced, and toward 1 otherwise.
		/// The slide uses the smaller of that value and alpha.
		/// </summary>
		public void DrawGameCounters()
		{
			Vector2 pos = this.position;
			bool fade_out = this.fade_die;
			if (this.game.hide_game_ui || this.game.force_level_restart)
			{
				this.anim_state5 = Mathf.Max(0f, this.anim_state5 - RGame.FRAMETIME_DRAW / 1f);
				fade_out = true;
			}
			else
			{
				this.anim_state5 = Mathf.Min(1f, this.anim_state5 + RGame.FRAMETIME_DRAW / 1f);
			}
			float fade = Mathf.Min(this.anim_state5, this.alpha);
			this.SlideStart();
			float kittens_glow = 0f;
			float stars_glow = 0f;
			// Kitten counter, except in relay and rush: x = -35 in challenge, -140 in speed run,
			// -70 otherwise. A level with kittens_level 0 glows fully.
			if (!this.game.mode_relay && !this.game.mode_rush)
			{
				pos.x = ((!this.game.mode_challenge) ? ((!this.game.mode_speed_run) ? -70f : -140f) : -35f);
				kittens_glow = ((this.game.kittens_level != 0) ? this.game.kittens_flash : 1f);
				this.DrawDirectionPointersKittens(pos, kittens_glow);
				this.DrawAKitten(pos, 18f);
			}
			if (this.game.mode_relay)
			{
				pos.x = -35f;
				this.DrawCounterWide(pos, this.game.dist_flash);
				this.DrawStringSmallShadow(this.game.ConvertToScore((long)this.game.relay_dist) + "P", pos, 0.95f, StringOffset.CENTER, this.game.C_ui_text_hi);
			}
			// Speed run shows the timer and "n / 5" sub-level at -35, then a star box at +105. It
			// shows four stars with dash_goal_times[0] when show_level_star4 is set, and three
			// stars with dash_goal_times[1] otherwise.
			if (this.game.mode_speed_run)
			{
				pos.x = -35f;
				this.DrawCounterWide(pos, this.game.timer_flash);
				this.DrawStringSmallShadow(this.game.ConvertFloatTo2Dec(this.game.sr_display_timer, false), pos, 0.75f, StringOffset.CENTER, this.game.C_ui_text_hi);
				this.game.DrawQuadBarHorizontal(pos + Vector2.up * 27f, 12f, 12f, 60f, this.game.C_white, 36);
				this.DrawStringSmallShadow((this.game.sr_sub_level + 1).ToString() + " / 5", pos + Vector2.up * 26f, 0.6f, StringOffset.CENTER, this.game.C_ui_text2);
				pos.x += 140f;
				this.DrawCounterWide(pos, 0f);
				if (this.game.show_level_star4)
				{
					this.DrawAStarMini(pos - Vector2.right * 36f, 17f, true);
					this.DrawAStarMini(pos - Vector2.right * 12f, 17f, true);
					this.DrawAStarMini(pos + Vector2.right * 12f, 17f, true);
					this.DrawAStarMini(pos + Vector2.right * 36f, 17f, true);
					this.game.DrawQuadBarHorizontal(pos + Vector2.up * 27f, 12f, 12f, 60f, this.game.C_white, 36);
					this.DrawStringSmallShadow(this.game.ConvertFloatTo2Dec(this.game.dash_goal_times[0], false), pos + Vector2.up * 26f, 0.6f, StringOffset.CENTER, this.game.C_ui_text_hi);
				}
				else
				{
					this.DrawAStarMini(pos - Vector2.right * 35f, 18f, true);
					this.DrawAStarMini(pos, 18f, true);
					this.DrawAStarMini(pos + Vector2.right * 35f, 18f, true);
					this.game.DrawQuadBarHorizontal(pos + Vector2.up * 27f, 12f, 12f, 60f, this.game.C_white, 36);
					this.DrawStringSmallShadow(this.game.ConvertFloatTo2Dec(this.game.dash_goal_times[1], false), pos + Vector2.up * 26f, 0.6f, StringOffset.CENTER, this.game.C_ui_text_hi);
				}
			}
			// Star counter only outside speed run, relay and rush: at 35 in challenge, 0
			// otherwise. It glows fully when stars_level is 0.
			if (!this.game.mode_speed_run && !this.game.mode_relay && !this.game.mode_rush)
			{
				pos.x = ((!this.game.mode_challenge) ? 0f : 35f);
				stars_glow = ((this.game.stars_level != 0) ? this.game.stars_flash : 1f);
				this.DrawDirectionPointersStars(pos, stars_glow);
				this.DrawAStarMini(pos, 20f, true);
			}
			// Gem counter, except in speed run and challenge: at 0 in rush, 70 otherwise. It glows
			// fully once got_all_gems is set, with gems_level drawn as a small badge at its
			// corner.
			if (!this.game.mode_speed_run && !this.game.mode_challenge)
			{
				pos.x = ((!this.game.mode_rush) ? 70f : 0f);
				float gems_glow = this.game.gems_flash;
				if (this.game.got_all_gems)
				{
					gems_glow = 1f;
				}
				this.DrawCounterShadow(pos);
				this.DrawCounterFG(pos, gems_glow);
				this.DrawAGem(pos, 20f);
				this.DrawButtonCounter(pos + Vector2.one * 18f, this.game.gems_level, 0.2f, 1f);
			}
			this.SlideElements3(0.7f, 0.06f, fade, fade_out);
		}

		/// <summary>
		/// Colour moves from text1 to the highlight colour as glow goes from 0 to 1. The number is
		/// offset 5*scl on y and on x (negative x when left_side), and aligned away from pos.
		/// </summary>
		public void DrawCounterText(int num, Vector2 pos, float scl, float glow, bool left_side = false)
		{
			Color c = Color.Lerp(this.game.C_ui_text1, this.game.C_ui_text_hi, glow);
			if (left_side)
			{
				this.DrawStringSmallShadow(num.ToString(), pos + (Vector2.up - Vector2.right) * (5f * scl), scl * 0.8f, StringOffset.RIGHT, c);
			}
			else
			{
				this.DrawStringSmallShadow(num.ToString(), pos + Vector2.one * (5f * scl), scl * 0.8f, StringOffset.LEFT, c);
			}
		}

		/// <summary>
		/// Two passes share num_dp, dp_dir and dp_rot. The shadow pass records one pointer per
		/// alive CAGE item; the FG pass redraws those pointers, then the counter face goes over
		/// them. num_dp must be reset before the shadow pass. DrawDirectionPointersStars does the
		/// same for STAR items.
		/// </summary>
		public void DrawDirectionPointersKittens(Vector2 pos, float flash)
		{
			this.DrawCounterShadow(pos);
			this.num_dp = 0;
			for (int i = 0; i < ItemManager.MAX_ITEMS; i++)
			{
				if (this.game.item_manager.item[i].alive && this.game.item_manager.item[i].type == ItemType.CAGE)
				{
					this.DrawDirectionPointerShadow(pos, this.game.LevelToUI(this.game.item_manager.item[i].position));
				}
			}
			for (int j = 0; j < this.num_dp; j++)
			{
				this.DrawDirectionPointerFG(j, pos);
			}
			this.DrawCounterFG(pos, flash);
		}

		public void DrawDirectionPointersStars(Vector2 pos, float flash)
		{
			this.DrawCounterShadow(pos);
			this.num_dp = 0;
			for (int i = 0; i < ItemManager.MAX_ITEMS; i++)
			{
				if (this.game.item_manager.item[i].alive && this.game.item_manager.item[i].type == ItemType.STAR)
				{
					this.DrawDirectionPointerShadow(pos, this.game.LevelToUI(this.game.item_manager.item[i].position));
				}
			}
			for (int j = 0; j < this.num_dp; j++)
			{
				this.DrawDirectionPointerFG(j, pos);
			}
			this.DrawCounterFG(pos, flash);
		}

		/// <summary>
		/// The direction is normalized and scaled to 32, placing each pointer on a ring of radius
		/// 32 around the counter. A target exactly at pos normalizes to zero in Unity, putting the
		/// pointer at the centre. The rotation adds π to the vector angle, and the shadow sits 2
		/// units lower at 0.4 alpha.
		/// </summary>
		public void DrawDirectionPointerShadow(Vector2 pos, Vector2 target)
		{
			this.dp_dir[this.num_dp] = target - pos;
			this.dp_dir[this.num_dp].Normalize();
			this.dp_dir[this.num_dp].x = this.dp_dir[this.num_dp].x * 32f;
			this.dp_dir[this.num_dp].y = this.dp_dir[this.num_dp].y * 32f;
			this.dp_rot[this.num_dp] = this.game.VectorToAngle(this.dp_dir[this.num_dp]) + 3.1415927f;
			this.game.DrawSpriteUIRotated(pos + this.dp_dir[this.num_dp] + Vector2.up * 2f, 0.15f, 0.15f, this.dp_rot[this.num_dp], this.game.C_black, 0.4f, 78);
			this.num_dp++;
		}

		public void DrawDirectionPointerFG(int idx, Vector2 pos)
		{
			this.game.DrawSpriteUIRotated(pos + this.dp_dir[idx], 0.15f, 0.15f, this.dp_rot[idx], this.game.C_white, 1f, 78);
		}

		/// <summary>
		/// Wide bar form of the counter. The face uses sprite 72 once glow reaches 1 and sprite 32
		/// below that. Any positive glow adds an overlay whose alpha is glow times a random
		/// 0.6–0.65, so it flickers every frame; DrawCounterFG does the same with 0.8–0.9.
		/// </summary>
		public void DrawCounterWide(Vector2 pos, float glow)
		{
			float scl_y = 0.4f;
			Color c = this.game.C_black;
			c.a = 0.4f;
			this.game.DrawSpriteBarHorizontal(pos + Vector2.up * 2f, 0.15f, 0.15f, scl_y, c, 32);
			c = this.game.C_white;
			c.a = 1f;
			this.game.DrawSpriteBarHorizontal(pos, 0.15f, 0.15f, scl_y, c, (glow < 1f) ? 32 : 72);
			if (glow > 0f)
			{
				glow *= UnityEngine.Random.Range(0.6f, 0.65f);
				c = this.game.C_ui_text2;
				c.a = glow;
				this.game.DrawSpriteBarHorizontal(pos, 0.18f, 0.18f, scl_y, c, 57);
			}
		}

		public void DrawCounterShadow(Vector2 pos)
		{
			this.game.DrawSpriteUI(pos + Vector2.up * 2f, 0.15f, 0.15f, this.game.C_black, 0.4f, 32);
		}

		public void DrawCounterFG(Vector2 pos, float glow)
		{
			this.game.DrawSpriteUI(pos, 0.15f, 0.15f, this.game.C_white, 1f, (glow < 1f) ? 32 : 72);
			if (glow > 0f)
			{
				glow *= UnityEngine.Random.Range(0.8f, 0.9f);
				this.game.DrawSpriteUI(pos, 0.105000004f, 0.105000004f, this.game.C_ui_text2, glow, 57);
			}
		}

		/// <summary>
		/// Size is turned into sprite scale by 0.014, e.g. 18 gives 0.252; DrawAGem uses 0.006, so
		/// 20 gives 0.12.
		/// </summary>
		public void DrawAKitten(Vector2 pos, float scl)
		{
			scl *= 0.014f;
			this.game.DrawSpriteUI(pos, scl, scl, this.game.C_white, 1f, 113);
		}

		public void DrawAGem(Vector2 pos, float scl)
		{
			scl *= 0.006f;
			this.game.DrawSpriteUI(pos, scl, scl, this.game.C_white, 1f, 23);
		}

		/// <summary>
		/// Points from this element's position toward the next active cat, drawn only while
		/// anim_state3 is positive. Within NEXT_CAT_DIST the icon sits on the cat and the arrow
		/// shrinks away at 5 per second. Farther off, the icon is clamped to NEXT_CAT_DIST along
		/// the direction and the arrow grows back.
		/// </summary>
		public void DrawGameNextCat()
		{
			Cat cat = this.game.cat_manager.MaybeNextActiveCat();
			if (cat != null && this.anim_state3 > 0f)
			{
				Color c = Color.Lerp(this.game.C_ui_button1, this.game.C_ui_button2, UnityEngine.Random.Range(0f, 1f));
				Vector2 dir = this.game.LevelToUI(cat.body_pos) - this.position;
				float rot;
				float magnitude = dir.magnitude;
				if (magnitude < this.NEXT_CAT_DIST)
				{
					this.anim_state4 = Mathf.Max(0f, this.anim_state4 - RGame.FRAMETIME_DRAW * 5f);
				}
				else
				{
					this.anim_state4 = Mathf.Min(1f, this.anim_state4 + RGame.FRAMETIME_DRAW * 5f);
					magnitude = this.NEXT_CAT_DIST;
				}
				dir.Normalize();
				rot = this.game.VectorToAngle(dir) + 3.1415927f;
				Vector2 pos = this.position + dir * magnitude;
				float arrow_scl = this.anim_state3 * this.anim_state4;
				if (arrow_scl > 0f)
				{
					// The arrow sits 55 beyond the icon and bobs up to 10 inward with
					// |sin(anim_state)|. Its shadow is 2 units lower at 0.4 alpha, and its size is
					// anim_state3*anim_state4.
					this.game.DrawQuadUIRotated(pos + dir * (55f - Mathf.Abs(Mathf.Sin(this.anim_state)) * 10f) + Vector2.up * 2f, 10f * arrow_scl, 8f * arrow_scl, rot, this.game.C_black, 0.4f, 78);
					this.game.DrawQuadUIRotated(pos + dir * (55f - Mathf.Abs(Mathf.Sin(this.anim_state)) * 10f), 10f * arrow_scl, 8f * arrow_scl, rot, this.game.C_white, 1f, 78);
				}
				// The icon uses selection id 3 and its alpha is scaled by 0.75*anim_state3.
				this.SelectAndDrawIconItemSmall(137, pos, 3, false, 1f, this.anim_state3 * 0.75f);
			}
		}
	}
}
