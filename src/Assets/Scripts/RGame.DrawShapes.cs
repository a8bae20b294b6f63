/*
 * Appends coloured, textured quads to a mesh buffer shared across the partial RGame class. Each
 * draw call writes four consecutive entries of vertices, colors and UVs starting at quadIndex*4,
 * then advances quadIndex, so quads land in call order. Before writing, every method compares
 * quadIndex with numTotalQuads and draws nothing when too few slots remain. Input coordinates are
 * taken with y growing downward: every vertex stores -position.y, while x is kept. UVs come from
 * cur_atlas.left_top and right_bottom at tex_index and depth from z_offset, so both must be set
 * before drawing; arcs put angle 0 on +y and move toward +x as the angle grows.
 */
using UnityEngine;

using System;

namespace Ralvelia
{
	public partial class RGame
	{
		/// <summary>
		/// Builds a nine-slice frame of nine quads centred on position: a middle_w × middle_h
		/// centre surrounded by border cells w wide and h high. The texture region is split at its
		/// midpoint. Each corner maps one quarter, each edge stretches the single midpoint row or
		/// column, and the centre samples only the midpoint point.
		/// </summary>
		public void DrawFrameFullCenter(Vector2 position, float w, float h, float middle_w, float middle_h, Color c, int tex_index)
		{
			// Shifting by half the centre size centres the frame. Example: position (100,50),
			// middle 20×10, w=h=4 gives (90,45), so the centre spans x 90..110 and vertex y
			// -55..-45, and the whole frame spans x 86..114 and vertex y -59..-41.
			position.x -= middle_w * 0.5f;
			position.y -= middle_h * 0.5f;

			// Writes only when quadIndex < numTotalQuads-9; otherwise nothing is written, so a
			// frame is never partly drawn.
			if(quadIndex < numTotalQuads-9)
			{
				// bottom left

				int index = quadIndex * 4;
				
				// Vertex order in all nine cells: index is low x/low y, index+1 low x/high y,
				// index+2 high x/high y, index+3 high x/low y. This row spans vertex y -position.y
				// to -position.y+h, which is above the centre in vertex space (smaller input y).
				vertices[index].x = position.x - w;
				vertices[index+1].x = position.x - w;
				vertices[index+2].x = position.x;
				vertices[index+3].x = position.x;
				
				vertices[index].y = -position.y;
				vertices[index+1].y = -position.y + h;
				vertices[index+2].y = -position.y + h;
				vertices[index+3].y = -position.y;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				// The left column takes u from left_top.x to the region's horizontal midpoint.
				// Throughout the frame, higher vertex y maps toward left_top.y.
				UVs[index].x = UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+3].x = UVs[index+2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				
				UVs[index].y =UVs[index+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[index+1].y =UVs[index+2].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;

				// bottom middle
				index = quadIndex * 4;
				
				vertices[index].x = position.x;
				vertices[index+1].x = position.x;
				vertices[index+2].x = position.x + middle_w;
				vertices[index+3].x = position.x + middle_w;
				
				vertices[index].y = -position.y;
				vertices[index+1].y = -position.y + h;
				vertices[index+2].y = -position.y + h;
				vertices[index+3].y = -position.y;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				// The middle column collapses u to the midpoint, so this edge stretches one texel
				// column instead of repeating the texture.
				UVs[index+3].x = UVs[index+2].x = UVs[index+1].x = UVs[index].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				
				UVs[index].y = UVs[index+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[index+1].y =UVs[index+2].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
				
				// bottom right
				index = quadIndex * 4;
				
				vertices[index].x = position.x + middle_w;
				vertices[index+1].x = position.x + middle_w;
				vertices[index+2].x = position.x + middle_w + w;
				vertices[index+3].x = position.x + middle_w + w;
				
				vertices[index].y = -position.y;
				vertices[index+1].y = -position.y + h;
				vertices[index+2].y = -position.y + h;
				vertices[index+3].y = -position.y;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				// The right column takes u from the midpoint to right_bottom.x, mirroring the left
				// column.
				UVs[index+2].x = UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index].x = UVs[index+1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				
				UVs[index].y = UVs[index+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[index+1].y =UVs[index+2].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
				
				
				// middle left
				index = quadIndex * 4;
				
				vertices[index].x = position.x - w;
				vertices[index+1].x = position.x - w;
				vertices[index+2].x = position.x;
				vertices[index+3].x = position.x;
				
				// The middle row spans vertex y -position.y-middle_h to -position.y, sharing its
				// edges exactly with the rows above and below.
				vertices[index].y = -position.y-middle_h;
				vertices[index+1].y = -position.y;
				vertices[index+2].y = -position.y;
				vertices[index+3].y = -position.y-middle_h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				UVs[index].x = UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+3].x = UVs[index+2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				
				// The middle row collapses v to the midpoint, so the side cells stretch a single
				// texel row.
				UVs[index].y =UVs[index+3].y = UVs[index+1].y =UVs[index+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				
				quadIndex++;
				
				// middle center
				index = quadIndex * 4;
				
				vertices[index].x = position.x;
				vertices[index+1].x = position.x;
				vertices[index+2].x = position.x + middle_w;
				vertices[index+3].x = position.x + middle_w;
				
				vertices[index].y = -position.y-middle_h;
				vertices[index+1].y = -position.y;
				vertices[index+2].y = -position.y;
				vertices[index+3].y = -position.y-middle_h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				UVs[index+3].x = UVs[index+2].x = UVs[index+1].x = UVs[index].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				
				UVs[index].y = UVs[index+3].y = UVs[index+1].y =UVs[index+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				
				quadIndex++;
				
				// middle right
				index = quadIndex * 4;
				
				vertices[index].x = position.x + middle_w;
				vertices[index+1].x = position.x + middle_w;
				vertices[index+2].x = position.x + middle_w + w;
				vertices[index+3].x = position.x + middle_w + w;
				
				vertices[index].y = -position.y-middle_h;
				vertices[index+1].y = -position.y;
				vertices[index+2].y = -position.y;
				vertices[index+3].y = -position.y-middle_h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				UVs[index+2].x = UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index].x = UVs[index+1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				
				UVs[index].y = UVs[index+3].y = UVs[index+1].y =UVs[index+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				
				quadIndex++;
				
				
				// topleft
				index = quadIndex * 4;
				
				vertices[index].x = position.x - w;
				vertices[index+1].x = position.x - w;
				vertices[index+2].x = position.x;
				vertices[index+3].x = position.x;
				
				// This row lies below the centre in vertex space, from -position.y-middle_h-h to
				// -position.y-middle_h, and its lower vertices take right_bottom.y.
				vertices[index].y = -position.y-middle_h-h;
				vertices[index+1].y = -position.y-middle_h;
				vertices[index+2].y = -position.y-middle_h;
				vertices[index+3].y = -position.y-middle_h-h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				UVs[index].x = UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+3].x = UVs[index+2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				
				UVs[index+1].y =UVs[index+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[index].y =UVs[index+3].y = cur_atlas.right_bottom[tex_index].y;
				
				quadIndex++;
				
				// top middle
				index = quadIndex * 4;
				
				vertices[index].x = position.x;
				vertices[index+1].x = position.x;
				vertices[index+2].x = position.x + middle_w;
				vertices[index+3].x = position.x + middle_w;
				
				vertices[index].y = -position.y-middle_h-h;
				vertices[index+1].y = -position.y-middle_h;
				vertices[index+2].y = -position.y-middle_h;
				vertices[index+3].y = -position.y-middle_h-h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				UVs[index+3].x = UVs[index+2].x = UVs[index+1].x = UVs[index].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				
				UVs[index+1].y =UVs[index+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[index].y =UVs[index+3].y = cur_atlas.right_bottom[tex_index].y;
				
				quadIndex++;
				
				// topright
				index = quadIndex * 4;
				
				vertices[index].x = position.x + middle_w;
				vertices[index+1].x = position.x + middle_w;
				vertices[index+2].x = position.x + middle_w + w;
				vertices[index+3].x = position.x + middle_w + w;
				
				vertices[index].y = -position.y-middle_h-h;
				vertices[index+1].y = -position.y-middle_h;
				vertices[index+2].y = -position.y-middle_h;
				vertices[index+3].y = -position.y-middle_h-h;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				UVs[index+2].x = UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index].x = UVs[index+1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				
				UVs[index+1].y =UVs[index+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[index].y =UVs[index+3].y = cur_atlas.right_bottom[tex_index].y;
				
				quadIndex++;
			}
		}

		/// <summary>
		/// Draws a ring arc from angle a1 to a2 (radians) as a chain of quads. Each quad is
		/// ARC_SEGMENT wide, except the last, which is clamped to end exactly at a2. The band runs
		/// from radius-thickness to radius+thickness, so it is 2*thickness wide: radius 10 and
		/// thickness 2 give 8..12.
		/// </summary>
		public void DrawArc(Vector2 position, float radius, float a1, float a2, float thickness, Color c, int tex_index)
		{
			float a;
			float b;
			float sine, sine2;
			float cose, cose2;
			bool end = false;
			int index = 0;

			float inner = radius - thickness;
			float outer = radius + thickness;

			b= a1;
			sine2 = Mathf.Sin(b);
			cose2 = Mathf.Cos(b);

			// Returns unless more than 20 slots remain; the check does not depend on the arc's
			// length.
			if(quadIndex >= numTotalQuads-20)
			{
				return;
			}

			// A do-while emits at least one quad. If a2 <= a1, the first step clamps b to a2 and a
			// single quad spans a1 to a2.
			do
			{
				a = b;
				b += ARC_SEGMENT;
				if(b>=a2)
				{
					b=a2;
					end = true;
				}

				// The previous end angle's sine and cosine become this quad's start. Each step
				// therefore costs one Sin/Cos pair, and neighbouring quads share exactly the same
				// edge vertices.
				sine = sine2;
				cose = cose2;
				sine2 = Mathf.Sin(b);
				cose2 = Mathf.Cos(b);

				index = quadIndex * 4;
						
				// index+3 and index+2 are the outer and inner points at the start angle; index+1
				// and index are the inner and outer points at the end angle.
				vertices[index+3].x = position.x+ sine*outer;
				vertices[index+3].y = -position.y + cose*outer;

				vertices[index+2].x = position.x+ sine*inner;
				vertices[index+2].y = -position.y + cose*inner;

				vertices[index+1].x = position.x+ sine2*inner;
				vertices[index+1].y = -position.y + cose2*inner;

				vertices[index].x = position.x+ sine2*outer;
				vertices[index].y = -position.y + cose2*outer;

				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				// The whole texture region is stretched over each quad. u runs from right_bottom.x
				// at the start edge to left_top.x at the end edge; v is right_bottom.y on the
				// outer rim and left_top.y on the inner rim.
				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x; 
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;

				UVs[index+2].y = cur_atlas.left_top[tex_index].y;
				UVs[index+3].y = cur_atlas.right_bottom[tex_index].y;

				UVs[index].y = cur_atlas.right_bottom[tex_index].y; 
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;

				quadIndex++;
			}while(!end);
		}

		/// <summary>
		/// Draws ARC360_SEGMENTS ring quads starting at angle 0 with a fixed step of 0.19634955
		/// rad. It takes no start angle or length, and the band is 2*thickness wide around radius.
		/// </summary>
		public void DrawArc360Inverted(Vector2 position, float radius, float thickness, Color c, int tex_index)
		{
			float a, b;
			float sine, sine2;
			float cose, cose2;
			int index = 0;
			
			float inner = radius - thickness;
			float outer = radius + thickness;
			
			b= 0;
			sine2 = Mathf.Sin(b);
			cose2 = Mathf.Cos(b);
			
			// Returns unless more than ARC360_SEGMENTS slots remain.
			if(quadIndex >= numTotalQuads-ARC360_SEGMENTS)
			{
				return;
			}

			float mid_uvx = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x)*0.5f;

			for(int i=0;i<ARC360_SEGMENTS;i++)
			{
				a = b;
				sine = sine2;
				cose = cose2;

				// The end angle is recomputed from i rather than accumulated, so rounding does not
				// build up around the ring. Quad i spans i*0.19634955 to (i+1)*0.19634955.
				b = (i+1)*0.19634955f;
				
				sine2 = Mathf.Sin(b);
				cose2 = Mathf.Cos(b);
				
				index = quadIndex * 4;
				
				vertices[index+3].x = position.x + sine*outer;
				vertices[index+3].y = -position.y + cose*outer;
				
				vertices[index+2].x = position.x + sine*inner;
				vertices[index+2].y = -position.y + cose*inner;

				vertices[index+1].x = position.x + sine2*inner;
				vertices[index+1].y = -position.y + cose2*inner;

				vertices[index].x = position.x + sine2*outer;
				vertices[index].y = -position.y + cose2*outer;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				// Every vertex shares the region's horizontal midpoint as u, so only one texel
				// column is sampled along the ring. v is left_top.y on the outer rim and
				// right_bottom.y on the inner rim, the reverse of DrawArc.
				UVs[index].x = mid_uvx;
				UVs[index+1].x = mid_uvx;
				UVs[index+2].x = mid_uvx;
				UVs[index+3].x = mid_uvx;
				UVs[index].y = cur_atlas.left_top[tex_index].y; 
				UVs[index+1].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+3].y = cur_atlas.left_top[tex_index].y;

				quadIndex++;
			}
		}


		/// <summary>
		/// Same ring as DrawArc360Inverted, but rotated by rot_offset and emitting only
		/// even-numbered steps. The result is a dashed ring whose dashes and gaps have equal angle,
		/// with the whole texture region on each dash.
		/// </summary>
		public void DrawArc360Segments(Vector2 position, float radius, float thickness, float rot_offset, Color c, int tex_index)
		{
			float a, b;
			float sine, sine2;
			float cose, cose2;
			int index = 0;
			
			float inner = radius - thickness;
			float outer = radius + thickness;
			
			b= rot_offset;
			sine2 = Mathf.Sin(b);
			cose2 = Mathf.Cos(b);
			
			// Reserves ARC360_SEGMENTS slots, though only the even steps, about half, are written.
			if(quadIndex >= numTotalQuads-ARC360_SEGMENTS)
			{
				return;
			}
			
			float mid_uvx = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x)*0.5f;
			
			for(int i=0;i<ARC360_SEGMENTS;i++)
			{
				a = b;
				sine = sine2;
				cose = cose2;
				
				b = (i+1)*0.19634955f + rot_offset;
				
				// Sine and cosine advance on every step, including skipped ones, so each dash
				// starts at its own angle i*0.19634955+rot_offset.
				sine2 = Mathf.Sin(b);
				cose2 = Mathf.Cos(b);
				
				// With i starting at 0, dashes cover steps 0, 2, 4 and so on, and gaps cover steps
				// 1, 3 and so on.
				if(i%2==0)
				{
				index = quadIndex * 4;
				
				vertices[index+3].x = position.x + sine*outer;
				vertices[index+3].y = -position.y + cose*outer;
				
				vertices[index+2].x = position.x + sine*inner;
				vertices[index+2].y = -position.y + cose*inner;
				
				vertices[index+1].x = position.x + sine2*inner;
				vertices[index+1].y = -position.y + cose2*inner;
				
				vertices[index].x = position.x + sine2*outer;
				vertices[index].y = -position.y + cose2*outer;
				
				vertices[index+0].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				// u runs from left_top.x at the end edge to right_bottom.x at the start edge; v is
				// left_top.y on the outer rim and right_bottom.y on the inner rim.
				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index].y = cur_atlas.left_top[tex_index].y; 
				UVs[index+1].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+3].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
				}
			}
		}



		/// <summary>
		/// Same ring geometry and midpoint-u texture layout as DrawArc360Inverted, but the segment
		/// count and step come from ARC360_SEGMENTS2 and DEGREES_ARC3602.
		/// </summary>
		public void DrawArc360Inverted2(Vector2 position, float radius, float thickness, Color c, int tex_index)
		{
			float a, b;
			float sine, sine2;
			float cose, cose2;
			int index = 0;
			
			float inner = radius - thickness;
			float outer = radius + thickness;
			
			b= 0;
			sine2 = Mathf.Sin(b);
			cose2 = Mathf.Cos(b);
			
			// Returns unless more than ARC360_SEGMENTS2 slots remain.
			if(quadIndex >= numTotalQuads-ARC360_SEGMENTS2)
			{
				return;
			}
			
			float mid_uvx = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x)*0.5f;
			
			for(int i=0;i<ARC360_SEGMENTS2;i++)
			{
				a = b;
				sine = sine2;
				cose = cose2;
				
				// As in the other full rings, the angle comes from i times the step, so no error
				// accumulates.
				b = (i+1)*DEGREES_ARC3602;
				
				sine2 = Mathf.Sin(b);
				cose2 = Mathf.Cos(b);
				
				index = quadIndex * 4;
				
				vertices[index+3].x = position.x + sine*outer;
				vertices[index+3].y = -position.y + cose*outer;
				
				vertices[index+2].x = position.x + sine*inner;
				vertices[index+2].y = -position.y + cose*inner;
				
				vertices[index+1].x = position.x + sine2*inner;
				vertices[index+1].y = -position.y + cose2*inner;
				
				vertices[index].x = position.x + sine2*outer;
				vertices[index].y = -position.y + cose2*outer;
				
				vertices[index+0].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				UVs[index].x = mid_uvx;
				UVs[index+1].x = mid_uvx;
				UVs[index+2].x = mid_uvx;
				UVs[index+3].x = mid_uvx;
				UVs[index].y = cur_atlas.left_top[tex_index].y; 
				UVs[index+1].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+3].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
		}
	}

		/// <summary>
		/// Draws exactly eight ring quads from a1, each 0.19634955 rad wide, covering 8 ×
		/// 0.19634955 ≈ 1.5708 rad, a quarter turn. The band and texture layout match DrawArc.
		/// </summary>
		public void DrawArc90(Vector2 position, float radius,  float a1, float thickness, Color c, int tex_index)
		{
			float a, b;
			float sine, sine2;
			float cose, cose2;
			int index = 0;

			float inner = radius - thickness;
			float outer = radius + thickness;

			b= a1;
			sine2 = Mathf.Sin(b);
			cose2 = Mathf.Cos(b);
			
			// Returns unless more than eight slots remain.
			if(quadIndex >= numTotalQuads-8)
			{
				return;
			}
			
			for(int i=0;i<8;i++)
			{
				a = b;
				sine = sine2;
				cose = cose2;
				
				// The end angle is computed from a1 and i rather than by adding to b.
				b = a1+(i+1)*0.19634955f;

				
				sine2 = Mathf.Sin(b);
				cose2 = Mathf.Cos(b);
				
				index = quadIndex * 4;
				
				vertices[index+3].x = position.x+ sine*outer;
				vertices[index+3].y = -position.y + cose*outer;

				vertices[index+2].x = position.x+ sine*inner;
				vertices[index+2].y = -position.y + cose*inner;

				vertices[index+1].x = position.x+ sine2*inner;
				vertices[index+1].y = -position.y + cose2*inner;

				vertices[index].x = position.x+ sine2*outer;
				vertices[index].y = -position.y + cose2*outer;

				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x; 
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;

				UVs[index+2].y = cur_atlas.left_top[tex_index].y;
				UVs[index+3].y = cur_atlas.right_bottom[tex_index].y;

				UVs[index].y = cur_atlas.right_bottom[tex_index].y; 
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;

				quadIndex++;
			}
		}

		/// <summary>
		/// Draws 2*segments ring quads centred on the angle rotation, spanning rotation ±
		/// segments*0.19634955 rad. c1 colours the outer rim and c2 the inner rim, and pinch can
		/// taper alpha toward both ends.
		/// </summary>
		public void DrawRingArc(Vector2 position, float rotation, float radius, float thickness, float pinch, int segments, Color c1, Color c2, int tex_index)
		{
			float a, b;
			float fade, prev_fade;
			float sine, sine2;
			float cose, cose2;
			int index = 0;
			
			float inner = radius - thickness;
			float outer = radius + thickness;

			// Start angle example: segments 4 and rotation 0 give b ≈ -0.7854, and the last quad
			// ends at ≈ +0.7854.
			b= rotation-segments * 0.19634955f;


			// This initial fade becomes prev_fade, the start-edge alpha factor of the first quad:
			// 0 below 16 segments, otherwise 1. When pinch <= 0, fade is never updated, so this
			// value scales every vertex; below 16 segments that multiplies all alpha by 0.
			if(segments < 16)
			{
				fade =0;
				
			}else
				fade = 1.0f;


			sine2 = Mathf.Sin(b);
			cose2 = Mathf.Cos(b);

			
			// Returns unless more than segments*2 slots remain.
			if(quadIndex >= numTotalQuads-segments*2)
			{
				return;
			}


			for(int i=-segments;i<segments;i++)
			{
				prev_fade = fade;
				a = b;
				sine = sine2;
				cose = cose2;

				if(pinch > 0)
				{
					// Sets the end-edge factor of quad i to min(1, (1-|i+1|/segments)/pinch): 1
					// near the centre and 0 at the far end. Example with segments 4 and pinch 0.5:
					// i=-4 gives 0.5, i=-3 gives 1, i=3 gives 0. A larger pinch lengthens the
					// ramp.
					fade = Mathf.Min(1,(1-Mathf.Abs((float)(i+1)/(float)(segments)))/pinch);
				}
				
				b = rotation + (i+1)*0.19634955f;
				
				sine2 = Mathf.Sin(b);
				cose2 = Mathf.Cos(b);
				
				index = quadIndex * 4;
				
				vertices[index+3].x = position.x + sine*outer;
				vertices[index+3].y = -position.y + cose*outer;
				
				vertices[index+2].x = position.x + sine*inner;
				vertices[index+2].y = -position.y + cose*inner;
				
				vertices[index+1].x = position.x+ sine2*inner;
				vertices[index+1].y = -position.y + cose2*inner;
				
				vertices[index].x = position.x+ sine2*outer;
				vertices[index].y = -position.y + cose2*outer;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				// Outer vertices (index, index+3) get c1 and inner vertices get c2, giving a
				// radial gradient across the band.
				colors[index] = colors[index+3] = c1;
				colors[index+1] = colors[index+2] = c2;

				// The end edge uses this step's fade and the start edge the previous one, so each
				// shared edge carries the same alpha in both neighbours and the taper is
				// continuous. Color is a struct, so scaling .a changes only this array entry.
				colors[index].a *= fade;
				colors[index+1].a *= fade;
				colors[index+2].a *= prev_fade;
				colors[index+3].a *= prev_fade;

				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index+2].y = cur_atlas.left_top[tex_index].y;
				UVs[index+3].y = cur_atlas.right_bottom[tex_index].y;
				
				UVs[index].y = cur_atlas.right_bottom[tex_index].y; 
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}

		/// <summary>
		/// Draws a rotated quad pivoted on the middle of one edge rather than on its centre. That
		/// edge passes through position with half-length scale.x, and the quad extends 2*scale.y
		/// along (-sin, -cos) in vertex space. Example: rotation 0, position (0,0), scale (1,1)
		/// gives x -1..1 and vertex y -2..0.
		/// </summary>
		public void DrawQuadRotatedOffset(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index)
		{
			// Vector2 is a struct passed by value, so this doubling changes only the local copy;
			// it is what makes the length 2*scale.y.
			scale.y *= 2;

			if(quadIndex < numTotalQuads)
			{
				float sine = Mathf.Sin(rotation);
				float cose = Mathf.Cos(rotation);

				
				int index = quadIndex * 4;
				
				vertices[index].x = position.x - cose*scale.x - sine*scale.y;
				vertices[index+1].x = position.x - cose*scale.x;
				vertices[index+2].x = position.x + cose*scale.x;
				vertices[index+3].x = position.x + cose*scale.x - sine*scale.y;
				
				vertices[index].y = -position.y - cose*scale.y + sine * scale.x;
				vertices[index+1].y = -position.y + sine * scale.x;
				vertices[index+2].y = -position.y - sine*scale.x;
				vertices[index+3].y = -position.y - cose*scale.y -sine*scale.x ;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
				
				// The edge through position (index+1, index+2) gets left_top.y and the far edge
				// gets right_bottom.y; u runs left_top.x to right_bottom.x across the width.
				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index+2].y = cur_atlas.left_top[tex_index].y;
				UVs[index+3].y = cur_atlas.right_bottom[tex_index].y;
				
				UVs[index].y = cur_atlas.right_bottom[tex_index].y; 
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}

		/// <summary>
		/// Draws a straight bar from position to position2 that is 2*thickness wide. The
		/// perpendicular is computed in input coordinates before the y flip. If the two points
		/// coincide, Normalize yields a zero vector and the bar has zero width.
		/// </summary>
		public void DrawQuadLine(Vector2 position, Vector2 position2, float thickness, Color c, int tex_index)
		{
			if(quadIndex < numTotalQuads)
			{
				Vector2 dir = position2-position;
				dir.Normalize();
				Vector2 cross_dir;
				// cross_dir is dir turned a quarter turn and scaled by thickness; for example, dir
				// (1,0) and thickness 3 give (0,3).
				cross_dir.x = -dir.y * thickness;
				cross_dir.y = dir.x * thickness;

				int index = quadIndex * 4;

				// In input space, index = position+cross_dir, index+1 = position-cross_dir,
				// index+2 = position2-cross_dir and index+3 = position2+cross_dir. The y terms
				// change sign with the flip.
				vertices[index+1].x = position.x - cross_dir.x;
				vertices[index].x = position.x + cross_dir.x;
				vertices[index+3].x = position2.x+ cross_dir.x;
				vertices[index+2].x = position2.x- cross_dir.x;

				vertices[index+1].y = -position.y + cross_dir.y;
				vertices[index].y = -position.y - cross_dir.y;
				vertices[index+3].y = -position2.y - cross_dir.y;
				vertices[index+2].y = -position2.y + cross_dir.y;

				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;

				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;

				// u runs from left_top.x at position to right_bottom.x at position2. v is
				// right_bottom.y on the +cross_dir side and left_top.y on the other.
				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index+2].y = cur_atlas.left_top[tex_index].y;
				UVs[index+3].y = cur_atlas.right_bottom[tex_index].y;
				
				UVs[index].y = cur_atlas.right_bottom[tex_index].y; 
				UVs[index+1].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}

		/// <summary>
		/// Draws count quads joining consecutive points, reading position[0..count] and
		/// corner[0..count], so both arrays need at least count+1 entries. corner[i] is the
		/// caller-chosen half-width offset at point i. Because it is shared between quad i-1's end
		/// and quad i's start, neighbours meet edge to edge.
		/// </summary>
		public void DrawLineStrip(int count, Vector2[] position, Vector2[] corner, Color c, int tex_index)
		{
			// Returns unless more than count slots remain; a count of 0 draws nothing.
			if(quadIndex >= numTotalQuads-count)
			{
				return;
			}

			for(int i = 0;i<count;i++)
			{

			int index = quadIndex * 4;
			
			// index+3 and index+2 sit at point i (plus and minus its corner), and index and
			// index+1 sit at point i+1.
			vertices[index+3].x = position[i].x + corner[i].x;
			vertices[index+3].y = -position[i].y - corner[i].y;
			
			vertices[index+2].x = position[i].x - corner[i].x;
			vertices[index+2].y = -position[i].y + corner[i].y;

			vertices[index].x = position[i+1].x + corner[i+1].x;
			vertices[index].y = -position[i+1].y - corner[i+1].y;

			vertices[index+1].x = position[i+1].x - corner[i+1].x;
			vertices[index+1].y = -position[i+1].y + corner[i+1].y;

			vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
			colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = c;
			
			// u is right_bottom.x at point i and left_top.x at point i+1; the +corner side takes
			// left_top.y.
			UVs[index].x = cur_atlas.left_top[tex_index].x;
			UVs[index+1].x = cur_atlas.left_top[tex_index].x;
			UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
			UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
			
			UVs[index].y = cur_atlas.left_top[tex_index].y;
			UVs[index+1].y = cur_atlas.right_bottom[tex_index].y; 
			UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
			UVs[index+3].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
			}
		}


		/// <summary>
		/// Draws the same strip as DrawLineStrip, but quads alternate between c (even i) and c2
		/// (odd i). The last quad is an arrowhead with doubled corners, texture index 60, and a
		/// length fixed at 2 units from position[count-1].
		/// </summary>
		public void DrawLineStripArrow(int count, Vector2[] position, Vector2[] corner, Color c, Color c2, int tex_index)
		{
			if(quadIndex >= numTotalQuads-count)
			{
				return;
			}

			for(int i = 0;i<count;i++)
			{
				
				int index = quadIndex * 4;

				// Example with count 3: quads 0 and 2 get c, quad 1 gets c2, and quad 2 is drawn
				// as the head.
				if(i==count-1)
				{

					// The arrays are written in place, so the caller sees these changes. The
					// corners are halved again below, but position[count] keeps the moved endpoint
					// after return. tex_index is a by-value parameter, and this branch runs only
					// on the final iteration.
					corner[i] *= 2;
					corner[i+1] *= 2;
					tex_index = 60;

					// The head keeps the last segment's direction. If the two points coincide, dir
					// is zero and the head has zero length.
					Vector2 dir = position[i+1] - position[i];
					dir.Normalize();

					position[i+1].x = position[i].x + dir.x*2;
					position[i+1].y = position[i].y + dir.y*2;
				}
				
				vertices[index+3].x = position[i].x + corner[i].x;
				vertices[index+3].y = -position[i].y - corner[i].y;
				
				vertices[index+2].x = position[i].x - corner[i].x;
				vertices[index+2].y = -position[i].y + corner[i].y;
				
				vertices[index].x = position[i+1].x + corner[i+1].x;
				vertices[index].y = -position[i+1].y - corner[i+1].y;
				
				vertices[index+1].x = position[i+1].x - corner[i+1].x;
				vertices[index+1].y = -position[i+1].y + corner[i+1].y;
				
				vertices[index].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
				
				colors[index] = colors[index+1] = colors[index+2] = colors[index+3] = (i%2==0)?c:c2;
				
				UVs[index].x = cur_atlas.left_top[tex_index].x;
				UVs[index+1].x = cur_atlas.left_top[tex_index].x;
				UVs[index+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[index+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[index].y = cur_atlas.left_top[tex_index].y;
				UVs[index+1].y = cur_atlas.right_bottom[tex_index].y; 
				UVs[index+2].y = cur_atlas.right_bottom[tex_index].y;
				UVs[index+3].y = cur_atlas.left_top[tex_index].y;

				if(i==count-1)
				{
					// Multiplying by 2 and then 0.5 restores the original corner values exactly in
					// floating point, unless the doubling overflowed.
					corner[i] *= 0.5f;
					corner[i+1] *= 0.5f;
				}

				quadIndex++;
			}
		}
	}
}
