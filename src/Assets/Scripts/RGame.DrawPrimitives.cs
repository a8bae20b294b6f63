using UnityEngine;

namespace Ralvelia
{
	// Drawing primitives: quads written at quadIndex into the current layer (see StartDrawing).
	// Positions are game or UI units, y down; vertices store -y. "Quad" sizes are half extents,
	// "Sprite" sizes are multiples of the atlas entry's sprite_size, "UI" ones take the alpha apart.
	public partial class RGame
	{
		static readonly Vector2[] FULL_UV = { new Vector2(0f, 1f), Vector2.zero, new Vector2(1f, 0f), Vector2.one };

		// p0..p3 get the (left, bottom), (left, top), (right, top), (right, bottom) corners of the uv rect lt..rb
		void PutQuad(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, Color c, Vector2 lt, Vector2 rb)
		{
			// PutQuad does no capacity check; every caller here checks numTotalQuads first. Each
			// quad owns four consecutive vertex, colour and uv slots.
			int index = quadIndex * 4;

			// y is negated so that game units with y down become mesh space with y up.
			vertices[index] = new Vector3(p0.x, -p0.y, z_offset);
			vertices[index + 1] = new Vector3(p1.x, -p1.y, z_offset);
			vertices[index + 2] = new Vector3(p2.x, -p2.y, z_offset);
			vertices[index + 3] = new Vector3(p3.x, -p3.y, z_offset);

			colors[index] = colors[index + 1] = colors[index + 2] = colors[index + 3] = c;

			UVs[index] = new Vector2(lt.x, rb.y);
			UVs[index + 1] = lt;
			UVs[index + 2] = new Vector2(rb.x, lt.y);
			UVs[index + 3] = rb;

			quadIndex++;
		}

		void PutRect(float left, float top, float right, float bottom, Color c, Vector2 lt, Vector2 rb)
		{
			PutQuad(new Vector2(left, bottom), new Vector2(left, top), new Vector2(right, top), new Vector2(right, bottom), c, lt, rb);
		}

		// w, h: half extents before rotation
		void PutBox(Vector2 position, float w, float h, float rotation, Color c, int tex_index, bool flip)
		{
			// When the buffer is full, the quad is dropped with no error.
			if (quadIndex < numTotalQuads)
			{
				float sine = Mathf.Sin(rotation);
				float cose = Mathf.Cos(rotation);
				// a and b are the half-width and half-height axes turned by rotation.
				Vector2 a = new Vector2(cose * w, sine * w);
				Vector2 b = new Vector2(-sine * h, cose * h);
				Vector2 lt = cur_atlas.left_top[tex_index];
				Vector2 rb = cur_atlas.right_bottom[tex_index];
				// Swapping the u edges mirrors the texture left to right.
				if (flip)
				{
					float u = lt.x;
					lt.x = rb.x;
					rb.x = u;
				}
				// Example: rotation 0, w 2, h 1 and position (10, 5) give corners (8, 6), (8, 4),
				// (12, 4), (12, 6).
				PutQuad(position - a + b, position - a - b, position + a - b, position + a + b, c, lt, rb);
			}
		}

		public void DrawQuadUI(Vector2 position, float w, float h, Color c, float alpha, int tex_index = 0)
		{
			c.a = alpha;
			PutBox(position, w, h, 0f, c, tex_index, false);
		}

		public void DrawQuadUIRotated(Vector2 position, float w, float h, float rotation, Color c, float alpha, int tex_index)
		{
			c.a = alpha;
			PutBox(position, w, h, rotation, c, tex_index, false);
		}

		public void DrawQuadUIRotatedFlip(Vector2 position, float w, float h, float rotation, Color c, float alpha, int tex_index)
		{
			c.a = alpha;
			PutBox(position, w, h, rotation, c, tex_index, true);
		}

		public void DrawQuadUIRotatedMaybeFlip(Vector2 position, float w, float h, float rotation, Color c, float alpha, int tex_index, bool flip = false)
		{
			c.a = alpha;
			PutBox(position, w, h, rotation, c, tex_index, flip);
		}

		public void DrawQuadRotated(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, bool flip)
		{
			PutBox(position, scale.x, scale.y, rotation, c, tex_index, flip);
		}

