/*
 * Draws the game's modal popups, settings screens, daily spinner reward and scrolling credits by
 * issuing draw calls directly, one method per screen. Popups dim the 800×450 area with a
 * translucent quad, call SlideStart, lay out a panel around the element's position and end with
 * SlideElements2. Menus place widgets at fixed offsets and separate groups with SlideElements
 * calls that take differing arguments. Text and numbers come from the shared fields
 * display_string, display_string2, display_string3, counter1 and flash, and from game state such
 * as the spinner arrays and gem totals. The credits move anim_state on each draw and give every
 * entry a fixed offset within a wrapping scroll.
 */
using UnityEngine;
using Ralvelia;

namespace Ralvelia {
public partial class UIElement{

    /// <summary>
    /// Fixed-text popup. The dimming alpha follows the element's alpha but is capped at 0.65, so
    /// the screen behind stays partly visible even when the popup is fully shown.
    /// </summary>
    public void DrawPopupNight() {

		float difalpha0 = Mathf.Min(0.65f, alpha);
		game.DrawQuadUI(Vector2.zero, 800f, 450f, game.C_ui_pause, difalpha0);

	    SlideStart();

	    //panel
	    Vector2 posx = position;
    	DrawLargeBG(posx, 180,340, 14);

    	DrawTitle2("NIGHT LEVELS", posx - Vector2.up*175f, 0.8f, 710); 

	    // The two text lines sit 30 units either side of the point 75 above the panel centre. The
	    // +140 that follows puts the button 65 below the centre.
	    posx.y -= 75f;
    	game.DrawTitle("UPGRADED CATS REQUIRED", posx - Vector2.up*30, 1.2f, game.C_white, true, true); 
    	game.DrawTitle("TO PLAY NIGHT LEVELS", posx + Vector2.up*30, 1.2f, game.C_white, true, true);

		posx.y += 140f;

		SelectAndDrawIconItemLarge(2, posx, 1000, false, 1f, 0.8f); 

	    SlideElements2(2f,0f);
    }

    /// <summary>
    /// Generic message popup. display_string is the title and counter1 chooses the body layout.
    /// When it is above 90, display_string2 alone goes through DrawSplitTitle. Otherwise
    /// display_string2 and display_string3 are drawn as two separate lines.
    /// </summary>
    public void DrawPopupInfo() {

		float difalpha0 = Mathf.Min(0.65f, alpha);
		game.DrawQuadUI(Vector2.zero, 800f, 450f, game.C_ui_pause, difalpha0);

	    SlideStart();

	    //panel
	    Vector2 posx = position;
    	DrawLargeBG(posx, 180,340, 14);

    	DrawTitle2(display_string, posx - Vector2.up*175f, 0.8f, 710); 

	    //string
        if(counter1 > 90) {
	        posx.y -= 75f;
            DrawSplitTitle(display_string2, posx, 1.05f);

        } else {
	        posx.y -= 75f;
        	game.DrawTitle(display_string2, posx-Vector2.up*30f, 1.1f, game.C_white, true, true); 
        	game.DrawTitle(display_string3, posx+Vector2.up*30f, 1.1f, game.C_white, true, true); 
        }

		posx.y += 140f;

        // flash only changes which icon the button uses; the button id stays 1000 either way.
        if (flash) SelectAndDrawIconItemLarge(12, posx, 1000, false, 1f, 0.8f); 
        else SelectAndDrawIconItemLarge(2, posx, 1000, false, 1f, 0.8f); 
	    SlideElements2(2f,0f);
    }

        /// <summary>
        /// Same layout as DrawPopupInfo, but the body always uses two lines, 22 units either side
        /// of the point 100 above the centre. The icon is drawn at full scale, 1f instead of 0.8f.
        /// </summary>
        public void DrawPopupStarlockInfo() {

		    float difalpha0 = Mathf.Min(0.65f, alpha);
		    game.DrawQuadUI(Vector2.zero, 800f, 450f, game.C_ui_pause, difalpha0);

	        SlideStart();

	        //panel
	        Vector2 posx = position;
            DrawLargeBG(posx, 180,340, 14);

            DrawTitle2(display_string, posx - Vector2.up*175f, 0.8f, 710); 

	        posx.y -= 100f;
	        //string
            game.DrawTitle(display_string2, posx-Vector2.up*22, 1.1f, game.C_white, true, true); 
            game.DrawTitle(display_string3, posx+Vector2.up*22, 1.1f, game.C_white, true, true); 

		    posx.y += 150f;

		//star!
		    SelectAndDrawIconItemLarge(2, posx, 1000, false, 1f, 1f); 

	        SlideElements2(2f,0f);

    }

