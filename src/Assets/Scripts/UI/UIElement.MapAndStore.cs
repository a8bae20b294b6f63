/*
 * Draws the world map screen and a set of modal popups (store, bonus unlocks, bonus, confirm,
 * rate, help, not enough gems) for this UI element. DrawMap makes four passes over the map
 * manager's tiles. The first draws connector dots between open neighbours, the second draws tile
 * bases, icons and the unlock, visibility and move animations, the third draws cat figures inside
 * the cat UI layer, and the fourth puts name bars over unlocked cat pictures. Each pass rebuilds a
 * tile's screen position from its grid coordinates and the horizontal map scroll, and skips tiles
 * TooFarOffscreen rejects. Each drawing group is opened by SlideStart and closed by a
 * SlideElements variant, and cat drawing sits between CatUILayerStart and CatUILayerEnd, so these
 * calls must stay paired and in order.
 */
using UnityEngine;

namespace Ralvelia
{
    public partial class UIElement
    {

        /// <summary>
        /// Shared shimmer state is advanced partway through, in anim_state5 and anim_state6. Tiles
        /// whose animation finishes get their anim reset to NONE, so the method changes map tile
        /// state as well as drawing it.
        /// </summary>
        public void DrawMap()
        {
            //Main-map
            SlideStart();		        
        
            // The map origin moves left by the fixed offset plus game.scroll_map_view, so raising
            // the scroll value slides every tile left; y is pinned at -191 because the map only
            // scrolls horizontally.
            Vector2 scrll_pos = Vector2.zero;
            scrll_pos.x -= MAP_DEFAULT_X_OFFSET + game.scroll_map_view;
            scrll_pos.y -= 191;

            // Two dot styles: tiles not yet passed use a 50 unit offset, 0.19 scale and final
            // argument 77; passed tiles use 54, 0.23 and 91, so their dots sit slightly further
            // out and larger.
            float dot_dist= 50.0f;
            float dot_dist2 = 54;

            float dot_scl= 0.19f;
            float dot_scl2 = 0.23f;
            int dot_depth = 77;
            int dot_depth2 = 91;

            MapTile m;
            Vector2 tmppos;
            // First pass, connector dots only. It runs before the tile icons so that the icons are
            // queued after them.
            for (int i = 0; i < MapManager.MAX_TILES; i++)
            {
                if (!game.map_manager.tile[i].alive)
                    continue;
                m = game.map_manager.tile[i];

                tmppos.x = m.pos_x * MAP_SZ + scrll_pos.x;
                tmppos.y = m.pos_y * MAP_SZ + scrll_pos.y;

                // Culls by x only; y is not tested because the map does not scroll vertically.
                if (TooFarOffscreen(tmppos.x)) continue;
                    
                    
                // For each open side, a dot is drawn only if the neighbour in that direction is
                // not a cat picture. The up check looks at pos_y - 1 and offsets by -Vector2.up,
                // so this layout treats smaller y as up. Rotations are 0 for up, PI for down,
                // 3PI/2 for left and PI/2 for right.
                if (m.open_up)
                {
                    if (NotCatPicNextTile(m, 0, -1))
                    {
                        if (!m.passed)
                        {
                            game.DrawSpriteUIRotated(tmppos - Vector2.up * dot_dist - Vector2.up, dot_scl, dot_scl, 0, game.C_white, 1.0f, dot_depth);
                        }
                        else
                        {
                            // Shadow pattern: a black copy at 0.4 alpha, one unit toward +y, and
                            // then the white dot one unit toward -y, which gives a small drop
                            // shadow.
                            game.DrawSpriteUIRotated(tmppos - Vector2.up * dot_dist2 + Vector2.up, dot_scl2, dot_scl2, 0, game.C_black, 0.4f, dot_depth2);
                            game.DrawSpriteUIRotated(tmppos - Vector2.up * dot_dist2 - Vector2.up, dot_scl2, dot_scl2, 0, game.C_white, 1.0f, dot_depth2);
                        }
                    }
                }


                if (m.open_down)
                {
                    if (NotCatPicNextTile(m, 0, 1))
                    {
                        if (!m.passed)
                        {
                            game.DrawSpriteUIRotated(tmppos + Vector2.up * dot_dist + Vector2.up, dot_scl, dot_scl, Mathf.PI, game.C_black, 0.4f, dot_depth);
                            game.DrawSpriteUIRotated(tmppos + Vector2.up * dot_dist - Vector2.up, dot_scl, dot_scl, Mathf.PI, game.C_white, 1.0f, dot_depth);
                        }
                        else
                        {
                            game.DrawSpriteUIRotated(tmppos + Vector2.up * dot_dist2 + Vector2.up, dot_scl2, dot_scl2, Mathf.PI, game.C_black, 0.4f, dot_depth2);
                            game.DrawSpriteUIRotated(tmppos + Vector2.up * dot_dist2 - Vector2.up, dot_scl2, dot_scl2, Mathf.PI, game.C_white, 1.0f, dot_depth2);
                        }
                    }
                }


                if (m.open_left)
                {
                    if (NotCatPicNextTile(m, -1, 0))
                    {
                        if (!m.passed)
                        {
                            game.DrawSpriteUIRotated(tmppos - Vector2.right * dot_dist + Vector2.up, dot_scl, dot_scl, 3 * Mathf.PI / 2.0f, game.C_black, 0.4f, dot_depth);
                            game.DrawSpriteUIRotated(tmppos - Vector2.right * dot_dist - Vector2.up, dot_scl, dot_scl, 3 * Mathf.PI / 2.0f, game.C_white, 1.0f, dot_depth);
                        }
                        else
                        {
                            game.DrawSpriteUIRotated(tmppos - Vector2.right * dot_dist2 + Vector2.up, dot_scl2, dot_scl2, 3 * Mathf.PI / 2.0f, game.C_black, 0.4f, dot_depth2);
                            game.DrawSpriteUIRotated(tmppos - Vector2.right * dot_dist2 - Vector2.up, dot_scl2, dot_scl2, 3 * Mathf.PI / 2.0f, game.C_white, 1.0f, dot_depth2);
                        }
                    }
                }


                if (m.open_right)
                {
                    if (NotCatPicNextTile(m, 1, 0))
                    {
                        if (!m.passed)
                        {
                            game.DrawSpriteUIRotated(tmppos + Vector2.right * dot_dist + Vector2.up, dot_scl, dot_scl, Mathf.PI / 2.0f, game.C_black, 0.4f, dot_depth);
                            game.DrawSpriteUIRotated(tmppos + Vector2.right * dot_dist - Vector2.up, dot_scl, dot_scl, Mathf.PI / 2.0f, game.C_white, 1.0f, dot_depth);
                        }
                        else
                        {
                            game.DrawSpriteUIRotated(tmppos + Vector2.right * dot_dist2 + Vector2.up, dot_scl2, dot_scl2, Mathf.PI / 2.0f, game.C_black, 0.4f, dot_depth2);
                            game.DrawSpriteUIRotated(tmppos + Vector2.right * dot_dist2 - Vector2.up, dot_scl2, dot_scl2, Mathf.PI / 2.0f, game.C_white, 1.0f, dot_depth2);
                        }
                    }
                }
            
            }




            // level_scl is the size of the level type icon; ft is reused later as the animation
            // scale factor.
            float level_scl = 0.22f;
            int sprite_id=0;

            float ft = 0;
            float scl = 0;
            
            // The unlock and visible animations only advance once the element is at least half
            // faded in, or while it fades out. anim_state6 starts only after anim_state5 reaches
            // 0.5, so newly visible tiles pop in after newly unlocked ones. At 0.7 ×
            // FRAMETIME_DRAW per call, and assuming FRAMETIME_DRAW is 1/60, each state needs about
            // 86 calls to go from 0 to 1. Both values are clamped at 1 and are not reset here.
            if (alpha >= 0.5f || fade_die)
            {
                anim_state5 = Mathf.Min(1.0f, anim_state5 + RGame.FRAMETIME_DRAW * 0.7f);
                if (anim_state5 >= 0.5f)
                {
                    anim_state6 = Mathf.Min(1.0f, anim_state6 + RGame.FRAMETIME_DRAW * 0.7f);
                }
            }
            
            // Second pass: tile bases, icons, labels and per-tile animations.
            for (int i = 0; i < MapManager.MAX_TILES; i++)
            {
                if (!game.map_manager.tile[i].alive)
                    continue;
                m = game.map_manager.tile[i];

                tmppos.x = m.pos_x * MAP_SZ + scrll_pos.x;
                tmppos.y = m.pos_y * MAP_SZ + scrll_pos.y;

                if (TooFarOffscreen(tmppos.x)) continue;



                // dot_depth is reused as the base sprite's final argument, 60 for completed tiles
                // and 66 otherwise. Overwriting it is harmless because the first pass is already
                // over.
                if (m.complete)
                    dot_depth = 60;
                else
                    dot_depth = 66;

                // Cat pictures get no base disc. The current level gets a larger green 0.24 disc
                // under its 0.215 white one, which shows as a green rim.
                if (m.type != TileType.CAT_PIC)
                {

                    if (m.type == TileType.LEVEL)
                    {
                        if (m.index == game.move_current_level)
                        {
                            game.DrawSpriteUI(tmppos, 0.24f, 0.24f, game.C_green, 1.0f,66);
                        }
                    }

                    game.DrawSpriteUI(tmppos, 0.215f, 0.215f, game.C_white, 1.0f, dot_depth);
                }

                // Only tiles that are unlocked, about to unlock, or star locks get icons and
                // animations; other tiles show just the base.
                if (m.will_unlock || m.unlocked || m.type == TileType.STARLOCK)
                {
                    float icn_pos = 32.0f;
                    
                    float big_pos = 36;

                    // The quad count is recorded before this tile's icons are queued. The same
                    // value is handed to PreviousQuadsScale after them, so the scale animation
                    // works on this tile's icons.
                    if (m.anim != TileAnim.NONE)
                    {
                        sprite_id = game.quadIndex;
                    }

                    // dot_scl is reset to 1 for each tile and then shrunk by the anim_state2
                    // pulse. With anim_state2 = 0.5 on an unlocked, incomplete tile, scl = 0.4 ×
                    // 1.045 = 0.418 for the glow and dot_scl = 0.9 for the icon. scl is only set
                    // here, and every glow draw below is guarded by unlocked and not complete, so
                    // the glow uses this frame's value.
                    dot_scl = 1;

                    if (!m.complete && m.unlocked)
                    {

                        scl = 0.4f*(dot_scl+anim_state2*0.09f);
                        dot_scl -= anim_state2 * 0.20f;
                    }
                    else if (m.type == TileType.LEVEL)
                    {
                        // Dash and relay levels with fewer than 4 stars pulse by up to 0.1 while
                        // four-star display is on, which invites a replay for the fourth star.
                        if (m.level_type == LevelType.DASH || m.level_type == LevelType.RELAY)
                        {

                            if (m.stars < 4 && game.show_4_stars)
                            {
                                dot_scl -= anim_state2 * 0.1f;
                            }
                        }
                    }
                    switch (m.type)
                    {
                        case TileType.LEVEL:



                            if (m.unlocked && !m.complete)
                            {

                                // The glow alpha is re-rolled between 0.8 and 0.9 on each draw,
                                // which makes it flicker.
                                game.DrawSpriteUI(tmppos, scl, scl, game.C_ui_text2, Random.Range(0.8f, 0.9f), 57);
                            }



                            // dot_depth2 is reused as the name item's second argument: 130 by
                            // default, with a value per level type once the level is unlocked or
                            // about to unlock.
                            dot_depth2 = 130;
                            if (m.type == TileType.LEVEL)
                            {
                                if (m.unlocked || m.will_unlock)
                                {
                                    switch (m.level_type)
                                    {

                                        case LevelType.CHAL_XTREME:
                                            dot_depth2 = 131;
                                            break;
                                        case LevelType.CHALLENGE:
                                            dot_depth2 = 131;
                                            break;
                                        case LevelType.RUSH:
                                            dot_depth2 = 134;
                                            break;
                                        case LevelType.RELAY:
                                            dot_depth2 = 133;
                                            break;
                                        case LevelType.DASH:
                                            dot_depth2 = 132;
                                            break;
                                    }
                                }

                            }

                            // The label is the level number. Text scale is 1.15 below 100 and 1.0
                            // for three digits so that wider numbers still fit. Locked levels are
                            // flagged through !m.unlocked, and the button size follows the dot_scl
                            // pulse.
                            SelectAndDrawNameItemMap("" + m.index, dot_depth2, tmppos - Vector2.up * 3, 0, i, !m.unlocked, 1, 0.925f*dot_scl, m.index<100?1.15f:1.0f, true, !m.complete && m.unlocked);




                            ft = level_scl;


                            big_pos = 36;

                            Vector2 icon_pos;
                            // The type icon normally sits at (-32, -32). On the current level it
                            // flips to (32, -32), because the moved token is drawn at tmppos -
                            // (32, 32), exactly where the icon would otherwise be.
                            icon_pos.x = (game.move_current_level == m.index ? 1 : -1) * icn_pos;
                            icon_pos.y = -icn_pos;

                            // Challenge types show a lives counter and rush, relay and dash show a
                            // fixed sprite. Night levels have no case here, so they get no type
                            // icon. Locked but visible levels draw at 0.8 alpha.
                            switch (m.level_type)
                            {
                                case LevelType.CHALLENGE:
                                case LevelType.CHAL_XTREME:
                                    DrawLivesCounter2(tmppos + icon_pos, m, ft, (m.unlocked ? 1.0f : 0.8f));
                                    break;

                                case LevelType.RUSH:
                                    game.DrawSpriteUI(tmppos + icon_pos, ft, ft, game.C_white, (m.unlocked ? 1.0f : 0.8f),82);
                                    break;

                                case LevelType.RELAY:
                                    game.DrawSpriteUI(tmppos + icon_pos, ft, ft, game.C_white, (m.unlocked ? 1.0f : 0.8f), 79);
                                    break;

                                case LevelType.DASH:
                                    game.DrawSpriteUI(tmppos + icon_pos, ft, ft, game.C_white, (m.unlocked ? 1.0f : 0.8f), 80);
                                    break;
                            }


                            // Stars are drawn 36 units toward +y, below the tile. Xtreme challenge
                            // and night levels use a five-star row. The others use three stars, or
                            // four when the level is dash or relay and show_4_stars is on. Rush
                            // levels show a use counter instead of stars.
                            if (m.unlocked)
                            {

                                if (m.level_type != LevelType.RUSH)
                                {
                                    if (m.level_type == LevelType.CHAL_XTREME || m.level_type == LevelType.NIGHT)
                                    {
                                            Draw5Stars(tmppos + Vector2.up * big_pos, 0.7f, m.stars);
                                    }
                                    else
                                    {
                                            bool extra_stars = (m.level_type == LevelType.DASH || m.level_type == LevelType.RELAY) && game.show_4_stars;

                                     Draw3or4Stars(tmppos + Vector2.up * big_pos, 0.7f, m.stars, extra_stars);
                                    }

                                    if (m.index == game.move_current_level)
                                    {
                                        DrawMovedToken(tmppos - Vector2.one * icn_pos);
                                    }
                                }
                                else
                                {
                                    DrawUsedCounter(tmppos + Vector2.up * big_pos, m,  0.25f, (m.unlocked ? 1.0f : 0.5f));

                                    if (m.index == game.move_current_level)
                                    {
                                        DrawMovedToken(tmppos - Vector2.one * icn_pos);
                                    }
                                }




                                // Night and rush levels also show whether all gems were collected,
                                // at offset (32, -32).
                                if (m.level_type == LevelType.NIGHT || m.level_type == LevelType.RUSH)
                                {
                                    DrawAllGemsSymbol(tmppos, icn_pos, ft, m.all_gems);
                                }
                            }



                            break;
                        // Completed star locks show a done icon with overlay sprite 12. Otherwise
                        // the lock is a selectable icon, and once unlocked it shows its price from
                        // game.stars_locks, indexed by the tile's index.
                        case TileType.STARLOCK:
                                if (m.complete)
                                {
                                    DrawIconItemDone(85, tmppos - Vector2.up * 3, 0.925f);
                                    game.DrawSpriteUI(tmppos, 0.23f, 0.23f, game.C_white, 1.0f,12);
                                }
                                else
                                {
                                if (m.unlocked)
                                {
                                    game.DrawSpriteUI(tmppos, scl, scl, game.C_ui_text2, Random.Range(0.8f, 0.9f), 57);
                                }

                                SelectAndDrawIconItemSmall(85, tmppos - Vector2.up * 3, i, !m.unlocked, 1, 0.925f * dot_scl);

                                    if (m.unlocked)
                                    {
                                        DrawStarPrice(tmppos + Vector2.up * big_pos, game.stars_locks[m.index], -1, 0.7f);
                                    }
                                }
                            break;
                        // Story tiles have no completed variant; they keep the same selectable
                        // icon 84, with the glow only while unlocked and incomplete.
                        case TileType.STORY:

                            if (m.unlocked && !m.complete)
                            {

                                game.DrawSpriteUI(tmppos, scl, scl, game.C_ui_text2, Random.Range(0.8f, 0.9f), 57);
                            }
                            
                            SelectAndDrawIconItemSmall(84, tmppos - Vector2.up * 3, i, !m.unlocked, 1, 0.925f * dot_scl);
                            break;

                        case TileType.CATLOCK:
                            if (m.complete)
                            {
                                DrawIconItemDone(83, tmppos - Vector2.up * 3, 0.925f);
                                game.DrawSpriteUI(tmppos, 0.23f, 0.23f, game.C_white, 1.0f, 12);
                            }
                            else
                            {
                                    if (m.unlocked)
                                    {
                                        game.DrawSpriteUI(tmppos, scl, scl, game.C_ui_text2, Random.Range(0.8f, 0.9f), 57);
                                    }

                                    SelectAndDrawIconItemSmall(83, tmppos - Vector2.up * 3, i, !m.unlocked, 1, 0.925f * dot_scl);
                            }
                            break;

                        // A completed bonus tile is still selectable through an invisible ring
                        // with id i, so it can be opened again after completion.
                        case TileType.BONUS:
                            if (m.complete)
                            {
                                SelectAndDrawInvisRing(tmppos, i, 0.925f);

                                DrawIconItemDone(95, tmppos - Vector2.up * 3, 0.925f);
                                game.DrawSpriteUI(tmppos, 0.23f, 0.23f, game.C_white, 1.0f, 12);


                            }
                            else
                            {

                                if (m.unlocked)
                                {

                                    game.DrawSpriteUI(tmppos, scl, scl, game.C_ui_text2, Random.Range(0.8f, 0.9f), 57);
                                }




                                SelectAndDrawIconItemSmall(95, tmppos - Vector2.up * 3, i, !m.unlocked, 1, 0.925f*dot_scl);
                            }
                            break;

						
                        // The cat picture is shifted diagonally by 54 units (see CatPicOffset).
                        // tmppos stays shifted through the animation step below, so a scaling cat
                        // picture scales about its shifted centre.
                        case TileType.CAT_PIC:
        
                            tmppos += CatPicOffset(m.index)*54;


                            
                            game.DrawSpriteUI(tmppos,0.4f,0.4f, game.C_white, (m.unlocked ? 1.0f : 0.5f),25);
                           
                            
                            if (m.unlocked)
                            {
                                // The selection id comes from the cat type, 1999 - cat_type, not
                                // from the tile slot i. Later code can therefore tell which cat
                                // was tapped.
                                SelectAndDrawInvisRing(tmppos, 1999 - (int)m.cat_type, 2);
                            }

                            break;

                        // Any other tile type falls back to a button labelled with the enum name.
                        default:
                            SelectAndDrawNameItem(m.type.ToString(), tmppos - Vector2.up * 3, 0 , i, !m.unlocked, 1, 0.925f, 0.6f);
                            break;





                    }



                    // BECOME_UNLOCKED and BECOME_VISIBLE scale the tile's quads by a springy Berp
                    // ease of the shared anim_state5 or anim_state6. Every tile with the same
                    // animation therefore grows in step, and each is set back to NONE once its
                    // state reaches 1.
                    if (m.anim == TileAnim.BECOME_UNLOCKED)
                    {

                        ft = Mathfx.Berp(0, 1, anim_state5);

                        game.PreviousQuadsScale(sprite_id, tmppos, ft);

                        if (anim_state5 >= 1.0f)
                        {
                            m.anim = TileAnim.NONE;
                        }
                    }
                    else if (m.anim == TileAnim.BECOME_VISIBLE)
                    {
                        ft = Mathfx.Berp(0, 1, anim_state6);

                        game.PreviousQuadsScale(sprite_id, tmppos, ft);

                        if (anim_state6 >= 1.0f)
                        {
                            m.anim = TileAnim.NONE;
                        }
                    }
                    else if (m.anim == TileAnim.MOVED)
                    {
                        // MOVED uses the tile's own anim_timer at 2 × FRAMETIME_UI per draw, so
                        // the expanding ring lasts about half as many UI frame times as one unit.
                        // The ring clears when the timer reaches 1.
                        m.anim_timer += RGame.FRAMETIME_UI*2.0f;
                        DrawMovedEffect(tmppos, m.anim_timer);
                        if (m.anim_timer >= 1.0f)
                        {
                            m.anim = TileAnim.NONE;
                        }
                    }
                   	    
								
                }
            }

            // The slide group is closed before the cat layer opens; the cat figures and UI
            // particles are drawn inside their own slide group.
            SlideElements(1, 0);
            game.CatUILayerStart();

            SlideStart();
            game.DrawParticlesUI();

            // n_cats has 8 slots indexed by cat type and counts off-screen cat pictures that also
            // pass TooFarOffscreen2. The second and later such picture of one type triggers
            // StartTeleportIn(1.0, 1.5) on that cat's UI animation on each draw where the count
            // passes 1.
            int[] n_cats = new int[8];

            for (int i = 0; i < MapManager.MAX_TILES; i++)
            {
                if (!game.map_manager.tile[i].alive || game.map_manager.tile[i].type != TileType.CAT_PIC)
                    continue;
                m = game.map_manager.tile[i];

                tmppos.x = m.pos_x * MAP_SZ + scrll_pos.x;
                tmppos.y = m.pos_y * MAP_SZ + scrll_pos.y;

                if (TooFarOffscreen(tmppos.x))
                {
                    if (TooFarOffscreen2(tmppos.x))
                    {
                        n_cats[(int)m.cat_type]++;

                        if (n_cats[(int)m.cat_type] > 1)
                        {
                            game.cat_anim_ui[(int)m.cat_type].StartTeleportIn(1.0f, 1.5f);
                        }
                    }

                    continue;
                }

                if (m.unlocked)
                {
                    tmppos += CatPicOffset(m.index) * 54;
                    // Cats on columns below 70 get true for the third argument. Size is 23 scaled
                    // by the per-cat k_size_mod, so larger cats keep their proportions.
                    DrawCatCostumes(tmppos, m.cat_type, (m.pos_x<70), 23.0f * game.k_size_mod[(int)m.cat_type]);
                }
            }



            SlideElements(1, 0);
            game.CatUILayerEnd();

            // Fourth pass, after the cat layer closes, so name bars and titles are queued after
            // the cat figures. Both are placed about 70 units toward +y from the shifted picture.
            SlideStart();
            for (int i = 0; i < MapManager.MAX_TILES; i++)
            {
                if (!game.map_manager.tile[i].alive)
                    continue;
                m = game.map_manager.tile[i];

                tmppos.x = m.pos_x * MAP_SZ + scrll_pos.x;
                tmppos.y = m.pos_y * MAP_SZ + scrll_pos.y;



                if (TooFarOffscreen(tmppos.x)) continue;


                if (m.type == TileType.CAT_PIC)
                {
                    if (m.unlocked)
                    {
                        tmppos += CatPicOffset(m.index) * 54;


                        game.DrawQuadBarHorizontal(tmppos + Vector2.up * 70.0f, 23.0f, 23.0f, 140, game.C_white, 73);


                        game.DrawTitle(game.GetCatName(m.cat_type), tmppos + Vector2.up * 67, 1f, game.C_white, true, true);
                    }
                }
            }

            SlideElements(1, 0);
        }

