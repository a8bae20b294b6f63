/*
 * Turns the pixel rectangle of every atlas entry into normalised texture coordinates and a pixel
 * size. width, height and coordinates must be set before InitAtlasInfo runs.
 */
using UnityEngine;

namespace Ralvelia {
	public class GameAtlas {

		public int width, height;
		public AtlasCoord[] coordinates;
		public int num_entries;
		public UnityEngine.Vector2[] left_top, right_bottom, sprite_size;

		public GameAtlas()
		{
		}

		public void InitAtlasInfo()
		{
			num_entries = coordinates.Length;
			left_top = new UnityEngine.Vector2[num_entries];
			right_bottom = new UnityEngine.Vector2[num_entries];
			sprite_size = new UnityEngine.Vector2[num_entries];
			for (int i = 0; i < num_entries; i++)
			 {
				left_top[i].x = ((float)(coordinates[i].left) / width);
				left_top[i].y = (1f - ((float)(coordinates[i].top) / height));
				// The far edges are pulled in by a tenth of a pixel; for example, left 0 and width
				// 64 in a 256-wide atlas gives (63.9)/256, just inside the sprite's last pixel
				// column.
				right_bottom[i].x = (((coordinates[i].width + coordinates[i].left - 0.1f)) / width);
				right_bottom[i].y = (1f - (((coordinates[i].height + coordinates[i].top - 0.1f)) / height));
				sprite_size[i].x = coordinates[i].width;
				sprite_size[i].y = coordinates[i].height;
			 }
		}
	}
}
