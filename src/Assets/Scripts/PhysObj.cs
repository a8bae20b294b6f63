using UnityEngine;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace Ralvelia
{
	// Base of Cat, Item and Prop: a thing with a Farseer body in game.world.
	public class PhysObj
	{
		public RGame game;

		public Vector2 position;
		public float size;
		public float rotation;

		public Body body;
		public Fixture fixture;

		public bool alive;
		public float hit_points;

		// Physical tuning
		public float bounce;
		public float friction;
		public float friction_standing;
		public float density;
		public float max_impulse;
		public float max_impulse2;
		public float angular_damping;
		public float exp_push;
		public float toss_push;
		public Vector2 impulse;

		public bool stationary;
		public bool invulnerable;
		public LevelFilter filter;
		public int tex_index;

		public float debug_fade;
		public string debug_text1;
		public string debug_text2;
		public string debug_text3;

		// Impulses are given as a change of velocity, like SendFlying's push * body.Mass.
		public void ApplyImpulse(Vector2 imp)
		{
			body.ApplyLinearImpulse(MathHelper.ToFVec(imp * body.Mass));
		}

		public void ApplyImpulse()
		{
			ApplyImpulse(impulse);
		}

		public void ApplySpin(float spin)
		{
			body.AngularVelocity += spin;
		}

		public void KillBody()
		{
			game.world.RemoveBody(body);
		}

		public void KillMomentum()
		{
			body.LinearVelocity = FVector2.Zero;
			body.AngularVelocity = 0f;
		}
	}
}
