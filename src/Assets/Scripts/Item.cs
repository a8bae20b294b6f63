/*
 * Runs one pooled game object whose behaviour depends on its ItemType. It is built inactive with a
 * fixed index, and Create resets every field, applies the per-type settings and builds a Farseer
 * body through SetInitialPhysics. Each frame Update copies the body's pose back, runs the type's
 * timers, fuses and effects, and counts hit_points down toward Destroy. The physics callbacks
 * CollisionPreReaction and CollisionReaction handle pickups, bumpers and crush damage through
 * ApplyDamage. Destroy plays the type's effects and rewards, then decrements the manager's item
 * count and removes the body. Fields such as timer, hit_points and death_delay_mod are reused with
 * a different meaning per type.
 */
using System;
using UnityEngine;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;

namespace Ralvelia
{
	public class Item :PhysObj
	{
		/// <summary>
		/// Squared distance, compared against SqrMagnitude and KittensNear, so 100 means a trigger
		/// radius of 10 units around a proximity bomb.
		/// </summary>
		public const float PROX_DIST_SQ = 100;
		/// <summary>
		/// Length of tail_pos; KittenTailProcess sets segment 0 from an angle and makes each later
		/// segment trail the one before it.
		/// </summary>
		public const int TAIL_SEGMENTS_KITTEN = 3;
		/// <summary>
		/// Base radius for kittens; Create multiplies it by game.k_size[sub_type] and 1.25, giving
		/// 1.875 times k_size.
		/// </summary>
		public const float KITTEN_SIZE = 1.5f;
		/// <summary>
		/// Starting hit points that Create gives every cage; static rather than const, so it can be
		/// changed at runtime.
		/// </summary>
		public static float CAGE_HITPOINTS = 40;
		/// <summary>
		/// Score per gem, indexed by sub_type after Create has collapsed gem sub types to 0 or 1,
		/// so two entries cover every gem.
		/// </summary>
		public static int[] gem_points = new int[] {  10, 25 };
				
		/// <summary>
		/// Seconds left before death once hit_points is below zero; Update counts it down only in
		/// that state and sets should_die at zero or below. Bombs also copy it into timer as their
		/// fuse.
		/// </summary>
		public float damage_die_delay;
		/// <summary>
		/// Reused per type: a sound cooldown for BOOST, a grace period before a contact can destroy
		/// a FIREBALL, and the countdown to a one-shot cue for KITTEN.
		/// </summary>
		public float death_delay_mod;

		/// <summary>
		/// Locks the body's rotation; UnReset restores FixedRotation to this value, and for
		/// BLACK_HOLE it also selects the larger effect and swirl sizes.
		/// </summary>
		public bool no_rotation;

		public float smashing_power;
		
		/// <summary>
		/// When true, Update watches for the body coming to rest and then locks its rotation
		/// through StopRotating.
		/// </summary>
		public bool should_reset;
		/// <summary>
		/// True while StopRotating's lock is in force; while set, standing friction and
		/// FixedRotation apply, and SetInitialPhysics reapplies both on rebuild.
		/// </summary>
		public bool is_reset;
		/// <summary>
		/// Scales the rest thresholds in Update; a larger value lets a faster-moving body count as
		/// resting.
		/// </summary>
		public float reset_tolerance;
		/// <summary>
		/// Counts from 1 down to 0 while the body is slow and climbs back toward 1 while it moves,
		/// so about one unit of time of continuous stillness is needed to lock.
		/// </summary>
		public float reset_timer;
		
		public ItemType type;
		public int sub_type;
		/// <summary>
		/// Index of this item, stored in the body's PhysicsUserData so collisions can map back to
		/// it; its parity also picks the FIREBALL lifetime and smoke brightness.
		/// </summary>
		public int item_num;

		/// <summary>
		/// Set by the death countdown in Update; Update then calls Destroy at the end of the same
		/// frame.
		/// </summary>
		public bool should_die;
		public bool explodeable;

		/// <summary>
		/// Armed state of a bomb; once true, a PROX_BOMB runs its fuse timer instead of checking
		/// for nearby targets.
		/// </summary>
		public bool bomb_active;
		/// <summary>
		/// Multi-purpose countdown: the kitten fuse, the cage's delay until its next HELP! text, a
		/// bumper or saw cooldown that decays toward zero, and a prox bomb fuse.
		/// </summary>
		public float timer;
		public float timer_default;

		/// <summary>
		/// Set from game.k_color_smoke after Create's type switch, because several types overwrite
		/// sub_type there.
		/// </summary>
		public Color color_smoke;
		/// <summary>
		/// Audio handle of a looping fuse cue, or -1 for none; Destroy stops it so the fuse cannot
		/// keep playing after the item is gone.
		/// </summary>
		public int fuse_idx;
		/// <summary>
		/// Scaled gem radius from SetGemSubTypeProperties; STAR effects in Destroy also size their
		/// streaks from it.
		/// </summary>
		public float gem_sz;
		/// <summary>
		/// Three size steps indexed by the sub type given to Create; STAR always uses index 2.
		/// </summary>
		public float[] gem_size = new float[] {  1.4f, 1.8f, 2.2f };
		/// <summary>
		/// Number of crush hits taken since the last Update; it is zeroed at the end of every
		/// Update, so at most one crush damage lands between frames.
		/// </summary>
		public int crush_count;

		/// <summary>
		/// One-shot latch so a fuse cue is requested at most once per life, even when
		/// SoundFXCooldown refuses it.
		/// </summary>
		public bool bomb_sound_fuse;
		public bool bomb_sound_trigger;

		/// <summary>
		/// Flips each frame a black hole emits swirl smoke, alternating between the near and far
		/// smoke rings.
		/// </summary>
		public bool alternate_frame;

		#region tail vars
		/// <summary>
		/// Body velocity captured just before the solver runs, so CollisionReaction can measure the
		/// velocity change that a contact caused.
		/// </summary>
		Microsoft.Xna.Framework.FVector2 pre_velocity;
		/// <summary>
		/// Hit-flash strength, raised by ApplyDamage up to 1.25 and decayed to zero in Update.
		/// </summary>
		public float damage_flash;
		public bool was_crushed;
		/// <summary>
		/// Gaze direction for kittens and cages, but also used as scratch streak size and direction
		/// data by BOOST and BLACK_HOLE in Update.
		/// </summary>
		public Vector2 look_dir;
		public Vector2 tail_offset;
		public Vector2 tail_offset_soften;
		public Vector2 tail_tip;
		/// <summary>
		/// Base width and length for streak particles; each call site scales it.
		/// </summary>
		private Vector2 streak = new Vector2(0.25f,1.6f);
		private Vector2 grow = new Vector2(-0.003f, -0.005f);
		/// <summary>
		/// Length of tail_offset after each update in KittenTailProcess.
		/// </summary>
		public float TAIL_OFFSET = 0.8f;
		public Vector2[] tail_pos = new Vector2[TAIL_SEGMENTS_KITTEN];
		/// <summary>
		/// These random values are drawn when the object is constructed, not in Create, so they
		/// stay the same across every reuse of the pooled item.
		/// </summary>
		public float tail_wiggle_speed = UnityEngine.Random.Range(4.0f, 6.0f);
		public float tail_angle_wiggle_multiplier = UnityEngine.Random.Range(0.4f, 0.7f);
		/// <summary>
		/// Each new/old pair sums to 1, so every smoothing step in KittenTailProcess is a weighted
		/// average; a larger new weight means a quicker response.
		/// </summary>
		public float tail_stiff_new = 0.08f;
		public float tail_stiff_old = 0.92f;
		public float tail_stiff_offset_new = 0.03f;
		public float tail_stiff_offset_old = 0.97f;
		public float tail_angle_pulse;
		public float tail_angle_wiggle;
		public float tail_angle_offset;
		/// <summary>
		/// Time until the next blink change; KittenTailProcess toggles between open (3 to 8) and
		/// closed (0.12 to 0.2).
		/// </summary>
		public float blink_timer = UnityEngine.Random.Range(4.0f, 8.0f);
		public bool blink;
		/// <summary>
		/// Phase of the breathing pulse, started at a random point so that kittens do not breathe
		/// in step.
		/// </summary>
		public float body_sz_pulse = UnityEngine.Random.Range(0, Mathf.PI * 2); 
		public float body_sz_rate = UnityEngine.Random.Range(2.5f, 4.5f);
		/// <summary>
		/// Mouth frame selector: 0 for kittens, 1 for cages, and forced to 1 in a kitten's last 0.2
		/// of fuse time.
		/// </summary>
		public int tex_mouth;
		/// <summary>
		/// Breathing scale that KittenTailProcess keeps within 1 ± 0.012.
		/// </summary>
		public float body_sz_out = 1;
		/// <summary>
		/// Drawing position, which equals position plus any fuse jitter that bombs add each frame.
		/// </summary>
		public Vector2 body_pos;
		#endregion

		/// <summary>
		/// Builds the object in a dead state; it has no body until Create runs, so Update must not
		/// be called before then.
		/// </summary>
		public Item(RGame g, int b_num) 
		{
			game = g;
			item_num = b_num;
			alive = false;
		}

