/*
 * Holds a grab-bag of game-wide helpers for the partial RGame class. The first group flips unlock,
 * purchase and slot flags on power_manager, costume_manager and unlock_manager, and then recounts
 * the totals derived from those flags. The next group turns progression indices into bonus
 * rewards, UI popups and gate messages. The rest are math, angle, formatting and polygon helpers,
 * and then physics effects that scan the fixed-size item and prop pools by squared distance.
 * Physics callbacks identify bodies through PhysicsUserData, where obj_type 0, 1 and 2 index the
 * prop, item and cat arrays respectively.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Ralvelia
{
    public partial class RGame
    {
        /// <summary>
        /// Sets only the "unlocked" flags for mods, slots, powers, power upgrades and unlock types,
        /// so each entry becomes available but nothing is marked bought. The loop bounds are
        /// hard-coded and must not exceed the array lengths in the managers.
        /// </summary>
        public void UnlockUpgrades()
        {
            for (int i = 0; i < 7; i++)
            {
                power_manager.mods_unlocked[i] = true;
            }
            power_manager.slot2_unlocked = true;
            power_manager.slot3_unlocked = true;
            power_manager.slot4_unlocked = true;

            for (int i = 0; i < 3; i++)
            {
                power_manager.pows_unlocked[i] = true;
                power_manager.pows_upgrade_unlocked[i] = true;
            }

            for (int i = 0; i < UnlockManager.UNLOCK_TYPES; i++)
            {
                unlock_manager.unlock_available[i] = true;
            }
        }

        /// <summary>
        /// Marks all seven mods and the second slot as both unlocked and bought. Slot 3 and slot 4
        /// are left untouched, so after UpdateModSlots this alone yields at most two slots.
        /// </summary>
        public void UnlockBoostsAll()
        {
            for (int i = 0; i < 7; i++)
            {
                power_manager.mods_unlocked[i] = true;
                power_manager.mods_bought[i] = true;
            }

            power_manager.slot2_unlocked = true;
            power_manager.slot2_bought = true;
        }

        /// <summary>
        /// The counts 5 and 31 are hard-coded and must match the lengths of category_unlocked and
        /// bought, or indexing throws.
        /// </summary>
        public void UnlockCostumesAll()
        {
            for (int i = 0; i < 5; i++)
            {
                costume_manager.category_unlocked[i] = true;
            }

            for (int i = 0; i < 31; i++)
            {
                costume_manager.bought[i] = true;
            }
        }

        /// <summary>
        /// Rebuilds the shared static counters from the per-entry flags rather than adjusting them
        /// incrementally, so it is safe to call repeatedly, for example after NewAchievement.
        /// </summary>
        public void UpdateUpgradeTotals()
        {
            AchievementManager.ACHIEVE_DONE = 0;
            for (int i = 0; i < 45; i++)
            {
                if (achieve_manager.achieve_complete[i])
                {
                    AchievementManager.ACHIEVE_DONE++;
                }
            }

            PowerManager.MOD_USED = 0;
            for (int i = 0; i < 7; i++)
            {
                if (power_manager.mods_active[i])
                {
                    PowerManager.MOD_USED++;
                }
            }
            // The slot count has to be refreshed before the comparison below, or a newly bought
            // slot would not be counted.
            UpdateModSlots();

            // When more mods are active than slots allow, every mod is deactivated rather than
            // trimmed. Example: three active mods with only slot2 bought gives 3 > 2, so all seven
            // flags are cleared.
            if (PowerManager.MOD_USED > PowerManager.MOD_SLOTS)
            {
                for (int i = 0; i < 7; i++)
                {
                    power_manager.mods_active[i] = false;
                }
            }
        }

        /// <summary>
        /// Starts from one base slot and adds one per bought extra slot. The slots are counted
        /// independently, so slot2 and slot4 bought without slot3 gives 3.
        /// </summary>
        public void UpdateModSlots()
        {
            PowerManager.MOD_SLOTS = 1 +
                (power_manager.slot2_bought ? 1 : 0) +
                (power_manager.slot3_bought ? 1 : 0) +
                (power_manager.slot4_bought ? 1 : 0);
        }

        /// <summary>
        /// The checks are cumulative: each higher w also requires every pair below it. Example: w =
        /// 2 needs unlock_complete[0] through [5] all true. w = 4 adds [6] and [8], and index 7 is
        /// never consulted. Any negative w skips every check and returns true.
        /// </summary>
        public bool ShouldUnlockDarkWorld(int w)
        {
            if (w >= 0)
            {
                if (!unlock_manager.unlock_complete[0] ||
                    !unlock_manager.unlock_complete[1])
                {
                    return false;
                }
            }
            if (w >= 1)
            {
                if (!unlock_manager.unlock_complete[2] ||
                    !unlock_manager.unlock_complete[3])
                {
                    return false;
                }
            }
            if (w >= 2)
            {
                if (!unlock_manager.unlock_complete[4] ||
                    !unlock_manager.unlock_complete[5])
                {
                    return false;
                }
            }
            if (w >= 3)
            {
                if (!unlock_manager.unlock_complete[6])
                {
                    return false;
                }
            }
            if (w >= 4)
            {
                if (!unlock_manager.unlock_complete[8])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns 2, 4, 6, 7 and 8 for w from 0 to 4. Any other value, including a negative one,
        /// falls through to 8.
        /// </summary>
        public int DarkUnlockCats(int w)
        {
            switch (w)
            {
                case 0:
                    return 2;
                case 1:
                    return 4;
                case 2:
                    return 6;
                case 3:
                    return 7;
                case 4:
                    return 8;
            }
            return 8;
        }
        /// <summary>
        /// Picks a pair of cat types from idx and returns true only when both are upgraded. It
        /// fills s1 and s2 with a two-line message that names whichever cats still need upgrading.
        /// Any idx outside 0 to 3 uses the same pair as case 0.
        /// </summary>
        public bool IsCatLockBroken(int idx, out string s1, out string s2)
        {
            s1 = string.Empty;
            s2 = string.Empty;
            CatType a, b;//weakest & stronger
            switch (idx)
            {
                case 0:
                    //2 = 0,1
                    a = CatType.SHORTHAIR;
                    b = CatType.BOBCAT;
                    break;
                case 1:
                    //4 = 2,3
                    a = CatType.CHEETAH;
                    b = CatType.TIGER;
                    break;
                case 2:
                    //6 = 4,5
                    a = CatType.SNOW_LEOPARD;
                    b = CatType.PANTHER;
                    break;
                case 3:
                    //7 = 0,6
                    a = CatType.SHORTHAIR;
                    b = CatType.LION;
                    break;
                default:
                    //8 = all
                    a = CatType.SHORTHAIR;
                    b = CatType.BOBCAT;
                    break;
            }
            // Example: idx 1 with CHEETAH upgraded but TIGER not produces s1 = tiger name + "
            // NEEDS TO BE" and s2 = "UPGRADED TO PROCEED", and the method returns false.
            if (unlock_manager.IsCatUpgraded(a))
            {
                if (unlock_manager.IsCatUpgraded(b))
                {
                    if (b != CatType.SHORTHAIR)
                    {
                        s1 = GetCatName(a) + " & " + GetCatName(b) + " UPGRADED";
                    }
                    else
                    {
                        s1 = GetCatName(b) + " UPGRADED";
                    }
                    s2 = "YOU MAY PROCEED";
                    return true;
                }
                else
                {
                    s1 = GetCatName(b) + " NEEDS TO BE";
                    s2 = "UPGRADED TO PROCEED";
                    return false;
                }
            }
            else
            {
                if (unlock_manager.IsCatUpgraded(b))
                {
                    s1 = GetCatName(a) + " NEEDS TO BE";
                    s2 = "UPGRADED TO PROCEED";
                    return false;
                }
                else
                {
                    s1 = GetCatName(a) + " & " + GetCatName(b) + " NEED TO";
                    s2 = "BE UPGRADED TO PROCEED";
                    return false;
                }
            }
        }
        /// <summary>
        /// Switches active_column according to the bonus index. For the boost, power-upgrade and
        /// costume bonuses it uses the same column that BonusUnlock reports. For idx 1, 3 and 4 it
        /// uses column 4, while BonusUnlock reports the power index (0 to 2) in col.
        /// </summary>
        public void SetBonusColumn(int idx)
        {
            int new_col = -1;
            switch (idx)
            {
                case 0:
                case 2:
                case 5:
                case 6:
                case 8:
                case 11:
                case 12:
                    new_col = 3;
                    break;
                case 7:
                case 9:
                case 10:
                    new_col = 4;
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                    new_col = 1;
                    break;
                case 18:
                case 19:
                case 20:
                    //no swap
                    break;
                case 1:
                case 3:
                case 4:
                    new_col = 4;
                    break;
            }
            // An index of 18 to 20, or any unlisted index, leaves new_col at -1, so active_column
            // keeps its current value.
            if (new_col > -1)
            {
                active_column = new_col;
            }
        }
        /// <summary>
        /// Applies one progression bonus by setting the matching unlock flags, and returns a header
        /// and a description whose two parts are joined by '|'. The col output reports the column
        /// for the UI, where -1, -2 and -3 are the non-column cases set below. The return value is
        /// true only for idx 1, 3 and 4, which are the power grants.
        /// </summary>
        public bool BonusUnlock(int idx, out string desc, out string header, out int col)
        {
            // This increment happens for every idx, including unknown ones that otherwise change
            // nothing and return false with empty strings.
            save_priority_total += 10;
            bool number_up = false;
            col = -1;
            header = string.Empty;
            desc = string.Empty;
            switch (idx)
            {
                case 0:
                    show_wlm_buttons = true;
                    power_manager.mods_unlocked[0] = true;
                    col = 3;
                    header = "NEW BOOST!";
                    desc = power_manager.mods_name[0] + "|NOW AVAILABLE TO UNLOCK";
                    break;
                case 2:
                    power_manager.mods_unlocked[1] = true;
                    power_manager.mods_unlocked[2] = true;
                    col = 3;
                    header = "NEW BOOSTS!";
                    desc = power_manager.mods_name[1] + " & " + power_manager.mods_name[2] + "|NOW AVAILABLE TO UNLOCK";
                    break;
                case 5:
                    power_manager.mods_unlocked[3] = true;
                    power_manager.mods_unlocked[4] = true;
                    col = 3;
                    header = "NEW BOOSTS!";
                    desc = power_manager.mods_name[3] + " & " + power_manager.mods_name[4] + "|NOW AVAILABLE TO UNLOCK";
                    break;
                case 6:
                    power_manager.mods_unlocked[5] = true;
                    power_manager.mods_unlocked[6] = true;
                    col = 3;
                    header = "NEW BOOSTS!";
                    desc = power_manager.mods_name[5] + " & " + power_manager.mods_name[6] + "|NOW AVAILABLE TO UNLOCK";
                    break;
                case 8:
                    power_manager.slot2_unlocked = true;
                    col = 3;
                    header = "EXTRA BOOST SLOT!";
                    desc = "DOUBLE BOOST|NOW AVAILABLE TO UNLOCK";
                    break;
                case 11:
                    power_manager.slot3_unlocked = true;
                    col = 3;
                    header = "EXTRA BOOST SLOT!";
                    desc = "TRIPLE BOOST|NOW AVAILABLE TO UNLOCK";
                    break;
                case 12:
                    power_manager.slot4_unlocked = true;
                    col = 3;
                    header = "EXTRA BOOST SLOTS!";
                    desc = "QUADRUPLE BOOST|NOW AVAILABLE TO UNLOCK";
                    break;
                case 7:
                    power_manager.pows_upgrade_unlocked[0] = true;
                    col = 4;
                    header = "POWER UPGRADE!";
                    desc = power_manager.pows_name[0] + " PLUS|NOW AVAILABLE TO UNLOCK";
                    break;
                case 9:
                    power_manager.pows_upgrade_unlocked[1] = true;
                    col = 4;
                    header = "POWER UPGRADE!";
                    desc = power_manager.pows_name[1] + " PLUS|NOW AVAILABLE TO UNLOCK";
                    break;
                case 10:
                    power_manager.pows_upgrade_unlocked[2] = true;
                    col = 4;
                    header = "POWER UPGRADE!";
                    desc = power_manager.pows_name[2] + " PLUS|NOW AVAILABLE TO UNLOCK";
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                    // Indices 13 to 17 map onto costume categories 0 to 4, so idx 15 unlocks
                    // category 2 and records it in bonus_costume_category.
                    costume_manager.category_unlocked[idx - 13] = true;
                    bonus_costume_category = idx - 13;
                    col = 1;
                    show_wlm_store = true;
                    header = "COSTUMES UNLOCKED!";
                    desc = costume_manager.category_name[idx - 13] + " CATEGORY|NOW AVAILABLE TO UNLOCK";
                    break;
                case 18:
                    show_wlm_can_skip = true;
                    col = -1;
                    header = "SKIPPING ACTIVATED!";
                    desc = "YOU CAN NOW SKIP DIFFICULT LEVELS|EACH SKIP COSTS 500 GEMS";
                    break;
                case 19:
                    show_wlm_missions = true;
                    show_wlm_store = true;
                    col = -2;//ui, but don't switch
                    header = "MISSIONS ACTIVATED!";
                    desc = "COMPLETE MISSIONS FOR EXTRA GEMS|VISIBLE AFTER FINISHING A LEVEL";
                    mission_manager.SetFirstMissionsDefault();
                    break;
                // Sets no header or description, so both stay empty for this bonus.
                case 20:
                    show_wlm_replay = true;
                    col = -3;
                    break;
                // col doubles as the power index here and is cast to PowerType, so case 1, case 3
                // and case 4 handle powers 0, 1 and 2.
                case 1:
                    col = 0;
                    // If the power is already unlocked, the description only reports the current
                    // amount and no powers are added. Otherwise the power is unlocked with a
                    // starting stock of 5.
                    if (power_manager.pows_unlocked[col])//add to existing
                    {
                        desc = "CURRENT: " + power_manager.pows_amt[col].ToString();
                    }
                    else//new unlock
                    {
                        desc = "5 NEW POWERS ADDED";
                        PowerAdd(5, (PowerType)col);
                        power_manager.pows_unlocked[col] = true;
                        // Only the first power's unlock sets this mission frequency. The matching
                        // branches for powers 1 and 2 do not.
                        mission_manager.mt_freq[0] = 15.0f;
                    }
                    number_up = true;
                    break;
                case 3:
                    col = 1;
                    if (power_manager.pows_unlocked[col])//add to existing
                    {
                        desc = "CURRENT: " + power_manager.pows_amt[col].ToString();
                    }
                    else//new unlock
                    {
                        desc = "5 NEW POWERS ADDED";
                        PowerAdd(5, (PowerType)col);
                        power_manager.pows_unlocked[col] = true;
                    }
                    number_up = true;
                    break;
                case 4:
                    col = 2;
                    if (power_manager.pows_unlocked[col])//add to existing
                    {
                        desc = "CURRENT: " + power_manager.pows_amt[col].ToString();
                    }
                    else//new unlock
                    {
                        desc = "5 NEW POWERS ADDED";
                        PowerAdd(5, (PowerType)col);
                        power_manager.pows_unlocked[col] = true;
                    }
                    number_up = true;
                    break;
            }
            return number_up;
        }
        /// <summary>
        /// Scans the steps + 1 candidates min, min + step, … , min + steps*step and keeps the one
        /// closest to cur_value. The strict &lt; means ties keep the lower candidate. Example: min
        /// 0, step 0.25, steps 4 and cur 0.6 give distances 0.6, 0.35, 0.1 and 0.15, so the result
        /// is 0.5. A value outside the range snaps to the nearest end.
        /// </summary>
        public float NearestStep(float cur_value, float min, float step_value, int steps)
        {
            float n = min;//nearest step value
            float c;//current
            float nd = Mathf.Abs(cur_value - min);//nearest distance
            float d;
            for (int i = 1; i <= steps; i++)
            {
                d = min + i * step_value;
                c = Mathf.Abs(cur_value - d);
                if (c < nd)
                {
                    n = d;
                    nd = c;
                }
            }
            return n;
        }
        /// <summary>
        /// Queues a mission-completed popup on the second UI manager. If CreateUIElement returns
        /// -1, nothing is set and mission_timer does not advance.
        /// </summary>
        public void MissionComplete(string s, long bonus_gems)
        {
            Vector2 pos = SCREEN_CENTER;
            int ui_idx = ui_manager[1].CreateUIElement(pos, 10000, UIElementType.MISSION_COMPLETED, s, string.Empty, (int)bonus_gems);
            if (ui_idx > -1)
            {
                ui_manager[1].ui_element[ui_idx].flash = true;
                ui_manager[1].ui_element[ui_idx].death_timer = 5.0f;
                // Each popup takes the running mission_timer value, and the timer then grows by
                // 5.25, slightly more than the 5.0 death_timer. Popups created in the same burst
                // therefore get staggered values of 0, 5.25, 10.5 and so on, relative to the
                // starting timer.
                ui_manager[1].ui_element[ui_idx].anim_state4 = mission_timer;
                mission_timer += 5.25f;
            }
        }
        public void MissionAddNew(string s, long bonus_gems, float delay = -1.0f, float offset_y = 0.0f)
        {
            Vector2 pos = Vector2.up * offset_y;
            int ui_idx = ui_manager[1].CreateUIElement(pos, 9999, UIElementType.MISSION_ADD_NEW, s, string.Empty, (int)bonus_gems);
            if (ui_idx > -1)
            {
                ui_manager[1].ui_element[ui_idx].flash = true;
                ui_manager[1].ui_element[ui_idx].death_timer = 4.6f;
                // With no explicit delay, the value is taken from the mission_timer, which
                // MissionComplete has already advanced, minus 4.5. Example: mission_timer 5.25
                // gives 0.75.
                ui_manager[1].ui_element[ui_idx].anim_state4 = (delay < 0.0f) ? (mission_timer + 0.5f - 5.0f) : delay;
            }
        }
        /// <summary>
        /// Credits the gems and recounts the achievement and mod totals before the popup is
        /// created. ACHIEVE_DONE therefore already includes an achievement that the caller has
        /// marked complete.
        /// </summary>
        public void NewAchievement(string s, long bonus_gems, int id)
        {
            AddGemsSimple((int)bonus_gems);
            UpdateUpgradeTotals();
            Vector2 pos = SCREEN_CENTER;
            int ui_idx = ui_manager[1].CreateUIElement(pos, 9000, UIElementType.ACHIEVEMENT_ADD, s, string.Empty, (int)bonus_gems);
            if (ui_idx > -1)
            {
                ui_manager[1].ui_element[ui_idx].flash = true;
                ui_manager[1].ui_element[ui_idx].death_timer = 5f;
                // Works the same way as mission_timer: each achievement popup takes the current
                // value, and achieve_timer then advances by 5, so consecutive unlocks get
                // staggered values.
                ui_manager[1].ui_element[ui_idx].anim_state4 = achieve_timer;
                achieve_timer += 5f;
            }
        }
        /// <summary>
        /// Rounds up to the next multiple of inc. Example: value 7 and inc 5 give a ratio of 1.4,
        /// which truncates to 1, so the result is 10, while 10 stays 10. For negative values the
        /// int cast truncates toward zero, so -7 gives -5.
        /// </summary>
        public float RoundUpToIncrement(float value, float inc)
        {
            float inc_ratio = value / inc;
            int i_ratio = (int)(inc_ratio);
            if (inc_ratio - i_ratio > 0.0f)
            {
                return (i_ratio + 1) * inc;
            }
            else
            {
                return i_ratio * inc;
            }
        }
        /// <summary>
        /// Linearly maps value_1 from the first range onto the second. Each range is passed maximum
        /// first. Example: 5 in [0, 10] mapped to [100, 200] gives a ratio of 0.5 and a result of
        /// 150. The result is not clamped, so 20 maps to 300.
        /// </summary>
        public float MapRange(float range_1_max, float range_1_min, float value_1, float range_2_max, float range_2_min)
        {
            float range_1_size = range_1_max - range_1_min;
            float value_ratio = (value_1 - range_1_min) / range_1_size;
            float value_2 = value_ratio * (range_2_max - range_2_min) + range_2_min;
            return value_2;
        }
        /// <summary>
        /// A b_weight of 0 returns a and 1 returns b. Example: a 0, b 8 and b_weight 0.25 give 2.
        /// </summary>
        public float WeightedAverage(float a, float b, float b_weight)
        {
            return a * (1 - b_weight) + b * b_weight;
        }
        public bool RandomBool()
        {
            float rand = UnityEngine.Random.Range(0.0f, 1.0f);
            return (rand < 0.5f) ? true : false;
        }
        public Vector2 RandomUnitVector()
        {
            float angle = UnityEngine.Random.Range(0.0f, RGame.DEGREES_360);
            return AngleToVector(angle);
        }
        public Vector2 RandomVector(float x1, float x2, float y1, float y2)
        {
            return new Vector2(
                UnityEngine.Random.Range(x1, x2),
                UnityEngine.Random.Range(y1, y2));
        }
        /// <summary>
        /// Angle 0 gives (0, -1) and a quarter turn (π/2) gives (1, 0), so angles are measured from
        /// the negative y axis toward positive x. VectorToAngle2 is the inverse of this mapping.
        /// </summary>
        public Vector2 AngleToVector(float angle)//in radians
        {
            Vector2 vec = Vector2.zero;
            vec.x = Mathf.Sin(angle);
            vec.y = -Mathf.Cos(angle);
            return vec;
        }
        /// <summary>
        /// Applies the standard 2D rotation matrix with the angle in radians. Example: (1, 0)
        /// rotated by π/2 gives (0, 1).
        /// </summary>
        public Vector2 RotateVector(Vector2 vec, float rotation)
        {
            Vector2 v2;
            float sin = Mathf.Sin(rotation);
            float cos = Mathf.Cos(rotation);
            v2.x = vec.x * cos - vec.y * sin;
            v2.y = vec.x * sin + vec.y * cos;
            return v2;
        }
        /// <summary>
        /// Returns atan2(-x, y), which equals VectorToAngle2 of the negated vector. Example: (0, 1)
        /// gives 0 and (-1, 0) gives π/2.
        /// </summary>
        public float VectorToAngle(Vector2 vec)
        {
            return Mathf.Atan2(vec.x * -1.0f, vec.y);
        }
        /// <summary>
        /// Returns atan2(x, -y), which undoes AngleToVector. Example: (1, 0) gives π/2 and (0, -1)
        /// gives 0.
        /// </summary>
        public float VectorToAngle2(Vector2 vec)
        {
            return Mathf.Atan2(vec.x, vec.y * -1.0f);
        }
        public float PointDistance(Vector2 vec1, Vector2 vec2)
        {
            Vector2 vec = Vector2.zero;
            vec.x = vec1.x - vec2.x;
            vec.y = vec1.y - vec2.y;
            return vec.magnitude;
        }
        /// <summary>
        /// Takes the vector from vec2 to vec1 and measures it from positive x with y flipped.
        /// Example: vec1 (0, 1) and vec2 (0, 0) give atan2(-1, 0) = -π/2.
        /// </summary>
        public float PointDirection(Vector2 vec1, Vector2 vec2)//from 2, to 1
        {
            Vector2 vec;
            vec.x = vec1.x - vec2.x;
            vec.y = vec1.y - vec2.y;
            return Mathf.Atan2(vec.y * -1.0f, vec.x);
        }
        /// <summary>
        /// C# % keeps the sign of the dividend, so the first step leaves a value within one full
        /// turn of zero on either side, and the checks then shift it into the half-turn band around
        /// zero. Example: three quarters of a turn is above a half turn, so one full turn is
        /// subtracted, leaving minus a quarter turn.
        /// </summary>
        public float ClampAngle(float a1)
        {
            float f_angle = a1 % RGame.DEGREES_360;//wrap around 360 degrees
            if (f_angle > RGame.DEGREES_180)//wrap around -180 -> 180 degrees
            {
                f_angle -= RGame.DEGREES_360;
            }
            else if (f_angle < (RGame.DEGREES_180 * -1))
            {
                f_angle += RGame.DEGREES_360;
            }
            return f_angle;
        }
        /// <summary>
        /// Returns the signed shortest turn from a1 to a2. Example in turns: a1 = 0.45 and a2 =
        /// -0.45 give a raw difference of -0.9, which is at least a half turn. f1 is moved down a
        /// full turn to -0.55, and the result is +0.1.
        /// </summary>
        public float AngleDiff(float a1, float a2)
        {
            float f1 = ClampAngle(a1);
            float f2 = ClampAngle(a2);
            float f_diff = f2 - f1;
            if (Mathf.Abs(f_diff) < RGame.DEGREES_180)
            {
                return f_diff;
            }
            else
            {
                if (f1 > f2)
                {
                    f1 -= RGame.DEGREES_360;
                }
                else
                {
                    f1 += RGame.DEGREES_360;
                }
                f_diff = f2 - f1;
                return f_diff;
            }
        }
        /// <summary>
        /// Counts the true entries and returns the count as text, so an empty array gives "0".
        /// </summary>
        public string BoolCount(bool[] b)
        {
            int count = 0;
            for (int i = 0; i < b.Length; i++)
            {
                if (b[i])
                {
                    count++;
                }
            }
            return count.ToString();
        }
        public string ToCaps(string s)
        {
            string new_s = s;
            return new_s.ToUpper();
        }
        /// <summary>
        /// Groups digits in threes with commas, zero-padding every group after the first. Example:
        /// 1002003 gives "1", then "002", then "003", i.e. "1,002,003". Values below 1000,
        /// including all negative values, go straight to ToString without commas.
        /// </summary>
        public string ConvertToScore(long i)
        {
            string s = string.Empty;
            if (i >= 1000000000)
            {
                s += ((i - (i % 1000000000)) / 1000000000).ToString();
                s += ",";
                s += PadThousandString(((i % 1000000000) - (i % 1000000)) / 1000000);
                s += ",";
                s += PadThousandString(((i % 1000000) - (i % 1000)) / 1000);
                s += ",";
                s += PadThousandString(i % 1000);
                return s;
            }
            if (i >= 1000000)
            {
                s += ((i - (i % 1000000)) / 1000000).ToString();
                s += ",";
                s += PadThousandString(((i % 1000000) - (i % 1000)) / 1000);
                s += ",";
                s += PadThousandString(i % 1000);
                return s;
            }
            if (i >= 1000)
            {
                s += ((i - (i % 1000)) / 1000).ToString();
                s += ",";
                s += PadThousandString(i % 1000);
                return s;
            }
            return i.ToString();
        }
        /// <summary>
        /// Pads a 0 to 999 group to three digits. Example: 7 gives "007" and 42 gives "042".
        /// </summary>
        public string PadThousandString(long i)
        {
            if (i >= 100)
            {
                return i.ToString();
            }
            if (i >= 10)
            {
                return "0" + i.ToString();
            }
            return "00" + i.ToString();
        }
        /// <summary>
        /// Strips the last extension characters, then everything up to the last '/'. Example:
        /// "Levels/world1.xml" becomes "Levels/world1" and then "world1". With no slash,
        /// LastIndexOf returns -1 and the whole remaining string is kept. A name shorter than
        /// extension makes Remove throw ArgumentOutOfRangeException.
        /// </summary>
        public string ExtractFileName(string file_name, int extension = 4)//extension is ".xml"
        {
            string s = file_name;
            s = s.Remove(s.Length - extension);
            int slash_idx = s.LastIndexOf('/');
            s = s.Substring(slash_idx + 1);
            return s;
        }
        /// <summary>
        /// Truncates to two decimals instead of rounding. Example: 12.5 gives t = 50 and the result
        /// "12.50". Negative input gives "-.--" unless neg is set, in which case the absolute value
        /// is formatted with a leading minus sign.
        /// </summary>
        public string ConvertFloatTo2Dec(float time, bool neg = false)
        {
            if (time < 0.0f)
            {
                if (neg)
                {
                    return "-" + ConvertFloatTo2Dec(-time);
                }
                else
                {
                    return "-.--";
                }
            }
            string s = ((int)time).ToString();
            float t = (time - (int)time) * 100.0f;
            int d = (int)t;
            s += "." + ((d < 10) ? "0" : string.Empty) + d.ToString();
            return s;
        }
        /// <summary>
        /// Treats the integer as hundredths. Example: 1234 gives "12.34" and 5 gives "0.05".
        /// </summary>
        public string ConvertIntTo2Dec(int time)
        {
            if (time < 0)
            {
                return "-.--";
            }
            int a = (time / 100);
            int b = time - (100 * a);
            string s = a.ToString();
            s += "." + ((b < 10) ? "0" : string.Empty) + b.ToString();
            return s;
        }
        public string HSBToString(Color c)
        {
            HSBColor hsbc = HSBColor.FromColor(c);
            // Each component goes through ConvertFloatTo2Dec with neg false, so a negative
            // component would print as "-.--".
            return ConvertFloatTo2Dec(hsbc.h) + ", " + ConvertFloatTo2Dec(hsbc.s) + ", " + ConvertFloatTo2Dec(hsbc.b);
        }

        public void SetCameraBGColor(Color c)
        {
            game_manager.camera_script.the_camera.backgroundColor = c;
        }
        /// <summary>
        /// Fills the caller's array in place, which needs at least 8 slots. The result is a square
        /// of half-width size with each corner cut back by bevel, wound counterclockwise in y-up
        /// coordinates starting at the lower-left.
        /// </summary>
        public void CVOctagonal(Vector2[] v, float size, float bevel)
        {
            v[0] = new Vector2(-size, -size + bevel);
            v[1] = new Vector2(-size + bevel, -size);
            v[2] = new Vector2(size - bevel, -size);
            v[3] = new Vector2(size, -size + bevel);
            v[4] = new Vector2(size, size - bevel);
            v[5] = new Vector2(size - bevel, size);
            v[6] = new Vector2(-size + bevel, size);
            v[7] = new Vector2(-size, size - bevel);
        }
        /// <summary>
        /// w and h are half extents, so the rectangle spans 2w by 2h around the origin. The array
        /// needs at least 4 slots.
        /// </summary>
        public void CVRectangle(Vector2[] v, float w, float h)
        {
            v[0] = new Vector2(-w, -h);
            v[1] = new Vector2(w, -h);
            v[2] = new Vector2(w, h);
            v[3] = new Vector2(-w, h);
        }
        public void CVDiamond(Vector2[] v, float w, float h)
        {
            v[0] = new Vector2(-w, 0);
            v[1] = new Vector2(0, -h);
            v[2] = new Vector2(w, 0);
            v[3] = new Vector2(0, h);
        }
        /// <summary>
        /// The popup scale grows with the amount and is capped. Example: 10 gems give 1.25 + 0.75 =
        /// 2.0, and 20 or more reach the maximum of 2.75.
        /// </summary>
        public void AddGemPopup(Vector2 pos, int amt, Color c)
        {
            float scale = 1.25f + Mathf.Min(1.5f, amt * 0.075f);
            pm_score.Create(amt.ToString(), pos, c, scale);
        }
        /// <summary>
        /// Destroys every live gem or star strictly within range of pos, comparing squared
        /// distances to avoid a square root. Each star collected this way also increments the
        /// explosion star mission counter.
        /// </summary>
        public void GetNearbyGems(Vector2 pos, float range)
        {
            Vector2 v2;
            float dist_squared;
            float range_squared = range * range;
            for (int i = 0; i < ItemManager.MAX_ITEMS; i++)
            {
                Item item = item_manager.item[i];
                if (item.alive)
                {
                    if ((item.type == ItemType.GEM) || (item.type == ItemType.STAR))
                    {
                        v2 = item.position - pos;
                        dist_squared = v2.sqrMagnitude;
                        if (dist_squared < range_squared)
                        {
                            item.Destroy(false);
                            if (item.type == ItemType.STAR)
                            {
                                mission_manager.m_collect_stars_exp++;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the active cat, if any, away from pos with a force that falls off linearly from
        /// full at the center to zero at the range edge.
        /// </summary>
        public void ExplodeActiveCat(Vector2 pos, float range, float force, float over)
        {
            // The range floor keeps the falloff division (range - dist) / range away from zero.
            range = Mathf.Max(range, 0.1f);
            force *= power_manager.exp_force;

            Vector2 v2;
            float dist_squared, dist, draw_force;
            float range_squared = range * range;
            if (active_cat > -1)
            {
                float f;
                Cat cat = cat_manager.cat[active_cat];
                if (cat.alive)
                {
                    v2 = cat.position - pos;
                    dist_squared = v2.sqrMagnitude;
                    if (dist_squared < range_squared)
                    {
                        dist = Mathf.Sqrt(dist_squared);
                        // Example: range 10 and distance 4 give f = 0.6, so 60% of the scaled
                        // force is applied.
                        f = (range - dist) / range;
                        draw_force = f * force * cat.exp_push;
                        // Dividing by a distance floored at 1 normalizes the direction only beyond
                        // one unit. Closer in, the push vector is shortened in proportion to the
                        // distance.
                        dist = Mathf.Max(1, dist);
                        v2.x = (v2.x / dist) * draw_force;
                        v2.y = (v2.y / dist) * draw_force;
                        // over controls how much existing velocity is cancelled first. Example:
                        // over 1 at the exact center (f = 1) zeroes the velocity, while f = 0.5
                        // halves it.
                        cat.body.LinearVelocity *= (1 - over * f);
                        cat.SendFlying(v2, false);//no smash, should not be entered anyway
                    }
                }
            }
        }
        /// <summary>
        /// Applies the same linear-falloff push as ExplodeActiveCat to items and props. Force is
        /// scaled by power_manager.exp_force and damage by exp_dmg. Damage falls off with f
        /// squared, so half the range gets a quarter of the damage.
        /// </summary>
        public void ExplodeObjects(Vector2 pos, float range, float force, float over, float damage = 0.0f, bool kitten = false)
        {
            range = Mathf.Max(range, 0.1f);
            damage *= power_manager.exp_dmg;
            force *= power_manager.exp_force;

            Vector2 v2;
            float dist_squared, dist, draw_force;
            float range_squared = range * range;
            float f;
            for (int i = 0; i < ItemManager.MAX_ITEMS; i++)
            {
                Item item = item_manager.item[i];
                if (item.alive)
                {
                    // Pegs are included even when stationary, but below they only take damage and
                    // are never pushed or slowed.
                    if (item.stationary == false || item.type == ItemType.PEG)
                    {
                        v2 = item.position - pos;
                        dist_squared = v2.sqrMagnitude;
                        if (dist_squared < range_squared)
                        {
                            dist = Mathf.Sqrt(dist_squared);
                            f = (range - dist) / range;
                            draw_force = f * force * item.exp_push;
                            dist = Mathf.Max(1, dist);
                            v2.x = (v2.x / dist) * draw_force;
                            v2.y = (v2.y / dist) * draw_force;
                            if (item.type != ItemType.PEG)
                            {
                                item.body.LinearVelocity *= (1 - over * f);
                                item.SendFlying(v2, 0.1f * draw_force, false);//no smash, should not be entered anyway
                            }
                            if (damage > 0.0f)
                            {
                                item.ApplyDamage(f * f * damage, f * f, false, kitten);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < PropManager.MAX_PROPS; i++)
            {
                Prop prop = prop_manager.prop[i];
                if (prop.alive)
                {
                    v2 = prop.position - pos;
                    dist_squared = v2.sqrMagnitude;
                    // Stationary props are skipped entirely and take neither push nor damage.
                    if (dist_squared < range_squared && prop.stationary == false)
                    {
                        dist = Mathf.Sqrt(dist_squared);
                        f = (range - dist) / range;
                        draw_force = f * force * prop.exp_push;
                        dist = Mathf.Max(1, dist);
                        v2.x = (v2.x / dist) * draw_force;
                        v2.y = (v2.y / dist) * draw_force;
                        prop.body.LinearVelocity *= (1 - over * f);
                        prop.SendFlying(v2, 0.1f * draw_force);//no smash, should not be entered anyway
                        if (damage > 0.0f)
                        {
                            prop.ApplyDamage(f * f * damage, f * f, v2);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Works like ExplodeObjects, but adds a sideways push perpendicular to the outward
        /// direction, so objects spiral as well as scatter. Unlike ExplodeObjects, force and damage
        /// are not multiplied by power_manager's explosion factors. Gems and stars are pulled
        /// toward the center instead of being pushed.
        /// </summary>
        public void ExplodeAndSwirlObjects(Vector2 pos, float range, float force_in, float force_side, float over, float damage = 0.0f)
        {
            range = Mathf.Max(range, 0.1f);

            Vector2 v2;
            float dist_squared, dist, draw_force;
            float range_squared = range * range;
            float f;
            Vector2 v2_side;
            float side_force;
            for (int i = 0; i < ItemManager.MAX_ITEMS; i++)
            {
                Item item = item_manager.item[i];
                if (item.alive)
                {
                    if (item.explodeable || item.type == ItemType.KITTEN)
                    {
                        if (item.stationary == false || item.type == ItemType.PEG)
                        {
                            v2 = item.position - pos;
                            dist_squared = v2.sqrMagnitude;
                            if (dist_squared < range_squared)
                            {
                                dist = Mathf.Sqrt(dist_squared);
                                f = (range - dist) / range;
                                draw_force = f * force_in * item.exp_push;
                                dist = Mathf.Max(1, dist);
                                v2.x = (v2.x / dist);
                                v2.y = (v2.y / dist);
                                // (y, -x) is the outward direction turned a quarter turn clockwise
                                // in y-up axes. Example: outward (1, 0) gives a side direction of
                                // (0, -1).
                                v2_side.x = v2.y;
                                v2_side.y = -v2.x;
                                v2.x = v2.x * draw_force;
                                v2.y = v2.y * draw_force;
                                side_force = f * force_side * item.exp_push;
                                v2_side.x *= side_force;
                                v2_side.y *= side_force;
                                if (item.type != ItemType.PEG)
                                {
                                    item.body.LinearVelocity *= (1 - over * f);
                                    item.SendFlying((v2 + v2_side), 0.25f * draw_force, false);//no smash, should not be entered anyway
                                }
                                if (damage > 0.0f)
                                {
                                    item.ApplyDamage(f * f * damage, f * f, false, false);
                                }
                            }
                            // Items hit by the blast skip the gem handling below. Explodeable
                            // items that are stationary and are not pegs fall through to it
                            // instead.
                            continue;
                        }
                    }
                    if (item.type == ItemType.GEM || item.type == ItemType.STAR)
                    {
                        v2 = pos - item_manager.item[i].position;
                        dist_squared = v2.sqrMagnitude;
                        // Gems within a squared distance of 5 are collected outright. Beyond that,
                        // up to 0.6 of the squared range (about 0.77 of the radius), they move
                        // inward each frame at (range - dist) * 1.5 units per second of frame
                        // time.
                        if (dist_squared < 5f)
                        {
                            item_manager.item[i].Destroy(false);
                        }
                        else if (dist_squared < range_squared * 0.6f)
                        {
                            dist = Mathf.Sqrt(dist_squared);
                            v2 /= dist;
                            v2 *= ((range - dist) * 1.5f) * RGame.FRAMETIME_ACTUAL;
                            item_manager.item[i].SetPosition(item_manager.item[i].position + v2);
                        }
                    }
                }
            }
            for (int i = 0; i < PropManager.MAX_PROPS; i++)
            {
                Prop prop = prop_manager.prop[i];
                if (prop.alive)
                {
                    v2 = prop.position - pos;
                    dist_squared = v2.sqrMagnitude;
                    if (dist_squared < range_squared && prop.stationary == false)
                    {
                        dist = Mathf.Sqrt(dist_squared);
                        f = (range - dist) / range;
                        draw_force = f * force_in * prop.exp_push;
                        dist = Mathf.Max(1, dist);
                        v2.x = (v2.x / dist);
                        v2.y = (v2.y / dist);
                        v2_side.x = v2.y;
                        v2_side.y = -v2.x;
                        v2.x = v2.x * draw_force;
                        v2.y = v2.y * draw_force;
                        side_force = f * force_side * prop.exp_push;
                        v2_side.x *= side_force;
                        v2_side.y *= side_force;
                        prop.body.LinearVelocity *= (1 - over * f);
                        prop.SendFlying((v2 + v2_side), 0.25f * draw_force);//no smash, should not be entered anyway
                        if (damage > 0.0f)
                        {
                            prop.ApplyDamage(f * f * damage, f * f, v2);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// An obj_type of 2 marks a cat, as the cat_manager lookups in the methods below show.
        /// </summary>
        public bool IsACat(PhysicsUserData pud)
        {
            return pud.obj_type == 2;
        }
        public bool IsSnowLeopard(PhysicsUserData pud)
        {
            // The && short-circuit keeps obj_num from indexing the cat array unless the object
            // really is a cat.
            return ((pud.obj_type == 2) && (cat_manager.cat[pud.obj_num].type == CatType.SNOW_LEOPARD));
        }
        /// <summary>
        /// Counts kittens and cages among items as cat-like, in addition to actual cats.
        /// </summary>
        public bool IsACatAll(PhysicsUserData pud)
        {
            if (pud.obj_type == 2)
            {
                return true;
            }
            if ((pud.obj_type == 1) && (item_manager.item[pud.obj_num].type == ItemType.KITTEN))
            {
                return true;
            }
            if ((pud.obj_type == 1) && (item_manager.item[pud.obj_num].type == ItemType.CAGE))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads smashing_power from the prop, item or cat that the user data points to. An unknown
        /// obj_type returns a neutral 1.
        /// </summary>
        public float GetSmashFromPUD(PhysicsUserData pud)
        {
            switch (pud.obj_type)
            {
                case 0:
                    return prop_manager.prop[pud.obj_num].smashing_power;
                case 1:
                    return item_manager.item[pud.obj_num].smashing_power;
                case 2:
                    return cat_manager.cat[pud.obj_num].smashing_power;
            }
            return 1f;
        }
        public bool NonMatchingFiltersPUD(LevelFilter filter, PhysicsUserData pud)
        {
            // An unknown obj_type is treated as NORMAL.
            LevelFilter f2 = LevelFilter.NORMAL;
            switch (pud.obj_type)
            {
                case 0:
                    f2 = prop_manager.prop[pud.obj_num].filter;
                    break;
                case 1:
                    f2 = item_manager.item[pud.obj_num].filter;
                    break;
                case 2:
                    f2 = cat_manager.cat[pud.obj_num].filter;
                    break;
            }

            return NonMatchingFilters(filter, f2);
        }
        /// <summary>
        /// Returns true exactly when one of the two filters is CHALLENGE and the other is not.
        /// Every non-CHALLENGE filter is treated as matching every other non-CHALLENGE filter.
        /// </summary>
        public bool NonMatchingFilters(LevelFilter lf1, LevelFilter lf2)
        {
            if (lf1 == LevelFilter.CHALLENGE)
            {
                if (lf2 == LevelFilter.CHALLENGE)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (lf2 == LevelFilter.CHALLENGE)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Draws live gems and stars within 18 units toward pos without collecting them. Each
        /// frame's step is scaled by FRAMETIME_ACTUAL.
        /// </summary>
        public void PullNearbyGems(Vector2 pos)
        {
            Vector2 v2;
            float dist_squared, dist;
            float range = 18f;
            for (int i = 0; i < ItemManager.MAX_ITEMS; i++)
            {
                if (item_manager.item[i].alive)
                {
                    if ((item_manager.item[i].type == ItemType.GEM) || (item_manager.item[i].type == ItemType.STAR))
                    {
                        v2 = pos - item_manager.item[i].position;
                        dist_squared = v2.sqrMagnitude;
                        if (dist_squared < (range * range))
                        {
                            dist = Mathf.Sqrt(dist_squared);
                            v2 /= dist;
                            // Example: at a distance of 18 the speed is (20 - 18) * 4 = 8 units
                            // per second, while at a distance of 2 it is 72.
                            v2 *= ((range + 2f - dist) * 4f) * RGame.FRAMETIME_ACTUAL;//shrinks when closer
                            item_manager.item[i].SetPosition(item_manager.item[i].position + v2);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles an object touching the level border. Props and ordinary items are destroyed with
        /// true and kittens with false. A cage loses the level. A cat either wraps across x when
        /// cat_bg is set or is destroyed.
        /// </summary>
        public void BorderCollidePUD(PhysicsUserData pud)
        {
            switch (pud.obj_type)
            {
                case 0:
                    prop_manager.prop[pud.obj_num].Destroy(true);
                    break;
                case 1:
                    if (item_manager.item[pud.obj_num].type == ItemType.CAGE)
                    {
                        // The sub_state guard makes the loss fire only once, even if the cage
                        // touches the border again in later contacts.
                        if (sub_state != 8)
                        {
                            ks_sub_type = item_manager.item[pud.obj_num].sub_type;//cage phrase index
                            micro_state = 7;
                            won_level = false;
                            pause_state = 0;
                            pause_timer = 0.0f;
                            if (mode_speed_run)
                            {
                                FinishDashLost();
                            }
                            else
                            {
                                FinishLevelLost();
                            }
                            sub_state = 8;//gameover, controls won't react or anything
                        }
                    }
                    else if (item_manager.item[pud.obj_num].type == ItemType.KITTEN)
                    {
                        item_manager.item[pud.obj_num].Destroy(false);
                    }
                    else
                    {
                        item_manager.item[pud.obj_num].Destroy(true);
                    }
                    break;
                case 2:
                    if (cat_bg)
                    {
                        Vector2 pos = cat_manager.cat[pud.obj_num].position;
                        // Mirrors x and repositions only when the mirrored x is negative, meaning
                        // the cat left on the positive side. A cat leaving on the negative side
                        // stays where it is.
                        pos.x *= -1;
                        if (pos.x < 0)
                        {
                            cat_manager.cat[pud.obj_num].SetPosition(pos);
                        }
                    }
                    else
                    {
                        cat_manager.cat[pud.obj_num].Destroy(false);
                    }
                    break;
            }
        }
        /// <summary>
        /// Bounces an object away from pos. Its velocity is first damped by bounce_ratio, then an
        /// impulse of str scaled by toss_push is applied along the outward direction, plus a random
        /// spin between -str and +str. Only obj_type 0 to 2 set p, which the shared code after the
        /// switch requires.
        /// </summary>
        public void BouncePUD(PhysicsUserData pud, Vector2 pos, float str, float bounce_ratio = 0.75f, bool bumper = false)
        {
            Vector2 v2 = Vector2.zero;
            PhysObj p = null;
            switch (pud.obj_type)
            {
                case 0:
                    p = prop_manager.prop[pud.obj_num];
                    break;
                case 1:
                    p = item_manager.item[pud.obj_num];
                    break;
                case 2:
                    p = cat_manager.cat[pud.obj_num];
                    // The 0.04 bump_timer debounces cats, so further bounces on the same cat
                    // return early until the timer runs out.
                    if (cat_manager.cat[pud.obj_num].bump_timer > 0.0f)
                    {
                        return;
                    }
                    cat_manager.cat[pud.obj_num].bump_timer = 0.04f;
                    // A bumper hit counts toward the mission and achievement 6 only while the cat
                    // is already flying. The check has to come before ResetFlyTimer, which runs
                    // below.
                    if ((cat_manager.cat[pud.obj_num].fly_timer > 0.0f) && (bumper))
                    {
                        mission_manager.m_hit_bumper++;
                        achieve_manager.AchieveAdd(6);
                    }
                    cat_manager.cat[pud.obj_num].SetFlyingPhysics();
                    cat_manager.cat[pud.obj_num].ResetFlyTimer();
                    break;
            }
            v2 = p.position - pos;
            v2.Normalize();
            str *= p.toss_push;
            p.body.LinearVelocity *= bounce_ratio;
            p.ApplyImpulse(v2 * str);
            p.ApplySpin(str * UnityEngine.Random.Range(-1f, 1f));
        }
    }
}
