/*
 * Draws every live cat in three passes over the CatManager slots. The first pass handles only the
 * active cat: its scroll ring and its trajectory arrow. Between the first and second pass comes a
 * pulsing burst ring. The second pass draws tails and shake effects, and the third draws bodies,
 * eyes, ears, arms, legs, face and costumes. The passes hand state forward through cat fields
 * (shaking, shaking_flash, color_body, tail_tip) and through game fields such as pusher_width,
 * burst_width and the traj arrays, which persist between frames. The other methods draw the UI
 * kitten and run its blink and poke timers, copy cat-maker settings to and from slots, and map
 * costume indices to texture indices.
 */
namespace Ralvelia
{
using UnityEngine;


public partial class RGame
{



		void DrawCats()
		{
				Cat cat;
				float sin;
				float cos;
				Vector2 pos;
				Vector2 pos2;
				// These locals start false on every call, so pusher and blocked state come only
				// from the active cat checked this frame. If that cat fails the draw test, both
				// stay false and the arrow and burst widths fade out after the loop.
				bool is_actual_pusher = false;
				bool draw_pusher_blocked = false;
				// Stays 0 when no cat passes the first loop's test. In that case burst_pos also
				// keeps whatever position an earlier frame stored, and both values feed the burst
				// ring drawn after the loop.
				float cat_draw_size = 0.0f;
				Vector2 cat_draw_pos = Vector2.zero;

				// The loop walks every slot, but the j == active_cat test means at most one cat
				// gets here, and only if it is alive, teleported in and passes CanDrawFilter.
				for(int j = 0; j < CatManager.MAX_CATS; j++)
				{
						if(j == active_cat && cat_manager.cat[j].alive && cat_manager.cat[j].teleported_in && CanDrawFilter(cat_manager.cat[j].filter))
						{
								cat = cat_manager.cat[j];

								burst_pos = cat.position;
								cat_draw_size = cat.size;
								// Ring radius is CAT_REALLY_ACTIVE_DIST times (1.5 - 0.5 * fade).
								// At fade 0 it is 1.5 times that distance, and at fade 1 it is
								// exactly 1.0 times, so the ring closes in as it fades in.
								if(cat_scroll_border_fade > 0.0f)
								{
										// Dividing by camera.scale keeps the ring thickness, like
										// the shadow offset below, constant in screen terms
										// whatever the zoom.
										float border_thickness2 = 0.15f / camera.scale;
										float cat_draw_size2 = CAT_REALLY_ACTIVE_DIST * (1.5f - cat_scroll_border_fade * 0.5f);

										Color colora = C_black;
										colora.a = 0.3f * cat_scroll_border_fade;
										// A black copy at 0.3 times the fade alpha is drawn first,
										// nudged up by 0.2 / camera.scale. The coloured ring is
										// then drawn on the cat's exact position.
										DrawArc360Inverted2(cat.position + Vector2.up * 0.2f / camera.scale, cat_draw_size2, border_thickness2, colora, 9);

										colora = C_scroll_ring;
										colora.a = 1.0f * cat_scroll_border_fade;
										DrawArc360Inverted2(cat.position, cat_draw_size2, border_thickness2, colora, 9);

								}

								// With blast_limit 3, blasts 1 gives 3 > 2, so the arrow shows.
								// Blasts 2 gives 3 <= 3, so the branch below marks the pusher as
								// blocked and the burst ring is drawn instead.
								if(menu_selection < 0 && show_pusher && show_pusher_delay && cat.blast_limit > cat.blasts + 1)
								{
										is_actual_pusher = true;
										// Grows by 5 per second of draw time, capped at 1. At a
										// frame time of 0.02 it rises by 0.1 per frame and is full
										// after 10 frames.
										pusher_width = Mathf.Min(1.0f, pusher_width + FRAMETIME_DRAW * 5.0f);
								}
								else if(show_pusher && cat.blast_limit <= cat.blasts + 1)
								{
										draw_pusher_blocked = true;
								}

								if(pusher_width > 0.05f)
								{
										// Capped at ARROW_DOTS_MAX. The traj_pos, traj_sz and
										// traj_corner arrays are indexed up to ARROW_DOTS - 1, so
										// they need room for ARROW_DOTS_MAX entries.
										ARROW_DOTS = Mathf.Min(ARROW_DOTS_MAX, ARROW_DOTS_DEFAULT + power_manager.arc_extend);
										// Integer division: with 20 dots the offset is 70, so dot
										// 0 gets size 70 * 0.015 = 1.05 and dot 19 gets 51 * 0.015
										// = 0.765. The dots taper along the arc.
										int arrow_offset = 60 + ARROW_DOTS / 2;

										// Only while aiming are trajectory positions recomputed
										// from the cat's predicted velocity and gravity scale.
										// During fade-out the else branch keeps the previous
										// positions.
										if(is_actual_pusher)
										{
												cat_manager.ShowActiveCat(mouse_blast_level);
												for(int i = 0; i < ARROW_DOTS; i++)
												{
														// Each dot index i is passed to GetTrajectoryPoint
														// as its step along the predicted path.
														traj_pos[i] = GetTrajectoryPoint(cat.position, cat.predict_vel, i, cat.body.GravityScale);
														traj_sz[i] = (arrow_offset - i) * 0.015f;
														if(i > 0)
														{
																// (ab.y, -ab.x) is the segment direction turned a
																// quarter turn. Normalised and scaled by the dot
																// size, it gives the half-width offset of the strip
																// at that dot. Unity's Normalize leaves a zero
																// vector when two dots coincide.
																Vector2 ab = traj_pos[i] - traj_pos[i - 1];
																traj_corner[i].x = ab.y;
																traj_corner[i].y = -ab.x;
																traj_corner[i].Normalize();
																traj_corner[i].x *= traj_sz[i];
																traj_corner[i].y *= traj_sz[i];
														}
														else
														{
																// The first dot has no earlier dot to form a
																// segment, so its width offset is zero.
																traj_corner[i] = Vector2.zero;
														}

												}
										}
										else
										{
												// Sizes and corners are rebuilt from the traj_pos
												// left over from the last aiming frame, so the arrow
												// shrinks away where it was last shown.
												for(int i = 0; i < ARROW_DOTS; i++)
												{
														traj_sz[i] = (arrow_offset - i) * 0.015f;
														if(i > 0)
														{
																Vector2 ab = traj_pos[i] - traj_pos[i - 1];
																traj_corner[i].x = ab.y;
																traj_corner[i].y = -ab.x;
																traj_corner[i].Normalize();
																traj_corner[i].x *= traj_sz[i];
																traj_corner[i].y *= traj_sz[i];
														}
														else
														{
																traj_corner[i] = Vector2.zero;
														}
												}
										}

										Color shadowC = C_black;
										shadowC.a = 0.4f * pusher_width;
										// quadIndex is captured before the shadow strip is drawn,
										// so PreviousQuadsOffset is handed the start of that strip
										// along with a -0.25 / camera.scale vertical offset.
										int pq = quadIndex;
										DrawLineStripArrow(ARROW_DOTS - 1, traj_pos, traj_corner, shadowC, shadowC, 59);
										PreviousQuadsOffset(pq, Vector2.up * -0.25f / camera.scale);
										// The main arrow is drawn after the shadow, using the same
										// positions and corners, with pusher_width passed through.
										DrawLineStripArrow2(ARROW_DOTS - 1, traj_pos, traj_corner, C_arrow, pusher_width, 59);
								}
						}
				}

				// Fades at 10 per second, twice the rise rate, whenever this frame had no aiming
				// cat.
				if(!is_actual_pusher)
				{
						pusher_width = Mathf.Max(0.0f, pusher_width - FRAMETIME_DRAW * 10.0f);
				}

				// The burst ring grows while the active cat is out of blasts or bomb_button is
				// set, and shrinks otherwise, both at 5 per second.
				if(draw_pusher_blocked || bomb_button)
				{
						burst_width = Mathf.Min(1.0f, burst_width + FRAMETIME_DRAW * 5.0f);
						// At 30 fps the arrow is cut to zero at once instead of fading, so it
						// never overlaps the growing burst.
						if(UnityManager.fps30)
								pusher_width = 0.0f;
				}
				else
				{
						burst_width = Mathf.Max(0.0f, burst_width - FRAMETIME_DRAW * 5.0f);
				}
				if(burst_width > 0.05f)
				{
						// The phase advances 3 units per second of draw time and wraps at
						// DEGREES_360.
						burst_pulse = (burst_pulse + FRAMETIME_DRAW * 3.0f) % DEGREES_360;
						burst_pulse_out = 0.5f - 0.5f * Mathf.Cos(burst_pulse);
						// burst_pulse_out swings 0..1 along a cosine. With a cat size of 2, the
						// radius runs from 1.5 at phase 0 back up to 2.0 when the cosine reaches
						// -1.
						cat_draw_size = cat_draw_size - 0.5f + 0.5f * burst_pulse_out;



						// Thickness eases between 0.02 and 1.2 with the same pulse, so the ring is
						// widest when its radius is largest.
						float burst_thickness = Mathfx.Sinerp(0.02f, 1.2f, burst_pulse_out);
						Color shadowC = C_black;
						shadowC.a = burst_width * 0.4f;
						// Same pattern as the scroll ring: a 40 % black shadow shifted up by 0.25
						// / camera.scale, then the white ring at burst_pos.
						DrawArc360Inverted(burst_pos + Vector2.up * 0.25f / camera.scale, cat_draw_size, burst_thickness, shadowC, 59);

						Color colora = C_white;
						colora.a = burst_width;
						DrawArc360Inverted2(burst_pos, cat_draw_size, burst_thickness, colora, 59);
				}

				for(int j = 0; j < CatManager.MAX_CATS; j++)
				{
						// This pass applies the same alive, teleported and filter test as the
						// first loop, but to every slot. It resets each cat's shaking every frame
						// before the third pass reads it.
						if(cat_manager.cat[j].alive && cat_manager.cat[j].teleported_in && CanDrawFilter(cat_manager.cat[j].filter))
						{
								cat = cat_manager.cat[j];
								cat.shaking = 0.0f;
								if (cat.timer < 2.0f)
								{
										// Shaking grows as the timer runs out below 2: timer 1.5
										// gives 0.05, and timer 0 gives 0.2.
										cat.shaking = (2.0f - cat.timer) * 0.1f;

										// The random offsets are added to body_pos and rotation
										// rather than applied per frame, so the jitter accumulates
										// as a random walk. The new rotation is also written back
										// to the physics body.
										cat.body_pos.x += Random.Range(-cat.shaking, cat.shaking);
										cat.body_pos.y += Random.Range(-cat.shaking, cat.shaking);
										cat.rotation += Random.Range(-cat.shaking * 0.1f, cat.shaking * 0.1f);
										cat.body.Rotation = cat.rotation;

										// The flash strength alternates with frame_counter_2. With
										// shaking 0.1 it is 0.2 on frames where the counter is 0
										// and 0.5 otherwise.
										cat.shaking_flash = (frame_counter_2 == 0) ? cat.shaking * 2.0f : cat.shaking * 5.0f;
								}
								cat.color_body = cat.color;
								if (cat.shaking > 0.0f)
								{
										Color color_spark = Color.Lerp(C_cat_spark1, C_cat_spark2, Random.Range(0.0f, 1.0f));
										// color_body is reset to the base colour first, so spark
										// tints never build up across frames. It is then blended
										// toward a random spark colour by the flash strength.
										cat.color_body = Color.Lerp(cat.color_body, color_spark, cat.shaking_flash);
								}
								// The tail root sits at the body position plus tail_offset scaled
								// by the cat's size.
								pos = cat.body_pos + cat.tail_offset * cat.size;
								float cat_tail_stretch2 = cat.tail_stretch;
								if (cat.active && cat.flying)
								{
										// While flying, the tail shortens as the timer drains:
										// full stretch at timer_default, down to 0.1 of it at
										// timer 0.
										cat_tail_stretch2 *= 0.1f + (cat.timer / cat.timer_default) * 0.9f;
								}
								else if(cat_bg && cat.timer < 5.0f)
								{
										// For cat_bg cats below 5 s, stretch runs linearly from
										// 1.0 at timer 5 to 0.1 at timer 0. Timer 2.5 gives 0.55.
										cat_tail_stretch2 *= 0.1f + (cat.timer) * 0.18f;
								}
								// When ipowerful is above 1, the five tail points are expanded to
								// nine and smoothed. Otherwise the five raw points are drawn with
								// a longer stretch factor (1.1 instead of 0.7).
								if(UnityManager.ipowerful > 1)
								{
										int segmentz = 9;
										Vector2[] tailz = new Vector2[segmentz];
										for(int kk = 0; kk < 4; kk++)
										{
												// Even slots hold the five original points and odd
												// slots hold their midpoints. Index 8 receives the
												// last point, so tail_pos must have at least five
												// entries.
												tailz[kk * 2] = cat.tail_pos[kk];
												tailz[kk * 2 + 1] = (cat.tail_pos[kk] + cat.tail_pos[kk + 1]) * 0.5f;
										}
										tailz[segmentz - 1] = cat.tail_pos[4];
										// Only interior even slots 2, 4 and 6 are pulled halfway
										// toward the mean of their odd neighbours. These writes
										// read only odd slots, so the order does not matter.
										// Example: points (0,0), (1,1), (2,0) move the middle one
										// to (1, 0.75).
										for(int kk = 2; kk < segmentz - 1; kk++)
										{
												if(kk % 2 == 0)
												{
														//inbetweeners cuz we're short pimmys (longer than 4 side note as opposed to original)
														Vector2 inbetween = (tailz[kk - 1] + tailz[kk + 1]) * 0.5f;
														tailz[kk] = (tailz[kk] + inbetween) * 0.5f;
												}
										}
										cat.tail_tip = DrawFullTailStrip2(segmentz, pos, tailz, cat.tail_thickness * cat.body_s, cat_tail_stretch2 * 0.7f * cat.body_s, cat.color_body, cat.tex_index_tail);
								}
								else
								{
										cat.tail_tip = DrawFullTailStrip2(5, pos, cat.tail_pos, cat.tail_thickness * cat.body_s, cat_tail_stretch2 * 1.1f * cat.body_s, cat.color_body, cat.tex_index_tail);
								}
								//spark
								if (cat.active && cat.flying || (cat_bg && cat.timer < 5.0f))
								{
										// The spark grows as the tail shrinks. With thickness 0.4
										// it measures 0.4 at stretch 1 and 0.85 at stretch 0.1.
										float sp_s = 1.25f * cat.tail_thickness * (1.8f - cat_tail_stretch2);
										// Two quads at tail_tip: an outer one 1.5 times larger and
										// an inner one with a random spark colour. Each gets a
										// random 0.75–1.05 value in the slot that other calls fill
										// with an alpha such as 1.0.
										DrawQuadUI(cat.tail_tip, sp_s * 1.5f, sp_s * 1.5f, C_cat_spark1, Random.Range(0.75f, 1.05f), 4);
										Color color_spark = Color.Lerp(C_cat_spark2, C_cat_spark4, Random.Range(0.0f, 1.0f));
										DrawQuadUI(cat.tail_tip, sp_s, sp_s, color_spark, Random.Range(0.75f, 1.05f), 6);
								}
						}
				}
				for(int i = 0; i < CatManager.MAX_CATS; i++)
				{
						if(cat_manager.cat[i].alive)
						{
								// Besides teleported cats, the editor state or sub_state 12 lets
								// cats be drawn that skipped the second pass. Those cats keep the
								// shaking and color_body set on an earlier frame.
								if(game_state == GameState.GS_EDITOR_LEVEL || cat_manager.cat[i].teleported_in || sub_state == 12)
								{
										if(CanDrawFilter(cat_manager.cat[i].filter))
										{
												cat = cat_manager.cat[i];
												// One sin/cos pair of the body rotation is shared by
												// all facial offsets below and passed on to
												// DrawCostumes.
												sin = Mathf.Sin(cat.body_rot);
												cos = Mathf.Cos(cat.body_rot);
												Color body_color = cat.color_body;
												// The fur quad is skipped when tex_index_fur is -1
												// or below. Otherwise it is scaled by cs_mane and
												// fur_scale around the body.
												if(cat.tex_index_fur > -1)
												{
														DrawQuadUIRotated(cat.body_pos, cat.body_sz * cs_mane.x * cat.fur_scale, cat.body_sz * cs_mane.y * cat.fur_scale, cat.body_rot, body_color, 1.0f, cat.tex_index_fur);
												}
												DrawQuadUIRotated(cat.body_pos, cat.body_sz, cat.body_sz, cat.body_rot, body_color, 1.0f, 24);
												Color color_overlay = cat.color_overlay;
												if (cat.shaking > 0.0f)
												{
														color_overlay = Color.Lerp(color_overlay, C_cat_spark3, cat.shaking_flash);
												}

												// The overlay uses its own colour's alpha in the
												// call's alpha slot. The shine below is drawn
												// slightly smaller and with rotation 0, so it does
												// not turn with the body.
												DrawQuadUIRotated(cat.body_pos, cat.body_sz, cat.body_sz, cat.body_rot, color_overlay, cat.color_overlay.a, cat.tex_index);
												Color color_shine = cat.color_shine;
												if (cat.shaking > 0.0f)
												{
														color_shine = Color.Lerp(color_shine, C_cat_spark4, cat.shaking_flash);
												}
												DrawQuadUIRotated(cat.body_pos, cat.body_sz * 0.95f, cat.body_sz * 0.95f, 0.0f,  color_shine, 0.9f, 82);

												// pos is (0, EYE1_Y) and pos2 is (EYE1_X, 0), each
												// rotated by body_rot and scaled by body_sz. Their
												// sum puts the first eye up and to one side in the
												// cat's own frame.
												pos.x = -sin * cat.body_sz * EYE1_Y;
												pos.y = cos * cat.body_sz * EYE1_Y;

												pos2.x = cos * cat.body_sz * EYE1_X;
												pos2.y = sin * cat.body_sz * EYE1_X;

												Color color = cat.color_eye;
												if (cat.shaking > 0.0f)
												{
														color = Color.Lerp(color, C_cat_spark3, cat.shaking_flash);
												}

												//eye
												DrawQuadUIRotated(
														cat.body_pos + pos + pos2,
														cs_eye3.x * cat.size * cat.ew_sx,
														cs_eye3.y * cat.size * cat.ew_sy,
														cat.body_rot - eye_tilt2,
														cat.color_whites,
														1.0f, cat.tex_eye_white);

												// The eye_type checks run in order: 22 replaces both
												// iris and pupil with pulsing colours, 20 selects a
												// black iris, and 21 selects a coloured pupil. Any
												// other value gets a coloured iris and a white
												// pupil.
												if (costume_manager.eye_type == 22)
												{
														//laser eyes
														color = Color.Lerp(C_cat_spark1, C_cat_spark3, pulse_out);
														DrawQuadUIRotated(
																cat.body_pos + pos + pos2 + cat.eye_look * 0.7f,
																cs_eye4.x * cat.size * cat.ec_sx,
																cs_eye4.y * cat.size * cat.ec_sy,
																cat.body_rot - eye_tilt1,
																color,
																1.0f, 7);

														color = Color.Lerp(C_black, C_red_dark, pulse_out);
														DrawQuadUIRotated(
																cat.body_pos + pos + pos2 + cat.eye_look,
																cs_eye5.x * cat.size * cat.eb_sx,
																cs_eye5.y * cat.size * cat.eb_sy,
																cat.body_rot - eye_tilt1,
																color,
																1.0f, 7);
												}
												else
												{
														//normal eyes
														//iris
														if (costume_manager.eye_type != 20)
														{
																//colored iris
																DrawQuadUIRotated(
																		cat.body_pos + pos + pos2 + cat.eye_look * 0.7f,
																		cs_eye4.x * cat.size * cat.ec_sx,
																		cs_eye4.y * cat.size * cat.ec_sy,
																		cat.body_rot - eye_tilt1,
																		color,
																		1.0f, 150);
														}
														else
														{
																//black iris - default
																DrawQuadUIRotated(
																		cat.body_pos + pos + pos2 + cat.eye_look * 0.7f,
																		cs_eye4.x * cat.size * cat.ec_sx,
																		cs_eye4.y * cat.size * cat.ec_sy,
																		cat.body_rot - eye_tilt1,
																		C_black,
																		1.0f, 150);
														}
														//pupil
														if (costume_manager.eye_type != 21)
														{
																//white pupil - default
																DrawQuadUIRotated(
																				cat.body_pos + pos + pos2 + cat.eye_look,
																				cs_eye5.x * cat.size * cat.eb_sx,
																				cs_eye5.y * cat.size * cat.eb_sy,
																				cat.body_rot - eye_tilt1,
																				C_white,
																				1.0f, 154);
														}
														else
														{
																//normal colored pupil
																DrawQuadUIRotated(
																				cat.body_pos + pos + pos2 + cat.eye_look,
																				cs_eye5.x * cat.size * cat.eb_sx,
																				cs_eye5.y * cat.size * cat.eb_sy,
																				cat.body_rot - eye_tilt1,
																				color,
																				1.0f, 5);
														}
												}
												//endo of eye

												DrawQuadUIRotated(
												cat.body_pos + pos * 1.35f + pos2 + cat.eye_look * 1.25f,
												cs_eye6.x * cat.size * cat.eb_sx,
												cs_eye6.y * cat.size * cat.eb_sy,
												cat.body_rot,
												C_white,
												1.0f, 56);

												// Only the sideways offset is negated, mirroring the
												// first eye across the cat's vertical axis. The Flip
												// draw calls, with the tilts added instead of
												// subtracted, complete the mirror.
												pos.x = -sin * cat.body_sz * EYE1_Y;
												pos.y = cos * cat.body_sz * EYE1_Y;

												pos2.x = -cos * cat.body_sz * EYE1_X;
												pos2.y = -sin * cat.body_sz * EYE1_X;

												//eye 2
												DrawQuadUIRotatedFlip(
														cat.body_pos + pos + pos2,
														cs_eye3.x * cat.size * cat.ew_sx,
														cs_eye3.y * cat.size * cat.ew_sy,
														cat.body_rot + eye_tilt2,
														cat.color_whites,
														1.0f, cat.tex_eye_white);

												if (costume_manager.eye_type == 22)
												{
														//laser eyes
														color = Color.Lerp(C_cat_spark1, C_cat_spark3, pulse_out);

														DrawQuadUIRotatedFlip(
																cat.body_pos + pos + pos2 + cat.eye_look * 0.7f,
																cs_eye4.x * cat.size * cat.ec_sx,
																cs_eye4.y * cat.size * cat.ec_sy,
																cat.body_rot + eye_tilt1,
																color,
																1.0f, 7);

														//black pupil
														color = Color.Lerp(C_black, C_red_dark, pulse_out);
														DrawQuadUIRotatedFlip(
																cat.body_pos + pos + pos2 + cat.eye_look,
																cs_eye5.x * cat.size * cat.eb_sx,
																cs_eye5.y * cat.size * cat.eb_sy,
																cat.body_rot + eye_tilt1,
																color,
																1.0f, 7);
												}
												else
												{
														//normal eyes
														//iris
														if (costume_manager.eye_type != 20)
														{
																//colored iris
																DrawQuadUIRotatedFlip(
																		cat.body_pos + pos + pos2 + cat.eye_look * 0.7f,
																		cs_eye4.x * cat.size * cat.ec_sx,
																		cs_eye4.y * cat.size * cat.ec_sy,
																		cat.body_rot + eye_tilt1,
																		color,
																		1.0f, 150);
														}
														else
														{
																//black iris - default
																DrawQuadUIRotatedFlip(
																		cat.body_pos + pos + pos2 + cat.eye_look * 0.7f,
																		cs_eye4.x * cat.size * cat.ec_sx,
																		cs_eye4.y * cat.size * cat.ec_sy,
																		cat.body_rot + eye_tilt1,
																		C_black,
																		1.0f, 150);
														}
														//pupil
														if (costume_manager.eye_type != 21)
														{
																//white pupil - default
																DrawQuadUIRotatedFlip(
																				cat.body_pos + pos + pos2 + cat.eye_look,
																				cs_eye5.x * cat.size * cat.eb_sx,
																				cs_eye5.y * cat.size * cat.eb_sy,
																				cat.body_rot + eye_tilt1,
																				C_white,
																				1.0f, 154);
														}
														else
														{
																//normal colored pupil
																DrawQuadUIRotatedFlip(
																				cat.body_pos + pos + pos2 + cat.eye_look,
																				cs_eye5.x * cat.size * cat.eb_sx,
																				cs_eye5.y * cat.size * cat.eb_sy,
																				cat.body_rot + eye_tilt1,
																				color,
																				1.0f, 5);
														}
												}
												//endo of eye 2
												DrawQuadUIRotatedFlip(
													cat.body_pos + pos * 1.35f + pos2 + cat.eye_look * 1.25f,
													cs_eye6.x * cat.size * cat.eb_sx,
													cs_eye6.y * cat.size * cat.eb_sy,
													cat.body_rot,
													C_white,
													1.0f, 56);



												// Each ear angle is a base angle plus the ear's own
												// animated rotation plus the body rotation. The left
												// ear uses EAR_ROT and the right uses 0.55.
												float ear_rot_adjusted = EAR_ROT + cat.earL_r + cat.body_rot;
												float ear_rot2_adjusted = 0.55f + cat.earR_r + cat.body_rot;

												// Each offset goes along (sin a, -cos a) for angle
												// a, scaled by body_sz, EAR_DIST and the per-ear
												// distance factor. The same angle is then used as
												// the quad's rotation, so the part points away from
												// the body.
												pos.x = cat.body_pos.x + Mathf.Sin(ear_rot_adjusted) * cat.body_sz * EAR_DIST * cat.earL_d;
												pos.y = cat.body_pos.y - Mathf.Cos(ear_rot_adjusted) * cat.body_sz * EAR_DIST * cat.earL_d;

												pos2.x = cat.body_pos.x + Mathf.Sin(ear_rot2_adjusted) * cat.body_sz * EAR_DIST * cat.earR_d;
												pos2.y = cat.body_pos.y - Mathf.Cos(ear_rot2_adjusted) * cat.body_sz * EAR_DIST * cat.earR_d;

												DrawQuadUIRotated(
														pos,
														cs_ear.x * cat.size,
														cs_ear.y * cat.size * cat.earL_sy,
														ear_rot_adjusted,
														body_color,
														1.0f, cat.tex_ear);

												DrawQuadUIRotatedFlip(
														pos2,
														cs_ear.x * cat.size,
														cs_ear.y * cat.size * cat.earR_sy,
														ear_rot2_adjusted,
														body_color,
														1.0f, cat.tex_ear);

												// The ear variables are reused for the arms. The
												// scheme is the same, with ARM_ROT or 1.75 as the
												// base angle and ARM_DIST as the reach.
												ear_rot_adjusted = ARM_ROT + cat.armL_r + cat.body_rot;
												ear_rot2_adjusted = 1.75f + cat.armR_r + cat.body_rot;

												pos.x = cat.body_pos.x + Mathf.Sin(ear_rot_adjusted) * cat.body_sz * ARM_DIST * cat.armL_d;
												pos.y = cat.body_pos.y - Mathf.Cos(ear_rot_adjusted) * cat.body_sz * ARM_DIST * cat.armL_d;

												pos2.x = cat.body_pos.x + Mathf.Sin(ear_rot2_adjusted) * cat.body_sz * ARM_DIST * cat.armR_d;
												pos2.y = cat.body_pos.y - Mathf.Cos(ear_rot2_adjusted) * cat.body_sz * ARM_DIST * cat.armR_d;

												DrawQuadUIRotated(pos,
														cs_arm.x * cat.size,
														cs_arm.y * cat.size * cat.armL_sy,
														ear_rot_adjusted,
														body_color,
														1.0f, cat.tex_arm);
												DrawQuadUIRotatedFlip(pos2,
														cs_arm.x * cat.size,
														cs_arm.y * cat.size * cat.armR_sy,
														ear_rot2_adjusted,
														body_color,
														1.0f, cat.tex_arm);

												// Legs repeat the pattern with LEG_ROT or 2.68 and
												// LEG_DIST, drawn after the arms.
												ear_rot_adjusted = LEG_ROT + cat.legL_r + cat.body_rot;
												ear_rot2_adjusted = 2.68f + cat.legR_r + cat.body_rot;

												pos.x = cat.body_pos.x + Mathf.Sin(ear_rot_adjusted) * cat.body_sz * LEG_DIST * cat.legL_d;
												pos.y = cat.body_pos.y - Mathf.Cos(ear_rot_adjusted) * cat.body_sz * LEG_DIST * cat.legL_d;

												pos2.x = cat.body_pos.x + Mathf.Sin(ear_rot2_adjusted) * cat.body_sz * LEG_DIST * cat.legR_d;
												pos2.y = cat.body_pos.y - Mathf.Cos(ear_rot2_adjusted) * cat.body_sz * LEG_DIST * cat.legR_d;

												DrawQuadUIRotated(pos,
														cs_leg.x * cat.size,
														cs_leg.y * cat.size * cat.legL_sy,
														ear_rot_adjusted,
														body_color,
														1.0f, cat.tex_leg);
												DrawQuadUIRotatedFlip(pos2,
														cs_leg.x * cat.size,
														cs_leg.y * cat.size * cat.legR_sy,
														ear_rot2_adjusted,
														body_color,
														1.0f, cat.tex_leg);

												// Nose and mouth sit on the rotated up axis at
												// NOSE_Y and MOUTH_Y. Here the offset uses cat.size,
												// where the eyes and limbs use body_sz.
												pos.x = cat.body_pos.x - sin * cat.size * NOSE_Y;
												pos.y = cat.body_pos.y + cos * cat.size * NOSE_Y;
												DrawQuadUIRotated(pos, cs_nose.x * cat.size, cs_nose.y * cat.size, cat.body_rot, body_color, 1.0f, cat.tex_index_nose);

												pos.x = cat.body_pos.x - sin * cat.size * MOUTH_Y;
												pos.y = cat.body_pos.y + cos * cat.size * MOUTH_Y;
												// The mouth is flipped for cats in even slots and
												// left as is in odd slots. Its texture index is
												// offset by tex_mouth.
												DrawQuadUIRotatedMaybeFlip(pos, cs_mouth.x * cat.size, cs_mouth.y * cat.size, cat.body_rot, body_color, 1.0f, (118 + cat.tex_mouth), ((i % 2) == 0));

												// Background cats are drawn without costumes. For
												// the others, costume size is scaled by body_s as
												// well as size.
												if(!cat_bg)
														DrawCostumes(cat.body_pos, cat.size * cat.body_s, cat.body_rot, sin, cos);
												if(cat.shaking > 0.0f)
												{
														// A shaking cat gets a full-body spark quad 1.5
														// times its size, with an alpha-slot value of
														// shaking * 4.5. At shaking 0.2 that value is 0.9.
														float sp_s = cat.size * 1.5f;
														Color color_spark = Color.Lerp(C_cat_spark1, C_cat_spark4, Random.Range(0.0f, 1.0f));
														DrawQuadUIRotated(cat.body_pos, sp_s, sp_s, cat.body_rot, color_spark, cat.shaking * 4.5f, 62);
												}
										}
								}
						}
				}
		}