        /// <summary>
        /// The pulse runs from 0 to 1. The ring grows from 0.17 to 0.34 scale while fading from
        /// full alpha to 0; at pulse 0.5 it is 0.255 scale and 0.5 alpha.
        /// </summary>
        public void DrawMovedLock(Vector2 pos, float pulse)
        {
            

            float ring_scl = 1+ pulse;


            game.DrawSpriteUI(pos, 0.17f * ring_scl, 0.17f * ring_scl, game.C_green, 1-pulse, 143);
        }

        /// <summary>
        /// This is the same expanding fade as DrawMovedLock, but larger: 0.24 scale growing to
        /// 0.48, and fully transparent at pulse 1. DrawMap feeds it the tile's anim_timer.
        /// </summary>
        public void DrawMovedEffect(Vector2 pos, float pulse)
        {
           
            float ring_scl = 1 + pulse;

            game.DrawSpriteUI(pos, 0.24f*ring_scl, 0.24f * ring_scl, game.C_green, 1-pulse, 66);
        }

        /// <summary>
        /// The token breathes with the shared anim_state2 pulse, from 0.17 to 0.187 scale when
        /// anim_state2 is 1.
        /// </summary>
        public void DrawMovedToken(Vector2 pos)
        {
            float bounce = 1 + anim_state2 * 0.1f;

            
            game.DrawSpriteUI(pos, 0.17f * bounce, 0.17f * bounce, game.C_white, 1.0f, 143);
        }