		/// <summary>
		/// Kills a live item; the alive guard makes repeated calls do nothing. With quick set, the
		/// effects, sounds, rewards and spawns are skipped, but the common teardown at the end
		/// still runs.
		/// </summary>
		public void Destroy(bool quick=false)
		{
			if(alive)
			{
				// Stops a fuse cue that is still playing, in both quick and normal destruction.
				if(fuse_idx > -1) game.audio.StopCueNow(fuse_idx);
				
				if(!quick)
				{
					switch(type)
					{
					case ItemType.PEG:
						game.audio.PlayCuePos(149, position, 0, 1);
						game.audio.PlayCuePos(124, position, UnityEngine.Random.Range(0.4f, 0.6f), 1);
						game.pm_back.Single(79, position, Vector2.zero, 0,0,0,0, 0, size*0.95f*Vector2.one,  Vector2.one * -0.01f, game.C_white, 0.8f, 1.2f);	
						game.pm_back.Single(01, position, Vector2.zero, 0,0,0,0, 0, size*1.02f*Vector2.one,  Vector2.one *  0.01f, game.C_orange, 0.9f, 0.8f);	
						game.pm_spark.RadialSmoke2(56, position, 6 + RGame.p_explode*6,  0.08f,0.15f, 0,  0.01f, 0.0025f, 0.6f,0.7f,  0.001f, game.C_yellow,game.C_orange, 1.0f, 0.6f, 1.2f);
						// A peg pays one gem and counts toward the peg mission and achievement.
						game.AddGems (1, position, false, game.C_orange);
						game.achieve_manager.AchieveAdd(8);
						
						game.mission_manager.m_destroy_pegs += 1;
						break;
					case ItemType.POWERUP:
						game.pm_ring.FullRingFlash( 9, position, 0.6f*size, 0.25f, 0.6f*size, -0.075f, game.C_bomb_sparks1, 1, game.C_bomb_sparks3, 1, 0.7f);
						game.pm_back.Single(      4, position, Vector2.zero, 0,0,0,0, 0, size*2.0f*Vector2.one,       size*0.2f*Vector2.one, game.C_bomb_sparks2, 1.2f, 4);	

						break;
					case ItemType.GEM:	

						//audio
						if(sub_type==0)
						{
							game.audio.PlayCuePos(111, position, 0, 0.7f);
						}
						else 
						{
							game.audio.PlayCuePos(110, position, 0, 1);
							game.audio.PlayCuePos(111, position, 0, 1, true);
						}
						
						// gem_points and C_gem2 are indexed by the collapsed sub_type, which is 0
						// or 1 for gems.
						game.AddGems (gem_points[sub_type], position, true, game.C_gem2[sub_type]);
						game.mission_manager.m_collect_gems += gem_points[sub_type];
						// Effect sizes come from atlas sprite sizes scaled down, so they follow
						// the art rather than the physics radius.
						Vector2 gem_csz = game.atlas[0].sprite_size[39+sub_type]*0.026f;
						Vector2 gem_r = game.atlas[0].sprite_size[4]*0.06f;
						
						game.pm_back.Single(      4, position, Vector2.zero, 0,0,0,0, 0, gem_r,       gem_r*0.02f, game.C_gem3[sub_type], 0.85f, 4.5f);	
						game.pm_back.Single(39+sub_type, position, Vector2.zero, 0,0,0,0, 0, gem_csz,   0.004f*gem_csz,   game.C_gem3[sub_type], 1.2f, 1);    	
						game.pm_back.Single(76+sub_type, position, Vector2.zero, 0,0,0,0, 0, gem_csz,  -0.008f*gem_csz,   game.C_gem2[sub_type], 0.8f, 0.6f);
						game.pm_spark.RadialSmoke2(76 + sub_type, position, 7+sub_type*5,  0.05f,0.15f, 0,  0.01f, 0.0025f, 0.6f,0.8f,  0.002f, game.C_gem[sub_type],game.C_gem3[sub_type], 1.0f, 0.6f, 1.2f);
				        game.pm_spark.RadialStreaks2(110, position, sub_type*(4+RGame.p_explode*3), 0.2f,0.3f, 0,  0.002f, streak*0.65f, Vector2.zero, game.C_gem3[sub_type],game.C_gem[sub_type], 1.1f, 0.7f, 1.1f);
						// alive is cleared here, ahead of the common clear below, so it is already
						// false when AllGemsGone runs.
						alive = false;
						if(game.item_manager.AllGemsGone())
						{
							game.audio.PlayCue(69,1,0,false);
							game.got_all_gems = true;
						}
						break;
					case ItemType.STAR:

						//audio
						if(game.stars_level > 3) {
							// At stars_level 4 or 5 the same cue plays with a lowered pitch
							// offset. Otherwise the cue index shifts with the level: level 3 gives
							// 70, 2 gives 71 and 1 gives 72.
							game.audio.PlayCuePos(70, position, (game.stars_level==5) ? -0.195f : -0.11f, 1);
						}
						else {
							game.audio.PlayCuePos(70+(3-game.stars_level), position, 0, 1);
						}
						
						Vector2 star_csz = game.atlas[0].sprite_size[41]*0.026f;
						Vector2 star_r = game.atlas[0].sprite_size[4]*0.07f;
						
						game.pm_back.Single(      4, position, Vector2.zero, 0,0,0,0, 0, star_r,  star_r*0.02f, game.C_gem3[sub_type], 0.95f, 4.5f);	
						game.pm_back.Single(      2, position, Vector2.zero, 0,0,0,0, 0, star_r*0.6f,  star_r*0.05f, game.C_gem[sub_type], 0.65f, 1.8f);	
						game.pm_back.Single(     57, position, Vector2.zero, 0,0,0,0, 0, star_csz,  Vector2.zero,   game.C_white, 0.9f, 0.8f);
						game.pm_spark.Single2(41, position, Vector2.zero, 0,0,0,0, 0, star_csz,   0.003f*star_csz,  game.C_white, game.C_gem3[sub_type], 1.0f, 0.8f);
						
						// gem_sz is 2.75 for stars, because Create forces sub type 2, so this
						// streak is scaled by 5.5.
						game.pm_back.Single(31, position, Vector2.zero, 0,0,0,UnityEngine.Random.Range(0, Mathf.PI*2), UnityEngine.Random.Range(0.03f, 0.06f), streak*(gem_sz*2),  streak*0.1f, game.C_gem3[sub_type], 0.8f, 1.5f);
				        game.pm_back.Single(30, position, Vector2.zero, 0,0,0,UnityEngine.Random.Range(0, Mathf.PI*2), UnityEngine.Random.Range(-0.06f,-0.03f), streak*gem_sz,     streak*0.2f, game.C_gem2[sub_type], 0.7f, 1.3f);
						game.pm_spark.RadialSmoke2(56, position, 3+RGame.p_explode*6,  0.06f,0.26f, 0,  0.01f, 0.0025f, 0.6f,0.75f,  0.002f, game.C_gem[sub_type],game.C_gem3[sub_type], 1.0f, 0.5f, 1.0f);
				        game.pm_spark.RadialStreaks2(110, position, 10+RGame.p_explode*7, 0.2f,0.5f, 0,  0.002f, streak*0.75f, Vector2.zero, game.C_gem[sub_type],game.C_gem3[sub_type], 1.1f, 0.7f, 1.1f);
				        						
						game.GotStar();
						game.mission_manager.m_collect_stars += 1;
						break;
					case ItemType.YARN:
						break;
					case ItemType.BLACK_HOLE:
						
						game.audio.PlayCuePos(14, position, 0,1);
						
						// Black holes created with no_rotation set get every blast and smoke
						// radius enlarged by 15%.
						float blast_scl = (no_rotation) ? 1.15f : 1;
						
						game.pm_ring.FullRingFlash( 52, position, 1.5f, 0.5f *blast_scl, 1.5f, -0.02f,  game.C_cat_spark_lo, 1,game.C_cat_spark1, 1, 0.9f);
						game.pm_ring.FullRingFlash( 9, position, 1.0f, 0.2f*blast_scl, 0.9f, -0.01f,  game.C_black_hole1, 1,game.C_black_hole3, 1, 0.7f);
						game.pm_main.RadialSmoke(   7, position, 3+RGame.p_explode*6,  0.09f*blast_scl,0.15f*blast_scl, -0,  -0.01f, 0.003f, 1.3f,2f,  0.02f, color_smoke, 1, 0.7f, 1.0f);
						game.pm_main.RadialSmoke(   7, position, 10+RGame.p_explode*7,0.25f*blast_scl,0.35f*blast_scl, -0,  -0.01f, 0.003f, 0.7f,1.1f,  0.01f, color_smoke, 1, 0.8f, 1.1f);
						game.pm_spark.RadialSmoke2(47, position, 8+RGame.p_explode*6,  0.2f,0.35f, 0,  0, 0.0015f, 0.3f*blast_scl,0.4f*blast_scl,   0.001f, game.C_cat_spark_lo,game.C_cat_spark2, 1.0f, 0.5f, 1.0f);
						game.pm_spark.RadialSmoke2(47, position, 8+RGame.p_explode*6,  0.35f,0.4f, 0,  0, 0.0013f, 0.25f*blast_scl,0.35f*blast_scl,   0.001f, game.C_black_hole1,game.C_black_hole3, 1.0f, 0.5f, 0.9f);
						game.pm_back.Single(      4, position, Vector2.zero, 0,0,0,0, 0, blast_scl*4*Vector2.one,       blast_scl*0.1f*Vector2.one, game.C_cat_spark1, 1.2f, 4);	
						
						// Pushes nearby objects, pulls gems in from within 10 units and shakes the
						// camera; together these form the gameplay effect of the collapse.
						game.ExplodeObjects(position, 45, 50, 0.25f, 100f, false);
						game.GetNearbyGems(position, 10);
						game.camera.PlayShake(CameraShakeType.POWER_3, 1.1f,false);
						
						// Four smoke items are launched. Each turns 120 to 180 degrees from the
						// last, so consecutive puffs never bunch on one side.
						float angle = UnityEngine.Random.Range(0f, Mathf.PI*2);
						Vector2 vel;
						
						ItemManager imngr = game.item_manager;
						
						//Create a bunch of smoke
						for(int i=0;i<4;i++)
						{
							vel = game.AngleToVector(angle)*UnityEngine.Random.Range(12f, 20f);
							
							// Each puff spawns 40% of its velocity away from the centre and then
							// receives that velocity as an impulse; CreateItem returns the pool
							// index used here.
							int new_it = imngr.CreateItem(position+vel*0.4f, ItemType.EFFECT_SMOKE, 0, sub_type);
							imngr.item[new_it].ApplyImpulse(vel);
							
							angle += UnityEngine.Random.Range(Mathf.PI*2.0f/3.0f, Mathf.PI);
						}
						
						break;
					case ItemType.BOMB_LARGE:
					case ItemType.PROX_BOMB:
						
						// SoundFXCooldown rate-limits the explosion cue, so chain reactions do not
						// stack identical sounds within 0.05.
						if(game.audio.SoundFXCooldown(53,0.05f)) {
							game.audio.PlayCuePos(53, position, 0,1);
						}
						
						game.pm_ring.FullRingFlash( 9, position, 0.6f*size, 0.25f, 0.6f*size, -0.075f, game.C_bomb_sparks1, 1, game.C_bomb_sparks3, 1, 0.7f);
						game.pm_back.Single(      4, position, Vector2.zero, 0,0,0,0, 0, size*2*Vector2.one,       size*0.2f*Vector2.one, game.C_bomb_sparks2, 1.2f, 4.0f);	
						game.pm_main.RadialSmoke(   7, position, 10,   0.08f,0.15f, -0,  -0.01f, 0.0025f, 0.7f,1.0f,  0.02f, game.C_bomb_smoke, 1, 0.7f, 1.0f);
						game.pm_main.RadialSmoke(   7, position, 15,   0.18f,0.25f, -0,  -0.01f, 0.002f, 0.4f, 0.6f, 0.015f, game.C_bomb_smoke, 1, 0.8f, 1.1f);
						game.pm_spark.Single2(      4, position, Vector2.zero, 0,0,0,0, 0, size*1*Vector2.one, size*0.1f*Vector2.one, game.C_bomb_sparks1, game.C_bomb_sparks2, 1.1f, 3.0f);
						game.pm_spark.RadialSmoke2(47, position, 20, 0.25f,0.3f, 0,  0, 0.002f, 0.3f, 0.4f,  0.002f, game.C_bomb_sparks3, game.C_bomb_sparks2, 1.0f, 0.8f, 1.3f);
						game.pm_spark.RadialSmoke2(47, position, 30, 0.3f,0.35f, 0,  0, 0.0015f, 0.2f, 0.3f,  0.002f, game.C_bomb_sparks3, game.C_bomb_sparks1, 1.0f, 0.7f, 1.2f);
						
						game.camera.PlayShake(CameraShakeType.POWER_1, 1, false);
						// Cats and objects share the blast centre and radius; the large and prox
						// bombs use radius 38 with a stronger shake than the small bomb's radius
						// 25.
						game.ExplodeActiveCat(position, 38, 35, 0.3f);
						game.ExplodeObjects(position, 38, 35, 0.3f, 120, false);
						game.achieve_manager.AchieveAdd(4);
						
						game.mission_manager.m_detonate_bomb += 1;
						break;
					case ItemType.BOMB_SMALL:
						
						if(game.audio.SoundFXCooldown(53,0.05f)) {
							game.audio.PlayCuePos(53, position, 0,1);
						}
						
						game.pm_ring.FullRingFlash( 9, position, 0.6f*size, 0.2f,  0.6f*size, -0.08f,  game.C_bomb_sparks1, 1, game.C_bomb_sparks3, 1, 0.7f);
						game.pm_back.Single(      4, position, Vector2.zero, 0,0,0,0, 0, size*2.0f*Vector2.one,       size*0.2f*Vector2.one, game.C_bomb_sparks2, 1.1f, 4.5f);	
				        game.pm_main.RadialSmoke(   7, position, 2+RGame.p_explode*3,   0.08f,0.12f, -0,  -0.01f, 0.0025f, 0.7f,1.0f,  0.02f, game.C_bomb_smoke, 1, 0.7f, 1.0f);
				        game.pm_main.RadialSmoke(   7, position, 4+RGame.p_explode*4,   0.15f,0.2f, -0,  -0.01f, 0.002f, 0.4f, 0.6f, 0.015f, game.C_bomb_smoke, 1, 0.8f, 1.1f);
						game.pm_spark.Single2(      4, position, Vector2.zero, 0,0,0,0, 0, size*1*Vector2.one, size*0.1f*Vector2.one, game.C_bomb_sparks1, game.C_bomb_sparks2, 1.1f, 3.0f);
						
				        game.pm_spark.RadialSmoke2(47, position, 3+RGame.p_explode*6,  0.2f,0.25f, 0,    0, 0.002f, 0.3f, 0.4f,  0.002f, game.C_bomb_sparks4, game.C_bomb_sparks2, 1.1f, 0.8f, 1.3f);
						game.pm_spark.RadialSmoke2(47, position, 8+RGame.p_explode*6,  0.25f,0.3f, 0,   0, 0.0015f, 0.2f, 0.3f,  0.002f, game.C_bomb_sparks3, game.C_bomb_sparks1, 1.1f, 0.7f, 1.2f);
						
						game.camera.PlayShake(CameraShakeType.STEEP_1, 0.9f, false);
						game.ExplodeActiveCat(position, 25, 10, 0.2f);
						game.ExplodeObjects(position, 25, 10, 0.2f, 100f, false);
						game.achieve_manager.AchieveAdd(4);
						
						game.mission_manager.m_detonate_bomb += 1;
						break;
					case ItemType.FIREBALL:
						
						game.pm_back.Single(      4, position, Vector2.zero, 0,0,0,0, 0, size*2.5f*Vector2.one,       size*0.2f*Vector2.one, game.C_cat_spark2, 1.1f, 4);	
						game.pm_main.RadialSmoke(   7, position, 8,   0.15f,0.18f, -0,  -0.015f, 0.003f, 0.7f,1.0f,  0.015f, color_smoke, 1, 0.6f, 0.8f);
						game.pm_main.RadialSmoke(   7, position, 10,   0.2f,0.25f, -0,  -0.01f, 0.0025f, 0.3f,0.6f,  0.01f, color_smoke, 1, 0.7f, 1.0f);
						game.camera.PlayShake(CameraShakeType.STEEP_1, 0.75f,false);
						
						// A fireball collects gems only within 1 unit of where it ends.
						game.GetNearbyGems(position, 1);
						
						game.ExplodeObjects(position, 25, 25, 0.2f, 100f, false);
						
						break;
					case ItemType.KITTEN:
						
						// The two kitten cues share one cooldown check, so they either both play
						// or are both skipped.
						if(game.audio.SoundFXCooldown(51,0.04f)) {
							game.audio.PlayCuePos(51, position, 0,1);
							game.audio.PlayCuePos(108, position, 0.2f,1);
						}
			
							game.pm_ring.FullRingFlash( 9, position, size*1.0f, 0.2f,0.2f, -0.0025f,  game.C_cat_spark2, 1, game.C_cat_spark3, 1, 1);
							game.pm_back.Single(      4, position, Vector2.zero, 0,0,0,0, 0, size*2.5f*Vector2.one,       size*0.2f*Vector2.one, game.C_cat_spark2, 1.1f, 4);	
							
							game.pm_back.Single(      83, position, Vector2.zero, 0,0,0,UnityEngine.Random.Range(0, Mathf.PI*2), UnityEngine.Random.Range(0.1f, 0.15f), size*1.0f*Vector2.one,       size*0.015f*Vector2.one, game.C_cat_spark0, 1.1f, 1);	
							game.pm_back.Single(      83, position, Vector2.zero, 0,0,0,UnityEngine.Random.Range(0, Mathf.PI*2), UnityEngine.Random.Range(0.2f, 0.25f), size*0.6f*Vector2.one,       size*0.025f*Vector2.one, game.C_cat_spark1, 1.1f, 0.9f);	
							game.pm_ring.FullRingFlash( 9, position, size*0.6f, 0.05f, 0.6f*size, -0.045f,  game.C_cat_spark2, 1, game.C_cat_spark3, 1, 0.5f);
					        game.pm_main.RadialSmoke(   7, position, 4+RGame.p_explode*4,  0.15f,0.18f, -0,  -0.015f, 0.003f, 0.7f,1.0f,  0.015f, color_smoke, 1, 0.6f, 0.8f);
							game.pm_main.RadialSmoke(   7, position, 5+RGame.p_explode*5,  0.2f,0.25f, -0,  -0.01f, 0.0025f, 0.3f,0.6f,  0.01f, color_smoke, 1, 0.7f, 1.0f);
					        game.pm_spark.RadialStreaks2(110, position, 8+RGame.p_explode*6, 0.25f,0.5f, 0,  0.002f, streak*0.85f, Vector2.zero, game.C_cat_spark1,game.C_cat_spark3, 1.0f, 0.8f, 1.0f);
							game.camera.PlayShake(CameraShakeType.STEEP_2, 0.8f,false);
							
							game.ExplodeActiveCat(position, 20, 25,0.2f);
							// The kitten blast is the only one here that passes true as the last
							// ExplodeObjects argument; cats cheer afterwards.
							game.ExplodeObjects(position, 25, 25, 0.2f, 100f, true);
							game.GetNearbyGems(position, 6.5f);
							game.cat_manager.AllCatsCheer();
						
						break;
					case ItemType.CAGE:
						
						game.audio.PlayCuePos(56, position, 0,1);
						
						game.pm_back.Single     (  4, position, Vector2.zero, 0,0,0,0, 0, Vector2.one*(size*2),   Vector2.one*(size*0.25f), game.C_cage_sparks1, 1.2f, 5);
						game.pm_back.Single 	( 29, position, Vector2.zero, 0,0,0,Mathf.PI/8, 0, Vector2.one*(size*1),   Vector2.one*(size*0.02f), game.C_cage_sparks2, 1.0f, 2);
						game.pm_ring.FullRingFlash( 9, position, size*0.6f, 0.06f, size*0.6f, -0.06f,  game.C_cage_sparks1, 1,game.C_cage_sparks2, 1, 0.7f);
					    game.pm_spark.RadialSmoke2(56, position, 8+RGame.p_explode*6,  0.08f,0.2f, 0,  0.01f, 0.0025f, 0.5f,0.8f,  0.001f, game.C_cage_sparks1,game.C_cage_sparks3, 1.0f, 0.6f, 1.2f);

						// A freed kitten spawns at the cage with the same rotation and sub_type,
						// so its size and colours follow the same k_size entry.
						int now_kitten = game.item_manager.CreateItem(position, ItemType.KITTEN, rotation, sub_type);
						Microsoft.Xna.Framework.FVector2 norm = body.LinearVelocity;
						norm.Normalize();
						// The impulse is the cage's velocity plus an extra 3 to 5 units along its
						// direction of travel, so the kitten flies on ahead of the broken cage.
						game.item_manager.item[now_kitten].ApplyImpulse((body.LinearVelocity + norm*UnityEngine.Random.Range(3f,5f)).ToUVec());
						game.GotKitten();
						
						game.mission_manager.m_saved_kittens += 1;
						game.achieve_manager.AchieveAdd(0);
						break;
					case ItemType.BUMPER:
						break;
					case ItemType.FLAT_BUMP:
						break;
					case ItemType.BOOST:
						break;
					case ItemType.BUZZ_SAW:
						break;
					case ItemType.CAT_WARP:
						break;
					case ItemType.CAT_FOCUS:
						break;

					}
				}
				
				// Shared teardown, run after both normal and quick destruction: clear the flags,
				// drop the live count once and take the body out of the world.
				alive = false;
				should_die = false;
				game.item_manager.num_items--;
				
				if(body != null)
				{
					game.world.RemoveBody(body);
				}
				
			}
		}

