/*
 * Keeps a fixed pool of Particle objects, made once in the constructor and reused, so spawning
 * never allocates and only claims a slot whose alive flag is false. All the public spawners funnel
 * into Add, which searches round-robin from next_particle. Before that, they randomise speed,
 * direction, gravity, size, angle or fade within the ranges they are given. Update, or
 * UpdateSparkle, ages the live particles and frees finished ones each frame. DestroyAll frees
 * every slot at once. Every random value is drawn from UnityEngine.Random.
 */
using UnityEngine;

namespace Ralvelia
{
	public class ParticleManager
	{
		/// <summary>
		/// Every loop is bounded by this value rather than by particle.Length, so it has to stay
		/// equal to the array's size.
		/// </summary>
		public int MAX_PARTICLES;
		/// <summary>
		/// The slot Add tries first, kept modulo MAX_PARTICLES; with a pool of 4 and next_particle
		/// 3, a search checks slots 3, 0, 1 and 2 in that order.
		/// </summary>
		public int next_particle;

		public RGame game;
		public Particle[] particle;

		/// <summary>
		/// With max 0 the pool is empty and every spawn is dropped, because Add's loop never runs;
		/// a negative max makes the array allocation throw.
		/// </summary>
		public ParticleManager(RGame g, int max)
		{
			game = g;
			MAX_PARTICLES = max;
			particle = new Particle[MAX_PARTICLES];

			for (int i = 0; i < MAX_PARTICLES; i++)
			{
				particle[i] = new Particle();
			}
		}

		public void DestroyAll()
		{
			for (int i = 0; i < MAX_PARTICLES; i++)
			{
				particle[i].alive = false;
			}
		}

		// speeds, gravity, friction and growth are per frame (at 60 fps); fade is alpha lost per second.
		// the colour is picked between c1 and c2; a full array drops the new particle.
		void Add(int tex, Vector2 pos, Vector2 vel, float gravity, float friction, float rot, float rot_speed, Vector2 scale, Vector2 scale_speed, Color c1, Color c2, float alpha, float fade)
		{
			// The search is bounded at one full lap. next_particle advances past live slots too,
			// so the next search starts just after the last slot checked, not at the lowest free
			// one.
			for (int j = 0; j < MAX_PARTICLES; j++)
			{
				Particle p = particle[next_particle];
				next_particle = (next_particle + 1) % MAX_PARTICLES;

				if (!p.alive)
				{
					p.alive = true;
					p.tex_index = tex;
					p.position = pos;
					p.velocity = vel;
					p.gravity = gravity;
					p.friction = friction;
					p.rotation = rot;
					p.rot_speed = rot_speed;
					p.scale = scale;
					p.scale_speed = scale_speed;
					p.c1 = c1;
					p.c2 = c2;
					// Picks a uniform random point between c1 and c2, drawing one random value
					// even when they are the same colour.
					p.color = Color.Lerp(c1, c2, UnityEngine.Random.Range(0f, 1f));
					// Alpha is set after the lerp, so the alphas of c1 and c2 play no part in the
					// starting alpha.
					p.color.a = alpha;
					p.fade = fade;
					return;
				}
			}
		}

		public void Single(int tex, Vector2 pos, Vector2 vel, float grav_min, float grav_max, float friction, float rot, float rot_speed, Vector2 scale, Vector2 scale_speed, Color color, float alpha, float fade)
		{
			// Gravity is drawn once per particle from the range. c1 and c2 are the same colour,
			// yet Add still makes its random colour draw, so Single consumes as many random values
			// as Single2.
			Add(tex, pos, vel, UnityEngine.Random.Range(grav_min, grav_max), friction, rot, rot_speed, scale, scale_speed, color, color, alpha, fade);
		}