		/// <summary>
		/// Uses the same eye offsets as DrawCats, but takes its data from a CatAnimDrawData and an
		/// explicit size. The second call negates only the sideways offset and sets flip, mirroring
		/// the first eye.
		/// </summary>
		public void DrawEyes(CatAnimDrawData ca, float def_sz, float sin, float cos, Color c_eye, Color c_white, bool no_costumes = false)
		{
				Vector2 pos;
				pos.x = -sin * ca.body_sz * EYE1_Y;
				pos.y = cos * ca.body_sz * EYE1_Y;

				Vector2 pos2;
				pos2.x = cos * ca.body_sz * EYE1_X;
				pos2.y = sin * ca.body_sz * EYE1_X;

				DrawEye(pos, pos2, ca, def_sz, sin, cos, c_eye, c_white, no_costumes, false);

				pos2.x = -pos2.x;
				pos2.y = -pos2.y;
				DrawEye(pos, pos2, ca, def_sz, sin, cos, c_eye, c_white, no_costumes, true);
		}

		/// <summary>
		/// The sizing and colour logic matches the inline eye drawing in DrawCats. flip selects
		/// mirroring in each DrawQuadUIRotatedMaybeFlip call instead of separate Flip methods.
		/// </summary>
		public void DrawEye(Vector2 pos, Vector2 pos2, CatAnimDrawData ca, float def_sz, float sin, float cos, Color c_eye, Color c_white, bool no_costumes, bool flip)
		{
				// The unflipped eye subtracts both tilts and the flipped eye adds them, the same
				// signs DrawCats uses for its two eyes.
				float _tilt1 = eye_tilt1 * ((flip) ? 1.0f : -1.0f);
				float _tilt2 = eye_tilt2 * ((flip) ? 1.0f : -1.0f);

				// no_costumes forces 19. That is none of 20, 21 or 22, so the eye takes the
				// coloured iris and white pupil path.
				int eye_type = (no_costumes) ? 19 : costume_manager.eye_type;

				DrawQuadUIRotatedMaybeFlip(
						ca.body_pos + pos + pos2,
						cs_eye3.x * def_sz * ca.ew_sx,
						cs_eye3.y * def_sz * ca.ew_sy,
						ca.body_rot + _tilt2,
						c_white,
						1.0f, ca.tex_eye_white, flip);

				if (eye_type == 22)
				{

						// c_eye is a value parameter, so replacing it here affects only this
						// call's laser colours.
						c_eye = Color.Lerp(C_cat_spark1, C_cat_spark3, pulse_out);
						DrawQuadUIRotatedMaybeFlip(
								ca.body_pos + pos + pos2 + ca.eye_look * 0.7f,
								cs_eye4.x * def_sz * ca.ec_sx,
								cs_eye4.y * def_sz * ca.ec_sy,
								ca.body_rot + _tilt1,
								c_eye,
								1.0f, 7, flip);

						c_eye = Color.Lerp(C_black, C_red_dark, pulse_out);
						DrawQuadUIRotatedMaybeFlip(
								ca.body_pos + pos + pos2 + ca.eye_look,
								cs_eye5.x * def_sz * ca.eb_sx,
								cs_eye5.y * def_sz * ca.eb_sy,
								ca.body_rot + _tilt1,
								c_eye,
								1.0f, 7, flip);
				}
				else
				{
						//normal eyes
						//iris
						if (eye_type != 20)
						{
								//colored iris
								DrawQuadUIRotatedMaybeFlip(
										ca.body_pos + pos + pos2 + ca.eye_look * 0.7f,
										cs_eye4.x * def_sz * ca.ec_sx,
										cs_eye4.y * def_sz * ca.ec_sy,
										ca.body_rot + _tilt1,
										c_eye,
										1.0f, 150, flip);
						}
						else
						{
								//black iris - default
								DrawQuadUIRotatedMaybeFlip(
										ca.body_pos + pos + pos2 + ca.eye_look * 0.7f,
										cs_eye4.x * def_sz * ca.ec_sx,
										cs_eye4.y * def_sz * ca.ec_sy,
										ca.body_rot + _tilt1,
										C_black,
										1.0f, 150, flip);
						}
						//pupil
						if (eye_type != 21)
						{
								//white pupil - default
								DrawQuadUIRotatedMaybeFlip(
												ca.body_pos + pos + pos2 + ca.eye_look,
												cs_eye5.x * def_sz * ca.eb_sx,
												cs_eye5.y * def_sz * ca.eb_sy,
												ca.body_rot + _tilt1,
												C_white,
												1.0f, 154, flip);
						}
						else
						{
								//normal colored pupil
								DrawQuadUIRotatedMaybeFlip(
												ca.body_pos + pos + pos2 + ca.eye_look,
												cs_eye5.x * def_sz * ca.eb_sx,
												cs_eye5.y * def_sz * ca.eb_sy,
												ca.body_rot + _tilt1,
												c_eye,
												1.0f, 5, flip);
						}
				}
				//endo of eye
				DrawQuadUIRotatedMaybeFlip(
					ca.body_pos + pos * 1.35f + pos2 + ca.eye_look * 1.25f,
					cs_eye6.x * def_sz * ca.eb_sx,
					cs_eye6.y * def_sz * ca.eb_sy,
					ca.body_rot,
					C_white,
					1.0f, 56, flip);
		}

