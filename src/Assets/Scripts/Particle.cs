/*
 * Holds one pooled particle's state; ParticleManager sets every one of these fields on spawn, then
 * advances them each frame.
 */
using UnityEngine;

namespace Ralvelia
{
	public class Particle
	{
		public bool alive;
		public Vector2 position;
		public Vector2 velocity;
		public float gravity;
		public float friction;
		public float rotation;
		public float rot_speed;
		public Vector2 scale;
		public Vector2 scale_speed;
		public Color color;
		public Color c1;
		public Color c2;
		public float fade;
		public int tex_index;
	}
}