		/// <summary>
		/// Reuses the pooled object. Defaults are set first, the type switch overrides them, and
		/// then color_smoke and the body are derived from the final sub_type, size and density;
		/// changing that order would build the body or colours from stale values.
		/// </summary>
		public void Create(Vector2 pos, ItemType it, float rot, int st)
		{
			position = pos;
			type = it;
			alive = true;
			should_die = false;
			invulnerable = false;
			explodeable = false;
			
			// Copies the current level's filter; CollisionPreReaction refuses contacts with bodies
			// whose filter does not match.
			filter = game.level_filter;
			
			//Level parameters
			size = 1;
			
			density = 1;
			bounce = 0.8f;
			stationary = false;
			
			exp_push = 1;
			impulse=Vector2.zero;
			
			hit_points = 100f;
			rotation = rot;
			
			body_pos = position;

			should_reset = true;
			is_reset = false;
			no_rotation = false;
			reset_tolerance = 1;
			reset_timer = 1;
			
			damage_die_delay = 5;
			death_delay_mod = 0;
			angular_damping = 0.1f;
			
			toss_push = 1f;
			
			max_impulse = 0;
			max_impulse2 = 0;
			
			bomb_active = false;
			timer = 0;

			was_crushed = false;
			bomb_sound_fuse = false;
			bomb_sound_trigger = false;
			
			fuse_idx = -1;
			
			debug_text1=String.Empty;
			debug_text2=String.Empty;
			debug_text3=String.Empty;
			// The caller's sub type is stored first; bombs, stars, fireballs and black holes then
			// replace it, and gems collapse it.
			sub_type = st;
			
			damage_flash = 0;
			
			// Left null for a circle of radius size; only FLAT_BUMP and BOOST fill it in to get a
			// rectangular polygon.
			Vector2[] coll_verts = null;
			
			switch(type)
			{
			case ItemType.BOMB_LARGE:
				// All bomb types share sub type 7, so they share a k_color_smoke entry.
				sub_type = 7;
				size = 4;
				
				bounce = 0.2f;
				
				exp_push = 0.9f;
				
				friction = 0.3f;
				friction_standing = 0.5f;
				angular_damping = 0.3f;
				
				hit_points = 100f;
				// Hit points are 100 and the die delay is 4.3 to 4.5 once they fall below zero;
				// rest tolerance is raised to 1.5.
				damage_die_delay = UnityEngine.Random.Range(4.3f, 4.5f);
				reset_tolerance = 1.5f;
				
				death_delay_mod = 1;
				
				explodeable = true;
				toss_push = 0.5f;
			break;
			case ItemType.BOMB_SMALL:
				sub_type = 7;
				
				size = 2.5f;
				
				bounce = 0.3f;
				exp_push = 1.1f;
				friction = 0.25f;
				friction_standing = 0.35f;
				angular_damping = 0.25f;
				
				hit_points = 20;
				death_delay_mod = 0.005f;
				damage_die_delay = UnityEngine.Random.Range(3.3f, 3.5f);
				explodeable = true;
				toss_push = 0.8f;
			break;
			case ItemType.PROX_BOMB:
				sub_type = 7;
				
				size = 3.2f;
				bounce = 0.3f;
				exp_push = 1.0f;
				friction = 0.275f;
				friction_standing = 0.35f;
				angular_damping = 0.275f;
				
				hit_points = 50;
				death_delay_mod = 0.5f;
				damage_die_delay = UnityEngine.Random.Range(3.3f, 3.5f);
				explodeable = true;
				toss_push = 0.8f;
				
				// A fuse armed by proximity or contact burns for this 1.0 to 1.5. One armed by
				// damage has timer replaced by damage_die_delay, which is 3.3 to 3.5.
				timer = UnityEngine.Random.Range(1.0f, 1.5f);
				bomb_active = false;
				
			break;
			case ItemType.CAT_WARP:
				stationary = true;
				invulnerable = true;
				
				size = 3;
				
				bounce = 0.2f;
				density = 2;
				
				exp_push = 0.8f;
				toss_push = 0.8f;
				
				friction = 0.15f;
				friction_standing = 0.35f;
				angular_damping = 0.2f;
				
				hit_points = 0;
				death_delay_mod = 0.0f;
				damage_die_delay = 0;
				break;
			case ItemType.KITTEN:
				// Kittens are invulnerable, so ApplyDamage never lowers their 100 hit points; only
				// their fuse timer ends them.
				size =KITTEN_SIZE * game.k_size[sub_type] * 1.25f;
				
				invulnerable = true;
				bounce = 0.3f;
				exp_push = 1.5f;
				friction = 0.05f;
				friction_standing = 0.35f;
				angular_damping = 0.3f;
				
				// Fuse length of 3.2 to 3.5; Update starts the fuse cue once timer reaches 3 and
				// destroys the kitten at 0.
				timer = UnityEngine.Random.Range(3.2f, 3.5f);
				timer_default = timer;
				death_delay_mod = 0.4f;
				
				density = 1.5f;
				damage_die_delay = UnityEngine.Random.Range(0.5f, 1.0f);
				explodeable = false;
				toss_push = 0.9f;
				tex_mouth = 0;
			break;
			case ItemType.CAGE:
				
				// Cage radius is 3.75 times k_size, exactly twice the radius of the kitten it
				// frees.
				size = 3 * game.k_size[sub_type]*1.25f;
				no_rotation = true;
				
				bounce = 0.45f;
				exp_push = 0.9f;
				friction = 0.2f;
				friction_standing = 0.2f;
				angular_damping = 0.3f;
				
				hit_points = CAGE_HITPOINTS;
				death_delay_mod = 0;
				damage_die_delay = 0;
				
				explodeable = true;
				toss_push = 0.8f;
				tail_offset = Vector2.zero;
				
				// Delay before the first HELP! text; later delays are 5 to 25.
				timer = UnityEngine.Random.Range(1.5f, 10);
				tex_mouth = 1;
				break;
			case ItemType.CAT_FOCUS:
				stationary = true;
				invulnerable = true;
				
				size = 3;
				
				bounce = 0.2f;
				density = 2;
				
				exp_push = 0.8f;
				toss_push = 0.8f;
				
				friction = 0.15f;
				friction_standing = 0.35f;
				angular_damping = 0.2f;
				
				hit_points = 0;
				death_delay_mod = 0.0f;
				damage_die_delay = 0;
				break;
			case ItemType.PEG:
				
				size = 2;
				stationary = true;
				invulnerable = true;
				no_rotation = true;
				explodeable = true;
				
				bounce = 0.2f;
				
				// The pulse phase is taken from the x position, so neighbouring pieces pulse out
				// of step.
				tail_angle_pulse = -position.x * 0.05f;
				
				friction_standing = 0.2f;
				
				hit_points = 40.0f;
				death_delay_mod = 0.05f;
				damage_die_delay = 0;

				break;
			case ItemType.BUMPER:
				
				size = 6;
				stationary = true;
				invulnerable = true;
				no_rotation = true;
				explodeable = false;
				
				bounce = 0.4f;
				
				friction_standing = 0.2f;
				
				tail_angle_pulse = -position.x * 0.05f;
				
				hit_points = 1;
			break;
			case ItemType.FLAT_BUMP:
				
				size = 5;
				stationary = true;
				invulnerable = true;
				no_rotation = true;
				explodeable = false;
				
				bounce = 0.3f;
				friction_standing = 0.2f;
				
				tail_angle_pulse = -position.x * 0.05f;
				
				hit_points = 1;
				
				coll_verts = new Vector2[4];
				// CVRectangle fills the four vertices, so this body becomes a rectangle polygon
				// instead of a circle.
				game.CVRectangle(coll_verts, size, 1.25f);

			break;
			case ItemType.BOOST:
				
				size = 4;
				stationary = true;
				invulnerable = true;
				no_rotation = true;
				explodeable = false;
				
				bounce = 0.0f;
				friction_standing = 0.2f;
				
				hit_points = 1;
				
				coll_verts = new Vector2[4];
				game.CVRectangle(coll_verts, size, size);

			break;
			case ItemType.BUZZ_SAW:

				size = 6;
				stationary = true;
				invulnerable = true;
				no_rotation = true;
				explodeable = false;
				
				bounce = 0.5f;
				friction_standing = 0.2f;
				angular_damping = 0;
				
				hit_points = 1;
				
				should_reset = false;
			break;
			case ItemType.GEM:

				stationary = true;
				no_rotation = true;
				hit_points = 1;
				death_delay_mod = 0.2f;
				damage_die_delay = 0;
				
				tail_angle_pulse = -position.x * 0.1f;
				rotation = 0;

				// Size is computed from the original sub type (0 to 2) before it collapses to 0 or
				// 1. For example, sub type 2 gives gem_sz 2.75 and size 3.75 and then becomes 1.
				// RecreatePhysics later recomputes from the stored, collapsed value.
				SetGemSubTypeProperties(sub_type);

				sub_type = (sub_type==0) ? 0 : 1;

				break;
			case ItemType.STAR:

				stationary = true;
				no_rotation = true;
				hit_points = 1;
				death_delay_mod = 0.2f;
				damage_die_delay = 0;
				
				tail_angle_pulse = -position.x * 0.1f;

				// Forced to 2, so a star always has gem_sz 2.75 and size 3.75 and uses the third
				// entry of each gem colour table.
				sub_type = 2;
				SetGemSubTypeProperties(sub_type);

				break;
			case ItemType.YARN:

				size = 2.5f;
				stationary = true;
				no_rotation = true;
				hit_points = 1;
				death_delay_mod = 0.2f;
				damage_die_delay = 0;
				
				break;					

			case ItemType.POWERUP:
				
				size = 3;
				stationary = true;
				no_rotation = true;
				hit_points = 1;
				death_delay_mod = 0.2f;
				damage_die_delay = 0;
				
				break;			
			case ItemType.FIREBALL:
				
				size = 1.0f;
				
				bounce = 0.9f;
				
				invulnerable = true;
				
				density = 0.1f;
				exp_push = 0.2f;
				
				friction = 0.01f;
				angular_damping = 0.2f;
				death_delay_mod = 0.1f;
				damage_die_delay = 0;
				toss_push = 0.2f;
				
				// Even-numbered fireballs live 1.3 to 1.4 and odd ones 1.8 to 2.0, because Update
				// drains hit_points as a lifetime.
				if((item_num%2)==0) 
				{
					hit_points = UnityEngine.Random.Range(1.3f, 1.4f);
				}
				else 
				{
					hit_points = UnityEngine.Random.Range(1.8f, 2.0f);
				}
				
				sub_type = 8;
				break;
			case ItemType.EFFECT_SMOKE:
				
				size = 1.2f;
				
				bounce = 0.9f;
				
				invulnerable = true;
				
				density = 0.1f;
				exp_push = 0.2f;
				
				friction = 0.01f;
				angular_damping = 0.2f;
				death_delay_mod = 0.1f;
				damage_die_delay = 0;
				toss_push = 0.2f;

				// Lifetime of a smoke puff, drained in Update; the puff dies in the frame it goes
				// below zero, because damage_die_delay is 0.
				hit_points = UnityEngine.Random.Range(0.6f, 1.1f);
				
				break;
			case ItemType.BLACK_HOLE:
				
				size = 3.0f;
				
				invulnerable = true;
				stationary = true;
				
				// no_rotation comes from an unlock flag. For a black hole this only acts as a size
				// and strength switch, since SetInitialPhysics never sets its rotation.
				no_rotation = game.unlock_manager.unlock_complete[5];
				
				density = 0.1f;
				exp_push = 0.2f;
				
				friction = 0.01f;
				death_delay_mod = 0.1f;
				damage_die_delay = 0;
				// Lifetime drained by 1 per unit of time, or 2 when game.cat_bg is set. That gives
				// roughly 4 or 2 before the hole collapses through Destroy.
				hit_points = 4;
				
				sub_type = 3;
				
				break;
			}
			
			color_smoke = game.k_color_smoke[sub_type];
			
			// Builds the body using the size, density, bounce and collision vertices chosen above.
			SetInitialPhysics(coll_verts);
			
			if(impulse != Vector2.zero)
			{
				ApplyImpulse();
			}
		}