    /// <summary>
    /// Skip popup. counter1 holds the gem price here. A small icon sits beside the title, 280 units
    /// left of it.
    /// </summary>
    public void DrawPopupSkipInfo() {

		float difalpha0 = Mathf.Min(0.65f, alpha);
		game.DrawQuadUI(Vector2.zero, 800f, 450f, game.C_ui_pause, difalpha0);

	    SlideStart();

	    //panel
	    Vector2 posx = position;
    	DrawLargeBG(posx, 180,340, 14);

    	DrawTitle2(display_string, posx - Vector2.up*175f, 0.8f, 710); 

	    //icon
		SelectAndDrawIconItemLarge(2, posx - Vector2.up*175f - Vector2.right*280f, 1000, false, 1f, 0.4f); 

	    posx.y -= 100f;
        // An empty display_string3 gives one larger line at 1.2 scale. Otherwise two 1.1 lines are
        // drawn and the button is pushed 5 units further down to make room.
        if(display_string3 == string.Empty) {
    	    game.DrawTitle(display_string2, posx, 1.2f, game.C_white, true, true); 
        } else {
    	    game.DrawTitle(display_string2, posx-Vector2.up*20f, 1.1f, game.C_white, true, true); 
    	    game.DrawTitle(display_string3, posx+Vector2.up*25f, 1.1f, game.C_white, true, true); 
            posx.y += 5f;
        }

		posx.y += 140f;

		// The fourth argument is true when the player cannot afford the price. For example, 30
		// gems against a price of 50 passes true.
		SelectAndDrawIconItemLarge(12, posx, 1001, game.gems_total < counter1, 1f, 1f); 

        // A zero or negative price draws no price label, so a free skip shows only the button.
        if (counter1 > 0) {
            DrawGemPrice(posx + Vector2.up*80f, counter1, -1, 1.5f);
        }

	    SlideElements2(2f,0f);
    }

    public void DrawPopupNotYet() {

		float difalpha0 = Mathf.Min(0.65f, alpha);
		game.DrawQuadUI(Vector2.zero, 800f, 450f, game.C_ui_pause, difalpha0);

	    SlideStart();

	    //panel
	    Vector2 posx = position;
    	DrawLargeBG(posx, 180,340, 14);

    	DrawTitle2(display_string, posx - Vector2.up*175f, 0.8f, 710); 

	    //icon
		SelectAndDrawIconItemLarge(2, posx - Vector2.up*175f - Vector2.right*280f, 1000, false, 1f, 0.4f); 

	    posx.y -= 120f;
    	game.DrawTitle("THIS ITEM IS AVAILABLE", posx, 1.0f, game.C_white, true, true); 
        posx.y += 40f;
    	game.DrawTitle("LATER IN THE GAME", posx, 1.0f, game.C_white, true, true); 

	    SlideElements2(2f,0f);
    }

    public void DrawPopupNotEnoughItem(int popup_item, Vector2 pos) {
    }

    /// <summary>
    /// Daily spinner reward screen. The gem and power counter goes in its own slide group before
    /// the panel, so it animates with 1.6/0.04 instead of the panel's settings.
    /// </summary>
    public void DrawPopupWelcomeBack() {

		float difalpha0 = Mathf.Min(0.65f, alpha);
		game.DrawQuadUI(Vector2.zero, 800f, 450f, game.C_ui_pause, difalpha0);

	    SlideStart();

	    Vector2 posx = position;

		//counter
		DrawGemAndPowerCounter(posx - Vector2.up*230f,1f);

	    SlideElements2(1.6f,0.04f);

    	DrawLargeBG(posx, 180,340, 14);

    	DrawTitle2(display_string, posx - Vector2.up*175f, 0.8f, 710); 

	    // From here on y is absolute (-135), not relative to position.y, while x still follows
	    // position.x.
	    posx.y = -135f;

        // If game.welcome_back is set, the refill banner takes the top slot and the spinners drop
        // to -25. Otherwise they sit at -35.
        if(game.welcome_back) {
            DrawMiniBar("CHALLENGE & GEM RUSH ATTEMPTS REFILLED", posx, 525f, false);
            posx.y = -25f;
        } else {
            posx.y = -35f;
        }

	    DrawSpinners(posx);

	    posx.y += 140f;

        // An empty spinner_award_string means nothing has been won yet, so only the prompt is
        // shown. Once it is set, the branch chosen depends on the kind of visit.
        if(game.spinner_award_string == string.Empty) {
            game.DrawTitle("TAP TO WIN", posx, 1.2f, game.C_white, true, true); 
        } else if(game.welcome_back) {
            if(game.days_in_a_row > 1) {
                posx.y -= 25f;
                DrawDoublePrizeLine(posx);
                posx.y += 95f;
                game.DrawQuadBarHorizontal(posx, 38,38, 380f, game.C_white, 73);
                game.DrawTitle("STREAK BONUS!  +" + game.ConvertToScore(game.daily_gems) +" GEMS", posx-Vector2.up*30/2, 0.8f, game.C_white, true, true); 
                game.DrawTitle("PLAYED " + game.ConvertToScore(game.days_in_a_row) + " DAYS IN A ROW", posx+Vector2.up*30/2, 0.8f, game.C_white, true, true); 

            } else {
                posx.y -= 20f;
                DrawDoublePrizeLine(posx);
            }

        } else {
            posx.y -= 25f;
            DrawDoublePrizeLine(posx);
            posx.y += 95f;
            game.DrawQuadBarHorizontal(posx, 38,38, 380f, game.C_white, 73);
            game.DrawTitle("CHALLENGE COMPLETE BONUS!", posx-Vector2.up*30/2, 0.8f, game.C_white, true, true); 
            game.DrawTitle(game.ConvertToScore(game.chal_gems) + " GEMS", posx+Vector2.up*30/2, 0.8f, game.C_white, true, true); 
        }

	    // The corner button is pinned 145 below the panel centre and 300 to the right. Its flag is
	    // true until game.spinner_all_done is set.
	    posx.y = position.y+145f;
        SelectAndDrawIconItemSmall(12, posx + Vector2.right*300f, 1099, !game.spinner_all_done); 



	    SlideElements2(2f,0f);
    }