        /// <summary>
        /// Returns false only when a tile exists at the offset and is a cat picture. A null result
        /// from GetTileByPos, meaning no tile there, counts as a free neighbour and returns true.
        /// </summary>
        public bool NotCatPicNextTile(MapTile mt, int x, int y)
        {
            MapTile m2 = game.map_manager.GetTileByPos(mt.pos_x + x, mt.pos_y + y);
            if (m2 != null)
            {
                return (!(m2.type == TileType.CAT_PIC));
            }

            return true;
        }
       
        
        /// <summary>
        /// Maps a cat picture's index to a diagonal unit vector: 0 → (-1, -1), 1 → (1, -1), 3 →
        /// (-1, 1), and 2 or any other value → (1, 1). Multiplied by 54, this spreads up to four
        /// pictures into the corners around their tile.
        /// </summary>
        public Vector2 CatPicOffset(int idx)
        {
            Vector2 v2 = Vector2.one;

            if (idx == 0) { v2.x *= -1; v2.y *= -1; }
            else if (idx == 1) { v2.y *= -1; }
            else if (idx == 3) { v2.x *= -1; }

            return v2;
        }


        public void DrawAllGemsSymbol(Vector2 pos, float offset, float sz, bool complete)
        {
            // The symbol is placed at (+offset, -offset). With offset 32 it sits at (32, -32) from
            // the tile centre.
            pos.x += offset;
            pos.y -= offset;

            if (complete)
            {
                game.DrawSpriteUI(pos, sz, sz, game.C_white, 1.0f, 89);
            }
            else
            {
                game.DrawSpriteUI(pos, sz, sz, game.C_white, 1.0f, 88);
            }
        }






