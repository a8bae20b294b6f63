/*
 * Converts per-character glyph rectangles and metrics from char_infos into atlas texture
 * coordinates and font-relative sizes for 256 character codes. char_infos, char_base and the atlas
 * entry's coordinates must be filled before InitTextUVs runs.
 */
using UnityEngine;

namespace Ralvelia {
	public class FontInfo{
		public const int NUM_TEXT_CHARS = 256;
		public CharacterInfo[] char_infos = new CharacterInfo[256];
		public int char_res_w, char_res_h, char_height, char_base;
		public UnityEngine.Vector2[] text_left_top, text_right_bottom, text_width_height, text_offset;
		public float[] text_advance;
		public FontInfo()
		{
		}
		/// <summary>
		/// Glyph positions are offset by the font's rectangle inside the atlas, then divided by the
		/// atlas size. For example, left 512 plus glyph x 10 in a 1024-wide atlas gives u =
		/// 0.509765625. v is stored as 1 minus the ratio, so rows counted from the top become
		/// coordinates counted from the bottom.
		/// </summary>
		public void InitTextUVs(GameAtlas atl, int tex_index)
		{
			text_left_top = new UnityEngine.Vector2[NUM_TEXT_CHARS];
			text_right_bottom = new UnityEngine.Vector2[NUM_TEXT_CHARS];
			text_width_height = new UnityEngine.Vector2[NUM_TEXT_CHARS];
			text_offset = new UnityEngine.Vector2[NUM_TEXT_CHARS];
			text_advance = new float[NUM_TEXT_CHARS];
			int ofs_left = atl.coordinates[tex_index].left;
			int ofs_top = atl.coordinates[tex_index].top;
			for (int i = 0; i < NUM_TEXT_CHARS; i++)
			 {
				text_left_top[i].x = (((float)(ofs_left + char_infos[i].x)) / atl.width);
				text_left_top[i].y = (1f - ((((float)(ofs_top + char_infos[i].y)) / atl.height)));
				text_right_bottom[i].x = (((float)((ofs_left + char_infos[i].x + char_infos[i].width))) / atl.width);
				text_right_bottom[i].y = (1f - ((((float)((ofs_top + char_infos[i].y + char_infos[i].height))) / atl.height)));
				// Sizes, offsets and advance are divided by char_base, so a glyph as tall as
				// char_base measures 1.0. With char_base 0, float division yields infinity or NaN
				// instead of throwing.
				text_width_height[i].x = (((float)(char_infos[i].width)) / char_base);
				text_width_height[i].y = (((float)(char_infos[i].height)) / char_base);
				text_offset[i].x = (((float)(char_infos[i].xoffset)) / char_base);
				text_offset[i].y = (((float)(char_infos[i].yoffset)) / char_base);
				text_advance[i] = (((float)(char_infos[i].xadvance)) / char_base);
			 }
		}
	}
}
