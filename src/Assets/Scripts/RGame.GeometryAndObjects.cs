/*
 * Turns RenderGeometry into quads in the shared vertex, colour and UV buffers, and runs the
 * background editor screen with its layer and object tools. The three DrawRenderGeometry methods
 * place polygons and edges in the world, either rotated, uniformly scaled, or scaled then rotated.
 * They pass the results to DrawTile4, DrawTile3 and DrawLineStripColorInner. Every Draw method
 * writes four vertices at quadIndex * 4, negates y, stamps z_offset and advances quadIndex. When
 * the buffer is full, a tile is dropped silently and a whole strip is skipped. The editor side
 * keeps editor_geometry pointing at the layer picked by bg_active_layer, where -1 means the
 * imported geometry held in g_editor, and it picks, places and deletes props, items and cats.
 */
using UnityEngine;

using Ralvelia;

namespace Ralvelia {
    public partial class RGame {
        /// <summary>
        /// Rotates each vertex about the local origin by rotation radians, then adds position: x' =
        /// cos*x - sin*y, y' = cos*y + sin*x. For example, rotation = π/2 maps local (1, 0) to
        /// position + (0, 1). Each polygon takes four consecutive slots in poly_verts, poly_uvs and
        /// poly_colors, so a triangle still uses four slots. The v, uv and c arrays are reused for
        /// every polygon, which works because DrawTile3 and DrawTile4 copy the values out before
        /// the next pass overwrites them.
        /// </summary>
        public void DrawRenderGeometry(Vector2 position, float rotation, RenderGeometry rg) {
            Vector2[] v = new Vector2[4];
            Vector2[] uv = new Vector2[4];
            Color[] c = new Color[4];

            float sin = Mathf.Sin(rotation);
            float cos = Mathf.Cos(rotation);

            for (int i = 0; i < rg.num_polys; i++) {
                v[0].x = position.x + cos * rg.poly_verts[i * 4].x		- sin * rg.poly_verts[i * 4].y;
                v[1].x = position.x + cos * rg.poly_verts[i * 4 + 1].x	- sin * rg.poly_verts[i * 4 + 1].y;
                v[2].x = position.x + cos * rg.poly_verts[i * 4 + 2].x	- sin * rg.poly_verts[i * 4 + 2].y;
                v[3].x = position.x + cos * rg.poly_verts[i * 4 + 3].x	- sin * rg.poly_verts[i * 4 + 3].y;

                v[0].y = position.y + cos * rg.poly_verts[i * 4].y		+ sin * rg.poly_verts[i * 4].x;
                v[1].y = position.y + cos * rg.poly_verts[i * 4 + 1].y 	+ sin * rg.poly_verts[i * 4 + 1].x;
                v[2].y = position.y + cos * rg.poly_verts[i * 4 + 2].y 	+ sin * rg.poly_verts[i * 4 + 2].x;
                v[3].y = position.y + cos * rg.poly_verts[i * 4 + 3].y 	+ sin * rg.poly_verts[i * 4 + 3].x;

                uv[0] = rg.poly_uvs[i * 4];
                uv[1] = rg.poly_uvs[i * 4 + 1];
                uv[2] = rg.poly_uvs[i * 4 + 2];
                uv[3] = rg.poly_uvs[i * 4 + 3];

                c[0] = rg.poly_colors[i * 4];
                c[1] = rg.poly_colors[i * 4 + 1];
                c[2] = rg.poly_colors[i * 4 + 2];
                c[3] = rg.poly_colors[i * 4 + 3];

                // poly_quad decides whether all four slots are drawn. Otherwise the polygon goes
                // out as a triangle built from slots 0 to 2.
                if (rg.poly_quad[i]) {
                    DrawTile4(v, c, uv);
                } else {
                    DrawTile3(v, c, uv);
                }
            }

            // Each edge is a line strip whose per-vertex corner offsets get the same rotation as
            // the positions, without translation, so the strip's width follows the object's
            // orientation. The arrays are allocated afresh here because the vertex count of each
            // edge differs.
            for (int i = 0; i < rg.num_edges; i++) {
                v = new Vector2[rg.edges[i].num_verts];
                uv = new Vector2[rg.edges[i].num_verts];

                for (int j = 0; j < rg.edges[i].num_verts; j++) {
                    v[j].x = position.x + cos * rg.edges[i].position[j].x	- sin * rg.edges[i].position[j].y;
                    v[j].y = position.y + cos * rg.edges[i].position[j].y	+ sin * rg.edges[i].position[j].x;

                    uv[j].x = cos * rg.edges[i].corner[j].x	- sin * rg.edges[i].corner[j].y;
                    uv[j].y = cos * rg.edges[i].corner[j].y	+ sin * rg.edges[i].corner[j].x;
                }

                // Every strip samples one UV point: the midpoint of atlas[0].left_top[0] and
                // right_bottom[0]. The strip is therefore coloured only by its vertex colours and
                // that single texel.
                DrawLineStripColorInner(rg.edges[i].num_verts, v, uv, rg.edges[i].color, (atlas[0].left_top[0] + atlas[0].right_bottom[0]) * 0.5f);
            }
        }