		public void DrawSpriteUI(Vector2 position, float sx, float sy, Color c, float alpha, int tex_index)
		{
			c.a = alpha;
			PutBox(position, sx * cur_atlas.sprite_size[tex_index].x, sy * cur_atlas.sprite_size[tex_index].y, 0f, c, tex_index, false);
		}

		public void DrawSpriteUIRotated(Vector2 position, float sx, float sy, float rotation, Color c, float alpha, int tex_index)
		{
			c.a = alpha;
			PutBox(position, sx * cur_atlas.sprite_size[tex_index].x, sy * cur_atlas.sprite_size[tex_index].y, rotation, c, tex_index, false);
		}

		public void DrawSpriteUIFlip(Vector2 position, float sx, float sy, Color c, float alpha, int tex_index)
		{
			c.a = alpha;
			PutBox(position, sx * cur_atlas.sprite_size[tex_index].x, sy * cur_atlas.sprite_size[tex_index].y, 0f, c, tex_index, true);
		}

		// Bottom-centre pivot: sways and stretches from its base, centred on position when upright.
		public void DrawSpriteRotatedOffset2(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, bool flip)
		{
			if (quadIndex < numTotalQuads)
			{
				scale.x *= cur_atlas.sprite_size[tex_index].x;
				scale.y *= cur_atlas.sprite_size[tex_index].y;
				float sine = Mathf.Sin(rotation);
				float cose = Mathf.Cos(rotation);
				Vector2 pivot = position + Vector2.up * scale.y;
				Vector2 a = new Vector2(cose * scale.x, sine * scale.x);
				// b spans the full height, so the sprite reaches 2 * scale.y from the pivot. For
				// example, upright with a scaled half height of 1, the pivot sits 1 below position
				// and the top sits 1 above it.
				Vector2 b = new Vector2(-sine * scale.y * 2f, cose * scale.y * 2f);
				Vector2 lt = cur_atlas.left_top[tex_index];
				Vector2 rb = cur_atlas.right_bottom[tex_index];
				if (flip)
				{
					float u = lt.x;
					lt.x = rb.x;
					rb.x = u;
				}
				PutQuad(pivot - a, pivot - a - b, pivot + a - b, pivot + a, c, lt, rb);
			}
		}

		// Three quads: end caps w wide from the texture's halves, a middle middle_w long from its centre column.
		public void DrawQuadBarHorizontal(Vector2 position, float w, float h, float middle_w, Color c, int tex_index)
		{
			// Needs more than three free quads, or none of the three is drawn.
			if (quadIndex < numTotalQuads - 3)
			{
				Vector2 lt = cur_atlas.left_top[tex_index];
				Vector2 rb = cur_atlas.right_bottom[tex_index];
				float mid_u = (lt.x + rb.x) * 0.5f;
				float x0 = position.x - middle_w * 0.5f;
				float x1 = position.x + middle_w * 0.5f;
				float top = position.y - h;
				float bottom = position.y + h;

				PutRect(x0 - w, top, x0, bottom, c, lt, new Vector2(mid_u, rb.y));
				// The middle uses the same u column at both of its ends, so stretching it repeats
				// that column instead of smearing the caps. Example: position.x 0, middle_w 10 and
				// w 2 put the caps over -7..-5 and 5..7.
				PutRect(x0, top, x1, bottom, c, new Vector2(mid_u, lt.y), new Vector2(mid_u, rb.y));
				PutRect(x1, top, x1 + w, bottom, c, new Vector2(mid_u, lt.y), rb);
			}
		}

		public void DrawQuadBarVertical(Vector2 position, float w, float h, float middle_h, Color c, int tex_index)
		{
			if (quadIndex < numTotalQuads - 3)
			{
				Vector2 lt = cur_atlas.left_top[tex_index];
				Vector2 rb = cur_atlas.right_bottom[tex_index];
				float mid_v = (lt.y + rb.y) * 0.5f;
				float y0 = position.y - middle_h * 0.5f;
				float y1 = position.y + middle_h * 0.5f;
				float left = position.x - w;
				float right = position.x + w;

				PutRect(left, y0 - h, right, y0, c, lt, new Vector2(rb.x, mid_v));
				PutRect(left, y0, right, y1, c, new Vector2(lt.x, mid_v), new Vector2(rb.x, mid_v));
				PutRect(left, y1, right, y1 + h, c, new Vector2(lt.x, mid_v), rb);
			}
		}