    /// <summary>
    /// Draws the award text and its category 35 units apart, starting at pos.
    /// </summary>
    public void DrawDoublePrizeLine(Vector2 pos) {
        game.DrawTitle(game.spinner_award_string, pos, 0.9f, game.C_white, true, true); 
        game.DrawTitle(game.spinner_category_string, pos+Vector2.up*35, 0.9f, game.C_white, true, true); 
    }

    /// <summary>
    /// Draws the three spinner slots 180 units apart, centred on pos. Slot i shows the type in
    /// game.spinners[i], animates with game.spinners_anim[i] and is revealed when
    /// game.spinners_done[i] is set.
    /// </summary>
    public void DrawSpinners(Vector2 pos) {
        float siz = 180f;

        // The 810×450 hit rect (180×4.5 by 180×2.5) registers as id 1000 over the whole spinner
        // area before any slot is drawn.
        TestMouseInRect(pos, siz*4.5f, siz*2.5f, 1000); //overlay to stop
	    // Shift left by one gap so that i = 0, 1, 2 land at -180, 0 and +180 from the original x.
	    pos.x -= siz;
        for(int i = 0; i < 3; i++) {

    	    game.DrawSpriteUI(pos, 0.35f, 0.35f, game.C_white, 1f, game.spinners_done[i] ? 34 : 25); //show on/off

            if(!game.spinners_done[i]) {

	        } else { //flashing
    	        game.DrawSpriteUI(pos, 0.45f, 0.45f, game.C_ui_text2, 0.5f * (1f-game.spinners_anim[i]), 57); //show on/off
            }

            // Icon scale grows with the animation value, fully while spinning and only by 0.15
            // once revealed. For example, at anim 0.5 the factor is 0.45×1.4 = 0.63 of spin_tex_sz
            // while spinning, and 0.45×0.975 ≈ 0.44 when revealed.
            float siz2 = spin_tex_sz[game.spinners[i]] * 0.45f * (0.9f + game.spinners_anim[i]*(game.spinners_done[i] ? 0.15f : 1f));
            float alph = 1f;

		    // Types 1 and 3 are drawn as two copies 30 units apart. Type 7 gets a green overlay at
		    // 80% of its size. All icons are drawn 2 units above the slot centre.
		    if(game.spinners[i] == 1 || game.spinners[i] == 3) {
    	        game.DrawSpriteUI(pos-Vector2.right*15- Vector2.up*2, siz2, siz2, game.C_white, alph, spin_tex[game.spinners[i]]);
    	        game.DrawSpriteUI(pos+Vector2.right*15- Vector2.up*2, siz2, siz2, game.C_white, alph, spin_tex[game.spinners[i]]);
            } else if(game.spinners[i] == 7) {
    	        game.DrawSpriteUI(pos - Vector2.up*2, siz2, siz2, game.C_white, alph, spin_tex[game.spinners[i]]);
    	        game.DrawSpriteUI(pos - Vector2.up*2, siz2*0.8f, siz2*0.8f, game.C_green, alph, 66);
            } else {
    	        game.DrawSpriteUI(pos - Vector2.up*2, siz2, siz2, game.C_white, alph, spin_tex[game.spinners[i]]);
            }

            if(game.spinners_done[i]) { //flash max size
                // The reveal flash runs only while anim is strictly between 0 and 1. At 0.5, the
                // enlarged copy is 0.575×spin_tex_sz at alpha 0.45, and the extra sprite is at
                // scale 0.7 with alpha 0.25×0.8 = 0.2.
                if(game.spinners_anim[i] > 0 && game.spinners_anim[i] < 1) {
					siz2 = spin_tex_sz[game.spinners[i]]*(0.25f*game.spinners_anim[i]+0.45f); 
					game.DrawSpriteUI(pos, siz2, siz2, game.C_white, (1-game.spinners_anim[i])*0.9f, spin_tex[game.spinners[i]]);
                    alph = (1f-game.spinners_anim[i]) * (1f-game.spinners_anim[i]) * 0.8f;
                    siz2 = game.spinners_anim[i] * 0.6f + 0.4f;
					game.DrawSpriteUI(pos, siz2, siz2, game.C_white, alph, 66);
				}

                // Types below 4 show the gem payout spinners_mult[i] × prize_gems[type]. Other
                // types show only the multiplier as a counter.
                if(game.spinners[i] < 4) DrawGemPricePlus(pos+Vector2.up*60f, game.spinners_mult[i] * game.prize_gems[game.spinners[i]], -1, 1f);
                else DrawButtonCounterPlus(pos+Vector2.up*60f, game.spinners_mult[i], 0.26f, 1f);
            }

	        pos.x += siz;
        }
    }