        /// <summary>
        /// The backdrop covers 800 × 450 at the origin with alpha capped at 0.65, so it never fully
        /// hides the screen. Items are drawn first, then the title bar, the icon item at the bar's
        /// left end, and the gem total at its right end.
        /// </summary>
        public void DrawPopupStore()
        {
            float alph = Mathf.Min(0.65f, alpha);
            game.DrawQuadUI(Vector2.zero, 800, 450, game.C_ui_pause, alph, 0);

            SlideStart();


            Vector2 pos;
            pos.x = 0;
            pos.y = RGame.UI_TOP + TITLE_GAP_TOP;

            DrawStoreItems(pos);

         float wid_bar = 255;
         float wid_bar2 = wid_bar * 2;

            game.DrawQuadBarHorizontal(pos + Vector2.up * 3, 45, 45, wid_bar2, game.C_white, 25);
            game.DrawTitle("STORE", pos - Vector2.right * (wid_bar - 40.0f), 1.6f, game.C_white, false, false);


            // pos.y is still at the title row here, so the icon item and gem counter share that
            // line.
            pos.x = -wid_bar;
            SelectAndDrawIconItemSmall(2, pos, 1099, false, 1.0f, 0.75f);

            
            pos.x = position.x + wid_bar;


            game.DrawQuadBarHorizontal(pos - Vector2.right * 70.0f + Vector2.up * 2, 26, 26, 140, game.C_white, 67);

            // The gem count grows by up to 30% while gems_flash is set. Above 1,000,000 gems it is
            // shrunk by 0.9 so that longer numbers fit the 140 wide bar; for example, gems_flash 0
            // with 2,000,000 gems gives scale 0.9.
            float scl = 1.0f + 0.3f*game.gems_flash;

            if (game.gems_total > 1000000)
                scl *= 0.9f;

            DrawAGem(pos + Vector2.up*1, 22 * scl);

            DrawStringSmallShadow(game.ConvertToScore(game.gems_total), pos - Vector2.right * 25.0f + Vector2.up * 1, 0.9f* scl, StringOffset.RIGHT, game.C_ui_text_hi);

            // The slide speed is derived from the row's y, so rows further down move at a
            // different rate.
            SlideElements4(pos.y * STORE_SPD);
        }