		// sx, sy scale the caps by the sprite; w is the middle's length in sprite widths
		public void DrawSpriteBarHorizontal(Vector2 position, float sx, float sy, float w, Color c, int tex_index)
		{
			Vector2 sz = cur_atlas.sprite_size[tex_index];
			// sx * sz.x is each cap's full width, sy * sz.y the bar's half height, and w * sz.x
			// the middle's full length.
			DrawQuadBarHorizontal(position, sx * sz.x, sy * sz.y, w * sz.x, c, tex_index);
		}

		// Whole-texture layers: uv[0..3] go to the top-left, bottom-left, bottom-right and top-right corners.
		public void DrawTileUV(Vector2 position, float w, float h, Color c, float alpha, Vector2[] uv)
		{
			c.a = alpha;
			Vector2[] v = { new Vector2(position.x - w, position.y - h), new Vector2(position.x - w, position.y + h), new Vector2(position.x + w, position.y + h), new Vector2(position.x + w, position.y - h) };
			DrawTile4(v, new Color[] { c, c, c, c }, uv);
		}

		public void DrawTileFull(Vector2 position, float w, float h, Color c, float alpha)
		{
			DrawTileUV(position, w, h, c, alpha, FULL_UV);
		}

		// The polys as stored, on a whole-texture layer.
		public void DrawRenderGeometryRaw(RenderGeometry rg)
		{
			Vector2[] v = new Vector2[4];
			Vector2[] uv = new Vector2[4];
			Color[] c = new Color[4];

			// Poly data holds four entries per poly whether or not poly_quad is set. The three
			// scratch arrays are reused for every poly.
			for (int i = 0; i < rg.num_polys; i++)
			{
				System.Array.Copy(rg.poly_verts, i * 4, v, 0, 4);
				System.Array.Copy(rg.poly_uvs, i * 4, uv, 0, 4);
				System.Array.Copy(rg.poly_colors, i * 4, c, 0, 4);
				if (rg.poly_quad[i])
				{
					DrawTile4(v, c, uv);
				}
				else
				{
					DrawTile3(v, c, uv);
				}
			}
		}

		public void DrawRGEdges(RenderGeometry rg)
		{
			for (int i = 0; i < rg.num_edges; i++)
			{
				EdgeGeometry e = rg.edges[i];
				DrawLineStripTiled(e.num_verts, e.position, e.corner, e.corner2, e.uv_tiles, e.color);
			}
		}

		public void DrawPolyOutlineLoop(Vector2[] verts, Color c, float thickness, int tex_index = 0)
		{
			for (int i = 0; i < verts.Length; i++)
			{
				// The modulo joins the last vertex back to the first. An empty array draws
				// nothing.
				DrawQuadLine(verts[i], verts[(i + 1) % verts.Length], thickness, c, tex_index);
			}
		}

		public void DrawPolyOutlinePairs(Vector2[] verts, Color c, float thickness)
		{
			// A trailing odd vertex has no partner and is skipped.
			for (int i = 0; i + 1 < verts.Length; i += 2)
			{
				DrawQuadLine(verts[i], verts[i + 1], thickness, c, 0);
			}
		}

