/*
 * Game-rule helpers on the shared game object: physics responses to bumpers, buzz saws and calm
 * blasts, end-of-level scoring for each mode, and helpers that strip or disable level objects by
 * mode filter. The physics helpers look up the touched prop, item or cat in its manager by
 * pud.obj_type and pud.obj_num, then push, spin, damage or destroy it. The Finish*Won and
 * Finish*Lost handlers share one order of steps. They work out finish_stars, raise the map tile's
 * best stars, snapshot the gem total into gems_counting, and add gems. They then rebuild the bonus
 * list with ResetGemBonuses and AddGemBonus, whose GRAND TOTAL line is gems_total minus that
 * snapshot, and update missions and achievements. MissionsComplete reads finish_stars, so every
 * handler sets it first.
 */
using UnityEngine;
using Microsoft.Xna.Framework;

namespace Ralvelia {
	public partial class RGame {
		/// <summary>
		/// Pushes the touched object along the angle rot and returns its speed afterwards. obj_type
		/// must be PROP, ITEM or CAT, because pobj is only assigned in those cases. Props also take
		/// a small damage tick of three frames' worth. For cats with capped set, bump_timer works
		/// as a 0.04 s lockout: a second hit inside it returns the current speed with no impulse.
		/// With capped set, the old velocity is damped to 75% before the impulse is added, so
		/// repeated hits don't stack without limit. Strength and spin are both scaled by the
		/// object's toss_push.
		/// </summary>
		public float FlatBouncePUD(PhysicsUserData pud, float rot, float str, bool capped = true, float str_spin = 0, bool bumper = false) {
			Vector2 bounce_dir = Vector2.zero;
			PhysObj pobj = null;
			switch (pud.obj_type) {
			case (int)PhysObjType.PROP: // If Prop
				pobj = prop_manager.prop[pud.obj_num];
				prop_manager.prop[pud.obj_num].ApplyDamage(FRAMETIME_ACTUAL * 3.0f, 0, Vector2.zero);
				break;
			case (int)PhysObjType.ITEM: // If item
				pobj = item_manager.item[pud.obj_num];
				break;
			case (int)PhysObjType.CAT: // If cat
				pobj = cat_manager.cat[pud.obj_num];
				if (capped) {
					// A cat still inside its lockout is only asked for its speed. It gets no push
					// and no fly-timer reset.
					if (cat_manager.cat[pud.obj_num].bump_timer > 0) { // Bumper capped
						return pobj.body.LinearVelocity.Length();
					}
					cat_manager.cat[pud.obj_num].bump_timer = 0.04f;
					// A bumper hit only counts toward the mission counter and the achievement when
					// the cat is already flying. This is checked before SetFlyingPhysics.
					if (cat_manager.cat[pud.obj_num].fly_timer > 0 && bumper) {
						mission_manager.m_hit_bumper++;
						achieve_manager.AchieveAdd(6);
					}
					cat_manager.cat[pud.obj_num].SetFlyingPhysics();
				}
				// Every cat hit resets the fly timer, whether capped or not, as long as it passed
				// the lockout check above.
				cat_manager.cat[pud.obj_num].ResetFlyTimer();
				break;
			}
			bounce_dir = AngleToVector(rot);
			str *= pobj.toss_push;
			if (capped) {
				pobj.body.LinearVelocity *= 0.75f;
			}
			pobj.ApplyImpulse(bounce_dir * str);
			// The spin is a random value in [-str_spin, str_spin] after scaling, so a str_spin of
			// 0 or less adds no spin.
			if (str_spin > 0) {
				str_spin *= pobj.toss_push;
				pobj.ApplySpin(UnityEngine.Random.Range(-str_spin, str_spin));
			}
			return pobj.body.LinearVelocity.Length();
		}

		/// <summary>
		/// Throws the object away from the saw centre pos and flings it sideways, then damages or
		/// destroys it. The push direction is the unit vector from pos to the object. Its
		/// perpendicular (-y, x) is that vector turned 90 degrees anticlockwise. Example: an object
		/// 3 right and 4 above the saw gives bounce_dir (0.6, 0.8) and perp (-0.8, 0.6). The
		/// impulse is then 0.6*away - 0.8*spin along x and 0.8*away + 0.6*spin along y. The spin
		/// impulse is -5 times the scaled str_spin.
		/// </summary>
		public void BuzzSawPUD(PhysicsUserData pud, Vector2 pos, float str_away, float str_spin) {
			Vector2 bounce_dir = Vector2.zero;
			Vector2 perp_bounce_dir = Vector2.zero;
			PhysObj pobj = null;
			switch (pud.obj_type) {
			case (int)PhysObjType.PROP: // If Prop
				pobj = prop_manager.prop[pud.obj_num];
				break;
			case (int)PhysObjType.ITEM: // If item
				pobj = item_manager.item[pud.obj_num];
				break;
			case (int)PhysObjType.CAT: // If cat
				pobj = cat_manager.cat[pud.obj_num];
				break;
			}
			bounce_dir = pobj.position - pos;
			// Unity's Normalize leaves a near-zero vector as zero, so an object sitting exactly on
			// pos gets only the sideways push.
			bounce_dir.Normalize();
			perp_bounce_dir.x = -bounce_dir.y;
			perp_bounce_dir.y = bounce_dir.x;
			str_away *= pobj.toss_push;
			str_spin *= pobj.toss_push;
			pobj.ApplyImpulse(bounce_dir * str_away + perp_bounce_dir * str_spin);
			pobj.ApplySpin(str_spin * -5.0f);
			// Damage runs after the impulse, so a prop's damage force can use the same scaled
			// perpendicular push.
			switch (pud.obj_type) {
			case (int)PhysObjType.PROP: // If Prop
				prop_manager.prop[pud.obj_num].ApplyDamage(100, 0, perp_bounce_dir * str_spin);
				break;
			case (int)PhysObjType.ITEM: // If item
				item_manager.item[pud.obj_num].ApplyDamage(100, 0, false, false);
				// Kittens are destroyed outright on top of taking damage. Other item types only
				// take the 100 damage.
				if (item_manager.item[pud.obj_num].type == ItemType.KITTEN) {
					item_manager.item[pud.obj_num].Destroy(false);
				}
				break;
			case (int)PhysObjType.CAT: // If cat
				// A cat with a positive inv_timer passes through untouched apart from the impulse
				// already applied.
				if (cat_manager.cat[pud.obj_num].inv_timer <= 0) {
					cat_manager.cat[pud.obj_num].Destroy(false);
					mission_manager.m_hit_buzzsaw++;
				}
				break;
			}
		}