		public void Single2(int tex, Vector2 pos, Vector2 vel, float grav_min, float grav_max, float friction, float rot, float rot_speed, Vector2 scale, Vector2 scale_speed, Color c1, Color c2, float alpha, float fade)
		{
			// The colour is fixed at spawn somewhere between c1 and c2; only UpdateSparkle changes
			// it later.
			Add(tex, pos, vel, UnityEngine.Random.Range(grav_min, grav_max), friction, rot, rot_speed, scale, scale_speed, c1, c2, alpha, fade);
		}

		// puffs thrown along dir, or every way when dir is zero
		void Smoke(int tex, Vector2 pos, Vector2 dir, int count, float spd_min, float spd_max, float grav_min, float grav_max, float friction, float sz_min, float sz_max, float sz_speed, Color c1, Color c2, float alpha, float fade_min, float fade_max)
		{
			for (int i = 0; i < count; i++)
			{
				// dir is used as given, not normalised, so its length scales the speed: dir (0,2)
				// with a drawn speed of 3 gives velocity (0,6). A zero dir gives each puff its own
				// random unit direction.
				Vector2 d = (dir == Vector2.zero) ? game.RandomUnitVector() : dir;
				// Each puff gets a random angle over the full circle and no spin. It gets the same
				// drawn size on both axes and grows equally on both by sz_speed. Its fade is drawn
				// separately.
				Add(tex, pos, d * UnityEngine.Random.Range(spd_min, spd_max), UnityEngine.Random.Range(grav_min, grav_max), friction,
					UnityEngine.Random.Range(0f, Mathf.PI * 2f), 0f, UnityEngine.Random.Range(sz_min, sz_max) * Vector2.one, sz_speed * Vector2.one,
					c1, c2, alpha, UnityEngine.Random.Range(fade_min, fade_max));
			}
		}

		public void RadialSmoke(int tex, Vector2 pos, int count, float spd_min, float spd_max, float grav_min, float grav_max, float friction, float sz_min, float sz_max, float sz_speed, Color color, float alpha, float fade_min, float fade_max)
		{
			Smoke(tex, pos, Vector2.zero, count, spd_min, spd_max, grav_min, grav_max, friction, sz_min, sz_max, sz_speed, color, color, alpha, fade_min, fade_max);
		}

		public void RadialSmoke2(int tex, Vector2 pos, int count, float spd_min, float spd_max, float grav_min, float grav_max, float friction, float sz_min, float sz_max, float sz_speed, Color c1, Color c2, float alpha, float fade_min, float fade_max)
		{
			Smoke(tex, pos, Vector2.zero, count, spd_min, spd_max, grav_min, grav_max, friction, sz_min, sz_max, sz_speed, c1, c2, alpha, fade_min, fade_max);
		}

		/// <summary>
		/// When dir is zero, this behaves exactly like RadialSmoke, with each puff thrown its own
		/// random way.
		/// </summary>
		public void RadialSmokeSpread(int tex, Vector2 pos, Vector2 dir, int count, float spd_min, float spd_max, float grav_min, float grav_max, float friction, float sz_min, float sz_max, float sz_speed, Color color, float alpha, float fade_min, float fade_max)
		{
			Smoke(tex, pos, dir, count, spd_min, spd_max, grav_min, grav_max, friction, sz_min, sz_max, sz_speed, color, color, alpha, fade_min, fade_max);
		}

		// streaks lie along their flight
		public void RadialStreaks2(int tex, Vector2 pos, int count, float spd_min, float spd_max, float gravity, float friction, Vector2 scale, Vector2 scale_speed, Color c1, Color c2, float alpha, float fade_min, float fade_max)
		{
			for (int i = 0; i < count; i++)
			{
				// The same angle sets both the travel direction and the rotation, which is what
				// keeps the streak aligned with its flight.
				float rot = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
				Add(tex, pos, game.AngleToVector(rot) * UnityEngine.Random.Range(spd_min, spd_max), gravity, friction, rot, 0f, scale, scale_speed, c1, c2, alpha, UnityEngine.Random.Range(fade_min, fade_max));
			}
		}

