/*
 * Models one launchable cat as a Farseer circle body with its own fuse, explosion, animation and
 * tail. Create resets the per-life state, applies the chosen type's stats, then builds a static
 * body that stays put until SendFlying turns it dynamic. Update must run every frame after Create,
 * because it reads the body. Each frame it counts down the teleport-in delay and grows the size,
 * runs per-type physics tweaks, animation and tail, spawns flight trails, burns the fuse and makes
 * the waiting cat hop. The collision callbacks react to landings, per-type wall contacts and pain.
 * Destroy spawns the explosion and items, then removes the body.
 */
using System;
using Microsoft.Xna.Framework;
using Vector2 = UnityEngine.Vector2; using Random = UnityEngine.Random;
using Mathf = UnityEngine.Mathf;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Ralvelia
{
	/// <summary>
	/// Instances are identified by cat_num and start not alive. Create brings one to life and
	/// Destroy ends it, so one instance can serve several lives.
	/// </summary>
	public class Cat : PhysObj
	{
		/// <summary>
		/// The body is not built here. Create builds it through SetInitialPhysics, so no physics
		/// member may be touched before Create has run.
		/// </summary>
		public Cat (RGame g, int c_num)
		{
			game = g;
			cat_num = c_num;
			alive = false;
		}
		
		// Other Attributes
		public CatType type;
		/// <summary>
		/// Compared against game.active_cat, which also indexes game.cat_manager.cat, and stored in
		/// the body's PhysicsUserData by SetInitialPhysics.
		/// </summary>
		public int cat_num;
		/// <summary>
		/// Counts down alongside the fuse only while active. Create starts it at 0.1.
		/// </summary>
		public float inv_timer;
		/// <summary>
		/// Fuse length after mode, power and rounding adjustments in Create. AddBlastsAndTime
		/// raises it together with timer.
		/// </summary>
		public float timer_default;
		/// <summary>
		/// Seconds left on the fuse. Update burns it only while active, Update2 burns it on its own
		/// schedule, and reaching zero calls Destroy.
		/// </summary>
		public float timer;
		/// <summary>
		/// While this is 0 and the cat is the active one and has teleported in, Update pins it to
		/// original_x and runs the idle hop. CollisionReaction's pain handling needs it above 0.
		/// </summary>
		public int blasts;
		/// <summary>
		/// Create sets 3, or 4 when upgraded, and 5 or 6 in relay and rush modes. SendFlying and
		/// the pre-jump animation compare blasts against it.
		/// </summary>
		public int blast_limit;
		/// <summary>
		/// Slot in the teleport-in sequence. UpdateTeleportTimer adds 0.5 s per step, and
		/// NextUnusedOrder keeps it distinct among alive cats on the same level filter.
		/// </summary>
		public int order;
		/// <summary>
		/// Set only by SetFlyingPhysics. While true, Update spawns trails and tracks distance and
		/// speed, and CollisionReaction runs its flying branch.
		/// </summary>
		public bool flying;
		/// <summary>
		/// When true, Update burns the fuse, records tracer points and plays the fuse cue, and
		/// ProcessTail emits tail smoke.
		/// </summary>
		public bool active;
		/// <summary>
		/// Restitution used while standing, before flight; SetInitialPhysics applies it. Each type
		/// sets it as a fraction of bounce.
		/// </summary>
		public float bounce_jump;
		/// <summary>
		/// Size of the idle hop impulse. Update applies it along negative Vector2.up.
		/// </summary>
		public float jump_impulse;
		public float smashing_power;
		/// <summary>
		/// Seconds until the next idle hop of a waiting cat. ResetJumpTimer refills it, and the
		/// ACTIVE_GROUND idle cues push it back by 2–3 s.
		/// </summary>
		public float jump_timer;
		/// <summary>
		/// Update snaps a waiting cat back to this x every frame. SetPosition and Create keep it in
		/// step with position.
		/// </summary>
		public float original_x;
		public float speed;
		/// <summary>
		/// PreJumpBlastAnim normalises it and points the eyes along it.
		/// </summary>
		public Vector2 predict_vel;
		
		// Upgraded Cats
		public bool upgraded;
		
		// Color Attributes
		public UnityEngine.Color color_overlay;
		/// <summary>
		/// Create copies these from the game.k_color_* tables indexed by (int)type. For the
		/// firecat, Update overwrites the first five every frame with a pulsing glow.
		/// </summary>
		public UnityEngine.Color color;
		public UnityEngine.Color color_shine;
		public UnityEngine.Color color_eye;
		public UnityEngine.Color color_whites;
		public UnityEngine.Color color_smoke;
		public UnityEngine.Color color_body;
		
		// Image Attributes
		public float shaking;
		public float shaking_flash;
		/// <summary>
		/// Create sets -1 by default and for the firecat, cheetah and panther, and a texture index
		/// for the other types.
		/// </summary>
		public int tex_index_fur;
		public int tex_index_nose;
		public int tex_index_tail;
		public int tex_ear;
		public int tex_arm;
		public int tex_leg;
		/// <summary>
		/// Per-type factor set in Create, 1.0 by default.
		/// </summary>
		public float fur_scale;
		/// <summary>
		/// Direction the eyes aim. ProcessAnim blends a_look_at * look_dir into eye_look.
		/// LookAtActiveCat, LookInDirection and some face overrides write it.
		/// </summary>
		public Vector2 look_dir;
		/// <summary>
		/// Copied from body velocity each flying frame. ProcessTail swings the tail opposite to it,
		/// and the comet trail uses its angle.
		/// </summary>
		public Vector2 fly_dir;
		
		// Explosion Properties
		public float exp_range;
		/// <summary>
		/// These four start at 25/100/30/0.8 and are overridden per type. exp_range, exp_impulse
		/// and exp_damage go to game.ExplodeObjects. exp_effects scales particle counts, ring sizes
		/// and the camera-shake tier in Destroy.
		/// </summary>
		public float exp_damage;
		public float exp_impulse;
		public float exp_effects;

		// Animation Properties
		public const float CAT_SIZE_MOD = 1.4f;
		/// <summary>
		/// Must equal the length of tail_pos, because ProcessTail walks indices TAIL_SEGMENTS-1
		/// down to 0.
		/// </summary>
		public const int TAIL_SEGMENTS = 5;
		public const float BLEND0_IN = 0.05f;
		public const float BLEND0_OUT = 0.95f;
		public const float BLEND1_IN = 0.1f;
		public const float BLEND1_OUT = 0.9f;
		public const float BLEND2_IN = 0.15f;
		public const float BLEND2_OUT = 0.85f;
		public const float BLEND3_IN = 0.2f;
		public const float BLEND3_OUT = 0.8f;
		public const float BLEND4_IN = 0.3f;
		public const float BLEND4_OUT = 0.7f;
		/// <summary>
		/// Streak size passed to RadialStreaks2 in Destroy.
		/// </summary>
		Vector2 streak = new Vector2(0.25f,1.6f);
		Vector2 grow = new Vector2(-0.003f,-0.005f);
		public float smoke_lo = 0.92f;
		public float smoke_hi = 0.97f;
		
		// Teleport in Animation Properties
		public bool teleported_in;
		/// <summary>
		/// Seconds until the cat appears. Create sets 10 and UpdateTeleportTimer can only lower it.
		/// Update counts it down only while teleported_in is false.
		/// </summary>
		public float teleport_timer;
		/// <summary>
		/// Spawn point; far_dist is measured from here.
		/// </summary>
		public Vector2 start_pos;
		/// <summary>
		/// Largest distance from start_pos reached while flying. Destroy adds it to the mission
		/// travel distance.
		/// </summary>
		public float far_dist;
		public bool was_alive;
		/// <summary>
		/// Target size. Update eases size toward it while it is more than 0.01 larger, so growth
		/// only happens after SizeScale raises it above size.
		/// </summary>
		public float size_poof;
		/// <summary>
		/// Velocity captured just before the solver resolves a contact.
		/// </summary>
		FVector2 pre_velocity;
		
		// Panther Properties
		public Vector2 panther_grav = Vector2.up;
		/// <summary>
		/// Panther: seconds-scaled strength of the extra pull toward the last struck surface. Snow
		/// leopard: reused as a short cooldown between wall bounces. Both count down in Update.
		/// </summary>
		public float panther_fade;
		
		// Snow Leopard Properties
		public int counter1;
		
		// Pain Properties
		float last_impulse;
		/// <summary>
		/// impact_point is the world contact point of the strongest manifold point. last_impact and
		/// last_impulse remember the last contact that was acted on, so repeated reports of the
		/// same impact are skipped.
		/// </summary>
		Vector2 impact_point = Vector2.zero;
		Vector2 last_impact = Vector2.zero;
		/// <summary>
		/// Seconds since LimitExplosionStrength last ran; Update increments it. The last strength
		/// and position are kept to damp hits that come in quick succession.
		/// </summary>
		float impact_exp_timer;
		float impact_exp_last_str;
		Vector2 impact_exp_last_position = Vector2.zero;
		/// <summary>
		/// Audio cue indices for soft and hard pain sounds. Cheetah, panther and lion switch to a
		/// different pair in Create.
		/// </summary>
		public int pain_soft;
		public int pain_hard;
		public float pain_pitch;
		public float general_pitch;
		
		// Fly Timer
		public float fly_timer;
		/// <summary>
		/// Set by the bobcat's collision reaction. Update then freezes the body on the next frame
		/// and clears the flag.
		/// </summary>
		public bool set_static;
		
		// Firecat Variables
		public float glow_pulse;
		/// <summary>
		/// glow_pulse is a phase wrapped at 2π; glow_out is its sine, in -1..1, which drives the
		/// firecat colours.
		/// </summary>
		public float glow_out;
		/// <summary>
		/// One-shot latches so the fuse cue and the closing blink each fire once per life. Create
		/// clears both.
		/// </summary>
		public bool fuse_sound_start;
		public bool fuse_blink;
		
		// Particles
		public float bump_timer;
		/// <summary>
		/// Recomputed each Update. True when the pusher is shown and at least two blasts remain.
		/// </summary>
		public bool pre_jump_blast;
		/// <summary>
		/// Hue in 0..1 that the Starstream trail cycles through.
		/// </summary>
		public float streak_hue;
		public UnityEngine.Color streak_color1;
		public UnityEngine.Color streak_color2;
		
		/// Player Motion Methods ///		

		public bool deactive_next_touch;

		/// <summary>
		/// Example: vx = 10 keeps a quarter of the spin and adds a random 0.4–0.7 plus 0.5. vx =
		/// -10 adds the negated random value minus 0.5. vx = 0 takes the else branch, so it spins
		/// negatively.
		/// </summary>
		public void JumpMotion()
		{
			body.AngularVelocity *= 0.25f;
			
			if(body.LinearVelocity.X > 0)
			{
				body.AngularVelocity += UnityEngine.Random.Range(0.4f,0.7f)+body.LinearVelocity.X*0.05f;
			}
			else
			{
				body.AngularVelocity += -UnityEngine.Random.Range(0.4f,0.7f)+body.LinearVelocity.X*0.05f;
			}
			
			StartFaceAnim(FaceAnim.BOUNCE, 0.25f);
		}
		
		/// Create/Destroy ///

		public void Destroy(bool quick = false)
		{
			// Only an alive cat is destroyed, so a second call does nothing. With quick set, all
			// effects, explosion damage and item spawns are skipped, but the bookkeeping at the
			// end still runs.
			if(alive)
			{
				// Stops the stoppable cue slots: the fuse cue started on slot 1 in Update and the
				// snow leopard voice on slot 0 in CollisionReaction.
				game.audio.StopCueNow(0);
				game.audio.StopCueNow(1);
				
				if(!quick)
				{
					ItemManager im = game.item_manager;
					// angle starts random and is carried through the smoke and kitten loops, so
					// their puffs keep rotating around the cat instead of restarting.
					Vector2 push; float angle = UnityEngine.Random.Range(0f,UnityEngine.Mathf.PI*2f); int it;
					
					// Flash and rings scale with size and exp_effects, so bigger types get bigger
					// bursts.
					game.pm_back.Single(4,position,Vector2.zero,0f,0f,0f,0f,0f,size*2f*Vector2.one,size*0.2f*Vector2.one,game.C_cat_spark3,1.2f,4f);
					game.pm_back.Single(83,position,Vector2.zero,0f,0f,0f,UnityEngine.Random.Range(0f,UnityEngine.Mathf.PI*2f),UnityEngine.Random.Range(0.1f,0.15f),size*0.8f*Vector2.one,size*0.01f*Vector2.one,game.C_cat_spark0,1.1f,1f);
					game.pm_back.Single(83,position,Vector2.zero,0f,0f,0f,UnityEngine.Random.Range(0f,UnityEngine.Mathf.PI*2f),UnityEngine.Random.Range(0.2f,0.25f),size*0.5f*Vector2.one,size*0.015f*Vector2.one,game.C_cat_spark1,1.1f,0.9f);
					game.pm_ring.FullRingFlash(9,position,size*1.1f,0.3f+0.2f*exp_effects,0.25f,-0.009f+exp_effects*0.0015f,game.C_cat_spark1,1f,game.C_cat_spark2,1f);
					game.pm_ring.FullRingFlash(9,position,size*0.55f,0.025f*size,0.55f*size,-0.02f*size,game.C_cat_spark2,1f,game.C_cat_spark4,1f,0.5f);
					
					game.audio.PlayCuePos(108,position);
					
					if(type == CatType.SHORTHAIR)
					{
						// SHORTHAIR
						
						game.pm_ring.FullRing(9,position,size*1.3f,0.5f+0.3f*exp_effects,0.5f,0.02f,game.C_cat_spark2,1f,game.C_cat_spark1,0.2f,1.2f);
						
						// The extra ring and cue play only for the shorthair.
						game.audio.PlayCuePos(9,position);
					}
					
					if(type != CatType.FIRECAT)
					{
						// Puff counts scale with exp_effects and RGame.p_explode. Example:
						// exp_effects 1.0 and p_explode 1 give (int)(1*10) = 10 and (int)(1*16) =
						// 16 puffs. The second layer is larger and slower.
						game.pm_main.RadialSmoke(7,position,(int)(exp_effects*(5+5*RGame.p_explode)), 0.12f+0.12f*exp_effects, 0.12f+0.15f*exp_effects, -0.0f, -0.015f, 0.0035f, 1.3f*exp_effects, 2.0f*exp_effects,0.002f, color_smoke, 1f, 0.6f, 0.8f);
						game.pm_main.RadialSmoke(7,position,(int)(exp_effects*(8+8*RGame.p_explode)), 0.18f+0.12f*exp_effects, 0.18f+0.17f*exp_effects, -0.0f, -0.01f, 0.003f, 0.45f*exp_effects, 0.8f*exp_effects,0.001f, color_smoke, 1f, 0.7f, 1f);
					
						if(!game.cat_bg) game.audio.PlayCuePos(0,position);
					}
					else
					{
						// FIRECAT
						
						game.pm_spark.RadialSmoke2(47,position,(int)(exp_effects*(2+5*RGame.p_explode)), 0.15f*exp_effects, 0.3f*exp_effects, 0f, 0f, 0.002f, 1.4f, 2.1f,-0.003f,game.C_cat_spark0,game.C_cat_spark1,1f,0.7f,1f);
						// This firecat smoke count ignores exp_effects: 5+8*p_explode.
						game.pm_main.RadialSmoke(7,position,5+8*RGame.p_explode, 0.2f, 0.4f, -0.01f, -0.0f, 0.003f, 0.6f, 1.5f, 0.01f, color_smoke, 1f, 0.6f, 1.1f);
					}

					game.pm_spark.RadialStreaks2(110,position,(int)(exp_effects*(10+10*RGame.p_explode)), 0.35f*exp_effects, 0.55f*exp_effects, 0f, 0.002f, streak, Vector2.zero, game.C_cat_spark1, game.C_cat_spark3,1f,0.8f,1f);
					
					// Picks the shake tier from exp_effects. Below 1.0 it uses STEEP_2; from 1.0
					// up to 1.3, STEEP_3; otherwise POWER_2. Example: a non-upgraded lion at 1.9
					// gets POWER_2 at strength 1 + 0.38 = 1.38.
					if(exp_effects < 1.0f)
					{
						game.camera.PlayShake(CameraShakeType.STEEP_2,0.8f+exp_effects*0.2f);
					}
					else if(exp_effects < 1.3f)
					{
						game.camera.PlayShake(CameraShakeType.STEEP_3,0.9f+exp_effects*0.2f);
					}
					else
					{
						game.camera.PlayShake(CameraShakeType.POWER_2,1f+exp_effects*0.2f);
					}
					
					game.ExplodeObjects(position, exp_range, exp_impulse, 0.4f, exp_damage, false);
					// Gem radius grows with size. Example: a lion, 3.5 * 1.4 = 4.9 after
					// CAT_SIZE_MOD, collects within 1 + 17.15 = 18.15.
					game.GetNearbyGems(position,1f+(size*3.5f));
					
					if(type == CatType.FIRECAT)
					{
						// FIRECAT
						push = game.item_manager.NearestCagePos(12f,60f,position); if(push == Vector2.zero) push = position+MathHelper.ToUVec(body.LinearVelocity);
						// The target is the nearest cage found by NearestCagePos. If that returns
						// Vector2.zero, the fireballs aim along the current velocity instead.
						// toward_cage is the central firing angle.
						float toward_cage = game.VectorToAngle2(push-position);
						for(int i = 0; i < 5; i++)
						{
							// i = 0..4 gives offsets of -0.6, -0.3, 0, 0.3 and 0.6 rad, each with
							// ±0.1 jitter, so the five fireballs fan around the target.
							angle = toward_cage + ((i-2)*0.3f)+UnityEngine.Random.Range(-0.1f,0.1f);
							push = game.AngleToVector(angle)*UnityEngine.Random.Range(25.5f*exp_effects,30.5f*exp_effects);
							// Spawned slightly out along their push, scaled by size, so they start
							// outside the cat. Each also gets a fixed 2-unit kick along negative
							// Vector2.up.
							it = im.CreateItem(position+push*(size*0.02f),ItemType.FIREBALL,0f,0);
							im.item[it].ApplyImpulse(push-Vector2.up*2f);
						}
					}
					else
					{
						// Count is 1 + (int)(exp_effects*2.01). Examples: 0.9 gives 1+1 = 2 puffs,
						// 1.0 gives 1+2 = 3 puffs, 1.9 gives 1+3 = 4 puffs.
						for(int i = 0; i < 1+(int)(exp_effects*2.01f); i++)
						{
							push = game.AngleToVector(angle)*UnityEngine.Random.Range(8.5f*exp_effects,12.5f*exp_effects);
							it = im.CreateItem(position+push*(size*0.03f),ItemType.EFFECT_SMOKE,0f,(int)type);
							im.item[it].color_smoke = color_smoke;
							im.item[it].ApplyImpulse(push+MathHelper.ToUVec(body.LinearVelocity)*0.5f);
							// Advances 2π/3 to π radians, so consecutive puffs land at least a
							// third of a turn apart.
							angle += UnityEngine.Random.Range(2.0943952f,Mathf.PI);
						}
					}
					
					if(game.power_manager.explode_kittens)
					{
						// The explode_kittens power adds five KITTEN items. They continue the same
						// angle sequence and inherit half the cat's velocity.
						for(int i = 0; i < 5; i++)
						{
							push = game.AngleToVector(angle)*UnityEngine.Random.Range(12.5f*exp_effects,15.5f*exp_effects);
							it = im.CreateItem(position+push*(size*0.03f),ItemType.KITTEN,0f,(int)type);
							im.item[it].color_smoke = color_smoke;
							im.item[it].ApplyImpulse(push+MathHelper.ToUVec(body.LinearVelocity)*0.5f);
							angle += UnityEngine.Random.Range(2.0943952f,Mathf.PI);
						}
					}
					
					if(type == CatType.PANTHER)
					{
						game.audio.PlayCuePos(12,position);
						game.audio.PlayCuePos(13,position);
						// The panther's explosion also leaves a BLACK_HOLE item at the blast
						// point.
						im.CreateItem(position,ItemType.BLACK_HOLE,0f,0);
					}
					
					if(upgraded)
					{
						game.mission_manager.m_comp_upgraded_cat++;
					}
					
					game.ta_shrink_on = true;
				}
				
				// Clears the active cat unconditionally and decrements the live count. Powers end
				// with each cat. The body is taken out of the world, and the next Create builds a
				// new one.
				game.active_cat = -1;
				alive = false;
				game.cat_manager.num_cats--;
				
				game.cat_manager.AllCatsCheer();
				game.power_manager.DeactivatePowers();
				
				// Truncates far_dist to whole units before adding it.
				game.mission_manager.m_travel_distance += (int)far_dist;
				
				if(body != null) game.world.RemoveBody(body);
				
				game.bomb_button = false;
			}
		}
		
		public void MinorExplosion(float exp_str)
		{
			// Example: a tiger (exp_effects 1.55) hit at exp_str 0.5 gives ex = 0.6 * 1.55 * 0.75
			// ≈ 0.70. The +0.1 keeps a minimum burst even at tiny strength.
			float ex = (exp_str+0.1f)*exp_effects*0.75f;
			
			game.pm_ring.FullRing(52,position,ex*0.5f,0.3f+0.2f*ex,0.15f,0.03f,color,1f,color,0.75f,2f);
			game.pm_main.RadialSmoke(7,position,(int)(ex*(5+5*RGame.p_explode)), 0.11f+0.11f*ex, 0.14f+0.14f*ex, -0.0f, -0.015f, 0.004f, 1.3f*ex, 2.0f*ex,0.002f, color_smoke, 1f, 0.6f, 0.8f);
			game.pm_main.RadialSmoke(7,position,(int)(ex*(6+12*RGame.p_explode)), 0.2f+0.12f*ex, 0.24f+0.18f*ex, -0.0f, -0.01f, 0.003f, 0.45f*ex, 0.8f*ex,0.001f, color_smoke, 1f, 0.8f, 1f);
			
			game.pm_spark.RadialSmoke2(47,position,(int)(5+ex*(3*RGame.p_explode)), 0.07f*ex, 0.18f*ex, 0f, 0f, 0.003f, 1.1f, 1.9f,-0.003f,game.C_cat_spark0,game.C_cat_spark2,1f,1f,1.3f);
			
			game.camera.PlayShake(CameraShakeType.STEEP_2,0.25f+ex);
			
			// Range scales with sqrt(exp_str) and damage and impulse scale linearly. Example: a
			// tiger (range 45) at exp_str 0.5 reaches 45 * 0.707 * 0.8 ≈ 25.5.
			game.ExplodeObjects(position, exp_range*UnityEngine.Mathf.Sqrt(exp_str)*0.8f, exp_impulse*exp_str*0.75f, 0.4f, exp_damage*exp_str*0.8f, false);
		}
		
		public void TeleportEffect(float exp_str)
		{
			// Update passes size*0.3. Example: a shorthair of size 3.22 gives ex ≈ 0.97, so
			// (int)(0.97*30) = 28 smoke puffs.
			float ex = exp_str;
			
			game.pm_back.Single(4,position,Vector2.zero,0f,0f,0f,0f,0f,size*1.5f*Vector2.one,size*0.15f*Vector2.one,game.C_cat_spark3,1.1f,4f);
			game.pm_back.Single(83,position,Vector2.zero,0f,0f,0f,UnityEngine.Random.Range(0f,UnityEngine.Mathf.PI*2f),UnityEngine.Random.Range(0.1f,0.15f),size*1f*Vector2.one,size*0.01f*Vector2.one,game.C_cat_spark1,1.1f,0.8f);
			game.pm_back.Single(83,position,Vector2.zero,0f,0f,0f,UnityEngine.Random.Range(0f,UnityEngine.Mathf.PI*2f),UnityEngine.Random.Range(0.2f,0.25f),size*0.7f*Vector2.one,size*0.015f*Vector2.one,game.C_cat_spark0,1.1f,0.7f);
			game.pm_ring.FullRingFlash(9,position,size*0.6f,0.06f+0.06f*ex,0.6f*size,-0.08f,game.C_cat_spark1,1f,game.C_cat_spark3,1f,0.5f);
			
			game.pm_main.RadialSmoke(7,position,(int)(ex*30f), 0.1f+0.06f*ex, 0.12f+0.08f*ex, -0.0f, -0.0f, 0.003f, 0.1f*ex, 0.3f*ex, 0.03f*ex, color_smoke, 1f, 0.9f, 1.2f);
		}
		
		public void UpdateTeleportTimer()
		{
			// Only ever lowers the timer. The base is 0.25 s when the intro is skipped or keyframe
			// 0 is disabled, otherwise keyframe 0's time minus 0.75. Order then staggers the cats
			// by 0.5 s: order 2 with the intro skipped gives 0.25 + 1.0 = 1.25 s.
			teleport_timer = UnityEngine.Mathf.Min(teleport_timer, (game.skip_intro || !game.keyframe_manager.enabled[0] ? 0.25f : game.keyframe_manager.time[0]-0.75f)+0.5f*order);
		}
		
		public int NextUnusedOrder()
		{
			// Marks the order values held by other alive cats whose filter matches the level
			// filter, then returns the lowest unmarked one. If all are taken it falls back to 0.
			// Each order must be below CatManager.MAX_CATS to index the array.
			bool[] orders = new bool[CatManager.MAX_CATS];
			for(int i = 0; i < CatManager.MAX_CATS; i++)
			{
				orders[i] = false;
			}
			
			for(int i = 0; i < CatManager.MAX_CATS; i++)
			{
				if(this != game.cat_manager.cat[i])
				{
					if(game.cat_manager.cat[i].alive && !game.NonMatchingFilters(game.cat_manager.cat[i].filter, game.level_filter))
					{
						orders[game.cat_manager.cat[i].order] = true;
					}
				}
			}
			
			for(int i = 0; i < CatManager.MAX_CATS; i++)
			{
				if(!orders[i])
				{
					return i;
				}
			}
			
			return 0;
		}
		
		public void Create(Vector2 pos, CatType ct, int ordr)
		{
			was_alive = true;
			teleported_in = false;
			position = pos;
			start_pos = pos;
			type = ct;
			alive = true;
			// A negative ordr asks for the next free slot.
			order = (ordr < 0 ? NextUnusedOrder() : ordr);
			original_x = position.x;
			
			// force_upgrade_type 1 forces plain and 2 forces upgraded. Any other value keeps the
			// unlock state.
			upgraded = game.unlock_manager.IsCatUpgraded(type);
			
			// Player has chosen an override upgrade type
			if(game.force_upgrade_type == 1)
			{
				// Everything that depends on upgraded below (blast_limit, timer, explosion values)
				// reads the overridden value.
				upgraded = false;
			}
			else if(game.force_upgrade_type == 2)
			{
				upgraded = true;
			}
			
			// The cat stays hidden until UpdateTeleportTimer shortens this and Update counts it
			// down.
			teleport_timer = 10f;
			
			filter = game.level_filter;
			
			// These defaults apply first. The type switch below overrides only what differs per
			// type, and types without a case keep them.
			invulnerable = true;
			hit_points = 1.0f;
			rotation = 0f;
			size = 1.0f;
			density = 1.5f;
			bounce = 0.8f;
			stationary = true;
			active = false;
			flying = false;
			impulse = Vector2.zero;
			angular_damping = 0.1f;
			inv_timer = 0.1f;
			deactive_next_touch = false;
			jump_impulse = 9.0f;
			smashing_power = 1f;
			
			fuse_sound_start = false;
			fuse_blink = false;
			
			fur_scale = 1.0f;
			tex_index_fur = -1;
			tex_index_nose = 117;
			tex_index_tail = 130;
			tex_arm = 54;
			tex_leg = 53;
			tex_ear = 55;
			
			max_impulse = 0f;
			max_impulse2 = 0f;
			
			debug_text1 = string.Empty;
			debug_text2 = string.Empty;
			debug_text3 = string.Empty;
			
			exp_push = 1.0f;
			speed = 0f;
			
			blasts = 0;
			if(upgraded) blast_limit = 4;
			else 		 blast_limit = 3;
			
			ResetJumpTimer();
			tail_stretch = 1.0f;
			tail_thickness = 0.75f;
			TAIL_OFFSET = 0.8f;
			
			// Colour tables are indexed by (int)type, so the enum order must match the table
			// order.
			color_overlay = game.k_color_overlay[(int)type];
			color = game.k_color_body[(int)type];
			color_shine = game.k_color_shine[(int)type];
			color_eye = game.k_color_eye[(int)type];
			color_whites = game.k_color_whites[(int)type];
			color_smoke = game.k_color_smoke[(int)type];
			
			exp_range = 25f;
			exp_damage = 100f;
			exp_impulse = 30f;
			exp_effects = 0.8f;
			
			set_static = false;
			
			pain_soft = 37;
			pain_hard = 34;
			pain_pitch = game.k_pain_pitch[(int)type];
			general_pitch = game.k_general_pitch[(int)type];
			
			switch(type)
			{
			/// UPGRADED CATS ///
			case CatType.FIRECAT:
				// Each case sets shape, physics, textures and explosion stats. bounce_jump is
				// derived from that type's bounce, so it must come after it.
				size = 2.7f;
				bounce = 0.1f;
				bounce_jump = bounce*0.5f;
				exp_push = 1.13f;
				friction = 0.05f;
				friction_standing = 0.3f;
				angular_damping = 0.2f;
				
				timer = 7f;
				
				tex_index = 138;
				tex_index_nose = 115;
				tex_index_tail = 130;
				tex_index_fur = -1;
				fur_scale = 0.9f;
				toss_push = 0.75f;
				tail_stretch = 0.9f;
				
				smoke_lo = 0.4f;
				smoke_hi = 0.45f;
				
				exp_range = (upgraded ? 30f : 25f);
				exp_damage = 120f;
				exp_impulse = (upgraded ? 25f : 20f);
				exp_effects = (upgraded ? 0.95f : 0.8f);
				
				break;
				
			case CatType.SHORTHAIR:
				size = 2.3f;
				bounce = 0.22f;
				bounce_jump = bounce*0.5f;
				exp_push = 1.15f;
				friction = 0.05f;
				friction_standing = 0.3f;
				angular_damping = 0.3f;
				
				timer = (upgraded ? 9.5f : 7.5f);
				
				tex_index = 138;
				tex_index_fur = 135;
				tex_index_nose = 115;
				tex_index_tail = 130;
				tex_ear = 153;
				toss_push = 0.75f;
				
				tail_thickness = 0.7f;
				
				exp_range = (upgraded ? 37f : 32f);
				exp_damage = 110f;
				exp_impulse = (upgraded ? 30f : 25f);
				exp_effects = (upgraded ? 1.1f : 0.9f);
				break;
				
			case CatType.BOBCAT:
				size = 2.5f;
				bounce = 0.01f;
				bounce_jump = bounce*0.5f;
				exp_push = 1.14f;
				friction = 0.9f;
				friction_standing = 0.9f;
				angular_damping = 0.45f;
				
				timer = (upgraded ? 9.5f : 7.5f);
				
				tex_index = 139;
				tex_index_fur = 134;
				tex_index_nose = 111;
				tex_index_tail = 129;
				tex_arm = 132;
				tex_leg = 133;
				fur_scale = 0.97f;
				toss_push = 0.75f;
				tail_stretch = 0.85f;
				tail_thickness = 1.05f;
				TAIL_OFFSET = 0.75f;
				
				exp_range = (upgraded ? 44f : 37f);
				exp_damage = 120f;
				exp_impulse = 35f;
				exp_effects = (upgraded ? 1.2f : 1.0f);
				break;
				
			case CatType.CHEETAH:
				size = 2.6f;
				bounce = 0.25f;
				bounce_jump = bounce*0.75f;
				jump_impulse = 9.5f;
				exp_push = 1.4f;
				friction = 0.03f;
				friction_standing = 0.6f;
				angular_damping = 0.3f;
				
				timer = (upgraded ? 10.5f : 8f);
				
				tex_index = 140;
				tex_index_fur = -1;
				tex_index_nose = 116;
				tex_index_tail = 131;
				tex_ear = 152;
				toss_push = 0.7f;
				tail_stretch = 1.2f;
				tail_thickness = 0.9f;
				
				exp_range = (upgraded ? 46f : 42f);
				exp_damage = 140f;
				exp_impulse = 45f;
				exp_effects = (upgraded ? 1.3f : 1.15f);
				pain_soft = 43;
				pain_hard = 40;
				break;
				
			case CatType.PANTHER:
				size = 3.1f;
				bounce = 0.02f;
				bounce_jump = bounce*0.5f;
				exp_push = 1.12f;
				friction = 0.02f;
				friction_standing = 0.3f;
				angular_damping = 0.25f;
				
				timer = (upgraded ? 11f : 9f);
				
				tex_index = 146;
				tex_index_fur = -1;
				tex_index_nose = 114;
				tex_index_tail = 145;
				toss_push = 0.7f;
				tail_stretch = 1.1f;
				tail_thickness = 0.85f;
				TAIL_OFFSET = 0.75f;
				
				panther_grav = Vector2.up;
				panther_fade = 0f;
				
				exp_range = (upgraded ? 37f : 32f);
				exp_damage = 90f;
				exp_impulse = 25f;
				exp_effects = (upgraded ? 1.1f : 0.95f);
				pain_soft = 43;
				pain_hard = 40;
				break;
				
			case CatType.SNOW_LEOPARD:
				size = 2.9f;
				bounce = 0.45f;
				bounce_jump = bounce*0.75f;
				jump_impulse = 10f;
				exp_push = 1.25f;
				friction = 0.1f;
				friction_standing = 0.3f;
				angular_damping = 0.35f;
				
				timer = (upgraded ? 13f : 10.5f);
				
				tex_index = 142;
				tex_index_fur = 144;
				tex_index_nose = 117;
				tex_index_tail = 147;
				tex_ear = 153;
				fur_scale = 0.98f;
				toss_push = 0.7f;
				tail_stretch = 1.2f;
				tail_thickness = 1.1f;
				TAIL_OFFSET = 0.7f;
				
				counter1 = UnityEngine.Random.Range(0,2);
				
				exp_range = (upgraded ? 46f : 40f);
				exp_damage = 160f;
				exp_impulse = (upgraded ? 60f : 50f);
				exp_effects = (upgraded ? 1.4f : 1.2f);
				break;
				
			case CatType.TIGER:
				size = 3.3f;
				bounce = 0.2f;
				bounce_jump = bounce*0.5f;
				// Multiplies the default 1.5, giving 1.725. The lion's ×8 below gives 12.
				density *= 1.15f;
				exp_push = 1.09f;
				friction = 0.06f;
				friction_standing = 0.3f;
				angular_damping = 0.35f;
				
				timer = (upgraded ? 11f : 8.25f);
				
				tex_index = 141;
				tex_index_fur = 143;
				tex_index_nose = 113;
				tex_index_tail = 148;
				tex_ear = 153;
				fur_scale = 0.975f;
				toss_push = 0.65f;
				tail_stretch = 1.15f;
				tail_thickness = 0.95f;
				TAIL_OFFSET = 0.75f;
				
				exp_range = (upgraded ? 50f : 45f);
				exp_damage = 155f;
				exp_impulse = 80f;
				exp_effects = (upgraded ? 1.65f : 1.55f);
				break;
				
			case CatType.LION:
				size = 3.5f;
				density *= 8f;
				bounce = 0.15f;
				bounce_jump = bounce*0.5f;
				exp_push = 1.25f;
				friction = 0.09f;
				friction_standing = 0.3f;
				angular_damping = 0.375f;
				
				timer = (upgraded ? 11.75f : 9.0f);
				
				tex_index = 137;
				tex_index_fur = 136;
				tex_index_nose = 112;
				tex_index_tail = 128;
				tex_ear = 151;
				fur_scale = 1.01f;
				toss_push = 0.6f;
				tail_stretch = 1.25f;
				tail_thickness = 1.05f;
				TAIL_OFFSET = 0.75f;
				
				exp_range = (upgraded ? 62f : 57f);
				exp_damage = 200f;
				exp_impulse = 90f;
				exp_effects = (upgraded ? 2.1f : 1.9f);
				pain_soft = 43;
				pain_hard = 40;
				break;
			}
			
			// In normal play the per-type fuse is stretched by 1.25: a plain shorthair's 7.5
			// becomes 9.375 before rounding. Relay and rush replace it with a flat 20 s and raise
			// blast_limit to 5, or 6 when upgraded or in rush.
			if(!game.mode_relay && !game.mode_rush) timer *= 1.25f;
			else
			{
				blast_limit = (upgraded || game.mode_rush ? 6 : 5);
				timer = 20f;
			}
			
			// The power-up extension is added before rounding to a 0.25 step. timer_default
			// records the final value.
			timer += game.power_manager.fuse_extend;
			timer = game.RoundUpToIncrement(timer, 0.25f);
			timer_default = timer;
			
			density *= game.power_manager.cat_density;
			// Scales by CAT_SIZE_MOD after all per-type values. Example: the shorthair's 2.3
			// becomes 3.22. Growth starts only when size_poof is raised later.
			size *= CAT_SIZE_MOD;
			size_poof = size;
			
			// Must run after size and position are final, because the tail and animation rates use
			// size. SetInitialPhysics comes last, so the fixture gets the final size and density.
			InitAnimAndTail();
			SetInitialPhysics();
		}
		
		public void AddBlastsAndTime(int b, float t, float tail)
		{
			// Raises the remaining fuse and its default by the same amount, and lengthens the
			// tail.
			blast_limit += b;
			timer_default += t;
			timer += t;
			tail_stretch += tail;
		}
		
		public void SizeScale(float sz, float exp_sz)
		{
			// Only sets targets and multipliers. Update then eases size toward size_poof and
			// rebuilds the fixture through SizeScale2, and the raised density takes effect at that
			// rebuild. Repeated calls compound exp_effects, exp_range, exp_impulse, smashing_power
			// and density.
			body.BodyType = BodyType.Dynamic;
			size_poof = size+sz;
			exp_effects *= exp_sz;
			exp_range *= exp_sz;
			exp_impulse *= 1.2f;
			
			smashing_power *= 1.8f;
			density *= 1.5f;
		}
		
		public void SizeScale2(float sz)
		{
			// The new circle's radius comes from the size field, not from the parameter. It gets
			// the same filters and callbacks as SetInitialPhysics, but flying restitution and
			// friction.
			if(body != null)
			{
				body.DestroyFixture(fixture);
				fixture = FixtureFactory.AttachCircle(size,density,body);
				
				fixture.CollisionCategories = Category.Cat2;
				// Collides with every category from Cat1 to Cat31 except Cat7.
				fixture.CollidesWith = (Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11 | Category.Cat12 | Category.Cat13 | Category.Cat14 | Category.Cat15 | Category.Cat16 | Category.Cat17 | Category.Cat18 | Category.Cat19 | Category.Cat20 | Category.Cat21 | Category.Cat22 | Category.Cat23 | Category.Cat24 | Category.Cat25 | Category.Cat26 | Category.Cat27 | Category.Cat28 | Category.Cat29 | Category.Cat30 | Category.Cat31);
				// The old fixture is destroyed, so both callbacks must be attached again or
				// collisions would stop reacting.
				fixture.AfterCollision += CollisionReaction;
				fixture.OnCollision += CollisionPreReaction;
				fixture.IgnoreCCDWith = Category.All;
			
				SetBodyGravity();
				body.Restitution = bounce;
				body.Friction = friction;
			}
		}
		
		
		
		/// Set Physics ///
		
		public void SetBodyGravity()
		{
			// Bobcat, tiger and lion have no branch here, so they keep whatever GravityScale the
			// body already has. Damping is set for every type.
			if(type == CatType.CHEETAH)
			{
				body.GravityScale = 0.7f;
			}
			else if(type == CatType.PANTHER)
			{
				body.GravityScale = 1.0f;
			}
			else if(type == CatType.SNOW_LEOPARD)
			{
				body.GravityScale = 1.1f;
			}
			else if(type == CatType.FIRECAT)
			{
				body.GravityScale = 0.8f;
			}
			else if(type == CatType.SHORTHAIR)
			{
				body.GravityScale = 1.1f;
			}
			
			body.AngularDamping = angular_damping;
			body.LinearDamping = 0.05f;
		}
		
		public void SetInitialPhysics()
		{
			// Starts static with rotation locked, using standing restitution and friction, until
			// SetFlyingPhysics swaps in the flying values.
			body = BodyFactory.CreateBody(game.world,MathHelper.ToFVec(position));
			body.FixedRotation = true;
			
			fixture = FixtureFactory.AttachCircle(size,density,body);
			
			fixture.CollisionCategories = Category.Cat2;
			fixture.CollidesWith = (Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11 | Category.Cat12 | Category.Cat13 | Category.Cat14 | Category.Cat15 | Category.Cat16 | Category.Cat17 | Category.Cat18 | Category.Cat19 | Category.Cat20 | Category.Cat21 | Category.Cat22 | Category.Cat23 | Category.Cat24 | Category.Cat25 | Category.Cat26 | Category.Cat27 | Category.Cat28 | Category.Cat29 | Category.Cat30 | Category.Cat31);
			fixture.AfterCollision += CollisionReaction;
			fixture.OnCollision += CollisionPreReaction;
			fixture.IgnoreCCDWith = Category.All;
			
			SetBodyGravity();
			body.BodyType = BodyType.Static;
			body.Restitution = bounce_jump;
			body.Friction = friction_standing;
			
			PhysicsUserData pud = new PhysicsUserData();
			// Tags the body with cat_num, so other contacts can identify this cat.
			pud.Set(2,cat_num);
			body.UserData = pud;
		}
		
		
		/// TEST COLLISION PHYS OBJ ///
		
		public bool CollisionPreReaction(Fixture f1, Fixture f2, Contact contact)
		{
			// Returning true lets every contact proceed. A pending Deactivate is applied at the
			// first contact once the cat is no longer flying.
			pre_velocity = body.LinearVelocity;
			
			if(deactive_next_touch && !flying)
			{
				DeactivateTouch();
				deactive_next_touch = false;
			}
			
			return true;
		}
		
		public void CollisionReaction(Fixture f1, Fixture f2, Contact contact)
		{
			// Finds the manifold point with the largest normal impulse and records its world
			// normal in ip and the first world point in impact_point. If no point's impulse
			// exceeds zero, ip stays zero.
			max_impulse = 0f;
			float impact;
			FarseerPhysics.Common.FixedArray2<FVector2> world_points;
			FVector2 ip;
			ip = FVector2.Zero;
			
			for(int j = contact.Manifold.PointCount, i = 0; i < j; i++)
			{
				impact = Mathf.Abs(contact.Manifold.Points[i].NormalImpulse);
				
				if(impact > max_impulse)
				{
					max_impulse = impact;
					contact.GetWorldManifold(out ip,out world_points); 
					impact_point = MathHelper.ToUVec(world_points[0]);
				}
			}
			
			/// UPON LANDING ///
			if(blasts == 0 && cat_num == game.active_cat && teleported_in)
			{
				// Landing of the waiting active cat: only a hit from a body with no UserData and
				// above 50 impulse switches to ACTIVE_GROUND. Cat bodies always carry UserData.
				if(f2.Body.UserData == null && a_body_default != BodyAnim.ACTIVE_GROUND)
				{
					if(max_impulse > 50f)
					{
						StartBodyAnim(BodyAnim.ACTIVE_GROUND,false,false,0.1f);
					}
				}
			}
			/// FLYING ///
			else if(flying)
			{
				// Squared distance from the last handled impact; the pain check needs it above 1.
				float ip_dist = (impact_point-last_impact).SqrMagnitude();
				
				// Contacts in the first 0.09 s of a flight skip the per-type reactions.
				if(fly_timer > 0.09f)
				{
					switch(type)
					{
					/// FIRECAT ///
					case CatType.FIRECAT:
						// The firecat explodes on any later contact.
						Destroy();
						break;
					
					
					/// BOBCAT ///
					case CatType.BOBCAT:
						// The bobcat only flags set_static here. Update does the freeze on its
						// next frame.
						if(f2.Body.UserData == null)
						{
							set_static = true;
							game.camera.PlayShake(CameraShakeType.STEEP_0,1.2f);
							game.audio.PlayCuePos(10,position);
							
							game.pm_back.Single(2,position,Vector2.zero,0f,0f,0f,0f,0f,size*1.0f*Vector2.one,size*0.06f*Vector2.one,game.C_cat_spark1,0.5f,1.2f);
							game.pm_back.Single(1,position,Vector2.zero,0f,0f,0f,0f,0f,size*1.0f*Vector2.one,size*0.03f*Vector2.one,game.C_cat_spark1,1f,2.0f);
						}
						break;
						
						
					/// PANTHER ///
					case CatType.PANTHER:
						if(f2.Body.UserData == null)
						{
							if(max_impulse > 0.1f)
							{
								// Only the first hit of a pull plays the sound. Each hit re-aims
								// the pull along the negative contact normal and restarts it at
								// strength 1, while gravity drops to 0.3.
								if(panther_fade == 0f)
								{
									if(game.audio.SoundFXCooldown(11,1f))
									{
										// Example: max_impulse 400 gives sqrt 20 * 0.015 = 0.3, so
										// the cue plays with 0.06 and 0.69 as its last two
										// arguments.
										float imp = Mathf.Min(Mathf.Sqrt(max_impulse)*0.015f,1f);
										game.audio.PlayCuePos(11,position,(0.5f-imp)*0.3f,0.6f+imp*0.3f);
									}
								}
								panther_grav.x = -ip.X; panther_grav.y = -ip.Y;
								panther_fade = 1f;
								
								body.GravityScale = 0.3f;
							}
						}
						break;
						
						
					/// SNOW_LEOPARD ///
					case CatType.SNOW_LEOPARD:
						if(f2.Body.UserData == null)
						{
							// Acts only on a new impulse and when the previous bounce's 0.04 s
							// cooldown, counted down in Update, has expired.
							if(last_impulse != max_impulse && panther_fade == 0f)
							{
								last_impulse = max_impulse;
								last_impact = impact_point;
								body.LinearVelocity *= 0.75f;
								
								// With a contact normal y of 0 or more this is 1; at y = -1 it is
								// 0. The kick combines 15 along the normal with up to 12 along
								// negative Vector2.up, after a quarter of the current speed is
								// removed.
								float upward_angle = Mathf.Clamp(ip.Y+1f,0f,1f);
								ApplyImpulse(MathHelper.ToUVec(ip)*15f-Vector2.up*(upward_angle*(f2.Body.UserData == null ? 12f : 4f)));
								
								body.AngularVelocity += ip.X*2f;
								game.camera.PlayShake(CameraShakeType.STEEP_0,Mathf.Clamp(0.02f+Mathf.Sqrt(max_impulse)*0.02f,0.05f,1f));
								StartFaceAnim(FaceAnim.BOUNCE,0.25f);
								panther_fade = 0.04f;
								
								if(game.audio.SoundFXCooldown(16,0.2f))
								{
									game.audio.PlayCuePos(16,position);
								}
								
								if(Random.Range(0f,1f) > 0.5f && game.audio.SoundFXCooldown(17,UnityEngine.Random.Range(2.5f,4.5f)))
								{
									// counter1 starts at 0 or 1 in Create and flips after each
									// play, so cues 17 and 18 alternate on stoppable slot 0.
									game.audio.PlayCuePosStoppable(17+counter1,position,0);
									counter1 = 1-counter1;
								}
							}
						}
						break;
					}
				}
				
				/// Pain and External Explosions ///
				if(max_impulse > 50f)
				{
					// Pain needs a new impulse above 50 at a point more than 1 unit from the last
					// handled one, and at least one blast already spent.
					if(last_impulse != max_impulse)
					{
						if(ip_dist > 1f)
						{
							last_impulse = max_impulse;
							last_impact = impact_point;
							
								if(blasts > 0)
								{
									if(type == CatType.TIGER)
									{
										// Example: max_impulse 2500 gives 50 * 0.015 = 0.75. After
										// damping, strengths above 0.45 are remapped by
										// game.MapRange and set off a MinorExplosion. Weaker hits
										// only shake.
										float str = Mathf.Min(Mathf.Sqrt(max_impulse)*0.015f,1f);
										str = LimitExplosionStrength(str,true);
										
										if(str > 0.45f)
										{
											str = game.MapRange(1f,0.45f,str,1.1f,0.35f);
											
											MinorExplosion(str);
											if(game.audio.SoundFXCooldown(19,0.2f)) game.audio.PlayCuePos(19,position,0f,0.2f+str*0.8f);
											if(game.audio.SoundFXCooldown(43,0.5f))
											{
												game.audio.PlayCuePos(str < 0.65f ? pain_soft : pain_hard,position,pain_pitch,0.15f+str*0.5f);
												
												float rn = Random.Range(0f,1f);
												if(rn < 0.4f)
												{
													StartFaceAnim(FaceAnim.WINCE,0.15f+str*0.15f);
												}
												else if(rn < 0.8f)
												{
													StartFaceAnim(FaceAnim.BLINK_DOWN,Random.Range(0.15f,0.25f),true);
												}
											}
										}
										else
										{
											game.camera.PlayShake(CameraShakeType.STEEP_0,Mathf.Clamp(str,0.05f,1f));
											if(str > 0.2f && game.audio.SoundFXCooldown(43,0.5f))
											{
												game.audio.PlayCuePos(pain_soft,position,pain_pitch,0.2f+str*0.6f);
											}
										}
									}
									else
									{
										// PANTHER
										if(type == CatType.PANTHER)
										{
											// The panther's impulse is zeroed, so str ends at the
											// 0.05 floor, and the shorthair keeps 30%. Both then
											// get only a faint shake, and the damped strength can
											// fall below 0.2, which mutes the voice.
											max_impulse *= 0.0f;
										}
										// SHORTHAIR
										else if(type == CatType.SHORTHAIR)
										{
											max_impulse *= 0.3f;
										}
										// Example: max_impulse 900 gives 30 * 0.015 = 0.45, which
										// is the soft-pain range below 0.6.
										float str = Mathf.Clamp(Mathf.Sqrt(max_impulse)*0.015f,0.05f,1f);
										
										// LIMIT MEGA BLASTS!!!
										str = LimitExplosionStrength(str);
										
										game.camera.PlayShake(CameraShakeType.STEEP_0,str);
										// A bobcat that has just stuck (set_static) plays no pain
										// voice.
										if(!set_static && str > 0.2f && game.audio.SoundFXCooldown(43,0.5f))
										{
											game.audio.PlayCuePos(str < 0.6f ? pain_soft : pain_hard,position,pain_pitch,0.2f+str*0.8f);
											
											float rn = Random.Range(0f,1f);
											if(rn < 0.4f)
											{
												StartFaceAnim(FaceAnim.WINCE,0.15f+str*0.15f);
											}
											else if(rn < 0.8f)
											{
												StartFaceAnim(FaceAnim.BLINK_DOWN,Random.Range(0.15f,0.25f),true);
											}
										}
									}
								}
						}
					}
				}
			}
		}
		
		public float LimitExplosionStrength(float str, bool pos_limit = false)
		{
			// Damps strong hits that repeat quickly; impact_exp_timer is seconds since the last
			// call. Default mode: if the last raw strength was at least as big and under 0.9 s
			// passed, the result is str*timer (0.3 s gives 30%). Otherwise, under 0.15 s, it is
			// str*3*timer. Every call resets the timer and stores the raw str, not the damped one.
			float out_str = str;
			
			if(pos_limit)
			{
				// Positional mode, used by the tiger: same-or-weaker hits within 2 units or 0.4 s
				// are scaled by min(2*timer, 1), and hits within 1 unit and 0.2 s by 3*timer.
				// Example: 0.1 s later at the same spot gives 20%.
				float pos_dist = (last_impact - impact_exp_last_position).magnitude;
				
				if(impact_exp_last_str >= str && (pos_dist < 2f || impact_exp_timer < 0.4f))
				{
					out_str = str*Mathf.Min(impact_exp_timer*2f,1f);
				}
				else if(pos_dist < 1f && impact_exp_timer < 0.2f)
				{
					out_str = str*(impact_exp_timer*3f);
				}
				
				impact_exp_timer = 0f;
				impact_exp_last_str = str;
				impact_exp_last_position = last_impact;
				
				return out_str;
			}
			
			if(impact_exp_last_str >= str && impact_exp_timer < 0.9f)
			{
				out_str = str*impact_exp_timer;
			}
			else if(impact_exp_timer < 0.15f)
			{
				out_str = str*(impact_exp_timer*3f);
			}
			
			impact_exp_timer = 0f;
			impact_exp_last_str = str;
			
			return out_str;
		}
		
		
		/// Update ///
		
		public void Update2()
		{
			// Runs the full Update, then burns the fuse on its own schedule: full rate below 5 s
			// or on the main menu, half rate otherwise. On expiry it calls Destroy and re-arms the
			// timer, 25% of the time to 8–10 s and otherwise to 0.25–0.5 s.
			Update();
			
			if(timer < 5f || game.game_state == GameState.GS_MAIN_MENU)
			{
				timer -= RGame.FRAMETIME_ACTUAL;
				
				if(timer < 0.4f && !fuse_blink)
				{
					StartFaceAnim(FaceAnim.BLINK_DOWN,0.5f,true);
					fuse_blink = true;
				}
			}
			else
			{
				timer -= RGame.FRAMETIME_ACTUAL * 0.5f;
			}
			
			if(timer <= 0f)
			{
				Destroy();
				if(Random.Range(0f,1f) > 0.75f)
				{
					timer = Random.Range(8f,10f);
				}
				else
				{
					timer = Random.Range(0.25f,0.5f);
				}
			}
		}
		
		public void Update()
		{
			// The teleport-in countdown is frozen while sub_state is 12.
			if(game.sub_state != 12)
			{
				if(!teleported_in)
				{
					teleport_timer -= RGame.FRAMETIME_ACTUAL;
					
					if(teleport_timer <= 0f)
					{
						teleported_in = true;
						
						// The appearance effect, its cues and the voice line fire once, when
						// teleported_in flips true.
						TeleportEffect(size*0.3f);
						
						StartBodyAnim(BodyAnim.STANDO_TELEPORT,true,false,1f);
						if(!game.cat_bg)
						{
							game.audio.PlayCuePos(5,position);
							game.audio.PlayCuePos(109,position,0f,0.4f);
							ImTheCat();
						}
					}
				}
			}
			
			// Eases 15% of the gap per frame. Example: size 3.22 toward 4.22 becomes 3.37. Every
			// step rebuilds the fixture, and it stops once within 0.01.
			if(size_poof > size+0.01f)
			{
				size = size*0.85f + size_poof*0.15f;
				SizeScale2(size);
			}
			
			// Render position and rotation follow the body every frame, so anything set on
			// position alone is overwritten here.
			position = MathHelper.ToUVec(body.Position);
			rotation = body.Rotation;
			
			if(type == CatType.PANTHER)
			{
				if(panther_fade > 0f)
				{
					// Pushes with 40 × mass toward the struck surface while panther_fade decays at
					// 10 per second, about 0.1 s from 1. The fade sound plays when it reaches 0.
					body.ApplyForce(MathHelper.ToFVec(panther_grav*(40f*body.Mass)));
					panther_fade = Mathf.Max(panther_fade-RGame.FRAMETIME_ACTUAL*10f,0f);
					
					// FADE SOUND!!!
					if(panther_fade <= 0f)
					{
						if(game.audio.SoundFXCooldown(11,0.5f))
						{
							game.audio.PlayCuePos(15,position,(speed-10f)*0.002f,Random.Range(0.7f,1f));
						}
					}
				}
				
				// Overrides SetBodyGravity for the panther every frame: 0.3 during the pull, 1
				// otherwise.
				if(panther_fade <= 0f)
				{
					body.GravityScale = 1f;
				}
				else
				{
					body.GravityScale = 0.3f;
				}
			}
			else if(type == CatType.SNOW_LEOPARD)
			{
				panther_fade = Mathf.Max(panther_fade-RGame.FRAMETIME_ACTUAL,0f);
			}
			else if(type == CatType.BOBCAT)
			{
				// Freezes the stuck bobcat: zero velocity, static body, and fly_timer reset, so
				// the next flight waits 0.09 s again before reacting.
				if(set_static)
				{
					body.LinearVelocity *= 0f;
					body.BodyType = BodyType.Static;
					fly_timer = 0f;
					set_static = false;
				}
			}
			else if(type == CatType.FIRECAT)
			{
				// The phase advances 3 rad per second and wraps at 2π. Hue and brightness swing by
				// small amounts around fixed values, replacing the table colours Create set.
				glow_pulse = (glow_pulse+RGame.FRAMETIME_ACTUAL*3f) % (Mathf.PI*2f);
				glow_out = Mathf.Sin(glow_pulse);
				color_overlay = HSBColor.ConvertToColor(0.1f+glow_out*0.02f,0.9f,0.9f+glow_out*0.04f);
				color = HSBColor.ConvertToColor(0.02f+glow_out*0.01f,0.9f,0.7f+glow_out*0.03f);
				color_shine = HSBColor.ConvertToColor(0.06f+glow_out*0.01f,0.85f,0.98f+glow_out*0.02f);
				color_eye = HSBColor.ConvertToColor(0.03f+glow_out*0.02f,0.9f,0.7f+glow_out*0.1f);
				color_whites = HSBColor.ConvertToColor(0.12f+glow_out*0.03f,0.95f,0.95f+glow_out*0.05f);
			}
			
			impact_exp_timer += RGame.FRAMETIME_ACTUAL;
			
			// Pre-jump Animation
			if(game.show_pusher && blasts < blast_limit-1)
			{
				// Example: with blast_limit 3 this is true for blasts 0 and 1 and false from 2 on.
				pre_jump_blast = true;
			}
			else
			{
				pre_jump_blast = false;
			}
			
			// PreJumpBlastAnim runs after ProcessAnim, so its eye values override that frame's
			// pose.
			ProcessAnim();
			if(pre_jump_blast)
			{
				PreJumpBlastAnim();
			}
			
			ProcessTail();
			
			if(flying)
			{
				// Gem Magnet
				if(game.power_manager.gem_magnet)
				{
					// Only while flying does the gem magnet pull, distance and top speed update,
					// and the costume trail spawn.
					game.PullNearbyGems(position);
				}
				
				bump_timer = Mathf.Max(0f,bump_timer-RGame.FRAMETIME_ACTUAL);
				
				far_dist = Mathf.Max((start_pos-position).magnitude,far_dist);
				
				fly_timer += RGame.FRAMETIME_ACTUAL;
				
				// A static body, such as a stuck bobcat, reports speed 0.
				if(body.BodyType == BodyType.Static)
					speed = 0f;
				else
					speed = body.LinearVelocity.Length();
				
				// Top speed is tracked as a truncated integer.
				game.lvl_top_speed = Mathf.Max((int)speed,game.lvl_top_speed);
				
				fly_dir = MathHelper.ToUVec(body.LinearVelocity);
				
				
				switch(game.costume_manager.effect_type)
				{
				// Baronness Tail-- Classic Streaks
				case 23:
					// Each trail draws only when RGame.p_tail1 is exactly 1. Example: sp =
					// clamp01(0.1 + speed*0.2), so speed 2 gives 0.5 and speeds of 4.5 or more
					// give 1.
					if(RGame.p_tail1 == 1)
					{
						float sp = UnityEngine.Mathf.Clamp01(0.1f+speed*0.2f);
						game.pm_back.Single(47,position, Vector2.zero, 0f, 0f, 0f, 0f, 0f, size*sp*Vector2.one, -0.02f*size*Vector2.one, color_body, 0.1f*sp, 0.45f);
					}
					break;
				
				// Fire Tail
				case 24:
					if(RGame.p_tail1 == 1)
					{
						// Example: speed 20 gives fly_sp 1.5, so volume clamps to 1 and the first
						// burst emits (int)1.5 = 1 puff.
						float fly_sp = speed*0.075f;
						float fly_vol = Mathf.Clamp01(0.25f+fly_sp);
						game.pm_spark.RadialSmoke2(56,position+game.RandomUnitVector()*UnityEngine.Random.Range(size*0.1f,size*0.5f),(int)fly_sp, 0.02f, 0.05f, 0.02f, 0.035f, 0.001f, 0.1f, 0.12f, 0.001f, game.C_cat_spark1, game.C_cat_spark4, 1f*fly_vol, 0.3f, 0.45f);
						
						game.pm_spark.RadialSmoke2(164,position+game.RandomUnitVector()*UnityEngine.Random.Range(size*0.1f,size*0.7f),RGame.p_tail1+(int)fly_sp, 0.02f, 0.07f, 0.015f, 0.03f, 0.001f, 0.3f, 0.35f,0.004f,game.C_cat_spark1,game.C_cat_spark4,1f*fly_vol,0.22f,0.35f);
					}
					break;
					
				// Comets!
				case 26:
					if(RGame.p_tail1 == 1)
					{
						// Trail opacity and size rise with speed, reaching full strength at about
						// 16.7.
						float ia = Mathf.Clamp01(speed*0.06f);
						game.pm_back.Single(163,position,Vector2.zero,0f,0f,0f,game.VectorToAngle2(fly_dir),0f,new Vector2(size*ia*0.75f,size*ia*0.75f*1.5f),-0.005f*size*Vector2.one,game.C_white,ia*0.55f,0.95f-ia*0.35f);
					}
					break;
					
				// Starstream
				case 25:
					if(RGame.p_tail1 == 1)
					{
						// Rainbow!
						float ia = Mathf.Clamp01(speed*0.07f);
						Vector2 v = Vector2.zero;
						// The particle is square, sized 15% of size and enlarged slightly with
						// speed.
						v.y = v.x = size*(1f+ia*0.1f)*0.15f;
						float os = Mathf.Clamp01(0.25f+ia);
						
						streak_color1 = HSBColor.ConvertToColor(streak_hue,0.6f,1f);
						streak_color2 = HSBColor.ConvertToColor((streak_hue+0.2f)%1f,0.55f,1f);
						game.pm_spark.Single2(7,position+game.RandomUnitVector()*UnityEngine.Random.Range(size*0.05f,size*0.35f), Vector2.zero, 0f, -0.012f, 0.001f, 0f, 0f, v,0.02f*Vector2.one,
														 streak_color1, streak_color2, 1f,1f-ia*0.35f);
						
						game.pm_spark.RadialSmoke2(6,position+game.RandomUnitVector()*UnityEngine.Random.Range(size*0.1f,size*0.6f),RGame.p_tail1+(int)(ia), 0.04f, 0.07f, -0.025f, -0.015f, 0.001f, 0.35f, 0.45f, 0.001f, streak_color1, streak_color2, 1f*os, 0.3f, 0.45f);
						
						// The hue advances by FRAMETIME_RATIO steps and wraps at 1. The second
						// colour sits 0.2 further around the hue wheel.
						streak_hue = (streak_hue+0.01f*RGame.FRAMETIME_RATIO) % 1f;
					}
					break;
				}
			}
			else
			{
				fly_timer = 0f;
			}
			
			if(active)
			{
				// The fuse burns at full rate only while active. Expiry destroys the cat and, in
				// speed-run mode, ends the run timer; otherwise the run timer ticks.
				timer -= RGame.FRAMETIME_ACTUAL;
				inv_timer -= RGame.FRAMETIME_ACTUAL;
				
				if(timer <= 0f)
				{
					Destroy();
					
					if(game.mode_speed_run)
					{
						game.SpeedRunTimerEnd();
					}
				}
				else
				{
					if(game.mode_speed_run)
					{
						game.SpeedRunTimer();
					}
				}
				
				// Records a tracer point on frames where frame_counter_4 is a multiple of 4.
				if(game.frame_counter_4 % 4 == 0)
				{
					game.AddTracerPos(position);
				}
				
				if(timer < 3f && !fuse_sound_start)
				{
					// Starts on stoppable slot 1 so Destroy can cut it.
					game.audio.PlayCuePosStoppable(6,position,1);
					fuse_sound_start = true;
				}
				
				if(timer < 0.4f && !fuse_blink)
				{
					StartFaceAnim(FaceAnim.BLINK_DOWN,0.5f,true);
					fuse_blink = true;
				}
				
				debug_text2 = timer.ToString();
			}
			
			if(blasts == 0 && cat_num == game.active_cat && teleported_in)
			{
				// Pins the waiting active cat to zero rotation and original_x, so only vertical
				// motion from the hop remains.
				body.Rotation = 0f;
				body.SetTransform(new Microsoft.Xna.Framework.FVector2(original_x,position.y),body.Rotation);
				
				if(game.show_pusher == false)
				{
					jump_timer -= RGame.FRAMETIME_ACTUAL;
					
					// The hop needs a positive idle_timer, which the standing and ground
					// animations set.
					if(idle_timer > 0f)
					{
						if(jump_timer > 0.12f && jump_timer <= 0.22f)
						{
							// Between 0.22 and 0.12 s before the hop, plays the crouch for the
							// remaining time. Setting idle_timer to 1 keeps it positive, so the
							// hop branch below stays reachable.
							idle_timer = 1f;
							StartBodyAnim(BodyAnim.ACTIVEOG_PREJUMP,true,false,jump_timer);
						}
						else if(jump_timer <= 0f && !game.show_pusher)
						{
							game.audio.PlayCuePos(pain_soft,position,pain_pitch,Random.Range(0.3f,0.6f));
							StartBodyAnim(BodyAnim.ACTIVE_JUMP,false,false);
							// The hop switches the body to dynamic and applies the impulse. The
							// landing contact then replays ACTIVE_GROUND.
							body.BodyType = BodyType.Dynamic;
							impulse = Vector2.up * -jump_impulse;
							ApplyImpulse();
							
							ResetJumpTimer();
						}
					}
				}
			}
		}
		
		public void ResetJumpTimer()
		{
			// Cheetah and snow leopard wait 6.5–8.5 s between hops, others 5.5–7.5 s.
			if(type == CatType.CHEETAH || type == CatType.SNOW_LEOPARD)
			{
				jump_timer = UnityEngine.Random.Range(6.5f,8.5f);
			}
			else
			{
				jump_timer = UnityEngine.Random.Range(5.5f,7.5f);
			}
		}
		
		
		/// Physics Manipulation ///
		
		public void SendFlying(Vector2 push, bool blast = false)
		{
			// Ignored before the first blast unless blast is set. The impulse is push × mass, so
			// push acts as a change in velocity. This method does not increment blasts.
			if(blast || blasts > 0)
			{
				if(type == CatType.PANTHER)
				{
					body.GravityScale = 1f;
					panther_fade = 0f;
					
					if(game.audio.SoundFXCooldown(11,0.5f))
					{
						game.audio.PlayCuePos(15,position);
					}
				}
				
				SetFlyingPhysics();
				body.ApplyLinearImpulse(MathHelper.ToFVec(push*body.Mass));
				
				if(!game.cat_bg)
				{
					// Cue pitch steps up with blasts spent: 0.125 per blast when blast_limit is
					// above 4, otherwise 0.2. Example: 2 blasts of 3 give 0.4.
					float sp = blasts*(blast_limit > 4 ? 0.125f : 0.2f);
					
					if(type == CatType.CHEETAH)
					{
						game.audio.PlayCuePure(2,position,0.2f+sp,0.95f);
						game.audio.PlayCuePure(2,position,-0.4f+sp*0.5f,0.5f);
						
						// The extra layered cues play when exactly two blasts remain before the
						// limit, for example at blasts 1 with limit 3.
						if(blasts+2 == blast_limit)
						{
							game.audio.PlayCuePure(2,position,1.4f+sp*2f,0.8f);
							game.audio.PlayCuePure(76,position,0.2f+sp,0.5f);
						}
					}
					else
					{
						game.audio.PlayCuePure(3,position,sp,1f);
						
						if(blasts+2 == blast_limit)
						{
							game.audio.PlayCuePure(3,position,1f+sp*2f,0.8f);
							game.audio.PlayCuePure(76,position,sp*2f,0.5f);
						}
					}
				}
			}
		}
		
		public void SetFlyingPhysics()
		{
			// Runs on the first launch, and on every launch for the bobcat, so a stuck bobcat gets
			// its dynamic body and flying friction back. The speed-run start and FLYING_UP
			// animation happen only on the first launch.
			if( !flying || type == CatType.BOBCAT )
			{
				fly_timer = 0f;
				body.FixedRotation = false;
							
				body.Friction = friction;
				body.Restitution = bounce;
				
				body.BodyType = BodyType.Dynamic;
				
				if(!flying)
				{
					game.SpeedRunTimerStart(timer); // Initial time
					
					StartBodyAnim(BodyAnim.FLYING_UP,false,true);
				}
				
				flying = true;
			}
		}
		
		public void Deactivate()
		{
			// Applied in two steps. Rotation locks now, and CollisionPreReaction calls
			// DeactivateTouch on the next contact while not flying.
			body.FixedRotation = true;
			deactive_next_touch = true;
		}
		
		public void DeactivateTouch()
		{
			deactive_next_touch = false;
			// Stops the body as static and returns to the standing animation with fully reset
			// modifiers.
			body.Friction = friction;
			body.BodyType = BodyType.Static;
			StartBodyAnim(BodyAnim.STAND_DEFAULT,false,true);
		}
		
		public void SetPosition(Vector2 pos)
		{
			// Keeps body, render and pinned x in sync. Update re-pins a waiting cat to original_x,
			// so leaving it stale would snap the cat back.
			body.Position = MathHelper.ToFVec(pos);
			position = pos;
			body_pos = pos;
			original_x = position.x;
		}

		
		/// misc ///
		
		public void ResetFlyTimer()
		{
			// Also clears panther_fade, cancelling any pull or snow leopard cooldown.
			fly_timer = 0f;
			panther_fade = 0f;
		}
		
		public void ImTheCat()
		{
			// A 50/50 choice between the two voice-line banks starting at cues 20 and 27, shifted
			// by the type offset.
			if(UnityEngine.Random.Range(0f,1f) > 0.5f)
				game.audio.PlayCuePos(20+SoundByTypeOffset(),position);
			else game.audio.PlayCuePos(27+SoundByTypeOffset(),position);
		}
		
		public int SoundByTypeOffset()
		{
			// Returns 0–6 per type. Example: the lion gets 3, so cue 23 or 30. The firecat and any
			// other unlisted type share offset 0 with the snow leopard.
			const int BASE_CUE = 20;
			
			switch(type)
			{
			case CatType.BOBCAT:
				return (22-BASE_CUE);
			case CatType.CHEETAH:
				return (21-BASE_CUE);
			case CatType.LION:
				return (23-BASE_CUE);
			case CatType.PANTHER:
				return (25-BASE_CUE);
			case CatType.SHORTHAIR:
				return (24-BASE_CUE);
			case CatType.SNOW_LEOPARD:
				return (20-BASE_CUE);
			case CatType.TIGER:
				return (26-BASE_CUE);
			}
			
			return 0;
		}
		
		/// Animation Variables ///
		
		public float body_r;
		/// <summary>
		/// Per-frame pose values. ProcessAnim eases the offsets, rotations and scales and derives
		/// body_rot, body_sz and body_pos from them, with offsets multiplied by size.
		/// </summary>
		public float body_rot;
		public float body_ox;
		public float body_oy;
		public float body_s;
		public float body_sz;
		public Vector2 body_pos;
		public float armL_r;
		public float armR_r;
		public float legL_r;
		public float legR_r;
		public float earL_r;
		public float earR_r;
		public float armL_sy;
		public float armR_sy;
		public float legL_sy;
		public float legR_sy;
		public float earL_sy;
		public float earR_sy;
		public float armL_d;
		public float armR_d;
		public float legL_d;
		public float legR_d;
		public float earL_d;
		public float earR_d;
		public Vector2 eye_look;
		public float ew_sx;
		public float ew_sy;
		public float ec_sx;
		public float ec_sy;
		public float eb_sx;
		public float eb_sy;
		/// <summary>
		/// Texture indices that the animation code switches between. Their values are set by
		/// StartBodyAnim, StartFaceAnim and the face overrides.
		/// </summary>
		public int tex_eye_white;
		public int tex_mouth;
		
		public void ResetBodyModifiers()
		{
			// Rest pose: all limb scales and factors at 1, no offsets. idle_timer -1 disables idle
			// cues until a body animation sets it.
			cy1_rate = 1f;
			cy2_rate = 2f;
			cy3_rate = 3f;
			
			body_r = 0f;
			body_rot = rotation;
			body_ox = 0f;
			body_oy = 0f;
			body_pos = position;
			body_s = 1f;
			body_sz = size;
			
			armL_r = 0f; armL_sy = 1f; armL_d = 1f;
			armR_r = 0f; armR_sy = 1f; armR_d = 1f;
			legL_r = 0f; legL_sy = 1f; legL_d = 1f;
			legR_r = 0f; legR_sy = 1f; legR_d = 1f;
			earL_r = 0f; earL_sy = 1f; earL_d = 1f;
			earR_r = 0f; earR_sy = 1f; earR_d = 1f;
			
			a_look_at = 0.11f;
			idle_timer = -1f;
		}
		
		public void ResetFaceModifiers()
		{
			// Eye factors back to 1 and default textures.
			ew_sx = ew_sy = 1f;
			ec_sx = ec_sy = 1f;
			eb_sx = eb_sy = 1f;
			tex_eye_white = 23;
			tex_mouth = 1;
		}
		
		public void InitAnimAndTail()
		{
			// The tail starts on the side away from the item manager's focal x. The angle is
			// random within a 0.6 rad window, centred 0.1 rad below 3π/2 on the left and 0.1 rad
			// above π/2 on the right, at length TAIL_OFFSET.
			bool on_left = position.x < game.item_manager.FocalPointX();
			
			if(on_left) tail_offset_soften = tail_offset = game.AngleToVector(Random.Range(4.312389f,4.912389f))*TAIL_OFFSET;
			else        tail_offset_soften = tail_offset = game.AngleToVector(Random.Range(1.3707963f,1.9707963f))*TAIL_OFFSET;
			
			StartBodyAnim(BodyAnim.STAND_DEFAULT,false);
			
			a_body_override = BodyAnim.NONE; a_body_timer = 0f;
			a_face_override = FaceAnim.NONE; a_face_timer = 0f;
		}
		
		public void ProcessAnim()
		{
			// With no override running, a_body_timer sits at 0. This then calls
			// EndOverrideAnim(NONE) every frame, which only re-zeroes it.
			if(a_body_timer >= 0f)
			{
				a_body_timer -= RGame.FRAMETIME_ACTUAL;
				if(a_body_timer <= 0f) EndOverrideAnim(a_body_override);
			}
			
			BodyAnim ba = (a_body_override == BodyAnim.NONE ? a_body_default : a_body_override);
			
			// Three sine phases in radians, wrapped at 2π. Their rates are set per animation.
			cy1 = (cy1 + cy1_rate*RGame.FRAMETIME_ACTUAL) % (2*UnityEngine.Mathf.PI);
			cy2 = (cy2 + cy2_rate*RGame.FRAMETIME_ACTUAL) % (2*UnityEngine.Mathf.PI);
			cy3 = (cy3 + cy3_rate*RGame.FRAMETIME_ACTUAL) % (2*UnityEngine.Mathf.PI);
			
			cy1_out = UnityEngine.Mathf.Sin(cy1);
			cy2_out = UnityEngine.Mathf.Sin(cy2);
			cy3_out = UnityEngine.Mathf.Sin(cy3);
			
			switch(ba)
			{
			case BodyAnim.STAND_DEFAULT:
				// When the idle timer runs out, it picks a cue: 20% ear twitch, 15% eye roll, 65%
				// blink. The next cue comes 4–12 s later.
				if(idle_timer > 0f)
				{
					idle_timer -= RGame.FRAMETIME_ACTUAL;
					if(idle_timer <= 0f) // IDLE ANIMATION
					{
						float rn = UnityEngine.Random.Range(0f,1f);
						
						if(rn < 0.2f)
						{
							StartFaceAnim(FaceAnim.EAR_TWITCH,UnityEngine.Random.Range(0.5f,0.7f),true);
						}
						else if(rn < 0.35f)
						{
							StartFaceAnim(FaceAnim.EYE_ROLL,UnityEngine.Random.Range(0.9f,1.2f),true);
						}
						else
						{
							StartFaceAnim(FaceAnim.BLINK_DOWN,UnityEngine.Random.Range(0.15f,0.35f),true);
						}
						
						idle_timer = UnityEngine.Random.Range(4f,12f);
					}
				}
				
				if(a_face_override == FaceAnim.NONE)
				{
					// The easing x*a + b converges to b/(1-a), here 0.1/0.1 = 1, so the eyes
					// settle back to normal size.
					ew_sx = ew_sy = ew_sx*0.9f+0.1f;
					ec_sx = ec_sy = eb_sx = eb_sy = ec_sx*0.9f+0.1f;
					a_look_at = 0.15f;
				}
				
				body_oy = 0f-cy1_out*0.01f;
				body_s = 1f+cy1_out*0.015f;
				
				armL_r = armL_r*0.8f+cy1_out*0.07f*0.2f;
				armR_r = armR_r*0.8f-cy1_out*0.07f*0.2f;
				
				if(a_face_override != FaceAnim.EAR_TWITCH)
				{
					earL_r = 0f + cy1_out*0.02f;
					earR_r = 0f - cy1_out*0.02f;
				}
				
				legR_d = legL_d = 1f-cy1_out*0.005f;
				break;
				
			case BodyAnim.STANDO_WHOA:
				body_oy = 0.01f-cy2_out*0.05f;
				body_s = 1f+cy1_out*0.015f;
				
				armL_r = armL_r*0.95f+(0.6f+cy2_out*0.15f)*0.05f;
				armR_r = armR_r*0.95f-(0.6f-cy2_out*0.15f)*0.05f;
				
				earL_r = 0.1f + cy1_out*0.03f;
				earR_r = -0.1f - cy1_out*0.03f;
				legR_d = legL_d = 1f-cy1_out*0.005f;
				break;
				
			case BodyAnim.STANDO_TELEPORT:
				// StartBodyAnim starts cy1 at π with rate 5π/3. The sine stays negative for half a
				// cycle, about 0.6 s, then the override ends itself. body_oy follows that dip
				// scaled by 4/size, while body_s eases from 0.5 to 1.
				if(cy1_out > 0f)
				{
					a_body_timer = 0f;
					EndOverrideAnim(a_body_override);
					a_body_override = BodyAnim.NONE;
					cy1_out = 0f;
				}
				
				body_oy = 0f+cy1_out*4f/size;
				body_s = body_s*0.95f+0.05f;
				ew_sx = ew_sy = ec_sx = ec_sy = eb_sx = eb_sy = body_s;
				
				armL_r = armL_r*0.95f+(0.6f+cy2_out*0.15f)*0.05f;
				armR_r = armR_r*0.95f-(0.6f-cy2_out*0.15f)*0.05f;
				
				earL_r = 0f + cy1_out*0.03f;
				earR_r = 0f - cy1_out*0.03f;
				legR_d = legL_d = 1f-cy1_out*0.02f;
				break;
				
			case BodyAnim.ACTIVE_GROUND:
				if(idle_timer > 0f)
				{
					idle_timer -= RGame.FRAMETIME_ACTUAL;
					if(idle_timer <= 0f) // CUE ANIMATION
					{
						// Ground idle cues: 10% blink, 10% ear twitch, 10% eye roll, 15% growl,
						// 20% wide eyes, 17.5% zealous, 17.5% sad eyes. Each one also postpones
						// the hop by 2–3 s.
						float rn = UnityEngine.Random.Range(0f,1f);
						if(rn < 0.1f)
						{
							StartFaceAnim(FaceAnim.BLINK_DOWN,UnityEngine.Random.Range(0.15f,0.3f),true);
						}
						else if(rn < 0.2f)
						{
							StartFaceAnim(FaceAnim.EAR_TWITCH,UnityEngine.Random.Range(0.5f,0.7f),true);
						}
						else if(rn < 0.3f)
						{
							StartFaceAnim(FaceAnim.EYE_ROLL,UnityEngine.Random.Range(0.8f,1f),true);
						}
						else if(rn < 0.45f)
						{
							StartBodyAnim(BodyAnim.ACTIVEOG_GRR,true,false,1f,true);
						}
						else if(rn < 0.65f)
						{
							StartBodyAnim(BodyAnim.ACTIVEOG_WIDE_EYES,true,false,0.9f,true);
						}
						else if(rn < 0.825f)
						{
							StartBodyAnim(BodyAnim.ACTIVEOG_ZEALOUS,true,false,1f,true);
						}
						else
						{
							StartFaceAnim(FaceAnim.BIG_SAD_EYES,UnityEngine.Random.Range(1.8f,2.2f),true);
						}
						
						idle_timer = UnityEngine.Random.Range(5f,7.5f);
						jump_timer += UnityEngine.Random.Range(2f,3f);
					}
				}
				
				if(a_face_override == FaceAnim.NONE)
				{
					// Targets 0.1575/0.15 = 1.05 and 0.105/0.1 = 1.05, so eyes sit slightly
					// enlarged on the ground.
					ew_sx = ew_sy = ew_sx*0.85f+0.1575f;
					ec_sx = ec_sy = ec_sx*0.85f+0.1575f;
					eb_sx = eb_sy = eb_sx*0.9f+0.105f;
				}
				
				armL_r = armL_r*0.8f+(-0.1f+cy1_out*0.04f)*0.2f;
				armR_r = armR_r*0.8f-(-0.1f+cy1_out*0.04f)*0.2f;
				
				if(a_face_override != FaceAnim.EAR_TWITCH && a_face_override != FaceAnim.BIG_SAD_EYES)
				{
					earL_r = earL_r*0.85f+cy1_out*0.02f*0.15f;
					earR_r = earR_r*0.85f-cy1_out*0.02f*0.15f;
				}
				
				if(a_face_override != FaceAnim.BIG_SAD_EYES)
				{
					body_s = 1f+cy1_out*0.007f;
					body_oy = body_oy*0.95f;
				}
				
				body_r = body_r*0.95f;
				legL_r = legL_r*0.8f;
				legR_r = legR_r*0.8f;
				legR_d = legL_d = 1f-cy1_out*0.005f;
				break;
				
			case BodyAnim.ACTIVEOG_PREJUMP:
				// Crouch targets: eyes and body scale 0.95, body_oy 0.25, arms ∓0.25, ears ∓0.1,
				// legs easing to 0.
				ew_sx = ew_sy = ec_sx = ec_sy = eb_sx = eb_sy = ec_sx*0.9f+0.095f;
				
				body_oy = body_oy*0.9f+0.025f;
				body_s = body_s*0.9f+0.095f;
				
				armL_r = armL_r*0.9f-0.025f;
				armR_r = armR_r*0.9f+0.025f;
				
				earL_r = earL_r*0.9f-0.010000001f;
				earR_r = earR_r*0.9f+0.010000001f;
				
				legL_r = legL_r*0.8f;
				legR_r = legR_r*0.8f;
				
				break;
				
			case BodyAnim.ACTIVEOG_WIDE_EYES:
				// Eyes head to 1.25 and body_oy to -0.03.
				ew_sx = ew_sy = ec_sx = ec_sy = eb_sx = eb_sy = ec_sx*0.9f+0.125f;
				
				armL_r = 0.15f+cy2_out*0.08f;
				body_oy = body_oy*0.85f-0.0045000003f;
				
				armR_r = 0.15f;
				
				earL_r = earL_r*0.85f;
				earR_r = earR_r*0.85f;
				
				legL_r = legL_r*0.8f;
				legR_r = legR_r*0.8f;
				
				break;
				
			case BodyAnim.ACTIVEOG_ZEALOUS:
				// Eyes head to 1.15, the eb factors to 1.0, arm _d to 1.1, and body_oy to -0.015.
				ew_sx = ew_sy = ec_sx = ec_sy = ec_sx*0.9f+0.115f;
				eb_sx = eb_sy = eb_sx*0.95f+0.05f;
				
				armL_r = cy2_out*0.2f;
				armR_d = armL_d = armL_d*0.95f+0.055000003f;
				body_r = body_r*0.7f + cy2_out*0.02f*0.3f;
				
				body_oy = body_oy*0.85f-0.0022500001f;
				armR_r = cy2_out*0.2f;
				
				earL_r = earL_r*0.85f;
				earR_r = earR_r*0.85f;
				
				legL_r = legL_r*0.8f;
				legR_r = legR_r*0.8f;
				break;
				
			case BodyAnim.ACTIVEOG_GRR:
				// The eyes narrow toward 0.88 while the body jitters ±0.01 every frame.
				ec_sx = ec_sy = eb_sx = eb_sy = ec_sx*0.8f+0.176f;
				
				body_ox = UnityEngine.Random.Range(-0.01f,0.01f);
				body_oy = UnityEngine.Random.Range(-0.01f,0.01f);
				
				armL_r = armL_r*0.95f-0.0075000003f;
				armR_r = armR_r*0.95f+0.0075000003f;
				
				earL_r = earL_r*0.85f;
				earR_r = earR_r*0.85f;
				
				legL_r = legL_r*0.8f;
				legR_r = legR_r*0.8f;
				
				break;
				
			case BodyAnim.ACTIVE_JUMP:
				// Eyes head to 1.15, legs rotate toward ∓0.16, and leg _sy and _d head to 1.04.
				ew_sx = ew_sy = ec_sx = ec_sy = eb_sx = eb_sy = ec_sx*0.85f+0.1725f;
				
				armL_r = 0f+cy1_out*0.15f;
				armR_r = 0f-cy1_out*0.15f;
				
				earL_r = earL_r*0.85f+0.015000001f;
				earR_r = earR_r*0.85f-0.015000001f;
				
				legL_r = legL_r*0.9f-0.016f;
				legR_r = legR_r*0.9f+0.016f;
				
				legL_sy = legL_d = legL_d*0.9f+0.103999995f;
				legR_sy = legR_d = legR_d*0.9f+0.103999995f;
				
				break;
				
			case BodyAnim.FLYING_UP:
			case BodyAnim.FLYING_READY:
				// The FLYING_UP eye targets are 1.1 and 1.07, FLYING_READY's 1.08 and about 1.02.
				// a_look_at converges to 0.05*size.
				if(a_face_override == FaceAnim.NONE)
				{
					body_s = body_s*0.85f+0.15f;
					
					if(ba == BodyAnim.FLYING_UP)
					{
						ew_sx = ew_sx*0.9f+0.11000001f;
						ew_sy = ew_sy*0.9f+0.11000001f;
						ec_sx = eb_sx = ec_sx*0.9f+0.10700001f;
						ec_sy = eb_sy = ec_sy*0.9f+0.10700001f;
					}
					else
					{
						ew_sx = ew_sx*0.9f+0.108f;
						ew_sy = ew_sy*0.9f+0.108f;
						ec_sx = eb_sx = ec_sx*0.9f+0.102f;
						ec_sy = eb_sy = ec_sy*0.9f+0.1f;
					}
				}
				
				a_look_at = a_look_at*0.9f+0.05f*size*0.1f;
				
				armL_r = 0f+cy1_out*0.09f;
				armR_r = 0f-cy2_out*0.09f;
				
				legL_r = 0f+cy2_out*0.06f;
				legR_r = 0f-cy1_out*0.06f;
				break;
			}
			
			// Setup Variables
			body_rot = rotation+body_r;
			body_sz = body_s*size;
			body_pos.x = position.x+body_ox*size;
			body_pos.y = position.y+body_oy*size;
			
			// Face Animation End Override
			if(a_face_timer > 0f)
			{
				// When the face timer expires, EndFaceOverrideAnim may chain a follow-up, such as
				// BLINK_UP after BLINK_DOWN.
				a_face_timer -= RGame.FRAMETIME_ACTUAL;
				if(a_face_timer <= 0f) EndFaceOverrideAnim(a_face_override);
			}
			
			// Default to Eye-look
			bool poke_look = false;
			
			switch(a_face_override)
			{
			case FaceAnim.BLINK_DOWN:
				// The lid closes 0.3 per FRAMETIME_RATIO. Below 0.2 it switches to texture 16 and
				// restores ew_sy; the texture check stops further shrinking.
				if(tex_eye_white != 16)
				{
					ew_sy -= 0.3f*RGame.FRAMETIME_RATIO;
					ec_sy = eb_sy = (1f+ew_sy)*0.5f;
				}
				
				if(ew_sy < 0.2f)
				{
					ew_sy = ew_sx;
					ec_sy = eb_sy = 0f;
					tex_eye_white = 16;
				}
				break;
				
			case FaceAnim.EYE_ROLL:
				ew_sx = ew_sy = ew_sx*0.9f+0.12f;
				ec_sx = ec_sy = eb_sx = eb_sy = ec_sx*0.9f+0.115f;
				
				poke_look = true;
				// look_dir circles with cy2. StartFaceAnim sets the rate so one full circle fits
				// the override time.
				look_dir.x = Mathf.Sin(cy2);
				look_dir.y = Mathf.Cos(cy2);
				break;
				
			case FaceAnim.BIG_SAD_EYES:
				ew_sx = ew_sy = ew_sx*0.9f+0.115f;
				ec_sx = ec_sy = ec_sx*0.9f+0.12f;
				eb_sx = eb_sy = eb_sx*0.9f+0.13f;
				
				poke_look = true;
				look_dir.y = look_dir.y*0.95f-0.05f;
				
				earL_r = earL_r*0.9f-0.017f;
				earR_r = earR_r*0.9f+0.017f;
				
				body_s = body_s*0.95f+0.049000002f;
				body_oy = body_oy*0.95f+0.0015f;
				break;
				
			case FaceAnim.EAR_TWITCH:
				earL_r = 0f + cy2_out*0.06f;
				earR_r = 0f - cy2_out*0.06f;
				poke_look = true;
				look_dir.x = 0;
				look_dir.y = -1;
				break;
				
			case FaceAnim.BLINK_UP:
				ew_sy += 0.3f*RGame.FRAMETIME_RATIO;
				ec_sy = eb_sy = (1f+ew_sy)*0.5f;
				// Blink-up ends itself once ew_sy passes 1, independent of the timer.
				if(ew_sy > 1f)
				{
					ew_sy = ec_sy = eb_sy = 1f;
					a_face_timer = 0f;
					a_face_override = FaceAnim.NONE;
				}
				break;
				
			case FaceAnim.WINCE:
				// Targets are 0.195/0.15 = 1.3 and 0.28/0.2 = 1.4.
				ew_sx = ew_sy = ew_sy*0.85f+0.195f;
				ec_sx = eb_sx = ec_sx*0.8f+0.28f;
				ec_sy = eb_sy = ec_sy*0.8f+0.28f;
				break;
				
			case FaceAnim.BOUNCE:
				// Body swells toward 0.345/0.3 = 1.15, with ew toward 1.4 and ec/eb toward 1.5.
				body_s = body_s*0.7f+0.345f;
				ew_sx = ew_sy = ew_sy*0.85f+0.21f;
				ec_sx = eb_sx = ec_sx*0.8f+0.3f;
				ec_sy = eb_sy = ec_sy*0.8f+0.3f;
				break;
			}
			
			// Eye Look
			if(!poke_look) LookAtActiveCat();
			
			// Process Eye Look
			eye_look.x = 0.2f*(a_look_at*look_dir.x)+0.8f*eye_look.x;
			eye_look.y = 0.2f*(a_look_at*look_dir.y)+0.8f*eye_look.y;
		}
		
		public void PostJumpBlastAnim()
		{
			// One frame of the same easing as the BOUNCE face override.
			body_s = body_s*0.7f+0.345f;
			ew_sx = ew_sy = ew_sy*0.85f+0.21f;
			ec_sx = eb_sx = ec_sx*0.8f+0.3f;
			ec_sy = eb_sy = ec_sy*0.8f+0.3f;
		}
		
		public void PreJumpBlastAnim()
		{
			// Looks along predict_vel, blended faster (30%) than ProcessAnim's 20%. A near-zero
			// predict_vel normalises to zero and centres the eyes.
			a_look_at = 0.1f*size;
			look_dir = predict_vel;
			look_dir.Normalize();
			
			eye_look.x = 0.3f*(a_look_at*look_dir.x)+0.7f*eye_look.x;
			eye_look.y = 0.3f*(a_look_at*look_dir.y)+0.7f*eye_look.y;
			
			tex_eye_white = 23;
			
			ew_sx = ew_sy = ew_sy*0.85f+0.165f;
			ec_sx = eb_sx = ec_sx*0.8f+0.22f;
			ec_sy = eb_sy = ec_sy*0.8f+0.22f;
		}
		
		public void EndFaceOverrideAnim(FaceAnim fa)
		{
			// BLINK_DOWN chains into a 0.2 s BLINK_UP starting from 0.2. BLINK_UP makes y scales
			// match x. WINCE re-enters the default body animation without resetting and picks a
			// new mouth.
			a_face_override = FaceAnim.NONE;
			a_face_timer = 0f;
			
			switch(fa)
			{
			case FaceAnim.BLINK_DOWN:
				tex_eye_white = 23;
				ew_sy = 0.2f;
				a_face_timer = 0.2f;
				a_face_override = FaceAnim.BLINK_UP;
				break;
				
			case FaceAnim.BLINK_UP:
				ew_sy = ew_sx;
				ec_sy = ec_sx;
				eb_sy = eb_sx;
				break;
				
			case FaceAnim.WINCE:
				StartBodyAnim(a_body_default,false,false);
				
				tex_mouth = UnityEngine.Random.Range(0,3);
				break;
			}
		}
		
		public void EndOverrideAnim(BodyAnim ba)
		{
			// Teleport and whoa restore the default animation; growl restores the eye texture and
			// zealous restores arm _d.
			a_body_timer = 0f;
			a_body_override = BodyAnim.NONE;
			
			switch(ba)
			{
			case BodyAnim.ACTIVEOG_GRR:
				tex_eye_white = 23;
				break;
				
			case BodyAnim.STANDO_WHOA:
			case BodyAnim.STANDO_TELEPORT:
				StartBodyAnim(a_body_default,false,false);
				break;
				
			case BodyAnim.ACTIVEOG_ZEALOUS:
				armR_d = armL_d = 1f;
				break;
			}
		}
		
		public void StartBodyAnim(BodyAnim ba, bool over, bool reset = true, float time = 0.1f, bool soft = false)
		{
			// Soft override
			if(over == true && soft == true)
			{
				// A soft request does not interrupt a timed override that is still running.
				if(a_body_override != BodyAnim.NONE)
				{
					if(a_body_timer > 0f)
					{
						return;
					}
				}
			}
			
			// A non-override call makes ba the default and ends any override. The recursion
			// through EndOverrideAnim stops, because that method clears a_body_override before
			// restarting the default.
			if(over)
			{
				a_body_override = ba;
				a_body_timer = time;
			}
			else
			{
				a_body_default = ba;
				EndOverrideAnim(a_body_override);
			}
			
			// Every body animation start cancels any face override. A reset rebuilds the rest pose
			// before the per-animation setup below, so the setup values win.
			a_face_override = FaceAnim.NONE;
			a_face_timer = 0f;
			
			if(reset)
			{
				ResetBodyModifiers(); ResetFaceModifiers();
			}
			
			switch(ba)
			{
			case BodyAnim.STAND_DEFAULT:
				// The first idle cue comes after 1–8 s. Dividing by size makes bigger cats breathe
				// slower: a lion of size 4.9 gets about 0.82–1.12 rad per second.
				idle_timer = UnityEngine.Random.Range(1f,8f);
				cy1_rate = UnityEngine.Random.Range(4f,5.5f)/size;
				
				tex_mouth = UnityEngine.Random.Range(0,3);
				tex_eye_white = 23;
				
				a_look_at = 0.11f*size;
				break;
				
			case BodyAnim.STANDO_TELEPORT:
				idle_timer = 0f;
				// A half cycle from π at 5π/3 rad per second lasts 0.6 s, which is how long the
				// teleport pose plays.
				cy1_rate = UnityEngine.Mathf.PI*5f/3f;
				cy1 = UnityEngine.Mathf.PI;
				cy1_out = 0f;
				
				a_look_at = 0.02f*size;
				
				body_s = 0.5f;
				ew_sx = ew_sy = ec_sx = ec_sy = eb_sx = eb_sy = body_s;
				body_rot = body_r;
				body_sz = body_s*size;
				body_pos.x = position.x+body_ox*size;
				body_pos.y = position.y+body_oy*size;
				break;
				
			case BodyAnim.STANDO_WHOA:
				idle_timer = 0f;
				cy2_rate = UnityEngine.Random.Range(15f,30f);
				
				ec_sy = eb_sy = 0f;
				tex_eye_white = 17;
				tex_mouth = 0;
				
				a_look_at = 0.02f*size;
				break;
				
			case BodyAnim.ACTIVEOG_ZEALOUS:
				cy2_rate = UnityEngine.Random.Range(18f,22f);
				tex_mouth = UnityEngine.Mathf.Max(0,tex_mouth-1);
				break;
				
			case BodyAnim.ACTIVEOG_WIDE_EYES:
				cy2_rate = UnityEngine.Random.Range(40f,50f);
				break;
				
			case BodyAnim.ACTIVEOG_PREJUMP:
				break;
				
			case BodyAnim.ACTIVEOG_GRR:
				tex_mouth = UnityEngine.Random.Range(7,10);
				tex_eye_white = 18;
				break;
				
				
			case BodyAnim.ACTIVE_GROUND:
				// 80% of landings get a quick first cue after 0.4–0.7 s, the rest after 5–7.5 s.
				if(Random.Range(0f,1f) > 0.2f)
				{
					idle_timer = Random.Range(0.4f,0.7f);
				}
				else
				{
					idle_timer = UnityEngine.Random.Range(5f,7.5f);
				}
				
				body_s = legL_d = legR_d = 1f;
				
				cy1_rate = UnityEngine.Random.Range(4f,5.5f)/size;
				cy2_rate = UnityEngine.Random.Range(4f,4.5f);
				
				tex_mouth = UnityEngine.Random.Range(4,7);
				a_look_at = 0.02f*size;
				break;
				
			case BodyAnim.ACTIVE_JUMP:
				body_ox = 0f;
				body_oy = 0f;
				
				tex_mouth = 1;
				tex_eye_white = 23;
				body_s = legL_d = legR_d = 1f;
				
				cy1_rate = UnityEngine.Random.Range(20f,30f);
				a_look_at = 0.07f*size;
				break;
				
			case BodyAnim.FLYING_UP:
			case BodyAnim.FLYING_READY:
				if(ba == BodyAnim.FLYING_UP)
				{
					tex_mouth = UnityEngine.Random.Range(0,2);
					tex_eye_white = 22;
				}
				else
				{
					tex_mouth = UnityEngine.Random.Range(2,4);
					tex_eye_white = 19;
				}
				
				cy1_rate = UnityEngine.Random.Range(5f,6.5f);
				cy2_rate = UnityEngine.Random.Range(4f,5.5f);
				break;
			}
		}
		
		public void StartFaceAnim(FaceAnim fa, float time, bool soft = false)
		{
			// Soft override
			if(soft == true)
			{
				// Soft requests never replace a running face override; hard ones always do.
				if(a_face_override != FaceAnim.NONE)
				{
					if(a_face_timer > 0f)
					{
						return;
					}
				}
			}
			
			a_face_override = fa;
			a_face_timer = time;
			
			switch(fa)
			{
			case FaceAnim.BLINK_DOWN:
				break;
				
			case FaceAnim.EAR_TWITCH:
				cy2_rate = UnityEngine.Random.Range(25f,35f);
				break;
				
			case FaceAnim.EYE_ROLL:
				// One full eye circle over time seconds, starting opposite the current eye
				// direction.
				cy2_rate = (2f*UnityEngine.Mathf.PI)/time;
				cy2 = game.VectorToAngle(eye_look) + UnityEngine.Mathf.PI;
				a_look_at = 0.08f*size;
				tex_mouth = UnityEngine.Mathf.Min(9,tex_mouth+1);
				break;
				
			case FaceAnim.BIG_SAD_EYES:
				a_look_at = 0.03f*size;
				tex_mouth = 9;
				break;
				
			case FaceAnim.WINCE:
				a_look_at = 0.01f*size;
				tex_mouth = UnityEngine.Random.Range(3,7);
				break;
				
			case FaceAnim.BOUNCE:
				a_look_at = 0.04f*size;
				break;
			}
		}
		
		public void LookAtActiveCat()
		{
			bool track_target = false;
			// Tracks the active cat when another cat is active and either flying or within
			// sqrt(1000) ≈ 31.6 units. Otherwise the eyes follow this cat's own velocity.
			if(game.active_cat > -1 && game.active_cat != cat_num)
			{
				Vector2 cat_diff = game.cat_manager.cat[game.active_cat].position-position;
				float cat_dist = cat_diff.sqrMagnitude;
				if(cat_dist < 1000f || game.cat_manager.cat[game.active_cat].flying)
				{
					track_target = true;
					cat_diff.Normalize();
					look_dir.x = cat_diff.x;
					look_dir.y = cat_diff.y;
				}
			}
			if(track_target == false)
			{
				debug_text3 = "look in direction "+a_look_at.ToString();
				LookInDirection();
			}
			else
			{
				debug_text3 = "tracking "+a_look_at.ToString();
			}
		}
		
		public void LookInDirection()
		{
			// Half the velocity, capped at unit length. Example: (1,0) gives (0.5,0), while (6,8)
			// gives (3,4), normalised to (0.6,0.8).
			look_dir = MathHelper.ToUVec(body.LinearVelocity);
			look_dir *= 0.5f;
			if(look_dir.sqrMagnitude > 1f)
			{
				look_dir.Normalize();
			}
		}
		
		/// Cat Tail ///
		public void ProcessTail()
		{
			// In flight, tail_offset turns 3% per frame toward the reverse of the flight direction
			// and is renormalised. tail_offset_soften follows it at 8%. The final scale by
			// TAIL_OFFSET does not matter to the next frame, which normalises again.
			if(flying && fly_dir != Vector2.zero)
			{
				Vector2 fd = fly_dir;
				if(fly_dir.sqrMagnitude < 1f)
					fd.Normalize();
				
				tail_offset.x = tail_offset.x*tail_stiff_offset_old-fd.x*tail_stiff_offset_new;
				tail_offset.y = tail_offset.y*tail_stiff_offset_old-fd.y*tail_stiff_offset_new;
				tail_offset.Normalize();
				
				tail_offset_soften.x = tail_offset_soften.x*tail_stiff_old + tail_offset.x*tail_stiff_new;
				tail_offset_soften.y = tail_offset_soften.y*tail_stiff_old + tail_offset.y*tail_stiff_new;
				
				tail_offset *= TAIL_OFFSET;
			}
			
			for(int i = TAIL_SEGMENTS-1; i > 0; i--)
			{
				// Iterating from the tip back means each segment blends toward its predecessor's
				// previous-frame position, giving a lagging chain.
				tail_pos[i].x = tail_pos[i-1].x*tail_stiff_new + tail_pos[i].x*tail_stiff_old;
				tail_pos[i].y = tail_pos[i-1].y*tail_stiff_new + tail_pos[i].y*tail_stiff_old;
			}
			
			float tap_old = tail_angle_pulse;
			tail_angle_pulse += RGame.FRAMETIME_ACTUAL*tail_wiggle_speed;
			
			// A new wiggle speed and amplitude goal is drawn every half cycle, at π and at 2π.
			if(tail_angle_pulse >= 2f*Mathf.PI)
			{
				tail_angle_pulse -= 2f*Mathf.PI;
				ResetTailWiggle();
			}
			else if(tail_angle_pulse >= Mathf.PI && tap_old < Mathf.PI)
			{
				ResetTailWiggle();
			}
			
			// The amplitude eases 3% per frame toward the goal. The base segment points opposite
			// the softened offset, plus the wiggle.
			tail_angle_wiggle_multiplier = tail_angle_wiggle_multiplier*0.97f+tail_angle_wiggle_m_goal*0.03f;
			tail_angle_wiggle = Mathf.Cos(tail_angle_pulse)*tail_angle_wiggle_multiplier;
			tail_angle_offset = game.VectorToAngle(tail_offset_soften) + Mathf.PI;
			
			tail_pos[0] = game.AngleToVector(tail_angle_offset + tail_angle_wiggle + tail_angle_secondary);
			
			//Cat Tail Particle Effects//
			
			if(active)
			{
				// Smoke comes from the tail tip at RGame.p_tail2 density in the last 2 s, and at
				// p_tail1 otherwise.
				game.pm_main.RadialSmoke(7,tail_tip, (timer < 2f ? RGame.p_tail2 : RGame.p_tail1), 0.03f, 0.12f*tail_thickness, -0.01f, 0f, 0.001f, 0.7f*tail_thickness, 1f*tail_thickness, 0.02f, color_smoke, 1f, 1f, 1.3f);
			}
			else if(game.cat_bg && timer < 5f)
			{
				game.pm_main.RadialSmoke(7,tail_tip, (timer < 2f ? RGame.p_tail2 : RGame.p_tail1), 0.03f, 0.12f*tail_thickness, -0.01f, 0f, 0.001f, 0.7f*tail_thickness, 1f*tail_thickness, 0.02f, color_smoke, 1f, 1.5f, 2f);
			}
		}
		
		public void ResetTailWiggle()
		{
			// The active or flying cat wags faster and wider (4–7 rad/s, 0.5–0.95) than idle cats
			// (2–5 rad/s, 0.3–0.9).
			if(flying || cat_num == game.active_cat)
			{
				tail_wiggle_speed = UnityEngine.Random.Range(4f,7f);
				tail_angle_wiggle_m_goal = UnityEngine.Random.Range(0.5f,0.95f);
			}
			else
			{
				tail_wiggle_speed = UnityEngine.Random.Range(2f,5f);
				tail_angle_wiggle_m_goal = UnityEngine.Random.Range(0.3f,0.9f);
			}
		}
		
		/// Cat Tail ///
		
		public float TAIL_OFFSET = 0.8f;
		/// <summary>
		/// Instance field despite the capitals; Create sets it per type. tail_pos has TAIL_SEGMENTS
		/// entries.
		/// </summary>
		public Vector2[] tail_pos = new Vector2[5];
		public Vector2 tail_offset;
		public Vector2 tail_offset_soften = Vector2.zero;

		public float tail_thickness;
		public float tail_stretch;
		
		public float cy1_rate;
		public float cy1;
		public float cy1_out;
		
		public float cy2_rate;
		public float cy2;
		public float cy2_out;
		
		public float cy3_rate;
		public float cy3;
		public float cy3_out;

		
		/// Animation Parameters ///
		
		// OVERRIDE ANIMATION PARAMETERS
		public float idle_timer;
		
		/// <summary>
		/// Each face override runs for a_face_timer seconds. Body overrides fall back to
		/// a_body_default when a_body_timer runs out.
		/// </summary>
		public FaceAnim a_face_override;
		public float a_face_timer;
		
		public BodyAnim a_body_default;
		public BodyAnim a_body_override;
		public float a_body_timer;
		
		public float a_look_at;
		
		/// Cat Tail ///
		public float tail_angle_pulse;
		/// <summary>
		/// tail_angle_pulse is a phase wrapped at 2π. Its cosine times the eased multiplier gives
		/// the wiggle angle added to the tail base.
		/// </summary>
		public float tail_angle_wiggle;
		public float tail_angle_wiggle_multiplier = 0.65f;
		public float tail_angle_wiggle_m_goal = 0.65f;
		public float tail_angle_secondary;
		public float tail_angle_offset;
		public float tail_wiggle_speed = 4f;
		
		/// <summary>
		/// Each new/old pair sums to 1, so every tail blend is a weighted average that neither
		/// grows nor shrinks the values.
		/// </summary>
		public float tail_stiff_new = 0.08f;
		public float tail_stiff_old = 0.92f;
		public float tail_stiff_offset_new = 0.03f;
		public float tail_stiff_offset_old = 0.97f;
		
		public Vector2 tail_tip = Vector2.zero;
	}
}