		/// <summary>
		/// Props and items do nothing here. A cat touch calms all active cat blasts through the cat
		/// manager, not only the touching cat.
		/// </summary>
		public void CalmBlastPUD(PhysicsUserData pud) {
			switch (pud.obj_type) {
			case (int)PhysObjType.PROP: // If Prop
			case (int)PhysObjType.ITEM: // If item
				break;
			case (int)PhysObjType.CAT: // If cat
				cat_manager.CalmActiveCatBlasts();
				break;
			}
		}

		public int Random_0_3() {
			// Unity's integer Range excludes the upper bound, so this returns 0, 1, 2 or 3.
			return UnityEngine.Random.Range(0, 4);
		}

		/// <summary>
		/// Predicts where a launched body will be after n steps, each twice the fixed physics step
		/// long. Velocity is updated before position at each step, so the summed position gain is
		/// n*v*k + a*k*k*(1+2+...+n), and that sum equals 0.5*(n*n+n). The start velocity carries a
		/// 0.95 factor. Example: with fixedDeltaTime 0.02, k is 0.04, and n = 10 gives start +
		/// 0.38*v + 0.088*g*grav_scale.
		/// </summary>
		public Vector2 GetTrajectoryPoint(Vector2 start_pos, Vector2 start_vel, float n, float grav_scale = 1.0f) {
			float k = Time.fixedDeltaTime * 2.0f;
			Vector2 vel_diff = k * 0.95f * start_vel;
			Vector2 acc_diff = (k * k) * MathHelper.ToUVec(world.Gravity * grav_scale);
			return start_pos + n * vel_diff + 0.5f * (n * n + n) * acc_diff;
		}

		public string WorldLevelString() {
			return WorldLevelString(world_num, level_num);
		}

		public string WorldLevelString(int w, int l) {
			// World and level are stored zero-based, so w = 0 and l = 4 give "1-5".
			return (w + 1).ToString() + "-" + (l + 1).ToString();
		}

		public string ModeLevelString() {
			if (map_cur_tile != null) {
				return "LEVEL " + map_cur_tile.index.ToString();
			}
			return "LEVEL X";
		}

		/// <summary>
		/// Modes are tested in a fixed priority: challenge, marathon (relay), gem rush, time trial
		/// (speed run), night, then kitten rescue. A challenge normally starts with the cat's name.
		/// With no_cat set it starts with "NIGHT " in dark mode, or with nothing.
		/// </summary>
		public string ModeString(bool no_cat = false) {
			if (mode_challenge) {
				return (no_cat ? (mode_dark ? "NIGHT " : string.Empty) : GetCatName(chal_cat) + " ") + "CHALLENGE";
			}
			if (mode_relay) {
				return "MARATHON";
			}
			if (mode_rush) {
				return "GEM RUSH";
			}
			if (mode_speed_run) {
				return "TIME TRIAL";
			}
			if (mode_dark) {
				return "NIGHT RESCUE";
			}
			return "KITTEN RESCUE";
		}

		public void PowerAdd(int p, PowerType pt) {
			power_manager.pows_amt[(int)pt] += p;
			// The flash value of 1 is set here; this method does not read or change it afterwards.
			power_flash[(int)pt] = 1.0f;
			pows_gotten[(int)pt] += p;
		}

		/// <summary>
		/// The stored amount is clamped at zero, but pows_used still grows by the full p requested.
		/// </summary>
		public void PowerUse(int p, PowerType pt) {
			power_manager.pows_amt[(int)pt] = Mathf.Max(0, power_manager.pows_amt[(int)pt] - p);
			pows_used[(int)pt] += p;
		}

		/// <summary>
		/// gems_total is the spendable balance and gems_gotten is the lifetime count that feeds
		/// TOTAL_GEMS_COLLECTED. Only additions touch gems_gotten.
		/// </summary>
		public void TotalGemsAdd(int g) {
			gems_total += g;
			gems_gotten += g;
		}

		/// <summary>
		/// gems_counting is lowered along with gems_total, so the GRAND TOTAL difference on a bonus
		/// screen stays the same after a purchase. There is no balance check here; TotalGemsEnough
		/// is the separate test.
		/// </summary>
		public void TotalGemsSpend(int g) {
			gems_total -= g;
			gems_counting -= g;
			gems_spent += g;
		}

		public bool TotalGemsEnough(int g) {
			return gems_total >= g;
		}

		public long TotalGemsAmount() {
			return gems_total;
		}