		public void DirectionalStreaks(int tex, Vector2 pos, int count, float rot, Vector2 scale, Vector2 scale_speed, float spd_min, float spd_max, float gravity, float friction, Color color, float alpha, float fade_min, float fade_max)
		{
			for (int i = 0; i < count; i++)
			{
				// All streaks share one angle and one colour; they differ only in their drawn
				// speed and fade.
				Add(tex, pos, game.AngleToVector(rot) * UnityEngine.Random.Range(spd_min, spd_max), gravity, friction, rot, 0f, scale, scale_speed, color, color, alpha, UnityEngine.Random.Range(fade_min, fade_max));
			}
		}

		// streaks born on a circle of radius round pos, falling in and shrinking by a share of their size each frame
		public void StreakWell2(int tex, Vector2 pos, int count, float radius, float spd_min, float spd_max, Color c1, Color c2, Vector2 scale, float shrink_min, float shrink_max, float alpha, float fade)
		{
			for (int i = 0; i < count; i++)
			{
				// The position is on the circle at angle rot, and the negated speed below points
				// the velocity back toward pos; there is no gravity or friction.
				float rot = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
				Vector2 d = game.AngleToVector(rot);
				// Update adds scale_speed to scale, so only a negative shrink value shrinks the
				// streak. With scale (2,1) and shrink -0.1, it loses (0.2,0.1) per frame at ratio
				// 1, and both axes reach zero after 10 frames.
				Add(tex, pos + d * radius, d * -UnityEngine.Random.Range(spd_min, spd_max), 0f, 0f, rot, 0f, scale, scale * UnityEngine.Random.Range(shrink_min, shrink_max), c1, c2, alpha, fade);
			}
		}

		// a particle dies when faded out or shrunk away; UpdateSparkle also re-picks each colour between c1 and c2
		public void Update(bool sparkle = false)
		{
			// The per-frame rates (growth, friction, gravity, velocity, spin) are scaled by
			// FRAMETIME_RATIO, while fade is multiplied by FRAMETIME_ACTUAL.
			float ft = RGame.FRAMETIME_RATIO;

			for (int i = 0; i < MAX_PARTICLES; i++)
			{
				Particle p = particle[i];

				if (p.alive)
				{
					// Fading and growth are applied before the death check, so a particle that
					// dies this frame is not moved.
					p.color.a -= p.fade * RGame.FRAMETIME_ACTUAL;
					p.scale += p.scale_speed * ft;

					// A particle dies when either scale axis reaches zero, which covers streaks
					// that shrink unevenly.
					if (p.color.a <= 0f || p.scale.x <= 0f || p.scale.y <= 0f)
					{
						p.alive = false;
						continue;
					}

					// Friction removes a fixed amount of speed per frame rather than a fraction,
					// clamped at zero so it cannot reverse the motion. Speed 5 with friction 2 at
					// ratio 1 scales the velocity by 3/5; friction 6 stops it. The sp > 0 guard
					// avoids dividing by zero.
					float sp = p.velocity.magnitude;
					if (sp > 0f)
					{
						p.velocity *= Mathf.Max(0f, sp - p.friction * ft) / sp;
					}
					// Gravity is added to y alone, after friction, so this frame's gravity gain is
					// not reduced by friction until the next frame.
					p.velocity.y += p.gravity * ft;
					p.position += p.velocity * ft;
					p.rotation += p.rot_speed * ft;

					if (sparkle)
					{
						// The current alpha is saved, so re-picking the colour does not undo the
						// fade.
						float a = p.color.a;
						p.color = Color.Lerp(p.c1, p.c2, UnityEngine.Random.Range(0f, 1f));
						p.color.a = a;
					}
				}
			}
		}

		public void UpdateSparkle()
		{
			Update(true);
		}
	}
}
