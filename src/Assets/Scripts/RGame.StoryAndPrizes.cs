/*
 * Runs the per-frame logic for five overlay screens of RGame: a paged story, a rate-the-game
 * prompt, a challenge prize pick, a welcome-back slot spinner reward and an in-app store. Each
 * update method is a small state machine on sub_state or store_state. Step 0 builds UI and resets
 * input, a middle step reacts to menu_selection once InputPressComplete reports a finished press,
 * and a closing step fades overbrighten or waits for its popup to disappear before setting
 * next_game_state or restoring scrolling. The welcome-back and store screens share store_state,
 * store_timer, store_active and old_scroll. Rewards pass through GivePrize, SpinnerPrize and
 * AwardPrize into AddGemsSimple and PowerAdd. Purchases go through TryToBuySomething and are then
 * polled by WaitForTransaction from store state 40.
 */
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame
    {
        public void StoryUpdate()
        {
            // Selection is tested before the state switch, so the frame that sets up state 0 does
            // no selection, and input starts on the first frame spent in state 1.
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            Vector2 scrn_center = SCREEN_CENTER;
            state_timer += FRAMETIME_ACTUAL;

            if (sub_state == 0)
            {
                MouseSelectReset();

                paused = false;
                LoadStoryTexture(story_index);
                story_timer = 0;
                story_page = 0;
                story_manager.StartPage(story_page);
                // The current sleep timeout is saved so states 2 and 3 can restore it; -1 is
                // Unity's never-sleep value, which keeps the screen on while pages advance without
                // touches.
                sleep_timer = UnityEngine.Screen.sleepTimeout;
                UnityEngine.Screen.sleepTimeout = -1;
                FlurryLogEvent("STORY_START", "story_index", story_index.ToString());
                sub_state = 1;
                state_timer = 0;
            }
            else if (sub_state == 1)
            {
                story_timer += FRAMETIME_ACTUAL;
                // Each page fades in over its first half second and out over its last. For
                // example, at story_timer 0.25 overbrighten is 1 - 0.5 = 0.5. With a five-second
                // page at 4.75, it is 1 - (0.25 * 2) = 0.5, and it reaches 1 at the page end.
                if (story_timer < 0.5f)
                {
                    overbrighten = 1f - story_timer * 2f;
                }
                else if (story_timer > story_timer_max - 0.5f)
                {
                    overbrighten = 1f - (story_timer_max - story_timer) * 2f;
                }
                if (story_timer > story_timer_max)
                {
                    story_page += 1;
                    // Past the last page, story_page is stepped back so it still points at a valid
                    // page while the UI is torn down. A first story then goes straight into
                    // gameplay (state 3); any later one returns to the map (state 2).
                    if (story_page >= story_page_max)
                    {
                        FlurryLogEvent("STORY_END", "story_index", story_index.ToString());
                        story_page -= 1;
                        if (first_story)
                        {
                            sub_state = 3;
                        }
                        else
                        {
                            sub_state = 2;
                        }
                        state_timer = 0;
                        DestroyAllUI();
                    }
                    else
                    {
                        story_timer = 0;
                        story_manager.StartPage(story_page);
                    }
                }

                if (InputPressComplete(-1))
                {
                    // A press that ends with selection 0 skips the rest of the story through the
                    // fade in state 4. Any other press only spawns the next-page button, and only
                    // if one is not already alive, so repeated taps never stack buttons.
                    if (menu_selection == 0)
                    {
                        FlurryLogEvent("STORY_SKIPPED", "story_index", story_index.ToString(), "story_page", story_page.ToString());
                        sub_state = 4;
                        state_timer = 0;
                        DestroyAllUI();
                    }
                    else
                    {
                        if (!ui_manager[1].TypeAlive(UIElementType.STORY_NEXT_BUTTON))
                        {
                            ui_manager[1].CreateUIElement(new Vector2(0, 0), 4000, UIElementType.STORY_NEXT_BUTTON);
                        }
                    }
                }
            }
            //-------------------
            else if (sub_state == 2)
            {
                // Restores the sleep timeout saved in state 0 before leaving for the map.
                UnityEngine.Screen.sleepTimeout = sleep_timer;
                LoadBGTextures(true);
                next_game_state = GameState.GS_MAP;
                sub_state = 0;
                screen_can_scroll = false;
            }
            else if (sub_state == 3) //first story
            {
                UnityEngine.Screen.sleepTimeout = sleep_timer;
                LoadBGTextures(true);
                // Marks the first story tile on the map as done and passed before loading level
                // tile 0, so the map shows it finished when the player returns from that first
                // level.
                map_manager.GetTypeTileByIndex(TileType.STORY, 0).complete = true;
                map_manager.GetTypeTileByIndex(TileType.STORY, 0).passed = true;
                LoadLevelTile(0);
                next_game_state = GameState.GS_GAMEPLAY;
                sub_state = 0;
                first_story = false;
            }
            else if (sub_state == 4)
            {
                // Brightens at twice the UI frame rate, so the skip fade takes about half a
                // second. Sounds and UI are then cleared at once, and the normal exit state runs
                // next frame.
                overbrighten += FRAMETIME_UI * 2f;
                if (overbrighten >= 1f)
                {
                    if (first_story)
                    {
                        sub_state = 3;
                    }
                    else
                    {
                        sub_state = 2;
                    }
                    state_timer = 0;
                    audio.KillAllSounds();
                    ui_manager[1].DestroyAllInstant();
                }
            }
            //-------------------
            MenuUpdate();
        }//end StoryUpdate

        public bool IsRateLevel(int idx)
        {
            // Returns true only for the listed level indices, and only if idx has reached
            // rtg_level_min. Each hit pushes the minimum ten levels past itself. For example, 14
            // returns true and sets the minimum to 24, so 17 is then refused. Likewise 41 blocks
            // 43 and 80 blocks 84, while 122 can still fire. rate_the_game_done turns the prompt
            // off entirely.
            if (rate_the_game_done || rtg_level_min > idx)
            {
                return false;
            }

            if (idx == 14 || idx == 17 || idx == 41 || idx == 43 || idx == 80 || idx == 84 || idx == 122)
            {
                rtg_level_min = idx + 10;
                return true;
            }
            return false;
        }

        public void RateUpdate()
        {
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            Vector2 scrn_center = SCREEN_CENTER;
            state_timer += FRAMETIME_ACTUAL;

            if (sub_state == 0)
            {
                // Picks a random unlocked cat for the popup and resets its idle animation.
                // tutorial_cat remembers it so the poke case can animate the same cat.
                int cs = (int)unlock_manager.RandomUnlockedCat();
                tutorial_cat = cs;

                cat_anim_ui[cs].idle_timer = 1f;
                cat_anim_ui[cs].teleported_in = false;

                PlayMusicMenu();

                MouseSelectReset();

                paused = false;

                ui_manager[1].CreateUIElement(scrn_center, 4000, UIElementType.POPUP_RATE_THE_GAME);
                audio.PlayCue(137, 1f, 0, false);

                sub_state = 1;
                state_timer = 0f;
            }
            else if (sub_state == 1)
            {
                // Selection 0 accepts and opens the store page, 1 declines, and 1999 pokes the
                // displayed cat without leaving the popup. Accepting and declining both reach the
                // same fade-out state 2 and differ only in the URL call and the logged answer.
                if (InputPressComplete(1))
                {
                    string t = "0";
                    switch (menu_selection)
                    {
                        case 0:
                            Application.OpenURL("market://details?id=com.ralvelia.bombcats");
                            sub_state = 2;
                            DestroyAllUI();
                            state_timer = 0f;
                            audio.PlayCue(124, 1f, 0, false);
                            audio.PlayCue(156, 1f, 0, false);

                            // Logs the current map tile's index as the level, or "0" when no tile
                            // is set.
                            t = map_cur_tile != null ? map_cur_tile.index.ToString() : t;
                            FlurryLogEvent("RATE_GAME", "rated", "YES", "level", t);
                            break;
                        case 1:
                            sub_state = 2;
                            DestroyAllUI();
                            state_timer = 0f;
                            audio.PlayCue(124, 1f, 0, false);
                            audio.PlayCue(156, 1f, 0, false);

                            t = map_cur_tile != null ? map_cur_tile.index.ToString() : t;
                            FlurryLogEvent("RATE_GAME", "rated", "NO", "level", t);
                            break;
                        case 1999:
                            cat_anim_ui[tutorial_cat].PlayPokeAnim();
                            FlurryLogEvent("POKE_CAT", "cat", GetCatName(tutorial_cat), "where", "RATE_GAME");
                            break;
                    }
                }
            }
            else if (sub_state == 2)
            {
                // Fades to full brightness over one second of state_timer, then hands control back
                // to the map.
                overbrighten = state_timer / 1f;
                if (state_timer > 1f)
                {
                    next_game_state = GameState.GS_MAP;
                    sub_state = 0;
                }
            }
            //--------
            MenuUpdate();
        }//end RateUpdate

        public void ChallengePrizeUpdate()
        {
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            Vector2 scrn_center = SCREEN_CENTER;
            state_timer += FRAMETIME_ACTUAL;

            if (sub_state == 0)
            {
                MouseSelectReset();

                paused = false;

                ui_manager[1].CreateUIElement(scrn_center, 4000, UIElementType.CHALLENGE_PRIZE);
                sub_state = 1;
                state_timer = 0f;
            }//end 0 
            else if (sub_state == 1)
            {
                // A press counts only when it ends on a prize (menu_selection of 0 or more);
                // presses elsewhere leave the prize popup open.
                if (InputPressComplete(-1))
                {
                    if (menu_selection > -1)
                    {
                        chal_prize_chosen = menu_selection;
                        GivePrize(chal_prize_chosen);
                        sub_state = 2;
                        DestroyAllUI();
                        state_timer = 0f;

                        audio.PlayCue(124, 1f, 0, false);
                    }
                }
            }//end 1 
            else if (sub_state == 2)
            {
                overbrighten = state_timer / 1f;

                if (state_timer > 1f)
                {
                    // Once the one-second fade ends, the level and tracer are cleared before
                    // returning to the map. A save is requested here, so the prize just granted is
                    // included in it.
                    ClearLevel();
                    ResetTracer(true);
                    next_game_state = GameState.GS_MAP;
                    sub_state = 0;

                    MaybeSaveToDevice(10);

                    screen_can_scroll = false;
                    // Map scrolling is turned off, and the scrolling_hack_on flag is raised for
                    // the map to see.
                    scrolling_hack_on = true;
                }
            }
            //--------
            MenuUpdate();
        }//end ChallengePrizeUpdate

        public void GivePrize(int chosen)
        {
            // Choices 0 to 2 are treated directly as a PowerType and grant 3 of that power, or 5
            // in dark mode. Any higher choice grants gems instead: 300, or 500 in dark mode.
            int val = mode_dark ? 5 : 3;

            if (chosen < 3)
            {
                PowerAdd(val, (PowerType)chosen);
            }
            else
            {
                AddGemsSimple(val * 100);
            }
        }

        public void WelcomeBackUpdate()
        {
            // Popup selection runs while the spinners turn (state 1) and while the result waits
            // for continue (state 2).
            if (store_state == 1 || store_state == 2)
            {
                PopupMouseSelectUpdate();
            }

            Vector2 scrn_center = SCREEN_CENTER;
            store_timer += FRAMETIME_ACTUAL;

            if (store_state == 0)
            {
                // Over the main menu or a paused game, the screen is kept at least fully
                // brightened behind the popup.
                if (game_state == GameState.GS_MAIN_MENU || paused)
                {
                    overbrighten = Mathf.Max(1, overbrighten);
                }

                // The scroll setting is saved here and put back in state 3 once the popup is gone.
                old_scroll = screen_can_scroll;
                screen_can_scroll = false;
                store_active = true;

                spinner_next = 0;
                spinner_award_string = string.Empty;
                // Each spinner gets a random start from 0 to 6, with no multiplier and not yet
                // stopped. The animation timers are staggered by 0.033 s so the three reels do not
                // tick in step.
                for (int i = 0; i < 3; i++)
                {
                    spinners_done[i] = false;
                    spinners_anim[i] = i * 0.033f;
                    spinners_mult[i] = 1;

                    spinners[i] = UnityEngine.Random.Range(0, 7);
                }

                MouseSelectReset();

                store_state = 1;
            }//end 0
            else if (store_state == 1)
            {
                if (InputPressComplete(-1))
                {
                    int spin_mouse = menu_selection;
                    // Selection 1000 is the spin button. Each press stops the next reel in order,
                    // 0 then 1 then 2. It resets that reel's animation timer so the landing
                    // animation runs from 0 to 1. A per-reel sound plays, then a sound chosen by
                    // the value the reel landed on.
                    if (spin_mouse == 1000)
                    {
                        int s_idx = spinner_next;
                        spinner_next++;

                        if (!spinners_done[s_idx])
                        {
                            spinners_anim[s_idx] = 0f;
                            spinners_done[s_idx] = true;
                        }

                        switch (s_idx)
                        {
                            case 0:
                                audio.PlayCue(146, 1f, 0, false);
                                break;
                            case 1:
                                audio.PlayCue(147, 1f, 0, false);
                                break;
                            case 2:
                                audio.PlayCue(148, 1f, 0, false);
                                break;
                        }

                        switch (spinners[s_idx])
                        {
                            case 0:
                                audio.PlayCue(114, 1f, 0, false);
                                break;
                            case 1:
                                audio.PlayCue(114, 1f, 0, false);
                                // Values 1 and 3 layer a second copy of the cue with a different
                                // second argument on top of the first; 5 and 6 play the same
                                // single cue as 4.
                                audio.PlayCue(114, -0.208f, 0, false);
                                break;
                            case 2:
                                audio.PlayCue(110, 1f, 0, false);
                                break;
                            case 3:
                                audio.PlayCue(110, 1f, 0, false);
                                audio.PlayCue(110, -0.208f, 0, false);
                                break;
                            case 4:
                                audio.PlayCue(119, 1f, 0, false);
                                break;
                            case 5:
                                audio.PlayCue(119, 1f, 0, false);
                                break;
                            case 6:
                                audio.PlayCue(119, 1f, 0, false);
                                break;
                        }
                    }
                }

                // spinner_all_done is computed at the end of the previous frame, so the prize is
                // granted one frame after the third reel stops. SpinnerPrize runs exactly once
                // here because the state moves to 2 in the same step.
                if (spinner_all_done)
                {
                    store_state = 2;
                    SpinnerPrize();
                }
            }//end 1; spinners
            else if (store_state == 2)
            {
                if (InputPressComplete(1099))
                {
                    switch (menu_selection)
                    {
                        // Only the continue button (1099) leaves the result screen. It removes the
                        // popup, and state 3 then waits for that popup to finish dying.
                        case 1099://continue
                            store_state = 3;
                            state_timer = 0;

                            ui_manager[1].DestroyType(UIElementType.POPUP_WELCOME_BACK);

                            audio.PlayCue(124, 1f, 0, false);
                            audio.PlayCue(156, 1f, 0, false);
                            break;
                    }
                }//end mouse up
            }//----------------- end 2
            else if (store_state == 3)
            {
                // Fades the screen only when this popup is not a welcome-back reward.
                if (!welcome_back)
                {
                    overbrighten = state_timer / 1f;
                }

                // Ends the spinner screen once the popup is fully gone. It clears store_active,
                // resets to state 0 for the next opening and restores the saved scroll setting.
                if (!ui_manager[1].TypeAlive(UIElementType.POPUP_WELCOME_BACK))
                {
                    store_active = false;
                    store_state = 0;

                    screen_can_scroll = old_scroll;
                }
            }
            //-----------------
            //spinner animating
            spinner_all_done = true;
            // Runs every frame in all states. A reel that has not stopped advances by 1 or 2
            // values (modulo 7) every 0.1 s, so it can skip values while turning. A stopped reel's
            // timer climbs to 1 and stays there. Any reel still turning clears spinner_all_done
            // for the state 1 check.
            for (int i = 0; i < 3; i++)
            {
                if (!spinners_done[i])
                {
                    spinner_all_done = false;

                    spinners_anim[i] += FRAMETIME_UI;
                    if (spinners_anim[i] > .1f)
                    {
                        spinners[i] = (spinners[i] + UnityEngine.Random.Range(1, 3)) % 7;
                        spinners_anim[i] = 0f;
                    }
                }
                else
                {
                    spinners_anim[i] = Mathf.Min(1f, spinners_anim[i] + FRAMETIME_UI);
                }
            }//-------end animting

            // power_flash values decay to zero at four units per second.
            for (int j = 0; j < 3; j++)
            {
                power_flash[j] = Mathf.Max(0f, power_flash[j] - FRAMETIME_UI * 4f);
            }
        }//end WelcomeBack

        public void SpinnerPrize()
        {
            bool all_match = false;
            bool got_bonus = false;

            spinner_category_string = "NO CATEGORY BONUS";

            // Values 0 to 3 are gem prizes and 4 to 6 are powers (see AwardPrize). With no equal
            // pair, no reel is multiplied.
            if (spinners[0] != spinners[1] && spinners[1] != spinners[2] && spinners[0] != spinners[2])
            {
                spinner_award_string = "NO SPINNER MATCH";
            }
            else
            {
                got_bonus = true;
                spinner_award_string = "SPINNER MATCH!  2X BONUS";

                // Exactly one equal pair doubles just those two reels. For example, [2,5,2] fails
                // the first test in the chain only because 0 and 2 match, so reels 0 and 2 get x2.
                // When all three are equal, every reel gets x3 and a category bonus is added here.
                if (spinners[0] != spinners[1] && spinners[1] != spinners[2])
                {
                    spinners_mult[0] = 2;
                    spinners_mult[2] = 2;
                }
                else if (spinners[0] != spinners[2] && spinners[1] != spinners[2])
                {
                    spinners_mult[0] = 2;
                    spinners_mult[1] = 2;
                }
                else if (spinners[0] != spinners[1] && spinners[0] != spinners[2])
                {
                    spinners_mult[1] = 2;
                    spinners_mult[2] = 2;
                }
                else
                {
                    spinners_mult[0] = 3;
                    spinners_mult[1] = 3;
                    spinners_mult[2] = 3;
                    all_match = true;
                    spinner_award_string = "ALL SPINNER MATCH!  3X BONUS";

                    // With all three equal, reel 0's value alone decides the category: gems give
                    // +100 gems, powers give +200.
                    if (spinners[0] < 4)
                    {
                        AddGemsSimple(100);
                        spinner_category_string = "ALL GEMS BONUS!  +" + ConvertToScore(100L) + " GEMS";
                    }
                    else
                    {
                        AddGemsSimple(200);
                        spinner_category_string = "ALL POWERS BONUS!  +" + ConvertToScore(200L) + " GEMS";
                    }
                }
            }

            if (!all_match)
            {
                // If not all three match, a category bonus still applies when all three reels are
                // gems (0 to 3) or all three are powers (4 to 6). For example, [1,3,1] gets the
                // pair doubling plus 100 gems.
                if ((spinners[0] < 4 && spinners[1] < 4 && spinners[2] < 4) ||
                    (spinners[0] >= 4 && spinners[1] >= 4 && spinners[2] >= 4 && spinners[0] < 7 && spinners[1] < 7 && spinners[2] < 7))
                {
                    got_bonus = true;
                    if (spinners[0] < 4)
                    {
                        AddGemsSimple(100);
                        spinner_category_string = "ALL GEMS BONUS!  +" + ConvertToScore(100L) + " GEMS";
                    }
                    else
                    {
                        AddGemsSimple(200);
                        spinner_category_string = "ALL POWERS BONUS!  +" + ConvertToScore(200L) + " GEMS";
                    }
                }
                else
                {
                    spinner_category_string = "NO CATEGORY BONUS";
                }
            }

            // The all-match sound takes priority over the bonus sound. A plain miss plays neither.
            if (all_match)
            {
                audio.PlayCue(101, 1f, -0.1f, true);
                audio.PlayCue(102, 0.9f, 0.1f, true);
            }
            else if (got_bonus)
            {
                audio.PlayCue(99, 0.8f, -0.1f, false);
            }

            // Every reel is paid out after its multiplier has been set above. The welcome-back
            // streak gems (daily_gems) come on top of the reel prizes.
            for (int i = 0; i < 3; i++)
            {
                AwardPrize(spinners[i], spinners_mult[i]);
            }

            if (welcome_back)
            {
                AddGemsSimple(daily_gems);//streak bonus
            }
        }//end SpinnerPrize

        public void AwardPrize(int category, int multiplier)
        {
            // Categories 0 to 3 pay prize_gems[category] times the multiplier. Categories 4 to 6
            // grant one slow-motion, extension or megacat power per multiplier step. Any other
            // value grants nothing.
            switch (category)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    AddGemsSimple(prize_gems[category] * multiplier);
                    break;
                case 4:
                    PowerAdd(1 * multiplier, PowerType.SLOW_MOTION);
                    break;
                case 5:
                    PowerAdd(1 * multiplier, PowerType.EXTENSION);
                    break;
                case 6:
                    PowerAdd(1 * multiplier, PowerType.MEGACAT);
                    break;
            }
        }

        public void StoreUpdate()
        {
            if (store_state == 1)
            {
                PopupMouseSelectUpdate();
            }

            Vector2 scrn_center = SCREEN_CENTER;
            store_timer += FRAMETIME_ACTUAL;

            if (store_state == 0)
            {
                store_active = true;

                MouseSelectReset();

                // The store popup is anchored 40 units below the top of the UI rather than at
                // screen center. Scrolling is enabled for its item column, and the prior setting
                // is saved for state 2.
                scrn_center.y = UI_TOP + 40f;
                ui_manager[1].CreateUIElement(scrn_center, 9000, UIElementType.POPUP_STORE);

                audio.PlayCue(155, 1f, 0, false);

                store_state = 1;
                old_scroll = screen_can_scroll;
                screen_can_scroll = true;
            }//end 0
            else if (store_state == 1)
            {
                // Only selections 1000 to 1899 act. 1099 is the exit button, and every other value
                // maps to a purchase type index by subtracting 1000. If the purchase starts, the
                // store waits in state 40.
                if (InputPressComplete(1099) && menu_selection > 999 && menu_selection < 1900)
                {
                    if (menu_selection != 1099)
                    {
                        int idx = menu_selection - 1000;
                        FlurryLogEvent("STORE_MENU", "sub_event", "PURCHASE" + idx.ToString());
                        FlurryLogEvent("STORE_START_PURCHASE", "type", ((IAPType)idx).ToString(), "where", "STORE");
                        
                        if (TryToBuySomething(idx))
                        {
                            store_state = 40;
                        }
                        audio.PlayCue(124, 1f, 0, false);
                    }
                    else
                    {
                        FlurryLogEvent("STORE_MENU", "sub_event", "EXIT");
                        store_state = 2;
                        state_timer = 0;
                        ui_manager[1].DestroyType(UIElementType.POPUP_STORE);
                        audio.PlayCue(124, 1f, 0, false);
                        audio.PlayCue(154, 1f, 0, false);
                    }//end else
                }
                else if (scrolling && scroll_vertical)
                {
                    last_diff5 = last_diff4;
                    last_diff4 = last_diff3;
                    last_diff3 = last_diff2;
                    last_diff2 = last_diff;
                    last_diff = mouse_down_ui.y - mouse_position_ui.y;

                    column_upgrades_offset[0] += last_diff;
                    mouse_down_ui = mouse_position_ui;

                    if (mouse_up || touch_up)
                    {
                        float throw_dist = 0f;
                        // On release, the sign of the four older deltas' sum picks the fling
                        // direction. The throw distance is the most extreme of those deltas in
                        // that direction. At 30 fps only deltas 3 and 5 are used and halved, which
                        // keeps the fling close to the 60 fps case.
                        if (last_diff2 + last_diff3 + last_diff4 + last_diff5 < 0f)
                        {
                            if (UnityManager.fps30)
                            {
                                throw_dist = .5f * Mathf.Min(last_diff3, last_diff5);
                            }
                            else
                            {
                                throw_dist = Mathf.Min(last_diff2, last_diff3, last_diff4, last_diff5);
                            }
                        }
                        else
                        {
                            if (UnityManager.fps30)
                            {
                                throw_dist = .5f * Mathf.Max(last_diff3, last_diff5);
                            }
                            else
                            {
                                throw_dist = Mathf.Max(last_diff2, last_diff3, last_diff4, last_diff5);
                            }
                        }// ===================
                        // The fling grows faster than linearly: the distance is multiplied by half
                        // its own size, between 2 and SCROLL_UI_DIST. For example, a distance of
                        // -10 gives -10 * 5 = -50 (if SCROLL_UI_DIST is at least 5), while -2
                        // gives -2 * 2 = -4. The target is then clamped to the column's range.
                        float throw_amount = (throw_dist) * Mathf.Min(Mathf.Max(2f, Mathf.Abs(throw_dist * .5f)), SCROLL_UI_DIST);
                        float scroll_to = column_upgrades_offset[0] + throw_amount;

                        column_upgrades_goal[0] = Mathf.Clamp(scroll_to, 0f, COLUMN_SCROLL_MAX[0]);
                    }//--------------end mouseup
                }//end colscrolling
                // While not dragging, the offset eases toward the goal each frame, keeping
                // SCROLL_FADE of its old value. The view is soft-clamped so an overdrag past
                // either end is shown damped instead of cut off.
                if (!scrolling)
                {
                    column_upgrades_offset[0] = (column_upgrades_offset[0] * SCROLL_FADE) + (column_upgrades_goal[0] * (1f - SCROLL_FADE));
                }
                column_upgrades_view[0] = SoftClamp(column_upgrades_offset[0], 0f, COLUMN_SCROLL_MAX[0]);
            }//end 1
            else if (store_state == 2)
            {
                // Closing finishes only after the popup element is gone; scrolling goes back to
                // what it was when the store opened.
                if (!ui_manager[1].TypeAlive(UIElementType.POPUP_STORE))
                {
                    store_active = false;
                    store_state = 0;

                    screen_can_scroll = old_scroll;
                }
            }//end 2
            else if (store_state == 40)
            {
                // Stays in state 40 until the transaction reports any outcome, then goes back to
                // browsing.
                if (WaitForTransaction())
                {
                    store_state = 1;
                }
            }
        }//end StoreUpdate

        public bool TryToBuySomething(int idx)
        {
            // store_connecting stays true on success and is cleared by WaitForTransaction when an
            // outcome arrives. The failure paths below clear it at once.
            store_connecting = true;
            store_purchase_succeeded = false;
            // In the editor, both availability checks are skipped, so a purchase always proceeds.
            if (Application.isEditor)
            {

            }
            else
            {
                if (!iap_enabled)
                {
                    store_connecting = false;
                    ShowSimpleMessageBottom("IN-APP PURCHASES DISABLED IN OPTIONS", 650, 5f);
                    FlurryLogEvent("STORE_FAILED_PURCHASE", "type", ((IAPType)idx).ToString(), "reason", "GAME_DISABLED_IAP");
                    return false;
                }
                else if (!store_product_info_got)
                {
                    // If product info has not been received, it is requested again so a later
                    // attempt can work, and this attempt fails.
                    store_connecting = false;
                    RequestIAPData();
                    ShowSimpleMessageBottom("COULD NOT CONNECT TO STORE", 550, 5f);
                    FlurryLogEvent("STORE_FAILED_PURCHASE", "type", ((IAPType)idx).ToString(), "reason", "NO_INFO");
                    return false;
                }
            }

            // Clears the three outcome flags that WaitForTransaction polls and records which item
            // is being bought. Stale results from an earlier purchase therefore cannot end this
            // one.
            store_transaction_failed = false;
            store_transaction_cancelled = false;
            store_transaction_succeeded = false;
            store_transaction_idx = idx;

            FlurryLogEvent("STORE_INIT_PURCHASE", "type", ((IAPType)idx).ToString());

            return true;
        }

        public bool WaitForTransaction()
        {
            // Outcomes are checked in a fixed order: failure, then cancellation, then success. In
            // the editor, any attempt that is neither failed nor cancelled completes on the first
            // poll.
            if (store_transaction_failed)
            {
                store_connecting = false;
                store_purchase_succeeded = false;
                ShowSimpleMessageBottom("TRANSACTION FAILED, TRY AGAIN?", 550, 5f);
                FlurryLogEvent("STORE_FAILED_PURCHASE", "type", ((IAPType)store_transaction_idx).ToString(), "reason", "TRANS_FAILED");

                return true;
            }//----------------
            else if (store_transaction_cancelled)
            {
                store_connecting = false;
                store_purchase_succeeded = false;

                FlurryLogEvent("STORE_CANCEL_PURCHASE", "type", ((IAPType)store_transaction_idx).ToString());

                return true;
            }
            else if (Application.isEditor || store_transaction_succeeded)
            {
                store_connecting = false;
                int idx = store_transaction_idx;
                // Raises the save priority so the purchase is weighted toward being saved.
                save_priority_total += 10;

                audio.PlayCue(140, 1f, 0, false);
                // Only item indices 0 to 3 carry a gem amount, taken from iap_manager.gem_amounts.
                // Other indices get the sound and the completion message without a grant here.
                switch (idx)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        AddGemsSimple(iap_manager.gem_amounts[idx]);
                        audio.PlayCue(118, 1f, 0, false);
                        break;
                }
                store_purchase_succeeded = true;
                ShowSimpleMessageBottom("TRANSACTION COMPLETE", 500, 5f);
                
                FlurryLogEvent("STORE_COMPLETE_PURCHASE", "type", ((IAPType)idx).ToString());
                return true;
            }
            // No outcome yet, so the store keeps polling from state 40.
            return false;
        }
    }//end RGame
}