		/// <summary>
		/// Scores a won normal or night level. Full marks are 3 suns by day and 5 by night. The
		/// tile only records a higher star count, and it is marked complete the first time full
		/// marks are reached. Example: by day with 3 suns, 40 gems picked up, 1 unused cat and no
		/// all-gems clear, the sum is 40 + 45 + 15 + 0 + 50 = 150. A first completion adds 25 more
		/// and the active modifier in slot 2 adds 50, though neither is part of gems_level.
		/// </summary>
		public void FinishLevelWon() {
			if (map_cur_tile == null) {
				return;
			}
			finish_complete_first = false;
			if (tutorial_type > -1) {
				tutorial_complete[tutorial_type] = true;
			}
			show_finish_gems = true;
			finish_stars = stars_level_start - stars_level;
			if (mode_dark == false) {
				finish_all_stars = finish_stars == 3;
			} else {
				finish_all_stars = finish_stars == 5;
			}

			if (map_cur_tile.stars < finish_stars) {
				map_cur_tile.stars = finish_stars;
				UpdateStarTotals();
				if (finish_all_stars) {
					// finish_complete_first can only become true when this run beats the tile's
					// stored stars, so replaying an already perfect level never pays the
					// first-completion bonus.
					finish_complete_first = !map_cur_tile.complete;
					map_cur_tile.complete = true;
				}
			}
			if (finish_all_stars) {
				FlurryLogEvent("LEVEL_END" + map_cur_tile.index.ToString(), "sub_event", "COMPLETE", "times", map_cur_tile.played.ToString());
				map_cur_tile.tutorial_complete = true;
			} else {
				FlurryLogEvent("LEVEL_END" + map_cur_tile.index.ToString(), "sub_event", STARS_NAME + finish_stars.ToString(), "times", map_cur_tile.played.ToString());
			}

			finish_gems_collected = gems_level;
			finish_extra_cats = cat_manager.UnusedCats();
			// The snapshot must be taken before TotalGemsAdd so that the GRAND TOTAL line shows
			// only this level's gain.
			gems_counting = TotalGemsAmount();

			finish_cat_bonus_gems = (finish_extra_cats * 50);

			// The all-gems check only runs in night mode. By day all_item_gems is false and both
			// all-gem bonuses are 0.
			bool all_item_gems = mode_dark ? item_manager.AllGemsGone() : false;
			if (all_item_gems) {
				map_cur_tile.all_gems = true;
			}

			all_gems_perfect = all_item_gems ? finish_all_stars : false;

			int all_count_bonus = (finish_all_stars ? (mode_dark ? 25 : 15) : 0);
			// 50 when the gems are cleared with full suns, 25 for a gem clear alone, otherwise 0.
			int all_gem_bonus = (all_gems_perfect ? 50 : (all_item_gems ? 25 : 0));
			int star_gem_bonus = finish_stars * 15;
			gems_level = finish_gems_collected + star_gem_bonus + all_count_bonus + all_gem_bonus + finish_cat_bonus_gems;

			TotalGemsAdd(gems_level + (power_manager.mods_active[2] ? 50 : 0) + (finish_complete_first ? 25 : 0));

			ResetGemBonuses();
			AddGemBonus("GEMS COLLECTED", finish_gems_collected, true);
			AddGemBonus("  + GEMS FOR SUNS", star_gem_bonus, true);
			// On a perfect run the sun and gem bonuses share one line. Otherwise each gets its own
			// line, and a zero line is dropped by AddGemBonus.
			if (all_gems_perfect) {
				AddGemBonus("  + ALL GEMS & SUNS BONUS", all_gem_bonus + all_count_bonus);
			} else {
				AddGemBonus("  + ALL SUNS BONUS", all_count_bonus);
				AddGemBonus("  + ALL GEMS BONUS", all_gem_bonus);
			}
			AddGemBonus("  + EXTRA CAT BONUS", finish_cat_bonus_gems);
			AddGemBonus("  + GEMIFIED BOOST", (power_manager.mods_active[2] ? 50 : 0));
			AddGemBonus("  + FIRST COMPLETION BONUS", (finish_complete_first ? 25 : 0));
			// The trailing arguments are force, add and bold. Lines with -1 and add false below
			// are message lines, not amounts.
			AddGemBonus("GRAND TOTAL", (int)(gems_total - gems_counting), true, false, true);

			if (!finish_all_stars) {
				AddGemBonus("GET " + (mode_dark ? "5" : "3") + " SUNS TO UNLOCK THE NEXT LEVEL", -1, true, false);
			}

			// gems_level is reset only after it has been added and listed, so the next level
			// starts counting from zero.
			gems_level = 0;

			MissionsComplete();
			if (finish_all_stars) {
				if (!mode_dark) {
					achieve_manager.AchieveMax(AID.LEVELS_DONE, map_manager.CompletedDays());
					achieve_manager.AchieveAdd(AID.LEVEL_COMPLETED);
					achieve_manager.AchieveAdd(AID.FIRST_3_STARS);
				} else {
					achieve_manager.AchieveMax(AID.NIGHTS_DONE, map_manager.CompletedNights());
					achieve_manager.AchieveAdd(AID.NIGHT_COMPLETED);
					achieve_manager.AchieveAdd(AID.FIRST_5_STARS);
				}
			}
			achieve_manager.AchieveMax(AID.ALL_GEM_NIGHTS, map_manager.AllGemNights());
			achieve_manager.AchieveMax(AID.TOTAL_GEMS_COLLECTED, gems_gotten);
		}

