/*
 * Holds one pooled ring's state; RingManager reuses these objects in place, sets them on spawn and
 * ages them each frame until alive is cleared.
 */
using UnityEngine;

namespace Ralvelia
{
	public class Ring
	{
		public bool alive;
		public bool flash;
		public Vector2 position;
		public float rotation;
		public float radius;
		public float radius_speed;
		public float thickness;
		public float thickness_speed;
		public float pinch;
		public int segments;
		public Color color1;
		public Color color2;
		public Color color_flash;
		public float flash_timer;
		public float fade;
		public int tex_index;
	}
}