    /// <summary>
    /// Draws a row of count dots centred at x = 0 using pos.y only, and highlights the dot nearest
    /// offset / offset_gap.
    /// </summary>
    public void DrawScrollDots(Vector2 pos, int count, float offset_gap, float offset, float spacing) {
	    // The incoming x is replaced so the row is centred. For example, count 5 with spacing 30
	    // starts at -60 and ends at +60.
	    pos.x = (count-1)*-0.5f*spacing;
	    float siz = 0.28f;
	    // Adding 0.5 before truncating rounds non-negative values. For example, offset 130 with a
	    // gap of 100 gives (int)1.8 = 1, so the second dot is lit.
	    int cnt = (int)(0.5f + offset / offset_gap);
	    for(int i = 0; i < count; i++) {
		    if(i == cnt) game.DrawSpriteUI(pos, siz, siz, game.C_white, 1f, 28);
		    else game.DrawSpriteUI(pos, siz, siz, game.C_white, 1f, 29);
		    pos.x += spacing;
	    }
    }

    /// <summary>
    /// Options screen. The two toggles share a row at y = -151.25, with x at ±225. The three
    /// buttons below are spaced by multiples of 55: PROFILE at -27.5, GRAPHICS at 82.5 and CREDITS
    /// at 192.5.
    /// </summary>
    public void DrawOptionsMenu() {

	    SlideStart();

	    //UPGRADE_WIDTH2
	    Vector2 posx = Vector2.zero;
	    posx.y = RGame.UI_TOP + TITLE_GAP_TOP;
	    DrawTitle("OPTIONS", posx, 1f, UPGRADE_WIDTH2);

	    SlideElements(1.1f,0f);
	    float y = 55f;
	    posx.y = -y*2.75f;
	    posx.x = -225f;
	    // The toggles use selection ids 0 and 1 and the buttons use 2, 7 and 3. The back button in
	    // the corner uses id 99.
	    DrawWideToggle(45, posx, "EFFECTS", 0, game.option_sfx);

	    SlideElements(1f,0.02f);
        posx.x = 225f;
	    DrawWideToggle(49, posx, "MUSIC", 1, game.option_music);

	    SlideElements(1f,0.04f);
        posx.x = 0;
        posx.y += y*2.25f;
        SelectAndDrawNameItem("PROFILE", posx, 1f, 2, false, 1f, 1f, 1f, true);
	    SlideElements(0.9f,0.06f);

        posx.y += y*2f;
        SelectAndDrawNameItem("GRAPHICS", posx, 1f, 7, false, 1f, 1f, 1f, true);
	    SlideElements(0.85f,0.08f);

        posx.y += y*2f;
        SelectAndDrawNameItem("CREDITS", posx, 1f, 3, false, 1f, 1f, 1f, true);
	    SlideElements(0.85f,0.08f);
	    posx.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
	    posx.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
	    SelectAndDrawIconItemSmall(2, posx, 99);
	    SlideElements(0.8f,0.1f);
    }

    /// <summary>
    /// Draws a horizontal bar with an icon on the left, a label button in the middle and a checkbox
    /// on the right. The icon background sprite and the check mark both depend on toggle. An empty
    /// s2 gives a one-line label; otherwise s and s2 form a two-line label.
    /// </summary>
    public void DrawWideToggle(int tex, Vector2 pos, string s, int sel, bool toggle, string s2 = "") {
	    float txpos = 155f;
	    Vector2 pos3 = pos;
	    // Decorations are drawn 2 units lower than the label button at pos.
	    pos3.y += 2;
    	game.DrawSpriteBarHorizontal(pos3, 0.23f, 0.23f, 1.4f, game.C_white, 25);
	    game.DrawSpriteUI(pos3 - Vector2.right*txpos, 0.2f, 0.2f, game.C_white, 1f, toggle ? 66 : 60);

	    game.DrawSpriteUI(pos3 - Vector2.right*txpos, 0.22f, 0.22f, game.C_white, 1f, tex);
        if(s2 == string.Empty) {
            SelectAndDrawNameItem(s, pos, 0.8f, sel, false, 1f, 0.8f, 1f, true);
        } else {
            SelectAndDrawNameItem2(s, s2, pos, 0.8f, sel, false, 1f, 0.8f);
        }
	    // The checkbox is drawn twice, a faint black copy 1 unit off and a white copy 1 unit the
	    // other way, which gives it a drop shadow.
	    game.DrawSpriteUI(pos3 + Vector2.right*txpos + Vector2.up, 0.22f, 0.22f, game.C_black, 0.4f, 32);
	    game.DrawSpriteUI(pos3 + Vector2.right*txpos - Vector2.up, 0.22f, 0.22f, game.C_white, 1f, 32);
	    if(toggle) game.DrawSpriteUI(pos3 + Vector2.right*txpos, 0.22f, 0.22f, game.C_white, 1f, 11);
    }

