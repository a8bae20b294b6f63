/*
 * Writes textured, colored quads into the vertex, UV and color buffers of the current render layer
 * for particles, rings, tracer trails, score popups, floaters, debug text, strings, titles and
 * sprites. StartDrawing must run first: it picks the atlas, points vertices, UVs and colors at the
 * layer's buffers and sets quadIndex to 0. The quad writers shown here each fill the four entries
 * at quadIndex*4 and then advance quadIndex, and EndDrawing hands the final count back to the
 * layer. InitAtlasUVs builds the atlases and fonts once; the writers read them through cur_atlas
 * and cur_font. Two tracer lists, chosen by tracer_1st_cat, are filled by AddTracerPos and moved
 * by ResetTracer into the "old" lists that DrawTracer renders.
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class RGame : MonoBehaviour
	{
		// DRAW PARTICLES ------------------------------------------------------------------------------
		private void DrawParticles1()
		{
			// Every alive back particle is drawn unflipped with its own scale, color and texture;
			// dead slots are skipped, so the pool may hold gaps.
			for (int i = 0; i < pm_back.MAX_PARTICLES; i++)
			{
				if (pm_back.particle[i].alive)
				{
					DrawQuadRotated(pm_back.particle[i].position, pm_back.particle[i].scale, pm_back.particle[i].rotation, pm_back.particle[i].color, pm_back.particle[i].tex_index, false);
				}
			}
		}

		private void DrawParticles2()
		{
			// Main particles take two passes: all gradient halos in c1 first, then all solid cores
			// in c2, so every core sits after every halo in the buffer. Halo size is
			// scale*(alpha*1.35+0.1): alpha 1 gives 1.45x, alpha 0 still gives 0.1x.
			for (int i = 0; i < pm_main.MAX_PARTICLES; i++)
			{
				if (pm_main.particle[i].alive)
				{
					float fade = pm_main.particle[i].color.a * 1.35f + 0.1f;
					DrawQuadRotated(pm_main.particle[i].position, pm_main.particle[i].scale * fade, pm_main.particle[i].rotation, pm_main.particle[i].c1, (int) AtlasIndex0.CIRCLE_GRADIENT0, false);
				}
			}

			for (int i = 0; i < pm_main.MAX_PARTICLES; i++)
			{
				if (pm_main.particle[i].alive)
				{
					// Core size is scale*alpha*1.3, so alpha 1 gives 1.3x and alpha 0 shrinks the
					// core to nothing while the halo keeps 0.1x.
					float fade = pm_main.particle[i].color.a * 1.3f;
					DrawQuadRotated(pm_main.particle[i].position, pm_main.particle[i].scale * fade, pm_main.particle[i].rotation, pm_main.particle[i].c2, (int) AtlasIndex0.CIRCLE_SOLID, false);
				}
			}
		}

		public void DrawParticles3()
		{
			// Ring thickness is clamped to the radius, e.g. radius 5 with thickness 8 is drawn 5
			// thick. A flashing ring uses color_flash for both of its colors.
			for (int i = 0; i < pm_ring.MAX_RINGS; i++)
			{
				if (pm_ring.ring[i].alive)
				{
					if (pm_ring.ring[i].flash)
					{
						DrawRingArc(pm_ring.ring[i].position, pm_ring.ring[i].rotation, pm_ring.ring[i].radius, Mathf.Min(pm_ring.ring[i].thickness, pm_ring.ring[i].radius), pm_ring.ring[i].pinch, pm_ring.ring[i].segments, pm_ring.ring[i].color_flash, pm_ring.ring[i].color_flash, pm_ring.ring[i].tex_index);
					}
					else
					{
						DrawRingArc(pm_ring.ring[i].position, pm_ring.ring[i].rotation, pm_ring.ring[i].radius, Mathf.Min(pm_ring.ring[i].thickness, pm_ring.ring[i].radius), pm_ring.ring[i].pinch, pm_ring.ring[i].segments, pm_ring.ring[i].color1, pm_ring.ring[i].color2, pm_ring.ring[i].tex_index);
					}
				}
			}

			// Sparks use alpha only to size the quad (alpha 0.5 gives 0.6x scale) and are drawn
			// fully opaque, because the alpha is forced to 1 on a copy of the color.
			for (int i = 0; i < pm_spark.MAX_PARTICLES; i++)
			{
				if (pm_spark.particle[i].alive)
				{
					float fade = pm_spark.particle[i].color.a * 1.2f;
					Color c2 = pm_spark.particle[i].color;
					c2.a = 1.0f;
					DrawQuadRotated(pm_spark.particle[i].position, pm_spark.particle[i].scale * fade, pm_spark.particle[i].rotation, c2, pm_spark.particle[i].tex_index, false);
				}
			}
		}

		public void DrawParticlesUI()
		{
			// This method sets ui_particles_drawn and never clears it, so further calls draw
			// nothing until that flag is reset.
			if (ui_particles_drawn)
			{
				return;
			}
			// The start index is kept so the map scroll offset at the end moves only the UI
			// particle quads written below.
			int org_quad_index = quadIndex;
			ui_particles_drawn = true;

			// DRAW PARTICLES ----------------------------------------------------------------------------
			for (int i = 0; i < upm_back.MAX_PARTICLES; i++)
			{
				if (upm_back.particle[i].alive)
				{
					DrawQuadRotated(upm_back.particle[i].position, upm_back.particle[i].scale, upm_back.particle[i].rotation, upm_back.particle[i].color, upm_back.particle[i].tex_index, false);
				}
			}

			for (int i = 0; i < upm_spark.MAX_PARTICLES; i++)
			{
				if (upm_spark.particle[i].alive)
				{
					float fade = upm_spark.particle[i].color.a * 1.2f;
					Color c2 = upm_spark.particle[i].color;
					c2.a = 1.0f;
					DrawQuadRotated(upm_spark.particle[i].position, upm_spark.particle[i].scale * fade, upm_spark.particle[i].rotation, c2, upm_spark.particle[i].tex_index, false);
				}
			}

			for (int i = 0; i < upm_main.MAX_PARTICLES; i++)
			{
				if (upm_main.particle[i].alive)
				{
					float fade = upm_main.particle[i].color.a * 1.35f + 0.1f;
					DrawQuadRotated(upm_main.particle[i].position, upm_main.particle[i].scale * fade, upm_main.particle[i].rotation, upm_main.particle[i].c1, (int) AtlasIndex0.CIRCLE_GRADIENT0, false);
				}
			}

			for (int i = 0; i < upm_main.MAX_PARTICLES; i++)
			{
				if (upm_main.particle[i].alive)
				{
					float fade = upm_main.particle[i].color.a * 1.3f;
					DrawQuadRotated(upm_main.particle[i].position, upm_main.particle[i].scale * fade, upm_main.particle[i].rotation, upm_main.particle[i].c2, (int) AtlasIndex0.CIRCLE_SOLID, false);
				}
			}

			for (int i = 0; i < upm_ring.MAX_RINGS; i++)
			{
				if (upm_ring.ring[i].alive)
				{
					if (upm_ring.ring[i].flash)
					{
						DrawRingArc(upm_ring.ring[i].position, upm_ring.ring[i].rotation, upm_ring.ring[i].radius, Mathf.Min(upm_ring.ring[i].thickness, upm_ring.ring[i].radius), upm_ring.ring[i].pinch, upm_ring.ring[i].segments, upm_ring.ring[i].color_flash, upm_ring.ring[i].color_flash, upm_ring.ring[i].tex_index);
					}
					else
					{
						DrawRingArc(upm_ring.ring[i].position, upm_ring.ring[i].rotation, upm_ring.ring[i].radius, Mathf.Min(upm_ring.ring[i].thickness, upm_ring.ring[i].radius), upm_ring.ring[i].pinch, upm_ring.ring[i].segments, upm_ring.ring[i].color1, upm_ring.ring[i].color2, upm_ring.ring[i].tex_index);
					}
				}
			}
			// On the map screen, every quad written by this method is shifted right by
			// scroll_map_view.
			if (game_state == GameState.GS_MAP)
			{
				PreviousQuadsOffset(org_quad_index, Vector2.right * scroll_map_view);
			}
		}

		public void DrawTracer()
		{
			// Nothing is drawn unless the tracer power is on, and then the shrink and the offset
			// rotation below advance only while it is on.
			if (power_manager.tracer)
			{
				if (ta_shrink_on)
				{
					// Once shrinking starts, the trail loses FRAMETIME_DRAW of scale per call and
					// stops at 0, where every tracer quad has zero size.
					ta_shrink = Mathf.Max(0.0f, ta_shrink - FRAMETIME_DRAW);
				}
				if (frame_counter_4 % 4 == 0)
				{
					// Every fourth frame the size pattern steps back one slot; adding TA_NUM
					// before the modulo keeps the result non-negative, e.g. with TA_NUM 8, offset
					// 0 becomes 7.
					ta_offset = (ta_offset + TA_NUM - 1) % TA_NUM;
				}
				if (tracer_1st_cat)
				{
					for (int i = 0; i < num_old_tracers; i++)
					{
						// Each point's size comes from tracer_sz read at the rotated offset, so
						// the size pattern travels along the trail; tracer_scl must have room for
						// num_old_tracers entries.
						tracer_scl[i] = tracer_sz[(i + ta_offset) % TA_NUM] * ta_shrink;
						DrawQuadUI(tracer_old_pos[i], tracer_scl[i], tracer_scl[i], C_white, 0.7f, (int) AtlasIndex0.HEXI2);
					}
				}
				else
				{
					for (int i = 0; i < num_old_tracers2; i++)
					{
						tracer_scl[i] = tracer_sz[(i + ta_offset) % TA_NUM] * ta_shrink;
						DrawQuadUI(tracer_old_pos2[i], tracer_scl[i], tracer_scl[i], C_white, 0.7f, (int) AtlasIndex0.HEXI2);
					}
				}
			}
		}

		public void ResetTracer(bool clear = false)
		{
			// With clear set, both the live and old counts of both lists drop to 0, so nothing is
			// drawn until new positions are added and moved over.
			if (clear)
			{
				num_old_tracers = 0;
				num_tracers = 0;
				num_old_tracers2 = 0;
				num_tracers2 = 0;
			}
			else
			{
				// The list is chosen from cats_used: 0 selects the first list. The live positions
				// are copied to the drawn "old" array and the live count restarts at 0.
				tracer_1st_cat = cats_used == 0;
				if (tracer_1st_cat)
				{
					for (int i = 0; i < num_tracers; i++)
					{
						tracer_old_pos[i] = tracer_pos[i];
					}
					num_old_tracers = num_tracers;
					num_tracers = 0;
				}
				else
				{
					for (int i = 0; i < num_tracers2; i++)
					{
						tracer_old_pos2[i] = tracer_pos2[i];
					}
					num_old_tracers2 = num_tracers2;
					num_tracers2 = 0;
				}
			}
			// Every reset restores the trail to full size with shrinking stopped.
			ta_shrink = 1.0f;
			ta_shrink_on = false;
		}
		public void Clear2ndTracer()
		{
			num_old_tracers2 = 0;
			num_tracers2 = 0;
		}

		public void AddTracerPos(Vector2 pos)
		{
			if (tracer_1st_cat)
			{
				int addi = num_tracers;
				// When the list is full, the count is pinned to MAX_TRACERS-1 and the index wraps
				// to 0. The count therefore stays at MAX_TRACERS and each later position
				// overwrites slot 0.
				if (addi >= MAX_TRACERS)
				{
					num_tracers = MAX_TRACERS - 1;
					addi = addi % MAX_TRACERS;
				}

				tracer_pos[addi] = pos;
				num_tracers += 1;
			}
			else
			{
				int addi = num_tracers2;
				if (addi >= MAX_TRACERS)
				{
					num_tracers2 = MAX_TRACERS - 1;
					addi = addi % MAX_TRACERS;
				}

				tracer_pos2[addi] = pos;
				num_tracers2 += 1;
			}
		}

		public void DrawScorePopup()
		{
			for (int i = 0; i < ScorePopupManager.MAX_SP; i++)
			{
				if (pm_score.sp[i].alive)
				{
					// Popup size eases out as 1-(1-a)^4 times sz: a 0 gives 0, a 0.5 gives
					// 0.9375*sz, a 1 gives the full sz.
					float sz_mul = 1.0f - pm_score.sp[i].a;
					sz_mul = 1.0f - sz_mul * sz_mul * sz_mul * sz_mul;
					sz_mul = pm_score.sp[i].sz * sz_mul;

					DrawStringAlignCenter(pm_score.sp[i].s, pm_score.sp[i].pos, sz_mul, pm_score.sp[i].c);
				}
			}
		}

		public void DrawFloaters()
		{
			{
				// Unlike the particle pools, the first num_floaters entries are all drawn, with no
				// alive check.
				for (int i = 0; i < pm_floater.num_floaters; i++)
				{
					DrawQuadRotated(pm_floater.floater[i].position, pm_floater.floater[i].scale, pm_floater.floater[i].rotation, pm_floater.floater[i].color, pm_floater.floater[i].tex_index, false);
				}
			}
		}

		private void DrawDebug()
		{
			Color c = C_yellow;
			// Three debug lines are drawn in yellow with a shadow, 30 units apart, at 250, 280 and
			// 310 along Vector2.up from the screen centre.
			DrawStringShadowed(debug_text1, SCREEN_CENTER + Vector2.up * 250.0f, 10.0f, c);
			DrawStringShadowed(debug_text2, SCREEN_CENTER + Vector2.up * 280.0f, 10.0f, c);
			DrawStringShadowed(debug_text3, SCREEN_CENTER + Vector2.up * 310.0f, 10.0f, c);
			// A slow frame is flagged by a small orange star at the UI's left-bottom corner.
			if (slow_frametime)
			{
				DrawQuadUI(new Vector2(UI_LEFT, UI_BOTTOM), 8.0f, 8.0f, C_orange, 1.0f, (int) AtlasIndex1.STAR1);
			}
		}

		public void DrawMouseCursor()
		{
			// The cursor is a 3-unit aqua dot at half alpha, placed at the UI-space mouse
			// position.
			DrawQuadUI(mouse_position_ui, 3.0f, 3.0f, C_aqua, 0.5f, (int) AtlasIndex1.DOT1);

		}

		private void DrawUIFront()
		{
			ui_manager[(int) UILayerTypes.FRONT].Draw();
		}

		private void DrawUIPause()
		{
			ui_manager[(int) UILayerTypes.PAUSE].Draw();
		}

		// INITIALIZE ------------------------------------------------------------------------------
		public void InitAtlasUVs()
		{
			// One GameAtlas is allocated per AtlasIndex entry. Atlases 0 to 5 are filled below, so
			// TOTAL_ATLAS must be at least 6.
			atlas = new GameAtlas[(int)AtlasIndex.TOTAL_ATLAS];
			for (int i = 0; i < (int)AtlasIndex.TOTAL_ATLAS; i++)
			{
				atlas[i] = new GameAtlas();
			}
			story_atlas = new GameAtlas[3];
			for (int i = 0; i < 3; i++)
			{
				story_atlas[i] = new GameAtlas();
			}
			// Each atlas is filled first and then has InitAtlasInfo run on it; the tweaks that
			// follow change the values left after that call.
			InitAtlas0(atlas[0]);
			atlas[0].InitAtlasInfo();
			InitAtlas1(atlas[1]);
			atlas[1].InitAtlasInfo();

			// The bottom UV edge of each of the three title font strips is moved by the same
			// amount, after atlas 1's info is built.
			atlas[1].right_bottom[(int)AtlasIndex1.FONT_W1A].y += 0.016113281f;
			atlas[1].right_bottom[(int)AtlasIndex1.FONT_W2A].y += 0.016113281f;
			atlas[1].right_bottom[(int)AtlasIndex1.FONT_W3A].y += 0.016113281f;

			InitAtlas2(atlas[2]);
			atlas[2].InitAtlasInfo();
			// DEC_TEXTURES is read after atlas 2 is initialised, so it matches that atlas's entry
			// count.
			DEC_TEXTURES = atlas[2].num_entries;

			InitAtlas3(atlas[3]);
			atlas[3].InitAtlasInfo();

			InitAtlas4(atlas[4]);
			atlas[4].InitAtlasInfo();

			InitAtlas5(atlas[5]);
			atlas[5].InitAtlasInfo();

			// 10, 11, 12 -----------------------------------------
			InitAtlas10(story_atlas[0]);
			story_atlas[0].InitAtlasInfo();

			InitAtlas11(story_atlas[1]);
			story_atlas[1].InitAtlasInfo();

			InitAtlas12(story_atlas[2]);
			story_atlas[2].InitAtlasInfo();

			// FONT INIT
			font = new FontInfo[(int)FontIndex.TOTAL_FONT];
			for (int i = 0; i < (int)FontIndex.TOTAL_FONT; i++)
			{
				font[i] = new FontInfo();
			}
			// The KAI font takes its glyph UVs from atlas 0 starting at KAI_1, and the RAT font
			// from atlas 1 at GAMEFONT1_0; both get the Ratatatat offset tweaks.
			InitCharInfo2(font[(int)FontIndex.KAI_FONT]);
			font[(int)FontIndex.KAI_FONT].InitTextUVs(atlas[0], (int)AtlasIndex0.KAI_1);
			AdjustTextUVsRatatatat(font[(int)FontIndex.KAI_FONT]);

			InitCharInfo0(font[(int)FontIndex.RAT_FONT]);
			font[(int)FontIndex.RAT_FONT].InitTextUVs(atlas[1], (int)AtlasIndex1.GAMEFONT1_0);
			AdjustTextUVsRatatatat(font[(int)FontIndex.RAT_FONT]);

			// RAT is the default font used by the string writers until cur_font is changed.
			cur_font = font[(int)FontIndex.RAT_FONT];



			// SOLID_BOX_CENTER is the UV midpoint of the solid box sprite, the average of its two
			// corners.
			SOLID_BOX_CENTER = (atlas[0].left_top[(int)AtlasIndex0.BOX_SOLID] + atlas[0].right_bottom[(int)AtlasIndex0.BOX_SOLID]) * 0.5f;

			// Both horizontal UV edges of this gradient box are pulled inward by 0.1/sprite width,
			// e.g. width 20 moves each edge by 0.005.
			atlas[0].left_top[(int)AtlasIndex0.BOX_GRADIENT_UPDOWN2].x += 0.1f / atlas[0].sprite_size[(int)AtlasIndex0.BOX_GRADIENT_UPDOWN2].x;
			atlas[0].right_bottom[(int)AtlasIndex0.BOX_GRADIENT_UPDOWN2].x -= 0.1f / atlas[0].sprite_size[(int)AtlasIndex0.BOX_GRADIENT_UPDOWN2].x;
		}

		
		public void AdjustTextUVsAvantGarde(FontInfo f)
		{
			// All 256 byte codes are visited and only the listed characters change. Raising
			// text_offset.y moves a glyph the same way as raising the string's position.y; the
			// bracket case subtracts 0 and so changes nothing.
			for (int i = 0; i < 256; i++)
			{
				char c = (char) i;
				switch (c)
				{
				case 'g':
				case 'j':
				case 'y':
					f.text_offset[i].y += 0.225f; break;
				case 'p':
				case 'q':
					f.text_offset[i].y += 0.175f; break;
				case 'b':
				case 'd':
				case 't':
				case 'u':
				case 'x':
					f.text_offset[i].y += 0.025f; break;
				case '-':  f.text_offset[i].y -= 0.325f; break;
				case '"':  f.text_offset[i].y -= 2.5f; break;
				case '[':
				case ']':
				case '(':
				case ')':	f.text_offset[i].y -= 0.0f; break;
				}
			}
		}

		public void AdjustTextUVsRatatatat(FontInfo f)
		{
			// Only '-' (by 0.25) and '"' (by 0.45) are shifted; offsets are later multiplied by
			// the draw scale.
			for (int i = 0; i < 256; ++i)
			{
				char c = (char) i;
				if (c == '-')
				{
					f.text_offset[i].y -= 0.25f;
				}
				else if (c == '"')
				{
					f.text_offset[i].y -= 0.45f;
				}
			}
		}

		// READY TO DRAW (launch at beginning of every scene) --------------------------------------
		public void StartDrawing(UnityRenderLayer url, bool story = false)
		{
			// Story scenes index story_atlas and others index atlas. An out-of-range atlas_index
			// leaves cur_atlas as it was before.
			if (story)
			{
				if (url.atlas_index > -1 && url.atlas_index < story_atlas.Length)
				{
					cur_atlas = story_atlas[url.atlas_index];
				}
			}
			else
			{
				if (url.atlas_index > -1 && url.atlas_index < atlas.Length)
				{
					cur_atlas = atlas[url.atlas_index];
				}
			}
			// The layer's own arrays are used directly, so every quad written afterwards lands in
			// that layer's buffers.
			numTotalQuads = url.MXnumQuads;
			quadIndex = 0;

			vertices = url.MXvertices;
			UVs = url.MXUVs;
			colors = url.MXcolors;

			// The layer is kept so that EndDrawing can report how many quads were written.
			url_drawing = url;
		}

		public void EndDrawing()
		{
			// quadIndex here is the number of quads written since StartDrawing.
			url_drawing.EndDrawing2(quadIndex);
		}

		public void DrawTitle(string s, Vector2 position, float scale, Color c, bool centered = false, bool alt = true)
		{
			// The title is shifted by scale, and its quad half-height becomes 17*scale.
			position.y += scale * 1.0f;
			scale *= 17.0f;

			int c_num = 0;
			int ui_index = 0;
			float t1 = 0, t0 = 0, t2 = 0;
			float scale_return;
			Vector2 start_position = position;
			int org_quad_index = quadIndex;
			// Each byte picks one of three glyph strips. A–N go to FONT_W1A, O–Z to FONT_W2A, and
			// digits and the listed punctuation to FONT_W3A. t1 is the glyph's start along the
			// strip, t0 its width and t2 its advance, each as a fraction of the strip length.
			for (int i = 0; i < s.Length; i++)
			{
				c_num = (byte) s[i];

				// The strip entries are read from cur_atlas with AtlasIndex1 indices, so the
				// current atlas must hold those strips.
				int iter = quadIndex * 4;
				bool space = false;

				// text
				if (c_num >= 0x41 && c_num <= 0x4e)
				{
					ui_index = (int) AtlasIndex1.FONT_W1A;
					c_num -= 0x41;
					t1 = (float) font_p1[c_num] / font_length1;
					t0 = (float) (font_o1[c_num] - font_p1[c_num]) / font_length1;
					t2 = t0 + ((float) font_a1[c_num] / font_length1);
					scale_return = scale * font_length1 / 133.0f;
				}
				else if (c_num >= 0x4f && c_num <= 0x5a)
				{
					ui_index = (int) AtlasIndex1.FONT_W2A;
					c_num -= 0x4f;
					t1 = (float) font_p2[c_num] / font_length2;
					t0 = (float) (font_o2[c_num] - font_p2[c_num]) / font_length2;
					t2 = t0 + ((float) (font_a2[c_num]) / font_length2);
					scale_return = scale * font_length2 / 133.0f;
				}
				else
				{
					// In the third strip, digits map to slots 0–9 and '!?-&,.+/' to slots 10–17.
					// Any other byte, including lowercase letters and space, writes no quad and
					// only advances by 0.021.
					ui_index = (int) AtlasIndex1.FONT_W3A;
					if (c_num == 0x21)
					{
						c_num = 10;
					}
					else if (c_num == 0x3f)
					{
						c_num = 11;
					}
					else if (c_num == 0x2d)
					{
						c_num = 12;
					}
					else if (c_num == 0x26)
					{
						c_num = 13;
					}
					else if (c_num == 0x2c)
					{
						c_num = 14;
					}
					else if (c_num == 0x2e)
					{
						c_num = 15;
					}
					else if (c_num == 0x2b)
					{
						c_num = 16;
					}
					else if (c_num == 0x2f)
					{
						c_num = 17;
					}
					else if (c_num >= 0x30 && c_num <= 0x39)
					{
						c_num = c_num - 48;  // 0x30 0  ~ 0x39 9
					}
					else
					{
						c_num = 0;
						space = true;
					}
					if (space)
					{
						t2 = 0.021f;
						scale_return = scale * font_length3 / 133.0f;
					}
					else
					{
						t1 = (float) font_p3[c_num] / font_length3;
						t0 = (float) (font_o3[c_num] - font_p3[c_num]) / font_length3;
						t2 = t0 + ((float) (font_a3[c_num]) / font_length3);
						scale_return = scale * font_length3 / 133.0f;
					}
				}
				if (!space)
				{
					vertices[iter].x = position.x;
					vertices[iter + 1].x = position.x;
					// Quad width is t0*scale_return*2, where scale_return = scale*strip
					// length/133; the quad's left edge is the pen position.
					vertices[iter + 2].x = position.x + t0 * scale_return * 2.0f;
					vertices[iter + 3].x = position.x + t0 * scale_return * 2.0f;

					vertices[iter].y = -position.y - scale;
					vertices[iter + 1].y = -position.y + scale;

					vertices[iter + 2].y = -position.y + scale;
					vertices[iter + 3].y = -position.y - scale;

					vertices[iter].z = vertices[iter + 1].z = vertices[iter + 2].z = vertices[iter + 3].z = z_offset;

					colors[iter] = colors[iter + 1] = colors[iter + 2] = colors[iter + 3] = c;

					// The UV x range runs from t1 to t1+t0 across the strip's UV width, so 'C'
					// (slot 2 of the first strip) samples only its own span.
					UVs[iter].x = cur_atlas.left_top[ui_index].x + t1 * (cur_atlas.right_bottom[ui_index].x - cur_atlas.left_top[ui_index].x);
					UVs[iter + 1].x = cur_atlas.left_top[ui_index].x + t1 * (cur_atlas.right_bottom[ui_index].x - cur_atlas.left_top[ui_index].x);
					UVs[iter + 2].x = cur_atlas.left_top[ui_index].x + (t1 + t0) * (cur_atlas.right_bottom[ui_index].x - cur_atlas.left_top[ui_index].x);
					UVs[iter + 3].x = cur_atlas.left_top[ui_index].x + (t1 + t0) * (cur_atlas.right_bottom[ui_index].x - cur_atlas.left_top[ui_index].x);
					UVs[iter + 2].y = cur_atlas.left_top[ui_index].y;
					UVs[iter + 3].y = cur_atlas.right_bottom[ui_index].y;
					UVs[iter].y = cur_atlas.right_bottom[ui_index].y;
					UVs[iter + 1].y = cur_atlas.left_top[ui_index].y;
		
					quadIndex++;
				}
				position.x += t2 * scale_return * 2.0f;
			}
			if (centered)
			{
				// Centering passes half the distance advanced, plus a quarter of scale in x, to
				// PreviousQuadsOffset for this title's quads only; y advance is 0, so only x
				// moves.
				PreviousQuadsOffset(org_quad_index, ((position - start_position + Vector2.right * (scale * 0.25f))) * 0.5f);
			}
		}
		public void DrawStringAlignLeft(string s, Vector2 position, float scale, Color c)
		{
			int c_num = 0;

			// Text is lowered by STRING_OFFSET*scale, and the (byte) cast below keeps every glyph
			// index within 0–255.
			position.y -= STRING_OFFSET * scale;
			for (int i = 0; i < s.Length; i++)
			{
				c_num = (byte) s[i];
				// Spaces write no quad, and neither do characters once the buffer holds
				// numTotalQuads; both still advance the pen, so overflow text is dropped silently.
				if (s[i] != ' ' && quadIndex < numTotalQuads)
				{
					int iter = quadIndex * 4;

					// The glyph's left edge is the pen plus offset.x*scale, and it is
					// text_width_height.x*scale*2 wide. Vertically it is centred on
					// position.y+offset.y*scale with half-height wh.y*scale, and y is negated for
					// the mesh.
					vertices[iter].x = position.x + cur_font.text_offset[c_num].x * scale;
					vertices[iter + 1].x = position.x + cur_font.text_offset[c_num].x * scale;
					vertices[iter + 2].x = position.x + cur_font.text_offset[c_num].x * scale + cur_font.text_width_height[c_num].x * scale * 2.0f;
					vertices[iter + 3].x = position.x + cur_font.text_offset[c_num].x * scale + cur_font.text_width_height[c_num].x * scale * 2.0f;

					vertices[iter].y = -(position.y + cur_font.text_offset[c_num].y * scale) - cur_font.text_width_height[c_num].y * scale;
					vertices[iter + 1].y = -(position.y + cur_font.text_offset[c_num].y * scale) + cur_font.text_width_height[c_num].y * scale;
					vertices[iter + 2].y = -(position.y + cur_font.text_offset[c_num].y * scale) + cur_font.text_width_height[c_num].y * scale;
					vertices[iter + 3].y = -(position.y + cur_font.text_offset[c_num].y * scale) - cur_font.text_width_height[c_num].y * scale;

					vertices[iter].z = vertices[iter + 1].z = vertices[iter + 2].z = vertices[iter + 3].z = z_offset;

					colors[iter] = colors[iter + 1] = colors[iter + 2] = colors[iter + 3] = c;

					// Corner 0 is bottom-left, 1 top-left, 2 top-right and 3 bottom-right, and the
					// UVs follow the same order.
					UVs[iter].x = cur_font.text_left_top[c_num].x;
					UVs[iter + 1].x = cur_font.text_left_top[c_num].x;
					UVs[iter + 2].x = cur_font.text_right_bottom[c_num].x;
					UVs[iter + 3].x = cur_font.text_right_bottom[c_num].x;
					UVs[iter + 2].y = cur_font.text_left_top[c_num].y;
					UVs[iter + 3].y = cur_font.text_right_bottom[c_num].y;
					UVs[iter].y = cur_font.text_right_bottom[c_num].y;
					UVs[iter + 1].y = cur_font.text_left_top[c_num].y;

					quadIndex++;
				}
				position.x += cur_font.text_advance[c_num] * scale * 2.0f;
			}
		}

		public void DrawStringAlignRight(string s, Vector2 position, float scale, Color c)
		{
			int c_num = 0;

			position.y -= STRING_OFFSET * scale;
			// A first pass walks the pen back by the string's full advance, so the text ends at
			// the given x.
			for (int i = 0; i < s.Length; i++)
			{
				c_num = s[i];
				position.x -= cur_font.text_advance[c_num] * scale * 2.0f;
			}
			for (int i = 0; i < s.Length; i++)
			{
				c_num = s[i];

				if (s[i] != ' ' && quadIndex < numTotalQuads)
				{
					int iter = quadIndex * 4;

					vertices[iter].x = position.x + cur_font.text_offset[c_num].x * scale;
					vertices[iter + 1].x = position.x + cur_font.text_offset[c_num].x * scale;
					vertices[iter + 2].x = position.x + cur_font.text_offset[c_num].x * scale + cur_font.text_width_height[c_num].x * scale * 2.0f;
					vertices[iter + 3].x = position.x + cur_font.text_offset[c_num].x * scale + cur_font.text_width_height[c_num].x * scale * 2.0f;

					vertices[iter].y = -(position.y + cur_font.text_offset[c_num].y * scale) - cur_font.text_width_height[c_num].y * scale;
					vertices[iter + 1].y = -(position.y + cur_font.text_offset[c_num].y * scale) + cur_font.text_width_height[c_num].y * scale;
					vertices[iter + 2].y = -(position.y + cur_font.text_offset[c_num].y * scale) + cur_font.text_width_height[c_num].y * scale;
					vertices[iter + 3].y = -(position.y + cur_font.text_offset[c_num].y * scale) - cur_font.text_width_height[c_num].y * scale;

					vertices[iter].z = vertices[iter + 1].z = vertices[iter + 2].z = vertices[iter + 3].z = z_offset;

					colors[iter] = colors[iter + 1] = colors[iter + 2] = colors[iter + 3] = c;

					UVs[iter].x = cur_font.text_left_top[c_num].x;
					UVs[iter + 1].x = cur_font.text_left_top[c_num].x;
					UVs[iter + 2].x = cur_font.text_right_bottom[c_num].x;
					UVs[iter + 3].x = cur_font.text_right_bottom[c_num].x;
					UVs[iter + 2].y = cur_font.text_left_top[c_num].y;
					UVs[iter + 3].y = cur_font.text_right_bottom[c_num].y;
					UVs[iter].y = cur_font.text_right_bottom[c_num].y;
					UVs[iter + 1].y = cur_font.text_left_top[c_num].y;

					quadIndex++;
				}
				position.x += cur_font.text_advance[c_num] * scale * 2.0f;
			}
		}

		public void DrawStringAlignCenter(string s, Vector2 position, float scale, Color c)
		{
			int c_num = 0;

			position.y -= STRING_OFFSET * scale;
			// The pen walks back by half the total advance, without the *2 used when drawing. For
			// example, two glyphs of advance 0.5 at scale 10 span 20 units, so the text starts 10
			// to the left.
			for (int i = 0; i < s.Length; i++)
			{
				c_num = s[i];
				position.x -= cur_font.text_advance[c_num] * scale;
			}
			for (int i = 0; i < s.Length; i++)
			{
				c_num = s[i];

				if (s[i] != ' ' && quadIndex < numTotalQuads)
				{
					int iter = quadIndex * 4;

					vertices[iter].x = position.x + cur_font.text_offset[c_num].x * scale;
					vertices[iter + 1].x = position.x + cur_font.text_offset[c_num].x * scale;
					vertices[iter + 2].x = position.x + cur_font.text_offset[c_num].x * scale + cur_font.text_width_height[c_num].x * scale * 2.0f;
					vertices[iter + 3].x = position.x + cur_font.text_offset[c_num].x * scale + cur_font.text_width_height[c_num].x * scale * 2.0f;

					vertices[iter].y = -(position.y + cur_font.text_offset[c_num].y * scale) - cur_font.text_width_height[c_num].y * scale;
					vertices[iter + 1].y = -(position.y + cur_font.text_offset[c_num].y * scale) + cur_font.text_width_height[c_num].y * scale;
					vertices[iter + 2].y = -(position.y + cur_font.text_offset[c_num].y * scale) + cur_font.text_width_height[c_num].y * scale;
					vertices[iter + 3].y = -(position.y + cur_font.text_offset[c_num].y * scale) - cur_font.text_width_height[c_num].y * scale;

					vertices[iter].z = vertices[iter + 1].z = vertices[iter + 2].z = vertices[iter + 3].z = z_offset;

					colors[iter] = colors[iter + 1] = colors[iter + 2] = colors[iter + 3] = c;

					UVs[iter].x = cur_font.text_left_top[c_num].x;
					UVs[iter + 1].x = cur_font.text_left_top[c_num].x;
					UVs[iter + 2].x = cur_font.text_right_bottom[c_num].x;
					UVs[iter + 3].x = cur_font.text_right_bottom[c_num].x;
					UVs[iter + 2].y = cur_font.text_left_top[c_num].y;
					UVs[iter + 3].y = cur_font.text_right_bottom[c_num].y;
					UVs[iter].y = cur_font.text_right_bottom[c_num].y;
					UVs[iter + 1].y = cur_font.text_left_top[c_num].y;

					quadIndex++;
				}
				position.x += cur_font.text_advance[c_num] * scale * 2.0f;
			}
		}
		
    public void DrawSpriteRotated(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index)
		{
			// Scale is relative: it is multiplied by the sprite's atlas size and then used as
			// half-width and half-height.
			scale.x *= cur_atlas.sprite_size[tex_index].x;
			scale.y *= cur_atlas.sprite_size[tex_index].y;

			if (quadIndex < numTotalQuads)
			{
				float rot_sin = Mathf.Sin(rotation);
				float rot_cos = Mathf.Cos(rotation);
				int iter = quadIndex * 4;

				// The corners are the half-extents rotated by rotation radians in the game's
				// y-down space, then y is negated. At rotation 0 they reduce to position ± scale.
				vertices[iter].x = position.x - rot_cos * scale.x - rot_sin * scale.y;
				vertices[iter + 1].x = position.x - rot_cos * scale.x + rot_sin * scale.y;
				vertices[iter + 2].x = position.x + rot_cos * scale.x + rot_sin * scale.y;
				vertices[iter + 3].x = position.x + rot_cos * scale.x - rot_sin * scale.y;

				vertices[iter].y = -position.y - rot_cos * scale.y + rot_sin * scale.x;
				vertices[iter + 1].y = -position.y + rot_cos * scale.y + rot_sin * scale.x;
				vertices[iter + 2].y = -position.y + rot_cos * scale.y - rot_sin * scale.x;
				vertices[iter + 3].y = -position.y - rot_cos * scale.y - rot_sin * scale.x;

				vertices[iter].z = vertices[iter + 1].z = vertices[iter + 2].z = vertices[iter + 3].z = z_offset;

				colors[iter] = colors[iter + 1] = colors[iter + 2] = colors[iter + 3] = c;

				UVs[iter].x = cur_atlas.left_top[tex_index].x;
				UVs[iter + 1].x = cur_atlas.left_top[tex_index].x;
				UVs[iter + 2].x = cur_atlas.right_bottom[tex_index].x;
        UVs[iter + 3].x = cur_atlas.right_bottom[tex_index].x;
        UVs[iter + 2].y = cur_atlas.left_top[tex_index].y;
        UVs[iter + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[iter].y = cur_atlas.right_bottom[tex_index].y;
				UVs[iter + 1].y = cur_atlas.left_top[tex_index].y;

				quadIndex++;
			}
		}

		/// <summary>
		/// Same as the overload above, but flip swaps the left and right UV x, mirroring the sprite
		/// horizontally.
		/// </summary>
		public void DrawSpriteRotated(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, bool flip)
		{
			scale.x *= cur_atlas.sprite_size[tex_index].x;
			scale.y *= cur_atlas.sprite_size[tex_index].y;

			if (quadIndex < numTotalQuads)
			{
				float rot_sin = Mathf.Sin(rotation);
				float rot_cos = Mathf.Cos(rotation);
				int iter = quadIndex * 4;

				vertices[iter].x = position.x - rot_cos * scale.x - rot_sin * scale.y;
				vertices[iter + 1].x = position.x - rot_cos * scale.x + rot_sin * scale.y;
				vertices[iter + 2].x = position.x + rot_cos * scale.x + rot_sin * scale.y;
				vertices[iter + 3].x = position.x + rot_cos * scale.x - rot_sin * scale.y;

				vertices[iter].y = -position.y - rot_cos * scale.y + rot_sin * scale.x;
				vertices[iter + 1].y = -position.y + rot_cos * scale.y + rot_sin * scale.x;
				vertices[iter + 2].y = -position.y + rot_cos * scale.y - rot_sin * scale.x;
				vertices[iter + 3].y = -position.y - rot_cos * scale.y - rot_sin * scale.x;

				vertices[iter].z = vertices[iter + 1].z = vertices[iter + 2].z = vertices[iter + 3].z = z_offset;

				colors[iter] = colors[iter + 1] = colors[iter + 2] = colors[iter + 3] = c;

				// Only the horizontal UVs are swapped; the vertical UVs are the same in both
				// cases.
				if (flip)
				{
					UVs[iter + 2].x = cur_atlas.left_top[tex_index].x;
					UVs[iter + 3].x = cur_atlas.left_top[tex_index].x;
					UVs[iter].x = cur_atlas.right_bottom[tex_index].x;
					UVs[iter + 1].x = cur_atlas.right_bottom[tex_index].x;
				}
				else
				{
					UVs[iter].x = cur_atlas.left_top[tex_index].x;
					UVs[iter + 1].x = cur_atlas.left_top[tex_index].x;
					UVs[iter + 2].x = cur_atlas.right_bottom[tex_index].x;
					UVs[iter + 3].x = cur_atlas.right_bottom[tex_index].x;
				}
				UVs[iter + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[iter + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[iter].y = cur_atlas.right_bottom[tex_index].y;
				UVs[iter + 1].y = cur_atlas.left_top[tex_index].y;

				quadIndex++;
			}
		}
	}
}