        /// <summary>
        /// Same layout and flow as DrawRenderGeometry, but with no rotation: local coordinates are
        /// multiplied by scale and offset by position. For example, scale 2 takes local (3, -1) to
        /// position + (6, -2).
        /// </summary>
        public void DrawRenderGeometry2(Vector2 position, float scale, RenderGeometry rg) {
            Vector2[] v = new Vector2[4];
            Vector2[] uv = new Vector2[4];
            Color[] c = new Color[4];
            
            for (int i = 0; i < rg.num_polys; i++) {
                v[0].x = position.x + rg.poly_verts[i * 4].x * scale;
                v[1].x = position.x + rg.poly_verts[i * 4 + 1].x * scale;
                v[2].x = position.x + rg.poly_verts[i * 4 + 2].x * scale;
                v[3].x = position.x + rg.poly_verts[i * 4 + 3].x * scale;

                v[0].y = position.y + rg.poly_verts[i * 4].y * scale;
                v[1].y = position.y + rg.poly_verts[i * 4 + 1].y * scale;
                v[2].y = position.y + rg.poly_verts[i * 4 + 2].y * scale;
                v[3].y = position.y + rg.poly_verts[i * 4 + 3].y * scale;

                uv[0] = rg.poly_uvs[i * 4];
                uv[1] = rg.poly_uvs[i * 4 + 1];
                uv[2] = rg.poly_uvs[i * 4 + 2];
                uv[3] = rg.poly_uvs[i * 4 + 3];

                c[0] = rg.poly_colors[i * 4];
                c[1] = rg.poly_colors[i * 4 + 1];
                c[2] = rg.poly_colors[i * 4 + 2];
                c[3] = rg.poly_colors[i * 4 + 3];

                if (rg.poly_quad[i]) {
                    DrawTile4(v, c, uv);
                } else {
                    DrawTile3(v, c, uv);
                }
            }

            for (int i = 0; i < rg.num_edges; i++) {
                v = new Vector2[rg.edges[i].num_verts];
                uv = new Vector2[rg.edges[i].num_verts];

                for (int j = 0; j < rg.edges[i].num_verts; j++) {
                    v[j].x = position.x + rg.edges[i].position[j].x * scale;
                    v[j].y = position.y + rg.edges[i].position[j].y * scale;

                    // Corner offsets are scaled but not translated, so edge thickness grows with
                    // scale in the same way as the shape.
                    uv[j].x = rg.edges[i].corner[j].x * scale;
                    uv[j].y = rg.edges[i].corner[j].y * scale;
                }

                DrawLineStripColorInner(rg.edges[i].num_verts, v, uv, rg.edges[i].color, (atlas[0].left_top[0] + atlas[0].right_bottom[0]) * 0.5f);
            }
        }