        public void DrawOfferwallButton(Vector2 pos)
        {
            // The button text sits 26 units toward -y and the icon 13 units toward +y within one
            // background. The icon uses selection id 1098.
            DrawMedBG(pos + Vector2.right * 60.0f, 55.0f, 170, 8);
            DrawStringSmallShadow("FREE GEMS", pos - Vector2.up * 26, 0.6f, StringOffset.CENTER, game.C_ui_text2);

            SelectAndDrawIconItemSmall(23, pos + Vector2.up * 13, 1098, false, 1.0f, 0.75f);
        }



        /// <summary>
        /// Lays out store items in scroll column 0. The content starts 90 units below the title row
        /// and is shifted by the column's current scroll, and the three items are spaced 100 apart.
        /// DrawStoreItem adds 20 more after any item with a second description line.
        /// </summary>
        public void DrawStoreItems(Vector2 pos)
        {
            int col = 0;
            pos.y -= game.column_upgrades_view[col];


            pos.y += 90;





            for (int i = 0; i < 3; i++)
            {
                DrawStoreItem(ref pos, i, col);

                // Each item's slide speed is set from its own y right after it is drawn, so that
                // items stagger as they slide in.
                SlideElements4(pos.y * STORE_SPD);

                pos.y += 100;
            }
            
            
            
            float offset2 = 10;
            
            // The bottom edge passed as the scroll limit is 10 units above the slot after the last
            // item. With no scroll and single-line items, that is 90 + 300 - 10 = 380 below the
            // title row.
            pos.y -= offset2;


			
            UpdateGameColumnScrollMax(col, pos.y);
        }