		/// <summary>
		/// Throws away the current body and builds a new one from the stored fields; gems and stars
		/// first recompute their size from sub_type.
		/// </summary>
		public void RecreatePhysics()
		{
			if(body != null) game.world.RemoveBody(body);
			
			Vector2[] coll_verts = null;
			
			switch(type)
			{
			case ItemType.GEM:
			case ItemType.STAR:
				SetGemSubTypeProperties(sub_type);
			break;
			}
			
			SetInitialPhysics(coll_verts);
		}

		/// <summary>
		/// Example: st 0 gives gem_sz 1.4 × 1.25 = 1.75 and a physics radius of 2.75; the extra 1
		/// widens the pickup circle beyond the drawn gem.
		/// </summary>
		public void SetGemSubTypeProperties(int st)
		{
			gem_sz = gem_size[st]*1.25f;
			size = gem_sz+1f;
		}

		public int ConvertToInt(float rot)
		{	
			// Adds 0.001 before truncating toward zero, so a value stored as 2.9999 still yields
			// 3.
			return (int)(rot+0.001f);
		}

		/// <summary>
		/// Creates the body at position, attaches a polygon if vertices are given or else a circle
		/// of radius size, wires up both collision callbacks, and then sets categories, body type,
		/// material and user data from the item's fields.
		/// </summary>
		public void SetInitialPhysics(Vector2[] coll_verts)
		{
			//physics
			body = BodyFactory.CreateBody(game.world, position.ToFVec());
			
			if(no_rotation)
			{
				body.FixedRotation = true;
			}
			
			if(coll_verts != null)
			{
				FarseerPhysics.Common.Vertices vertices;
				vertices = new FarseerPhysics.Common.Vertices();
				for(int i=0;i<coll_verts.Length;i++)
				{
					vertices.Add(coll_verts[i].ToFVec());
				}
				fixture = FixtureFactory.AttachPolygon(vertices, density, body);
			}
			else
			{
				fixture = FixtureFactory.AttachCircle(size, density, body);			
			}
			
			// AfterCollision feeds crush damage and bumper responses; OnCollision runs first and
			// can cancel the contact by returning false.
			fixture.AfterCollision += CollisionReaction;
			fixture.OnCollision += CollisionPreReaction;
			
			switch(type)
			{
			default:
				// Most items sit in Cat1 and collide with every category except Cat3 and Cat7.
				fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat1;
				
				fixture.CollidesWith = FarseerPhysics.Dynamics.Category.Cat1|
					FarseerPhysics.Dynamics.Category.Cat2|
					FarseerPhysics.Dynamics.Category.Cat4|
					FarseerPhysics.Dynamics.Category.Cat5|
					FarseerPhysics.Dynamics.Category.Cat6|
					FarseerPhysics.Dynamics.Category.Cat8|
					FarseerPhysics.Dynamics.Category.Cat9|
					FarseerPhysics.Dynamics.Category.Cat10|
					FarseerPhysics.Dynamics.Category.Cat11|
					FarseerPhysics.Dynamics.Category.Cat12|
					FarseerPhysics.Dynamics.Category.Cat13|
					FarseerPhysics.Dynamics.Category.Cat14|
					FarseerPhysics.Dynamics.Category.Cat15|
					FarseerPhysics.Dynamics.Category.Cat16|
					FarseerPhysics.Dynamics.Category.Cat17|
					FarseerPhysics.Dynamics.Category.Cat18|
					FarseerPhysics.Dynamics.Category.Cat19|
					FarseerPhysics.Dynamics.Category.Cat20|
					FarseerPhysics.Dynamics.Category.Cat21|
					FarseerPhysics.Dynamics.Category.Cat22|
					FarseerPhysics.Dynamics.Category.Cat23|
					FarseerPhysics.Dynamics.Category.Cat24|
					FarseerPhysics.Dynamics.Category.Cat25|
					FarseerPhysics.Dynamics.Category.Cat26|
					FarseerPhysics.Dynamics.Category.Cat27|
					FarseerPhysics.Dynamics.Category.Cat28|
					FarseerPhysics.Dynamics.Category.Cat29|
					FarseerPhysics.Dynamics.Category.Cat30|
					FarseerPhysics.Dynamics.Category.Cat31;
					
				break;
			case ItemType.BOMB_SMALL:
			case ItemType.BOMB_LARGE:
			case ItemType.PROX_BOMB:
				fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat1;
				
				// Bombs, cages and kittens differ from the default by adding Cat3 to their masks.
				fixture.CollidesWith = FarseerPhysics.Dynamics.Category.Cat1|
					FarseerPhysics.Dynamics.Category.Cat2|
					FarseerPhysics.Dynamics.Category.Cat3|
					FarseerPhysics.Dynamics.Category.Cat4|
					FarseerPhysics.Dynamics.Category.Cat5|
					FarseerPhysics.Dynamics.Category.Cat6|
					FarseerPhysics.Dynamics.Category.Cat8|
					FarseerPhysics.Dynamics.Category.Cat9|
					FarseerPhysics.Dynamics.Category.Cat10|
					FarseerPhysics.Dynamics.Category.Cat11|
					FarseerPhysics.Dynamics.Category.Cat12|
					FarseerPhysics.Dynamics.Category.Cat13|
					FarseerPhysics.Dynamics.Category.Cat14|
					FarseerPhysics.Dynamics.Category.Cat15|
					FarseerPhysics.Dynamics.Category.Cat16|
					FarseerPhysics.Dynamics.Category.Cat17|
					FarseerPhysics.Dynamics.Category.Cat18|
					FarseerPhysics.Dynamics.Category.Cat19|
					FarseerPhysics.Dynamics.Category.Cat20|
					FarseerPhysics.Dynamics.Category.Cat21|
					FarseerPhysics.Dynamics.Category.Cat22|
					FarseerPhysics.Dynamics.Category.Cat23|
					FarseerPhysics.Dynamics.Category.Cat24|
					FarseerPhysics.Dynamics.Category.Cat25|
					FarseerPhysics.Dynamics.Category.Cat26|
					FarseerPhysics.Dynamics.Category.Cat27|
					FarseerPhysics.Dynamics.Category.Cat28|
					FarseerPhysics.Dynamics.Category.Cat29|
					FarseerPhysics.Dynamics.Category.Cat30|
					FarseerPhysics.Dynamics.Category.Cat31;
					
				break;
			case ItemType.CAGE:
				fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat1;
				
				fixture.CollidesWith = FarseerPhysics.Dynamics.Category.Cat1|
					FarseerPhysics.Dynamics.Category.Cat2|
					FarseerPhysics.Dynamics.Category.Cat3|
					FarseerPhysics.Dynamics.Category.Cat4|
					FarseerPhysics.Dynamics.Category.Cat5|
					FarseerPhysics.Dynamics.Category.Cat6|
					FarseerPhysics.Dynamics.Category.Cat8|
					FarseerPhysics.Dynamics.Category.Cat9|
					FarseerPhysics.Dynamics.Category.Cat10|
					FarseerPhysics.Dynamics.Category.Cat11|
					FarseerPhysics.Dynamics.Category.Cat12|
					FarseerPhysics.Dynamics.Category.Cat13|
					FarseerPhysics.Dynamics.Category.Cat14|
					FarseerPhysics.Dynamics.Category.Cat15|
					FarseerPhysics.Dynamics.Category.Cat16|
					FarseerPhysics.Dynamics.Category.Cat17|
					FarseerPhysics.Dynamics.Category.Cat18|
					FarseerPhysics.Dynamics.Category.Cat19|
					FarseerPhysics.Dynamics.Category.Cat20|
					FarseerPhysics.Dynamics.Category.Cat21|
					FarseerPhysics.Dynamics.Category.Cat22|
					FarseerPhysics.Dynamics.Category.Cat23|
					FarseerPhysics.Dynamics.Category.Cat24|
					FarseerPhysics.Dynamics.Category.Cat25|
					FarseerPhysics.Dynamics.Category.Cat26|
					FarseerPhysics.Dynamics.Category.Cat27|
					FarseerPhysics.Dynamics.Category.Cat28|
					FarseerPhysics.Dynamics.Category.Cat29|
					FarseerPhysics.Dynamics.Category.Cat30|
					FarseerPhysics.Dynamics.Category.Cat31;
					
				// Cages fall at 35% gravity and carry extra linear damping, so they drift slowly.
				body.GravityScale = 0.35f;
				body.LinearDamping = 0.3f;
				break;
			case ItemType.GEM:
			case ItemType.STAR:
				
				fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat3;
				// Gems and stars sit in Cat3 with an empty CollidesWith mask.
				fixture.CollidesWith =  FarseerPhysics.Dynamics.Category.None;
				break;
			case ItemType.CAT_WARP:
			case ItemType.CAT_FOCUS:
			case ItemType.BLACK_HOLE:
				fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat7;
				// Warp, focus and black hole bodies sit in Cat7 and list only Cat5; no other mask
				// in this class includes Cat7.
				fixture.CollidesWith = FarseerPhysics.Dynamics.Category.Cat5;
				break;
			case ItemType.YARN:
			case ItemType.POWERUP:
				
				fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat3;
				fixture.CollidesWith =  FarseerPhysics.Dynamics.Category.None;
				break;
			case ItemType.KITTEN:
				fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat6;
				
				fixture.CollidesWith = FarseerPhysics.Dynamics.Category.Cat1|
					FarseerPhysics.Dynamics.Category.Cat2|
					FarseerPhysics.Dynamics.Category.Cat3|
					FarseerPhysics.Dynamics.Category.Cat4|
					FarseerPhysics.Dynamics.Category.Cat5|
					FarseerPhysics.Dynamics.Category.Cat6|
					FarseerPhysics.Dynamics.Category.Cat8|
					FarseerPhysics.Dynamics.Category.Cat9|
					FarseerPhysics.Dynamics.Category.Cat10|
					FarseerPhysics.Dynamics.Category.Cat11|
					FarseerPhysics.Dynamics.Category.Cat12|
					FarseerPhysics.Dynamics.Category.Cat13|
					FarseerPhysics.Dynamics.Category.Cat14|
					FarseerPhysics.Dynamics.Category.Cat15|
					FarseerPhysics.Dynamics.Category.Cat16|
					FarseerPhysics.Dynamics.Category.Cat17|
					FarseerPhysics.Dynamics.Category.Cat18|
					FarseerPhysics.Dynamics.Category.Cat19|
					FarseerPhysics.Dynamics.Category.Cat20|
					FarseerPhysics.Dynamics.Category.Cat21|
					FarseerPhysics.Dynamics.Category.Cat22|
					FarseerPhysics.Dynamics.Category.Cat23|
					FarseerPhysics.Dynamics.Category.Cat24|
					FarseerPhysics.Dynamics.Category.Cat25|
					FarseerPhysics.Dynamics.Category.Cat26|
					FarseerPhysics.Dynamics.Category.Cat27|
					FarseerPhysics.Dynamics.Category.Cat28|
					FarseerPhysics.Dynamics.Category.Cat29|
					FarseerPhysics.Dynamics.Category.Cat30|
					FarseerPhysics.Dynamics.Category.Cat31;
					
				body.LinearDamping = 0.1f;
				break;
			case ItemType.FIREBALL:
			case ItemType.EFFECT_SMOKE:
				// Fireballs and smoke sit in Cat4 and, unlike the default, omit Cat3, Cat4 and
				// Cat7, so they do not hit each other.
				fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat4;
				
				fixture.CollidesWith = FarseerPhysics.Dynamics.Category.Cat1|
					FarseerPhysics.Dynamics.Category.Cat2|
					FarseerPhysics.Dynamics.Category.Cat5|
					FarseerPhysics.Dynamics.Category.Cat6|
					FarseerPhysics.Dynamics.Category.Cat8|
					FarseerPhysics.Dynamics.Category.Cat9|
					FarseerPhysics.Dynamics.Category.Cat10|
					FarseerPhysics.Dynamics.Category.Cat11|
					FarseerPhysics.Dynamics.Category.Cat12|
					FarseerPhysics.Dynamics.Category.Cat13|
					FarseerPhysics.Dynamics.Category.Cat14|
					FarseerPhysics.Dynamics.Category.Cat15|
					FarseerPhysics.Dynamics.Category.Cat16|
					FarseerPhysics.Dynamics.Category.Cat17|
					FarseerPhysics.Dynamics.Category.Cat18|
					FarseerPhysics.Dynamics.Category.Cat19|
					FarseerPhysics.Dynamics.Category.Cat20|
					FarseerPhysics.Dynamics.Category.Cat21|
					FarseerPhysics.Dynamics.Category.Cat22|
					FarseerPhysics.Dynamics.Category.Cat23|
					FarseerPhysics.Dynamics.Category.Cat24|
					FarseerPhysics.Dynamics.Category.Cat25|
					FarseerPhysics.Dynamics.Category.Cat26|
					FarseerPhysics.Dynamics.Category.Cat27|
					FarseerPhysics.Dynamics.Category.Cat28|
					FarseerPhysics.Dynamics.Category.Cat29|
					FarseerPhysics.Dynamics.Category.Cat30|
					FarseerPhysics.Dynamics.Category.Cat31;
					
				body.GravityScale = (type==ItemType.FIREBALL) ? 0.45f : 0.35f;
			break;
			}
			// Ignore CCD with some items
			fixture.IgnoreCCDWith = (type == ItemType.KITTEN) ? FarseerPhysics.Dynamics.Category.None : FarseerPhysics.Dynamics.Category.All;
			
			// The stationary flag becomes a static body; everything else is dynamic.
			body.BodyType = (stationary) ? FarseerPhysics.Dynamics.BodyType.Static : FarseerPhysics.Dynamics.BodyType.Dynamic;
			
			body.Restitution = bounce;
			// A body rebuilt while reset keeps its standing friction and, further down, its locked
			// rotation.
			body.Friction = (is_reset) ? friction_standing : friction;
			
			body.AngularDamping = angular_damping;
			
			// Smoke and black holes keep the new body's default rotation instead of the stored
			// one.
			if(type != ItemType.EFFECT_SMOKE && type != ItemType.BLACK_HOLE)
			{
				body.Rotation = rotation;
			}
			
			PhysicsUserData user_data = new PhysicsUserData();
			// Type tag 1 plus this item's index lets other objects identify it; this class treats
			// obj_type 2 on other bodies as a special case.
			user_data.Set(1, item_num);
			body.UserData = user_data;
			
			if(is_reset) body.FixedRotation = true;
		}
		
