using UnityEngine;

namespace Ralvelia
{
	// A single textured quad standing in for a prop's geometry; saved and loaded by the editors.
	public class Quad
	{
		/// <summary>
		/// Planar transform: 2D position and scale plus a single rotation angle.
		/// </summary>
		public Vector2 pos;
		public Vector2 scl;
		public float rot;
		public Color color;
		public bool flip;
		public int tex_index;
		public string tex_name;
		public bool set;
	}
}