		/// <summary>
		/// Scores a finished five-sub-level dash (time trial). The time is stored in hundredths of
		/// a second, so 12.345 s becomes 1234, and a lower value is a better record. best_dash is
		/// only set when an earlier record existed and was beaten.
		/// </summary>
		public void FinishDashWon() {
			if (map_cur_tile == null) {
				return;
			}
			finish_complete_first = false;
			show_finish_gems = true;

			// Integer division groups sub-level starts in fives; for example, a start of 10 gives
			// dash_index 2.
			dash_index = (sr_sub_level_start / 5);

			best_dash = false;
			int new_time = (int)(sr_time_total * 100.0f); //xxx.xx
			if (map_cur_tile.best <= 0 || map_cur_tile.best > new_time) {
				if (map_cur_tile.best > 0) {
					best_dash = true;
				}
				map_cur_tile.best = new_time;
			}

			finish_stars = 0;
			// The goal times are checked from fastest to slowest, so they must be ascending as
			// SetDashGoalTimes loads them. Beating goal 0 gives 4 suns and missing goal 3 gives 0.
			if (sr_time_total < dash_goal_times[0]) {
				finish_stars = 4;
			} else if (sr_time_total < dash_goal_times[1]) {
				finish_stars = 3;
			} else if (sr_time_total < dash_goal_times[2]) {
				finish_stars = 2;
			} else if (sr_time_total < dash_goal_times[3]) {
				finish_stars = 1;
			}

			finish_all_stars = (finish_stars >= 3);

			if (map_cur_tile.stars < finish_stars) {
				map_cur_tile.stars = finish_stars;
				UpdateStarTotals();
			}
			if (finish_all_stars) {
				FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", "COMPLETE", "times", (map_cur_tile.played).ToString());
				// Unlike normal levels, first completion here only needs full marks and an
				// incomplete tile, not a star improvement.
				finish_complete_first = !map_cur_tile.complete;
				map_cur_tile.complete = true;
				map_cur_tile.tutorial_complete = true;
			} else {
				FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", STARS_NAME + finish_stars.ToString(), "times", (map_cur_tile.played).ToString());
			}

			map_cur_tile.stars = Mathf.Max(finish_stars, map_cur_tile.stars);
			UpdateStarTotals();

			gems_counting = TotalGemsAmount();

			// Example: no earlier sub-levels, 4 suns, no restarts, not first, no new record and no
			// modifier gives 125 + 60 + 50 + 25 = 260 gems.
			TotalGemsAdd((5 - sr_levels_previous) * 25 + finish_stars * 15 + (finish_all_stars ? (finish_stars > 3 ? 50 : 25) : 0) + ((sr_restarts < 1) ? 25 : 0) + ((finish_complete_first) ? 25 : 0) + (best_dash ? 10 : 0) + (power_manager.mods_active[2] ? 50 : 0));
			ResetGemBonuses();
			AddGemBonus("SUB-LEVELS IN A ROW", (5 - sr_levels_previous) * 25, true);
			AddGemBonus("  + 5 IN A ROW BONUS", ((sr_restarts < 1) ? 25 : 0));
			AddGemBonus("  + GEMS FOR SUNS", finish_stars * 15, true);
			if (finish_stars > 3) {
				AddGemBonus("  + 4 SUNS BONUS", finish_all_stars ? 50 : 0);
			} else {
				AddGemBonus("  + ALL SUNS BONUS", finish_all_stars ? 25 : 0);
			}
			AddGemBonus("  + FIRST COMPLETION BONUS", ((finish_complete_first) ? 25 : 0));
			AddGemBonus("  + BEST TIME BONUS", (best_dash ? 10 : 0));
			AddGemBonus("  + GEMIFIED BOOST", (power_manager.mods_active[2] ? 50 : 0));
			AddGemBonus("GRAND TOTAL", (int)(gems_total - gems_counting), true, false, true);
			if (!finish_all_stars) {
				AddGemBonus("GET 3 SUNS TO UNLOCK THE NEXT LEVEL", -1, true, false);
			}

			MissionsComplete();
			if (finish_all_stars) {
				achieve_manager.AchieveMax(AID.DASH_DONE, map_manager.CompletedDashes());
				achieve_manager.AchieveAdd(AID.LEVEL_COMPLETED);
				if (finish_stars == 3) {
					achieve_manager.AchieveAdd(AID.FIRST_3_STARS);
				} else {
					achieve_manager.AchieveAdd(AID.FIRST_4_STARS);
					achieve_manager.AchieveMax(AID.FOUR_STAR_DASH_DONE, map_manager.FourStarDashes());
				}
			}
			achieve_manager.AchieveMax(AID.TOTAL_GEMS_COLLECTED, gems_gotten);
		}