		/// <summary>
		/// Updates the cached angle and, when a body exists, pushes the new angle to it; before
		/// Create there is no body, and only the field changes.
		/// </summary>
		public void OffsetRotation(float rot)
		{
			rotation+=rot;
			
			if(body != null)
			{
				body.Rotation = rotation;
			}
		}
		
		public void SetRotation(float rot)
		{
			rotation=rot;
			
			if(body != null)
			{
				body.Rotation = rotation;
			}
		}
	
		/// <summary>
		/// Per-frame logic, which needs a live body. It syncs the pose, handles settling, runs the
		/// type's behaviour, then runs the shared death countdown and clears the per-frame
		/// counters.
		/// </summary>
		public void Update()
		{
			position = body.Position.ToUVec();
			rotation = body.Rotation;
			
			// Fades at 4 per unit of time, so a full 1.25 flash takes about 0.31 to vanish.
			damage_flash = Mathf.Max(0, damage_flash - RGame.FRAMETIME_ACTUAL*4);
			
			//----------Reset-Ability----------
			if(should_reset)
			{
				// Slowness means angular velocity and squared linear speed both below 0.2 ×
				// reset_tolerance, which is 0.3 for a large bomb. reset_timer drains while slow
				// and refills to at most 1 otherwise.
				if(body.AngularVelocity < 0.2f*reset_tolerance && body.LinearVelocity.LengthSquared()<0.2f*reset_tolerance)
				{
					reset_timer = Mathf.Max(0, reset_timer - RGame.FRAMETIME_ACTUAL);
				}
				else
				{
					reset_timer = Mathf.Min(1, reset_timer + RGame.FRAMETIME_ACTUAL);
				}
				
				if(!is_reset && reset_timer <= 0)
				{
					StopRotating();
				}
				else if(is_reset)
				{
					// Once locked, the body unlocks when its speed exceeds 1 (squared speed above
					// 1).
					if(body.LinearVelocity.LengthSquared()>1)
					{
						UnReset();
					}
				}
			}
			
			float rgb_attr;
			
			switch(type)
			{
			case ItemType.BOOST:
				
				// Wind particles are only emitted when the pad is on screen within a margin of 10,
				// to save work off screen.
				if(game.OnScreen(position, 10))
				{
					Vector2 eff_pos;
					
					eff_pos.x = UnityEngine.Random.Range(-size, size);
					eff_pos.y = UnityEngine.Random.Range(-size, size);
					
					eff_pos = game.RotateVector(eff_pos,rotation)+position;
					
					Color temp_c = Color.Lerp(game.C_wind1[game.world_num], game.C_wind2[game.world_num], UnityEngine.Random.Range(0.0f,1.0f));
					game.pm_back.RadialSmoke2(56, eff_pos, RGame.p_tail1,  0.01f,0.02f, 0,  0.0f, 0.001f, 0.35f,0.5f,  -0.01f, temp_c,temp_c, 0, -1.5f, -1.0f);
					
					// The streak starts 1.5 to 2.5 further along the pad's up direction; look_dir
					// is reused here as a random streak size, about 3 to 5 times longer than wide.
					eff_pos = game.RotateVector(Vector2.up, rotation)*UnityEngine.Random.Range(1.5f,2.5f) + eff_pos;
					look_dir.x = UnityEngine.Random.Range(0.2f,0.3f);
					look_dir.y = look_dir.x*UnityEngine.Random.Range(3.0f, 5.0f);
					game.pm_back.DirectionalStreaks(56, eff_pos, 1, rotation, look_dir, look_dir*UnityEngine.Random.Range(-0.02f,-0.0125f), 0.25f,0.45f, 0,0.004f, temp_c,  0.1f, -2.0f, -1.2f);
				}
				
				// Drains the sound cooldown that CollisionPreReaction sets to 0.6 after a boost.
				death_delay_mod -= RGame.FRAMETIME_ACTUAL;
			break;
			case ItemType.FLAT_BUMP:

				// The cooldown shrinks by a fixed factor per frame rather than per unit of time.
				// From 1 it takes 4 frames to fall below the 0.8 that CollisionReaction requires,
				// since 0.935 to the fourth power is about 0.76.
				timer *= 0.935f;
				
				// The pulse wraps at 2π, so the float stays small however long the item lives.
				tail_angle_pulse = (tail_angle_pulse + RGame.FRAMETIME_ACTUAL*1.5f)%(Mathf.PI*2);
				tail_angle_wiggle = Mathf.Sin(tail_angle_pulse);
				
			break;
			case ItemType.BUMPER:
				
				timer *= 0.94f;
				
				tail_angle_pulse = (tail_angle_pulse + RGame.FRAMETIME_ACTUAL*1.5f)%(Mathf.PI*2);
				tail_angle_wiggle = Mathf.Sin(tail_angle_pulse);
				
			break;
			case ItemType.BLACK_HOLE:
				
				hit_points -= RGame.FRAMETIME_ACTUAL * ((game.cat_bg) ? 2 : 1);
				
				// Shake rises as the hole drains: at 4 hit points it is 0.5 - 0.4 = 0.1, and at 0
				// it is 0.5, or 0.6 with no_rotation.
				game.camera.PlayShake(CameraShakeType.STEEP_0, ((no_rotation) ? 0.6f : 0.5f) - hit_points*0.1f,true);
				
				// The swirl reach grows from 35 at 4 hit points to 55 at 0, or 45 to 65 with
				// no_rotation.
				float spin_dist = ((no_rotation) ? 65 : 55) - hit_points*5;
				
				// Swirl forces are scaled by FRAMETIME_RATIO so they stay the same per unit of
				// time; at 4 hit points the arguments are -2.3 and -0.9.
				game.ExplodeAndSwirlObjects(position, spin_dist, (-3.5f+hit_points*0.3f)*RGame.FRAMETIME_RATIO, (-0.5f-hit_points*0.1f)*RGame.FRAMETIME_RATIO, 0, 0);
				
				look_dir.x = 0.16f;
				look_dir.y = 3.0f;
				game.pm_spark.StreakWell2(110, position, 1, ((no_rotation) ? 1.25f : 1.0f)*UnityEngine.Random.Range(20-timer,25-timer), 0.2f,0.5f, game.C_black_hole1, game.C_black_hole2, look_dir ,-0.1f, -0.08f, 0.2f, -1);
				
				// Extra swirl smoke is only emitted when p_tail1 is 1, alternating each frame
				// between a near ring (12 to 13.5) and a far ring (13.5 to 15.5), both shrinking
				// as hit points fall.
				if(RGame.p_tail1 == 1)
				{
					float swirl_smoke_dist = (((no_rotation) ? 1.4f : 1.2f) - hit_points*0.05f);
					
					if(alternate_frame)
					{
						look_dir = game.RandomUnitVector();
						game.pm_main.RadialSmokeSpread(7, position+look_dir*(UnityEngine.Random.Range(12.0f,13.5f)*swirl_smoke_dist), 
							-look_dir, 1, 0.15f,0.18f, 0,0,  0.0025f, 0.075f,0.03f,   0.035f, color_smoke, 1, 0.55f, 0.75f);
						
						Color ecol;
						
						// About 90% of flashes use the first colour pair and 10% the second.
						if(UnityEngine.Random.Range(0, 1.0f)>0.1f)
						{
							ecol = Color.Lerp(game.C_black_hole1, game.C_black_hole2, UnityEngine.Random.Range(0, 1.0f));
						}
						else
						{
							ecol = Color.Lerp(game.C_black_hole2, game.C_black_hole3, UnityEngine.Random.Range(0, 1.0f));
						}
					
						game.pm_back.Single(83, position, Vector2.zero, 0,0,0, UnityEngine.Random.Range(0, Mathf.PI*2),  UnityEngine.Random.Range(0.05f,0.15f), swirl_smoke_dist*UnityEngine.Random.Range(8.0f, 10.0f)*Vector2.one,       UnityEngine.Random.Range(-0.1f,-0.06f)*Vector2.one, ecol, 0, UnityEngine.Random.Range(-0.4f,-0.8f));	
					}
					else
					{
						look_dir = game.RandomUnitVector();
						game.pm_main.RadialSmokeSpread(7, position+look_dir*(UnityEngine.Random.Range(13.5f,15.5f)*swirl_smoke_dist), 
							-look_dir, 1, 0.25f,0.28f, 0,0,  0.003f, 0.05f,0.02f,   0.025f, color_smoke, 1.1f, 0.6f, 0.8f);
					}
					
					alternate_frame = !alternate_frame;
				}

		break;
			case ItemType.CAGE:
				
				timer -= RGame.FRAMETIME_ACTUAL;
				if(timer < 0)
				{
					// Shows the text one unit below the cage and picks a new wait of 5 to 25.
					game.pm_score.Create("HELP!", position-Vector2.up, game.C_white, 1.5f);
					timer = UnityEngine.Random.Range(5f,25f); 
				}
			
				// Cages animate slowly and look at the active cat; kittens pass true for a faster
				// wiggle and look along their velocity.
				KittenTailProcess(false);
				break;
			case ItemType.KITTEN:
				
					KittenTailProcess(true);
		
						timer -= RGame.FRAMETIME_ACTUAL;
						// The fuse cue starts once, when timer reaches 3, roughly 0.2 to 0.5 into
						// the kitten's life.
						if(timer <= 3 && bomb_sound_fuse == false)
						{
							bomb_sound_fuse = true;
						
							if(game.audio.SoundFXCooldown(52,0.1f)) {
								fuse_idx = game.audio.PlayCuePosFuse(52, position);
							}
						}
						
						// A one-shot countdown: death_delay_mod starts at 0.4, and the cue plays
						// in the frame it reaches zero.
						if(death_delay_mod>0)
						{
							death_delay_mod-=RGame.FRAMETIME_ACTUAL;
							
							if(death_delay_mod<=0)
							{
								game.audio.PlayCuePos(46, position, 0,1);
							}
						}
						
						// In the final 0.2 the eyes stay shut and the mouth switches frame, as a
						// warning just before the blast.
						if(timer < 0.2f)
						{
							blink_timer = 0.1f;
							tex_mouth = 1;
							blink = true;
						}
						
						if(timer <= 0) 
						{
							// A kitten explodes from its timer alone; the alive guard in Destroy
							// keeps the later should_die check from running the teardown again.
							Destroy();
						}
	
			break;
			case ItemType.PROX_BOMB:
				
				// Reset every frame so that fuse jitter never builds up.
				body_pos = position;
				
				if(!bomb_active)
				{
					// Damage arms the bomb with the longer damage_die_delay, 3.3 to 3.5, as its
					// fuse.
					if(hit_points<0)
					{
						bomb_active = true;
						timer = damage_die_delay;
					}
					
					// Proximity is checked every 0.1 to 0.15 rather than every frame.
					blink_timer -= RGame.FRAMETIME_ACTUAL;
					
					if(blink_timer < 0)
					{
						blink_timer = UnityEngine.Random.Range(0.1f,0.15f);
						
						if(game.active_cat>-1)
						{
							Vector2 vec = position-game.cat_manager.cat[game.active_cat].position;
							float dist = vec.SqrMagnitude();
							
							// A squared distance under 100 means the active cat is within 10
							// units.
							if(dist< PROX_DIST_SQ) bomb_active = true;
						}
						
						if(game.item_manager.KittensNear(position, PROX_DIST_SQ)) bomb_active = true;
					}
				}
				else
				{
					if(!bomb_sound_trigger)
					{
						bomb_sound_trigger = true;
					}
				
					if(bomb_sound_fuse == false)
					{
						bomb_sound_fuse = true;
						
						if(game.audio.SoundFXCooldown(55,0.5f)) {
							fuse_idx = game.audio.PlayCuePosFuse(55, position);
						}
					}
					
					timer -= RGame.FRAMETIME_ACTUAL;
					
					// The shake grows over the last second: with 0.5 left, body_pos moves up to
					// 0.175 on each axis.
					if(timer<1)
					{
						float jitr = (1.0f-timer)*0.35f;
						body_pos.x += UnityEngine.Random.Range(-jitr, jitr);	
						body_pos.y += UnityEngine.Random.Range(-jitr, jitr);
					}
					
					// Fuse smoke comes from a point at 93% of the radius along the bomb's
					// rotation, taken from the jittered drawing position.
					tail_tip = body_pos + game.AngleToVector(rotation) * (size*0.93f);
					
					game.pm_main.RadialSmoke(7, tail_tip, RGame.p_tail2,  0.01f,0.04f, -0.01f, 0, 0.001f, 0.2f,0.3f,  0.01f, game.C_bomb_smoke, 1, 0.9f, 1.3f);
					
					if(timer<=0)
					{
						Destroy();
					}
				}
				break;
			case ItemType.EFFECT_SMOKE:
				
					hit_points -= RGame.FRAMETIME_ACTUAL;
					
					// Smoke shrinks with remaining life: 1.1 hit points gives a size of about
					// 1.13, falling to 0.25 at 0.
					rgb_attr = 0.25f + hit_points*0.8f;
					
					game.pm_main.RadialSmoke(7, position, RGame.p_tail1,  0f,0.03f, -0,  -0.005f, 0.002f, rgb_attr,rgb_attr*1.4f,  -0.002f, color_smoke, 1, 0.8f, 1.1f);
	
					break;
			case ItemType.FIREBALL:
			
		
					hit_points -= RGame.FRAMETIME_ACTUAL;
					// Counts down the 0.1 grace period during which CollisionPreReaction lets the
					// fireball bounce instead of destroying it.
					death_delay_mod -= RGame.FRAMETIME_ACTUAL;
					
					// Even fireballs emit brighter, larger smoke: 0.8 + 0.25 × hit points, against
					// 0.5 + 0.15 × hit points for odd ones.
					if((item_num%2)==0) 
					{
						rgb_attr = 0.8f + hit_points*0.25f;
					}
					else 
					{
						rgb_attr = 0.5f + hit_points*0.15f;
					}
					
					game.pm_main.RadialSmoke(7, position, RGame.p_tail1,  0f,0.03f, -0,  -0.005f, 0.002f, rgb_attr,rgb_attr*1.4f,  -0.002f, color_smoke, 1, 0.8f, 1.1f);
			
		break;
			case ItemType.BUZZ_SAW:
				// Decays 10% per frame, so after a hit the saw can trigger its effects again in 3
				// frames (0.9³ ≈ 0.73 < 0.8).
				timer *= 0.9f;
				
				tail_angle_pulse = (tail_angle_pulse + RGame.FRAMETIME_ACTUAL*1.5f)%(Mathf.PI*2);
				tail_angle_wiggle = Mathf.Sin(tail_angle_pulse);
				break;
			case ItemType.GEM:
			case ItemType.STAR:
			case ItemType.PEG:
				tail_angle_pulse = (tail_angle_pulse + RGame.FRAMETIME_ACTUAL*1.5f)%(Mathf.PI*2);
				tail_angle_wiggle = Mathf.Sin(tail_angle_pulse);
				break;
			case ItemType.BOMB_SMALL:
				
				body_pos = position;
				
				// Once hit points fall below zero, the shared death countdown below reduces
				// damage_die_delay. In its last second it is copied into timer to drive the
				// jitter, as for the prox bomb.
				if(hit_points<0)
				{
					bomb_active = true;
					
					if(damage_die_delay<1)
					{
						timer = damage_die_delay;
						
						float jitr = (1.0f-timer)*0.35f;
						body_pos.x += UnityEngine.Random.Range(-jitr, jitr);	
						body_pos.y += UnityEngine.Random.Range(-jitr, jitr);
					}
					
					// Unlike the prox bomb, the smoke point uses the unjittered position.
					tail_tip = position + game.AngleToVector(rotation) * (size*0.93f);
					
					game.pm_main.RadialSmoke(7, tail_tip, RGame.p_tail2,  0.01f,0.04f, -0.01f, 0, 0.001f, 0.2f,0.3f,  0.01f, game.C_bomb_smoke, 1, 1.5f, 2f);
				}
				
				if(bomb_active && bomb_sound_fuse == false)
				{
					bomb_sound_fuse = true;
					
					if(game.audio.SoundFXCooldown(55,0.5f)) {
						fuse_idx = game.audio.PlayCuePosFuse(55, position);
					}
				}
			break;

			case ItemType.BOMB_LARGE:
			default:
				break;
			}
			
			//----------Death----------
			if(hit_points<0)
			{
				damage_die_delay -= RGame.FRAMETIME_ACTUAL;
				if(damage_die_delay <= 0) should_die = true;
			}
			
			if(should_die)
			{
				Destroy();
			}
			
			// Fades at 2 per unit of time; CollisionReaction sets it to 1 on every contact with a
			// vulnerable item.
			debug_fade = Mathf.Max(0, debug_fade - RGame.FRAMETIME_ACTUAL*2);
			// Allows another crush hit before the next Update.
			crush_count = 0;
		}