		/// <summary>
		/// Each costume slot is drawn only when its texture index is above -1. Each sits at its own
		/// distance along the rotated up axis. size scales both that distance and the quad, so
		/// costumes stay in proportion with the body.
		/// </summary>
		public void DrawCostumes(Vector2 body_pos, float size, float body_rot, float sin, float cos)
		{
				Vector2 pos;
				if (costume_manager.glasses_tex > -1)
				{
						pos.x = body_pos.x - sin * size * GLASSES_Y;
						pos.y = body_pos.y + cos * size * GLASSES_Y;
						DrawQuadUIRotated(pos, cs_glasses.x * size, cs_glasses.y * size, body_rot, C_white, 1.0f, costume_manager.glasses_tex);
				}
				if (costume_manager.hat_tex > -1)
				{
						pos.x = body_pos.x - sin * size * HAT_Y;
						pos.y = body_pos.y + cos * size * HAT_Y;
						DrawQuadUIRotated(pos, cs_hat.x * size, cs_hat.y * size, body_rot, C_white, 1.0f, costume_manager.hat_tex);
				}

				if(costume_manager.neck_tex > -1)
				{
						pos.x = body_pos.x - sin * size * NECK_Y;
						pos.y = body_pos.y + cos * size * NECK_Y;
						DrawQuadUIRotated(pos, cs_neck.x * size, cs_neck.y * size, body_rot, C_white, 1.0f, costume_manager.neck_tex);
				}
		}