        /// <summary>
        /// Scales the local point per axis first and rotates it second. Written out, x' = cos*sx*x
        /// - sin*sy*y and y' = sin*sx*x + cos*sy*y. For example, scale (2, 1) with rotation 0 takes
        /// (1, 1) to (2, 1). With rotation π/2, that point becomes (-1, 2).
        /// </summary>
        public void DrawRenderGeometry3(Vector2 position, Vector2 scale, float rotation, RenderGeometry rg) {
            Vector2[] v = new Vector2[4];
            Vector2[] uv = new Vector2[4];
            Color[] c = new Color[4];

            float sin = Mathf.Sin(rotation);
            float cos = Mathf.Cos(rotation);

            // The four sin/cos-times-scale products are computed once here so the loops below do
            // not recompute them for every vertex.
            float _ssx = sin * scale.x;
            float _ssy = sin * scale.y;
            float _csx = cos * scale.x;
            float _csy = cos * scale.y;

            for (int i = 0; i < rg.num_polys; i++) {
                v[0].x = position.x + _csx * rg.poly_verts[i * 4].x		- _ssy * rg.poly_verts[i * 4].y;
                v[1].x = position.x + _csx * rg.poly_verts[i * 4 + 1].x	- _ssy * rg.poly_verts[i * 4 + 1].y;
                v[2].x = position.x + _csx * rg.poly_verts[i * 4 + 2].x	- _ssy * rg.poly_verts[i * 4 + 2].y;
                v[3].x = position.x + _csx * rg.poly_verts[i * 4 + 3].x	- _ssy * rg.poly_verts[i * 4 + 3].y;

                v[0].y = position.y + _csy * rg.poly_verts[i * 4].y		+ _ssx * rg.poly_verts[i * 4].x;
                v[1].y = position.y + _csy * rg.poly_verts[i * 4 + 1].y	+ _ssx * rg.poly_verts[i * 4 + 1].x;
                v[2].y = position.y + _csy * rg.poly_verts[i * 4 + 2].y	+ _ssx * rg.poly_verts[i * 4 + 2].x;
                v[3].y = position.y + _csy * rg.poly_verts[i * 4 + 3].y	+ _ssx * rg.poly_verts[i * 4 + 3].x;

                uv[0] = rg.poly_uvs[i * 4];
                uv[1] = rg.poly_uvs[i * 4 + 1];
                uv[2] = rg.poly_uvs[i * 4 + 2];
                uv[3] = rg.poly_uvs[i * 4 + 3];

                c[0] = rg.poly_colors[i * 4];
                c[1] = rg.poly_colors[i * 4 + 1];
                c[2] = rg.poly_colors[i * 4 + 2];
                c[3] = rg.poly_colors[i * 4 + 3];

                if (rg.poly_quad[i]) {
                    DrawTile4(v, c, uv);
                } else {
                    DrawTile3(v, c, uv);
                }
            }

            for (int i = 0; i < rg.num_edges; i++) {
                v = new Vector2[rg.edges[i].num_verts];
                uv = new Vector2[rg.edges[i].num_verts];

                for (int j = 0; j < rg.edges[i].num_verts; j++) {
                    v[j].x = position.x + _csx * rg.edges[i].position[j].x	- _ssy * rg.edges[i].position[j].y;
                    v[j].y = position.y + _csy * rg.edges[i].position[j].y	+ _ssx * rg.edges[i].position[j].x;

                    // Edge corners go through the same scale and rotation as positions, so a
                    // stretched object also gets stretched edge thickness.
                    uv[j].x = _csx * rg.edges[i].corner[j].x	- _ssy * rg.edges[i].corner[j].y;
                    uv[j].y = _csy * rg.edges[i].corner[j].y	+ _ssx * rg.edges[i].corner[j].x;
                }

                DrawLineStripColorInner(rg.edges[i].num_verts, v, uv, rg.edges[i].color, (atlas[0].left_top[0] + atlas[0].right_bottom[0]) * 0.5f);
            }
        }