		/// <summary>
		/// Runs before the solver for each new contact; returning false cancels the contact.
		/// Pickups are used up and cancelled here, and bodies without user data always collide.
		/// </summary>
		public bool CollisionPreReaction(Fixture f1, Fixture f2, 
			FarseerPhysics.Dynamics.Contacts.Contact contact)
		{
			// Saved before the early returns, so CollisionReaction always has the velocity from
			// before the impact.
			pre_velocity = body.LinearVelocity ;
			
			if(f2.Body.UserData != null)
			{
				PhysicsUserData pud = ((PhysicsUserData)f2.Body.UserData);
				
				// Bodies whose filter does not match this item's level filter pass straight
				// through it.
				if(game.NonMatchingFiltersPUD(filter, pud))
				{
					return false;
				}
				
				switch(type)
				{
				case ItemType.GEM:	
					Destroy();
					
					return false;
				case ItemType.STAR:	
					if(!game.IsACat(pud))
					{
						// A star collected by anything other than a cat also counts toward a
						// separate mission counter.
						game.mission_manager.m_collect_stars_ind += 1;
					}
					Destroy();
					
					return false;
				case ItemType.YARN:
					pud = ((PhysicsUserData)f2.Body.UserData);
					game.CalmBlastPUD(pud);
					Destroy();
					
					return false;
				case ItemType.POWERUP:
					game.power_manager.ActivatePower(sub_type);
					Destroy();
					
					return false;
				case ItemType.BOOST:
					pud = ((PhysicsUserData)f2.Body.UserData);
					// Push strength is 0.15 + 45 × frame time, for example 0.9 at a frame time of
					// 1/60; the returned magnitude lifts the cue's pitch and volume.
					float magn = game.FlatBouncePUD(pud, rotation, 0.15f + 45*RGame.FRAMETIME_ACTUAL,false, 1,false);
		
					if(game.audio.SoundFXCooldown(152,0.1f) && death_delay_mod <= 0)
					{
						// Blocks a repeat of the boost cue for 0.6, counted down in Update.
						death_delay_mod = 0.6f;
						game.audio.PlayCuePos(152, position, 0.2f + magn*0.02f, Mathf.Clamp01(0.6f + magn*0.015f));
					}
					
					return false;
					
				case ItemType.FIREBALL:
					// For the first 0.1 of its life a fireball bounces off things; after that, any
					// contact destroys it and is cancelled.
					if(death_delay_mod <= 0)
					{
						Destroy();
						
						return false;
					}
					else
					{
						return true;
					}
				case ItemType.PROX_BOMB:
					if(f2.Body.UserData != null)
					{
						pud = ((PhysicsUserData)f2.Body.UserData);
						
						// Contact with an obj_type 2 body arms a prox bomb at once, with its short
						// fuse.
						if(pud.obj_type == 2)
						{
							bomb_active = true;
						}
					}
					return true;
				
				default:
					return true;
				}
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Runs after the solver. Vulnerable items turn the impact into crush damage; invulnerable
		/// ones act on the other body, as pegs, bumpers and saws.
		/// </summary>
		public void CollisionReaction(Fixture f1, Fixture f2, 
			FarseerPhysics.Dynamics.Contacts.Contact contact)
		{
			if(!invulnerable)
			{
				debug_fade = 1;
				
				float mass = f1.Body.Mass;
				float mass2 = f2.Body.Mass;
				
				max_impulse = 0;
				
				Microsoft.Xna.Framework.FVector2 bounce;
				
				// The strongest normal impulse over all manifold points represents the contact.
				for(int i=0,ii=contact.Manifold.PointCount;i<ii;i++)
				{
					max_impulse = Mathf.Max(max_impulse, Mathf.Abs(contact.Manifold.Points[i].NormalImpulse));
				}
				
				float other_sm = 1;
				
				if(f2.Body.UserData != null)
				{
					PhysicsUserData pud = ((PhysicsUserData)f2.Body.UserData);
					
					other_sm = game.GetSmashFromPUD(pud);
					
					// Against an obj_type 2 body faster than 5, the smash factor grows with the
					// relative speed. For example, at 9 it is multiplied by 3 for kittens and
					// large or prox bombs, and by 1.8 for others; cages take this only when
					// cat_density is above 1.
					if(pud.obj_type == 2)
					{
						bounce = body.LinearVelocity - f2.Body.LinearVelocity;
						float vel = bounce.Length();
						
						if(vel>5)
						{
							if(type == ItemType.KITTEN || 
								type == ItemType.BOMB_LARGE || 
								type == ItemType.PROX_BOMB)
							{
								other_sm *= (vel-3)*0.5f;
							}
							else if(type != ItemType.CAGE)
							{
								other_sm *= (vel*0.2f);
							}
							else if(game.power_manager.cat_density > 1)
							{
								other_sm *= (vel*0.2f);
							}
						}
					}
				}
				
				// Multiplying by inverse mass turns the impulse into a velocity change, so heavier
				// items take less damage from the same hit.
				max_impulse *= body.InvMass * other_sm;
				
				// A second measure: the actual velocity change since the pre-contact snapshot. The
				// larger of the two decides the damage.
				bounce = body.LinearVelocity - pre_velocity;
				pre_velocity = body.LinearVelocity;
				
				max_impulse2 = bounce.Length();
				
				float highest_impulse = Mathf.Max(max_impulse, max_impulse2);
				
				// Damage starts above 15 and is half of the excess over 10: an impact of 20 deals
				// 5, and the smallest possible crush deals just over 2.5.
				if(highest_impulse>15)
				{
					if(crush_count < 1)
					{
						float ddmg = highest_impulse-10f;
						ddmg *= 0.5f;
						
						ApplyDamage(ddmg, 0, true, false);	
						crush_count++;
					}
				}
			}
			else
			{
				if(f2.Body.UserData != null)
				{
					PhysicsUserData pud = ((PhysicsUserData)f2.Body.UserData);
					
					switch(type)
					{
					case ItemType.PEG:
						// Only bodies heavier than 5 break a peg. A snow leopard is bounced with
						// strength 8 and gets a face animation, while anything else gets 2.
						if(f2.Body.Mass>5)
						{
							
							if(game.IsSnowLeopard(pud))
							{
								game.BouncePUD(pud,position, 8, 1,false);
								
								Cat cte = game.cat_manager.cat[pud.obj_num];
								cte.StartFaceAnim(FaceAnim.BOUNCE, 0.25f, false);
								
								cte.panther_fade = 0.04f;
								game.audio.PlayCuePos(16, cte.position, 0, UnityEngine.Random.Range(0.6f,0.8f));
							}
							else 
							{
								game.BouncePUD(pud,position, 2, 1,false);
							}
							Destroy();
						}
						break;
					case ItemType.BUMPER:
						// The 0.8 check together with resetting timer to 1 gives bumpers a short
						// cooldown, which Update decays per frame.
						if(f2.Body.Mass>5 && timer<0.8f)
						{
							game.BouncePUD(pud,position, (sub_type==0) ? 30 : 35, 0.75f, true);
							
							timer = 1f;
							
							game.audio.PlayCuePos(153, position, (sub_type==0) ? 0 : 0.15f, 1);
						}
						break;
					case ItemType.FLAT_BUMP:
						if(f2.Body.Mass>5 && timer<0.8f)
						{
							// The bounce direction follows the pad's rotation, and sub type 1
							// pushes harder (40 against 35).
							game.FlatBouncePUD(pud, rotation, (sub_type==0) ? 35 : 40, true, 0, true);
							timer = 1f;
							
							game.audio.PlayCuePos(68, position,(sub_type==0) ? 0 : 0.15f,  1);
						}
					
						break;
					case ItemType.BUZZ_SAW:
						if(f2.Body.Mass>5 && timer<0.8f)
						{
							timer = 1f;
							
							Vector2 gem_r = game.atlas[0].sprite_size[4]*0.1f;
							
							game.pm_spark.Single2(4, position, Vector2.zero, 0,0,0,0, 0, gem_r,       gem_r*0.03f, game.C_buzz2, game.C_buzz3, 0.9f, 3.5f);
					        game.pm_back.Single(     2, position, Vector2.zero, 0,0,0,0, 0, gem_r*0.7f,  gem_r*0.05f, game.C_buzz2, 0.65f, 1.8f);
							
							game.audio.PlayCuePos(115, position, 0, 1);
						}
						
						// The saw acts on every contact; only its effects and sound wait for the
						// cooldown.
						game.BuzzSawPUD(pud,position, 6, 15);
						break;
					default:
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Locks the body still and wraps its angle into the range -π to π, keeping the same
		/// facing. Examples: 7 becomes 0.717, 4 becomes -2.283, and -10 becomes -3.717 and then
		/// 2.566. Friction then switches to standing friction.
		/// </summary>
		public void StopRotating()
		{
			is_reset = true;
			
			body.AngularVelocity = 0;
			body.FixedRotation = true;
			
			float new_rot = body.Rotation % (Mathf.PI*2);
			
			if(new_rot > Mathf.PI)
			{
				new_rot -= Mathf.PI*2;
			}
			
			while(new_rot < -Mathf.PI)
			{
				new_rot += Mathf.PI*2;
			}
			
			body.Rotation = new_rot;
			body.Friction = friction_standing;
		}
		
		/// <summary>
		/// Unlocks the body first so the random spin can take effect; items with no_rotation get no
		/// spin. The push is multiplied by mass, so it acts as a velocity change whatever the item
		/// weighs.
		/// </summary>
		public void SendFlying(Vector2 push, float rotation_range, bool cats=false)
		{
			UnReset();
			
			if(!no_rotation)
			{
				body.AngularVelocity = UnityEngine.Random.Range( -rotation_range, rotation_range);
			}
			body.ApplyLinearImpulse(push.ToFVec()*body.Mass);
		}
		
		/// <summary>
		/// Does nothing unless locked; restoring reset_timer to 1 means the item needs another full
		/// period of stillness before it locks again.
		/// </summary>
		public void UnReset()
		{
			if(is_reset)
			{
				body.FixedRotation = (no_rotation);
				body.Friction = friction;
				
				is_reset = false;
				
				reset_timer = 1;
			}
		}	
		
		/// <summary>
		/// Teleports the body and updates both cached positions, so the drawing does not lag a
		/// frame behind.
		/// </summary>
		public void SetPosition(Vector2 pos)
		{
			body.Position = pos.ToFVec();
			position = pos;
			body_pos = pos;
		}

		public void ApplyDamage(float damage, float delay, bool crushed=false, bool kitten=false)
		{
			// Invulnerable items ignore damage, except pegs, which can still be worn down.
			if(!invulnerable || type==ItemType.PEG)
			{
				// Hit points only drop while still non-negative, so a single hit can take them
				// below zero, but later hits change nothing.
				if(hit_points>=0)
				{
					hit_points -= damage;
					
					// The flash only ever rises here: it is at least its current value and at most
					// 1.25, with a hit of 10 asking for 1.
					damage_flash = Mathf.Clamp( damage*0.1f, damage_flash, 1.25f);
					
					switch(type)
					{
					case ItemType.CAGE:
						if(kitten == true)
						{
							// Damage marked as from a kitten costs a cage 25% extra, so 20 damage
							// removes 25.
							hit_points -= damage* 0.25f;
						}
						
						// The spark count grows with damage and is capped at 23; a hit of 10 gives
						// 13.
						game.pm_spark.RadialStreaks2(110, position, 8+(int)Mathf.Min(15, damage*0.5f), 0.2f,0.4f, 0,  0.002f, streak*0.85f, Vector2.zero, game.C_cage_sparks1,game.C_cage_sparks3, 1.0f, 0.8f, 1.0f);
						
						if(game.audio.SoundFXCooldown(116, 0.2f))
						{
							game.audio.PlayCuePos(116, position, 0, Mathf.Clamp01(damage*0.02f+0.1f));
						}
						break;
					default:
						break;
					}
				}
				
				if(hit_points<0)
				{
					// was_crushed is set on any fatal damage, so the cage-crush reward is granted
					// at most once, and only when the killing blow was a crush.
					if(crushed && !was_crushed && type==ItemType.CAGE)
					{
						game.achieve_manager.AchieveAdd(5);
						
						game.mission_manager.m_crush_cage += 1;
					}
					
					was_crushed = true;
				}
			}
		}

		/// <summary>
		/// Advances the kitten and cage animation: breathing, blinking, a smoothed tail trailing
		/// the motion, gaze, and for kittens the fuse smoke and a speed trail.
		/// </summary>
		public void KittenTailProcess(bool fast)
		{
			body_sz_pulse = (body_sz_pulse + RGame.FRAMETIME_ACTUAL*body_sz_rate)%(Mathf.PI*2);
			body_sz_out = 1+Mathf.Sin(body_sz_pulse)*0.012f;
			
			blink_timer -= RGame.FRAMETIME_ACTUAL;
			
			if(blink_timer <= 0)
			{
				if(blink)
				{
					blink_timer = UnityEngine.Random.Range(3f, 8f);
					blink = false;
				}
				else
				{
					blink_timer = UnityEngine.Random.Range(0.12f, 0.2f);
					blink = true;
				}
			}
			
			// While moving, the tail offset leans away from the direction of travel by 3% per
			// frame and is normalized. It is then eased into the soft offset at 8% per frame and
			// finally scaled to TAIL_OFFSET.
			if(body.LinearVelocity.LengthSquared() > 0.01f)
			{
				Microsoft.Xna.Framework.FVector2 vel = body.LinearVelocity;
				vel.Normalize();
				
				tail_offset.x = tail_offset.x*tail_stiff_offset_old - vel.X * tail_stiff_offset_new;
				tail_offset.y = tail_offset.y*tail_stiff_offset_old - vel.Y * tail_stiff_offset_new;
				
				tail_offset.Normalize();
				
				tail_offset_soften.x = tail_offset_soften.x*tail_stiff_old + tail_offset.x*tail_stiff_new;
				tail_offset_soften.y = tail_offset_soften.y*tail_stiff_old + tail_offset.y*tail_stiff_new;
				
				tail_offset *= TAIL_OFFSET;
			}
			else
			{
				// At rest with no offset yet, the tail defaults to pointing along -x, so
				// VectorToAngle never gets a zero vector.
				if(tail_offset == Vector2.zero)
				{
					tail_offset_soften.x = tail_offset.x = -1;
					tail_offset_soften.y = tail_offset.y = 0;
				}
			}
			
			// Runs from the last segment back, so each one eases 8% toward its neighbour's value
			// from the previous frame before that neighbour moves.
			for(int i=TAIL_SEGMENTS_KITTEN-1;i>0;i--)
			{
				tail_pos[i].x = tail_pos[i-1].x*tail_stiff_new + tail_pos[i].x*tail_stiff_old;
				tail_pos[i].y = tail_pos[i-1].y*tail_stiff_new + tail_pos[i].y*tail_stiff_old;
			}
		
			float old_ = tail_angle_pulse;

			tail_angle_pulse += RGame.FRAMETIME_ACTUAL*((fast) ? tail_wiggle_speed*2 : tail_wiggle_speed);
			tail_angle_wiggle = Mathf.Cos(tail_angle_pulse)*tail_angle_wiggle_multiplier;
			// Adding π turns the soft offset into the tail's base angle, to which the wiggle is
			// added.
			tail_angle_offset = game.VectorToAngle(tail_offset_soften) + Mathf.PI;
			
			tail_pos[0] = game.AngleToVector(tail_angle_offset + tail_angle_wiggle);
			
			if(fast)
			{
				LookInDirection();
			}
			else
			{
				LookAtActiveCat();
			}
			
			if(type == ItemType.KITTEN)
			{
				float explode_delay = Mathf.Max(0, 0.125f*(8-timer));
				
				// Fuse smoke is emitted at the heavier p_tail2 rate in the kitten's last second.
				game.pm_main.RadialSmoke(   7, tail_tip, (timer<1) ? RGame.p_tail2 : RGame.p_tail1, 0.02f,0.1f, -0.01f,  0, 0.001f,  0.4f, 0.6f,  0.02f, color_smoke, 1, 1, 1.3f);
				
				if(RGame.p_tail1 == 1)
				{
					float spd = body.LinearVelocity.Length();
					// Trail opacity scales with speed: 0.2 when still, rising to 1 at speed 4 and
					// above.
					float spd_alph = Mathf.Clamp01(0.2f+spd*0.2f);
					game.pm_back.Single( 47, position, Vector2.zero, 0,0,0,0,0, size*spd_alph*Vector2.one, -0.02f*size*Vector2.one, game.k_color_body[sub_type], 0.1f*spd_alph, 0.45f);
				}
			}
		}
		
		/// <summary>
		/// Looks at the active cat while it is within about 31.6 units (a squared distance under
		/// 1000), and otherwise falls back to the velocity direction.
		/// </summary>
		public void LookAtActiveCat()
		{
			bool looking_at_cat = false;
			
			if(game.active_cat > -1)
			{
				Vector2 vec = game.cat_manager.cat[game.active_cat].position - position;
				float dist = vec.sqrMagnitude;

				if(dist<1000)
				{
					looking_at_cat = true;
					vec.Normalize();
					
					look_dir.x = vec.x;
					look_dir.y = vec.y;
				}
			}
			
			if(!looking_at_cat) LookInDirection();
		}
		/// <summary>
		/// Gaze is half the velocity, capped at unit length: speed 1 gives 0.5, and speed 4 gives
		/// 2, which is normalized to 1.
		/// </summary>
		public void LookInDirection()
		{
			look_dir =  body.LinearVelocity.ToUVec();
			look_dir *= 0.5f;
			
			if(look_dir.sqrMagnitude > 1)
			{
				look_dir.Normalize();
			}
		}
	}

}