		/// <summary>
		/// Draws a tail without a Cat instance, taking colour, thickness, stretch and texture from
		/// the k_ tables indexed by sub_type. It subdivides and smooths the five points into nine,
		/// as the high-quality path in DrawCats does, and returns the tip position.
		/// </summary>
		public Vector2 DrawTailPure(Vector2 pos, Vector2[] tail_pos, float scale, float len, int sub_type, float shaking_flash)
		{
				int segments = 9;
				Vector2[] tailz = new Vector2[segments];
				for (int i = 0; i < 4; i++)
				{
						tailz[i * 2] = tail_pos[i];
						tailz[i * 2 + 1] = (tail_pos[i] + tail_pos[i + 1]) * 0.5f;
				}
				tailz[segments - 1] = tail_pos[4];
				for (int i = 2; i < segments - 1; i++)
				{
						if (i % 2 == 0)
						{
								//inbetweeners cuz we're short pimmys (longer than 4 side note as opposed to original)
								Vector2 inbetween = (tailz[i - 1] + tailz[i + 1]) * 0.5f;
								tailz[i] = (tailz[i] + inbetween) * 0.5f;
						}
				}
				Color color_body = k_color_body[sub_type];
				if (shaking_flash > 0.0f)
				{
						Color color_spark = Color.Lerp(C_cat_spark1, C_cat_spark2, Random.Range(0.0f, 1.0f));
						color_body = Color.Lerp(color_body, color_spark, shaking_flash);
				}
				// len scales only the stretch, so a len of 0.5 halves the tail's length but not
				// its thickness.
				Vector2 tail_tip = DrawFullTailStrip2(segments, pos, tailz, k_tail_thickness[sub_type] * scale, k_tail_stretch[sub_type] * scale * 0.7f * len, color_body, k_tail_tex[sub_type]);
				// Any len below 1 adds the tip spark. Unlike DrawCats, the spark size here does
				// not depend on the stretch.
				if (len < 1.0f)
				{
						//spark
						float sp_s = 1.25f * k_tail_thickness[sub_type] * scale;
						DrawQuadUI(tail_tip, sp_s * 1.5f, sp_s * 1.5f, C_cat_spark1, Random.Range(0.75f, 1.05f), 4);
						Color color_spark = Color.Lerp(C_cat_spark2, C_cat_spark4, Random.Range(0.0f, 1.0f));
						DrawQuadUI(tail_tip, sp_s, sp_s, color_spark, Random.Range(0.75f, 1.05f), 6);
				}
				return tail_tip;
		}