        /// <summary>
        /// pos is passed by ref so that items with a second description line can push the following
        /// items down 20 units. The selection id defaults to 1000 + idx, for example 1002 for the
        /// third item.
        /// </summary>
        public void DrawStoreItem(ref Vector2 pos, int idx, int col, int sel_override = -1, bool always_draw = false)
        {

            if (sel_override < 0)
            {
                sel_override = 1000 + idx;
            }

            // Items above the visible top (position.y - 10) are skipped unless always_draw is set.
            // They return before the two-line spacing is added, so a hidden item adds no extra 20.
            if (pos.y < position.y - 10 && !always_draw)
                return;


            string tmpp = game.iap_manager.iap_price_string[idx];


            bool upgrade = game.iap_manager.iap_purchase_count[idx] > 0;
            // The second assignment decides: upgrade is true only when the purchase count is above
            // 4, so 5 purchases mark the item as upgraded and 4 do not.
            upgrade = game.iap_manager.iap_purchase_count[idx] >4;

            string u_name = game.iap_manager.iap_name[idx];
            
            
            
            string u_desc = game.iap_manager.iap_desc[idx];
            
            int u_icon = game.iap_manager.iap_icon[idx];


            Vector2 tmpvec = pos;



            

            
            // A non-empty iap_desc2 switches the card to the taller two-line layout: a 58 high,
            // 421 wide bar shifted 21 units, instead of 48 high and STORE_WIDTH2 - 10 wide.
            bool rb = game.iap_manager.iap_desc2[idx] != "";


            if (rb)
            {
                game.DrawQuadBarHorizontal(tmpvec + Vector2.up * 21, 58, 58, 421, game.C_white, 43);


            }
            else
            {
                game.DrawQuadBarHorizontal(tmpvec + Vector2.up * 11, 48.0f, 48.0f, STORE_WIDTH2 - 10, game.C_white, 43);

            }


            DrawStringSmallShadow(u_desc, tmpvec + Vector2.up * 42, 0.6f, StringOffset.CENTER, game.C_ui_text2);



            if (rb)
            {
                DrawStringSmallShadow(game.iap_manager.iap_desc2[idx], tmpvec + Vector2.up * 62, 0.6f, StringOffset.CENTER, game.C_ui_text2);
            }



            float wide = STORE_WIDTH2;



            // Upgraded items draw a plain bar in place of the selectable button, so they cannot be
            // selected for purchase again.
            if (upgrade)
            {
                game.DrawQuadBarHorizontal(tmpvec, UPGRADE_HEIGHT, UPGRADE_HEIGHT, wide, game.C_white, upgrade ? 27 : 4);
            }
            else
            {
				  SelectAndDrawNameItem("", tmpvec - Vector2.up * 3, 2.7f, sel_override, false, 1.0f, 0.72f, 1, false);
            }


            // The icon sits 220 units left of the card centre, the name 35 further right, and the
            // price box at +180.
            tmpvec.x = pos.x - 220;

            game.DrawSpriteUI(tmpvec, 0.2f, 0.2f, game.C_white, 1.0f, u_icon);

            tmpvec.x += 35;

            game.DrawTitle(u_name, tmpvec, 0.9f, game.C_ui_text_hi, false, true);


            tmpvec.x = pos.x + 180;

       

            game.DrawQuadBarHorizontal(tmpvec - Vector2.up * 1, 22, 22, 80, game.C_white, 67);

            // Upgraded items show a shadowed ring with sprite 11 inside instead of the price
            // string.
            if (upgrade)
            {
                
                float ring_scl = 0.160f;

                game.DrawSpriteUI(tmpvec + Vector2.up * 1, ring_scl, ring_scl, game.C_black, 0.4f, 32);
                game.DrawSpriteUI(tmpvec + Vector2.up * -1, ring_scl, ring_scl, game.C_white, 1.0f, 32);
                game.DrawSpriteUI(tmpvec, 0.17f, 0.17f, game.C_white, 1f, 11);
                

            }
            else
            {
                game.DrawTitle(tmpp, tmpvec - Vector2.up * 2.5f, 1.0f, game.C_ui_text2, true, true);
            }


            // The optional banner sits on a 200 wide bar 29 units toward -y, above the card.
            if (game.iap_manager.iap_banner[idx] != "")
            {
                tmpvec.x = pos.x;
                tmpvec.y = pos.y - 29.0f;
                game.DrawQuadBarHorizontal(tmpvec, 13, 13, 200, game.C_white, 52);
                DrawStringSmallShadow(game.iap_manager.iap_banner[idx], tmpvec - Vector2.up * 1, 0.6f, StringOffset.CENTER, game.C_white);

            }



            if (rb)
            {
                pos.y += 20;
            }
        }

