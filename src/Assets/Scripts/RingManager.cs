/*
 * Keeps a fixed pool of Ring objects made once and reused, searched round-robin from next_ring as
 * in ParticleManager. FullRing claims a free slot and returns it, so a caller such as
 * FullRingFlash can adjust it further. Update grows and fades the live rings and frees finished
 * ones.
 */
using UnityEngine;

namespace Ralvelia
{
	public class RingManager
	{
		public const float FLASH_TIME = 0.05f;

		public int MAX_RINGS;
		public int next_ring;

		public RGame game;
		public Ring[] ring;

		public RingManager(RGame g, int max)
		{
			game = g;
			MAX_RINGS = max;
			ring = new Ring[MAX_RINGS];

			for (int i = 0; i < MAX_RINGS; i++)
			{
				ring[i] = new Ring();
			}
		}

		public void DestroyAll()
		{
			for (int i = 0; i < MAX_RINGS; i++)
			{
				ring[i].alive = false;
			}
		}

		// radius and thickness grow by their speeds each frame; both alphas drop by fade each second
		public Ring FullRing(int tex, Vector2 pos, float radius, float radius_speed, float thickness, float thickness_speed, Color c1, float alpha1, Color c2, float alpha2, float fade)
		{
			// The search covers at most one lap; when every slot is alive, the method returns
			// null, so callers must check before using the result.
			for (int j = 0; j < MAX_RINGS; j++)
			{
				Ring r = ring[next_ring];
				next_ring = (next_ring + 1) % MAX_RINGS;

				if (!r.alive)
				{
					r.alive = true;
					r.flash = false;
					r.tex_index = tex;
					r.position = pos;
					r.rotation = 0f;
					r.radius = radius;
					r.radius_speed = radius_speed;
					r.thickness = thickness;
					r.thickness_speed = thickness_speed;
					r.pinch = 0f;
					// Every ring gets half of ARC360_SEGMENTS, with its rotation and pinch reset
					// to zero; flash_timer and color_flash keep their values from the slot's
					// previous use.
					r.segments = RGame.ARC360_SEGMENTS / 2;
					r.color1 = c1;
					r.color1.a = alpha1;
					r.color2 = c2;
					r.color2.a = alpha2;
					r.fade = fade;
					return r;
				}
			}
			return null;
		}

		// a full ring drawn in color_flash for its first moment
		public void FullRingFlash(int tex, Vector2 pos, float radius, float radius_speed, float thickness, float thickness_speed, Color c1, float alpha1, Color c2, float alpha2, float fade = 1f)
		{
			Ring r = FullRing(tex, pos, radius, radius_speed, thickness, thickness_speed, c1, alpha1, c2, alpha2, fade);

			if (r != null)
			{
				r.flash = true;
				r.flash_timer = FLASH_TIME;
				r.color_flash = Color.white;
			}
		}

		public void Update()
		{
			for (int i = 0; i < MAX_RINGS; i++)
			{
				Ring r = ring[i];

				if (r.alive)
				{
					// The timer counts down on every ring, but flash starts false from FullRing
					// and the && keeps it false, so a leftover timer value cannot turn a flash
					// back on.
					r.flash_timer -= RGame.FRAMETIME_ACTUAL;
					r.flash = r.flash && r.flash_timer > 0f;
					r.radius += r.radius_speed * RGame.FRAMETIME_RATIO;
					r.thickness += r.thickness_speed * RGame.FRAMETIME_RATIO;
					// Both alphas are clamped at zero, so the ring ends only when both colours
					// have faded out.
					r.color1.a = Mathf.Max(0f, r.color1.a - r.fade * RGame.FRAMETIME_ACTUAL);
					r.color2.a = Mathf.Max(0f, r.color2.a - r.fade * RGame.FRAMETIME_ACTUAL);

					// A negative radius_speed or thickness_speed also ends the ring: radius 10
					// with radius_speed -2 at ratio 1 reaches zero on the fifth update.
					if (r.thickness <= 0f || r.radius <= 0f || (r.color1.a <= 0f && r.color2.a <= 0f))
					{
						r.alive = false;
					}
				}
			}
		}
	}
}