		/// <summary>
		/// Scores a won challenge. The star rules match normal levels: 3 suns by day, 5 by night.
		/// Every win pays a flat 50 kitten bonus plus the gems picked up, 15 per sun, 25 for full
		/// suns, 25 for a first completion and 50 from modifier slot 2.
		/// </summary>
		public void FinishChallengeWon() {
			if (map_cur_tile == null) {
				return;
			}
			all_gems_perfect = false;
			finish_complete_first = false;
			show_finish_gems = true;
			finish_stars = stars_level_start - stars_level;
			if (mode_dark == false) {
				finish_all_stars = (finish_stars == 3);
			} else {
				finish_all_stars = (finish_stars == 5);
			}
			if (map_cur_tile.stars < finish_stars) {
				map_cur_tile.stars = finish_stars;
				UpdateStarTotals();
				if (finish_all_stars) {
					finish_complete_first = !map_cur_tile.complete;
					map_cur_tile.complete = true;
				}
			}
			if (finish_all_stars) {
				FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", "COMPLETE", "times", (map_cur_tile.played).ToString());
				map_cur_tile.tutorial_complete = true;
			} else {
				FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", STARS_NAME + finish_stars.ToString(), "times", (map_cur_tile.played).ToString());
			}

			gems_counting = TotalGemsAmount();
			TotalGemsAdd(50 + gems_level + finish_stars * 15 + (finish_all_stars ? 25 : 0) + (finish_complete_first ? 25 : 0) + (power_manager.mods_active[2] ? 50 : 0));
			ResetGemBonuses();
			AddGemBonus("KITTEN SAVED BONUS", 50, true);
			AddGemBonus("  + GEMS FOR SUNS", finish_stars * 15, true);
			AddGemBonus("  + ALL SUNS BONUS", finish_all_stars ? 25 : 0);
			AddGemBonus("  + GEMS COLLECTED", gems_level);
			AddGemBonus("  + FIRST COMPLETION BONUS", (finish_complete_first ? 25 : 0));
			AddGemBonus("  + GEMIFIED BOOST", (power_manager.mods_active[2] ? 50 : 0));
			AddGemBonus("GRAND TOTAL", (int)(gems_total - gems_counting), true, false, true);
			// The prize hint is shown only while the tile has never been completed.
			if (!finish_all_stars && !map_cur_tile.complete) {
				AddGemBonus("GET " + (mode_dark ? "5" : "3") + " SUNS FOR A PRIZE", -1, true, false);
			}
			if (finish_all_stars) {
				if (!mode_dark) {
					achieve_manager.AchieveMax(AID.CHAL_DONE, map_manager.CompletedChallenges());
					achieve_manager.AchieveAdd(AID.LEVEL_COMPLETED);
					achieve_manager.AchieveAdd(AID.FIRST_3_STARS);
				} else {
					achieve_manager.AchieveMax(AID.CHALX_DONE, map_manager.CompletedChalXtremes());
					achieve_manager.AchieveAdd(AID.NIGHT_COMPLETED);
					achieve_manager.AchieveAdd(AID.FIRST_5_STARS);
				}
				achieve_manager.AchieveMax(AID.CAT_CHALLENGE_DONE, map_manager.CompletedCatsChallenges());
			}
			MissionsComplete();
			// gems_level is cleared after MissionsComplete here, the opposite order from
			// FinishLevelWon.
			gems_level = 0;

		}

		/// <summary>
		/// Updates mission counters from the result the finish handlers just set. finish_stars from
		/// 0 to 5 bumps exactly one star bucket; the -1 used by losses and gem rush bumps none.
		/// </summary>
		public void MissionsComplete() {
			//	track mission progress
			if (finish_stars == 0) {
				mission_manager.m_0star_levels++;
			}
			if (finish_stars == 1) {
				mission_manager.m_1star_levels++;
			}
			if (finish_stars == 2) {
				mission_manager.m_2star_levels++;
			}
			if (finish_stars == 3) {
				mission_manager.m_3star_levels++;
			}
			if (finish_stars == 4) {
				mission_manager.m_4star_levels++;
			}
			if (finish_stars == 5) {
				mission_manager.m_5star_levels++;
			}

			if (got_all_gems) {
				mission_manager.m_allgem_level++;
			}

			mission_manager.m_top_speed = Mathf.Max(mission_manager.m_top_speed, lvl_top_speed);

			// Only marathon and time-trial results add their suns to the collected-suns mission.
			if (mode_relay || mode_speed_run) {
				mission_manager.m_collect_stars += finish_stars;
			}

			if (!mode_rush) {
				// Gem rush never counts as a completion. A marathon counts once it earns at least
				// one sun; other modes count only when won_level is set.
				if (((!mode_relay) && won_level) || (mode_relay && finish_stars > 0)) {
					if (finish_all_stars) {
						//if star dash, don't collect far if not all stars
						mission_manager.m_comp_level++;
					}
					// Costume slots 0 and 7 are counted when they are not enabled, so these
					// missions track completions without those costumes.
					if (costume_manager.enabled[0] == false) {
						mission_manager.m_comp_costume_eye++;
					}
					if (costume_manager.enabled[7] == false) {
						mission_manager.m_comp_costume_hat++;
					}
					// m_comp_boost_type picks which modifier slot must be active for this
					// completion to count.
					if (power_manager.mods_active[mission_manager.m_comp_boost_type]) {
						mission_manager.m_comp_boost++;
					}
				}
			}

			mission_manager.MarkMissionsDone();
			//	finish track mission progress
		}