        /// <summary>
        /// counter1 selects which power intro is shown.
        /// </summary>
        public void DrawPopupPowerIntro()
        {
            DrawPowerIntro(counter1);
        }


        /// <summary>
        /// counter1 picks the page. Page 0, and any value other than 1 to 3, shows items 0 and 1;
        /// page 1 shows 2 and 3; page 2 shows 4 and 5; page 3 shows only item 6. The corner icons
        /// use selection ids 1002 and 1003.
        /// </summary>
        public void DrawPopupBonusUnlocks()
        {
            float alph = Mathf.Min(0.65f, alpha);
            game.DrawQuadUI(Vector2.zero, 800, 450, game.C_ui_pause, alph, 0);

            SlideStart();

            Vector2 pos = position;


			DrawLargeBG(pos, 240, 340, 14);

            DrawTitle2(display_string, pos - Vector2.up * 235, 0.8f, 820);

            SelectAndDrawIconItemLarge(2, pos - Vector2.up * 235 - Vector2.right * 335, 1002, false, 1.0f, 0.4f);
            SelectAndDrawIconItemLarge(144, pos - Vector2.up * 235 + Vector2.right * 335, 1003, false, 1.0f, 0.4f);


            // The body text row sits 150 units toward -y. With no third string, display_string2
            // goes through DrawSplitTitle; otherwise two lines are drawn 25 units either side.
            pos.y -= 150;
        
            if (display_string3 == "")
            {
                DrawSplitTitle(display_string2, pos, 1.1f);
            }
            else
            {
                game.DrawTitle(display_string2, pos - Vector2.up * 25.0f, 1.1f, game.C_white, true, true);
                game.DrawTitle(display_string3, pos + Vector2.up * 25.0f, 1.1f, game.C_white, true, true); 
            }



            pos.y += 95;

            // The column is switched to 2 before the unlock items are drawn, so DrawUnlockItem2
            // runs with column 2 active.
            game.active_column = 2;


            switch (counter1)
            {
                default:
                    DrawUnlockItem2(pos, 0);

                    pos.y += 145;
                    DrawUnlockItem2(pos, 1);
                    break;
                case 1:
                    DrawUnlockItem2(pos, 2);

                    pos.y += 145;
                    DrawUnlockItem2(pos, 3);
                    break;

                case 2:
                    DrawUnlockItem2(pos, 4);

                    pos.y += 145;
                    DrawUnlockItem2(pos, 5);
                    break;


                // The single item on page 3 is moved 70 further, about half the 145 pair spacing,
                // so it sits between where a pair would go. The final y is -150 + 95 + 70 = +15
                // from position.
                case 3:
                    pos.y += 70.0f;

                    DrawUnlockItem2(pos, 6);
                    break;
            }


            SlideElements2(2, 0);
        }





        /// <summary>
        /// This is a 180 high box with the title 175 toward -y, one corner icon with id 1002, and
        /// body text at -90. The button with id 1003 sits at -90 + 150 = +60 from position.
        /// </summary>
        public void DrawPopupBonus()
        {
            float alph = Mathf.Min(0.65f, alpha);
            game.DrawQuadUI(Vector2.zero, 800, 450, game.C_ui_pause, alph, 0);

            SlideStart();

            Vector2 pos = position;


			    float height = 180;
			
            DrawLargeBG(pos, height, 340, 14);


            DrawTitle2(display_string, pos - Vector2.up * (height-5), 0.8f, 710);

            SelectAndDrawIconItemLarge(2, pos - Vector2.up * (height - 5) - Vector2.right * 280, 1002, false, 1.0f, 0.4f);


            pos.y -= 90;

            if (display_string3 == "")
            {
                DrawSplitTitle(display_string2, pos, 1.1f);
            }
            else
            {
                game.DrawTitle(display_string2, pos - Vector2.up * 20, 1.1f, game.C_white, true, true);
                game.DrawTitle(display_string3, pos + Vector2.up * 30, 1.1f, game.C_white, true, true);
            }


            pos.y += 150;

            SelectAndDrawIconItemLarge(144, pos, 1003, false, 1.0f, 1);

            SlideElements2(2, 0f);
        }