		// DrawLineStripArrow shaded by the colours along it, its corners scaled by width (the aim arrow growing in).
		public void DrawLineStripArrow2(int count, Vector2[] position, Vector2[] corner, Color[] c, float width, int tex_index)
		{
			if (quadIndex >= numTotalQuads - count)
			{
				return;
			}

			for (int i = 0; i < count; i++)
			{
				// Scaling makes new vectors, so the caller's arrays are only read, unlike in
				// DrawLineStripArrow. position, corner and c need count + 1 entries.
				Vector2 c0 = corner[i] * width;
				Vector2 c1 = corner[i + 1] * width;
				Vector2 end = position[i + 1];
				int tex = tex_index;
				if (i == count - 1)
				{
					// arrow head
					c0 *= 2f;
					c1 *= 2f;
					tex = 60;
					// The head's end sits 2 units from position[i] along the segment, whatever the
					// segment's length.
					end = position[i] + (position[i + 1] - position[i]).normalized * 2f;
				}
				// corners and uvs as DrawLineStripArrow: the end takes the texture's left edge
				Vector2 lt = cur_atlas.left_top[tex];
				Vector2 rb = cur_atlas.right_bottom[tex];
				PutQuad(end + c1, end - c1, position[i] - c0, position[i] + c0, c[i + 1], new Vector2(lt.x, rb.y), new Vector2(rb.x, lt.y));
				// PutQuad has already advanced quadIndex, so quadIndex * 4 - 2 and - 1 are this
				// quad's vertices 2 and 3, the position[i] end. They take c[i] while the far end
				// keeps c[i + 1], which shades each segment between the colours of its two points.
				colors[quadIndex * 4 - 2] = colors[quadIndex * 4 - 1] = c[i];
			}
		}

		// A tail: segments steps of stretch along the directions dir[], thickness to each side,
		// the whole texture laid along it from the base. Returns the tip.
		public Vector2 DrawFullTailStrip2(int segments, Vector2 pos, Vector2[] dir, float thickness, float stretch, Color c, int tex_index)
		{
			// The loop runs even without room, so the returned tip is correct whether or not the
			// quads fit.
			bool room = quadIndex < numTotalQuads - segments;
			Vector2 lt = cur_atlas.left_top[tex_index];
			Vector2 rb = cur_atlas.right_bottom[tex_index];
			// Each segment takes an equal slice of the texture's u range. dir needs segments
			// entries. dir[0] is read even when segments is 0, and then pos is returned.
			float du = (rb.x - lt.x) / segments;
			Vector2 p0 = pos;
			Vector2 n0 = new Vector2(dir[0].y, -dir[0].x).normalized * thickness;

			for (int i = 0; i < segments; i++)
			{
				Vector2 p1 = p0 + dir[i] * stretch;
				// Each joint's normal comes from the sum of the two directions meeting there, so
				// neighbouring segments share one edge along the bisector. For example, dirs (1,
				// 0) and (0, 1) give a joint normal along (1, -1). The last end uses its own
				// direction.
				Vector2 d = (i < segments - 1) ? dir[i] + dir[i + 1] : dir[i];
				Vector2 n1 = new Vector2(d.y, -d.x).normalized * thickness;
				if (room)
				{
					PutQuad(p0 - n0, p0 + n0, p1 + n1, p1 - n1, c, new Vector2(lt.x + du * i, lt.y), new Vector2(lt.x + du * (i + 1), rb.y));
				}
				p0 = p1;
				n0 = n1;
			}
			return p0;
		}

		// Changing what was drawn since quad start. Offset takes the offset off (DrawTitle centres by half its width, the map takes its scroll off).
		public void PreviousQuadsOffset(int start, Vector2 offset)
		{
			for (int i = start * 4; i < quadIndex * 4; i++)
			{
				vertices[i].x -= offset.x;
				// Stored y is negated, so adding offset.y here subtracts it in game units.
				vertices[i].y += offset.y;
			}
		}

		public void PreviousQuadsScale(int start, Vector2 center, float scale)
		{
			for (int i = start * 4; i < quadIndex * 4; i++)
			{
				vertices[i].x = center.x + (vertices[i].x - center.x) * scale;
				// The centre's stored y is -center.y.
				vertices[i].y = -center.y + (vertices[i].y + center.y) * scale;
			}
		}

		public void PreviousQuadsModify(int start, Vector2 center, float rotation, float scale, float alpha)
		{
			// Scale is folded into the sine and cosine, so one pass rotates and scales around
			// center. alpha multiplies whatever alpha each vertex already has.
			float sine = Mathf.Sin(rotation) * scale;
			float cose = Mathf.Cos(rotation) * scale;
			for (int i = start * 4; i < quadIndex * 4; i++)
			{
				float x = vertices[i].x - center.x;
				float y = vertices[i].y + center.y;
				vertices[i].x = center.x + x * cose + y * sine;
				vertices[i].y = -center.y - x * sine + y * cose;
				colors[i].a *= alpha;
			}
		}
	}
}