    /// <summary>
    /// Scrolling credits. anim_state moves by one frame time per call and wraps at CREDIT_WRAP. C#
    /// % keeps the sign of the left operand, so anim_state keeps decreasing and stays strictly
    /// between -CREDIT_WRAP and CREDIT_WRAP.
    /// </summary>
    public void DrawCreditsMenu() {

	    SlideStart();

        anim_state = (anim_state-RGame.FRAMETIME_DRAW)%CREDIT_WRAP;  //48
        // anim_state2 is the scroll position shared by every entry, 45 units per unit of
        // anim_state.
        anim_state2 = anim_state*45;
        float gap = 40f;
        // 1800 × 1 / 3f evaluates to 600f, the offset of the title. Each later entry adds a
        // multiple of gap (40) to this, so the header after the title sits at 600 + 120 = 720.
        anim_state3 = 1800 * 1/3f;

        DrawCreditTitle("BOMBCATS");
        // SlideStart is called again after the title because DrawCreditTitle wraps the logo in its
        // own slide group.
        SlideStart();

        anim_state3 += gap*3f;  

        DrawCreditHeader("DEVELOPER");
        anim_state3 += gap*1.1f;  
        DrawCreditText("RALVELIA");
        anim_state3 += gap*2f;  

        DrawCreditSubHeader("DESIGN & PROGRAMMING");
        anim_state3 += gap*1f;  
        DrawCreditText("ALEX MORGAN");
        anim_state3 += gap*2f;  

        DrawCreditSubHeader("ART");
        anim_state3 += gap*1f;  
        DrawCreditText("JORDAN BLAKE");
        anim_state3 += gap*1f;  
        DrawCreditText("ALEX MORGAN");
        anim_state3 += gap*2f;  

        DrawCreditSubHeader("MUSIC & SOUND");
        anim_state3 += gap*1f;  
        DrawCreditText("SAM RIVERS");
        anim_state3 += gap*1f;  
        DrawCreditText("CHRIS HOLT");
        anim_state3 += gap*2f;  

        DrawCreditSubHeader("PLAYTESTING");
        anim_state3 += gap*1f;  
        DrawCreditText("PAT MORGAN");

        anim_state3 += gap*1f;  
        DrawCreditText("DANA WELLS");

        anim_state3 += gap*1f;  
        DrawCreditText("ROBIN MORGAN");

        anim_state3 += gap*1f;  
        DrawCreditText("TERRY MORGAN");

        anim_state3 += gap*1f;  
        DrawCreditText("AND MANY FRIENDS & FAMILY");

        anim_state3 += gap*3f;  
        DrawCreditHeader("SPECIAL THANKS");
        anim_state3 += gap*1.1f;  
        DrawCreditText("PAT, ROBIN, AND TERRY");
        anim_state3 += gap*1.1f;  
        DrawCreditText("DANA AND LEE WELLS");
        anim_state3 += gap*1.1f;  
        DrawCreditText("CASEY FORD");

        anim_state3 += gap*3f;  


        DrawCreditSubHeader("BUILT USING");
        anim_state3 += gap*1f;  
        DrawCreditText("UNITY 3D");
        anim_state3 += gap*1f;  
        DrawCreditText("FARSEER PHYSICS");

        anim_state3 += gap*3f;  
        DrawCreditText("THANKS FOR PLAYING!");

	    // Title and back button are drawn after the scrolling list, so they are layered on top of
	    // it.
	    SlideElements(1f,0.04f);

	    Vector2 posx = Vector2.zero;
	    posx.y = RGame.UI_TOP + TITLE_GAP_TOP;
	    DrawTitle("CREDITS", posx, 1f, UPGRADE_WIDTH2);

	    SlideElements(1.1f,0f);
	    posx.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
	    posx.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
	    SelectAndDrawIconItemSmall(2, posx, 99);
	    SlideElements(0.9f,0.08f);
    }