		/// <summary>
		/// Draws the first three tail points as they are, with no subdivision, using the kitten's
		/// k_ colour and texture for sub_type.
		/// </summary>
		public Vector2 DrawTailKitten(Vector2 pos, Vector2[] tail_pos, float thickness, float stretch, int sub_type)
		{
				return DrawFullTailStrip2(3, pos, tail_pos, thickness, stretch, k_color_body[sub_type], k_tail_tex[sub_type]);
		}

		public void ProcessTailKitten(Vector2 offset, float size)
		{
				// The cat_tail_processed flag lets this run once until something clears it, so
				// repeated calls within that time neither move the stored offset nor advance the
				// tail.
				if(!cat_tail_processed)
				{
						ks_tail_offset = offset;
						// At 30 fps the tail is stepped twice, making its motion keep pace with
						// the doubled frame time.
						if(UnityManager.fps30)
								ui_tail[0].ProcessTail(ks_tail_offset, false, true);
						ui_tail[0].ProcessTail(ks_tail_offset, false, true);
						cat_tail_processed = true;
				}
		}

		/// <summary>
		/// Does nothing when size is 0 or below, and then the blink and poke timers do not advance
		/// either. The tail uses ui_tail[0] and the ks_tail_offset stored by ProcessTailKitten.
		/// </summary>
		public void DrawUIKitten(Vector2 pos, float size, int mouth_tex)
		{
				if(size > 0.0f)
				{
						// The pulse adds at most 0.2 % to the size: a size of 100 becomes 100.2
						// when pulse_out is 1.
						float draw_sz = size + pulse_out * size * 0.002f;
						ks_blink_timer -= FRAMETIME_ACTUAL;
						// Blink toggles between states: closed for 0.1–0.15 s, then open for
						// 5.5–16 s, each duration drawn at the moment the state flips.
						if (ks_blink_timer < 0.0f)
						{
								ks_blink = !ks_blink;
								if (ks_blink)
								{
										ks_blink_timer = Random.Range(0.1f, 0.15f);
								}
								else
								{
										ks_blink_timer = Random.Range(5.5f, 16.0f);
								}
						}
						// The per-subtype size scales only the tail here. DrawKittenPure receives
						// the unscaled draw_sz and the subtype.
						float _sz = draw_sz * k_size[ks_sub_type];

						ProcessUIKittenAnim();

						// The tail root is pushed back along the stored offset by 1.3 times the
						// scaled size. Thickness and stretch are 0.6 and 0.9 of that size.
						DrawTailKitten(pos + ks_tail_offset * (_sz * -1.3f), ui_tail[0].tail_pos, 0.6f * _sz, 0.9f * _sz, ks_sub_type);

						DrawKittenPure(pos, 0.0f, draw_sz, ks_sub_type, k_color_body[ks_sub_type], ks_blink, mouth_tex, kp_anim_state);
				}
		}

