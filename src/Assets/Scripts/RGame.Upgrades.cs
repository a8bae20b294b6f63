/*
 * Runs the upgrades screen, the pause menu, the tutorial popup and the rotating help hint as
 * per-frame state machines on the shared RGame object. UpgradesUpdate advances sub_state each
 * frame. It builds the header and one column, turns taps into gem purchases or item toggles, eases
 * column scrolling, and hands off to popups, the store or a fading exit. PauseMenu runs its own
 * pause_state machine and can open the upgrades screen by storing back_game_state and
 * back_sub_state, which the upgrades exit state later restores. Columns live as UI elements in
 * ui_manager[1], so a column switch waits for AllColumnsGone before ShowThisColumn builds the next
 * one.
 */
namespace Ralvelia
{
    using System;
    using UnityEngine;

    public partial class RGame
    {
        /// <summary>
        /// Called once per frame while the upgrades screen is active. What it does depends on
        /// sub_state, and the shared tail after the switch (power flash decay, MenuUpdate, the
        /// paused filter) runs in every state.
        /// </summary>
        public void UpgradesUpdate()
        {
            // Mouse selection is refreshed here only in the interactive state; the popup states
            // call PopupMouseSelectUpdate instead.
            if (this.sub_state == 1)
            {
                this.MouseSelectUpdate();
            }
            Vector2 pos = SCREEN_CENTER;
            // state_timer advances by the real frame time and is reset by the states that time a
            // fade or delay (3, 31, 60).
            this.state_timer += FRAMETIME_ACTUAL;
            // Scratch values for the cases below; each one is only meaningful inside the case that
            // assigns it.
            int item;
            int modCost;
            int slotCost;
            int buyIndex;
            int powerIndex;
            int powerCost;
            float fling;
            float flingDist;
            float goal;
            int iapIndex;
            switch (this.sub_state)
            {
                // Entry state, run once: builds the header and the active column, opens scrolling
                // and resets every column's scroll.
                case 0:
                    this.MouseSelectReset();
                    this.achieve_manager.UpdateAchievementTypes();
                    this.ui_manager[1].CreateUIElement(pos, 5000, UIElementType.UPGRADES_HEADER);
                    pos.y = UI_TOP + 100f;
                    // ShowThisColumn resets column_expanded for this column to -1, so the forced
                    // expansion below must come after this call.
                    this.ShowThisColumn(this.active_column);
                    // With arc_extend_force set, row 0 of the active column starts expanded; the
                    // flag is cleared on exit in state 3.
                    if (this.arc_extend_force)
                    {
                        this.column_expanded[this.active_column] = 0;
                    }
                    this.sub_state = 1;
                    this.screen_can_scroll = true;
                    // Scroll offsets and goals for all six columns start at 0 each time the screen
                    // is entered.
                    for (int col = 0; col < 6; col++)
                    {
                        this.column_upgrades_goal[col] = 0f;
                        this.column_upgrades_offset[col] = 0f;
                    }
                    break;

                // Interactive state. menu_selection is tested in a fixed order: 98 acts on the
                // expanded row, then 1999, 99, 97, 96, 95, 90–92 and 500 are specific buttons, any
                // other value of 100 or more picks a column, and smaller values pick a row.
                // Because 500 and 1999 are also 100 or more, their tests must stay ahead of the
                // column test.
                case 1:
                    // A completed press with a valid selection takes the frame; otherwise the
                    // frame may go to drag scrolling.
                    if (this.InputPressComplete(99) && (this.menu_selection > -1))
                    {
                        // 98 acts on whatever row is expanded in the active column; item is that
                        // row index, and each column maps it to its own kind of item.
                        if (this.menu_selection == 98)
                        {
                            item = this.column_expanded[this.active_column];
                            switch (this.active_column)
                            {
                                // Costume column: an owned costume is only applied, while an
                                // unowned one is bought if the total gem count covers its cost.
                                case 1:
                                    if (this.costume_manager.bought[item])
                                    {
                                        this.audio.PlayCue(124, 0.8f, 0f, false);
                                        this.audio.PlayCue(136, 1f, 0f, false);
                                        // This is the same EnableItem call with false that follows
                                        // a purchase; only one save-priority point is added
                                        // because nothing was bought.
                                        this.costume_manager.EnableItem(item, false);
                                        this.save_priority_total++;
                                    }
                                    else
                                    {
                                        this.FlurryLogEvent("BUY_COSTUME_ATTEMPT", "costume", ((CostumeType) item).ToString());
                                        // On success the item is marked bought, applied and then
                                        // paid for, all in one frame, so the bought flag and the
                                        // gem total change together.
                                        if (this.TotalGemsEnough(this.costume_manager.cost[item]))
                                        {
                                            this.audio.PlayCue(136, 1f, 0f, false);
                                            this.audio.PlayCue(139, 1f, 0f, false);
                                            this.save_priority_total += 5;
                                            this.costume_manager.bought[item] = true;
                                            this.costume_manager.EnableItem(item, false);
                                            this.TotalGemsSpend(this.costume_manager.cost[item]);
                                            this.gems_flash = 1f;
                                            this.achieve_manager.AchieveAdd(14);
                                        }
                                        else
                                        {
                                            this.FlurryLogEvent("NOT_ENOUGH_UPGRADES", "what", "BUY_COSTUME");
                                            this.audio.PlayCue(138, 1f, 0f, false);
                                            // Without enough gems a popup carrying the cost opens,
                                            // and sub_state 20 then handles its buttons.
                                            this.ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_NOT_ENOUGH, string.Empty, string.Empty, this.costume_manager.cost[item]);
                                            this.sub_state = 20;
                                        }
                                    }
                                    break;

                                // Cat column: the price is unlock_gems, halved with integer
                                // division in old_school_mode (for example 301 becomes 150). The
                                // same expression feeds the check, the spend and the popup, so all
                                // three use one figure.
                                case 2:
                                    this.FlurryLogEvent("BUY_CAT_UPGRADE_ATTEMPT", "cat", ((CatType) item).ToString());
                                    if (this.TotalGemsEnough(this.unlock_manager.unlock_gems[item] / (!this.old_school_mode ? 1 : 2)))
                                    {
                                        this.audio.PlayCue(141, 1f, 0f, false);
                                        this.save_priority_total += 5;
                                        this.unlock_manager.unlock_complete[item] = true;
                                        this.TotalGemsSpend(this.unlock_manager.unlock_gems[item] / (!this.old_school_mode ? 1 : 2));
                                        this.gems_flash = 1f;
                                        this.achieve_manager.AchieveVariety(22, item);
                                    }
                                    else
                                    {
                                        this.FlurryLogEvent("NOT_ENOUGH_UPGRADES", "what", "CAT_UPGRADES");
                                        this.audio.PlayCue(138, 1f, 0f, false);
                                        // Without show_wlm_store only a bottom message appears and
                                        // the screen stays in state 1; with it, a popup opens and
                                        // state 20 takes over.
                                        if (!this.show_wlm_store)
                                        {
                                            this.ShowSimpleMessageBottom("NOT ENOUGH GEMS TO UPGRADE", 650, 5f);
                                        }
                                        else
                                        {
                                            this.ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_NOT_ENOUGH, "UPGRADE THIS CAT", string.Empty, this.unlock_manager.unlock_gems[item] / (!this.old_school_mode ? 1 : 2));
                                            this.sub_state = 20;
                                        }
                                    }
                                    break;

                                // Modifier column: rows 0–6 are boosts, and rows 7 and up are
                                // extra boost slots.
                                case 3:
                                    if (item < 7)
                                    {
                                        // An owned boost is toggled on or off; an unowned one is
                                        // bought, and MaybeEnableMod is then asked whether to
                                        // switch it on.
                                        if (this.power_manager.mods_bought[item])
                                        {
                                            this.power_manager.EnableDisableMod(item);
                                            this.save_priority_total++;
                                        }
                                        else
                                        {
                                            this.FlurryLogEvent("BUY_BOOST_ATTEMPT", "boost", ((ModifierType) item).ToString());
                                            // ModifierCost is read once, so the check, the spend
                                            // and the popup all use the same value.
                                            modCost = this.ModifierCost(item);
                                            if (this.TotalGemsEnough(modCost))
                                            {
                                                this.audio.PlayCue(124, 1f, 0f, false);
                                                this.audio.PlayCue(141, 0.5f, 0f, false);
                                                this.save_priority_total += 5;
                                                this.power_manager.mods_bought[item] = true;
                                                this.TotalGemsSpend(modCost);
                                                this.gems_flash = 1f;
                                                this.power_manager.MaybeEnableMod(item);
                                                this.achieve_manager.AchieveVariety(16, item);
                                            }
                                            else
                                            {
                                                this.FlurryLogEvent("NOT_ENOUGH_UPGRADES", "what", "BOOST_UNLOCK");
                                                this.audio.PlayCue(138, 1f, 0f, false);
                                                if (!this.show_wlm_store)
                                                {
                                                    this.ShowSimpleMessageBottom("NOT ENOUGH GEMS TO UNLOCK BOOST", 650, 5f);
                                                }
                                                else
                                                {
                                                    this.ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_NOT_ENOUGH, string.Empty, string.Empty, modCost);
                                                    this.sub_state = 20;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Slot prices rise with the row: row 7 costs 10000, row 8
                                        // costs 15000 and any later row 20000.
                                        switch (item)
                                        {
                                            case 7:
                                                slotCost = 10000;
                                                break;

                                            case 8:
                                                slotCost = 15000;
                                                break;

                                            default:
                                                slotCost = 20000;
                                                break;
                                        }
                                        string str = "BUY_SLOTS_ATTEMPT";
                                        string key = "slots";
                                        // The logged slot number is the row minus 5, so row 7 is
                                        // recorded as 2, row 8 as 3 and row 9 as 4.
                                        int slotNum = item - 5;
                                        this.FlurryLogEvent(str, key, slotNum.ToString());
                                        if (this.TotalGemsEnough(slotCost))
                                        {
                                            this.audio.PlayCue(139, 1f, 0f, false);
                                            this.audio.PlayCue(141, 1f, 0f, false);
                                            this.save_priority_total += 5;
                                            // Each row sets its own bought flag, then
                                            // UpdateModSlots runs before the gems are spent.
                                            switch (item)
                                            {
                                                case 7:
                                                    this.power_manager.slot2_bought = true;
                                                    break;

                                                case 8:
                                                    this.power_manager.slot3_bought = true;
                                                    break;

                                                case 9:
                                                    this.power_manager.slot4_bought = true;
                                                    break;
                                            }
                                            this.UpdateModSlots();
                                            this.TotalGemsSpend(slotCost);
                                            this.gems_flash = 1f;
                                        }
                                        else
                                        {
                                            this.FlurryLogEvent("NOT_ENOUGH_UPGRADES", "what", "SLOT_UPGRADES");
                                            this.audio.PlayCue(138, 1f, 0f, false);
                                            this.ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_NOT_ENOUGH, "UPGRADE THE BOOST COUNT", string.Empty, slotCost);
                                            this.sub_state = 20;
                                        }
                                    }
                                    break;

                                // Rows are offset by 3 before the power arrays are indexed: row 3
                                // maps to power 0 and row 4 to power 1. The 90–92 buttons below
                                // use the expanded row directly, without this offset.
                                case 4:
                                    item -= 3;
                                    this.FlurryLogEvent("BUY_POWER_UPGRADES", "power", ((PowerType) item).ToString());
                                    if (this.TotalGemsEnough(this.power_manager.pows_cost[item]))
                                    {
                                        this.audio.PlayCue(139, 1f, 0f, false);
                                        this.audio.PlayCue(141, 1f, 0f, false);
                                        this.save_priority_total += 5;
                                        this.power_manager.pows_upgraded[item] = true;
                                        this.TotalGemsSpend(this.power_manager.pows_cost[item]);
                                        this.gems_flash = 1f;
                                        this.achieve_manager.AchieveVariety(20, item);
                                    }
                                    else
                                    {
                                        this.FlurryLogEvent("NOT_ENOUGH_UPGRADES", "what", "UPGRADE_POWERS");
                                        this.audio.PlayCue(138, 1f, 0f, false);
                                        this.ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_NOT_ENOUGH, "UPGRADE THIS POWER", string.Empty, this.power_manager.pows_cost[item]);
                                        this.sub_state = 20;
                                    }
                                    break;
                            }
                        }
                        else if (this.menu_selection == 1999)
                        {
                            // 1999 logs the current glasses, hat and body textures, then plays the
                            // poke animation on cat_anim_ui[6].
                            this.FlurryLogEvent("POKE_COSTUME", "glasses", ((AtlasIndex0) this.costume_manager.glasses_tex).ToString(), "hat", ((AtlasIndex0) this.costume_manager.hat_tex).ToString(), "body", ((AtlasIndex0) this.costume_manager.neck_tex).ToString());
                            this.cat_anim_ui[6].PlayPokeAnim();
                        }
                        else if (this.menu_selection == 99)
                        {
                            // 99 leaves the screen. All layer-1 UI is destroyed and costumes are
                            // re-applied through EnableItems, then state 3 fades out over one
                            // second before the game state changes.
                            this.sub_state = 3;
                            this.state_timer = 0f;
                            this.ui_manager[1].DestroyAll();
                            this.costume_manager.EnableItems();
                            this.audio.PlayCue(124, 1f, 0f, false);
                        }
                        else if (this.menu_selection == 97)
                        {
                            // 97 opens the info popup for the active column, built from its header
                            // name and its two info strings.
                            this.ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_INFO, this.column_header_names[this.active_column], this.column_info1[this.active_column], this.column_info2[this.active_column]);
                            this.sub_state = 20;
                            this.audio.PlayCue(124, 1f, 0f, false);
                            this.audio.PlayCue(137, 1f, 0f, false);
                        }
                        else if (this.menu_selection == 96)
                        {
                            // 96 opens the store. StoreUpdate runs once here and then every frame
                            // in state 30 until store_active turns false.
                            this.StoreUpdate();
                            this.sub_state = 30;
                            this.audio.PlayCue(124, 1f, 0f, false);
                        }
                        else if (this.menu_selection == 95)
                        {
                            // 95 only plays a sound.
                            this.audio.PlayCue(124, 1f, 0f, false);
                        }
                        else if ((this.menu_selection == 90) || (this.menu_selection == 91) || (this.menu_selection == 92))
                        {
                            // Buttons 90, 91 and 92 select amount tiers 0, 1 and 2, which index
                            // buy_power_amt and buy_power_cost. The power type is the expanded
                            // row, so button 91 with row 2 expanded adds buy_power_amt[1] of power
                            // 2 for buy_power_cost[1] gems.
                            buyIndex = this.menu_selection - 90;
                            powerIndex = this.column_expanded[this.active_column];
                            powerCost = this.power_manager.buy_power_cost[buyIndex];
                            this.FlurryLogEvent("BUY_POWERS", "power", ((PowerType) powerIndex).ToString(), "amt", this.power_manager.buy_power_amt[buyIndex].ToString());
                            if (this.TotalGemsEnough(powerCost))
                            {
                                this.audio.PlayCue(139, 1f, 0f, false);
                                this.audio.PlayCue(119, 1f, 0f, false);
                                this.save_priority_total += 2;
                                this.PowerAdd(this.power_manager.buy_power_amt[buyIndex], (PowerType) powerIndex);
                                this.TotalGemsSpend(powerCost);
                                this.gems_flash = 1f;
                                // This power's flash is set to 1 and fades in the shared tail,
                                // whose decay loop covers indices 0–2 only.
                                this.power_flash[powerIndex] = 1f;
                            }
                            else
                            {
                                this.FlurryLogEvent("NOT_ENOUGH_UPGRADES", "what", "BUY_POWERS");
                                this.audio.PlayCue(138, 1f, 0f, false);
                                this.ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_NOT_ENOUGH, "GET MORE OF THIS POWER", string.Empty, powerCost);
                                this.sub_state = 20;
                            }
                        }
                        else if (this.menu_selection == 500)
                        {
                            // 500 opens the not-yet popup, handled in state 60, unless column 3 is
                            // active, in which case nothing happens.
                            if (this.active_column != 3)
                            {
                                this.audio.PlayCue(124, 1f, 0f, false);
                                this.audio.PlayCue(154, 0.9f, 0.15f, false);
                                this.ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_NOT_YET, "NOT YET AVAILABLE", string.Empty, this.active_column);
                                this.sub_state = 60;
                                this.state_timer = 0f;
                            }
                        }
                        else if (this.menu_selection >= 100)
                        {
                            this.audio.PlayCue(124, 1f, 0f, false);
                            this.audio.PlayCue(154, 0.9f, 0.15f, false);
                            this.active_column = this.menu_selection - 100;
                            this.HideAllColumns();
                            this.sub_state = 10;
                            this.state_timer = 0f;
                        }
                        else if (this.active_column < 5)
                        {
                            // Tapping the expanded row collapses it to -1, and tapping another row
                            // expands that row. Both paths reset column_expand_anim to 0 so the
                            // change animates from the start.
                            if (this.column_expanded[this.active_column] == this.menu_selection)
                            {
                                this.column_expanded[this.active_column] = -1;
                                if (this.active_column == 1)
                                {
                                    // In the costume column EnableItems runs first. On expand, the
                                    // tapped item is then applied with the flag true, unlike the
                                    // false used when an item is bought or chosen with 98.
                                    this.costume_manager.EnableItems();
                                }
                                this.column_expand_anim[this.active_column] = 0f;
                                this.audio.PlayCue(130, 1f, 0f, false);
                            }
                            else
                            {
                                this.column_expanded[this.active_column] = this.menu_selection;
                                if (this.active_column == 1)
                                {
                                    this.costume_manager.EnableItems();
                                    this.costume_manager.EnableItem(this.menu_selection, true);
                                }
                                this.column_expand_anim[this.active_column] = 0f;
                                this.audio.PlayCue(129, 1f, 0f, false);
                            }
                        }
                    }
                    else if (this.scrolling && this.scroll_vertical)
                    {
                        this.last_diff5 = this.last_diff4;
                        this.last_diff4 = this.last_diff3;
                        this.last_diff3 = this.last_diff2;
                        this.last_diff2 = this.last_diff;
                        // mouse_down_ui was moved to the pointer last frame, so this is one
                        // frame's vertical delta (positive when the pointer moved up). While
                        // dragging, the offset follows it directly.
                        this.last_diff = this.mouse_down_ui.y - this.mouse_position_ui.y;
                        this.column_upgrades_offset[this.active_column] += this.last_diff;
                        this.mouse_down_ui = this.mouse_position_ui;
                        // On release the fling skips last_diff, the release frame's own delta, and
                        // uses the four older deltas.
                        if (this.mouse_up || this.touch_up)
                        {
                            // The sign of their sum sets the direction: a negative sum takes the
                            // most negative delta, otherwise the most positive one. At 30 fps only
                            // last_diff3 and last_diff5 are used, and halved.
                            if (((this.last_diff2 + this.last_diff3) + this.last_diff4) + this.last_diff5 < 0f)
                            {
                                if (UnityManager.fps30)
                                {
                                    fling = 0.5f * Mathf.Min(this.last_diff3, this.last_diff5);
                                }
                                else
                                {
                                    fling = Mathf.Min(new float[] { this.last_diff2, this.last_diff3, this.last_diff4, this.last_diff5 });
                                }
                            }
                            else if (UnityManager.fps30)
                            {
                                fling = 0.5f * Mathf.Max(this.last_diff3, this.last_diff5);
                            }
                            else
                            {
                                fling = Mathf.Max(new float[] { this.last_diff2, this.last_diff3, this.last_diff4, this.last_diff5 });
                            }
                            // The fling is multiplied by half its own size, kept between 2 and
                            // SCROLL_UI_DIST, so the distance grows about with its square. For
                            // example fling 10 gives 10 × 5 = 50 when SCROLL_UI_DIST is 5 or more,
                            // and fling 2 gives 2 × 2 = 4.
                            flingDist = fling * Mathf.Min(Mathf.Max(2f, Mathf.Abs(fling * 0.5f)), SCROLL_UI_DIST);
                            goal = this.column_upgrades_offset[this.active_column] + flingDist;
                            // Only the goal is clamped to the column's scroll range; the offset
                            // can pass the range during a drag and is then eased back.
                            this.column_upgrades_goal[this.active_column] = Mathf.Clamp(goal, 0f, this.COLUMN_SCROLL_MAX[this.active_column]);
                        }
                    }
                    // Every column except the one being dragged moves its offset toward its goal
                    // by a (1 − SCROLL_FADE) share of the gap each frame, an exponential approach.
                    // The drawn position is column_upgrades_view, the offset passed through
                    // SoftClamp with the range 0 to COLUMN_SCROLL_MAX.
                    for (int col = 0; col < 6; col++)
                    {
                        if (!this.scrolling || (col != this.active_column))
                        {
                            this.column_upgrades_offset[col] = (this.column_upgrades_offset[col] * SCROLL_FADE) + (this.column_upgrades_goal[col] * (1f - SCROLL_FADE));
                        }
                        this.column_upgrades_view[col] = this.SoftClamp(this.column_upgrades_offset[col], 0f, this.COLUMN_SCROLL_MAX[col]);
                    }
                    break;

                // State 2 does nothing here, though the shared tail still runs.
                case 2:
                    break;

                // Exit fade: overbrighten rises from 0 to 1 over one second of state_timer.
                case 3:
                    this.overbrighten = this.state_timer / 1f;
                    if ((this.state_timer > 1f))
                    {
                        this.arc_extend_force = false;
                        // After the fade the game is saved, the forced expansion is cleared and
                        // control goes back to back_game_state.
                        this.MaybeSaveToDevice(1);
                        this.next_game_state = this.back_game_state;
                        this.DestroyAllUIParticles();
                        // Any target other than gameplay starts at sub_state 0. Returning to
                        // gameplay resumes back_sub_state, which PauseMenu stores when it opens
                        // this screen, and when that value is 1, back_level_num is restored too.
                        if ((this.back_game_state != GameState.GS_GAMEPLAY))
                        {
                            this.sub_state = 0;
                        }
                        else
                        {
                            this.sub_state = this.back_sub_state;
                            // When pause_tutorial is set, hide_game_ui is cleared on the way back.
                            if (this.pause_tutorial)
                            {
                                this.hide_game_ui = false;
                            }
                            if ((this.sub_state == 1))
                            {
                                this.level_num = this.back_level_num;
                            }
                        }
                        this.screen_can_scroll = false;
                    }
                    break;

                // Waits until the elements destroyed by HideAllColumns are gone before building
                // the new column, so the old and new columns are not alive together.
                case 10:
                    if (this.AllColumnsGone())
                    {
                        this.ShowThisColumn(this.active_column);
                        this.audio.PlayCue(155, 0.9f, 0.15f, false);
                        this.sub_state = 1;
                    }
                    break;

                // Popup state for the info and not-enough popups; input comes through
                // PopupMouseSelectUpdate with selections of 1000 and up.
                case 20:
                    this.PopupMouseSelectUpdate();
                    if (this.InputPressComplete(1000))
                    {
                        switch (this.menu_selection)
                        {
                            // 1000 closes either popup, and state 21 waits until both types are
                            // gone before returning to state 1.
                            case 1000:
                                this.ui_manager[1].DestroyType(UIElementType.POPUP_INFO);
                                this.ui_manager[1].DestroyType(UIElementType.POPUP_NOT_ENOUGH);
                                this.sub_state = 21;
                                this.audio.PlayCue(124, 1f, 0f, false);
                                this.audio.PlayCue(156, 1f, 0f, false);
                                break;

                            // 1001 closes the not-enough popup and, after 0.3 s in state 31, runs
                            // the store in state 30.
                            case 1001:
                                this.ui_manager[1].DestroyType(UIElementType.POPUP_NOT_ENOUGH);
                                this.sub_state = 31;
                                this.state_timer = 0f;
                                this.audio.PlayCue(124, 1f, 0f, false);
                                this.audio.PlayCue(156, 1f, 0f, false);
                                break;

                            // 1020–1022 map to purchase indices 0–2. If TryToBuySomething returns
                            // true, state 43 waits for the transaction; otherwise the popup stays
                            // open in state 20.
                            case 1020:
                            case 1021:
                            case 1022:
                                iapIndex = this.menu_selection - 1020;
                                this.FlurryLogEvent("STORE_START_PURCHASE", "type", ((IAPType) iapIndex).ToString(), "where", "NOT_ENOUGH_UPGRADES");
                                if (this.TryToBuySomething(0 + iapIndex))
                                {
                                    this.sub_state = 43;
                                }
                                this.audio.PlayCue(124, 1f, 0f, false);
                                break;
                        }
                    }
                    break;

                case 21:
                    if (!this.ui_manager[1].TypeAlive(UIElementType.POPUP_INFO) && !this.ui_manager[1].TypeAlive(UIElementType.POPUP_NOT_ENOUGH))
                    {
                        this.sub_state = 1;
                    }
                    break;

                // Store state: runs StoreUpdate until store_active turns false, then returns to
                // the column view.
                case 30:
                    this.StoreUpdate();
                    if (!this.store_active)
                    {
                        this.sub_state = 1;
                    }
                    break;

                // Holds for 0.3 s of state_timer before the store starts.
                case 31:
                    if (this.state_timer > 0.3f)
                    {
                        this.sub_state = 30;
                    }
                    break;

                // Waits for a purchase started from the not-enough popup. Success closes the popup
                // and returns to state 1; failure goes back to state 20 with the popup still open.
                case 43:
                    if (this.WaitForTransaction())
                    {
                        if (this.store_purchase_succeeded)
                        {
                            this.ui_manager[1].DestroyType(UIElementType.POPUP_NOT_ENOUGH);
                            this.audio.PlayCue(156, 1f, 0f, false);
                            this.sub_state = 1;
                        }
                        else
                        {
                            this.sub_state = 20;
                        }
                    }
                    break;

                // Same as state 43, but for the not-yet popup, falling back to state 60 on
                // failure.
                case 44:
                    if (this.WaitForTransaction())
                    {
                        if (this.store_purchase_succeeded)
                        {
                            this.ui_manager[1].DestroyType(UIElementType.POPUP_NOT_YET);
                            this.audio.PlayCue(156, 1f, 0f, false);
                            this.sub_state = 1;
                        }
                        else
                        {
                            this.sub_state = 60;
                        }
                    }
                    break;

                // Not-yet popup: only selection 1000 closes it.
                case 60:
                    this.PopupMouseSelectUpdate();
                    if ((this.InputPressComplete(1000) && (this.menu_selection == 1000)))
                    {
                        this.audio.PlayCue(124, 1f, 0f, false);
                        this.audio.PlayCue(156, 1f, 0f, false);
                        this.ui_manager[1].DestroyType(UIElementType.POPUP_NOT_YET);
                        this.sub_state = 1;
                    }
                    break;
            }
            // Shared tail: each power flash fades from 1 to 0 at 4 per second of UI time, so in a
            // quarter second.
            for (int i = 0; i < 3; i++)
            {
                this.power_flash[i] = Mathf.Max(0f, this.power_flash[i] - (FRAMETIME_UI * 4f));
            }
            this.MenuUpdate();
            // While paused, won_filter_on is forced on every frame.
            if (this.paused)
            {
                this.won_filter_on = true;
            }
        }

        /// <summary>
        /// Returns true only when none of the six column element types is alive in ui_manager[1];
        /// state 10 polls it after HideAllColumns.
        /// </summary>
        public bool AllColumnsGone()
        {
            return ((((!this.ui_manager[1].TypeAlive(UIElementType.COLUMN_ACHIEVEMENTS) && !this.ui_manager[1].TypeAlive(UIElementType.COLUMN_COSTUMES)) && (!this.ui_manager[1].TypeAlive(UIElementType.COLUMN_IAP) && !this.ui_manager[1].TypeAlive(UIElementType.COLUMN_MODIFIERS))) && !this.ui_manager[1].TypeAlive(UIElementType.COLUMN_POWERS)) && !this.ui_manager[1].TypeAlive(UIElementType.COLUMN_UNLOCKS));
        }

        /// <summary>
        /// Builds the column for index 0–5 at x 0, y UI_TOP + 93, sets the header text from
        /// column_header_names and collapses the column's rows. An index outside 0–5 creates no
        /// element.
        /// </summary>
        public void ShowThisColumn(int col)
        {
            Vector2 pos = Vector2.up * (UI_TOP + 93f);
            this.upgrade_header = this.column_header_names[col];
            this.column_expanded[col] = -1;
            switch (col)
            {
                case 0:
                    this.ui_manager[1].CreateUIElement(pos, 4500, UIElementType.COLUMN_IAP);
                    return;

                case 1:
                    this.ui_manager[1].CreateUIElement(pos, 4500, UIElementType.COLUMN_COSTUMES);
                    return;

                case 2:
                    this.ui_manager[1].CreateUIElement(pos, 4500, UIElementType.COLUMN_UNLOCKS);
                    return;

                case 3:
                    this.ui_manager[1].CreateUIElement(pos, 4500, UIElementType.COLUMN_MODIFIERS);
                    return;

                case 4:
                    this.ui_manager[1].CreateUIElement(pos, 4500, UIElementType.COLUMN_POWERS);
                    return;

                case 5:
                    this.ui_manager[1].CreateUIElement(pos, 4500, UIElementType.COLUMN_ACHIEVEMENTS);
                    return;
            }
        }

        /// <summary>
        /// Destroys all six column types, whichever one is showing, then calls EnableItems, as the
        /// costume column does when a row collapses.
        /// </summary>
        public void HideAllColumns()
        {
            this.ui_manager[1].DestroyType(UIElementType.COLUMN_IAP);
            this.ui_manager[1].DestroyType(UIElementType.COLUMN_COSTUMES);
            this.ui_manager[1].DestroyType(UIElementType.COLUMN_UNLOCKS);
            this.ui_manager[1].DestroyType(UIElementType.COLUMN_MODIFIERS);
            this.ui_manager[1].DestroyType(UIElementType.COLUMN_POWERS);
            this.ui_manager[1].DestroyType(UIElementType.COLUMN_ACHIEVEMENTS);
            this.costume_manager.EnableItems();
        }

        /// <summary>
        /// Pause menu state machine on pause_state, timed by pause_timer in UI frame time. State 0
        /// waits half a second, 10 builds the menu, and 1 fades the overlay in and handles buttons.
        /// States 2–5 fade out toward resume, restart, map or upgrades, and 20 runs the
        /// welcome-back popup.
        /// </summary>
        public void PauseMenu()
        {
            Vector2 pos = SCREEN_CENTER;
            this.pause_timer += FRAMETIME_UI;
            switch (this.pause_state)
            {
                case 0:
                    if ((this.pause_timer > 0.5f))
                    {
                        this.pause_state = 10;
                    }
                    break;

                case 10:
                    this.pause_overlay = 0f;
                    this.MouseSelectReset();
                    this.ui_manager[1].CreateUIElement(pos, 7500, UIElementType.PAUSE_MENU);
                    this.pause_state = 1;
                    this.won_filter_on = true;
                    break;

                case 1:
                    // The overlay fades in while input is awaited.
                    this.PauseOverlayFadeIn();
                    if ((this.InputPressComplete(100) && (this.menu_selection > -1)))
                    {
                        switch (this.menu_selection)
                        {
                            // 100 resumes: state 2 fades the overlay out and unpauses after one
                            // second.
                            case 100:
                                this.FlurryLogEvent("PAUSE_MENU", "sub_event", "PLAY", "level", this.map_cur_tile.ToString());
                                this.pause_state = 2;
                                this.pause_timer = 0f;
                                this.ui_manager[1].DestroyAll();
                                this.audio.PlayCue(124, 1f, 0f, false);
                                break;

                            // 101 and 105 both go to state 3. 101 sets restart_all, while 105
                            // clears it and charges RESTART1_COST gems.
                            case 101:
                                this.FlurryLogEvent("PAUSE_MENU", "sub_event", "RESTART", "level", this.map_cur_tile.ToString());
                                this.restart_all = true;
                                this.pause_state = 3;
                                this.pause_timer = 0f;
                                this.ui_manager[1].DestroyAll();
                                this.ui_manager[0].DestroyAll();
                                this.audio.PlayCue(124, 1f, 0f, false);
                                break;

                            // 102 goes to state 4, which clears the level and picks the map or
                            // rate screen; the music fades with the screen.
                            case 102:
                                this.FlurryLogEvent("PAUSE_MENU", "sub_event", "MAP", "level", this.map_cur_tile.ToString());
                                this.pause_state = 4;
                                this.pause_timer = 0f;
                                this.ui_manager[1].DestroyAll();
                                this.ui_manager[0].DestroyAll();
                                this.audio.PlayCue(124, 1f, 0f, false);
                                this.MusicFadeWithScreen();
                                break;

                            // 103 goes to state 5, which opens the upgrades screen. Only layer 1
                            // UI is destroyed here, unlike restart and map, which also clear
                            // ui_manager[0].
                            case 103:
                                this.FlurryLogEvent("PAUSE_MENU", "sub_event", "UPGRADES", "level", this.map_cur_tile.ToString());
                                this.pause_state = 5;
                                this.pause_timer = 0f;
                                this.ui_manager[1].DestroyAll();
                                this.audio.PlayCue(124, 1f, 0f, false);
                                break;

                            case 105:
                                this.FlurryLogEvent("PAUSE_MENU", "sub_event", "DASH_RESTART", "level", this.map_cur_tile.ToString());
                                this.pause_state = 3;
                                this.pause_timer = 0f;
                                this.restart_all = false;
                                this.TotalGemsSpend(RESTART1_COST);
                                this.gems_flash = 1f;
                                this.ui_manager[1].DestroyAll();
                                this.ui_manager[0].DestroyAll();
                                this.audio.PlayCue(124, 1f, 0f, false);
                                this.audio.PlayCue(139, 1f, 0f, false);
                                break;

                            // 900 only logs the event and plays a sound.
                            case 900:
                                this.FlurryLogEvent("PAUSE_MENU", "sub_event", "GAME_CENTER", "level", this.map_cur_tile.ToString());
                                this.audio.PlayCue(124, 1f, 0f, false);
                                break;
                        }
                    }
                    this.won_filter_on = true;
                    break;

                // Resume: after one second the overlay and pause flags are cleared. At a fade rate
                // of 2 per second the overlay is already 0 by then, and the explicit 0 makes sure
                // of it.
                case 2:
                    this.PauseOverlayFadeOut();
                    if ((this.pause_timer > 1f))
                    {
                        this.pause_overlay = 0f;
                        this.hide_game_ui = false;
                        this.paused = false;
                    }
                    break;

                // Restart: overbrighten rises to 1 over one second, then the level restarts and
                // the game is saved; ui_manager[0] keeps updating during the fade.
                case 3:
                    this.PauseOverlayFadeOut();
                    this.overbrighten = this.pause_timer / 1f;
                    if ((this.pause_timer > 1f))
                    {
                        this.pause_overlay = 0f;
                        this.hide_game_ui = false;
                        this.paused = false;
                        this.RestartLevel();
                        this.MaybeSaveToDevice(1);
                    }
                    this.ui_manager[0].Update();
                    break;

                // Map: after the fade the level is cleared, the next game state comes from
                // GetSelectGameState and sub_state resets to 0.
                case 4:
                    this.PauseOverlayFadeOut();
                    this.overbrighten = this.pause_timer / 1f;
                    if ((this.pause_timer > 1f))
                    {
                        this.pause_overlay = 0f;
                        this.paused = false;
                        this.ClearLevel();
                        this.ResetTracer(true);
                        this.next_game_state = this.GetSelectGameState();
                        this.sub_state = 0;
                        this.MaybeSaveToDevice(1);
                    }
                    this.ui_manager[0].Update();
                    break;

                // Upgrades: stores GS_GAMEPLAY and the current sub_state as the return point,
                // which state 3 of UpgradesUpdate reads back. pause_state returns to 0 for the
                // next pause.
                case 5:
                    this.overbrighten = this.pause_timer / 1f;
                    if ((this.pause_timer > 1f))
                    {
                        this.pause_state = 0;
                        this.back_game_state = GameState.GS_GAMEPLAY;
                        this.back_sub_state = this.sub_state;
                        this.next_game_state = GameState.GS_UPGRADES;
                        this.sub_state = 0;
                    }
                    this.won_filter_on = true;
                    break;

                // Welcome-back: runs WelcomeBackUpdate until store_active is false, then returns
                // to state 1 if the pause menu element still exists, or to 10 to build it again.
                case 20:
                    this.WelcomeBackUpdate();
                    if (!this.store_active)
                    {
                        if (this.ui_manager[1].TypeAlive(UIElementType.PAUSE_MENU))
                        {
                            this.pause_state = 1;
                        }
                        else
                        {
                            this.pause_state = 10;
                        }
                    }
                    this.won_filter_on = true;
                    break;
            }
            // Checked after the switch on every call, so the welcome-back popup can interrupt any
            // pause state; store_state is reset to 0 before state 20 runs.
            if (this.show_next_day_popup)
            {
                this.show_next_day_popup = false;
                this.welcome_back = true;
                this.store_state = 0;
                this.ui_manager[1].CreateUIElement(pos, 10000, UIElementType.POPUP_WELCOME_BACK, "WELCOME BACK!");
                this.pause_state = 20;
                this.audio.PlayCue(137, 1f, 0f, false);
            }
        }

        /// <summary>
        /// Raises pause_overlay by 2 per second of UI time, capped at 1, so a full fade-in takes
        /// half a second.
        /// </summary>
        public void PauseOverlayFadeIn()
        {
            this.pause_overlay = Mathf.Min(1f, this.pause_overlay + (FRAMETIME_UI * 2f));
        }

        /// <summary>
        /// Lowers pause_overlay at the same rate, floored at 0.
        /// </summary>
        public void PauseOverlayFadeOut()
        {
            this.pause_overlay = Mathf.Max(0f, this.pause_overlay - (FRAMETIME_UI * 2f));
        }

        /// <summary>
        /// Chooses where to go after leaving a level: the rate screen when the current map tile is
        /// a rate level and complete, otherwise the map. It also resets the tracer and sets
        /// scrolling_hack_on, so calling it changes state.
        /// </summary>
        public GameState GetSelectGameState()
        {
            this.ResetTracer(true);
            this.scrolling_hack_on = true;
            if ((IsRateLevel(this.map_cur_tile.index) && this.map_cur_tile.complete))
            {
                return GameState.GS_RATE;
            }
            return GameState.GS_MAP;
        }

        /// <summary>
        /// Tutorial popup state machine, sharing pause_state and pause_timer with PauseMenu but
        /// timed by the real frame time. State 0 builds the popup, 1 waits for a choice, and 2
        /// unpauses after one second.
        /// </summary>
        public void TutorialMenu()
        {
            Vector2 pos = SCREEN_CENTER;
            this.pause_timer += FRAMETIME_ACTUAL;
            switch (this.pause_state)
            {
                case 0:
                    this.MouseSelectReset();
                    this.ui_manager[1].CreateUIElement(pos, 7500, UIElementType.TUTORIAL);
                    this.audio.PlayCue(137, 1f, 0f, false);
                    this.pause_state = 1;
                    break;

                case 1:
                    if ((this.InputPressComplete(100) && (this.menu_selection > -1)))
                    {
                        // 100 closes the popup; 1999 logs the tutorial cat's name and plays its
                        // poke animation.
                        if (this.menu_selection == 100)
                        {
                            this.pause_state = 2;
                            this.pause_timer = 0f;
                            this.ui_manager[1].DestroyAll();
                            this.audio.PlayCue(124, 1f, 0f, false);
                            this.audio.PlayCue(156, 1f, 0f, false);
                        }
                        else if (this.menu_selection == 1999)
                        {
                            this.FlurryLogEvent("POKE_CAT", "cat", GetCatName(this.tutorial_cat), "where", "NEW_CAT");
                            this.cat_anim_ui[this.tutorial_cat].PlayPokeAnim();
                        }
                    }
                    break;

                case 2:
                    // After one second paused and pause_tutorial are cleared together and the game
                    // UI is shown again.
                    if ((this.pause_timer > 1f))
                    {
                        this.hide_game_ui = false;
                        this.paused = false;
                        this.pause_tutorial = false;
                    }
                    break;
            }
            // The four upm_ objects are updated on every call, whatever the state.
            this.upm_back.Update();
            this.upm_main.Update();
            this.upm_spark.Update();
            this.upm_ring.Update();
        }

        /// <summary>
        /// With two_cats both cat_first and cat_second must be upgraded; otherwise only cat_first
        /// is checked.
        /// </summary>
        public bool BothCatsUpgraded()
        {
            if (this.two_cats)
            {
                return (this.unlock_manager.IsCatUpgraded(this.cat_first) && this.unlock_manager.IsCatUpgraded(this.cat_second));
            }
            return this.unlock_manager.IsCatUpgraded(this.cat_first);
        }

        /// <summary>
        /// Picks the next help hint into help_type (0–4) and fills help_title, help_text1 and
        /// help_text2. The base choice depends on the mode, later rules can override it, and the
        /// speed-run rule is applied last.
        /// </summary>
        public void DoNextHelp()
        {
            this.help_last_type = this.help_type;
            // Dark mode or upgraded cats cycle 1, 2, 3, 1, and so on, skipping 0: a last hint of 3
            // gives 4 % 4 = 0, which is bumped to 1.
            if ((this.mode_dark || this.BothCatsUpgraded()))
            {
                this.help_type = (this.help_last_type + 1) % 4;
                if ((this.help_type == 0))
                {
                    this.help_type = 1;
                }
            }
            else if (this.mode_relay)
            {
                this.help_type = (this.help_last_type + 1) % 4;
                if ((this.help_type == 2))
                {
                    this.help_type = 3;
                }
            }
            else
            {
                this.help_type = UnityEngine.Random.Range(0, 4);
                if ((this.help_type == this.help_last_type))
                {
                    this.help_type++;
                }
            }
            // Hint 3, or any hint in challenge mode, becomes 1 when no skips are left.
            if (((this.help_type == 3) || this.mode_challenge) && (this.skips_left < 1))
            {
                this.help_type = 1;
            }
            // In a speed run past sub-level 2, hint 4 is forced unless it was the last one, so it
            // appears at most every other time.
            if (((this.mode_speed_run && (this.help_last_type != 4)) && (this.sr_sub_level > 2)))
            {
                this.help_type = 4;
            }
            // help_show_times counts up to 5 and indexes help_fail_next, which therefore needs at
            // least six entries; later calls keep reading entry 5.
            this.help_show_times = Mathf.Min(5, this.help_show_times + 1);
            this.help_fail_limit = this.help_fail_next[this.help_show_times];
            switch (this.help_type)
            {
                // default covers hint 0 and any other value outside 1–4.
                default:
                    this.help_title = "UPGRADED CATS";
                    this.help_text1 = "UPGRADE YOUR CATS FOR AN EXTRA JUMP &";
                    this.help_text2 = "STRONGER EXPLOSION & LONGER FUSE";
                    break;

                case 1:
                    this.help_title = "BOOSTS";
                    this.help_text1 = "EXPERIMENT WITH DIFFERENT BOOSTS TO";
                    this.help_text2 = "SEE HOW EACH OF THEM CAN BE HELPFUL";
                    break;

                case 2:
                    this.help_title = "POWERS";
                    this.help_text1 = "EACH POWER IS USEFUL ON ITS OWN";
                    this.help_text2 = "COMBINE ALL 3 TO MAKE ANY LEVEL EASY";
                    break;

                case 3:
                    this.help_title = "SKIPS";
                    this.help_text1 = "GETTING FRUSTRATED BY A LEVEL?";
                    this.help_text2 = "SKIP IT & COME BACK LATER";
                    break;

                case 4:
                    this.help_title = "QUICK RESTART";
                    this.help_text1 = "WANT TO STAY ON THE SAME SUB-LEVEL?";
                    this.help_text2 = "USE A QUICK RESTART FOR A SMALL FEE";
                    break;
            }
        }
    }
}