    /// <summary>
    /// Places text at (shared scroll + this entry's offset) mod CREDIT_MAX, shifted down by
    /// CREDIT_FADE2. The four credit draw methods share this position and fade logic.
    /// </summary>
    public void DrawCreditText(string s) {
        float animc = (anim_state2+anim_state3)%CREDIT_MAX;

        Vector2 posy = Vector2.up * (animc-CREDIT_FADE2);
	    float alpha = 1f;

        // Near the low end, alpha rises from 0 at y = -CREDIT_FADE2 over 15 units. Above 310 it
        // falls to 0 at CREDIT_FADE4, so y = CREDIT_FADE4 - 7.5 gives 0.5. Entries whose alpha is
        // not above 0 are skipped.
        if(posy.y < -CREDIT_FADE1) {
	        alpha = (CREDIT_FADE2 + posy.y)/15f;
        } else if(posy.y > 310f) {
	        alpha = Mathf.Max(0,(CREDIT_FADE4 - posy.y) / 15f);
        }

	    Color cl = game.C_ui_text2;
	    cl.a = alpha;
	    if(alpha > 0) DrawStringSmallShadow(s, posy, 0.8f, StringOffset.CENTER, cl);
    }

    /// <summary>
    /// Sub-header, drawn as a 350-wide bar behind highlighted text.
    /// </summary>
    public void DrawCreditSubHeader(string s) {
        float animc = (anim_state2+anim_state3)%CREDIT_MAX;

        Vector2 posy = Vector2.up * (animc-CREDIT_FADE2);
	    float alpha = 1f;

        if(posy.y < -CREDIT_FADE1) {
	        alpha = (CREDIT_FADE2 + posy.y)/15f;
        } else if(posy.y > 310f) {
	        alpha = Mathf.Max(0,(CREDIT_FADE4 - posy.y) / 15f);
        }

	    Color cl = game.C_white;
	    cl.a = alpha;
	    if(alpha > 0) {
		    game.DrawQuadBarHorizontal(posy + Vector2.up*1, COUNTER_SIZE2, COUNTER_SIZE2, 350f, cl, 51);
		    cl = game.C_ui_text_hi;
    	    cl.a = alpha;
    	    DrawStringSmallShadow(s, posy, 0.8f, StringOffset.CENTER, cl);
	    }
    }

    /// <summary>
    /// Header, drawn as two stacked 400-wide bars behind highlighted text.
    /// </summary>
    public void DrawCreditHeader(string s) {
        float animc = (anim_state2+anim_state3)%CREDIT_MAX;

        Vector2 posy = Vector2.up * (animc-CREDIT_FADE2);
	    float alpha = 1f;

        if(posy.y < -CREDIT_FADE1) {
	        alpha = (CREDIT_FADE2 + posy.y)/15f;
        } else if(posy.y > 310f) {
	        alpha = Mathf.Max(0,(CREDIT_FADE4 - posy.y) / 15f);
        }

	    Color cl = game.C_white;
	    cl.a = alpha;
	    if(alpha > 0) {
		    game.DrawQuadBarHorizontal(posy + Vector2.up*1, 25f, 25f, 400f, cl, 44);
		    game.DrawQuadBarHorizontal(posy + Vector2.up*1, COUNTER_SIZE2, COUNTER_SIZE2, 400f, cl, 51);
		    cl = game.C_ui_text_hi;
    	    cl.a = alpha;
    	    DrawStringSmallShadow(s, posy, 0.8f, StringOffset.CENTER, cl);
	    }
    }

    /// <summary>
    /// Draws the logo at the scrolling position on the UI layer opened by CatUILayerStart. The logo
    /// gets its own slide group and then the layer is closed.
    /// </summary>
    public void DrawCreditTitle(string s) {
        float animc = (anim_state2+anim_state3)%CREDIT_MAX;

        Vector2 posy = Vector2.up * (animc-CREDIT_FADE2);
	    float alpha = 1f;
        if(posy.y < -CREDIT_FADE1) {
	        alpha = (CREDIT_FADE2 + posy.y)/15f;
        } else if(posy.y > 310f) {
	        alpha = Mathf.Max(0,(CREDIT_FADE4 - posy.y) / 15f);
        }
	    Color cl1 = game.C_white;
	    cl1.a = alpha;
        if(alpha > 0) {
        	game.CatUILayerStart();
	        SlideStart();
            DrawLogo(posy, 0.15f, alpha);
	        SlideElements(1f,0.06f);
        	game.CatUILayerEnd();
        }
    }