		/// <summary>
		/// Scores a finished marathon (relay). The distance is truncated to a whole number, and a
		/// higher value is a better record, the reverse of dash times. best_relay is only set when
		/// an earlier positive record was beaten.
		/// </summary>
		public void FinishRelayWon() {
			if (map_cur_tile == null) {
				return;
			}
			best_relay = false;
			finish_complete_first = false;
			show_finish_gems = true;

			int new_dist = (int)(relay_dist);
			if (map_cur_tile.best <= 0 || map_cur_tile.best < new_dist) {
				if (map_cur_tile.best > 0) {
					best_relay = true;
				}
				map_cur_tile.best = new_dist;
			}

			finish_stars = 0;
			// The goal distances are checked from the largest, index 3 for 4 suns, down to index 0
			// for 1 sun, so they must be ascending.
			if ((long)relay_dist >= relay_goal_dists[3]) {
				finish_stars = 4;
			} else if ((long)relay_dist >= relay_goal_dists[2]) {
				finish_stars = 3;
			} else if ((long)relay_dist >= relay_goal_dists[1]) {
				finish_stars = 2;
			} else if ((long)relay_dist >= relay_goal_dists[0]) {
				finish_stars = 1;
			}

			finish_all_stars = (finish_stars >= 3);

			if (map_cur_tile.stars < finish_stars) {
				map_cur_tile.stars = finish_stars;
				UpdateStarTotals();
				if (finish_all_stars) {
					finish_complete_first = !map_cur_tile.complete;
					map_cur_tile.complete = true;
				}
			}
			if (finish_all_stars) {
				map_cur_tile.tutorial_complete = true;
				FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", "COMPLETE", "times", (map_cur_tile.played).ToString());
			} else {
				FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", STARS_NAME + finish_stars.ToString(), "times", (map_cur_tile.played).ToString());
			}

			// Example: a distance of 1234.7 gives 123 distance gems.
			dist_gems = DistanceToGems(relay_dist);
			gems_counting = TotalGemsAmount();
			TotalGemsAdd(dist_gems + gems_level + finish_stars * 15 + (finish_all_stars ? (finish_stars > 3 ? 50 : 25) : 0) + (finish_complete_first ? 25 : 0) + (best_relay ? 10 : 0) + (power_manager.mods_active[2] ? 50 : 0));

			ResetGemBonuses();
			AddGemBonus("GEMS COLLECTED", gems_level, true);
			AddGemBonus("  + DISTANCE BONUS", dist_gems, true);
			AddGemBonus("  + GEMS FOR SUNS", finish_stars * 15, true);
			if (finish_stars > 3) {
				AddGemBonus("  + 4 SUNS BONUS", finish_all_stars ? 50 : 0);
			} else {
				AddGemBonus("  + ALL SUNS BONUS", finish_all_stars ? 25 : 0);
			}
			AddGemBonus("  + FIRST COMPLETION BONUS", (finish_complete_first ? 25 : 0));
			AddGemBonus("  + BEST DISTANCE BONUS", (best_relay ? 10 : 0));
			AddGemBonus("  + GEMIFIED BOOST", (power_manager.mods_active[2] ? 50 : 0));
			AddGemBonus("GRAND TOTAL", (int)(gems_total - gems_counting), true, false, true);
			if (!finish_all_stars) {
				AddGemBonus("GET 3 SUNS TO UNLOCK THE NEXT LEVEL", -1, true, false);
			}

			MissionsComplete();
			if (finish_all_stars) {
				achieve_manager.AchieveAdd(AID.LEVEL_COMPLETED);
				achieve_manager.AchieveMax(AID.RELAY_DONE, map_manager.CompletedRelays());
				if (finish_stars == 3) {
					achieve_manager.AchieveAdd(AID.FIRST_3_STARS);
				} else {
					achieve_manager.AchieveAdd(AID.FIRST_4_STARS);
					achieve_manager.AchieveMax(AID.FOUR_STAR_RELAY_DONE, map_manager.FourStarRelays());
				}
			}
			achieve_manager.AchieveMax(AID.TOTAL_GEMS_COLLECTED, gems_gotten);
			achieve_manager.AchieveAddValue(AID.DISTANCE_TIMES, new_dist);

			gems_level = 0;
		}

		/// <summary>
		/// Scores a gem rush, which has no suns. The tile is marked complete on every finish.
		/// finish_stars is -1, so the bonus list timing starts earlier and no star mission bucket
		/// is counted. Clearing every gem item pays 500 on top of the rush bonus.
		/// </summary>
		public void FinishRushWon() {
			show_finish_gems = true;
			map_cur_tile.complete = true;
			map_cur_tile.tutorial_complete = true;
			finish_stars = -1;
			bool all_item_gems = item_manager.AllGemsGone();
			if (all_item_gems) {
				map_cur_tile.all_gems = true;
				FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", "ALL_GEMS", "times", (map_cur_tile.played).ToString());
			} else {
				FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", "GEMS" + gems_level.ToString(), "times", (map_cur_tile.played).ToString());
			}
			gems_counting = TotalGemsAmount();

			TotalGemsAdd(gems_level + GEM_RUSH_BONUS + (all_item_gems ? 500 : 0) + (power_manager.mods_active[2] ? 50 : 0));

			ResetGemBonuses();
			AddGemBonus("GEMS COLLECTED", gems_level, true);
			AddGemBonus("  + RUSH BONUS", GEM_RUSH_BONUS);
			AddGemBonus("  + ALL GEMS BONUS", (all_item_gems ? 500 : 0));
			AddGemBonus("  + GEMIFIED BOOST", (power_manager.mods_active[2] ? 50 : 0));
			AddGemBonus("GRAND TOTAL", (int)(gems_total - gems_counting), true, false, true);
			AddGemBonus("PLAY EACH GEM RUSH TWICE PER DAY", -1, true, false);

			MissionsComplete();
			achieve_manager.AchieveMax(AID.TOTAL_GEMS_COLLECTED, gems_gotten);
			achieve_manager.AchieveMax(AID.RUSH_DONE, map_manager.AllGemRush());
		}

		public int DistanceToGems(float dist) {
			// One gem per 10 distance units, truncated toward zero.
			return (int)(dist * 0.1f);
		}

		/// <summary>
		/// Recounts the suns held on every LEVEL tile from scratch instead of adding deltas, so
		/// calling it twice is harmless. Reaching 700 turns on show_4_stars; nothing here turns it
		/// off.
		/// </summary>
		public void UpdateStarTotals() {
			stars_total = 0;
			for (int i = 0; i < map_manager.tile.Length; i++) {
				if (map_manager.tile[i].type == TileType.LEVEL) {
					stars_total += map_manager.tile[i].stars;
				}
			}
			achieve_manager.AchieveMax(AID.SOME_STARS, stars_total);
			if (stars_total >= 700) {
				show_4_stars = true;
			}
		}