        /// <summary>
        /// The confirm button (icon 12, id 1001) sits 40 units toward +y, or 45 when two body lines
        /// are shown. A gem price is drawn 80 below it only when counter1 is positive.
        /// </summary>
        public void DrawPopupConfirm()
        {

            float alph = Mathf.Min(0.65f, alpha);
            game.DrawQuadUI(Vector2.zero, 800, 450, game.C_ui_pause, alph, 0);

            SlideStart();
            
            Vector2 pos = position;


            DrawLargeBG(pos, 180, 340, 14);

            DrawTitle2(display_string, pos - Vector2.up * 175, 0.8f, 710);

            SelectAndDrawIconItemLarge(2, pos - Vector2.up * 175 - Vector2.right*280, 1000, false, 1.0f, 0.4f);

            pos.y -= 100;
            if (display_string3 == "")
            {
                game.DrawTitle(display_string2, pos, 1.2f, game.C_white, true, true);
            }
            else
            {
                game.DrawTitle(display_string2, pos - Vector2.up * 20, 1.1f, game.C_white, true, true);
                // While flash is set, the second line is drawn inside a 400 wide mini bar instead
                // of as plain title text.
                if (flash)
                {
                    

                    DrawMiniBar(display_string3, pos + Vector2.up * 25.0f, 400);
                }
                else
                {
                    game.DrawTitle(display_string3, pos + Vector2.up * 25.0f, 1.1f, game.C_white, true, true);
                }
                pos.y += 5;
            }


            pos.y += 140;

            SelectAndDrawIconItemLarge(12, pos, 1001, false, 1, 1);


            if (counter1 > 0)
            {
                DrawGemPrice(pos + Vector2.up * 80, counter1, -1, 1.5f);
            }

            SlideElements2(2, 0f);
        }


        
        /// <summary>
        /// Two buttons use selection ids 0 on the right and 1 on the left. The left label reads NO
        /// THANKS once rtg_final is set and LATER before. The tutorial cat is drawn 140 units below
        /// the title row, with an invisible ring (id 1999) making it selectable.
        /// </summary>
        public void DrawPopupRateTheGame()
        {


            float alph = Mathf.Min(0.65f, alpha);


            SlideStart();

            Vector2

 pos = position;


            DrawLargeBG(pos, 180, 450, 14);

            DrawTitle2("RATE BOMBCATS NOW?", pos - Vector2.up * 175, 0.8f, 820);


            pos.y -= 100;

            game.DrawTitle(game.GetCatName((CatType)game.tutorial_cat) + " HOPES YOU LOVE BOMBCATS!", pos - Vector2.up*22, 1.1f, game.C_white, true, true);


            pos.y += 100;
			
            SelectAndDrawNameItem("RATE IT", pos + Vector2.right*250, 1f, 0, false, 1.0f,1, 1.0f, true);
            SelectAndDrawNameItem((game.rtg_final) ? "NO THANKS" : "LATER", pos - Vector2.right*250, 1f, 1, false, 1.0f,1, 1.0f, true);

            pos.y += 40.0f;

            game.DrawSpriteUI(pos, 0.5f, 0.5f, game.C_white, 1.0f, 25);
            SelectAndDrawInvisRing(pos, 1999, 2.5f);


            // The cat is drawn in a separate slide group inside the cat UI layer, using the same
            // pos as its ring so that the two line up.
            SlideElements(1.5f, 0f);
            game.CatUILayerStart();

            SlideStart();
            game.DrawParticlesUI();
            DrawCatCostumes(pos, (CatType)game.tutorial_cat, true, 30 * game.k_size_mod[game.tutorial_cat]);

           
            SlideElements(1.5f, 0);
            game.CatUILayerEnd();
        }



        /// <summary>
        /// help_type below 3 gives the corner icon and button 144 with id 1001. Otherwise only
        /// button 12 is shown and it takes id 1000.
        /// </summary>
        public void DrawPopupHelp()
        {
         

            float alph = Mathf.Min(0.65f, alpha);
            game.DrawQuadUI(Vector2.zero, 800, 450, game.C_ui_pause, alph, 0);

            SlideStart();

            Vector2

 pos = position;

            DrawLargeBG(pos, 180, 340, 14);

            DrawTitle2(game.help_title, pos - Vector2.up * 175, 0.8f, 710);

            if (game.help_type < 3)
            {
                SelectAndDrawIconItemLarge(2, pos - Vector2.up * 175 - Vector2.right * 280, 1000, false, 1.0f, 0.4f);
            }


            pos.y -= 90;




            game.DrawTitle(game.help_text1, pos - Vector2.up * 22, 0.9f, game.C_white, true, true);
            game.DrawTitle(game.help_text2, pos + Vector2.up * 22, 0.9f, game.C_white, true, true);
            pos.y += 140;

            if (game.help_type < 3)
            {
                SelectAndDrawIconItemLarge(144, pos, 1001, false, 1, 1);
            }
            else
            {

                SelectAndDrawIconItemLarge(12, pos, 1000, false, 1, 1);
            }


            SlideElements2(2, 0f);
        }


        public void DrawPopupNotEnough()
        {
            float alph = Mathf.Min(0.65f, alpha);
            game.DrawQuadUI(Vector2.zero, 800, 450, game.C_ui_pause, alph, 0);

            SlideStart();

            Vector2 pos = position;


            DrawLargeBG(pos, 180, 340, 14);

            DrawTitle2("NOT ENOUGH GEMS", pos - Vector2.up * 175, 0.8f, 710);

            pos.y -= 95;
            
            // Assigning the default text changes the display_string field itself, so it persists
            // for later draws of this popup.
            if (display_string == "")
            {
                display_string = "UNLOCK THIS ITEM";
            }

            game.DrawTitle("YOU NEED " + game.ConvertToScore(counter1) + " GEMS", pos - Vector2.up * 22, 1.1f, game.C_white, true, true);
            game.DrawTitle("TO " + display_string, pos + Vector2.up * 22, 1.1f, game.C_white, true, true);
            
            pos.y += 140;
            
            SelectAndDrawIconItemLarge(2, pos, 1000, false, 1.0f, 1);
            pos.y += 90;
            // Once alpha is below 0.1 and the popup is not fading out, counter2 is set to the
            // smallest gem pack that covers the shortfall. For example, with gem_amounts {500,
            // 2000}, needing 1200 and having 300: diff = 900, which is not below 500 but is below
            // 2000, so counter2 = 1. A negative diff, meaning the player already has enough, gives
            // 0.
            if (alpha < 0.1f && !fade_die)
            {

                long diff = counter1 - game.gems_total;
                counter2 = 2;

                if (diff < game.iap_manager.gem_amounts[0])
                {
                    counter2 = 0;
                }
                else if (diff < game.iap_manager.gem_amounts[1])
                {
                    counter2 = 1;
                }
            }


            pos.y += 100;

            SlideElements2(2, 0f);
        }
    }

}