		public void PokeKitten()
		{
				// A poke is ignored while another animation is running. Only state 0 can start a
				// new one.
				if(kp_anim_state == 0)
				{
						// A single roll gives 30 % for state 2, 30 % for state 3 and 40 % for
						// state 1. Each choice plays its own cue and resets the amount. State 1
						// runs 1.75 s and the other two 0.9 s.
						float r = Random.Range(0.0f, 1.0f);
						if(r < 0.3f)
						{
								audio.PlayCueCatUI(34, 0.4f);
								kp_anim_state = 2;
								kp_anim_amt = 0.0f;
								kp_anim_timer = 0.9f;
						}
						else if(r < 0.6f)
						{
								audio.PlayCueCatUI(37, 0.4f);
								kp_anim_state = 3;
								kp_anim_amt = 0.0f;
								kp_anim_timer = 0.9f;
						}
						else
						{
								audio.PlayCueCatUI(91, 0.4f);
								kp_anim_state = 1;
								kp_anim_amt = 0.0f;
								kp_anim_timer = 1.75f;
						}
				}
		}

		public void ProcessUIKittenAnim()
		{
				// The timer counts down each call. Reaching zero returns the state to idle, which
				// lets PokeKitten start another animation.
				if(kp_anim_state != 0)
				{
						kp_anim_timer -= FRAMETIME_ACTUAL;
						if(kp_anim_timer <= 0.0f)
						{
								kp_anim_state = 0;
						}
						else
						{
								// The amount rises 2.5 per second until 0.4 s remain, then falls
								// at the same rate. For a 0.9 s poke it reaches 1 after 0.4 s,
								// holds for 0.1 s, and is back to 0 exactly as the timer expires.
								kp_anim_amt = (kp_anim_timer > 0.4f) ? Mathf.Min(1.0f, kp_anim_amt + FRAMETIME_ACTUAL * 2.5f) : Mathf.Max(0.0f, kp_anim_amt - FRAMETIME_ACTUAL * 2.5f);
						}
				}
		}