		/// <summary>
		/// A lost level still banks the gems picked up, plus 25 in challenge mode. finish_stars is
		/// -1 so the bonus timing starts early and no star bucket is counted.
		/// </summary>
		public void FinishLevelLost() {
			finish_stars = -1;
			show_finish_gems = true;
			finish_gems_collected = gems_level;
			ResetGemBonuses();
			if (mode_challenge) {
				AddGemBonus("ATTEMPTED BONUS", 25);
				AddGemBonus("  + GEMS COLLECTED", gems_level);
				AddGemBonus("SAVE KITTENS & GET " + (mode_dark ? "5" : "3") + " SUNS", -1, true, false, true);
			} else {
				AddGemBonus("GEMS COLLECTED", finish_gems_collected, true);
				AddGemBonus("SAVE KITTENS & GET " + (mode_dark ? "5" : "3") + " SUNS", -1, true, false, true);
			}
			FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", "MISSED_KITTEN", "times", (map_cur_tile.played).ToString());
			gems_counting = TotalGemsAmount();
			TotalGemsAdd(gems_level + (mode_challenge ? 25 : 0));
			gems_level = 0;
			achieve_manager.AchieveMax(AID.TOTAL_GEMS_COLLECTED, gems_gotten);
			MissionsComplete();
		}

		public void FinishDashLost() {
			finish_stars = -1;
			show_finish_gems = true;
			FlurryLogEvent("LEVEL_END" + (map_cur_tile.index).ToString(), "sub_event", "SUB_LEVEL" + (sr_sub_level).ToString(), "times", (map_cur_tile.played).ToString());
			gems_counting = TotalGemsAmount();
			// Pays 25 for each sub-level reached past sr_levels_previous. Reaching sub-level 3
			// with none before pays 75.
			TotalGemsAdd((sr_sub_level - sr_levels_previous) * 25);
			ResetGemBonuses();
			AddGemBonus("SUB-LEVELS IN A ROW", (sr_sub_level - sr_levels_previous) * 25, true);
			AddGemBonus("COMPLETE ALL 5 SUB-LEVELS", -1, true, false, true);
			achieve_manager.AchieveMax(AID.TOTAL_GEMS_COLLECTED, gems_gotten);
			MissionsComplete();
		}

		/// <summary>
		/// The bonus list's first line waits on the star reveal: 1.0 s plus 0.5 s per sun (0.4 s at
		/// night). For example, 3 day suns give 2.5, so the first line appears at 3.0. A
		/// finish_stars of -1 gives 0.5.
		/// </summary>
		public void ResetGemBonuses() {
			num_gem_bonuses = 0;

			gb_total_delay = 1.0f + finish_stars * (mode_dark ? 0.4f : 0.5f);
		}

		/// <summary>
		/// Appends a line to the bonus list. Zero amounts are skipped unless force is set. Each
		/// stored line shows 0.5 s after the one before it, and num_gem_bonuses is the count that
		/// ResetGemBonuses clears.
		/// </summary>
		public void AddGemBonus(string s, int amt, bool force = false, bool add = true, bool bold = false) {

			if (amt != 0 || force == true) {
				gb_name[num_gem_bonuses] = s;
				gb_amt[num_gem_bonuses] = amt;
				gb_add[num_gem_bonuses] = add;
				gb_bold[num_gem_bonuses] = bold;
				gb_total_delay += 0.5f;
				gb_delay[num_gem_bonuses] = gb_total_delay;
				gb_flash[num_gem_bonuses] = 1.0f;
				num_gem_bonuses++;
			}
		}

		/// <summary>
		/// Loads four time goals for the current world from that world's flat table, four entries
		/// per dash. Example: dash_index 2 copies entries 8 to 11. A world_num outside 0 to 4
		/// leaves the previous goals in place.
		/// </summary>
		public void SetDashGoalTimes() {
			dash_index = (sr_sub_level_start / 5);
			switch (world_num) {
			case 0: //One
				for (int i = 0; i < 4; i++) {
					dash_goal_times[i] = dash0_times[4 * dash_index + i];
				}
				break;
			case 1: //Two
				for (int i = 0; i < 4; i++) {
					dash_goal_times[i] = dash1_times[4 * dash_index + i];
				}
				break;
			case 2: //Three
				for (int i = 0; i < 4; i++) {
					dash_goal_times[i] = dash2_times[4 * dash_index + i];
				}
				break;
			case 3: //Four
				for (int i = 0; i < 4; i++) {
					dash_goal_times[i] = dash3_times[4 * dash_index + i];
				}
				break;
			case 4: //Five
				for (int i = 0; i < 4; i++) {
					dash_goal_times[i] = dash4_times[4 * dash_index + i];
				}
				break;
			}
		}

		/// <summary>
		/// Same layout as the dash goals, but indexed by level_num: level 3 copies entries 12 to 15
		/// of the world's table.
		/// </summary>
		public void SetRelayGoalDists() {
			switch (world_num) {
			case 0: //One
				for (int i = 0; i < 4; i++) {
					relay_goal_dists[i] = relay0_dists[4 * level_num + i];
				}
				break;
			case 1: //Two
				for (int i = 0; i < 4; i++) {
					relay_goal_dists[i] = relay1_dists[4 * level_num + i];
				}
				break;
			case 2: //Three
				for (int i = 0; i < 4; i++) {
					relay_goal_dists[i] = relay2_dists[4 * level_num + i];
				}
				break;
			case 3: //Four
				for (int i = 0; i < 4; i++) {
					relay_goal_dists[i] = relay3_dists[4 * level_num + i];
				}
				break;
			case 4: //Five
				for (int i = 0; i < 4; i++) {
					relay_goal_dists[i] = relay4_dists[4 * level_num + i];
				}
				break;
			}
		}

		public void DebugLog(string s, bool always = false) {
			if (force_debug_log || always) {
				if (UnityManager.in_editor) {
				}
			}

		}