        /// <summary>
        /// Copies one quad straight into slot quadIndex of the shared buffers. When quadIndex has
        /// reached numTotalQuads, the call does nothing, so extra geometry simply disappears
        /// without any error.
        /// </summary>
        public void DrawTile4(Vector2[] v, Color[] c, Vector2[] uv) {
            if (quadIndex < numTotalQuads) {
                int index = quadIndex * 4;

                vertices[index + 0].x = v[0].x;
                vertices[index + 1].x = v[1].x;
                vertices[index + 2].x = v[2].x;
                vertices[index + 3].x = v[3].x;

                // The y axis is flipped on write. Callers work in a y-down space, and every Draw
                // method here negates y at this same stage.
                vertices[index + 0].y = -v[0].y;
                vertices[index + 1].y = -v[1].y;
                vertices[index + 2].y = -v[2].y;
                vertices[index + 3].y = -v[3].y;

                vertices[index + 0].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;

                colors[index + 0] = c[0];
                colors[index + 1] = c[1];
                colors[index + 2] = c[2];
                colors[index + 3] = c[3];

                UVs[index + 0].x = uv[0].x;
                UVs[index + 1].x = uv[1].x;
                UVs[index + 2].x = uv[2].x;
                UVs[index + 3].x = uv[3].x;

                UVs[index + 0].y = uv[0].y;
                UVs[index + 1].y = uv[1].y;
                UVs[index + 2].y = uv[2].y;
                UVs[index + 3].y = uv[3].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Draws a triangle as a degenerate quad by writing v[2] into two slots. The slots are
        /// filled in the order v1, v2, v2, v0, and v[3] is never read. Colours and UVs follow the
        /// same order so each corner keeps its own attributes.
        /// </summary>
        public void DrawTile3(Vector2[] v, Color[] c, Vector2[] uv) {
            if (quadIndex < numTotalQuads) {
                int index = quadIndex * 4;

                vertices[index + 0].x = v[1].x;
                vertices[index + 1].x = v[2].x;
                vertices[index + 2].x = v[2].x;
                vertices[index + 3].x = v[0].x;

                vertices[index + 0].y = -v[1].y;
                vertices[index + 1].y = -v[2].y;
                vertices[index + 2].y = -v[2].y;
                vertices[index + 3].y = -v[0].y;

                vertices[index + 0].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;

                colors[index + 0] = c[1];
                colors[index + 1] = c[2];
                colors[index + 2] = c[2];
                colors[index + 3] = c[0];

                UVs[index + 0].x = uv[1].x;
                UVs[index + 1].x = uv[2].x;
                UVs[index + 2].x = uv[2].x;
                UVs[index + 3].x = uv[0].x;

                UVs[index + 0].y = uv[1].y;
                UVs[index + 1].y = uv[2].y;
                UVs[index + 2].y = uv[2].y;
                UVs[index + 3].y = uv[0].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Builds one quad for each segment between point i and point i+1, so count points produce
        /// count - 1 quads. The whole strip is skipped unless more than count slots are free. Count
        /// 0 or 1 draws nothing.
        /// </summary>
        public void DrawLineStripColorInner(int count, Vector2[] position, Vector2[] corner, Color[] c, Vector2 uv) {
            if (quadIndex >= numTotalQuads - count) {
                return;
            }
                
            int index;

            for (int i = 0; i < (count - 1); i++) {
                index = quadIndex * 4;

                // Slots 3 and 0 sit on the line points themselves, and slots 2 and 1 sit at the
                // point minus its corner offset. The y term is added because y is negated: -(p.y -
                // corner.y) = -p.y + corner.y.
                vertices[index + 3].x = position[i].x;
                vertices[index + 3].y = -position[i].y;

                vertices[index + 2].x = position[i].x - corner[i].x;
                vertices[index + 2].y = -position[i].y + corner[i].y;

                vertices[index].x = position[i + 1].x;
                vertices[index].y = -position[i + 1].y;

                vertices[index + 1].x = position[i + 1].x - corner[i + 1].x;
                vertices[index + 1].y = -position[i + 1].y + corner[i + 1].y;

                vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;

                colors[index] = c[i + 1];
                colors[index + 1] = c[i + 1];
                colors[index + 2] = c[i];
                colors[index + 3] = c[i];

                // The inner side, slots 1 and 2, is darkened to 90% in r, g and b while alpha is
                // kept. For example, colour (1, 0.5, 0) becomes (0.9, 0.45, 0) on that side, which
                // shades the strip across its width.
                colors[index + 1].r *= 0.9f;
                colors[index + 1].g *= 0.9f;
                colors[index + 1].b *= 0.9f;

                colors[index + 2].r *= 0.9f;
                colors[index + 2].g *= 0.9f;
                colors[index + 2].b *= 0.9f;

                // All four corners take the same UV, so the quad shows one texel tinted by the
                // vertex colours.
                UVs[index + 0].x = uv.x;
                UVs[index + 1].x = uv.x;
                UVs[index + 2].x = uv.x;
                UVs[index + 3].x = uv.x;

                UVs[index + 0].y = uv.y;
                UVs[index + 1].y = uv.y;
                UVs[index + 2].y = uv.y;
                UVs[index + 3].y = uv.y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Mirror of DrawLineStripColorInner. Here the band reaches outward to position + corner,
        /// with the line points in slots 2 and 1, and the colours are not darkened.
        /// </summary>
        public void DrawLineStripColorOuter(int count, Vector2[] position, Vector2[] corner, Color[] c, Vector2 uv) {
            if (quadIndex >= numTotalQuads - count) {
                return;
            }

            int index;

            for (int i = 0; i < (count - 1); i++) {
                index = quadIndex * 4;

                vertices[index + 3].x = position[i].x + corner[i].x;
                vertices[index + 3].y = -position[i].y - corner[i].y;

                vertices[index + 2].x = position[i].x;
                vertices[index + 2].y = -position[i].y;

                vertices[index].x = position[i + 1].x + corner[i + 1].x;
                vertices[index].y = -position[i + 1].y - corner[i + 1].y;

                vertices[index + 1].x = position[i + 1].x;
                vertices[index + 1].y = -position[i + 1].y;

                vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;

                colors[index] = c[i + 1];
                colors[index + 1] = c[i + 1];
                colors[index + 2] = c[i];
                colors[index + 3] = c[i];

                UVs[index + 0].x = uv.x;
                UVs[index + 1].x = uv.x;
                UVs[index + 2].x = uv.x;
                UVs[index + 3].x = uv.x;

                UVs[index + 0].y = uv.y;
                UVs[index + 1].y = uv.y;
                UVs[index + 2].y = uv.y;
                UVs[index + 3].y = uv.y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Unlike the other strips, this one loops count times and reads index i + 1. That means
        /// position and corner need count + 1 entries. Each quad spans position ± corner, so the
        /// band is twice the corner length wide and centred on the line, in one flat colour.
        /// </summary>
        public void DrawLineStrip1Color(int count, Vector2[] position, Vector2[] corner, Color c, Vector2 uv) {
            if (quadIndex >= numTotalQuads - count) {
                return;
            }

            int index;

            for (int i = 0; i < count; i++) {
                index = quadIndex * 4;

                vertices[index + 3].x = position[i].x + corner[i].x;
                vertices[index + 3].y = -position[i].y - corner[i].y;

                vertices[index + 2].x = position[i].x - corner[i].x;
                vertices[index + 2].y = -position[i].y + corner[i].y;

                vertices[index + 1].x = position[i + 1].x + corner[i + 1].x;
                vertices[index + 1].y = -position[i + 1].y - corner[i + 1].y;

                vertices[index].x = position[i + 1].x - corner[i + 1].x;
                vertices[index].y = -position[i + 1].y + corner[i + 1].y;

                vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;

                colors[index] = colors[index + 1] = colors[index + 2] = colors[index + 3] = c;

                UVs[index + 0].x = uv.x;
                UVs[index + 1].x = uv.x;
                UVs[index + 2].x = uv.x;
                UVs[index + 3].x = uv.x;

                UVs[index + 0].y = uv.y;
                UVs[index + 1].y = uv.y;
                UVs[index + 2].y = uv.y;
                UVs[index + 3].y = uv.y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Textures each segment with entry tex_index of cur_atlas, not atlas[0]. The outer side is
        /// pushed only 0.2 of the corner offset, while the inner side gets the full offset.
        /// </summary>
        public void DrawLineStripUV(int count, Vector2[] position, Vector2[] corner, float[] uv_tiles, Color[] c, int tex_index) {
            if (quadIndex >= numTotalQuads - count) {
                return;
            }

            int index;
            // uv_w is the width of the atlas entry in UV space. It is multiplied by uv_tiles[i] to
            // stretch the texture along each segment.
            float uv_w = cur_atlas.right_bottom[tex_index].x - cur_atlas.left_top[tex_index].x;

            for (int i = 0; i < (count - 1); i++) {
                index = quadIndex * 4;

                vertices[index + 3].x = position[i].x + corner[i].x * 0.2f;
                vertices[index + 3].y = -position[i].y - corner[i].y * 0.2f;

                vertices[index + 2].x = position[i].x - corner[i].x;
                vertices[index + 2].y = -position[i].y + corner[i].y;

                vertices[index].x = position[i + 1].x + corner[i + 1].x * 0.2f;
                vertices[index].y = -position[i + 1].y - corner[i + 1].y * 0.2f;

                vertices[index + 1].x = position[i + 1].x - corner[i + 1].x;
                vertices[index + 1].y = -position[i + 1].y + corner[i + 1].y;

                vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;

                colors[index + 2] = colors[index + 3] = c[i];
                colors[index] = colors[index + 1] = c[i + 1];

                // The point i + 1 side starts at the entry's left edge, and the point i side ends
                // at left + uv_w * uv_tiles[i]. For example, left 0.25, right 0.5 and uv_tiles 2
                // give uv_w 0.25 and u = 0.75 at point i. Each segment restarts at the left edge,
                // so u is not carried along the strip.
                UVs[index + 0].x = cur_atlas.left_top[tex_index].x;
                UVs[index + 1].x = cur_atlas.left_top[tex_index].x;
                UVs[index + 2].x = cur_atlas.left_top[tex_index].x + uv_w * uv_tiles[i];
                UVs[index + 3].x = cur_atlas.left_top[tex_index].x + uv_w * uv_tiles[i];

                // In v, the outer slots 0 and 3 take left_top.y and the inner slots 1 and 2 take
                // right_bottom.y. That spans the full height of the atlas entry across the band.
                UVs[index + 0].y = cur_atlas.left_top[tex_index].y;
                UVs[index + 1].y = cur_atlas.right_bottom[tex_index].y;
                UVs[index + 2].y = cur_atlas.right_bottom[tex_index].y;
                UVs[index + 3].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Like DrawLineStripUV, but the outer edge comes straight from corner2 as absolute points
        /// rather than offsets. The inner edge is still position - corner.
        /// </summary>
        public void DrawLineStripUV2(int count, Vector2[] position, Vector2[] corner, Vector2[] corner2, float[] uv_tiles, Color[] c, int tex_index) {
            if (quadIndex >= numTotalQuads - count) {
                return;
            }

            int index;
            float uv_w = cur_atlas.right_bottom[tex_index].x - cur_atlas.left_top[tex_index].x;

            for (int i = 0; i < (count - 1); i++) {
                index = quadIndex * 4;

                vertices[index + 3].x = corner2[i].x;
                vertices[index + 3].y = -corner2[i].y;

                vertices[index + 2].x = position[i].x - corner[i].x;
                vertices[index + 2].y = -position[i].y + corner[i].y;

                vertices[index].x = corner2[i + 1].x;
                vertices[index].y = -corner2[i + 1].y;

                vertices[index + 1].x = position[i + 1].x - corner[i + 1].x;
                vertices[index + 1].y = -position[i + 1].y + corner[i + 1].y;

                vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;

                colors[index + 2] = colors[index + 3] = c[i];
                colors[index] = colors[index + 1] = c[i + 1];

                // added check for reverse texture direction
                if (uv_tiles[i] >= 0f) {
                    UVs[index + 2].x = cur_atlas.left_top[tex_index].x;
                    UVs[index + 3].x = cur_atlas.left_top[tex_index].x;
                    UVs[index].x = cur_atlas.left_top[tex_index].x + uv_w * uv_tiles[i];
                    UVs[index + 1].x = cur_atlas.left_top[tex_index].x + uv_w * uv_tiles[i];
                } else {
                    UVs[index + 2].x = cur_atlas.left_top[tex_index].x - uv_w * uv_tiles[i];
                    UVs[index + 3].x = cur_atlas.left_top[tex_index].x - uv_w * uv_tiles[i];
                    UVs[index].x = cur_atlas.left_top[tex_index].x;
                    UVs[index + 1].x = cur_atlas.left_top[tex_index].x;
                }

                UVs[index + 0].y = cur_atlas.left_top[tex_index].y;
                UVs[index + 1].y = cur_atlas.right_bottom[tex_index].y;
                UVs[index + 2].y = cur_atlas.right_bottom[tex_index].y;
                UVs[index + 3].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Uses raw UV coordinates, not an atlas entry. The u position is carried from segment to
        /// segment, so the texture runs on along the whole strip instead of restarting at each
        /// segment.
        /// </summary>
        public void DrawLineStripTiled(int count, Vector2[] position, Vector2[] corner, Vector2[] corner2, float[] uv_tiles, Color[] c) {
            if (quadIndex >= numTotalQuads - count) {
                return;
            }

            int index;
            float u;

            u = 0f;

            for (int i = 0; i < (count - 1); i++) {
                index = quadIndex * 4;

                vertices[index + 3].x = corner2[i].x;
                vertices[index + 3].y = -corner2[i].y;

                vertices[index + 2].x = position[i].x - corner[i].x;
                vertices[index + 2].y = -position[i].y + corner[i].y;

                vertices[index].x = corner2[i + 1].x;
                vertices[index].y = -corner2[i + 1].y;

                vertices[index + 1].x = position[i + 1].x - corner[i + 1].x;
                vertices[index + 1].y = -position[i + 1].y + corner[i + 1].y;

                vertices[index].z = vertices[index + 1].z = vertices[index + 2].z = vertices[index + 3].z = z_offset;

                colors[index + 2] = colors[index + 3] = c[i];
                colors[index] = colors[index + 1] = c[i + 1];

                UVs[index + 2].x = u;
                UVs[index + 3].x = u;
                UVs[index].x = u + uv_tiles[i];
                UVs[index + 1].x = u + uv_tiles[i];

                // After each segment, u keeps only its fractional part so it does not keep
                // growing. For example, uv_tiles 0.6 then 0.7 gives segment 0 the range 0 to 0.6
                // and segment 1 the range 0.6 to 1.3. The next segment then starts from 1.3 % 1 =
                // 0.3.
                u = (u + uv_tiles[i]) % 1f;

                // The outer side, the corner2 points, sits at v = 1 and the inner side at v =
                // 0.005.
                UVs[index].y = 1f;
                UVs[index + 1].y = 0.005f;
                UVs[index + 2].y = 0.005f;
                UVs[index + 3].y = 1f;
                
                quadIndex++;
            }
        }

        /// <summary>
        /// Runs once per frame while the background editor is active. sub_state 0 does the one-time
        /// setup and moves to 1, where camera controls and editing run. MenuUpdate runs at the end
        /// of every frame whatever the sub_state.
        /// </summary>
        public void EditorBGUpdate() {
            Vector2 v;

            MouseSelectUpdate();

            v = SCREEN_CENTER;

            state_timer += FRAMETIME_ACTUAL;

            switch (sub_state) {
            case 0:
                editor_level_mode = EditorLevelMode.GEOM;
                ui_manager[1].CreateUIElement(v, 4000, UIElementType.EDITOR_BG);
                // -1 selects the imported geometry in g_editor, so editing starts there until the
                // user cycles to layer 0, 1 or 2.
                bg_active_layer = -1;
                SetBGActiveLayer();

                SetCameraBGColor(level_bg.color);

                sub_state++;
                break;
            case 1:
                CameraControlsSimple();

                // Only one action is handled per frame, in priority order: geometry edits first,
                // then background colour edits, then a completed menu press. When a colour edit is
                // made, the camera colour is pushed straight away.
                if (GeometryAdjustments(false)) {
                } else if (BGColorAdjustments()) {
                    SetCameraBGColor(level_bg.color);
                } else if (InputPressComplete(-1)) {
                    switch (menu_selection) {
                    case 0:
                        // IMPORT MSH PRIMITIVE
                        g_editor.ImportGeometryFromMSHDialog(editor_geometry);
                        break;
                    case 1:
                        // RESET CURRENT LEVEL TO NEW
                        if (bg_active_layer == -1) {
                            g_editor.coll_verts = new Vector2[2];
                        }
                        editor_geometry.InitGeometry();
                        break;
                    case 2:
                        // SELECT TEXTURE, SHOW TEXTURE LIST POPUP
                        TexturePickDialog();
                        break;
                    case 3:
                        // LOAD
                        level_bg.LoadBGDialog();
                        break;
                    case 4:
                        // SAVE
                        level_bg.SaveBGDialog();
                        break;
                    case 10:
                        // Layers cycle through -1, 0, 1, 2 in both directions and wrap at each
                        // end. SetBGActiveLayer is called after each change to re-point
                        // editor_geometry.
                        bg_active_layer--;
                        if (bg_active_layer < -1) {
                            bg_active_layer = 2;
                        }
                        SetBGActiveLayer();
                        break;
                    case 11:
                        bg_active_layer++;
                        if (bg_active_layer > 2) {
                            bg_active_layer = -1;
                        }
                        SetBGActiveLayer();
                        break;
                    case 20:
                        // The import layer (-1) has no scroll speed, so the speed steps of ±0.05
                        // only apply to layers 0 to 2.
                        if (bg_active_layer > -1) {
                            level_bg.layer_speed[bg_active_layer] -= 0.05f;
                        }
                        break;
                    case 21:
                        if (bg_active_layer > -1) {
                            level_bg.layer_speed[bg_active_layer] += 0.05f;
                        }
                        break;
                    case 30:
                        level_bg.PrevFloater();
                        break;
                    case 31:
                        level_bg.NextFloater();
                        break;
                    case 40:
                        CopyImportGeometryToLayer(0);
                        break;
                    case 41:
                        CopyImportGeometryToLayer(1);
                        break;
                    case 42:
                        CopyImportGeometryToLayer(2);
                        break;
                    case 99:
                        // sub_state is reset here so the setup in case 0 runs again the next time
                        // this editor is entered.
                        next_game_state = GameState.GS_MAIN_MENU;
                        sub_state = 0;
                        DestroyAllUI();
                        break;
                    }
                }
                break;
            }

            MenuUpdate();
        }

        /// <summary>
        /// Passes the layer's current geometry and the imported geometry to AddGeometry, with a new
        /// RenderGeometry as the third argument. The new object then replaces the layer. The import
        /// geometry and collision vertices are cleared next. SetBGActiveLayer then points
        /// editor_geometry back to the layer that bg_active_layer selects.
        /// </summary>
        public void CopyImportGeometryToLayer(int layer) {
            editor_geometry = new RenderGeometry(this);
            AddGeometry(level_bg.layer_geometry[layer], g_editor.geometry, editor_geometry);
            level_bg.layer_geometry[layer] = editor_geometry;
            g_editor.geometry.InitGeometry();
            g_editor.coll_verts = new Vector2[2];
            SetBGActiveLayer();
        }

        /// <summary>
        /// Also copies the import texture name onto the merged geometry. It turns the imported
        /// collision vertices into lines before it discards them.
        /// </summary>
        public void CopyImportGeometryToFGLayer() {
            editor_geometry = new RenderGeometry(this);
            AddGeometry(level_fg.fg_geometry, g_editor.geometry, editor_geometry);
            editor_geometry.tex_name = g_editor.geometry.tex_name;
            level_fg.fg_geometry = editor_geometry;
            g_editor.geometry.InitGeometry();
            SetBGActiveLayer();

            int i;
            // coll_verts is read as pairs of points, one line per pair, so the array is expected
            // to have an even length. The array is replaced only after the loop, because the loop
            // still reads it.
            for (i = 0; i < g_editor.coll_verts.Length; i += 2) {
                line_manager.CreateLine(g_editor.coll_verts[i], g_editor.coll_verts[i + 1], true);
            }
            g_editor.coll_verts = new Vector2[2];
        }

        /// <summary>
        /// Same merge as CopyImportGeometryToFGLayer, but into the background geometry. Imported
        /// collision vertices are dropped and no lines are created from them.
        /// </summary>
        public void CopyImportGeometryToBGLayer() {
            editor_geometry = new RenderGeometry(this);
            AddGeometry(level_fg.bg_geometry, g_editor.geometry, editor_geometry);
            editor_geometry.tex_name = g_editor.geometry.tex_name;
            level_fg.bg_geometry = editor_geometry;
            g_editor.geometry.InitGeometry();
            g_editor.coll_verts = new Vector2[2];
            SetBGActiveLayer();
        }

        /// <summary>
        /// Returns "--" for the import layer, which has no scroll speed. Otherwise it returns the
        /// active layer's speed formatted with two decimals.
        /// </summary>
        public string GetActiveScrollSpeed() {
            if (bg_active_layer < 0) {
                return "--";
            } else {
                return ConvertFloatTo2Dec(level_bg.layer_speed[bg_active_layer], false);
            }
        }

        /// <summary>
        /// Decides which geometry editor tools act on. In the level editor state, layer 0 maps to
        /// level_fg.bg_geometry and any other layer to level_fg.fg_geometry. In other states the
        /// index goes into level_bg.layer_geometry.
        /// </summary>
        public void SetBGActiveLayer() {
            if (bg_active_layer < 0) {
                editor_geometry = g_editor.geometry;
            } else {
                if (game_state == GameState.GS_EDITOR_LEVEL) {
                    editor_geometry = (bg_active_layer == 0 ? level_fg.bg_geometry : level_fg.fg_geometry);
                } else {
                    editor_geometry = level_bg.layer_geometry[bg_active_layer];
                }
            }
        }

        /// <summary>
        /// Picks the live prop, item or cat nearest to v. Squared distances are compared, which
        /// gives the same order as real distances without a square root. Because the test is
        /// strict, the first candidate found wins a tie, so props beat items and items beat cats.
        /// </summary>
        public void SelectObject(Vector2 v) {
            float dist1;
            // The start value is a cut-off. Objects whose squared distance is 999999 or more,
            // about 1000 units away, are never picked. If nothing qualifies, both results stay -1.
            float dist2 = 999999f;
            int sel = -1;
            int obj_type = -1;

            for (int i = 0; i < PropManager.MAX_PROPS; i++) {
                if (prop_manager.prop[i].alive) {
                    dist1 = (v - prop_manager.prop[i].position).sqrMagnitude;

                    if (dist1 < dist2) {
                        dist2 = dist1;
                        sel = i;
                        obj_type = 0;
                    }
                }
            }

            for (int i = 0; i < ItemManager.MAX_ITEMS; i++) {
                if (item_manager.item[i].alive) {
                    dist1 = (v - item_manager.item[i].position).sqrMagnitude;

                    if (dist1 < dist2) {
                        dist2 = dist1;
                        sel = i;
                        obj_type = 1;
                    }
                }
            }

            for (int i = 0; i < CatManager.MAX_CATS; i++) {
                if (cat_manager.cat[i].alive) {
                    dist1 = (v - cat_manager.cat[i].position).sqrMagnitude;

                    if (dist1 < dist2) {
                        dist2 = dist1;
                        sel = i;
                        obj_type = 2;
                    }
                }
            }

            obj_selected = sel;
            obj_type_selected = obj_type;
        }

        /// <summary>
        /// obj_to_place holds type codes with offsets. Values below 70 become items of type
        /// obj_to_place - 50, and 70 and above become cats of type obj_to_place - 70. For example,
        /// 53 places ItemType 3 and 72 places CatType 2. Props are never created here.
        /// </summary>
        public void PlaceObject(Vector2 v) {
            if (obj_to_place < 70) {
                obj_type_selected = 1;
                obj_selected = item_manager.CreateItem(v, (ItemType)(obj_to_place - 50), 0f, 0);
            } else {
                obj_type_selected = 2;
                obj_selected = cat_manager.CreateCat(v, (CatType)(obj_to_place - 70), -1);
            }
        }

        public void DuplicateObject(Vector2 pos) {
            // The selection moves to the copy returned by the manager. If obj_selected is not 0, 1
            // or 2, nothing happens.
            switch (obj_type_selected) {
            case 0:
                obj_selected = prop_manager.Duplicate(obj_selected, pos);
                break;
            case 1:
                obj_selected = item_manager.Duplicate(obj_selected, pos);
                break;
            case 2:
                obj_selected = cat_manager.Duplicate(obj_selected, pos);
                break;
            }
        }

        public void DeleteObject() {
            // Only obj_selected is cleared. obj_type_selected keeps its old value.
            if (obj_selected > -1) {
                switch (obj_type_selected) {
                case 0:
                    prop_manager.prop[obj_selected].Destroy(true);
                    break;
                case 1:
                    item_manager.item[obj_selected].Destroy(true);
                    break;
                case 2:
                    cat_manager.cat[obj_selected].Destroy(true);
                    break;
                }

                obj_selected = -1;
            }
        }

        public Vector2 GetSelectedObjectPos() {
            // In decorator mode, the index is read from the foreground or background decorator
            // list, depending on decorator_fg, not from the object managers.
            if (editor_level_mode == EditorLevelMode.DEC) {
                Decorator d = (decorator_fg ? level_fg.fg_dec[obj_selected] : level_fg.bg_dec[obj_selected]);
                return d.pos;
            } else {
                if (obj_selected > -1) {
                    switch (obj_type_selected) {
                    case 0:
                        return prop_manager.prop[obj_selected].position;
                    case 1:
                        return item_manager.item[obj_selected].position;
                    case 2:
                        return cat_manager.cat[obj_selected].position;
                    }
                }
            }
            // Returns the zero vector when nothing is selected or the type is not 0, 1 or 2.
            return Vector2.zero;
        }
    }
}
