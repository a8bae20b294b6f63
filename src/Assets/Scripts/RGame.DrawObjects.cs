/*
 * Draws the game's world objects and the editor or debug overlays: keyframe markers, camera
 * limits, collision lines, props, items, kittens, a reference grid and text labels. Nearly every
 * method scans a fixed-size manager array and skips slots whose alive or enabled flag is false.
 * Props and items are also screened by level filter, using CanDrawFilter for rendering and an
 * exact match for the info labels. InitAdditionalDrawing has to run before DrawItems, because it
 * creates the gem colour arrays that GEM and STAR items index by sub_type. Line and label widths
 * are divided by camera.scale so their on-screen thickness stays the same at any zoom.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Ralvelia {
	public partial class RGame {
		/// <summary>
		/// Labels each enabled keyframe with its slot index, not a running count, so gaps between
		/// numbers mean disabled slots.
		/// </summary>
		void DrawKeyframes() {
			for ( int i=0 ; i < KeyframeManager.MAX_KEYFRAMES ; i++ ) {
				if ( !keyframe_manager.enabled[i] ) {
					continue;
				}

				DrawQuadUI( keyframe_manager.pos[i], 3.5f, 3.5f, C_aqua, 1.0f, 5 );
				DrawStringShadowed( i.ToString(), keyframe_manager.pos[i], 1.0f, C_aqua_dark );
			}
		}

		void DrawCameraLimits() {
			// tl takes limit_left and limit_top, and br takes limit_right and limit_bottom, so the
			// four edges below can be drawn as two lines from each corner.
			Vector2 tl = Vector2.up * camera.limit_top + Vector2.right * camera.limit_left;
			Vector2 br = Vector2.up * camera.limit_bottom + Vector2.right * camera.limit_right;

			DrawQuadLine( tl, tl + Vector2.right * (br.x - tl.x), 0.1f/camera.scale, C_purple, 0 );
			DrawQuadLine( tl, tl + Vector2.up * (br.y - tl.y), 0.1f/camera.scale, C_purple, 0 );
			DrawQuadLine( br, br - Vector2.right * (br.x - tl.x), 0.1f/camera.scale, C_purple, 0 );
			DrawQuadLine( br, br - Vector2.up * (br.y - tl.y), 0.1f/camera.scale, C_purple, 0 );

			// Outer guide lines sit 4 units outside the left and right edges and 2 units outside
			// the top and bottom edges; with limit_left -10 and limit_right 10, the vertical
			// guides land at x = -14 and x = 14.
			Vector2 offs = Vector2.zero;
			offs.x = -4.0f;
			DrawQuadLine( tl+offs, tl + Vector2.up * (br.y - tl.y)+offs, 0.05f/camera.scale, C_purple_dark, 0 );
			offs.x = 4.0f;
			DrawQuadLine( br+offs, br - Vector2.up * (br.y - tl.y)+offs, 0.05f/camera.scale, C_purple_dark, 0 );
			offs.x = 0.0f;
			offs.y = -2.0f;
			DrawQuadLine( tl+offs, tl + Vector2.right * (br.x - tl.x)+offs, 0.05f/camera.scale, C_purple_dark, 0 );
			offs.y = 2.0f;
			DrawQuadLine( br+offs, br - Vector2.right * (br.x - tl.x)+offs, 0.05f/camera.scale, C_purple_dark, 0 );

			DrawQuadUI( tl, 0.7f/camera.scale, 0.7f/camera.scale, C_purple_dark, 1.0f, 3 );
			DrawQuadUI( br, 0.7f/camera.scale, 0.7f/camera.scale, C_purple_dark, 1.0f, 3 );
			
			// Corner labels print the raw coordinates, shifted 4 units toward negative y from tl
			// and toward positive y from br so they don't cover the corner markers.
			DrawStringAlignCenter( tl.ToString(), tl - Vector2.up * 4.0f, 2.0f, C_purple_dark );
			DrawStringAlignCenter( br.ToString(), br + Vector2.up * 4.0f, 2.0f, C_purple_dark );
		}


		void DrawCollisionLines() {
			Line l;

			for ( int i=0 ; i < LineManager.MAX_LINES ; i++ ) {
				if ( !line_manager.line[i].alive ) {
					continue;
				}
				l = line_manager.line[i];
				// The highlighted line is drawn first at double the normal width, so the
				// normal-width line drawn over it leaves a red border around it.
				if ( line_manager.highlighted == i ) {
					DrawQuadLine( l.p1, l.p2, 0.3f/camera.scale, C_red, 0 );
				}
				if ( l.active ) {
					DrawQuadLine( l.p1, l.p2, 0.15f/camera.scale, C_black, 0 );
				} else {
					DrawQuadLine( l.p1, l.p2, 0.1f/camera.scale, C_gray_light, 0 );
				}
			}
		}


		/// <summary>
		/// Returns true when the filters match. Otherwise it returns false if either side is
		/// CHALLENGE, and true in all other cases. So non-challenge filters show each other's
		/// objects, while challenge objects appear only under the CHALLENGE filter and that filter
		/// hides everything else.
		/// </summary>
		bool CanDrawFilter( LevelFilter lf ) {
			if ( lf == level_filter ) {
				return true;
			}
			if ( lf == LevelFilter.CHALLENGE ) {
				return false;
			}
			if ( level_filter == LevelFilter.CHALLENGE ) {
				return false;
			}
			return true;
		}


		void DrawPropEditor() {
			DrawSimpleGrid();

			// A quad is drawn twice at the same transform: first a translucent cyan copy with
			// texture index 0 as a backing, then the real textured quad on top.
			if ( g_editor.use_quad ) {
				Quad q = g_editor.ge_quad;
				Color c = HSBColor.ConvertToColor( 0.5f, 1.0f, 1.0f, 0.25f );
				DrawQuadRotated( q.pos, q.scl, q.rot, c, 0, q.flip );
				DrawQuadRotated( q.pos, q.scl, q.rot, q.color, q.tex_index, q.flip );
			} else {
				DrawRenderGeometry( Vector2.zero, 0.0f, g_editor.geometry );
			}

			// The collision vertex loop is outlined last, in a red hue, so it stays visible over
			// the geometry.
			Color cc = HSBColor.ConvertToColor( 0.0f, 0.9f, 0.9f, 0.8f );
			DrawPolyOutlineLoop( g_editor.coll_verts, cc, 0.1f/camera.scale, 0 );
		}


		/// <summary>
		/// Grid spans x -200..200 and y -100..100 with spacing grid_size, which must be positive
		/// because the loops advance by it. With the defaults, lines fall every 5 units and every
		/// 20th unit is a major line, for example x = -200, -180 … 0.
		/// </summary>
		public void DrawSimpleGrid( int grid_major=4, int grid_size=5 ) {
			float d = 0.12f/camera.scale;
			Color C = C_gray8;

			Vector2 p1;
			Vector2 p2;
			p1 = p2 = Vector2.zero;
			p1.y = -100.0f;
			p2.y = 100.0f;
			// First pass draws only the minor lines, skipping multiples of grid_major*grid_size;
			// C# % gives 0 for negative multiples too, so the test works on both sides of the
			// origin.
			for ( int x=-200 ; x <= 200 ; x += grid_size ) {
				if ( x % (grid_major*grid_size) == 0 ) {
					continue;
				}
				p1.x = p2.x = x;
				DrawQuadLine( p1, p2, d, C, 0 );
			}
			p1.x = -200.0f;
			p2.x = 200.0f;
			for ( int y=-100 ; y <= 100 ; y += grid_size ) {
				if ( y % (grid_major*grid_size) == 0 ) {
					continue;
				}
				p1.y = p2.y = y;
				DrawQuadLine( p1, p2, d, C, 0 );
			}

			// Major lines are drawn in a second pass so they land on top of the minor lines; the
			// axes follow last, at 1.5 times the width.
			C = C_gray7;
			p1.y = -100.0f;
			p2.y = 100.0f;
			for ( int x=-200 ; x <= 200 ; x += grid_size ) {
				if ( x % (grid_major*grid_size) != 0 ) {
					continue;
				}
				p1.x = p2.x = x;
				DrawQuadLine( p1, p2, d, C, 0 );
			}
			p1.x = -200.0f;
			p2.x = 200.0f;
			for ( int y=-100 ; y <= 100 ; y += grid_size ) {
				if ( y % (grid_major*grid_size) != 0 ) {
					continue;
				}
				p1.y = p2.y = y;
				DrawQuadLine( p1, p2, d, C, 0 );
			}


			C = C_gray6;
			DrawQuadLine( (Vector2.right * -200.0f), (Vector2.right * 200.0f), d * 1.5f, C, 0 );
			DrawQuadLine( (Vector2.up * -100.0f), (Vector2.up * 100.0f), d * 1.5f, C, 0 );
		}


		void DrawProps() {
			Prop obj;
			Color c;		
			
			for ( int i=0 ; i < PropManager.MAX_PROPS ; i++ ) {
				if ( !prop_manager.prop[i].alive ) {
					continue;
				}
				
				if ( !CanDrawFilter( prop_manager.prop[i].filter )) {
					continue;
				}
				
				obj = prop_manager.prop[i];

				// Props with a quad are drawn as a single sprite; the others fall through to their
				// render geometry.
				if ( obj.quad != null ) {
					int tex_index = obj.quad.tex_index;

					// Except for METAL_IMP, the texture index is shifted by world_num, so each
					// prop texture needs consecutive per-world variants.
					if ( obj.type != PropType.METAL_IMP ) {
						tex_index += world_num;
						if ( obj.debris ) {
							if ( mode_dark ) {
								// Colour comes from the debris or wall palette for the current
								// world and dark mode, and damage_flash pulls it toward white.
								// Color.Lerp clamps t, so a light-mode wall with damage_flash 0.5
								// gets t = 0.75, and any flash of 0.67 or more gives pure white.
								c = Color.Lerp( C_debris2[world_num], C_white, obj.damage_flash*1.0f );
							} else {
								c = Color.Lerp( C_debris1[world_num], C_white, obj.damage_flash*1.2f );
							}
						} else {					
							if ( mode_dark ) {
								c = Color.Lerp( C_wall2[world_num], C_white, obj.damage_flash*1.2f );
							} else {
								c = Color.Lerp( C_wall1[world_num], C_white, obj.damage_flash*1.5f );
							}
						}
						
						DrawQuadRotated(( obj.position + obj.quad.pos ), obj.scale*obj.quad.scl, obj.rotation+obj.quad.rot, c, tex_index, obj.quad.flip );
					}
					else {
						// METAL_IMP uses fixed texture indices; the second, unrotated overlay is
						// drawn at 45% alpha.
						c = C_white;
						DrawQuadRotated(( obj.position + obj.quad.pos ), obj.scale*obj.quad.scl, obj.rotation+obj.quad.rot, c, 65, obj.quad.flip );
						c.a = 0.45f;
						DrawQuadRotated(( obj.position + obj.quad.pos ), obj.scale*obj.quad.scl, 0.0f, c, 149, obj.quad.flip );
					}
				
				} else {
					DrawRenderGeometry3( obj.position, obj.scale*Vector2.one, obj.rotation, obj.geometry );
				}
			}
		}


		public void InitAdditionalDrawing() {
			// UI_TOP depends on device type, and the horizontal extent scales with the screen
			// ratio. Non-tablet with ratio 1.5 gives left -480, right 480, top -320, bottom 320,
			// width 960, height 640.
			if ( UnityManager.tablet ) {
				UI_TOP = -360.0f;
			} else {
				UI_TOP = -320.0f;
			}
			UI_LEFT = UI_TOP * UnityManager.ratio;
			UI_RIGHT = -UI_LEFT;
			UI_BOTTOM = -UI_TOP;
			
			UI_WIDTH = UI_RIGHT - UI_LEFT;
			UI_HEIGHT = UI_BOTTOM - UI_TOP;
			
			// All three gem palettes share one hue per entry and differ only in saturation and
			// brightness; GEM and STAR items index them by sub_type.
			C_gem = new Color[gem_hue.Length];
			C_gem2 = new Color[gem_hue.Length];
			C_gem3 = new Color[gem_hue.Length];
			for ( int i=0 ; i < gem_hue.Length ; i++ ) {
				C_gem[i] = HSBColor.ConvertToColor( gem_hue[i], 1.0f, 0.95f );
				C_gem2[i] = HSBColor.ConvertToColor( gem_hue[i], 0.85f, 1.0f );
				C_gem3[i] = HSBColor.ConvertToColor( gem_hue[i], 0.55f, 1.0f );
			}

			// Casts indices 0..8 to CatType, so ui_tail, cat_anim_ui and k_cat_size each need at
			// least nine entries.
			for ( int i=0 ; i < 9 ; i++ ) {
				ui_tail[i] = new Tail( this );
				cat_anim_ui[i] = new CatAnimDrawData( this, (CatType)i );
				cat_anim_ui[i].Reset( Vector2.zero, 0.0f, k_cat_size[i]*1.0f, k_cat_size[i] );
				cat_anim_ui[i].ResetFace();
				cat_anim_ui[i].StartAnim( BodyAnim.STAND_DEFAULT, -1.0f );
			}
		}


		/// <summary>
		/// Draws only KITTEN items. Unlike DrawItems, it has no filter or on-screen check.
		/// </summary>
		void DrawKittens() {
			Item obj;

			for ( int i=0 ; i < ItemManager.MAX_ITEMS ; i++ ) {
				if ( !item_manager.item[i].alive ) {
					continue;
				}
				
				obj = item_manager.item[i];
				ItemType type = obj.type;

				switch ( type ) {
				case ItemType.KITTEN:
					DrawKitten( obj );
					break;



				}
			}
		}


		void DrawItems() {
			Item obj;
			float dim;
			Color c;
			Vector2 offs;

			for ( int i=0 ; i < ItemManager.MAX_ITEMS ; i++ ) {
				if ( !item_manager.item[i].alive ) {
					continue;
				}
				
				if ( !CanDrawFilter( item_manager.item[i].filter )) {					
					continue;
				}

				obj = item_manager.item[i];

				// Items more than 10 units off screen are culled, except in the level editor,
				// where every item is drawn so it can be edited.
				if ( !OnScreen( obj.position, 10.0f ) && game_state != GameState.GS_EDITOR_LEVEL ) {
					continue;
				}

				
				switch ( obj.type ) {
				case ItemType.BOMB_SMALL:
				case ItemType.BOMB_LARGE:
					// The fuse sits on the rim along the bomb's rotation, at 0.93 of its size; the
					// red glow at 1.05 of that offset pulses with pulse_out.
					offs = AngleToVector( obj.rotation ) * (obj.size*0.93f);
					c = Color.Lerp( C_orange, C_yellow, pulse_out );
					DrawQuadUIRotated( obj.body_pos+offs, obj.size*0.2f, obj.size*0.15f, obj.rotation, c, 1.0f, 47 );
					c = Color.Lerp( C_bomb, C_yellow, obj.damage_flash );
					DrawQuadUIRotated( obj.body_pos, obj.size, obj.size, obj.rotation, c, 1.0f, 35 );
					Color C = Color.Lerp( C_bomb_highlight, C_white, obj.damage_flash );
					DrawQuadUIRotated( obj.body_pos, obj.size*0.96f, obj.size*0.96f, 0.0f, C, 0.6f, 81 );
					DrawQuadUIRotated( obj.body_pos+offs*1.05f, obj.size*0.4f, obj.size*0.35f, 0.0f, C_red, 0.3f+pulse_out*0.3f, 5 );
					break;
				case ItemType.PROX_BOMB:
					c = Color.Lerp( C_bomb, C_yellow, obj.damage_flash );
					DrawQuadUIRotated( obj.body_pos, obj.size, obj.size, obj.rotation, c, 1.0f, 35 );
					Color C2 = Color.Lerp( C_bomb_highlight, C_white, obj.damage_flash );
					DrawQuadUIRotated( obj.body_pos, obj.size*0.95f, obj.size*0.95f, 0.0f, C2, 0.6f, 80 );
					DrawQuadUIRotated( obj.body_pos, obj.size*PROX_SZ1, obj.size*PROX_SZ1, obj.rotation, c, 1.0f, 34 );
					if ( obj.bomb_active ) {
						// An armed proximity bomb flickers with random alpha each frame; an idle
						// one fades smoothly with pulse_out.
						DrawQuadUIRotated( obj.body_pos, obj.size*PROX_SZ2, obj.size*PROX_SZ2, obj.rotation, C_bomb_sparks2, UnityEngine.Random.Range( 0.25f, 0.75f ), 33 );
						DrawQuadUIRotated( obj.body_pos, obj.size*PROX_SZ3, obj.size*PROX_SZ3, obj.rotation, C_bomb_sparks2, UnityEngine.Random.Range( 0.5f, 1.0f ), 32 );
					} else {
						DrawQuadUIRotated( obj.body_pos, obj.size*PROX_SZ2, obj.size*PROX_SZ2, obj.rotation, C_bomb_sparks1, 0.25f+pulse_out*0.75f, 33 );
						DrawQuadUIRotated( obj.body_pos, obj.size*PROX_SZ3, obj.size*PROX_SZ3, obj.rotation, C_bomb_sparks1, 0.5f-pulse_out*0.25f, 32 );
					}
					break;
				case ItemType.CAT_WARP:
					DrawQuadUIRotated( obj.position, obj.size, obj.size, obj.rotation, C_gray_dark, 1.0f, 7 );
					break;
				case ItemType.BUZZ_SAW:
					float r;
					// Each layer's radius grows with timer and the inner rings spin at different
					// rates from pulse and tail_angle_pulse, so the saw looks spun up and enlarged
					// while timer is raised.
					r = obj.size*(0.92f+pulse*0.07f);
					DrawQuadUIRotated( obj.position, r, r, 0.0f, C_buzz1, 0.45f*(1.0f-pulse_out)*(1.0f-pulse_out), 1 );
					r = obj.size*(0.99f+pulse_out*0.03f+obj.timer*0.2f);
					DrawQuadUIRotated( obj.position, r, r, 0.0f, C_buzz0, 1.0f, 7 );
					DrawQuadUIRotated( obj.position, r*0.95f, r*0.95f, obj.tail_angle_pulse*3.0f, C_buzz1, 0.8f, 83 );
					DrawQuadUIRotated( obj.position, r*0.8f, r*0.8f, pulse*2.0f, C_buzz2, 0.8f, 83 );
					DrawQuadUIRotated( obj.position, r*0.65f, r*0.65f, obj.tail_angle_pulse*2.0f, C_buzz1, 0.8f, 83 );
					DrawQuadUIRotated( obj.position, r*0.5f, r*0.5f, pulse*1.0f, C_buzz2, 0.8f, 83 );
					DrawQuadUIRotated( obj.position, r*0.35f, r*0.35f, obj.tail_angle_pulse*1.0f, C_buzz1, 0.8f, 83 );
					DrawQuadUIRotated( obj.position, r, r, 0.0f, C_yellow, 0.5f, 81 );
					r = obj.size*(1.2f-pulse_out*0.05f+obj.timer*0.3f);
					DrawQuadUIRotated( obj.position, r, r, 0.0f, C_buzz3, UnityEngine.Random.Range( 0.8f, 0.9f ) + obj.timer*0.3f, 5 );
					break;
				case ItemType.GEM:
				case ItemType.STAR:
					// sub_type j must fall inside the gem palettes; GEM also uses it to pick
					// textures 36+j and 39+j.
					int j = obj.sub_type;
					Vector2 pos = obj.position;
					pos.y += obj.tail_angle_wiggle*0.5f;
				
					if ( obj.type == ItemType.STAR ) {
						c = Color.Lerp( C_gem2[j], C_gem[j], UnityEngine.Random.Range( 0.0f, 1.0f ) );
						float ss = 0.01f+pulse*0.004f;
						DrawSpriteUIRotated( pos, ss, ss, 0.0f, c, 0.6f*(1.0f-pulse_out)*(1.0f-pulse_out), 1 );
						c = Color.Lerp( C_gem2[j], C_gem[j], UnityEngine.Random.Range( 0.0f, 1.0f ) );
						DrawSpriteUIRotated( pos, 0.025f, 0.025f, 0.0f, C_white, 1.0f-pulse_out*0.05f, 38 );
						DrawSpriteUIRotated( pos, 0.027f, 0.027f, 0.0f, C_white, 0.4f+pulse_out*0.6f, 41 );
						DrawQuadUIRotated( pos, 2.0f, 2.0f, 0.0f, C_gem2[j], 0.7f-pulse_out*0.3f, 5 );
					} else {
						c = C_gem3[j];
						DrawQuadUIRotated( pos, 3.5f, 1.5f, 0.0f, C_gem[j], UnityEngine.Random.Range( 0.4f, 0.5f )-pulse_out*0.3f, 4 );
						DrawQuadUIRotated( pos, 6.0f, 0.5f, 0.0f, C_gem2[j], UnityEngine.Random.Range( 0.3f, 0.4f )+pulse_out*0.3f, 4 );
						DrawSpriteUIRotated( pos, 0.025f, 0.025f, 0.0f, C_white, 1.0f-pulse_out*0.05f, 36+j );
						DrawSpriteUIRotated( pos, 0.026f, 0.026f, 0.0f, C_white, 0.3f+pulse_out*0.7f, 39+j );
					}
					break;
				case ItemType.YARN:
					DrawQuadUIRotated( obj.position, obj.size, obj.size, obj.rotation, C_blue, 1.0f, 36 );
					break;
				case ItemType.POWERUP:
					DrawQuadUIRotated( obj.position, obj.size, obj.size, 0.0f, C_bomb_sparks2, 1.0f, 3 );
					DrawQuadUIRotated( obj.position, obj.size*1.5f, obj.size*1.5f, 0.0f, C_bomb_sparks1, UnityEngine.Random.Range( 0.9f, 1.0f ), 5 );
					DrawStringShadowed( power_manager.pows_name[obj.sub_type], obj.position, 1.0f, C_bomb_sparks1 );
					break;
				case ItemType.CAGE:
					// decay is the fraction of cage hit points left, and inv = 1.02 - decay grows
					// with damage, widening every random hue range and size jitter. At half
					// health, decay is 0.5 and inv is 0.52, so the first hue range becomes
					// 0.485..0.635.
					float decay = obj.hit_points / Item.CAGE_HITPOINTS;
					float inv = 1.02f - decay;
					float r2 = UnityEngine.Random.Range( 0.0f, inv );
					float h1al = 0.5f;
					float h1ah = 0.52f;			
					float h2 = 0.55f;
					float h2b = 0.57f;
					c = HSBColor.ConvertToColor( UnityEngine.Random.Range( h2-inv*0.125f, h2b+inv*0.125f ), 0.8f, 1.0f );
					DrawQuadUIRotated( obj.position, obj.size*0.75f, obj.size*1.7f, obj.body_sz_pulse*0.5f, c, 1.0f, 30 );
					c = HSBColor.ConvertToColor( UnityEngine.Random.Range( h1al-inv*0.15f, h1ah+inv*0.15f ), 0.9f, 1.0f );
					DrawQuadUIRotated( obj.position, obj.size*0.5f, obj.size*2.0f, obj.tail_angle_pulse*0.5f, c, 0.5f, 30 );
					float a3 = 1.0f * obj.size + pulse * 0.4f;
					DrawQuadUIRotated( obj.position, a3, a3, 0.0f, c, 0.6f-pulse*0.1f, 1 );
					float a = obj.size*UnityEngine.Random.Range( 1.0f-inv*0.04f, 1.01f+inv*0.04f );
					// The caged kitten is drawn between the back glow layers and the cage bars, so
					// the bars cover it.
					DrawKitten( obj );
					Vector2 pos2 = obj.position;
					pos2.x += UnityEngine.Random.Range( -0.02f, 0.02f );
					pos2.y += UnityEngine.Random.Range( -0.02f, 0.02f );
					c = HSBColor.ConvertToColor( UnityEngine.Random.Range( h1ah-inv*0.1f, h2b+inv*0.1f ), 1.0f, 0.8f );
					// Bars are rotated about 22.5 degrees (pi/8 radians) plus a tiny random
					// wobble, and pos2 jitters by up to 0.02 units per frame.
					DrawQuadUIRotated( pos2, a*1.02f, a*1.02f, 0.3926991f + UnityEngine.Random.Range( -0.01f, 0.01f ), c, 1.0f-r2*0.25f, 29 );
					c = HSBColor.ConvertToColor( UnityEngine.Random.Range( h1al-inv*0.1f, h2+inv*0.1f ), 0.6f, 1.0f );
					c = Color.Lerp( c, C_white, obj.damage_flash );	
					DrawQuadUIRotated( pos2, a, a, 0.3926991f + UnityEngine.Random.Range( -0.01f, 0.01f ), c, UnityEngine.Random.Range( 0.75f, 0.9f ) + r2*0.25f, 84 );
					a = obj.size*UnityEngine.Random.Range( 1.06f-inv*0.04f, 1.08f+inv*0.04f );
					c = HSBColor.ConvertToColor( UnityEngine.Random.Range( h2-inv*0.1f, h2b+inv*0.1f ), 0.9f, 1.0f );
					c = Color.Lerp( c, C_white, obj.damage_flash );
					DrawQuadUIRotated( obj.position, a, a, 0.0f, c, UnityEngine.Random.Range( 0.7f, 0.8f ), 1 );
					c = HSBColor.ConvertToColor( UnityEngine.Random.Range( h1al-inv*0.1f, h1ah+inv*0.1f ), 0.7f, 1.0f );
					DrawQuadUIRotated( obj.position, a, a, 0.0f, c, 0.8f-r2*0.2f, 81 );
					
					// The inverted arc's radius follows Sin(pulse) until pulse passes DEGREES_90,
					// then holds at full size. Its second value is half of how far pulse is below
					// DEGREES_120 and is 0 after that point.
					float dq = pulse > DEGREES_90 ? 1.0f : Mathf.Sin( pulse );
					float cq = Mathf.Max( 0.0f, DEGREES_120 - pulse ) * 0.5f;
					c = HSBColor.ConvertToColor( UnityEngine.Random.Range( h1ah-inv*0.1f, h2+inv*0.1f ), 0.9f, 1.0f );
					c.a = 1.0f;
					DrawArc360Inverted( obj.position, dq*obj.size*1.05f, cq, c, 9 );
					break;
				case ItemType.CAT_FOCUS:
					// The focus marker is editor-only and invisible during play.
					if ( game_state == GameState.GS_EDITOR_LEVEL ) {
						DrawQuadUIRotated( obj.position, 2.5f, 2.5f, obj.rotation, C_red_dark, 1.0f, 3 );
					}
					break;
				case ItemType.PEG:
					// A peg shrinks by up to 2.5% of its size and its yellow core brightens as
					// tail_angle_wiggle rises.
					a = obj.size*(1.0f-obj.tail_angle_wiggle*0.025f);
					DrawQuadUIRotated( obj.position, a, a, 0.0f, C_white, 1.0f, 79 );
					DrawQuadUIRotated( obj.position, a*0.7f, a*0.7f, 0.0f, C_yellow, 0.1f+obj.tail_angle_wiggle*0.45f, 4 );
					break;
				case ItemType.BUMPER:
					// A bumper swells with timer; timer 0.5 draws it at 1.3 times its size. The
					// centre layer's alpha adds timer directly, so it brightens while timer is
					// non-zero.
					dim = obj.size*(1.0f+obj.timer*0.6f);
					DrawQuadUIRotated( obj.position, dim*1.03f, dim*1.03f, 0.0f, C_bump_bg[obj.sub_type], 1.0f, 7 );
					DrawQuadUIRotated( obj.position, dim*0.95f, dim*0.95f, 0.0f, C_bump_fg[obj.sub_type], 1.0f-obj.tail_angle_wiggle*0.4f, 1 );
					DrawQuadUIRotated( obj.position, dim, dim, 0.0f, C_bump_shine[obj.sub_type], 0.5f+obj.tail_angle_wiggle*0.15f, 80 );
					DrawQuadUIRotated( obj.position, dim*(0.9f+obj.timer*0.8f), dim*(0.9f+obj.timer*0.8f), DEGREES_180, C_bump_center[obj.sub_type], 0.8f-obj.tail_angle_wiggle*0.4f+obj.timer, 4 );
					break;
				case ItemType.FLAT_BUMP:
					DrawQuadUIRotated( obj.position, obj.size*1.035f, obj.size*0.235f, obj.rotation, C_bump_bg[obj.sub_type], 1.0f, 43 );
					// The flat bumper's face slides along its rotation by timer*1.5 and thins
					// lengthwise, while the base plate stays at the item position.
					offs = AngleToVector( obj.rotation ) * (obj.timer*1.5f);
					dim = obj.size*(1.0f-obj.timer*0.2f);
					float dim2 = obj.size*(0.2f+obj.timer*0.1f);
					DrawQuadUIRotated( obj.position+offs, dim, dim2, obj.rotation, C_bump_bg[obj.sub_type], 1.0f, 42 );
					DrawQuadUIRotated( obj.position+offs, dim, dim2, obj.rotation, C_bump_fg[obj.sub_type], 1.0f-obj.tail_angle_wiggle*0.4f, 50 );
					DrawQuadUIRotated( obj.position+offs, dim, dim2, obj.rotation, C_bump_shine[obj.sub_type], 0.6f+obj.tail_angle_wiggle*0.15f, 49 );
					DrawQuadUIRotated( obj.position+offs, dim*(1.3f+obj.timer*0.5f), dim2*(1.0f+obj.timer*0.4f), obj.rotation, C_bump_center[obj.sub_type], 0.8f-obj.tail_angle_wiggle*0.4f+obj.timer, 4 );
					break;
				case ItemType.BOOST:
					DrawQuadUIRotated( obj.position, obj.size*1.1f, obj.size*1.1f, obj.rotation, C_wind1[world_num], UnityEngine.Random.Range( 0.5f, 0.9f )*UnityEngine.Random.Range( 0.5f, 0.9f ), 8 );
					c = Color.Lerp( C_wind1[world_num], C_wind2[world_num], UnityEngine.Random.Range( 0.0f, 0.6f ) );
					// pulse past DEGREES_180 is shifted down by DEGREES_360, so the streak's
					// offset sweeps from negative to positive along the boost direction instead of
					// jumping.
					Vector2 offs2 = obj.position+AngleToVector( obj.rotation )*( ((pulse>DEGREES_180) ? (pulse-DEGREES_360) : pulse) *2.5f );
					DrawQuadUIRotated( offs2, obj.size*1.3f, obj.size*0.15f, obj.rotation, c, 0.35f*pulse_out, 4 );					
					break;
				// Smoke items are deliberately drawn by nothing in this method.
				case ItemType.EFFECT_SMOKE:														
					break;
				case ItemType.BLACK_HOLE:
					// Size starts at 1.4 or 1.2 depending on no_rotation and shrinks by 0.05 per
					// hit point before the 12x scale. Rotating, with 4 hit points, gives
					// (1.2-0.2)*12 = 12, and the inner core is about 4.
					dim = (obj.no_rotation?1.4f:1.2f)-obj.hit_points*0.05f;
					c = Color.Lerp( C_cat_spark1, C_cat_spark2, UnityEngine.Random.Range( 0.0f, 1.0f ) );
			
					dim *= 12.0f;
			
					DrawQuadUIRotated( obj.position, dim, dim, obj.rotation, c, UnityEngine.Random.Range( 0.6f, 0.8f ), 5 );
					c = Color.Lerp( C_cat_spark_lo, C_cat_spark1, UnityEngine.Random.Range( 0.0f, 1.0f ) );
					dim = (dim*0.333f);
					DrawQuadUIRotated( obj.position, dim, dim, obj.rotation, c, UnityEngine.Random.Range( 0.8f, 1.0f ), 4 );
					break;
				}
			}
		}


		void DrawDecoratorInfo() {
			bool selected = false;

			for ( int i=0 ; i < LevelFG.MAX_DECORATORS ; i++ ) {
				if ( !level_fg.bg_dec[i].alive ) {
					continue;
				}

				// obj_selected refers to the background list only while decorator_fg is false, and
				// to the foreground list only while it is true.
				selected = !decorator_fg && (i == obj_selected);
				DrawStringShadowed( "B"+i.ToString(), level_fg.bg_dec[i].pos, 1.0f, selected?C_gray_light:C_gray );
				// Shows each background decorator's x distance from the first alive cat, to two
				// decimals, above its label.
				float pp = level_fg.bg_dec[i].pos.x - cat_manager.cat[ cat_manager.FindFirstAliveCat() ].position.x;
				string pps = ConvertFloatTo2Dec(pp);
				DrawStringShadowed( pps, level_fg.bg_dec[i].pos+Vector2.up*2.0f, 1.0f, C_yellow );
			}

			for ( int i=0 ; i < LevelFG.MAX_DECORATORS ; i++ ) {
				if ( !level_fg.fg_dec[i].alive ) {
					continue;
				}

				selected = decorator_fg && (i == obj_selected);
				DrawStringShadowed( "F"+i.ToString(), level_fg.fg_dec[i].pos, 0.6f, selected?C_gray_light:C_gray );
			}
		}

		
		/// <summary>
		/// Labels props, items and cats that match level_filter exactly, unlike CanDrawFilter.
		/// obj_type_selected 0, 1 and 2 select among props, items and cats.
		/// </summary>
		void DrawObjectInfo() {
			bool selected = false;
			
				// PROPS //
				Prop p;
				string s;
				for ( int i=0 ; i < PropManager.MAX_PROPS ; i++ ) {
					if ( !prop_manager.prop[i].alive ) {
						continue;
					}
					if ( prop_manager.prop[i].filter != level_filter ) {
						continue;
					}
					p = prop_manager.prop[i];
				
					selected = (obj_type_selected == 0) && (obj_selected == i);
				
					DrawStringShadowed( "PROP"+i.ToString(), p.position, 1.0f, selected?C_aqua:C_aqua_dark );
					
					if ( p.stuck ) {
						DrawStringShadowed( "STUCK: "+((int)(p.stuck_points)).ToString(), p.position+Vector2.up*2.0f, 0.8f, selected?C_aqua:C_aqua_dark );
					}

					// Builds flags for invulnerable, stationary and non-zero anim_rotation; when
					// none apply the string is empty and no line is drawn.
					s = ((p.invulnerable)?"INV ":"") + ((p.stationary)?"STAT":"") + ((p.anim_rotation!=0f) ? " / "+p.anim_rotation.ToString() : "");
					if ( s != "" ) {
						DrawStringShadowed( s, p.position+Vector2.up*3.5f, 0.8f, selected?C_aqua:C_aqua_dark );
					}
					// Below each prop: its size and its physics body mass, both to two decimals.
					s = ConvertFloatTo2Dec( p.size )+" / "+ConvertFloatTo2Dec( p.body.Mass );
					DrawStringShadowed( s, p.position-Vector2.up*2.0f, 0.8f, selected?C_aqua:C_aqua_dark );
				}
			
				// ITEMS //
				Item o;
				for ( int i=0 ; i < ItemManager.MAX_ITEMS ; i++ ) {
					if ( !item_manager.item[i].alive ) {
						continue;
					}
					if ( item_manager.item[i].filter != level_filter ) {						
						continue;
					}
					o = item_manager.item[i];				
					
					selected = (obj_type_selected == 1) && (obj_selected == i);
					
					DrawStringShadowed( "ITEM"+i.ToString(), item_manager.item[i].position, 0.75f, selected?C_green:C_green_dark );
					
					if ( o.type == ItemType.GEM || o.type == ItemType.STAR ) {
						DrawQuadUI( o.position, 5.5f, 5.5f, C_aqua, 0.5f, 2 );
				
						float d;
						Vector2 pp;
						float ppp;
						// Starting j at i+1 visits each gem or star pair once, so every connecting
						// line and distance label is drawn a single time.
						for ( int j=i+1 ; j < ItemManager.MAX_ITEMS ; j++ ) {
							if ( !item_manager.item[j].alive ) {
								continue;
							}
							if ( item_manager.item[j].type != ItemType.GEM && item_manager.item[j].type != ItemType.STAR ) {							
								continue;
							}
							
							d = (item_manager.item[j].position - o.position).sqrMagnitude;
							// Squared distances are compared, so the limits of 150 and 300 (relay
							// mode) mean about 12.2 and 17.3 units; the square root is taken only
							// for pairs that get labelled.
							if ( d < ( mode_relay ? 300.0f : 150.0f) ) {
								DrawQuadLine( o.position, item_manager.item[j].position, 0.2f, C_aqua_dark, 0 );
								pp = (o.position+item_manager.item[j].position)*0.5f;
								ppp = Mathf.Sqrt( d );
								DrawStringShadowed( ConvertFloatTo2Dec( ppp ), pp, 0.75f, C_aqua );						
							}
						}
					}
				}
			
				// CATS //
				Cat c;
				for ( int i=0 ; i < CatManager.MAX_CATS ; i++ ) {
					if ( !cat_manager.cat[i].alive ) {
						continue;
					}
					if ( cat_manager.cat[i].filter != level_filter ) {
						continue;
					}
					c = cat_manager.cat[i];
					
					selected = (obj_type_selected == 2) && (obj_selected == i);
				
					DrawStringShadowed( "CAT"+i.ToString(), cat_manager.cat[i].position, 0.75f, selected?C_orange:C_orange_dark );
					// The cat's order value is drawn above its label, at a smaller scale.
					DrawStringShadowed( cat_manager.cat[i].order.ToString(), cat_manager.cat[i].position+Vector2.up*2.5f, 0.6f, selected?C_orange:C_orange_dark );
				}
		}


		public void DrawStringShadowed( string s, Vector2 pos, float scl, Color c ) {
			Color b = C_black;
			// The shadow takes 40% of the text's alpha and sits diagonally offset by
			// 0.1/camera.scale, so its on-screen distance stays the same at any zoom. It is drawn
			// first so the text covers it.
			b.a = c.a * 0.4f;
			DrawStringAlignCenter( s, pos+Vector2.one*(0.1f/camera.scale), scl, b );
			DrawStringAlignCenter( s, pos, scl, c );
		}


		/// <summary>
		/// Unlike DrawStringShadowed, the shadow offset is a fixed 2 units along y and does not
		/// follow camera zoom.
		/// </summary>
		public void DrawStringShadowed2( string s, Vector2 pos, float scl, Color c ) {
			Color b = C_black;
			b.a = c.a * 0.4f;
			DrawStringAlignCenter( s, pos+Vector2.up*2.0f, scl, b );
			DrawStringAlignCenter( s, pos, scl, c );
		}


		void DrawLineDebug( Vector2 p1, Vector2 p2, float thick ) {
			Vector2 dif = p2 - p1;

			// Eleven markers at 0%, 10% … 100% of the segment, so both endpoints are marked.
			for ( int i=0 ; i < 11 ; i++ ) {
				DrawQuadUI( p1 + dif*(i/10.0f), thick, thick, C_white, 1.0f, 7 );
			}
		}

    }
}
