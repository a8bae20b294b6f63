/*
 * Runs one frame of a turn-based launch game and its camera. GameplayLoop steps micro_state
 * through a fixed cycle: pick the next cat (0), play the intro keyframes for the first cat (1),
 * aim and launch (2), extra taps and a chase camera while it flies (3), watch the aftermath (4),
 * hand the turn back (5), and end the level (6, then 7). After the switch, the same method handles
 * wheel and pinch zoom and drag scrolling with inertia, sharing flags such as ignore_touch,
 * should_scroll and scroll_by_player with the states. The camera helpers move camera.screen_center
 * by blending it with a goal each frame, and BackgroundUpdate decays flashes, fades and counters
 * once per frame.
 */
using UnityEngine;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
using FarseerPhysics.Common.PolygonManipulation;
using FarseerPhysics.Dynamics;
using Vector2 = UnityEngine.Vector2;

namespace Ralvelia
{
	public partial class RGame
	{
		/// <summary>
		/// Call once per frame; the states communicate only through the shared fields, so changing
		/// one state's exit values affects the next state's entry conditions.
		/// </summary>
		public void GameplayLoop()
		{	
			switch(micro_state)
			{
				case 0:
					// A result above -1 starts that cat's turn and exactly -1 ends the level in
					// state 6; any other negative result leaves micro_state at 0, so the lookup
					// repeats next frame.
					active_cat = cat_manager.FindCatWithOrder(cats_used);
					
					if(active_cat > -1)
					{
						// Only the first cat plays the intro in state 1, and ff_intro is cleared
						// there so a fast-forward from a previous level does not carry over.
						if(cats_used == 0)
						{
							micro_state = 1;
							ff_intro = false;
						}
						else
							micro_state = 2;
						
						// Seeds the chase smoothing at the cat, so CameraChaseActiveCat starts
						// without a jump, and stores the camera centre that MoveCameraToActiveCat
						// blends away from.
						follow_vel = Vector2.zero;
						follow_pos = cat_manager.cat[active_cat].position;
						scroll_by_player = false;
						state_timer = 0;
						old_cam_center = camera.screen_center;
						
						if(cats_used > 0)
							power_manager.NextCatReset();
						
						ResetTracer(false);
					}
					else
					if(active_cat == -1)
					{
						micro_state = 6;
						item_manager.KittensInCagesSad();						
					}
					break;
				
				case 1:
					hide_game_ui = true;
					// With skip_intro set, the keyframes are not stepped and the camera is not
					// moved, but the fast-forward branch below can still advance cur_time.
					if( ! skip_intro )
					{
						keyframe_manager.Update();
						UpdateCameraToKeyframe();
					}
					
					if(Input.GetKeyUp(KeyCode.Mouse0) && ! cannot_ff_intro)
					{
						ff_intro = true;
					}
					
					if(ff_intro)
					{
						// Fast-forward adds three frames of time per frame, and feeds the same
						// amount to the teleports so the cats keep pace with the keyframes.
						float gametime = FRAMETIME_ACTUAL*3;
						UpdateCatTeleports(gametime);
						keyframe_manager.cur_time += gametime;
					}
				
					if(keyframe_manager.done)
					{
						sub_state = 3;
						jump_to_cat_timer = 0;
						micro_state = 2;
						// camera_follow of 1 makes CameraChaseActiveCat hold the camera still
						// (mini = 1) until state 3 lowers it.
						camera_follow = 1;
						// A press still held when the intro ends is flagged, because state 2
						// launches only when ignore_touch is false, so that press cannot fire the
						// cat when released.
						if(Input.GetKey(KeyCode.Mouse0))
							ignore_touch = true;
						
						// Re-anchors scrolling at the current pointer so the first drag after the
						// intro does not jump.
						scroll_start_ui = mouse_position_ui;
						scroll_offset = mouse_position_level;
						last_scroll = Vector2.zero;
						
						hide_game_ui = false;
						
						skip_intro = false;
					}
					
					jump_to_cat_show_button = false;
					player_can_scroll = false;
					break;
				
				case 2:
					// The aim indicator shows only while the button is held and every gate passes:
					// no ignored touch, no jump button, no zoom, scrolling allowed, no camera jump
					// running and no menu item selected.
					if(Input.GetKey(KeyCode.Mouse0) && ! ignore_touch && ! jump_to_cat_show_button && ! zoom_by_player && should_scroll && jump_to_cat_timer <= 0 && menu_selection < 0)
					{ 
						// Because show_pusher is still false here on the first frame of a hold,
						// the level 1 day tutorial swap happens once per press, not every frame.
						if( ! show_pusher )
						if(world_num == 0 && level_num == 0 && map_cur_tile.level_type == LevelType.DAY)
						{
							KillTutorialOverlay();
							MaybeShowTutorialOverlay(TutorialOverlay.T1_1_RELEASE_TO_JUMP, .15f, -1);							
						}
						
						show_pusher = true;
					}
					else
						show_pusher = false;
				
					// The launch fires on release and needs the same gates as aiming, plus
					// !second_frame and show_pusher_delay.
					if(Input.GetKeyUp(KeyCode.Mouse0) && ! ignore_touch && ! jump_to_cat_show_button && ! zoom_by_player && should_scroll && jump_to_cat_timer <= 0 && ! second_frame && menu_selection < 0 && show_pusher_delay)
					{
						if(cat_manager.ShowActiveCat(mouse_blast_level))
						{
							cat_manager.SendActiveCatFlying();
							RingBlastEffect(mouse_blast_level);
							
							// Order matters: speed-run checks come first, then challenge, rush and
							// relay, so the story-level tutorials below only run in the normal
							// mode.
							if(mode_speed_run)
							{
								if(world_num == 0 && level_num == 1)
								{
									KillTutorialOverlay();
								}
								else
								if(world_num == 0 && level_num == 2)
								{
									KillTutorialOverlay();
								}
							}
							else
							if(mode_challenge || mode_rush || mode_relay)
							{
								KillTutorialOverlay();
							}
							else
							if(world_num == 0 && level_num == 0)
							{
								KillTutorialOverlay();
								MaybeShowTutorialOverlay(TutorialOverlay.T1_1_FUSE_TIMER, 1.5f, -1);						
							}
							else
							if(world_num == 0 && level_num == 1)
							{
								MaybeShowTutorialOverlay(TutorialOverlay.T1_2_BOOM_BUTTON, 0, -1);								
							}
							else
							if(world_num == 0 && level_num == 3)
							{
								KillTutorialOverlay();
							}
							else
							if(world_num == 0 && level_num == 11)
							{
								MaybeShowTutorialOverlay(TutorialOverlay.T1_12_BOOM_BUTTON, .5f, 10f);								
							}
							else
							if(world_num == 0 && level_num == 10)
							{
								KillTutorialOverlay();
							}
							else
							if(world_num == 0 && level_num == 2)
							{
								MaybeShowTutorialOverlay(TutorialOverlay.T1_3_TWO_JUMPS, 1, 8);								
							}
							else
							if(world_num == 0 && level_num == 5)
							{
								MaybeShowTutorialOverlay(TutorialOverlay.T1_6_THIRD_TAP, 1f, -1);								
							}
							else
							if(world_num == 0 && level_num == 9)
							{
								KillTutorialOverlay();
							}
							
							player_can_scroll = false;
							jump_to_cat_show_button = false;
							// Entering state 3 stops scrolling and the jump button for the flight;
							// cats_jumped counts launches, while cats_used counts finished turns.
							micro_state = 3;
							cats_jumped++;
						}
					}
					else
						active_cat_blast = Vector2.zero;
					
					// The jump button appears when the cat's start position leaves the screen
					// rectangle shrunk by SCROLL_BUFFER.
					if( ! OnScreenCat(cat_manager.ActiveCat().start_pos) )
					{
						jump_to_cat_show_button = true;
					}
					else
						jump_to_cat_show_button = false;
					// A player scroll cancels any automatic camera jump back to the cat.
					if(scroll_by_player)
						jump_to_cat_timer = 0;
					
					// jump_to_cat_timer starts at .5 in state 5, so timer*2 runs from 1 to 0 and
					// MoveCameraToActiveCat eases from the old centre onto the cat; at 0 the
					// camera sits on the cat.
					if(jump_to_cat_timer > 0)
					{
						jump_to_cat_timer = Mathf.Max(0, jump_to_cat_timer - FRAMETIME_ACTUAL);
						MoveCameraToActiveCat(jump_to_cat_timer*2);						
					}
					
					player_can_scroll = true;
					break;
					
				case 3:
					// In flight, aiming is gated only by zoom and menu, so extra taps work even
					// while a touch is being ignored or scrolling.
					if(Input.GetKey(KeyCode.Mouse0) && ! zoom_by_player && menu_selection < 0)
						show_pusher = true;
					else
						show_pusher = false;
				
					if(Input.GetKeyUp(KeyCode.Mouse0) && ! zoom_by_player && ! second_frame && menu_selection < 0 && show_pusher_delay)
					{
						if(cat_manager.ShowActiveCat(mouse_blast_level))
						{
							cat_manager.SendActiveCatFlying();
							
							if(world_num == 0 && level_num == 1)
							{
								KillTutorialOverlay();
							}
							else
							if(world_num == 0 && level_num == 2)
							{
								KillTutorialOverlay();
							}
							else
							if(world_num == 0 && level_num == 11)
							{
								KillTutorialOverlay();
							}
							
							if(active_cat > -1)
							{
								// The ring effect plays only for the first two blasts of a cat.
								if(cat_manager.cat[active_cat].blasts <= 2)
								{
									RingBlastEffect(mouse_blast_level);
								}
							}
						}
					}
					
					if(active_cat > -1 && cat_manager.cat[active_cat].blasts > 0)
					{
						// camera_follow falls by a tenth of frame time per frame down to .92; at
						// .92 the camera closes 8% of the gap to its goal each frame.
						camera_follow = Mathf.Max(.92f, camera_follow - FRAMETIME_ACTUAL*.1f);
						CameraChaseActiveCat();
						
						// now_button is cleared after the first hit, so the "now" prompt shows at
						// most once per flight, when the cat is near a cage within radius 12.5.
						if(now_button)
						if(item_manager.NearACage2(12.5f, cat_manager.cat[active_cat].position, cat_manager.cat[active_cat].body.LinearVelocity))
						{
							now_button = false;
							if(mode_speed_run)
							{
								MaybeShowTutorialOverlayDash(TutorialOverlay.D1_1_NOW, 0f, -1);
							}
							else
							if(level_num == 5)
							{
								MaybeShowTutorialOverlay(TutorialOverlay.T1_6_NOW, 0f, -1);
							}
							else
							if(level_num == 6)
							{
								MaybeShowTutorialOverlay(TutorialOverlay.T1_7_NOW, 0f, -1);
							}
						}
					}
					
					// active_cat is not changed in this state; once it is negative the flight is
					// over and the turn moves to state 4.
					if(active_cat < 0)
					{
						if(world_num == 0 && mode_speed_run)
						{
							KillTutorialOverlay();
						}
						else
						if(world_num == 0 && level_num == 0)
						{
							KillTutorialOverlay();
						}
						else
						if(world_num == 0 && level_num == 1)
						{
							KillTutorialOverlay();
						}
						else
						if(world_num == 0 && level_num == 2)
						{
							KillTutorialOverlay();
						}
						else
						if(world_num == 0 && level_num == 3)
						{
							KillTutorialOverlay();
						}
						else
						if(world_num == 0 && level_num == 5)
						{
							KillTutorialOverlay();
						}
						else
						if(world_num == 0 && level_num == 6)
						{
							KillTutorialOverlay();
						}
						else
						if(world_num == 0 && level_num == 11)
						{
							KillTutorialOverlay();
						}
						else
						if(world_num == 0 && level_num == 12)
						{
							KillTutorialOverlay();
						}
						
						show_pusher = false;
						
						scroll_offset = mouse_position_level;
						micro_state = 4;
						state_timer = 0;
						active_cat_blast = Vector2.zero;
						scroll_by_player = false;
	
						// Because CameraChaseActiveCat records old_cam_center each frame, this is
						// the camera's last per-frame motion, which SmoothCameraStop then lets
						// coast.
						camera_vel = camera.screen_center - old_cam_center;
						
						if(cat_manager.NoAliveCats())
							item_manager.KittensInCagesSad();
					}
					
					player_can_scroll = false;
					break;
					
				case 4://look at what happened, action!
					if( ! scroll_by_player )
						FollowObjects();
					
					// state_timer is not advanced here; capping it at 1.5 keeps it below the 2
					// needed to leave state 4 while anything is dying or no cage is left.
					if(item_manager.SomethingIsDying() || prop_manager.SomethingIsDying() || item_manager.NumItemType(ItemType.CAGE) == 0)
						state_timer = Mathf.Min(1.5f, state_timer);
					
					if(state_timer > 1 && item_manager.NumItemType(ItemType.CAGE) > 0)
						jump_to_cat_show_button = true;
					else
						jump_to_cat_show_button = false;
					
					if(state_timer > 2)
					{					
						micro_state = 5;
					}
					
					player_can_scroll = true;
					break;
					
				case 5: 
					// The automatic jump back to the next cat is armed only if the player is not
					// scrolling by hand.
					if( ! scroll_by_player )
					{
						jump_to_cat_timer = .5f;
						old_cam_center = camera.screen_center;
					}
					micro_state = 0;
					// Advancing cats_used makes state 0 look up the next cat in order.
					cats_used++;
					break;
				
				case 6:
					bool completed = false;
					// Manual completion needs both a completing press and menu_selection equal to
					// 15.
					if(InputPressComplete() )
					if(menu_selection == 15)
					{
						completed = true;
						audio.PlayCue(124);
					}
				
					// After a second, with kittens scored and nothing dying, the level can
					// complete without a press once StopWaiting agrees.
					if(state_timer > 1 && kittens_level > 0 && ! item_manager.SomethingIsDying() )
					{
						wait_for_complete = true;
						if(StopWaiting())
							completed = true;
					}
				
					if(completed)
					{
						micro_state = 7;
						// sub_state 8 guards the finish calls so they run only once per level,
						// even if completed is set again.
						if(sub_state != 8)
						{
							// The level counts as won only when no cage item is left.
							won_level = item_manager.NumItemType(ItemType.CAGE) == 0;
							
							pause_state = 0;
							pause_timer = 0;
							
							if(won_level)
							{
								if(mode_challenge)
								{
									FinishChallengeWon();
								}
								else
								if(mode_speed_run)
								{
									FinishDashWon();
								}
								else
									FinishLevelWon();
							}
							else
							{
								if(mode_speed_run)
								{
									FinishDashLost();
								}
								else
									FinishLevelLost();
							}

							sub_state = 8;
						}
					}
					
					jump_to_cat_show_button = false;
					break;
					
				case 7:
					jump_to_cat_show_button = false;
					break;
			}
			
			if( ! sorta_pause )
			{
				// Right-click triggers a test explosion at the pointer, only in the editor and
				// without touch input.
				if(Application.isEditor && ! UnityManager.TOUCH && Input.GetKeyDown(KeyCode.Mouse1) )
				{
					ExplodeObjects(mouse_position_level, 25f, 20f, .2f, 0f, false);
				}
				
				// TouchZoom runs every frame so its smoothing can settle; the wheel is read only
				// when no pinch is active. A wheel value of .1 multiplies the scale by 1.05.
				if(! TouchZoom() )
				{
					float wheel = Input.GetAxis("Mouse ScrollWheel");
					
					if(wheel != 0)
					{
						camera.scale += wheel*camera.scale*.5f;
					}
					
				}
				
				#region scrolling
				
				// Scrolling is allowed again on the frame a single touch begins or the middle
				// button goes down, detected by comparing with last frame's touch count.
				if( (Input.touchCount == 1 && last_touch_count != 1) || Input.GetKeyDown(KeyCode.Mouse2) )
				{
					should_scroll = true;
					scroll_offset = mouse_position_level;
				}
				
				if(player_can_scroll && should_scroll)
				{
					// In 30 fps mode, scrolling runs only on frames where second_frame is false.
					if( ! UnityManager.fps30 || ! second_frame)
					{
						if(Input.GetKeyDown(KeyCode.Mouse2) || (Input.touchCount == 1 && last_touch_count != 1) )
						{
							scroll_start_ui = mouse_position_ui;
							scroll_offset = mouse_position_level;
							last_scroll = Vector2.zero;
							if(UnityManager.TOUCH == false || last_touch_count == 0)
							{
								if( ! jump_to_cat_show_button)
								{
									// A press close to a cat sets never_scroll_too_close, so that
									// drag aims rather than scrolls.
									never_scroll_too_close = cat_manager.TooCloseToScroll(mouse_position_level);
									ignore_touch = false;
								}
							}
						}
						
						if(Input.GetKey(KeyCode.Mouse2) || Input.touchCount == 1)
						{
							if( ! never_scroll_too_close )
							{
								ignore_touch = true;
								scroll_start_ui = mouse_position_ui;
							}
							if(ignore_touch && scroll_offset != Vector2.zero)
							{								
								scroll_by_player = true;
								// sub is how far the grabbed world point has moved from the
								// pointer. The camera moves back by it, and scroll_offset ends
								// equal to its old value, so the grabbed point stays under the
								// pointer. last_scroll keeps 30% of each new step for the release
								// glide.
								Vector2 sub = mouse_position_level-scroll_offset;
								last_scroll = sub*.3f + last_scroll*.7f;
								camera.screen_center -= sub;
								scroll_offset = mouse_position_level-sub;
								
								player_scroll_timer = .5f;
							}
							else
								scroll_offset = mouse_position_level;
						}
						else
						{
							// The glide decays by .9 per frame, so its total travel is about nine
							// times the last smoothed drag step.
							last_scroll *= .9f;
							camera.screen_center -= last_scroll;
							
							if(scroll_by_player)
							{
								// scroll_by_player stays set for .5 s after the drag ends, which
								// keeps the automatic camera moves from fighting the glide.
								player_scroll_timer -= FRAMETIME_UI;
								if(player_scroll_timer <= 0)
								{								
									scroll_by_player = false;
								}
							}
						}
						
					}
				}
				#endregion
				
				if(Input.GetKeyDown(KeyCode.Mouse1))
				{
					ignore_touch = true;
					should_scroll = false;
					zoom_by_player = true;
				}
				
				// Lifting every finger or releasing the left button clears every input flag and
				// the scroll anchor.
				if( (UnityManager.TOUCH && Input.touchCount == 0 && last_touch_count > 0) || Input.GetKeyUp(KeyCode.Mouse0) )
				{
					ignore_touch = false;
					should_scroll = true;
					zoom_by_player = false;
					show_pusher = false;
					never_scroll_too_close = false;
					
					scroll_offset = Vector2.zero;
				}
			}
			
			// Return switches to the level editor, tears down both UI layers and the level, and
			// reloads the editor foreground.
			if(Input.GetKeyDown(KeyCode.Return))
			{
				next_game_state = GameState.GS_EDITOR_LEVEL;
				sub_state = 0;
				ui_manager[1].DestroyAll();
				ui_manager[0].DestroyAll();
				ClearLevel();
				level_fg.LoadFG(level_fg.fg_editor_name);
				micro_state = 0;
			}
			// Saved for the touch-start and touch-end checks on the next frame.
			last_touch_count = Input.touchCount;
			
		}
		
