/*
 * Runs the world-map screen as a per-frame state machine keyed on sub_state, together with the
 * level-entry, lock, daily-reset and intro helpers it relies on. In MapUpdate, state 0 builds the
 * map UI and picks a starting scroll target. State 1 handles taps on buttons, cat portraits and
 * tiles, and also the drag-and-fling scrolling. The other states fade out to another game state,
 * show and dismiss popups, run the store or wait for a purchase to finish. Tile taps lead into
 * LoadLevelTile, BreakStarlockActions, the unlock helpers or the story and upgrade screens, and
 * they share map_cur_tile, tile_to_load and the scroll fields across frames. Lives on challenge
 * and rush tiles are spent in LoadLevelTile, checked by LevelTilePlayable and refilled by NextDay,
 * which MaybeNextDay calls when the day of year changes.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

namespace Ralvelia
{
public partial class RGame
{
    /// <summary>
    /// Advances the map screen by one frame. The switch decides what happens this frame, and
    /// MenuUpdate runs after it in every state. A state that leaves usually resets state_timer
    /// along with sub_state, so the next state times itself from zero. State 21 is the exception:
    /// it returns to 1 without touching the timer.
    /// </summary>
    public void MapUpdate()
    {
        // Selection tracking runs only in the interactive state. On the frame where state 0
        // switches to 1, it has not run yet, so taps are first read on the following frame.
        if(sub_state == 1)
        {
            MouseSelectUpdate();
        }

        Vector2 ui_pos = SCREEN_CENTER;

        // The timer accumulates in every state. The fade states 2 to 5 compare it against one
        // second, and state 31 compares it against 0.3 seconds.
        state_timer += FRAMETIME_ACTUAL;

        string s1, s2;

        switch(sub_state)
        {
            case 0:
                PlayMusicMenu();

                help_fails = 0;
                MouseSelectReset();
                paused = false;

                // Both map layers are created at screen centre on ui_manager[1]. Every popup on
                // this screen is also created on that manager, which is the one DestroyType and
                // TypeAlive search later.
                ui_manager[1].CreateUIElement(ui_pos, 4000, UIElementType.MAP);
                ui_manager[1].CreateUIElement(ui_pos, 4500, UIElementType.MAP_BUTTONS);

                sub_state = 1;
                state_timer = 0;

                // Map scrolling is enabled on entry. It is turned off again only when leaving for
                // gameplay (state 2) or the main menu (state 3).
                screen_can_scroll = true;

                hide_map_buttons = true;

                // MAP_SCROLL_MAX bounds programmatic targets: the starting position, the
                // scroll-right button and the return from a level. Drag flings are clamped to the
                // separate MAP_SCROLL_MAX2. BreakStarlockActions recomputes MAP_SCROLL_MAX after a
                // lock opens.
                MAP_SCROLL_MAX = ClosestLockedStarX(false);
                
                MAP_SCROLL_MAX2 = MapPosXToUI(107) - 324;
                
                // The map starts on the level the player last moved to. If no level tile has that
                // index, it falls back to scroll_to_end, and that flag is cleared only on this
                // fallback path.
                map_cur_tile = map_manager.GetLevelTileByIndex(move_current_level);
                
                if(map_cur_tile != null)
                {
                    SCROLL_FRAME_MAX = SCROLL_FRAME_DEFAULT;
                    scroll_map_goal = Mathf.Clamp(MapPosXToUI(map_cur_tile.pos_x), 0, MAP_SCROLL_MAX);
                }
                else
                {
                    if(scroll_to_end)
                    {
                        scroll_map_goal = Mathf.Clamp(FurthestUnlockedTileX(), 0, MAP_SCROLL_MAX);
                    }
                    
                    scroll_to_end = false;
                }

            break;

            case 1:

                // Selections above 1990 are cat portraits counted down from 1999, so 1999 pokes
                // cat_anim_ui[0] and 1991 pokes cat_anim_ui[8]. This check comes first, so a
                // portrait tap never reaches the button and tile switch.
                if(InputPressComplete(-1) && menu_selection > 1990)
                {
                    FlurryLogEvent("MAP_MENU", "sub_event", "POKE_CAT");
                    FlurryLogEvent("POKE_CAT", "cat", GetCatName(tutorial_cat), "where", "MAP");

                    int ccc = 1999 - menu_selection;

                    cat_anim_ui[ccc].PlayPokeAnim();
                }
                else if(InputPressComplete(499) && menu_selection > -1 && menu_selection < 1000)
                {
                    // Values 491 to 499 are the fixed map buttons. Any other selection below 1000
                    // falls through to default, where it is used directly as an index into
                    // map_manager.tile.
                    switch(menu_selection)
                    {
                        case 491:

                        break;

                        case 492:
                            FlurryLogEvent("MAP_MENU", "sub_event", "GAME_CENTER");

                            audio.PlayCue(124, 1, 0, false);
                        break;

                        case 494:
                            FlurryLogEvent("MAP_MENU", "sub_event", "SCROLL_LEFT");

                            // Both scroll buttons reset the per-frame speed cap and set only the
                            // goal. The easing in the non-dragging branch further down then
                            // carries the map there over several frames.
                            SCROLL_FRAME_MAX = SCROLL_FRAME_DEFAULT;
                            scroll_map_goal = 0;
                            audio.PlayCue(154, .8f, .3f, false);
                        break;

                        case 495:
                            FlurryLogEvent("MAP_MENU", "sub_event", "SCROLL_RIGHT");

                            SCROLL_FRAME_MAX = SCROLL_FRAME_DEFAULT;
                            scroll_map_goal = MAP_SCROLL_MAX;
                            audio.PlayCue(154, .8f, .3f, false);
                        break;

                        case 496:
                            hide_map_buttons = !hide_map_buttons;
                            audio.PlayCue(124, 1, 0, false);
                        break;

                        case 497:
                            FlurryLogEvent("MAP_MENU", "sub_event", "STORE");

                            // The store opens from the map with store_back_to_popup false, so
                            // state 30 returns to the interactive state 1 when the store closes.
                            sub_state = 30;
                            store_back_to_popup = false;
                            state_timer = 0;
                            audio.PlayCue(124, 1, 0, false);
                        break;

                        case 498:
                            FlurryLogEvent("MAP_MENU", "sub_event", "UPGRADES");

                            // map_cur_tile and all UI are cleared before state 4, which fades out
                            // for one second and then hands over to the upgrades screen.
                            map_cur_tile = null;
                            sub_state = 4;
                            state_timer = 0;

                            DestroyAllUI();

                            audio.PlayCue(124, 1, 0, false);
                        break;

                        case 499:
                            FlurryLogEvent("MAP_MENU", "sub_event", "BACK");

                            map_cur_tile = null;
                            sub_state = 3;
                            state_timer = 0;

                            DestroyAllUI();

                            audio.PlayCue(124, 1, 0, false);
                        break;

                        default:

                            // The tapped tile is resolved once into mapt, and each tile type below
                            // follows its own path.
                            MapTile mapt = map_manager.tile[menu_selection];

                            FlurryLogEvent("MAP_START", "type", map_manager.tile[menu_selection].type.ToString());

                            if(map_manager.tile[menu_selection].type == TileType.LEVEL)
                            {
                                // Tapping a different level first calls UseMove on it. Tapping the
                                // level the player is already on skips that call.
                                if(move_current_level != mapt.index)
                                {
                                    UseMove(mapt);
                                }

                                FlurryLogEvent("MAP_LEVEL_START", "level", mapt.index.ToString(), "mode", mapt.level_type.ToString());

                                // A level is unplayable when LevelTilePlayable finds it out of
                                // lives. Rush tiles only get an info popup. Challenge tiles offer
                                // five more lives for CHAL_NEW_TRY_COST gems through the confirm
                                // popup (state 20), or the not-enough popup (state 22) when gems
                                // are short. tile_to_load is kept so the confirm handler knows
                                // which tile to refill.
                                if(!LevelTilePlayable(map_manager.tile[menu_selection]))
                                {
                                    map_cur_tile = mapt;
                                    tile_to_load = menu_selection;

                                    if(mapt.level_type == LevelType.RUSH)
                                    {
                                        ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_INFO, "GEM RUSH", "YOU CAN ONLY PLAY TWICE PER DAY", "COME BACK TOMORROW");

                                        sub_state = 20;
                                        audio.PlayCue(124, 1, 0, false);
                                        audio.PlayCue(137, 1, 0, false);
                                    }
                                    else
                                    {
                                        if(TotalGemsEnough(CHAL_NEW_TRY_COST))
                                        {
                                            // The popup text names 5 attempts, the same count the
                                            // 1001 handler assigns to the tile's lives when this
                                            // confirm is accepted. ui_confirm is kept so state 42
                                            // can update the popup's counter later.
                                            ui_confirm = ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_CONFIRM, "CONFIRM", "GET " + 5 + " MORE ATTEMPTS", CHAL_NEW_TRY_COST);
                                            ui_manager[1].ui_element[ui_confirm].display_string3 = "OR WAIT UNTIL TOMORROW";
                                            
                                            sub_state = 20;
                                            audio.PlayCue(124, 1, 0, false);
                                            audio.PlayCue(137, 1, 0, false);
                                        }
                                        else
                                        {
                                            ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_NOT_ENOUGH, "GET MORE ATTEMPTS", string.Empty, CHAL_NEW_TRY_COST);
                                            
                                            sub_state = 22;
                                            audio.PlayCue(124, 1, 0, false);
                                            audio.PlayCue(137, 1, 0, false);
                                        }
                                    }
                                }
                                else
                                {
                                    // For a playable level, the tile index is remembered and the
                                    // screen fades out in state 2. LoadLevelTile is called there
                                    // once the one-second fade completes.
                                    tile_to_load = menu_selection;
                                    
                                    sub_state = 2;
                                    state_timer = 0;

                                    DestroyAllUI();

                                    audio.PlayCue(74, .5f, 1, false);
                                    audio.PlayCue(124, 1, 0, false);

                                    MusicFadeWithScreen();
                                }
                            }
                            else
                            {

                                switch(mapt.type)
                                {
                                    case TileType.STARLOCK:

                                        // If the player already has enough suns, the lock breaks
                                        // at once and the screen enters state 24, where dismissing
                                        // the resulting popup with 1000 also reloads background
                                        // textures. Otherwise the tile is stored in starlock_mt,
                                        // so a successful purchase handled in state 41 can break
                                        // this same lock.
                                        if(stars_total >= stars_locks[mapt.index])
                                        {
                                            BreakStarlockActions(mapt);

                                            sub_state = 24;
                                        }
                                        else
                                        {
                                            FlurryLogEvent(STARLOCK_NAME, "lock", mapt.index.ToString(), "short", (stars_locks[mapt.index] - stars_total).ToString());
                                            
                                            starlock_mt = mapt;
                                            
                                            ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_STARLOCK_INFO, "SUNLOCK!", stars_locks[mapt.index].ToString() + " OR MORE SUNS", "NEEDED TO PROCEED");

                                            sub_state = 20;
                                            audio.PlayCue(142, 1, 0, false);
                                            audio.PlayCue(137, 1, 0, false);
                                        }
                                    break;

                                    case TileType.CATLOCK:

                                        map_cur_tile = mapt;

                                        // IsCatLockBroken fills s1 and s2 with popup text in both
                                        // outcomes. When the lock is broken, the tile is marked
                                        // done and the next tiles are unlocked. When it is not,
                                        // the unlocks popup is shown, and its items are bought
                                        // through selections 1500 to 1506 in the popup state,
                                        // which reads map_cur_tile set just above.
                                        if(IsCatLockBroken(mapt.index, out s1, out s2))
                                        {
                                            UnlockNextTiles(true);
                                            
                                            mapt.complete = true;
                                            mapt.tutorial_complete = true;
                                            mapt.passed = true;

                                            ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_INFO, "NIGHTLOCK BROKEN!", s1, s2, true);

                                            sub_state = 20;
                                            audio.PlayCue(145, 1, 0, false);
                                            audio.PlayCue(137, 1, 0, false);
                                        }
                                        else
                                        {
                                            active_column = 2;

                                            ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_BONUS_UNLOCKS, "NIGHTLOCK!", s1, s2, mapt.index);

                                            sub_state = 20;
                                            audio.PlayCue(144, 1, 0, false);
                                            audio.PlayCue(137, 1, 0, false);
                                        }
                                    break;
                                    
                                    case TileType.BONUS:

                                        // A bonus tile that was already collected becomes a
                                        // shortcut to the upgrades screen, opened on that bonus's
                                        // column via SetBonusColumn.
                                        if(mapt.complete)
                                        {
                                            map_cur_tile = null;
                                            sub_state = 4;
                                            state_timer = 0;

                                            SetBonusColumn(mapt.index);

                                            DestroyAllUI();
                                            
                                            audio.PlayCue(124, 1, 0, false);
                                        }
                                        else
                                        {
                                            // On the first visit, the tile is marked collected and
                                            // its neighbours unlocked before BonusUnlock decides
                                            // which popup to show.
                                            mapt.complete = true;
                                            mapt.tutorial_complete = true;
                                            mapt.passed = true;

                                            map_cur_tile = mapt;

                                            UnlockNextTiles(true);

                                            audio.PlayCue(120, 1, 0, false);
                                            audio.PlayCue(137, 1, 0, false);
                                            audio.PlayCue(118, 1, 0, false);

                                            int bonus_column;

                                            // BonusUnlock reports through its return value and
                                            // bonus_column. True shows the power intro for that
                                            // column. False with a negative column shows a
                                            // flashing info popup whose counter is 100 +
                                            // bonus_column, so -2 gives 98; -2 also adds three
                                            // missions from mission_manager entries 0 to 2. Any
                                            // other column shows the bonus popup and becomes
                                            // active_column.
                                            if(BonusUnlock(mapt.index, out s1, out s2, out bonus_column))
                                            {
                                                active_column = 4;
                                                ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_POWER_INTRO, s1, string.Empty, bonus_column);
                                                
                                                sub_state = 20;
                                            }
                                            else if(bonus_column < 0)
                                            {
                                                int di = ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_INFO, s2, s1, 100 + bonus_column);
                                                
                                                ui_manager[1].ui_element[di].flash = true;
                                                
                                                sub_state = 20;
                                                
                                                if(bonus_column == -2)
                                                {
                                                    MissionAddNew(mission_manager.name[0], mission_manager.gems[0], 1, 0);
                                                    MissionAddNew(mission_manager.name[1], mission_manager.gems[1], 2, 80);
                                                    MissionAddNew(mission_manager.name[2], mission_manager.gems[2], 3, 160);
                                                }
                                            }
                                            else
                                            {
                                                ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_BONUS, s2, s1);
                                                
                                                sub_state = 20;

                                                active_column = bonus_column;

                                                // arc_extend_force is set only for the bonus tile
                                                // with index 0 and cleared for every other bonus.
                                                if(mapt.index == 0)
                                                {
                                                    arc_extend_force = true;
                                                }
                                                else
                                                {
                                                    arc_extend_force = false;
                                                }
                                            }

                                            // save_priority_total rises by 10 on every first-time
                                            // bonus collection, whichever popup was chosen.
                                            save_priority_total += 10;
                                        }
                                    break;

                                    case TileType.STORY:

                                        // A story tile counts as complete as soon as it is tapped.
                                        // The story screen then opens through the state 5 fade,
                                        // with story_index selecting which story to show.
                                        mapt.complete = true;
                                        mapt.tutorial_complete = true;
                                        mapt.passed = true;
                                        
                                        map_cur_tile = mapt;

                                        UnlockNextTiles(true);

                                        DestroyAllUI();

                                        story_index = mapt.index;
                                        
                                        sub_state = 5;
                                        state_timer = 0;

                                        MusicFadeWithScreen();
                                        audio.PlayCue(124, 1, 0, false);
                                    break;

                                    case TileType.CAT_PIC:

                                    break;

                                }

                            }
                        break;
                    }
                }
                else if(scrolling == true)
                {
                    // While dragging, the last five per-frame horizontal deltas are kept, with the
                    // newest in last_diff. Each delta is the previous pointer x minus the current
                    // x, so moving the pointer right gives a negative value and lowers
                    // scroll_map_offset. mouse_down_ui then moves to the current position, so the
                    // next frame measures only new motion.
                    last_diff5 = last_diff4;
                    last_diff4 = last_diff3;
                    last_diff3 = last_diff2;
                    last_diff2 = last_diff;

                    last_diff = mouse_down_ui.x - mouse_position_ui.x;
                    scroll_map_offset += last_diff;

                    mouse_down_ui = mouse_position_ui;
                    
                    // On release, the four older deltas (not the newest) decide the fling. If
                    // their sum is negative, the most negative one is used; otherwise the largest
                    // one is. At 30 fps only last_diff3 and last_diff5 are compared, and the
                    // result is halved. Example at 60 fps: deltas -10, -12, -8 and -6 sum to -36,
                    // so fling is -12.
                    if((mouse_up == true || touch_up == true))
                    {
                        float fling = 0.0f;

                        if(last_diff2 + last_diff3 + last_diff4 + last_diff5 < 0)
                        {
                            if(UnityManager.fps30)
                            {
                                fling = .5f * Mathf.Min(last_diff3, last_diff5);
                            }
                            else
                            {
                                fling = Mathf.Min(last_diff2, last_diff3, last_diff4, last_diff5);
                            }
                        }
                        else
                        {
                            if(UnityManager.fps30)
                            {
                                fling = .5f * Mathf.Max(last_diff3, last_diff5);
                            }
                            else
                            {
                                fling = Mathf.Max(last_diff2, last_diff3, last_diff4, last_diff5);
                            }
                        }

                        // The per-frame speed cap grows with a hard fling but never drops below
                        // 15. For fling -12 the cap is max(15, 12) = 15, and the throw multiplier
                        // is min(max(2, 6), SCROLL_UI_DIST). With SCROLL_UI_DIST of at least 6,
                        // the throw is -72, and the goal becomes the offset minus 72, clamped to 0
                        // through MAP_SCROLL_MAX2.
                        SCROLL_FRAME_MAX = Mathf.Max(15, Mathf.Abs(fling));  
                      
                        float throw_scroll = fling * Mathf.Min(Mathf.Max(2, Mathf.Abs(fling * .5f)), SCROLL_UI_DIST);
            
                        float scroll_map_goal2 = scroll_map_offset + throw_scroll;

                        scroll_map_goal = Mathf.Clamp(scroll_map_goal2, 0, MAP_SCROLL_MAX2);
                    }
                }
                
                // When not dragging, the offset blends toward scroll_map_goal with weight
                // SCROLL_FADE, and the step is then capped at plus or minus SCROLL_FRAME_MAX. For
                // example, with SCROLL_FADE 0.9, offset 0 and goal 500, the blend gives 50, which
                // a cap of 15 cuts to 15. Near the goal the blended steps drop below the cap, so
                // the motion slows to a stop.
                if(scrolling == false)
                {
                    float last_offset = scroll_map_offset;

                    scroll_map_offset =  (scroll_map_offset * SCROLL_FADE) + (scroll_map_goal * (1 - SCROLL_FADE));

                    if(scroll_map_offset - last_offset > SCROLL_FRAME_MAX)
                    {
                        scroll_map_offset = last_offset + SCROLL_FRAME_MAX;
                    }
                    else if(scroll_map_offset - last_offset < -SCROLL_FRAME_MAX)
                    {
                        scroll_map_offset = last_offset - SCROLL_FRAME_MAX;
                    }
                }

                // The displayed position passes through SoftClamp with the same bounds as flings.
                // scroll_map_offset itself is not clamped while dragging, so it can run past
                // either end.
                scroll_map_view = SoftClamp(scroll_map_offset, 0, MAP_SCROLL_MAX2);

            break;

            case 2:

                // overbrighten rises linearly from 0 to 1 over one second. The level is loaded
                // only after the timer passes 1.0, so loading happens behind the full fade.
                overbrighten = (state_timer) / 1.0f;

                if(state_timer > 1.0f)
                {
                    DestroyAllUIParticles();

                    // For a live level tile, LoadLevelTile sets map_cur_tile, and the following
                    // lines read it to park the map on that level for the player's return.
                    LoadLevelTile(tile_to_load);

                    if(mode_speed_run == true)
                    {
                        first_speed_run = true;
                    }
                    
                    scroll_map_goal = Mathf.Clamp(MapPosXToUI(map_cur_tile.pos_x), 0, MAP_SCROLL_MAX);
                    
                    // Goal, offset and view are set equal, so the map appears at that spot without
                    // any easing animation.
                    scroll_map_view = scroll_map_offset = scroll_map_goal;
                    
                    screen_can_scroll = false;

                    // The handover goes through next_game_state, and sub_state is reset to 0 so
                    // the target state runs its own setup branch first.
                    next_game_state = GameState.GS_GAMEPLAY;
                    sub_state = 0;
                }

            break;

            case 3:

                overbrighten = (state_timer) / 1.0f;

                if(state_timer > 1.0f)
                {
                    DestroyAllUIParticles();

                    screen_can_scroll = false;

                    next_game_state = GameState.GS_MAIN_MENU;
                    sub_state = 0;
                }

            break;
            
            case 4:

                overbrighten = (state_timer) / 1.0f;
                if(state_timer > 1.0f)
                {
                    DestroyAllUIParticles();

                    back_game_state = game_state;

                    next_game_state = GameState.GS_UPGRADES;
                    sub_state = 0;
                }

            break;
            
            case 5:

                overbrighten = (state_timer) / 1.0f;
                if(state_timer > 1.0f)
                {
                    DestroyAllUIParticles();

                    next_game_state = GameState.GS_STORY;
                    sub_state = 0;
                }

            break;

            case 20:
            case 22:
            case 24:

                // States 20, 22 and 24 share one handler for popup buttons. Most popups use 20,
                // only the not-enough popup uses 22, and 24 follows a sunlock break. sub_state is
                // checked inside to tell these apart.
                PopupMouseSelectUpdate();

                if(InputPressComplete(1000))
                {
                    switch(menu_selection)
                    {
                        case 1002:
                        case 1003:

                            // 1003 leaves for the upgrades screen through the state 4 fade. 1002
                            // only closes the three bonus-related popups and waits in state 21 for
                            // them to disappear.
                            if(menu_selection == 1003)
                            {
                                // USING BACK BUTTTON, GO TO BONUS ARROW PAGE

                                sub_state = 4;
                                state_timer = 0;

                                DestroyAllUI();
                            }
                            else
                            {

                                sub_state = 21;
                                
                                ui_manager[1].DestroyType(UIElementType.POPUP_BONUS);
                                ui_manager[1].DestroyType(UIElementType.POPUP_BONUS_UNLOCKS);
                                ui_manager[1].DestroyType(UIElementType.POPUP_POWER_INTRO);
                            }
                            
                            audio.PlayCue(124, 1, 0, false);
                        break;

                        case 1000:
                        case 1001:

                            // 1001 accepts a cost. In state 20 it spends CHAL_NEW_TRY_COST gems
                            // and gives tile_to_load five lives. In any other popup state it
                            // closes the not-enough popup and moves to state 31, which opens the
                            // store after 0.3 seconds. 1000 dismisses the popup; after a sunlock
                            // break (state 24) it also lifts overbrighten to at least 0.75 and
                            // reloads background textures once BreakStarlockActions has changed
                            // world_num and mode_dark.
                            if(menu_selection == 1001)
                            {
                                if(sub_state == 20)
                                {
                                    TotalGemsSpend(CHAL_NEW_TRY_COST);
                                    gems_flash = 1;
                                    
                                    map_manager.tile[tile_to_load].lives = 5;

                                    audio.PlayCue(139, 1, 0, false);
                                    audio.PlayCue(124, 1, 0, false);
                                }
                                else
                                {
                                    ui_manager[1].DestroyType(UIElementType.POPUP_NOT_ENOUGH);
                                    
                                    sub_state = 31;

                                    state_timer = 0;
                                    
                                    audio.PlayCue(124, 1, 0, false);
                                }
                            }
                            else
                            {
                                if(sub_state == 24)
                                {
                                    overbrighten = Mathf.Max((overbrighten), .75f);

                                    LoadBGTextures(false);

                                    audio.PlayCue(124, 1, 0, false);
                                }
                            }

                            audio.PlayCue(156, 1, 0, false);

                            // All five of these popup types are destroyed, whichever one was
                            // showing. The screen then waits in state 21 for them to disappear,
                            // unless state 31 was chosen above.
                            ui_manager[1].DestroyType(UIElementType.POPUP_CONFIRM);
                            ui_manager[1].DestroyType(UIElementType.POPUP_ATTEMPT_ITEM);
                            ui_manager[1].DestroyType(UIElementType.POPUP_STARLOCK_INFO);
                            ui_manager[1].DestroyType(UIElementType.POPUP_INFO);
                            ui_manager[1].DestroyType(UIElementType.POPUP_NOT_ENOUGH);

                            if(sub_state != 31)
                            {
                                sub_state = 21;
                            }

                        break;

                        case 1020:
                        case 1021:
                        case 1022:

                            // Purchase buttons 1020 to 1022 map to IAPType values 0 to 2. If
                            // TryToBuySomething returns true, the screen waits for the result in
                            // state 43; otherwise it stays in the current popup state.
                            int tid = menu_selection - 1020;

                            FlurryLogEvent("STORE_START_PURCHASE", "type", ((IAPType)tid).ToString(), "where", "NOT_ENOUGH_MAP");

                            if(TryToBuySomething(tid))
                            {
                                sub_state = 43;
                            }

                            audio.PlayCue(124, 1, 0, false);
                        break;

                        default:

                            // Selections 1500 to 1506 buy item helpi (0 to 6) of unlock_manager
                            // from the nightlock unlocks popup. With enough gems, the item is
                            // marked complete and paid for, and then the lock is checked again. If
                            // it now breaks, the same broken popup as a tile tap is shown and the
                            // unlocks popup is removed. If not, sub_state is left unchanged and
                            // the unlocks popup stays open for more purchases.
                            if(menu_selection >= 1500 && menu_selection < 1507)
                            {
                                int helpi = menu_selection - 1500;

                                if(TotalGemsEnough(unlock_manager.unlock_gems[helpi]))
                                {
                                    
                                    audio.PlayCue(141, 1, 0, false);

                                    save_priority_total += 5;
                                    
                                    unlock_manager.unlock_complete[helpi] = true;
                                    TotalGemsSpend(unlock_manager.unlock_gems[helpi]);
                                    gems_flash = 1;

                                    achieve_manager.AchieveVariety(22, helpi);

                                    // map_cur_tile still holds the nightlock tile stored when that
                                    // tile was tapped.
                                    MapTile mmt = map_cur_tile;

                                    if(IsCatLockBroken(mmt.index, out s1, out s2))
                                    {
                                        UnlockNextTiles(true);
                                        
                                        mmt.complete = true;
                                        mmt.tutorial_complete = true;
                                        mmt.passed = true;

                                        ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_INFO, "NIGHTLOCK BROKEN!", s1, s2, true);

                                        sub_state = 20;
                                        audio.PlayCue(145, 1, 0, false);
                                        audio.PlayCue(137, 1, 0, false);

                                        ui_manager[1].DestroyType(UIElementType.POPUP_BONUS_UNLOCKS);
                                    }
                                }
                                else
                                {
                                    FlurryLogEvent("NOT_ENOUGH_UPGRADES", "what", "NIGHTLOCK_CAT_UPGRADES");
                                    
                                    audio.PlayCue(138, 1, 0, false);
                                    
                                    // Without enough gems, the store opens with
                                    // store_back_to_popup true. Closing it returns to state 20,
                                    // where the unlocks popup that was left open can still be
                                    // used.
                                    sub_state = 30;

                                    store_back_to_popup = true;

                                    state_timer = 0;

                                    ShowSimpleMessageBottom("NOT ENOUGH GEMS", 450, 3.0f);
                                }
                            }

                        break;
                    }
                }

            break;

            case 21:

                // The map becomes interactive again only when none of these seven popup types is
                // alive, so taps cannot reach the map while a popup is still closing.
                if(!(ui_manager[1].TypeAlive(UIElementType.POPUP_POWER_INTRO) || ui_manager[1].TypeAlive(UIElementType.POPUP_BONUS) || ui_manager[1].TypeAlive(UIElementType.POPUP_BONUS_UNLOCKS) || ui_manager[1].TypeAlive(UIElementType.POPUP_INFO) || ui_manager[1].TypeAlive(UIElementType.POPUP_STARLOCK_INFO) || ui_manager[1].TypeAlive(UIElementType.POPUP_CONFIRM) || ui_manager[1].TypeAlive(UIElementType.POPUP_NOT_ENOUGH)))
                {
                    sub_state = 1;
                }

            break;

            case 30:

                StoreUpdate();
                
                if(store_active == false)
                {
                    // The store runs one frame per call while store_active is true. When it
                    // closes, the screen returns to the popup state or the map, depending on where
                    // the store was opened from.
                    sub_state = (store_back_to_popup == true) ? 20 : 1;
                }

            break;

            case 31:

                // A 0.3-second pause after leaving the not-enough popup, before the store opens.
                // The store then returns to the map (state 1), not to the popup.
                if(state_timer > 0.3f)
                {
                    sub_state = 30;
                    store_back_to_popup = false;
                }

            break;

            case 41:

                // WaitForTransaction is polled every frame, and this branch runs once it returns
                // true. A successful purchase breaks the sunlock stored in starlock_mt even when
                // stars_total is still short, which makes BreakStarlockActions show its
                // breaker-used text. Both outcomes end in state 24.
                if(WaitForTransaction())
                {
                    if(store_purchase_succeeded == true)
                    {
                        audio.PlayCue(156, 1, 0, false);

                        ui_manager[1].DestroyType(UIElementType.POPUP_STARLOCK_INFO);
                        
                        BreakStarlockActions(starlock_mt);
                    }

                    sub_state = 24;
                }

            break;

            case 42:

                // When a lives purchase succeeds, AddRushLives runs. For a rush tile only the info
                // popup was open, so it is closed and the map becomes interactive. For a challenge
                // tile the confirm popup stays open, its counter1 is reset to CHAL_NEW_TRY_COST,
                // and the screen returns to state 20. A failed purchase also returns to state 20.
                if(WaitForTransaction())
                {
                    if(store_purchase_succeeded == true)
                    {
                        audio.PlayCue(156, 1, 0, false);

                        ui_manager[1].DestroyType(UIElementType.POPUP_ATTEMPT_ITEM);

                        map_manager.AddRushLives();

                        if(map_cur_tile.level_type == LevelType.RUSH)
                        {
                            ui_manager[1].DestroyType(UIElementType.POPUP_INFO);

                            sub_state = 1;
                        }
                        else
                        {
                            ui_manager[1].ui_element[ui_confirm].counter1 = CHAL_NEW_TRY_COST;

                            sub_state = 20;
                        }

                    }
                    else
                    {

                        sub_state = 20;
                    }
                }

            break;

            case 43:

                // This handles the result of a purchase started from the not-enough popup. Success
                // closes that popup and returns to the map. Failure returns to popup state 20 with
                // the popup still open.
                if(WaitForTransaction())
                {
                    if(store_purchase_succeeded == true)
                    {
                        audio.PlayCue(156, 1, 0, false);
                                                
                        ui_manager[1].DestroyType(UIElementType.POPUP_NOT_ENOUGH);

                        sub_state = 1;
                    }
                    else
                    {
                        sub_state = 20;
                    }

                }

            break;

        }

        // MenuUpdate runs every frame after the state logic, whatever the sub_state.
        MenuUpdate();
    }

    /// <summary>
    /// Opens a sunlock tile, whether its sun requirement was met or bought. It marks the tile done
    /// and unlocks the following tiles. It awards achievement 24 or 25 for lock indices 0 and 7. It
    /// switches the menu world and night mode, restarts menu music and shows a broken popup whose
    /// wording depends on whether stars_total reaches the requirement.
    /// </summary>
    public void BreakStarlockActions(MapTile mt)
    {
        starlock_instant_break = false;

        // actually just set to tile for starlock or what have you
        map_cur_tile = mt;

        UnlockNextTiles(true);
        
        mt.complete = true;
        mt.tutorial_complete = true;
        mt.passed = true;

        if(mt.index == 0)
        {
            achieve_manager.AchieveAdd(24);
        }
        else if(mt.index == 7)
        {
            achieve_manager.AchieveAdd(25);
        }

        // The world number comes from the lock index. Indices 0 to 2 give index + 1 in day mode,
        // so index 2 gives world 3. From index 3 on, 4 is subtracted, the result is capped at 3
        // and night mode is set. So index 3 gives world 0, and index 7 gives 8 - 4 = 4, capped to
        // 3.
        world_num = mt.index + 1;

        if(world_num > 3)
        {
            world_num -= 4;

            if(world_num > 3)
            {
                world_num = 3;
            }

            mode_dark = true;
        }
        else
        {
            mode_dark = false;
        }

        // The limit is recomputed after the tile is marked complete, so ClosestLockedStarX sees
        // this lock as opened.
        MAP_SCROLL_MAX = ClosestLockedStarX(false);

        PlayMusicMenu();

        if(stars_total >= stars_locks[mt.index])
        {
            FlurryLogEvent(STARLOCK_NAME + "_BREAK", "lock", mt.index.ToString(), "earned", "YES");

            ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_INFO, STARLOCK_NAME + " BROKEN!", "SUN REQUIREMENT MET", "YOU MAY PROCEED", true);
        }
        else
        {
            FlurryLogEvent(STARLOCK_NAME + "_BREAK", "lock", mt.index.ToString(), "earned", "NO");

            ui_manager[1].CreateUIElement(Vector2.zero, 7500, UIElementType.POPUP_INFO, STARLOCK_NAME + " BROKEN!", STARLOCK_NAME + " BREAKER USED", "YOU MAY PROCEED", true);
        }

        audio.PlayCue(143, 1, 0, false);
        audio.PlayCue(137, 1, 0, false);

        // The view then moves toward a point 324 UI units to the right of the lock, at a fixed
        // speed cap of 15 per frame.
        SCROLL_FRAME_MAX = 15;

        scroll_map_goal = MapPosXToUI(mt.pos_x) + 324;
    }

    /// <summary>
    /// Reports whether a level can be entered right now. Unfinished challenge and extreme-challenge
    /// tiles need lives above zero; completed ones are always playable. Rush tiles always need
    /// lives above zero. Every other type, and a null tile, counts as playable.
    /// </summary>
    public bool LevelTilePlayable(MapTile mt)
    {
        if(mt != null)
        {
            if(mt.level_type == LevelType.CHALLENGE || mt.level_type == LevelType.CHAL_XTREME)
            {
                if(mt.complete)
                {
                    return true;
                }
                else
                {
                    return (mt.lives > 0);
                }
            }
            else if(mt.level_type == LevelType.RUSH)
            {
                return (mt.lives > 0);
            }
            
            return true;
        }

        return true;
    }
    
    /// <summary>
    /// Lives are not read here. It returns false for an unfinished challenge or extreme-challenge
    /// tile and for every rush tile. It returns true for completed challenge tiles, all other level
    /// types and a null tile.
    /// </summary>
    public bool LevelTileCompleteOrNoLives(MapTile mt)
    {
        if(mt != null)
        {
            if(mt.level_type == LevelType.CHALLENGE || mt.level_type == LevelType.CHAL_XTREME)
            {
                if(mt.complete)
                {
                    return true;
                }
                else
                {
                   return false;
                }
            }
            else if(mt.level_type == LevelType.RUSH)
            {
                return false;
            }

            return true;
        }

        return true;
    }

    /// <summary>
    /// Checks map_cur_tile, so its result depends on whichever tile was last stored there.
    /// </summary>
    public bool LevelTilePlayable()
    {
        return LevelTilePlayable(map_cur_tile);
    }
    
    public bool NextLevelTilePlayable()
    {
        return NextLevelTilePlayable(map_cur_tile);
    }

    /// <summary>
    /// Looks up the level after mt through map_manager.GetNextLevelTile. A null tile or a missing
    /// next level both yield true.
    /// </summary>
    public bool NextLevelTilePlayable(MapTile mt)
    {
        if(mt != null)
        {
            MapTile nextMt = map_manager.GetNextLevelTile(mt);
            
            if(nextMt != null)
            {
                return LevelTilePlayable(nextMt);
            }
        }

        return true;
    }
    
    /// <summary>
    /// Same lookup as NextLevelTilePlayable, but applies LevelTileCompleteOrNoLives to the next
    /// level, again yielding true when there is no tile to check.
    /// </summary>
    public bool NextLevelTileCompleteOrNoLives(MapTile mt)
    {
        if(mt != null)
        {
            MapTile nextMt = map_manager.GetNextLevelTile(mt);
            
            if(nextMt != null)
            {
                return LevelTileCompleteOrNoLives(nextMt);
            }
        }

        return true;
    }
    
    /// <summary>
    /// Loads the level behind tile idx and makes it the current tile. Tiles that are not alive, or
    /// are not levels, only have their animation cleared.
    /// </summary>
    public void LoadLevelTile(int idx)
    {
        MapTile mt = map_manager.tile[idx];

        mt.anim = TileAnim.NONE;

        if(mt.alive == true && mt.type == TileType.LEVEL)
        {
            world_num = mt.level_world;

            level_visible_num = mt.index;
            move_current_level = mt.index;
            
            // Play counts rise before the level loads, and achievements 26 and 37 are raised to
            // the map manager's current played-level maximum and count.
            mt.played += 1;

            mission_manager.m_play_level += 1;
            
            achieve_manager.AchieveMax(26, map_manager.PlayedLevelMax());
            achieve_manager.AchieveMax(37, map_manager.PlayedLevels());

            // Each branch sets all five mode flags, so nothing from the previous level's mode
            // carries over into this one.
            switch(mt.level_type)
            {
                case LevelType.DAY:
                case LevelType.NIGHT:

                    mode_challenge = false;
                    mode_dark = (mt.level_type == LevelType.NIGHT) ? true : false;
                    mode_relay = false;
                    mode_speed_run = false;
                    mode_rush = false;
                    level_num = mt.level_num;
                    
                    LoadLevel(world_num, mt.level_num, true);

                break;
                
                case LevelType.CHALLENGE:
                case LevelType.CHAL_XTREME:

                    mode_challenge = true;
                    mode_dark = (mt.level_type == LevelType.CHAL_XTREME) ? true : false;
                    mode_relay = false;
                    mode_speed_run = false;
                    mode_rush = false;
                    chal_cat = mt.cat_type;

                    level_num = mt.level_num;

                    // LoadChallengeLevel writes world_num through its out parameter, replacing the
                    // level_world value assigned above.
                    LoadChallengeLevel(mt.cat_type, level_num, out world_num, true);

                break;
                
                case LevelType.DASH:

                    mode_challenge = false;
                    mode_dark = false;
                    mode_relay = false;
                    mode_speed_run = true;
                    mode_rush = false;
                    // A dash run resets its restart cost to 50 and its restart and level counters.
                    // It then starts at level dash_index * 5, so dash 2 begins at level 10.
                    RESTART1_COST = 50;
                    sr_restarts = 0;
                    sr_levels_previous = 0;

                    dash_index = mt.level_num;
                    level_num = dash_index * 5;

                    LoadLevel(world_num, level_num, true);

                break;
                
                case LevelType.RELAY:

                    mode_challenge = false;
                    mode_dark = false;
                    mode_relay = true;
                    mode_speed_run = false;
                    mode_rush = false;
                    level_num = mt.level_num;
                    
                    RelayLoadLevel(world_num, level_num, true);

                break;
                
                case LevelType.RUSH:

                    mode_challenge = false;
                    mode_dark = true;
                    mode_relay = false;
                    mode_speed_run = false;
                    mode_rush = true;
                    level_num = mt.level_num;

                    RushLoadLevel(world_num, level_num, true);

                break;
            }
            
            map_cur_idx = idx;
            map_cur_tile = map_manager.tile[map_cur_idx];

            // One life is spent on entry, after loading, for challenge and rush levels. A
            // completed challenge tile also loses one here, although LevelTilePlayable ignores
            // lives for completed tiles.
            if(mode_challenge)
            {
                map_cur_tile.lives -= 1;
            }
            else if(mode_rush)
            {
                map_cur_tile.lives -= 1;
            }
            
            // Background textures are reloaded for the new world, and then MaybeSaveToDevice(0)
            // runs, so the spent life and the play counters are among the state it may save.
            LoadBGTextures(false);

            MaybeSaveToDevice(0);
        }
    }

    /// <summary>
    /// Applies a day change: it updates the login streak and daily gem amount, refreshes lives on
    /// challenge and rush tiles, counts achievement 39, flags the next-day popup and, with 50
    /// percent chance, calls NextFeaturedGame.
    /// </summary>
    public void NextDay()
    {
        // The streak continues when today is the day after yesterday, or when the year wrapped:
        // today is 1 and yesterday was 365 or more. For example, yesterday 100 and today 101
        // continues the streak, while yesterday 100 and today 103 resets it to 1.
        if(day_today == day_yesterday + 1 || day_today == 1 && day_yesterday >= 365)
        {
            days_in_a_row += 1;
        }
        else
        {
            days_in_a_row = 1;
        }

        // The daily gems are 50 per consecutive day after the first, up to five. So day 1 gives 0,
        // day 3 gives 100, and day 6 or later gives 250.
        daily_gems = Mathf.Min(days_in_a_row - 1, 5) * 50;

        // Unfinished challenge tiles get five fresh lives each day, and completed ones are set to
        // -1. Rush tiles are raised to at least 2 lives, and any extra from purchases is kept.
        for(int i = 0; i < MapManager.MAX_TILES; i++)
        {
            MapTile mt = map_manager.tile[i];
            
            if(mt.alive && mt.type == TileType.LEVEL)
            {
                if(mt.level_type == LevelType.CHAL_XTREME || mt.level_type == LevelType.CHALLENGE)
                {
                    if(mt.complete)
                    {
                        mt.lives = -1;
                    }
                    else
                    {
                        mt.lives = 5;
                    }
                }
                else if(mt.level_type == LevelType.RUSH)
                {
                    mt.lives = Mathf.Max(2, mt.lives);
                }
            }
        }
        
        achieve_manager.AchieveAdd(39);
        
        show_next_day_popup = true;

        if(UnityEngine.Random.Range(0.0f, 1.0f) > .5f)
        {
            NextFeaturedGame();
        }
    }

    /// <summary>
    /// day_yesterday is updated after the check whether or not a new day was found, so the next
    /// call compares against today.
    /// </summary>
    public void MaybeNextDay()
    {
        if(IsNewDay())
        {
            NextDay();
        }

        day_yesterday = day_today;
    }

    public bool IsNewDay()
    {
        // Only the day of year from the local clock is used, so day_today ranges from 1 to 366 and
        // sets up the comparison against day_yesterday.
        day_today = DateTime.Today.DayOfYear;

        // A day_yesterday of 0 means no previous day has been recorded, so the first check never
        // counts as a new day.
        if(day_today != day_yesterday && day_yesterday > 0)
        {
            return true;
        } 

        return false;
    }

    public void ResetSkipTimer()
    {
        // Old-school mode waits one hour instead of SKIP_HOURS. The deadline is computed from
        // local DateTime.Now, so it is a wall-clock time rather than a countdown.
        System.TimeSpan time_span = new System.TimeSpan((old_school_mode) ? 1 :SKIP_HOURS, 0, 0);
        
        skips_next_time = (DateTime.Now + time_span);

        NotificationStuff();
    }

    /// <summary>
    /// Runs the intro screen one frame at a time. State 0 sets up menu music and fades and jumps
    /// straight to state 3, which then hands over to the main menu on the next frame.
    /// </summary>
    public void IntroUpdate()
    {
        if(sub_state == 1)
        {
            MouseSelectUpdate();
        }
        
        Vector2 ui_pos = SCREEN_CENTER;

        state_timer += FRAMETIME_ACTUAL;

        switch(sub_state)
        {
            case 0:

                NotificationStuff();
        
                MouseSelectReset();
                paused = false;

                load_fade_zalrizo = 0;
                load_fade_ralvelia = 0;

                sub_state = 3;
                state_timer = 0;
                
                audio.InitMusic();
                PlayMusicMenu();

            break;

            case 2:

                if(state_timer > 0.5f || InputPressComplete(-1))
                {
                    sub_state = 3;
                    state_timer = 0;
                    
                    load_fade_ralvelia = 0;
                }
            break;
            
            // Before leaving for the main menu, previous achievements are forced and product data
            // is requested. store_product_info_got is reset, so the product info counts as not yet
            // received.
            case 3:

                next_game_state = GameState.GS_MAIN_MENU;
                sub_state = 0;

                ForcePreviousAchievements();

                RequestIAPData();
                store_product_info_got = false;

                NotificationStuff();
            break;
        }
    }

    public void NotificationStuff()
    {
    }

    public void NotificationForSkipRecharge()
    {
    }
    
    public void NotificationForMoves()
    {
    }

    public void DebugPrintNotifications()
    {
    }

    public void RequestIAPData()
    {
        string[] IAP_LIST = new string[3];
    }
}

}