		/// <summary>
		/// Destroys the objects that don't belong to the current mode. Challenges drop normal and
		/// night objects. Day play drops challenge and night objects. Night play drops only
		/// challenge objects, so night levels keep the normal objects too.
		/// </summary>
		public void RemoveObjectsForMode() {
			if (mode_challenge) {
				//take off normal and dark
				RemoveObjectsByFilter(LevelFilter.NORMAL);
				RemoveObjectsByFilter(LevelFilter.DARK);
			} else {
				//take off challenge
				RemoveObjectsByFilter(LevelFilter.CHALLENGE);

				if (!mode_dark) {
					//take off night
					RemoveObjectsByFilter(LevelFilter.DARK);
				}
			}
		}

		/// <summary>
		/// Produces the filter that RemoveObjectsForMode keeps. OtherFilter1st and OtherFilter2nd
		/// read it back.
		/// </summary>
		public void SetFilterForMode() {
			if (mode_challenge) {
				level_filter = LevelFilter.CHALLENGE;
			} else {
				level_filter = mode_dark ? LevelFilter.DARK : LevelFilter.NORMAL;
			}
		}

		public void RemoveObjectsByFilter(LevelFilter lf) {
			for (int i = 0; i < ItemManager.MAX_ITEMS; i++) {
				if (item_manager.item[i].alive && item_manager.item[i].filter == lf) {
					item_manager.item[i].Destroy(true);
				}
			}
			for (int i = 0; i < PropManager.MAX_PROPS; i++) {
				if (prop_manager.prop[i].alive && prop_manager.prop[i].filter == lf) {
					prop_manager.prop[i].Destroy(true);
				}
			}
			for (int i = 0; i < CatManager.MAX_CATS; i++) {
				if (cat_manager.cat[i].alive && cat_manager.cat[i].filter == lf) {
					cat_manager.cat[i].Destroy(true);
				}
			}
		}

		/// <summary>
		/// Together with OtherFilter2nd this yields the two filters other than level_filter, e.g.
		/// NORMAL gives DARK here and CHALLENGE there.
		/// </summary>
		public LevelFilter OtherFilter1st() {
			switch (level_filter) {
			case LevelFilter.NORMAL:
				return LevelFilter.DARK;
			case LevelFilter.DARK:
				return LevelFilter.NORMAL;
			case LevelFilter.CHALLENGE:
				return LevelFilter.NORMAL;
			}
			return LevelFilter.DARK;
		}

		public LevelFilter OtherFilter2nd() {
			switch (level_filter) {
			case LevelFilter.NORMAL:
				return LevelFilter.CHALLENGE;
			case LevelFilter.DARK:
				return LevelFilter.CHALLENGE;
			case LevelFilter.CHALLENGE:
				return LevelFilter.DARK;
			}
			return LevelFilter.CHALLENGE;
		}

		/// <summary>
		/// Same split as RemoveObjectsForMode, but it only kills bodies. Outside challenges it
		/// leaves night objects alone in day mode too.
		/// </summary>
		public void KillFilteredObjects() {
			if (mode_challenge) {
				//take off normal and dark
				KillBodiesByFilter(LevelFilter.NORMAL);
				KillBodiesByFilter(LevelFilter.DARK);
			} else {
				//take off challenge
				KillBodiesByFilter(LevelFilter.CHALLENGE);
			}
		}

		public void KillBodiesByFilter(LevelFilter lf) {
			for (int i = 0; i < ItemManager.MAX_ITEMS; i++) {
				if (item_manager.item[i].alive && item_manager.item[i].filter == lf) {
					item_manager.item[i].KillBody();
				}
			}
			for (int i = 0; i < PropManager.MAX_PROPS; i++) {
				if (prop_manager.prop[i].alive && prop_manager.prop[i].filter == lf) {
					prop_manager.prop[i].KillBody();
				}
			}
			for (int i = 0; i < CatManager.MAX_CATS; i++) {
				if (cat_manager.cat[i].alive && cat_manager.cat[i].filter == lf) {
					cat_manager.cat[i].KillBody();
				}
			}
		}

		/// <summary>
		/// Matches on substrings in this order, and a name with none of the words gives 0. "zero"
		/// maps to 0 and "two" to 1.
		/// </summary>
		public int GetWorldNumFromName(string s) {
			if (s.Contains("zero")) {
				return 0;
			}
			if (s.Contains("two")) {
				return 1;
			}
			if (s.Contains("three")) {
				return 2;
			}
			if (s.Contains("four")) {
				return 3;
			}
			if (s.Contains("five")) {
				return 4;
			}
			return 0;
		}

		/// <summary>
		/// In challenge mode keyframe slots 2 and 3 are copied into 0 and 1. The copy has to run
		/// before 2 and 3 are disabled below, or the copied enabled flags would all be false.
		/// </summary>
		public void ForceChallengeKeyframes() {

			if (mode_challenge) {
				//if ./main/challenge keyframes, copy settings into true keyframe positions
				for (int i = 0; i < 2; i++) {
					keyframe_manager.enabled[i] = keyframe_manager.enabled[i + 2];
					keyframe_manager.pos[i] = keyframe_manager.pos[i + 2];
					keyframe_manager.scale[i] = keyframe_manager.scale[i + 2];
					keyframe_manager.fade[i] = keyframe_manager.fade[i + 2];
					keyframe_manager.time[i] = keyframe_manager.time[i + 2];
				}
			}
			//regardless of mode, delete .main/challenge keyframes
			keyframe_manager.enabled[2] = false;
			keyframe_manager.enabled[3] = false;
		}

		public int ModifierCost(int idx) {
			return power_manager.mods_cost[idx];
		}

		public void PlayAmbientSound() {
		}
	}
}