		public void UpdateCameraToKeyframe()
		{
			camera.screen_center = keyframe_manager.cur_pos;
			camera.scale = keyframe_manager.cur_scale;
		}
		
		/// <summary>
		/// True when pos is inside the screen shrunk by SCROLL_BUFFER/scale world units on each
		/// side, so the buffer stays fixed in screen terms; with a buffer of 50 at scale 2, the
		/// inset is 25 units.
		/// </summary>
		public bool OnScreenCat(Vector2 pos)
		{
			if(camera.screen_tl.x+SCROLL_BUFFER/camera.scale > pos.x)
				return false;
			
			if(camera.screen_br.x-SCROLL_BUFFER/camera.scale < pos.x)
				return false;
			
			if(camera.screen_tl.y+SCROLL_BUFFER/camera.scale > pos.y)
				return false;
			
			if(camera.screen_br.y-SCROLL_BUFFER/camera.scale < pos.y)
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Unlike OnScreenCat, this grows the screen rectangle by buffer world units, so points
		/// just off screen still count.
		/// </summary>
		public bool OnScreen(Vector2 pos, float buffer)
		{
			if(camera.screen_tl.x-buffer > pos.x)
				return false;
			
			if(camera.screen_br.x+buffer < pos.x)
				return false;
			
			if(camera.screen_tl.y-buffer > pos.y)
				return false;
			
			if(camera.screen_br.y+buffer < pos.y)
				return false;
			
			return true;
		}
		
		
		/// <summary>
		/// Returns whether a two-finger pinch is active. The first pinch frame only records the
		/// finger distance, and later frames yield the distance ratio; the 10-pixel floor keeps the
		/// divisor from reaching zero. From 100 to 110 pixels the ratio is 1.1, the goal moves from
		/// 1 to 1.05 and the applied factor from 1 to 1.01, so the zoom eases in and back out
		/// toward 1 once fingers lift.
		/// </summary>
		public bool TouchZoom()
		{
			float scale = 1;
			
			if(Input.touchCount == 2)
			{
				float new_dist = (Input.touches[0].position - Input.touches[1].position).magnitude;
				new_dist = Mathf.Max(new_dist, 10f);
				if(touch_zoom)
				{
					scale = new_dist/touch_zoom_dist;
					touch_zoom_dist = new_dist;
				}
				else
				{
					touch_zoom = true;
					touch_zoom_dist = new_dist;
				}
				
				ignore_touch = true;
				should_scroll = false;
			}
			else
				touch_zoom = false;
			
			zoom_smoothed_goal = zoom_smoothed_goal*.5f+scale*.5f;
			zoom_smoothed = zoom_smoothed*.8f+zoom_smoothed_goal*.2f;
			camera.scale *= zoom_smoothed;		
		
			return touch_zoom;
		}
		
		public void RingBlastEffect(Vector2 pos)
		{
		}
		
		/// <summary>
		/// The goal is the cat's position offset 5 units along -y, plus 35% of its unit velocity as
		/// a look-ahead; both are smoothed (90% and 70% kept per frame) before the camera keeps
		/// camera_follow of its own position.
		/// </summary>
		public void CameraChaseActiveCat()
		{
			Vector2 vel = MathHelper.ToUVec(cat_manager.cat[active_cat].body.LinearVelocity)*.35f;
			follow_vel.x = .9f*follow_vel.x + .1f*vel.x;
			follow_vel.y = .9f*follow_vel.y + .1f*vel.y;
			
			Vector2 pos = cat_manager.cat[active_cat].position-Vector2.up*5f;
			follow_pos.x = .7f*follow_pos.x + .3f*pos.x;
			follow_pos.y = .7f*follow_pos.y + .3f*pos.y;
		
			Vector2 goal = follow_pos + follow_vel;
			float mini = camera_follow;
			
			old_cam_center = camera.screen_center;
			camera.screen_center.x = camera.screen_center.x*mini + goal.x*(1-mini);
			camera.screen_center.y = camera.screen_center.y*mini + goal.y*(1-mini);
		}
		
		/// <summary>
		/// timer 1 leaves the camera at old_cam_center and timer 0 puts it on the cat; Hermite
		/// eases the blend at both ends.
		/// </summary>
		public void MoveCameraToActiveCat(float timer)
		{
			Vector2 pos = cat_manager.cat[active_cat].position-Vector2.up*5f;
			
			float mini = Mathfx.Hermite(0, 1, timer);
			camera.screen_center.x = old_cam_center.x*mini + pos.x*(1-mini);
			camera.screen_center.y = old_cam_center.y*mini + pos.y*(1-mini);
		}			
			
		/// <summary>
		/// Centres the camera on the average of up to 10 tracked points and zooms out when any of
		/// them is off screen but inside the camera limits.
		/// </summary>
		public void FollowObjects()
		{
			track_total_position = Vector2.zero;
			
			track_num = 0;
			//caring about kittens moves far slower, most left right movement is by them
			bool found_kitten = false;
			for(int i = 0; i < ItemManager.MAX_ITEMS; i++)
			if(item_manager.item[i].alive)
			if(track_num < 10)
			{
				Item item = item_manager.item[i];		
				// Kittens and black holes always count; cages count only when no unused cats
				// remain, because && binds tighter than || inside the parentheses.
				if(item.type == ItemType.KITTEN || (item.type == ItemType.CAGE && (cat_manager.UnusedCats() <= 0) || item.type == ItemType.BLACK_HOLE))
				{
					track_pos[track_num] = item.position;
					track_num++;
					track_total_position += item.position;
					
					if(item.type == ItemType.KITTEN)
						found_kitten = true;
				}
				else
				if(item.type == ItemType.BOMB_SMALL || item.type == ItemType.BOMB_LARGE || item.type == ItemType.PROX_BOMB)
				{
					if(item.bomb_active)
					{
						track_pos[track_num] = item.position;
						track_num++;
						track_total_position += item.position;
					}
				}
			}
			
			
			// Moving props are used only when no item was found; squared speed above .25 means
			// speed above .5.
			if(track_num == 0)
			for(int i = 0; i < PropManager.MAX_PROPS; i++)
			if(prop_manager.prop[i].alive && ! prop_manager.prop[i].debris)
			if(track_num < 10)
			{
				Prop prop = prop_manager.prop[i];
				if(prop.body.LinearVelocity.LengthSquared() > .25f)
				{
					track_pos[track_num] = prop.position;
					track_num++;
					track_total_position += prop.position;
				}
			}
			
			if(track_num > 0)
			{
				track_total_position /= track_num;
				
				old_cam_center = camera.screen_center;
				camera.screen_center.x = camera.screen_center.x*TRACK_SPEED + track_total_position.x*(1-TRACK_SPEED);
				camera.screen_center.y = camera.screen_center.y*TRACK_SPEED + track_total_position.y*(1-TRACK_SPEED);

				// Clearing camera_vel means that when tracking stops, SmoothCameraStop does not
				// coast.
				camera_vel = Vector2.zero;
				
				bool move_scale = false;
				for(int i = 0; i < track_num; i++)
				{
					if(track_pos[i].x < camera.screen_tl.x || track_pos[i].y < camera.screen_tl.y || track_pos[i].x > camera.screen_br.x || track_pos[i].y > camera.screen_br.y)
					{
						if(InCameraLimits(track_pos[i]))
						{
							move_scale = true;
						}
					}
				}
				
				// Zoom-out is slower when a kitten is tracked: .99 per frame versus .9925.
				if(move_scale)
				{
					if(found_kitten)
					{
						camera.scale *= .99f;
					}
					else					
					camera.scale *= .9925f;
				}
			}
			else
			{
				SmoothCameraStop();
			}
		}
		
		/// <summary>
		/// True only when pos lies within the camera's real bounds, so FollowObjects never zooms
		/// out to chase a point outside them.
		/// </summary>
		public bool InCameraLimits(Vector2 pos)
		{
			if(pos.x < camera.real_left || pos.y < camera.real_top || pos.x > camera.real_right || pos.y > camera.real_bottom)
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Each frame the camera keeps 92.5% of its velocity, so the total coast is about 12.3
		/// times the starting step.
		/// </summary>
		public void SmoothCameraStop()
		{
			camera_vel *= .925f;
			
			camera.screen_center += camera_vel;
		}
		
		/// <summary>
		/// Resets the level, destroys every manager's objects and particles, then clears the
		/// physics world last.
		/// </summary>
		public void ClearLevel()
		{
			cat_bg = false;
			level_fg.InitLevel();
			prop_manager.DestroyAll();
			item_manager.DestroyAll();
			cat_manager.DestroyAll();
			
			line_manager.DestroyAll();
			
			ClearParticles();
			
			keyframe_manager.ResetData();
			
			world.Clear();
		}
		
		public void ClearParticles()
		{
			pm_back.DestroyAll();
			pm_main.DestroyAll();
			pm_ring.DestroyAll();
			pm_spark.DestroyAll();
			pm_score.DestroyAll();
			pm_floater.DestroyAll();
		}
		
		/// <summary>
		/// Keeps the strongest brighten request; BackgroundUpdate then decays it by one unit per
		/// second.
		/// </summary>
		public void Overbrighten(float ob)
		{
			overbrighten = Mathf.Max(overbrighten, ob);
		}
		
		/// <summary>
		/// Per-frame upkeep that runs alongside the gameplay states: camera update, background
		/// parallax, fades, counters and audio.
		/// </summary>
		public void BackgroundUpdate()
		{
			MaybePlayNextTrack();
			
			camera.Update();
			
			level_bg.UpdateOffsets(camera.screen_center, camera.scale);
			
			overbrighten = Mathf.Max(0, overbrighten - FRAMETIME_UI/1f);
			
			// At 1.2 per second, a full 1.0 flash fades out in about 0.83 s.
			float white_speed = 1.2f;
			stars_flash = Mathf.Max(0, stars_flash - FRAMETIME_UI*white_speed);
			gems_flash = Mathf.Max(0, gems_flash - FRAMETIME_UI*white_speed);
			kittens_flash = Mathf.Max(0, kittens_flash - FRAMETIME_UI*white_speed);
			timer_flash = Mathf.Max(0, timer_flash - FRAMETIME_UI*white_speed);
			dist_flash = Mathf.Max(0, dist_flash - FRAMETIME_UI*white_speed);
			
			jump_to_cat_button_active = jump_to_cat_show_button && jump_to_cat_timer <= 0;
			// At scale 1 this is 19 world units and at scale 2 it is 13, so zooming in shrinks it.
			CAT_REALLY_ACTIVE_DIST = 12/camera.scale+7;
			
			// The scroll border fades in at 3 per second only while a launched-ready,
			// teleported-in cat is waiting and not being aimed; otherwise it fades out, faster
			// while aiming.
			if(active_cat > -1 && ! cat_manager.cat[active_cat].flying && cat_manager.cat[active_cat].alive && cat_manager.cat[active_cat].teleported_in && ! jump_to_cat_button_active)
			{
				if(! show_pusher || ! show_pusher_delay)
				{
					cat_scroll_border_fade = Mathf.Min(1, cat_scroll_border_fade + FRAMETIME_UI*3);
				}
				else
				{
					cat_scroll_border_fade = Mathf.Max(0, cat_scroll_border_fade - FRAMETIME_UI*3);
				}
				
			}
			else
			if(show_pusher)
			{
				cat_scroll_border_fade = Mathf.Max(0, cat_scroll_border_fade - FRAMETIME_UI*3);
			}
			else
			{
				cat_scroll_border_fade = Mathf.Max(0, cat_scroll_border_fade - FRAMETIME_UI*2);
			}
		
			
			// Rolling counters that let other code spread work over 2, 3, 4, 10 or 20 frames.
			alternate_frame = ! alternate_frame;
			frame_counter_2 = (frame_counter_2+1)%2;
			frame_counter_3 = (frame_counter_3+1)%3;
			frame_counter_4 = (frame_counter_4+1)%4;
			frame_counter_10 = (frame_counter_10+1)%10;
			frame_counter_20 = (frame_counter_20+1)%20;
			
			if(! paused)
			{
				pulse = (pulse+FRAMETIME_UI*2)%DEGREES_360;
				// pulse_out stays in 0..1, while pulse_out2 and pulse_wiggle range from -1 to 1.
				pulse_out = (.5f+.5f*Mathf.Cos(pulse));
				pulse2 = (pulse2+FRAMETIME_UI*4)%DEGREES_360;
				pulse_out2 = Mathf.Cos(pulse2);
				pulse_wiggle = Mathf.Sin(pulse);
			}
			
			audio.UpdateAudio();
		}
		
		/// <summary>
		/// The CLEAR_LOCAL flag is written after DeleteAll so it survives the wipe; the app then
		/// reloads scene 0.
		/// </summary>
		public void ClearData()
		{
			PreviewLabs.PlayerPrefs.DeleteAll();
			LocalSetBool("CLEAR_LOCAL", true);	
			Application.LoadLevel(0);
		}
	}
}