		/// <summary>
		/// Copies six texture choices, three colour indices and four size values from the chosen
		/// slot into the current cat-maker fields. slot must be a valid index into cm_slots.
		/// </summary>
		public void LoadCatMakerSlot(int slot)
		{
				CatMakerSlot cms = cm_slots[slot];
				cm_tex_body = cms.cm_tex_body;
				cm_tex_pattern = cms.cm_tex_pattern;
				cm_tex_whiskers = cms.cm_tex_whiskers;
				cm_tex_tail = cms.cm_tex_tail;
				cm_tex_ears = cms.cm_tex_ears;
				cm_tex_paws = cms.cm_tex_paws;

				cm_cidx_body = cms.cm_cidx_body;
				cm_cidx_pattern = cms.cm_cidx_pattern;
				cm_cidx_eyes = cms.cm_cidx_eyes;

				cm_sz_body = cms.cm_sz_body;
				cm_sz_fur = cms.cm_sz_fur;
				cm_sz_length = cms.cm_sz_length;
				cm_sz_thick = cms.cm_sz_thick;
		}

		/// <summary>
		/// Writes the same thirteen fields that LoadCatMakerSlot reads, in the opposite direction,
		/// so a save followed by a load restores the current settings.
		/// </summary>
		public void SaveCatMakerSlot(int slot)
		{
				CatMakerSlot cms = cm_slots[slot];
				cms.cm_tex_body = cm_tex_body;
				cms.cm_tex_pattern = cm_tex_pattern;
				cms.cm_tex_whiskers = cm_tex_whiskers;
				cms.cm_tex_tail = cm_tex_tail;
				cms.cm_tex_ears = cm_tex_ears;
				cms.cm_tex_paws = cm_tex_paws;

				cms.cm_cidx_body = cm_cidx_body;
				cms.cm_cidx_pattern = cm_cidx_pattern;
				cms.cm_cidx_eyes = cm_cidx_eyes;

				cms.cm_sz_body = cm_sz_body;
				cms.cm_sz_fur = cm_sz_fur;
				cms.cm_sz_length = cm_sz_length;
				cms.cm_sz_thick = cm_sz_thick;
		}

		/// <summary>
		/// Maps body choices 1–5 to fixed texture indices. 0, negatives and anything above 5 give
		/// -1, the value the costume drawing code treats as no texture.
		/// </summary>
		public int CostumeTexBody(int idx)
		{
				switch (idx)
				{
						case 1: return 135; break;
						case 2: return 134; break;
						case 3: return 143; break;
						case 4: return 144; break;
						case 5: return 136; break;
						default: return -1; break;
				}
		}

		/// <summary>
		/// Same scheme for patterns, covering choices 1–7. Any other idx, including 0, returns -1.
		/// </summary>
		public int CostumeTexPattern(int idx)
		{
				switch (idx)
				{
						case 1: return 138; break;
						case 2: return 139; break;
						case 3: return 140; break;
						case 4: return 141; break;
						case 5: return 142; break;
						case 6: return 146; break;
						case 7: return 137; break;
						default: return -1; break;
				}
		}

	}
}