    /// <summary>
    /// Featured-games screen. Three entries with indexes 0, 6 and 1 sit at y = -137.5, -13.75 and
    /// 110, and the list button is at 233.75.
    /// </summary>
    public void DrawMoreGamesMenu() {

	    SlideStart();

	    Vector2 posx = Vector2.zero;
	    posx.y = RGame.UI_TOP + TITLE_GAP_TOP;
	    DrawTitle("RALVELIA", posx, 1f, UPGRADE_WIDTH2);

	    SlideElements(1.1f,0f);


        DrawMiniBar("MORE EXCITING TITLES FROM RALVELIA", posx + Vector2.up*45f, 550f, false);

	    SlideElements(1.05f,0.02f);

	    float y = 55f;
        posx.y = -y*2.5f;
        int itm = 0;
		DrawMoreGamesItem(posx, itm);
	    SlideElements(1f,0.04f);

        posx.y += y*2.25f;
        itm = 6;
		DrawMoreGamesItem(posx, itm);
	    SlideElements(0.975f,0.05f);

        posx.y += y*2.25f;
        itm = 1;
		DrawMoreGamesItem(posx, itm);
	    SlideElements(0.95f,0.06f);

        posx.y += y*2.25f;
        SelectAndDrawNameItem("ALL GAMES", posx, 1f, 3, false, 1f, 1f, 1f, true);
	    SlideElements(0.9f,0.08f);

	    posx.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
	    posx.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
	    SelectAndDrawIconItemSmall(2, posx, 99);
	    SlideElements(0.85f,0.1f);
	    // Two extra icon buttons sit in the right corner 105 units apart, using ids 5 and 4.
	    posx.x = RGame.UI_RIGHT - BTN_CORNER_SMALL;
	    SelectAndDrawIconItemSmall(53, posx, 5);
        posx.y -= 105f;
	    SelectAndDrawIconItemSmall(54, posx, 4);
	    SlideElements(0.8f,0.12f);

    }

    public void DrawMoreGamesItem(Vector2 pos, int idx) {
	    float wide = 155f;
	    Vector2 posx = pos;
	    posx.y+=2;
    	game.DrawSpriteBarHorizontal(posx, 0.23f, 0.23f, 2f, game.C_white, 25);

        bool cs = false;
        SelectAndDrawNameItem1or2(game.FeaturedGameName(idx), pos - Vector2.right*wide - Vector2.up, 0.8f, idx, cs, 1f, 0.8f);

        pos.x += wide-40f;
        DrawStringSmallShadow(game.FeaturedGameDesc0(idx), pos - Vector2.up*25f, 0.6f, StringOffset.CENTER, game.C_ui_text_hi);
        DrawStringSmallShadow(game.FeaturedGameDesc1(idx), pos - Vector2.up*0f, 0.6f, StringOffset.CENTER, game.C_ui_text_hi);
        DrawStringSmallShadow(game.FeaturedGameDesc2(idx), pos + Vector2.up*25f, 0.6f, StringOffset.CENTER, game.C_ui_text_hi);
    }



    /// <summary>
    /// Mode screen. Four explanation lines start at y = -200 and are 32 apart. The toggle at the
    /// centre shows UnityManager.fps30 and uses selection id 0.
    /// </summary>
    public void DrawAirplayPopup() {

	    SlideStart();

	    Vector2 posx = Vector2.zero;
	    posx.y = RGame.UI_TOP + TITLE_GAP_TOP;
	    DrawTitle("AIRPLAY MODE", posx, 1f, UPGRADE_WIDTH2);

	    SlideElements(1.1f,0f);
	    posx.y = -200f;
        DrawStringSmallShadow("IF USING AIRPLAY MIRRORING TO PLAY", posx, 0.75f, StringOffset.CENTER, game.C_ui_text_hi);
	    posx.y += 32;
        DrawStringSmallShadow("ON ANOTHER SCREEN, IT IS RECOMMENDED", posx, 0.75f, StringOffset.CENTER, game.C_ui_text_hi);
	    posx.y += 32;
        DrawStringSmallShadow("YOU ENABLE AIRPLAY MODE TO ENSURE", posx, 0.75f, StringOffset.CENTER, game.C_ui_text_hi);
	    posx.y += 32;
        DrawStringSmallShadow("A SMOOTH GAMEPLAY EXPERIENCE", posx, 0.75f, StringOffset.CENTER, game.C_ui_text_hi);

        SlideElements(1.05f,0.02f);
        posx.x = 0;
        posx.y = 0;
	    DrawWideToggle(77, posx, "AIRPLAY", 0, UnityManager.fps30, "MODE");
	    SlideElements(1f,0.04f);

	    posx.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
	    posx.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
	    SelectAndDrawIconItemSmall(2, posx, 99);
	    SlideElements(0.9f,0.08f);
    }

