/*
 * Draws the game's menu screens (lost level, pause, challenge prize choice, world map) and the
 * small widgets they share: price tags, box backdrops, title bars and the level-name banner. Each
 * screen method reads flags and totals from `game` and places buttons with
 * SelectAndDrawIconItemLarge/Small, passing an icon index, a position, a numeric id and a boolean
 * built from conditions such as a gem cost exceeding gems_total. Draws are grouped between
 * SlideStart and SlideElements/SlideElements2 calls that each take two floats. Moving a draw
 * across one of these calls changes which group it belongs to.
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class UIElement
	{
		/// <summary>
		/// Lays out a left column and a right column. Both start at UI_BOTTOM - BTN_BOTTOM_LARGE,
		/// with the large button 105 in from the edge and a small button 150 lower in y. Every
		/// branch assigns both coordinates of pos before it is used.
		/// </summary>
		public void DrawLostButtons(Vector2 pos)
		{
			pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_LARGE;
			// Speed runs past sub-level 0 get their own left column. Before sub-level 4, or when
			// the level was not won, icon 74 (id 105) is priced at RESTART1_COST and its flag is
			// set when that cost exceeds gems_total.
			if(game.mode_speed_run && game.sr_sub_level > 0)
			{
				if(game.sr_sub_level < 4 || !game.won_level)
				{
					pos.x = RGame.UI_LEFT + 105.0f;
					SelectAndDrawIconItemLarge(74, pos, 105, RGame.RESTART1_COST > game.gems_total);
					DrawGemPrice(pos + Vector2.up * 55.0f, RGame.RESTART1_COST);
					
					pos.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
					pos.y -= 150.0f;
					SelectAndDrawIconItemSmall(8, pos, 101,false);
					
					// The extra 105 step moves the optional id 103 button below both buttons: it
					// ends up at the base y minus 255 instead of minus 150.
					pos.y -= 105.0f;
				}
				else
				{
					pos.x = RGame.UI_LEFT + 105.0f;
					SelectAndDrawIconItemLarge(8, pos, 101,false);
					
					pos.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
					pos.y -= 150.0f;
				}
				
			}
			else
			{
				pos.x = RGame.UI_LEFT + 105.0f;
				SelectAndDrawIconItemLarge(8, pos, 101,false);
				
				// In challenge mode a lives counter for the current map tile sits 55 units along
				// both axes from the large button.
				if(game.mode_challenge)	DrawLivesCounter(pos + Vector2.one * 55.0f, game.map_cur_tile);
				
				pos.y -= 150.0f;
				
				pos.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
			}
			
			// Drawn only when show_wlm_buttons is set, at whatever x and y the branch above left
			// in pos.
			if(game.show_wlm_buttons)
				SelectAndDrawIconItemSmall(144, pos, 103,false);
				
			// The right column starts again from the bottom row.
			pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_LARGE;
			if(game.mode_challenge)
			{
				pos.x = RGame.UI_RIGHT - 105.0f;
				SelectAndDrawIconItemLarge(14, pos, 102, false);
				
				pos.x = RGame.UI_RIGHT - BTN_CORNER_SMALL;
				pos.y -= 150.0f;
				SelectAndDrawIconItemSmall(7, pos, 104, true);
			}
			else if(game.NextLevelLocked())
			{
				pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_LARGE;
				pos.x = RGame.UI_RIGHT - 105.0f;
		
				SelectAndDrawIconItemLarge(76, pos, 104, !game.show_wlm_can_skip);
			
				if(game.show_wlm_can_skip)
				{	
					DrawGemPrice(pos + Vector2.up * 55.0f, 500);			
				}
				
				pos.y -= 150.0f;
				pos.x = RGame.UI_RIGHT - BTN_CORNER_SMALL;
				SelectAndDrawIconItemSmall(14, pos, 102, false);
			}
			else
			{
				pos.x = RGame.UI_RIGHT - 105.0f;
				SelectAndDrawIconItemLarge(14, pos, 102, false);
				
				pos.x = RGame.UI_RIGHT - BTN_CORNER_SMALL;
				pos.y -= 150.0f;
				SelectAndDrawIconItemSmall(7, pos, 104, true);
			}
		}

		/// <summary>
		/// Header for the lost screen. The gem counter shows gems_counting, which DrawLostMenu
		/// raises as bonus rows appear, instead of gems_total.
		/// </summary>
		public void DrawLostMenuButtons()
		{
			SlideStart();

			Vector2 lpos = Vector2.zero;	
			lpos.y = RGame.UI_TOP + TITLE_GAP_TOP;
			DrawLevelName(lpos, false);
		
			SlideElements2(0.9f,0.0f);
		
			DrawStarCounter(lpos + Vector2.right * 310.0f, 1.0f, game.stars_total);
			DrawGemCounter(lpos - Vector2.right * 310.0f, 1.0f, game.gems_counting);

			SlideElements2(0.95f,0.04f);
		
			// The top-left replay button needs both show_wlm_replay and the UnityManager switch.
			// Its tab bar is shifted 35 toward the left edge.
			if(game.show_wlm_replay && UnityManager.kamcord_on)
			{
				lpos.y = RGame.UI_TOP + 100.0f;
				lpos.x = RGame.UI_LEFT + 35.0f;				
				game.DrawQuadBarHorizontal(lpos + Vector2.up * 3.0f - Vector2.right * 35.0f, 35.0f, 35.0f, 70.0f, game.C_white, 25);
				SelectAndDrawIconItemSmallFlip(99, lpos, 106, false,1.0f,0.67f);
				SlideElements2(1.0f,0.06f);
			}
			
			DrawLostButtons(lpos);
			
			// Uses a negative first argument, as the bottom button groups on the other screens do.
			SlideElements2(-0.9f,0.0f);
		}



		/// <summary>
		/// Draws the result panel 65 below position, a title 150 further down in y, and the kitten,
		/// then an animated list of gem bonuses. Speed runs also get the time splits.
		/// </summary>
		public void DrawLostMenu()
		{
			SlideStart();

			Vector2 lpos = position;
			lpos.y = position.y - 65.0f;
			
			DrawLargeBG(lpos, 160.0f, 250.0f, 12);
		
			string s = "KITTEN MISSED!";
			
			DrawTitle2(s, lpos - Vector2.up * 150.0f, 0.65f, 710.0f);

			SlideElements2(1.2f, 0.1f);
			
			lpos.y -= 45.0f;
			game.DrawSpriteUI(lpos, 0.33f, 0.33f, game.C_white, 1.0f, 25);
			
			SlideElements2(1.2f, 0.1f);
			
		
			// The kitten draws are bracketed by CatUILayerStart/End. Keep them inside that pair.
			game.CatUILayerStart();
			
			
			// A negative result leaves ks_sub_type at its previous value. kscale is 28 times that
			// type's size modifier (a modifier of 1.5 gives 42), so ks_sub_type must be a valid
			// index into k_size_mod.
			int cage = game.item_manager.GetFirstAliveCageType(true);
			if(cage >= 0) game.ks_sub_type = cage;

			float kscale = 28.0f * game.k_size_mod[game.ks_sub_type];
			
			SelectAndDrawInvisRing(lpos,1999,1.5f,false);
		
			SlideStart();
			game.ProcessTailKitten(Vector2.up * -0.5f + Vector2.right, kscale);							
			game.DrawUIKitten(lpos,kscale,2);			
		
			SlideElements2(1.2f, 0.1f);
				
			game.CatUILayerEnd();
			
			SlideStart();
			
			// Undoes the earlier 45 shift so the bonus list is placed from the panel's y, plus 50
			// when finish gems are shown.
			lpos.y += 45.0f;
			if(game.show_finish_gems)
			{
				lpos.y += 50.0f;
				// Row i is drawn only once anim_state5 passes gb_delay[i]. Rows not yet revealed
				// still advance lpos.y by 22 below, so each row keeps a fixed slot.
				for(int i = 0; i < game.num_gem_bonuses; i++)
				{
					if(anim_state5 > game.gb_delay[i])
					{
						MicroSlamStart();
						// counter1 counts rows already handled, so the gem award and sound run
						// once per row, on the first frame it appears. Trace: counter1 = 0 when
						// row 0 appears, it becomes 1, and later frames fail 1 <= 0. When
						// returning_from_upgrades is set, counter1 still advances but no gems are
						// added, so they are never added later either.
						if(counter1 <= i)
						{
							counter1 = i+1;
							if(game.gb_add[i] && !game.returning_from_upgrades)
							{
								game.gems_counting += game.gb_amt[i];
								game.gems_flash = 1.0f;
								game.audio.PlayCue(133);
							}
							else if(!game.returning_from_upgrades && game.gb_bold[i])
							{
								game.audio.PlayCue(133,1.0f,-0.1f);
							}
						}
						
						// Bold rows get 5 extra units above and below plus a 420-wide bar. A
						// negative amount shows only the centred name, with no number or gem.
						if(game.gb_bold[i])
						{
							lpos.y += 5.0f;
							game.DrawQuadBarHorizontal( lpos + Vector2.up * 1.5f, 15.0f, 15.0f, 420.0f, game.C_white, 36);
							if(game.gb_amt[i] >= 0)
							{
								DrawStringSmallShadow(game.gb_name[i], lpos - Vector2.right * 215.0f,0.75f,StringOffset.LEFT,game.C_ui_text_hi);
								DrawStringSmallShadow("+" + game.gb_amt[i].ToString(), lpos + Vector2.right * 195.0f,0.75f,StringOffset.RIGHT,game.C_ui_text_hi);
								DrawAGem(lpos + Vector2.right * 210.0f,13.0f);
							}
							else
							{
								DrawStringSmallShadow(game.gb_name[i], lpos,0.75f,StringOffset.CENTER,game.C_ui_text_hi);
							}
							
							lpos.y += 5.0f;
						}
						else
						{	
							// A plain row with a negative amount is drawn only when the next level
							// is locked. Otherwise it stays blank but still takes its 22 units.
							if(game.gb_amt[i] >= 0)
							{
								DrawStringSmallShadow(game.gb_name[i], lpos - Vector2.right * 210.0f,0.6f,StringOffset.LEFT,game.C_ui_text2);
								DrawStringSmallShadow(game.gb_amt[i].ToString(), lpos + Vector2.right * 210.0f,0.6f,StringOffset.RIGHT,game.C_ui_text_hi);
							}
							else if(game.NextLevelLocked())
							{
								DrawStringSmallShadow(game.gb_name[i], lpos,0.6f,StringOffset.CENTER,game.C_ui_text_hi);
							}
						}
					
						
						// Flash decays by 2 * FRAMETIME_DRAW per draw, clamped at 0. A flash of
						// 1.0 therefore lasts 1 / (2 * FRAMETIME_DRAW) draws, and it decays only
						// on rows already revealed.
						game.gb_flash[i] = Mathf.Max(0.0f,game.gb_flash[i] - RGame.FRAMETIME_DRAW * 2.0f);
						if(game.gb_flash[i] > 0.0f)
						{
							MicroElementsSlam(lpos,game.gb_flash[i],0.8f);
						}
					}
						
					lpos.y += 22.0f;
				}
			}
			SlideElements2(1.2f, 0.1f);

			if(game.mode_speed_run)
			{	

				lpos.x = RGame.UI_RIGHT - 70.0f;
				lpos.y = -180.0f;
				DrawTimeSplits(lpos);
				
				SlideElements2(1.5f, 0.12f);
			}

		}
		
		
		/// <summary>
		/// Prize-choice header with star and gem totals above the four prize buttons. This screen
		/// uses SlideElements rather than SlideElements2.
		/// </summary>
		public void DrawChallengePrize()
		{		
		
		
			SlideStart();
			
			Vector2 lpos = Vector2.zero;	
			lpos.y = RGame.UI_TOP + TITLE_GAP_TOP;
			DrawTitle("CHOOSE A PRIZE", lpos,1.0f, 500.0f);
		
			SlideElements(1.1f,0.0f);
		
			DrawStarCounter(lpos + Vector2.right * 310.0f, 1.0f, game.stars_total);
			
			SlideElements(1.0f,0.04f);
		
			DrawGemCounter(lpos - Vector2.right * 310.0f, 1.0f, game.gems_total);
		
			SlideElements(1.0f,0.08f);
		
			lpos.y = -120.0f;
			
			lpos.y = 20.0f;
			DrawPrizesButton(lpos);

			
			SlideElements(0.8f,0.1f);
			
		}
		
		public void DrawPauseMenu()
		{
		
			SlideStart();
			
			Vector2 lpos = Vector2.zero;	
			lpos.y = RGame.UI_TOP + TITLE_GAP_TOP;
			DrawLevelName(lpos, game.mode_relay || game.mode_speed_run);

			SlideElements2(1.1f,0.0f);
		
			DrawStarCounter(lpos + Vector2.right * 310.0f, 1.0f, game.stars_total);
			
			SlideElements2(1.0f,0.04f);
		
			DrawGemCounter(lpos - Vector2.right * 310.0f, 1.0f, game.gems_total);
		
			SlideElements2(0.9f,0.08f);

			if(game.mode_relay || game.mode_speed_run)	lpos.y += 170.0f;
			else lpos.y +=60.0f;

			DrawMiniBar("PAUSED",lpos, 200.0f,false);
			SlideElements2(0.8f,0.1f);

			lpos.y = RGame.UI_BOTTOM - BTN_BOTTOM_LARGE;
			lpos.x = 100.0f;
			SelectAndDrawIconItemLarge(9, lpos, 100, false);
			
			SlideElements2(-1.1f,0.0f);
			
			lpos.x = -100.0f;
			// The flag on icon 8 (id 101) is set when the current tile is not playable or in rush
			// mode.
			SelectAndDrawIconItemLarge(8, lpos, 101, !game.LevelTilePlayable() || game.mode_rush);
			if(game.mode_challenge)	DrawLivesCounter(lpos + Vector2.one * 55.0f,game.map_cur_tile);
			
			SlideElements2(-1.0f,0.08f);

			lpos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
			lpos.x = RGame.UI_LEFT + BTN_CORNER_SMALL;
			
			SelectAndDrawIconItemSmall(144, lpos, 103,false);	
					
			// A speed run past sub-level 0 adds the RESTART1_COST button 105 above the id 103
			// button, with a price tag at 0.75 scale.
			if(game.mode_speed_run && game.sr_sub_level > 0)
			{
				lpos.y -= 105.0f;
				SelectAndDrawIconItemSmall(74, lpos, 105, RGame.RESTART1_COST > game.gems_total);
				DrawGemPrice(lpos + Vector2.up * 35.0f, RGame.RESTART1_COST,-1.0f,0.75f);
			}		

			
			SlideElements2(-0.9f,0.1f);
		
			lpos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL;
			lpos.x = RGame.UI_RIGHT - BTN_CORNER_SMALL;
			SelectAndDrawIconItemSmall(14, lpos, 102, false || game.mode_rush);	
			
			SlideElements2(-0.8f,0.12f);
			
		}		
		
		/// <summary>
		/// One total row: the label in a mini bar 150 left of pos and the value in large text 100
		/// right, on a 500-wide bar.
		/// </summary>
		public void DrawDashRelayTotal(Vector2 pos, string s1, string s2)
		{
			game.DrawQuadBarHorizontal(pos + Vector2.up * 2.0f, 28.0f,28.0f, 500.0f, game.C_white, 43);
			DrawMiniBar(s1,pos - Vector2.right * 150.0f,200.0f,false);
			DrawStringLargeShadow(s2, pos + Vector2.right * 100.0f + Vector2.up,0.8f,StringOffset.CENTER,game.C_ui_text_hi);
		}
		
		/// <summary>
		/// A negative w sizes the bar by digit count: under 1000 is 65, under 10000 is 90, under
		/// 100000 is 110, else 130. Negative amounts get 65. The width is then scaled. The gem sits
		/// at w/2 - 3 and the right-aligned text ends at w/2 - 21*scl. For example, amt 500 at scl
		/// 1 gives w 65, the gem at +29.5 and the text ending at +11.5.
		/// </summary>
		public void DrawGemPrice(Vector2 pos, int amt, float w = -1.0f, float scl = 1.0f)
		{
			if(w < 0)
			{
				if(amt < 1000)
					w = 65.0f ;
				else if(amt < 10000)
					w = 90.0f;
				else if(amt < 100000)
					w = 110.0f;
				else
					w = 130.0f;
			}
			w *= scl;
			
			game.DrawQuadBarHorizontal(pos + Vector2.up * 2.0f, 18.0f * scl, 18.0f * scl, w, game.C_white, 36);
			DrawAGem(pos + Vector2.right * (w * 0.5f - 3.0f) + Vector2.up * 1.0f,scl * 16.0f);
			DrawStringSmallShadow(game.ConvertToScore(amt),pos + Vector2.right * (w * 0.5f - 21.0f * scl),0.8f * scl,StringOffset.RIGHT,game.C_ui_text_hi);
		}
		
		/// <summary>
		/// Same layout as DrawGemPrice with a "+" prefix. The width rule does not count the extra
		/// character.
		/// </summary>
		public void DrawGemPricePlus(Vector2 pos, int amt, float w = -1.0f, float scl = 1.0f)
		{
			if(w < 0)
			{
				if(amt < 1000)
					w = 65.0f ;
				else if(amt < 10000)
					w = 90.0f;
				else if(amt < 100000)
					w = 110.0f;
				else
					w = 130.0f;
			}
			w *= scl;
			
			game.DrawQuadBarHorizontal(pos + Vector2.up * 2.0f, 18.0f * scl, 18.0f * scl, w, game.C_white, 36);
			DrawAGem(pos + Vector2.right * (w * 0.5f - 3.0f) + Vector2.up * 1.0f,scl * 16.0f);
			DrawStringSmallShadow("+" + game.ConvertToScore(amt),pos + Vector2.right * (w * 0.5f - 21.0f * scl),0.8f * scl,StringOffset.RIGHT,game.C_ui_text_hi);
		}
		
		
		/// <summary>
		/// Shows the remaining skip count when above zero, otherwise the time until the next skip.
		/// </summary>
		public void DrawSkipsLeft(Vector2 pos)
		{
			if(game.skips_left > 0)
			{
				DrawButtonCounter(pos, game.skips_left, 0.27f, 1.0f);
			}
			else
			{
				DrawTimeCounter(pos, game.skips_next_time, 0.27f,false);
			}
		}
		
		/// <summary>
		/// Star tags use smaller widths (under 100 is 45, under 1000 is 65, else 90) and put the
		/// star icon right of text that ends at w/2 - 23*scl.
		/// </summary>
		public void DrawStarPrice(Vector2 pos, int amt, float w = -1.0f, float scl = 1.0f)
		{
			if(w < 0)
			{
				if(amt < 100)
					w = 45.0f;
				else if(amt < 1000)
					w = 65.0f ;
				else
					w = 90.0f;
				
			}
			w *= scl;
			
			game.DrawQuadBarHorizontal(pos + Vector2.up * 2.0f, 21.0f* scl, 21.0f * scl, w, game.C_white, 36);
			DrawStringSmallShadow(game.ConvertToScore(amt),pos + Vector2.right * (w * 0.5f - 23.0f * scl),0.8f * scl,StringOffset.RIGHT,game.C_ui_text_hi);
			DrawAStarMini(pos + Vector2.right * (w * 0.5f - 3.0f) + Vector2.up * 1.0f,scl * 17.0f, true);
		}
		
		/// <summary>
		/// Width comes from string length: up to 4 characters is 70, 5 is 90, 6 or more is 110. The
		/// text is centred and no icon is drawn.
		/// </summary>
		public void DrawMoneyPrice(Vector2 pos, string s, float w = -1.0f, float scl = 1.0f)
		{
			if(w < 0)
			{
				if(s.Length < 5)
					w = 70.0f;
				else if(s.Length < 6)
					w = 90.0f;
				else
					w = 110.0f;
			}
			w *= scl;
			game.DrawQuadBarHorizontal(pos + Vector2.up * 2.0f, 18.0f * scl, 18.0f * scl, w, game.C_white, 36);
			DrawStringSmallShadow(s,pos,0.8f * scl,StringOffset.CENTER,game.C_ui_text_hi);
		}
		
		/// <summary>
		/// The bar is a fixed 90*scl wide, so longer strings shrink the font instead: up to 5
		/// characters 0.8, 6 characters 0.7, 7 or more 0.6.
		/// </summary>
		public void DrawGemPrice2(Vector2 pos, string s, float scl = 1.0f)
		{
			float fm = 0.8f;
			if(s.Length < 6)
			{
				
			}
			else if(s.Length < 7)
			{
				fm = 0.7f;	
			}
			else
			{
				fm = 0.6f;
			}
			game.DrawQuadBarHorizontal(pos + Vector2.up * 2.0f, 18.0f* scl, 18.0f * scl, 90.0f * scl, game.C_white, 67);
			DrawAGem(pos + Vector2.right * 42.0f + Vector2.up * 1.0f,scl * 16.0f);
			DrawStringSmallShadow(s,pos + Vector2.right * (24.0f * scl),fm* scl,StringOffset.RIGHT,game.C_ui_text_hi);
		}			
	
		/// <summary>
		/// Fixed-width centred text: scale 0.8 below 6 characters, else 0.7.
		/// </summary>
		public void DrawMoneyPrice2(Vector2 pos, string s, float scl = 1.0f)
		{
			float fm = 0.8f;
			if(s.Length < 6)
			{
				
			}
			else
			{
				fm = 0.7f;	
			}
			game.DrawQuadBarHorizontal(pos + Vector2.up * 2.0f, 18.0f* scl, 18.0f * scl, 90.0f * scl, game.C_white, 67);
			DrawStringSmallShadow(s,pos,fm* scl,StringOffset.CENTER,game.C_ui_text_hi);
		}			
	
		/// <summary>
		/// The backing quad is always drawn and the gem only when all is true. scl affects only the
		/// gem.
		/// </summary>
		public void DrawGemAll(Vector2 pos, bool all,float scl = 1.0f)
		{
			game.DrawQuadUI(pos + Vector2.up * 2.0f, 18.0f, 18.0f, game.C_white, 1.0f,36);
			if(all) DrawAGem(pos + Vector2.up * 1.0f,scl * 16.0f);
		}		
		

		
		/// <summary>
		/// Four prize slots spaced 120 apart. Starting 1.5 spacings left centres the row on pos (x
		/// at -180, -60, 60, 180). The chosen slot gets sprite 44 and the others 43. The fourth
		/// slot's count is multiplied by 100.
		/// </summary>
		public void DrawPrizesOutline(Vector2 pos, int chosen)
		{
			float dfx = 120.0f;
			
			pos.x -= dfx * 1.5f;
		
			float scl = 0.25f;
			
			for(int i = 0; i < 4; i++)
			{
				game.DrawSpriteUI(pos + Vector2.up * 2.0f, scl * 1.05f, scl * 1.05f, game.C_white, 1.0f, (i == chosen)?44:43);
				game.DrawSpriteUI(pos, scl, scl, game.C_white, 1.0f, game.chal_prize_icon[i]);			
				DrawButtonCounter(pos + Vector2.one * 33.0f, game.chal_prize[i] * ((i == 3)?100:1), scl, alpha);
				pos.x += dfx;
			}			

		}
		
		/// <summary>
		/// Same centring with 200 spacing (x at -300, -100, 100, 300). The button id equals the
		/// prize index. Only the first three slots check power_manager.pows_unlocked, so
		/// pows_unlocked and pows_amt need at least three entries and chal_prize_icon four.
		/// </summary>
		public void DrawPrizesButton(Vector2 pos)
		{
			float dfx = 200.0f;
			float scl = 0.25f;
			
			pos.x -= dfx * 1.5f;
			
			for(int i = 0; i < 4; i++)
			{
				SelectAndDrawIconItemLarge(game.chal_prize_icon[i],pos,i, 
					(i < 3 && !game.power_manager.pows_unlocked[i]), 1.0f,1.0f);
				
				float a = 1.0f;
				// Locked slots get sprite 13 over them and a half-alpha counter. Unlocked ones
				// show CURRENT with the owned amount.
				if(i < 3 && !game.power_manager.pows_unlocked[i])
				{
					a = 0.5f;
					game.DrawSpriteUI(pos, 0.3f, 0.3f, game.C_white, 1.0f, 13);
				}
				else if(i < 3)
				{
					DrawStringSmallShadow("CURRENT",pos + Vector2.up * 110.0f,0.6f,StringOffset.CENTER, game.C_ui_text1);
					DrawMiniBar(game.power_manager.pows_amt[i].ToString(),pos + Vector2.up * 140.0f,50.0f);
				}
				
				// Counters show 5 in dark mode and 3 otherwise. The fourth slot shows 100 times
				// that (500 or 300).
				int mul = (game.mode_dark)?5:3;
				DrawButtonCounter(pos + Vector2.one * ((i == game.menu_selection)?55.0f:55.0f), 
					((i == 3)?mul * 100:mul), scl, a);
				
				pos.x += dfx;
			}			

		}

		/// <summary>
		/// w is a half-width, since the bars receive w * 2. The outer bar blends toward
		/// C_ui_button_hi by glow times a pulse of 0.6 to 1.0 from anim_state2. The inner bar's
		/// alpha falls to 0.85 at anim_state2 = 1. A wide quad at 1.5w adds the glow.
		/// </summary>
		public void DrawBoxBackdrop(Vector2 pos, float w, float h, float glow = 0.0f)
		{
			Color c1 = Color.Lerp(game.C_ui_button1 , game.C_ui_button_hi, glow * (0.6f +  anim_state2 * 0.4f));
			game.DrawQuadBarHorizontal(pos, h + 3.5f, h + 3.5f, w * 2.0f, c1, 18);
				
			Color c2 = Color.Lerp(game.C_ui_button0 , game.C_ui_button1 ,glow);
			c2.a = 1.0f - anim_state2 * 0.15f;
			game.DrawQuadBarHorizontal(pos, h, h, w * 2.0f, c2, 18);
			
			game.DrawQuadUI(pos, w * 1.5f,h + 5.5f, c1,  0.6f + anim_state2 * 0.2f ,57);
		}
		
		/// <summary>
		/// Unlike DrawBoxBackdrop, the outer colour is fixed and glow only moves the inner colour
		/// from C_ui_button_lo to C_ui_button2.
		/// </summary>
		public void DrawBoxBackdropBright(Vector2 pos, float w, float h, float glow = 0.0f)
		{
			Color c1 = game.C_ui_button1;
			game.DrawQuadBarHorizontal(pos, h + 3.5f, h + 3.5f, w * 2.0f, c1, 18);
				
			Color c2 = Color.Lerp(game.C_ui_button_lo , game.C_ui_button2 ,glow);
			c2.a = 1.0f - anim_state2 * 0.15f;
			game.DrawQuadBarHorizontal(pos, h, h, w * 2.0f, c2, 18);
			
			game.DrawQuadUI(pos, w * 1.5f,h + 5.5f, c1,  0.6f + anim_state2 * 0.2f ,57);
		}	
		
		/// <summary>
		/// highlight overrides state. State 0 uses one sprite and any other value another.
		/// </summary>
		public void DrawBoxBackdropState(Vector2 pos, float w, float h, int state, bool highlight = false )
		{
			if(highlight)
				game.DrawQuadBarHorizontal(pos, h, h, w * 2.0f, game.C_white, 15);		
			else if(state == 0) 
				game.DrawQuadBarHorizontal(pos, h, h, w * 2.0f, game.C_white, 59);		
			else 
				game.DrawQuadBarHorizontal(pos, h, h, w * 2.0f, game.C_white, 17);		
		}
		
		/// <summary>
		/// States 0 and 1 have their own colours, and any other value uses the state-2 colours.
		/// extra moves the bars up and makes them taller, while the width shrinks by 0.85*extra per
		/// side. State 0 alpha is a fixed 0.7, and other states pulse as 1 - 0.15*anim_state2.
		/// </summary>
		public void DrawBoxBackdropStateOpen(Vector2 pos, float w, float h, float extra, int state)
		{
			Color c1 = (state == 0)?Color.Lerp(game.C_ui_button0,game.C_ui_button1,0.4f):(state == 1)?game.C_ui_button1:game.C_ui_button2;
			float f1 = h + 3.5f + extra;
				
			game.DrawQuadBarHorizontal(pos + Vector2.up * extra, f1, f1,(w - extra * 0.85f)* 2.0f, c1, 18);
				
			Color c2 = (state == 0)?game.C_ui_button_lo:(state == 1)?game.C_ui_button0:game.C_ui_button1;
			c2.a = (state == 0)?0.7f:1.0f - anim_state2 * 0.15f;
			game.DrawQuadBarHorizontal(pos + Vector2.up * extra, h + extra, h + extra, 
				(w - extra * 0.85f)* 2.0f, c2, 18);

		}
		
		public void DrawLevelName(Vector2 pos, bool star_req = false)
		{

			float w = 470.0f;
			float h = 48.0f;
			
			game.DrawQuadBarHorizontal(pos - Vector2.up * 13.0f, h, h, w, game.C_white, 43);
			
			DrawStringSmallShadow(game.ModeLevelString(), pos - Vector2.up * 29.0f, 0.6f,StringOffset.CENTER, game.C_ui_text_hi);		

			float w2 = 450.0f;
			float h2 = 21.0f;
			
			game.DrawQuadBarHorizontal(pos + Vector2.up * 3.0f, h2,h2,w2, game.C_white, 67);
			game.DrawTitle(game.ModeString(false), pos + Vector2.up * 1.5f, 1.0f,game.C_white , true, true);
			
			if(game.mode_dark)
			{
				game.DrawSpriteUI(pos + Vector2.right * (w2 * 0.5f + 1.0f) + Vector2.up * 2.5f,0.25f , 0.25f, game.C_white, 1.0f, 87);	
			}
			
			// The left badge follows the first matching mode, in the order rush, challenge, relay,
			// speed run. No badge is drawn when none match.
			int img = -1;
			if(game.mode_rush) img = 82;
			else if(game.mode_challenge) img = 81;
			else if(game.mode_relay) img = 79;
			else if(game.mode_speed_run) img = 80;
			if(img > -1)
			{
				game.DrawSpriteUI(pos - Vector2.right * (w2 * 0.5f + 1.0f) + Vector2.up * 2.5f,0.25f , 0.25f, game.C_white, 1.0f, img);	
			}
			
			

			// The star_req panel is drawn only for speed run or relay, 90 above the banner.
			if(star_req)
			{
				SlideElements2(1.1f,0.02f);
				
				if(game.mode_speed_run || game.mode_relay)
				{
					
					
					pos.y += 25.0f;
					pos.y += 65.0f;
					bool rank4 = game.show_level_star4;
					
					game.DrawQuadBarHorizontal( pos, 52.0f, 52.0f, (rank4)?325.0f:225.0f, game.C_white, 32);
										
					// Three or four slots 100 apart, starting 100 or 150 left so the row is
					// centred (x at -100, 0, 100 for three).
					pos.x -= (rank4)?150.0f:100.0f;
					Color c;
					for(int i = 0; i < ((rank4)?4:3); i++)
					{
						game.DrawSpriteUI(pos, 0.28f,0.28f, game.C_white,1.0f,22);
					
						if(game.mode_speed_run)
						{
							game.DrawQuadBarHorizontal( pos + Vector2.up * 45.0f, 13.0f, 13.0f, 60.0f, game.C_white, 36);
							c = game.C_ui_text_hi ;
							// Speed-run goals are read in reverse (3-i), so three slots show
							// indices 3, 2, 1. Relay distances are read forward.
							DrawStringSmallShadow(game.ConvertFloatTo2Dec(
								game.dash_goal_times[3-i],false), 
								pos + Vector2.up * 43.0f,0.6f,StringOffset.CENTER,c);	
						}
						else if(game.mode_relay)
						{
							game.DrawQuadBarHorizontal( pos + Vector2.up * 45.0f, 13.0f, 13.0f, 60.0f, game.C_white, 36);
							c = game.C_ui_text_hi ;
							DrawStringSmallShadow(game.ConvertToScore(game.relay_goal_dists[i]) + "P", 
								pos + Vector2.up * 43.0f,0.6f, StringOffset.CENTER,c);	
						
						}
					
						pos.x += 100.0f;	
					}
					

					SlideElements2(1.2f,0.04f);
					// After the loop pos.x has moved n*100. For three slots that is -100 + 300 +
					// 20 = 220, which places BEST right of the row. BEST is shown only when the
					// tile has a best above 0.
					pos.x += 20.0f;
					if(game.map_cur_tile.best > 0)
					{
		
						if(game.mode_relay)
						{
							DrawBestOld("BEST",game.ConvertToScore(game.map_cur_tile.best) + "P",pos);
						}
						else
						{
							DrawBestOld("BEST",game.ConvertIntTo2Dec(game.map_cur_tile.best),pos);
						}
					}
					
					SlideElements2(1.3f,0.06f);
					
				}
			
			}
	
		}	
	
		/// <summary>
		/// Bar height and width both scale with scl, and the text is drawn at 1.6*scl.
		/// </summary>
		public void DrawTitle(string s, Vector2 pos, float scl = 1.0f, float w = 500.0f)
		{
			float h = 32.0f * scl;
			w *= scl;
			game.DrawQuadBarHorizontal(pos + Vector2.up * 3.0f, h, h, w, game.C_white, 43);
			game.DrawTitle(s, pos, 1.6f * scl, game.C_white, true, false);
		}

		public void DrawTitle2(string s, Vector2 pos, float scl = 1.0f, float w = 500.0f)
		{
			float h = 32.0f * scl;
			w *= scl;
			game.DrawQuadBarHorizontal(pos + Vector2.up * 3.0f, h, h, w, game.C_white, 18);
			
			DrawStringLargeShadow(s,pos + Vector2.up * 2.0f,0.8f * scl,StringOffset.CENTER,game.C_ui_text_hi);
		}
		
		/// <summary>
		/// Fixed 700-wide bar built from the same outer, inner and glow layers as the box
		/// backdrops.
		/// </summary>
		public void DrawSecondaryBar(Vector2 pos)
		{
			float h = 12.0f;
			float w = 700.0f;
			
			game.DrawQuadUI(pos ,w, h + 3.5f, game.C_ui_button1,1.0f,55);
			game.DrawQuadUI(pos, w, h,game.C_ui_button0 ,1.0f - anim_state2 * 0.15f,55);
			
			game.DrawQuadUI(pos,w * 2.5f,h + 5.5f, game.C_ui_button1,0.5f + anim_state2 * 0.2f ,57);
		}
	
		/// <summary>
		/// World-map header plus four corner buttons at 0.67 scale. The tab bars are shifted 35
		/// toward the nearer screen edge.
		/// </summary>
		public void DrawMapButtons()
		{		
			Vector2 pos = Vector2.zero;
			
			SlideStart();
			pos.x = 0.0f;
			pos.y = RGame.UI_TOP + TITLE_GAP_TOP;
			DrawTitle("WORLD MAP", pos,1.0f,500.0f);
			
			SlideElements2(0.7f,0.0f);
			
			DrawStarCounter(pos + Vector2.right * 310.0f, 1.0f, game.stars_total);
			DrawGemCounter(pos - Vector2.right * 310.0f, 1.0f, game.gems_total);
				
			SlideElements2(0.8f,0.02f);
	
	
			pos.y = RGame.UI_TOP + 100.0f;
			pos.x = RGame.UI_LEFT + 220.0f;
			
			pos.y = RGame.UI_TOP + 100.0f;
			pos.x = RGame.UI_LEFT + 35.0f;
			game.DrawQuadBarHorizontal(pos + Vector2.up * 3.0f - Vector2.right * 35.0f, 35.0f, 35.0f, 70.0f, game.C_white, 25);
			SelectAndDrawIconItemSmallFlip(7, pos, 494,false,1.0f,0.67f);		
			
			SlideElements2(0.75f,0.02f);
			
			pos.x = RGame.UI_RIGHT - 35.0f;
			game.DrawQuadBarHorizontal(pos + Vector2.up * 3.0f + Vector2.right * 35.0f, 35.0f, 35.0f, 70.0f, game.C_white, 25);
			SelectAndDrawIconItemSmall(7, pos, 495,false,1.0f,0.67f);					
			
			SlideElements2(0.7f,0.04f);

			pos.y = RGame.UI_BOTTOM - 40.0f;
			pos.x = RGame.UI_LEFT + 40.0f;
			game.DrawQuadBarHorizontal(pos + Vector2.up * 3.0f - Vector2.right * 35.0f, 35.0f, 35.0f, 70.0f, game.C_white, 25);
			SelectAndDrawIconItemSmall(2, pos, 499,false,1.0f,0.67f);					

			
			
			SlideElements2(-0.7f,0.04f);
				
			pos.x = 0.0f;
			
			pos.x -= 105.0f;
			// The bottom-right large button is inset 10 further than the usual small-corner
			// position.
			pos.x = RGame.UI_RIGHT - BTN_CORNER_SMALL - 10.0f;
			pos.y = RGame.UI_BOTTOM - BTN_BOTTOM_SMALL - 10.0f;
			SelectAndDrawIconItemLarge(144, pos, 498,false,1.0f,0.67f);								
			
			SlideElements2(-0.75f,0.02f);
			
		}
	}
}