    /// <summary>
    /// Graphics screen with three setting rows at y = -80, 43.75 and 167.5. Each button gets a true
    /// flag when its MIN equals its MAX. The value label is drawn only when the range has more than
    /// one level.
    /// </summary>
    public void DrawGraphicsPopup() {

	    SlideStart();

	    Vector2 posx = Vector2.zero;
	    posx.y = RGame.UI_TOP + TITLE_GAP_TOP;
	    DrawTitle("GRAPHICS SETTINGS", posx, 1f, UPGRADE_WIDTH2);

	    SlideElements(1.1f,0f);
	    posx.y = -210f;
        DrawStringSmallShadow("ONLY ADJUST THESE SETTINGS", posx, 0.6f, StringOffset.CENTER, game.C_ui_text_hi);
	    posx.y += 25f;
        DrawStringSmallShadow("IF YOU KNOW WHAT YOU ARE DOING", posx, 0.6f, StringOffset.CENTER, game.C_ui_text_hi);
	    posx.y += 25f;
        DrawStringSmallShadow("(AVAILABLE OPTIONS BASED ON ESTIMATED DEVICE POWER)", posx, 0.6f, StringOffset.CENTER, game.C_ui_text_hi);

        SlideElements(1.05f,0.02f);

        float y = 55f;
        float tty = 40f;
        posx.y += 80f;
        SelectAndDrawNameItem("UI TEXTURES", posx, 2f, 0, UnityManager.TEXTURE_MIN == UnityManager.TEXTURE_MAX, 1f, 1f, 0.9f, true);

        string bstring = UnityManager.itexture_ui == 0 ? "LOW" : (UnityManager.itexture_ui == 1 ? "NORMAL" : "HIGH");

        if(UnityManager.TEXTURE_MIN != UnityManager.TEXTURE_MAX) {
		    game.DrawQuadBarHorizontal(posx+ Vector2.up*tty, 15f, 15f, 100f, game.C_white, 36);
		    DrawStringSmallShadow(bstring, posx+ Vector2.up*tty, 0.6f, StringOffset.CENTER, game.C_ui_text2);
        }
	    SlideElements(1f,0.04f);
        posx.y += y*2.25f;
        SelectAndDrawNameItem("GAME TEXTURES", posx, 2f, 1, UnityManager.TEXTURE_MIN == UnityManager.TEXTURE_MAX, 1f, 1f, 0.9f, true);

        bstring = UnityManager.itexture == 0 ? "LOW" : (UnityManager.itexture == 1 ? "NORMAL" : "HIGH");

        if(UnityManager.TEXTURE_MIN != UnityManager.TEXTURE_MAX) {
		    game.DrawQuadBarHorizontal(posx+ Vector2.up*tty, 15f, 15f, 100f, game.C_white, 36);
		    DrawStringSmallShadow(bstring, posx+ Vector2.up*tty, 0.6f, StringOffset.CENTER, game.C_ui_text2);
        }
	    SlideElements(0.98f,0.05f);
        posx.y += y*2.25f;
        SelectAndDrawNameItem("PARTICLES", posx, 2f, 2, UnityManager.PARTICLE_MIN == UnityManager.PARTICLE_MAX, 1f, 1f, 0.9f, true);

        // Particle levels are offset by one from texture levels: 1 reads LOW, 2 reads NORMAL and
        // any other value reads HIGH.
        bstring = UnityManager.iparticle == 1 ? "LOW" : (UnityManager.iparticle == 2 ? "NORMAL" : "HIGH");

        if(UnityManager.PARTICLE_MIN != UnityManager.PARTICLE_MAX) {
		    game.DrawQuadBarHorizontal(posx+ Vector2.up*tty, 15f, 15f, 100f, game.C_white, 36);
		    DrawStringSmallShadow(bstring, posx+ Vector2.up*tty, 0.6f, StringOffset.CENTER, game.C_ui_text2);
        }
	    SlideElements(0.96f,0.06f);

	    posx.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
	    posx.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
	    SelectAndDrawIconItemSmall(2, posx, 99);
	    SlideElements(0.9f,0.08f);
    }



    /// <summary>
    /// Profile screen. The mirror toggle (id 5) shows game.option_blast_left at y = -137.5. The two
    /// two-line reset buttons use ids 1 and 2 at y = 0 and 137.5.
    /// </summary>
    public void DrawProfileMenu() {

	    SlideStart();

	    Vector2 posx = Vector2.zero;
	    posx.y = RGame.UI_TOP + TITLE_GAP_TOP;
	    DrawTitle("PROFILE", posx, 1f, UPGRADE_WIDTH2);

	    SlideElements(1.1f,0f);
	    float y = 55f;
	    posx.y = -y*2.5f;
	    DrawWideToggle(98, posx, "MIRROR", 5, game.option_blast_left, "BUTTONS");
	    SlideElements(1f,0.04f);
        posx.y += y*2.5f;
        SelectAndDrawNameItem2("RESET", "PROGRESS", posx, 1f, 1, false, 1f, 1f);
        posx.y += y*2.5f;
        SelectAndDrawNameItem2("RESET", "HELP", posx, 1f, 2, false, 1f, 1f);
	    SlideElements(0.9f,0.06f);

	    posx.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
	    posx.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
	    SelectAndDrawIconItemSmall(2, posx, 99);
	    SlideElements(0.8f,0.08f);
    }


}


}
