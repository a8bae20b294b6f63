/*
 * Animates one cat procedurally. Each frame, ProcessAnim eases public pose fields (body offset,
 * scale and angle, limb and ear angles, eye scales, texture indices) toward targets set by the
 * current animation. Two sine oscillators, cy1 and cy2, give the rhythm. StartAnim and
 * StartFaceAnim pick an animation, reseed the oscillator rates and arm one shared countdown,
 * other_anim_timer; idle_timer schedules random idle animations and PlayPokeAnim picks a reaction
 * to a poke. teleported_in drives a hidden/visible cycle with particle and sound bursts at each
 * change. Reset must run before animations start, because several rates are divided by def_sz.
 */
using System;
using UnityEngine;

namespace Ralvelia
{
	/// <summary>
	/// Other instances are reached through game.cat_anim_ui, indexed by cat, as in the main-menu
	/// handoff in ProcessAnim.
	/// </summary>
	public class CatAnimDrawData
	{
		/// <summary>
		/// Keeps the game, whose particle managers, audio and tables every effect uses, and the cat
		/// type, which indexes exp_effect_type, k_color_smoke and k_general_pitch. No pose is set
		/// up here; float fields start at 0 unless given an initializer.
		/// </summary>
		public CatAnimDrawData(RGame g, CatType ct)
		{
			this.game = g;
			this.type = ct;
		}

		/// <summary>
		/// Moves the anchor and size without restarting animation: def_pos and full_sz take the new
		/// values and body_pos, sound_x and body_sz are recomputed from the current offsets and
		/// body_s. The next ProcessAnim then carries on from there.
		/// </summary>
		public void SetBody(Vector2 position, float size)
		{
			this.def_pos = position;
			this.body_pos.x = this.def_pos.x + this.body_ox;
			this.body_pos.y = this.def_pos.y + this.body_oy;
			// Sound cues take sound_x as their position argument, so it follows the body's x.
			this.sound_x = this.body_pos.x;
			this.full_sz = size;
			this.body_sz = this.body_s * this.full_sz;
		}

		/// <summary>
		/// Puts the cat in a neutral pose at a new place and size. def_sz is set only here. Both
		/// phases restart at 0, with cy2 running twice as fast as cy1. Teleport state, the current
		/// animation, its timers and the eye scales are left untouched; ResetFace handles the eye
		/// scales.
		/// </summary>
		public void Reset(Vector2 position, float rotation, float size, float default_sz)
		{
			this.cy1_rate = 1f;
			this.cy2_rate = 2f;
			this.cy1 = 0f;
			this.cy2 = 0f;
			this.body_r = 0f;
			this.body_rot = rotation;
			this.body_ox = 0f;
			this.body_oy = 0f;
			this.body_pos = position;
			this.def_pos = position;
			this.body_s = 1f;
			this.body_sz = size;
			this.full_sz = size;
			this.def_sz = default_sz;
			this.sound_x = 0f;
			// Also clears limbs, ears, tail and shaking, which the lines above do not touch.
			this.ResetBody();
		}

		/// <summary>
		/// Neutral body: offsets and angles 0, every scale and d factor 1, full tail, no shaking.
		/// It runs at the start of STANDO_TELEPORT, so every appearance begins from this pose.
		/// </summary>
		public void ResetBody()
		{
			this.body_s = 1f;
			this.body_ox = 0f;
			this.body_oy = 0f;
			this.body_r = 0f;
			this.armL_r = 0f;
			this.armL_sy = 1f;
			this.armL_d = 1f;
			this.armR_r = 0f;
			this.armR_sy = 1f;
			this.armR_d = 1f;
			this.legL_r = 0f;
			this.legL_sy = 1f;
			this.legL_d = 1f;
			this.legR_r = 0f;
			this.legR_sy = 1f;
			this.legR_d = 1f;
			this.earL_r = 0f;
			this.earL_sy = 1f;
			this.earL_d = 1f;
			this.earR_r = 0f;
			this.earR_sy = 1f;
			this.earR_d = 1f;
			this.tail_len = 1f;
			this.shaking = 0f;
			this.shaking_flash = 0f;
		}

		/// <summary>
		/// Neutral eyes: all three eye layers at scale 1, with eye-white and mouth texture indices
		/// 23 and 1. In this class only the STANDO_TELEPORT start calls it.
		/// </summary>
		public void ResetFace()
		{
			this.ew_sx = (this.ew_sy = 1f);
			this.ec_sx = (this.ec_sy = 1f);
			this.eb_sx = (this.eb_sy = 1f);
			this.tex_eye_white = 23;
			this.tex_mouth = 1;
		}

		/// <summary>
		/// A visible cat starts the 0.1 s POKE_TELEPORT; when it expires, ProcessAnim plays the
		/// vanish effects and draws a new hidden wait of 0.8–1.8 s, replacing the 0.5 set here. A
		/// hidden cat just has its wait before reappearing cut to 0.5 s.
		/// </summary>
		public void InstantTeleport()
		{
			if (this.teleported_in)
			{
				this.StartAnim(BodyAnim.POKE_TELEPORT, 0.1f);
			}
			this.idle_timer = 0.5f;
		}

		/// <summary>
		/// Marks the cat hidden and draws a wait between min and max. No effects play here;
		/// ProcessAnim counts the wait down and then teleports the cat in. A wait over 5 s becomes
		/// 3 s on the next frame.
		/// </summary>
		public void StartTeleportIn(float min, float max)
		{
			this.teleported_in = false;
			this.idle_timer = UnityEngine.Random.Range(min, max);
		}

		/// <summary>
		/// Vanish burst: a poof, two randomly rotated twinkles, a ring flash, two radial smoke
		/// bursts and spark streaks, all sized by body_sz and centred on the body. The looping fuse
		/// cue is stopped before the two vanish cues play.
		/// </summary>
		public void TeleportOutEffects()
		{
			Vector2 pos = this.body_pos;
			// On the map screen the particles are shifted by scroll_map_view. Vector2 is a struct,
			// so pos is a copy and body_pos itself stays unchanged.
			if (this.game.game_state == GameState.GS_MAP)
			{
				pos.x += this.game.scroll_map_view;
			}
			float size = this.body_sz;
			// Per-type multiplier on particle counts. Example: with the first entry 1.9 and
			// p_explode at 1, the first smoke burst gets (int)(1.9 * 12) = 22 particles and the
			// streaks (int)(1.9 * 20) = 38.
			float effect_scale = this.exp_effect_type[(int)this.type];
			this.game.upm_back.Single(BKG.poof_big, pos, Vector2.zero, 0f, 0f, 0f, 0f, 0f, size * 1f * Vector2.one, size * 0.15f * Vector2.one, this.game.C_cat_spark3, 0.8f, 3.5f);
			this.game.upm_back.Single(BKG.twinkle, pos, Vector2.zero, 0f, 0f, 0f, UnityEngine.Random.Range(0f, 6.28318548f), UnityEngine.Random.Range(0.1f, 0.15f), size * 0.8f * Vector2.one, size * 0.01f * Vector2.one, this.game.C_cat_spark0, 1.1f, 1f);
			this.game.upm_back.Single(BKG.twinkle, pos, Vector2.zero, 0f, 0f, 0f, UnityEngine.Random.Range(0f, 6.28318548f), UnityEngine.Random.Range(0.2f, 0.25f), size * 0.5f * Vector2.one, size * 0.015f * Vector2.one, this.game.C_cat_spark1, 1.1f, 0.9f);
			this.game.upm_ring.FullRingFlash(BKG.circle, pos, size * 0.55f, 0.025f * size, 0.55f * size, -0.02f * size, this.game.C_cat_spark2, 1f, this.game.C_cat_spark4, 1f, 0.5f);
			this.game.upm_main.RadialSmoke(BKG.smoke, pos, (int)(effect_scale * (6 + 6 * RGame.p_explode)), size * 0.05f, size * 0.065f, -0f, -0.15f, 0.014f, size * 0.3f, size * 0.45f, 0.02f, this.game.k_color_smoke[(int)this.type], 1f, 0.6f, 0.8f);
			this.game.upm_main.RadialSmoke(BKG.smoke, pos, (int)(effect_scale * (10 + 8 * RGame.p_explode)), size * 0.07f, size * 0.1f, -0f, -0.1f, 0.01f, size * 0.1f, size * 0.2f, 0.015f, this.game.k_color_smoke[(int)this.type], 1f, 0.7f, 1f);
			// fuse_index holds the handle saved when STANDO_TELEPORT_OUT started the fuse loop.
			this.game.audio.StopSound(this.fuse_index);
			this.game.audio.PlayCueCatUI(0, -0.1f, this.sound_x, 0.7f, false);
			this.game.audio.PlayCueCatUI(108, 0f, this.sound_x, 0.9f, false);
			this.game.upm_spark.RadialStreaks2(BKG.spark, pos, (int)(effect_scale * (10 + 10 * RGame.p_explode)), size * 0.08f, size * 0.15f, 0f, 0.008f, this.streak, Vector2.zero, this.game.C_cat_spark1, this.game.C_cat_spark3, 1f, 0.55f, 1f);
		}

		/// <summary>
		/// Appear burst: a smaller poof, larger twinkles, a ring flash, one smoke burst and two
		/// cues, with no streaks. ProcessAnim calls it before StartAnim(STANDO_TELEPORT), so
		/// body_sz still holds its previous value here.
		/// </summary>
		public void TeleportInEffects()
		{
			Vector2 pos = this.body_pos;
			if (this.game.game_state == GameState.GS_MAP)
			{
				pos.x += this.game.scroll_map_view;
			}
			float size = this.body_sz;
			float effect_scale = this.exp_effect_type[(int)this.type];
			this.game.upm_back.Single(BKG.poof_big, pos, Vector2.zero, 0f, 0f, 0f, 0f, 0f, size * 0.8f * Vector2.one, size * 0.13f * Vector2.one, this.game.C_cat_spark3, 0.8f, 3.5f);
			this.game.upm_back.Single(BKG.twinkle, pos, Vector2.zero, 0f, 0f, 0f, UnityEngine.Random.Range(0f, 6.28318548f), UnityEngine.Random.Range(0.1f, 0.15f), size * 1f * Vector2.one, size * 0.01f * Vector2.one, this.game.C_cat_spark0, 1.1f, 0.8f);
			this.game.upm_back.Single(BKG.twinkle, pos, Vector2.zero, 0f, 0f, 0f, UnityEngine.Random.Range(0f, 6.28318548f), UnityEngine.Random.Range(0.2f, 0.25f), size * 0.7f * Vector2.one, size * 0.015f * Vector2.one, this.game.C_cat_spark1, 1.1f, 0.7f);
			this.game.upm_ring.FullRingFlash(BKG.circle, pos, size * 0.6f, 0.06f * size, 0.6f * size, -0.02f * size, this.game.C_cat_spark1, 1f, this.game.C_cat_spark3, 1f, 0.5f);
			this.game.upm_main.RadialSmoke(BKG.smoke, pos, (int)(effect_scale * (6 + 6 * RGame.p_explode)), size * 0.05f, size * 0.065f, -0f, -0.15f, 0.014f, size * 0.3f, size * 0.45f, 0.02f, this.game.k_color_smoke[(int)this.type], 1f, 0.8f, 1.2f);
			this.game.audio.PlayCueCatUI(5, 0f, this.sound_x, 1f, false);
			this.game.audio.PlayCueCatUI(109, 0f, this.sound_x, 0.5f, false);
		}

		/// <summary>
		/// Puts smoke at the given tail tip, shifted for the map scroll as above; tip is passed by
		/// value, so the caller's vector is unchanged. The count switches from RGame.p_tail1 to
		/// p_tail2 once other_anim_timer drops below 2. In teleport-out that is also when the fuse
		/// and shaking start. scl scales spread and size.
		/// </summary>
		public void TailEffects(Vector2 tip, float scl)
		{
			if (this.game.game_state == GameState.GS_MAP)
			{
				tip.x += this.game.scroll_map_view;
			}
			this.game.upm_main.RadialSmoke(BKG.smoke, tip, (this.other_anim_timer < 2f) ? RGame.p_tail2 : RGame.p_tail1, 0.03f, 0.12f * scl, -0.01f, 0f, 0.001f, 0.7f * scl, 1f * scl, 0.02f, this.game.k_color_smoke[(int)this.type], 1f, 1.5f, 2f);
		}

		/// <summary>
		/// Plays one random voice cue. FIRECAT picks among five cues weighted 25/15/20/20/20
		/// percent, pitched around k_general_pitch[8]. Any other type has an even choice between
		/// cue 20 or 27 plus SoundByTypeOffset at pitch 0, e.g. TIGER gets 26 or 33.
		/// </summary>
		public void ImTheCat2()
		{
			if (this.type == CatType.FIRECAT)
			{
				float roll = UnityEngine.Random.Range(0f, 1f);
				if (roll < 0.25f)
				{
					this.game.audio.PlayCueCatUI(24, this.game.k_general_pitch[8] - 0.05f, this.sound_x, 0.8f, false);
				}
				else if (roll < 0.4f)
				{
					this.game.audio.PlayCueCatUI(20, this.game.k_general_pitch[8] - 0.05f, this.sound_x, 0.8f, false);
				}
				else if (roll < 0.6f)
				{
					this.game.audio.PlayCueCatUI(23, this.game.k_general_pitch[8] + 0.2f, this.sound_x, 0.8f, false);
				}
				else if (roll < 0.8f)
				{
					this.game.audio.PlayCueCatUI(25, this.game.k_general_pitch[8] + 0.15f, this.sound_x, 0.8f, false);
				}
				else
				{
					this.game.audio.PlayCueCatUI(21, this.game.k_general_pitch[8] + 0.05f, this.sound_x, 0.8f, false);
				}
			}
			else if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
			{
				this.game.audio.PlayCueCatUI(20 + this.SoundByTypeOffset(), 0f, this.sound_x, 0.8f, false);
			}
			else
			{
				this.game.audio.PlayCueCatUI(27 + this.SoundByTypeOffset(), 0f, this.sound_x, 0.8f, false);
			}
		}

		/// <summary>
		/// Offset written as cue minus base_cue, e.g. LION gives 23 − 20 = 3. Types not listed,
		/// FIRECAT among them, get 0.
		/// </summary>
		public int SoundByTypeOffset()
		{
			int base_cue = 20;
			switch (this.type)
			{
			case CatType.BOBCAT:
				return 22 - base_cue;
			case CatType.CHEETAH:
				return 21 - base_cue;
			case CatType.LION:
				return 23 - base_cue;
			case CatType.PANTHER:
				return 25 - base_cue;
			case CatType.SHORTHAIR:
				return 24 - base_cue;
			case CatType.SNOW_LEOPARD:
				return 20 - base_cue;
			case CatType.TIGER:
				return 26 - base_cue;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Per-frame update using RGame.FRAMETIME_ACTUAL. A hidden cat only counts down to its
		/// appearance. A visible cat advances both oscillators, runs the body case, lets the face
		/// case override some fields, then runs either the idle scheduler or the other_anim_timer
		/// countdown, and finally turns offsets and scale into body_pos, body_sz and body_rot. Most
		/// steps are x = x*a + c, which glides x toward c / (1 − a) instead of snapping.
		/// </summary>
		public void ProcessAnim()
		{
			if (!this.teleported_in)
			{
				// Caps long waits: the initial idle_timer of 99 becomes 3, so a new cat appears
				// about 3 s after updates begin.
				if (this.idle_timer > 5f)
				{
					this.idle_timer = 3f;
				}
				this.idle_timer -= RGame.FRAMETIME_ACTUAL;
				if (this.idle_timer < 0f)
				{
					this.TeleportInEffects();
					this.ImTheCat2();
					this.StartAnim(BodyAnim.STANDO_TELEPORT, 1.3f);
					// Wait before the first idle animation, counted only after the appear
					// animation ends; GS_RATE uses a shorter range.
					this.idle_timer = (this.game.game_state == GameState.GS_RATE) ? UnityEngine.Random.Range(2.5f, 4f) : UnityEngine.Random.Range(3.5f, 6f);
					this.teleported_in = true;
				}
				// While hidden, nothing else updates and the pose fields keep their last values.
				return;
			}
			// Wrapping at 2π keeps the phases small so float precision holds; sin keeps cy1_out
			// and cy2_out in [−1, 1].
			this.cy1 = (this.cy1 + this.cy1_rate * RGame.FRAMETIME_ACTUAL) % 6.28318548f;
			this.cy2 = (this.cy2 + this.cy2_rate * RGame.FRAMETIME_ACTUAL) % 6.28318548f;
			this.cy1_out = Mathf.Sin(this.cy1);
			this.cy2_out = Mathf.Sin(this.cy2);
			BodyAnim cur_body_anim = this.body_anim;
			switch (cur_body_anim)
			{
			case BodyAnim.POKE_TELEPORT:
				// Shrinks body_s toward 0.24 / 0.3 = 0.8 during the 0.1 s before the cat vanishes.
				this.body_s = this.body_s * 0.7f + 0.24000001f;
				break;
			case BodyAnim.STAND_DEFAULT:
				// The eye layers ease back to scale 1 only when no face animation controls them.
				if (this.face_anim == FaceAnim.NONE)
				{
					this.ew_sx = (this.ew_sy = this.ew_sx * 0.9f + 0.1f);
					this.ec_sx = (this.ec_sy = this.ec_sx * 0.9f + 0.1f);
					this.eb_sx = (this.eb_sy = this.eb_sx * 0.9f + 0.1f);
				}
				// Breathing bob and arm sway. They are skipped during SLEEP, because the SLEEP
				// face case sets these fields itself.
				if (this.face_anim != FaceAnim.SLEEP)
				{
					this.body_oy = this.body_oy * 0.85f - this.cy1_out * 0.01f * 0.15f;
					this.armL_r = this.armL_r * 0.9f + this.cy1_out * 0.07f * 0.1f;
					this.armR_r = this.armR_r * 0.9f - this.cy1_out * 0.07f * 0.1f;
				}
				this.body_ox = this.body_ox * 0.9f;
				this.body_r = this.body_r * 0.9f;
				// With cy1_out = 1 the target is 1.015, a 1.5% swell.
				this.body_s = this.body_s * 0.8f + (1f + this.cy1_out * 0.015f) * 0.2f;
				if (this.face_anim != FaceAnim.EAR_TWITCH)
				{
					this.earL_r = this.earL_r * 0.85f + this.cy1_out * 0.02f * 0.15f;
					this.earR_r = this.earR_r * 0.85f - this.cy1_out * 0.02f * 0.15f;
				}
				// The chained assignment gives both legs one value, computed from legR_d.
				this.legR_d = (this.legL_d = this.legR_d * 0.85f + (1f - this.cy1_out * 0.005f) * 0.15f);
				if (this.face_anim != FaceAnim.QUICK_GLANCE)
				{
					this.eye_look *= 0.8f;
				}
				this.earL_sy = this.earL_sy * 0.85f + 0.15f;
				this.earR_sy = this.earR_sy * 0.85f + 0.15f;
				break;
			// Runs over the 5 s the scheduler gives it. cy1_rate rises 0.5 per second so the sway
			// speeds up, jitter grows, the tail shrinks, the eyes squash in the last 0.5 s, and
			// the fuse and shaking start under 2 s.
			case BodyAnim.STANDO_TELEPORT_OUT:
				this.armL_r = this.armL_r * 0.8f + this.cy1_out * 0.07f * 0.2f;
				this.armR_r = this.armR_r * 0.8f - this.cy1_out * 0.07f * 0.2f;
				this.body_s = this.body_s * 0.7f + (1f + this.cy1_out * 0.015f) * 0.3f;
				this.earL_r = this.earL_r * 0.8f + this.cy1_out * 0.02f * 0.2f;
				this.earR_r = this.earR_r * 0.8f - this.cy1_out * 0.02f * 0.2f;
				this.legR_d = (this.legL_d = this.legR_d * 0.8f + (1f - this.cy1_out * 0.005f) * 0.2f);
				this.cy1_rate += RGame.FRAMETIME_ACTUAL * 0.5f;
				// Clamp01(3 − t) * 0.03 is 0 above 3 s, 0.015 at 2.5 s, and the full 0.03 from 2 s
				// down; position jitter uses 80% of it.
				float jitter = Mathf.Clamp01(3f - this.other_anim_timer) * 0.03f;
				this.body_r = this.body_r * 0.15f + UnityEngine.Random.Range(-jitter, jitter);
				jitter *= 0.8f;
				this.body_ox = this.body_ox * 0.1f + UnityEngine.Random.Range(-jitter, jitter);
				this.body_oy = this.body_oy * 0.1f + UnityEngine.Random.Range(-jitter, jitter);
				// Goes from 0.9 + 0.1 = 1 at t = 5 down to 0.1 at t = 0.
				this.tail_len = Mathf.Clamp01(this.other_anim_timer * 0.18f) + 0.1f;
				if (this.other_anim_timer < 0.5f)
				{
					// Squashes the eye-white height by 0.3 per frame-ratio step. Below 0.2 it
					// switches to texture 16 at full height and zeroes the other two layers; the
					// != 16 test then stops further squashing.
					if (this.tex_eye_white != 16)
					{
						this.ew_sy = this.ew_sy - 0.3f * RGame.FRAMETIME_RATIO;
						this.ec_sy = (this.eb_sy = (1f + this.ew_sy) * 0.5f);
					}
					if (this.ew_sy < 0.2f)
					{
						this.ew_sy = this.ew_sx;
						this.ec_sy = (this.eb_sy = 0f);
						this.tex_eye_white = 16;
					}
				}
				else
				{
					// Above 0.5 s all eye layers ease toward 1.
					this.ew_sx = (this.ew_sy = this.ew_sx * 0.9f + 0.1f);
					this.ec_sx = (this.ec_sy = (this.eb_sx = (this.eb_sy = this.ec_sx * 0.9f + 0.1f)));
				}
				if (this.other_anim_timer < 2f)
				{
					// teleport_fuse is cleared in StartAnim, so the looping cue starts once per
					// teleport-out; its handle goes to fuse_index.
					if (!this.teleport_fuse)
					{
						this.fuse_index = this.game.audio.PlayCueCatUI(6, 0f, this.sound_x, 0.6f, true);
						this.teleport_fuse = true;
					}
					// shaking rises linearly from 0 at 2 s to 0.2 at 0 s; shaking_flash is 2x or
					// 5x that, depending on frame_counter_2.
					this.shaking = (2f - this.other_anim_timer) * 0.1f;
					this.shaking_flash = ((this.game.frame_counter_2 == 0) ? (this.shaking * 2f) : (this.shaking * 5f));
				}
				break;
			case BodyAnim.STAND0_IDLE_DANCE1:
				this.body_r = this.body_r * 0.7f + this.cy2_out * 0.05f * 0.3f;
				this.body_oy = this.body_oy * 0.8f - this.cy1_out * 0.05f * 0.2f;
				this.body_ox = this.body_ox * 0.7f - this.cy2_out * 0.08f * 0.3f;
				this.armL_r = this.armL_r * 0.7f + this.cy1_out * 0.07f * 0.3f;
				this.armR_r = this.armR_r * 0.7f + this.cy1_out * 0.07f * 0.3f;
				this.body_s = this.body_s * 0.8f + 0.2f;
				this.earL_r = this.earL_r * 0.9f;
				this.earR_r = this.earR_r * 0.9f;
				this.legL_r = this.legL_r * 0.7f - this.cy2_out * 0.07f * 0.3f;
				this.legR_r = this.legR_r * 0.7f - this.cy2_out * 0.07f * 0.3f;
				break;
			case BodyAnim.STAND0_IDLE_DANCE2:
				this.body_r = this.body_r * 0.7f - this.cy2_out * 0.01f * 0.3f;
				this.body_oy = this.body_oy * 0.8f + this.cy1_out * 0.01f * 0.2f;
				this.body_ox = this.body_ox * 0.7f - this.cy2_out * 0.05f * 0.3f;
				this.armL_r = this.armL_r * 0.7f + (-0.1f + this.cy2_out * 0.18f) * 0.3f;
				this.armR_r = this.armR_r * 0.7f + (0.1f + this.cy2_out * 0.18f) * 0.3f;
				this.body_s = this.body_s * 0.8f + 0.2f;
				this.earL_r = this.earL_r * 0.9f;
				this.earR_r = this.earR_r * 0.9f;
				this.legL_r = this.legL_r * 0.7f - this.cy2_out * 0.03f * 0.3f;
				this.legR_r = this.legR_r * 0.7f - this.cy2_out * 0.03f * 0.3f;
				// The eyes follow the sideways sway, scaled by full_sz.
				this.eye_look.x = this.body_ox * this.full_sz * 0.5f;
				break;
			case BodyAnim.STAND0_IDLE_DANCE3:
				this.body_oy = this.body_oy * 0.8f - this.cy2_out * 0.05f * 0.2f;
				this.body_ox = this.body_ox * 0.7f - this.cy1_out * 0.012f * 0.3f;
				this.armL_r = this.armL_r * 0.7f + this.cy1_out * 0.04f * 0.3f;
				this.armR_r = this.armR_r * 0.7f + this.cy1_out * 0.04f * 0.3f;
				this.body_s = this.body_s * 0.8f + (1f + this.cy2_out * 0.003f) * 0.2f;
				this.earL_r = this.earL_r * 0.9f;
				this.earR_r = this.earR_r * 0.9f;
				this.legL_r = this.legL_r * 0.7f - this.cy2_out * 0.01f * 0.3f;
				this.legR_r = this.legR_r * 0.7f + this.cy2_out * 0.01f * 0.3f;
				this.legR_d = (this.legL_d = this.legR_d * 0.8f + (1.02f + this.cy2_out * 0.03f) * 0.2f);
				break;
			case BodyAnim.STANDO_IDLE_STRETCH:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.9f + 0.089999996f);
				this.ec_sx = (this.ec_sy = (this.eb_sx = (this.eb_sy = this.ec_sx * 0.9f + 0.085f)));
				// Random tremor grows over the last second: Clamp01(1 − t) * 0.05 for the arms,
				// then 40% of that for the ears.
				jitter = Mathf.Clamp01(1f - this.other_anim_timer) * 0.05f;
				this.armL_r = this.armL_r * 0.95f + 0.030000001f + UnityEngine.Random.Range(-jitter, jitter);
				this.armR_r = this.armR_r * 0.95f - 0.030000001f + UnityEngine.Random.Range(-jitter, jitter);
				this.body_oy = this.body_oy * 0.85f - 0.0045000003f;
				jitter *= 0.4f;
				this.earL_r = this.earL_r * 0.95f + 0.0050000004f + UnityEngine.Random.Range(-jitter, jitter);
				this.earR_r = this.earR_r * 0.95f - 0.0050000004f + UnityEngine.Random.Range(-jitter, jitter);
				this.legR_d = (this.legL_d = this.legR_d * 0.9f + 0.105f);
				break;
			case BodyAnim.STANDO_IDLE_WAVE:
				this.armR_r = this.armR_r * 0.7f - (0.15f + this.cy2_out * 0.08f) * 0.3f;
				this.body_oy = this.body_oy * 0.85f - 0.003f;
				this.armL_r = this.armL_r * 0.9f + -0.010000001f;
				this.earL_r = this.earL_r * 0.9f;
				this.earR_r = this.earR_r * 0.9f;
				this.legL_r = this.legL_r * 0.8f;
				this.legR_r = this.legR_r * 0.8f;
				break;
			// The ec and eb scales ease toward 0.176 / 0.2 = 0.88. Position is replaced each frame
			// by random values up to ±0.01 rather than eased.
			case BodyAnim.POKE_ANGRY:
				this.ec_sx = (this.ec_sy = (this.eb_sx = (this.eb_sy = this.ec_sx * 0.8f + 0.176f)));
				this.body_ox = UnityEngine.Random.Range(-0.01f, 0.01f);
				this.body_oy = UnityEngine.Random.Range(-0.01f, 0.01f);
				this.armL_r = this.armL_r * 0.95f - 0.0025000002f;
				this.armR_r = this.armR_r * 0.95f + 0.0025000002f;
				this.earL_r = this.earL_r * 0.85f;
				this.earR_r = this.earR_r * 0.85f;
				this.legL_r = this.legL_r * 0.8f;
				this.legR_r = this.legR_r * 0.8f;
				break;
			case BodyAnim.POKE_ANGRY2:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.9f + 0.089999996f);
				this.ec_sx = this.ec_sx * 0.85f + 0.097500004f;
				this.ec_sy = this.ec_sy * 0.85f + 0.0825f;
				this.eb_sx = this.eb_sx * 0.95f + 0.030000001f;
				this.eb_sy = this.eb_sy * 0.95f + 0.025f;
				// The shake amplitude fades once other_anim_timer drops below 1.
				jitter = 0.01f * Mathf.Clamp01(this.other_anim_timer);
				this.body_ox = UnityEngine.Random.Range(-jitter, jitter);
				this.body_oy = UnityEngine.Random.Range(-jitter, jitter);
				this.armL_r = this.armL_r * 0.95f - 0.0025000002f;
				this.armR_r = this.armR_r * 0.95f + 0.0025000002f;
				this.earL_r = this.earL_r * 0.9f - 0.0050000004f;
				this.earR_r = this.earR_r * 0.9f + 0.0050000004f;
				this.legL_r = this.legL_r * 0.8f;
				this.legR_r = this.legR_r * 0.8f;
				this.earL_sy = this.earL_sy * 0.9f + 0.085f;
				this.earR_sy = this.earR_sy * 0.9f + 0.085f;
				break;
			case BodyAnim.POKE_SURPRISED:
				// All six eye scales share one value, computed from ec_sx, heading to 0.246 / 0.2
				// = 1.23.
				this.ew_sx = (this.ew_sy = (this.ec_sx = (this.ec_sy = (this.eb_sx = (this.eb_sy = this.ec_sx * 0.8f + 0.246f)))));
				jitter = 0.02f;
				this.armL_r = this.armL_r * 0.9f - 0.0050000004f + UnityEngine.Random.Range(-jitter, jitter);
				this.armR_r = this.armR_r * 0.9f + 0.0050000004f + UnityEngine.Random.Range(-jitter, jitter);
				this.body_oy = this.body_oy * 0.9f - 0.003f;
				this.body_s = this.body_s * 0.95f + 0.053f;
				this.earL_r = this.earL_r * 0.85f;
				this.earR_r = this.earR_r * 0.85f;
				this.legL_r = this.legL_r * 0.8f;
				this.legR_r = this.legR_r * 0.8f;
				this.earL_sy = this.earL_sy * 0.9f + 0.11000001f;
				this.earR_sy = this.earR_sy * 0.9f + 0.11000001f;
				break;
			case BodyAnim.POKE_SURPRISED2:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.8f + 0.23f);
				this.ec_sx = (this.ec_sy = this.ec_sx * 0.8f + 0.21f);
				this.eb_sx = (this.eb_sy = this.eb_sx * 0.8f + 0.17999999f);
				jitter = 0.04f * Mathf.Clamp01(this.other_anim_timer);
				this.armL_r = this.armL_r * 0.95f + 0.025f + UnityEngine.Random.Range(-jitter, jitter);
				this.armR_r = this.armR_r * 0.95f - 0.025f + UnityEngine.Random.Range(-jitter, jitter);
				this.body_oy = this.body_oy * 0.9f - 0.001f;
				this.body_s = this.body_s * 0.95f + 0.051f;
				jitter *= 0.5f;
				this.earL_r = this.earL_r * 0.9f + 0.010000001f + UnityEngine.Random.Range(-jitter, jitter);
				this.earR_r = this.earR_r * 0.9f - 0.010000001f + UnityEngine.Random.Range(-jitter, jitter);
				this.legL_r = this.legL_r * 0.8f;
				this.legR_r = this.legR_r * 0.8f;
				this.earL_sy = this.earL_sy * 0.9f + 0.105f;
				this.earR_sy = this.earR_sy * 0.9f + 0.105f;
				break;
			case BodyAnim.POKE_MEOW:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.9f + 0.089999996f);
				this.armL_r = this.armL_r * 0.9f - 0.010000001f;
				this.armR_r = this.armR_r * 0.9f + 0.010000001f;
				this.earL_r = this.earL_r * 0.95f - 0.0025000002f;
				this.earR_r = this.earR_r * 0.95f + 0.0025000002f;
				this.body_s = this.body_s * 0.95f + 0.0485f;
				jitter = 0.02f * Mathf.Clamp01(this.other_anim_timer);
				this.body_ox = UnityEngine.Random.Range(-jitter, jitter);
				this.body_oy = this.body_oy * 0.95f + 0.0005f;
				this.earL_sy = this.earL_sy * 0.9f + 0.095f;
				this.earR_sy = this.earR_sy * 0.9f + 0.095f;
				break;
			case BodyAnim.POKE_SAD:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.9f + 0.115f);
				this.ec_sx = (this.ec_sy = this.ec_sx * 0.9f + 0.120000005f);
				this.eb_sx = (this.eb_sy = this.eb_sx * 0.9f + 0.13f);
				// glance_dist eases to 0.025 along glance_dir, which StartAnim set to (0, −1);
				// eye_look is converted to screen units by full_sz.
				this.glance_dist = this.glance_dist * 0.9f + 0.0025000002f;
				this.eye_look = this.glance_dir * (this.glance_dist * this.full_sz);
				this.armL_r = this.armL_r * 0.9f - 0.015000001f;
				this.armR_r = this.armR_r * 0.9f + 0.015000001f;
				this.earL_r = this.earL_r * 0.95f - 0.0050000004f;
				this.earR_r = this.earR_r * 0.95f + 0.0050000004f;
				this.body_s = this.body_s * 0.95f + 0.049250003f;
				this.body_oy = this.body_oy * 0.95f + 0.001f;
				this.earL_sy = this.earL_sy * 0.9f + 0.080000006f;
				this.earR_sy = this.earR_sy * 0.9f + 0.080000006f;
				break;
			case BodyAnim.POKE_NOT_IMPRESSED:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.8f + 0.192f);
				this.ec_sx = (this.ec_sy = (this.eb_sx = (this.eb_sy = this.ec_sx * 0.85f + 0.13800001f)));
				this.armL_r = this.armL_r * 0.95f - 0.0050000004f;
				this.armR_r = this.armR_r * 0.95f + 0.0050000004f;
				this.earL_r = this.earL_r * 0.9f - 0.0050000004f;
				this.earR_r = this.earR_r * 0.9f + 0.0050000004f;
				this.legL_r = this.legL_r * 0.8f;
				this.legR_r = this.legR_r * 0.8f;
				this.body_oy = this.body_oy * 0.8f - this.cy1_out * 0.007f * 0.2f;
				this.body_s = this.body_s * 0.7f + (1f + this.cy1_out * 0.01f) * 0.3f;
				this.glance_dist = this.glance_dist * 0.9f + 0.0050000004f;
				this.eye_look = this.glance_dir * (this.glance_dist * this.full_sz);
				this.earL_sy = this.earL_sy * 0.95f + 0.044999998f;
				this.earR_sy = this.earR_sy * 0.95f + 0.044999998f;
				break;
			case BodyAnim.POKE_TICKLED:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.8f + 0.23f);
				this.ec_sx = (this.ec_sy = (this.eb_sx = (this.eb_sy = this.ec_sx * 0.85f + 0.1575f)));
				jitter = 0.01f;
				this.body_oy = this.body_oy * 0.7f - this.cy2_out * 0.02f * 0.3f + UnityEngine.Random.Range(-jitter, jitter);
				this.body_ox = this.body_ox * 0.7f + UnityEngine.Random.Range(-jitter, jitter);
				jitter *= 1.5f;
				this.body_r = this.body_r * 0.7f - this.cy1_out * 0.04f * 0.3f + UnityEngine.Random.Range(-jitter, jitter);
				this.body_s = this.body_s * 0.95f + 0.0505f;
				this.armL_r = this.armL_r * 0.8f + (0.2f + this.cy2_out * 0.1f) * 0.2f;
				this.armR_r = this.armR_r * 0.8f - (0.2f + this.cy2_out * 0.1f) * 0.2f;
				this.earL_r = this.earL_r * 0.7f + (0.1f + this.cy2_out * 0.05f) * 0.3f;
				this.earR_r = this.earR_r * 0.7f - (0.1f + this.cy2_out * 0.05f) * 0.3f;
				this.legL_r = this.legL_r * 0.8f;
				this.legR_r = this.legR_r * 0.8f;
				break;
			case BodyAnim.POKE_TICKLED2:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.8f + 0.22000001f);
				this.ec_sx = (this.ec_sy = this.ec_sx * 0.85f + 0.1575f);
				this.eb_sx = (this.eb_sy = this.eb_sx * 0.9f + 0.095f);
				this.body_ox = this.body_ox * 0.8f - this.cy1_out * 0.02f * 0.2f;
				this.body_oy = this.body_oy * 0.8f + this.cy2_out * 0.02f * 0.2f;
				this.body_r = this.body_r * 0.7f - this.cy1_out * (0.04f + this.other_anim_timer * 0.03f) * 0.3f;
				this.body_s = this.body_s * 0.95f + 0.0495f;
				this.armL_r = this.armL_r * 0.85f - this.cy1_out * (0.04f + this.other_anim_timer * 0.06f) * 0.15f;
				this.armR_r = this.armR_r * 0.85f - this.cy1_out * (0.04f + this.other_anim_timer * 0.06f) * 0.15f;
				this.earL_r = this.earL_r * 0.8f + this.cy2_out * (0.04f + this.other_anim_timer * 0.06f) * 0.2f;
				this.earR_r = this.earR_r * 0.8f + this.cy2_out * (0.04f + this.other_anim_timer * 0.06f) * 0.2f;
				this.legL_r = this.legL_r * 0.8f + this.cy1_out * 0.04f * 0.2f;
				this.legR_r = this.legR_r * 0.8f + this.cy1_out * 0.04f * 0.2f;
				this.earL_sy = this.earL_sy * 0.85f + 0.165f;
				this.earR_sy = this.earR_sy * 0.85f + 0.165f;
				break;
			case BodyAnim.POKE_GIGGLE:
				this.body_oy = this.body_oy * 0.7f + (0.01f - this.cy2_out * 0.05f) * 0.3f;
				this.body_s = this.body_s * 0.7f + (1f + this.cy1_out * 0.01f) * 0.3f;
				this.armL_r = this.armL_r * 0.8f + (0.6f + this.cy2_out * 0.15f) * 0.2f;
				this.armR_r = this.armR_r * 0.8f - (0.6f + this.cy2_out * 0.15f) * 0.2f;
				this.earL_r = this.earL_r * 0.85f + (0.1f + this.cy1_out * 0.03f) * 0.15f;
				this.earR_r = this.earR_r * 0.85f - (0.1f + this.cy1_out * 0.03f) * 0.15f;
				// The leg factors are set directly each frame, not eased.
				this.legR_d = (this.legL_d = 1f - this.cy1_out * 0.005f);
				break;
			case BodyAnim.POKE_GIGGLE2:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.8f + 0.23f);
				this.ec_sx = (this.ec_sy = this.ec_sx * 0.85f + 0.18f);
				this.eb_sx = (this.eb_sy = this.eb_sx * 0.9f + 0.14f);
				jitter = 0.04f * Mathf.Clamp01(this.other_anim_timer);
				this.body_r = this.body_r * 0.8f + UnityEngine.Random.Range(-jitter, jitter);
				this.body_oy = this.body_oy * 0.7f - (0.01f + this.cy2_out * 0.05f) * 0.3f;
				this.body_s = this.body_s * 0.7f + (1.02f + this.cy1_out * 0.02f) * 0.3f;
				this.armL_r = this.armL_r * 0.8f + (0.3f + this.cy2_out * 0.15f) * 0.2f;
				this.armR_r = this.armR_r * 0.8f - (0.3f + this.cy2_out * 0.15f) * 0.2f;
				this.earL_r = this.earL_r * 0.85f + (0.1f + this.cy1_out * 0.03f) * 0.15f;
				this.earR_r = this.earR_r * 0.85f - (0.1f + this.cy1_out * 0.03f) * 0.15f;
				this.legR_d = (this.legL_d = 1f + this.cy1_out * 0.005f);
				this.earL_sy = this.earL_sy * 0.85f + 0.1575f;
				this.earR_sy = this.earR_sy * 0.85f + 0.1575f;
				break;
			// StartAnim puts cy1 at π with a rate of 5π/3 rad/s, so cy1_out stays at or below zero
			// for about 0.6 s. During that time body_oy swings by cy1_out * 3 / def_sz and back
			// while body_s grows from 0.75 toward 1.
			case BodyAnim.STANDO_TELEPORT:
				// Once the phase wraps past 2π, cy1_out turns positive and the timer is zeroed.
				// The animation then ends about 0.6 s in, well before its 1.3 s timer.
				if (this.cy1_out > 0f)
				{
					this.other_anim_timer = 0f;
				}
				else
				{
					this.body_oy = 0f + this.cy1_out * 3f / this.def_sz;
					this.body_s = this.body_s * 0.95f + 0.05f;
					// The eye scales track body_s as the cat grows in.
					this.ew_sx = (this.ew_sy = (this.ec_sx = (this.ec_sy = (this.eb_sx = (this.eb_sy = this.body_s)))));
					this.armL_r = this.armL_r * 0.95f + (0.6f + this.cy2_out * 0.15f) * 0.05f;
					this.armR_r = this.armR_r * 0.95f - (0.6f - this.cy2_out * 0.15f) * 0.05f;
					this.earL_r = 0f + this.cy1_out * 0.03f;
					this.earR_r = -0f - this.cy1_out * 0.03f;
					this.legR_d = (this.legL_d = 1f - this.cy1_out * 0.02f);
				}
				break;
			}
			// Face cases run after the body case, so their values win for fields both touch.
			switch (this.face_anim)
			{
			case FaceAnim.NONE:
				break;
			case FaceAnim.BLINK_BOTH:
				// other_anim_timer counts down from 0.65–0.75. While it is at least 0.35, the eye
				// white shrinks by a factor of 0.7 each frame until it hits texture 16. In the
				// last 0.35 s the code restores texture 23 and eases the height toward 1.
				if (this.other_anim_timer < 0.35f)
				{
					this.tex_eye_white = 23;
					this.ew_sy = this.ew_sy * 0.7f + 0.3f;
					this.ec_sy = (this.eb_sy = (1f + this.ew_sy) * 0.5f);
				}
				else
				{
					if (this.tex_eye_white != 16)
					{
						this.ew_sy = this.ew_sy * 0.7f;
						this.ec_sy = (this.eb_sy = (1f + this.ew_sy) * 0.5f);
					}
					if (this.ew_sy < 0.2f)
					{
						this.ew_sy = this.ew_sx;
						this.ec_sy = (this.eb_sy = 0f);
						this.tex_eye_white = 16;
					}
				}
				break;
			case FaceAnim.SLEEP:
				// The eyes stay squashed for almost all of the 11–12 s and reopen only in the last
				// 0.13 s. Meanwhile the bob and arm droop stand in for the values STAND_DEFAULT
				// skipped.
				if (this.other_anim_timer < 0.13f)
				{
					this.tex_eye_white = 23;
					this.ew_sy = this.ew_sy * 0.8f + 0.2f;
					this.ec_sy = (this.eb_sy = (1f + this.ew_sy) * 0.5f);
				}
				else
				{
					if (this.tex_eye_white != 16)
					{
						this.ew_sy = this.ew_sy * 0.85f;
						this.ec_sy = (this.eb_sy = (1f + this.ew_sy) * 0.5f);
					}
					if (this.ew_sy < 0.2f)
					{
						this.ew_sy = this.ew_sx;
						this.ec_sy = (this.eb_sy = 0f);
						this.tex_eye_white = 16;
					}
					this.body_oy = this.body_oy * 0.85f - (-0.005f + this.cy1_out * 0.007f * 0.15f);
					this.armL_r = this.armL_r * 0.9f + (-0.1f + this.cy1_out * 0.07f) * 0.1f;
					this.armR_r = this.armR_r * 0.9f - (-0.1f + this.cy1_out * 0.07f) * 0.1f;
				}
				break;
			case FaceAnim.QUICK_GLANCE:
				this.ew_sx = (this.ew_sy = this.ew_sx * 0.9f + 0.11000001f);
				this.ec_sx = (this.ec_sy = (this.eb_sx = (this.eb_sy = this.ec_sx * 0.9f + 0.105f)));
				this.glance_dist = this.glance_dist * 0.7f + 0.018000001f;
				this.eye_look = this.glance_dir * (this.glance_dist * this.full_sz);
				break;
			case FaceAnim.EAR_TWITCH:
				this.earL_r = this.earL_r * 0.5f + this.cy2_out * 0.05f;
				this.earR_r = this.earR_r * 0.5f - this.cy2_out * 0.05f;
				this.glance_dist = this.glance_dist * 0.7f + 0.015000001f;
				this.eye_look = this.glance_dir * (this.glance_dist * this.full_sz);
				break;
			}
			// The scheduler runs only while plainly standing, so idle_timer is frozen during any
			// other animation.
			if (this.body_anim == BodyAnim.STAND_DEFAULT && this.face_anim == FaceAnim.NONE)
			{
				this.idle_timer -= RGame.FRAMETIME_ACTUAL;
				if (this.idle_timer <= 0f)
				{
					this.idle_timer = UnityEngine.Random.Range(5f, 8f);
					float roll = UnityEngine.Random.Range(0f, 1f);
					// Avoids near repeats: a roll within 0.13 of the previous one is shifted by
					// 0.3. Example: previous 0.15 and roll 0.2 give 0.5. The first roll is never
					// shifted, because prev_idle_anim starts at −1.
					if (Mathf.Abs(roll - this.prev_idle_anim) < 0.13f)
					{
						roll = (roll + 0.3f) % 1f;
					}
					// GS_RATE redraws the wait from 3–5 s, then weights 10% each for teleport-out,
					// wave and stretch, 20/10/20% for the three dances, and 4% blink, 8% sleep, 4%
					// glance, 4% ear twitch.
					if (this.game.game_state == GameState.GS_RATE)
					{
						this.idle_timer = UnityEngine.Random.Range(3f, 5f);
						if (roll < 0.1f)
						{
							this.StartAnim(BodyAnim.STANDO_TELEPORT_OUT, 5f);
						}
						else if (roll < 0.2f)
						{
							this.StartAnim(BodyAnim.STANDO_IDLE_WAVE, UnityEngine.Random.Range(1.2f, 1.4f));
						}
						else if (roll < 0.3f)
						{
							this.StartAnim(BodyAnim.STANDO_IDLE_STRETCH, UnityEngine.Random.Range(1.2f, 1.4f));
						}
						else if (roll < 0.5f)
						{
							this.StartAnim(BodyAnim.STAND0_IDLE_DANCE1, UnityEngine.Random.Range(8.5f, 9.5f));
							// idle_timer is frozen while the dance plays, so this extra time is
							// waited after the dance ends.
							this.idle_timer += 8f;
						}
						else if (roll < 0.6f)
						{
							this.StartAnim(BodyAnim.STAND0_IDLE_DANCE2, UnityEngine.Random.Range(5.5f, 6.5f));
							this.idle_timer += 5f;
						}
						else if (roll < 0.8f)
						{
							this.StartAnim(BodyAnim.STAND0_IDLE_DANCE3, UnityEngine.Random.Range(8.5f, 9.5f));
							this.idle_timer += 8f;
						}
						else if (roll < 0.84f)
						{
							this.StartFaceAnim(FaceAnim.BLINK_BOTH, UnityEngine.Random.Range(0.65f, 0.75f));
							// A face animation leaves body_anim at STAND_DEFAULT but sets
							// face_anim, so the scheduler also pauses during it; short ones reduce
							// the next wait.
							this.idle_timer -= 1f;
						}
						else if (roll < 0.92f)
						{
							this.StartFaceAnim(FaceAnim.SLEEP, UnityEngine.Random.Range(11f, 12f));
							this.idle_timer += 11f;
						}
						else if (roll < 0.96f)
						{
							this.StartFaceAnim(FaceAnim.QUICK_GLANCE, UnityEngine.Random.Range(1f, 1.2f));
							this.idle_timer -= 1f;
						}
						else
						{
							this.StartFaceAnim(FaceAnim.EAR_TWITCH, UnityEngine.Random.Range(1f, 1.2f));
							this.idle_timer -= 1f;
						}
					}
					else if (roll < 0.1f)
					{
						// Other states: 10% each for teleport-out, wave and stretch, 12/10/12% for
						// the dances, 7% blink, 11% sleep, 8% glance, 10% ear twitch. In
						// GS_UPGRADES the teleport slot does nothing and the cat waits for the
						// next roll.
						if (this.game.game_state != GameState.GS_UPGRADES)
						{
							this.StartAnim(BodyAnim.STANDO_TELEPORT_OUT, 5f);
						}
					}
					else if (roll < 0.2f)
					{
						this.StartAnim(BodyAnim.STANDO_IDLE_WAVE, UnityEngine.Random.Range(1.2f, 1.4f));
					}
					else if (roll < 0.3f)
					{
						this.StartAnim(BodyAnim.STANDO_IDLE_STRETCH, UnityEngine.Random.Range(1.2f, 1.4f));
					}
					else if (roll < 0.42f)
					{
						this.StartAnim(BodyAnim.STAND0_IDLE_DANCE1, UnityEngine.Random.Range(5.5f, 6.5f));
						this.idle_timer += 5f;
					}
					else if (roll < 0.52f)
					{
						this.StartAnim(BodyAnim.STAND0_IDLE_DANCE2, UnityEngine.Random.Range(5.5f, 6.5f));
						this.idle_timer += 5f;
					}
					else if (roll < 0.64f)
					{
						this.StartAnim(BodyAnim.STAND0_IDLE_DANCE3, UnityEngine.Random.Range(5.5f, 6.5f));
						this.idle_timer += 5f;
					}
					else if (roll < 0.71f)
					{
						this.StartFaceAnim(FaceAnim.BLINK_BOTH, UnityEngine.Random.Range(0.65f, 0.75f));
						this.idle_timer -= 2f;
					}
					else if (roll < 0.82f)
					{
						this.StartFaceAnim(FaceAnim.SLEEP, UnityEngine.Random.Range(11f, 12f));
						this.idle_timer += 10f;
					}
					else if (roll < 0.9f)
					{
						this.StartFaceAnim(FaceAnim.QUICK_GLANCE, UnityEngine.Random.Range(1f, 1.2f));
						this.idle_timer -= 1f;
					}
					else
					{
						this.StartFaceAnim(FaceAnim.EAR_TWITCH, UnityEngine.Random.Range(1f, 1.2f));
						this.idle_timer -= 1f;
					}
					// Stores the roll after any shift, for the next repeat check.
					this.prev_idle_anim = roll;
				}
			}
			else
			{
				// Every non-idle state, body or face, uses this one countdown.
				this.other_anim_timer -= RGame.FRAMETIME_ACTUAL;
				if (this.other_anim_timer <= 0f)
				{
					// Teleport animations end by hiding the cat; idle_timer becomes the wait
					// before the hidden branch brings it back.
					if (this.body_anim == BodyAnim.STANDO_TELEPORT_OUT || this.body_anim == BodyAnim.POKE_TELEPORT)
					{
						this.TeleportOutEffects();
						this.teleported_in = false;
						this.idle_timer = UnityEngine.Random.Range(0.8f, 1.8f);
						if (this.game.game_state == GameState.GS_MAIN_MENU)
						{
							// On the main menu a random unlocked cat, possibly this one, is chosen
							// and told to teleport in, which overrides its wait.
							this.game.tutorial_cat = (int)this.game.unlock_manager.RandomUnlockedCat();
							this.game.cat_anim_ui[this.game.tutorial_cat].StartTeleportIn(0.8f, 1.6f);
						}
					}
					else
					{
						// Pokes are re-enabled only here. Face animations also end through this
						// path, because StartAnim clears face_anim.
						this.poke_anim_ok = true;
						this.StartAnim(BodyAnim.STAND_DEFAULT, -1f);
					}
				}
			}
			// Offsets are in units of full_sz: body_ox = 0.01 with full_sz = 200 moves the body 2
			// units.
			this.body_rot = this.body_r;
			this.body_sz = this.body_s * this.full_sz;
			this.body_pos.x = this.def_pos.x + this.body_ox * this.full_sz;
			this.body_pos.y = this.def_pos.y + this.body_oy * this.full_sz;
		}

		/// <summary>
		/// poke_anim_ok is cleared here and set again only when a reaction times out into
		/// STAND_DEFAULT, so pokes during a reaction are ignored.
		/// </summary>
		public void PlayPokeAnim()
		{
			if (this.poke_anim_ok)
			{
				this.game.achieve_manager.AchieveAdd(41);
				this.poke_anim_ok = false;
				float roll = UnityEngine.Random.Range(0f, 1f);
				// Repeat guard like the idle one, with a 0.15 window and a 0.31 shift: previous
				// 0.5 and roll 0.55 give 0.86, which picks POKE_MEOW.
				if (Mathf.Abs(roll - this.prev_poke_anim) < 0.15f)
				{
					roll = (roll + 0.31f) % 1f;
				}
				// 4% instant vanish through POKE_TELEPORT; each other reaction gets 8–10%.
				if (roll < 0.04f)
				{
					this.StartAnim(BodyAnim.POKE_TELEPORT, 0.1f);
				}
				else if (roll < 0.13f)
				{
					this.StartAnim(BodyAnim.POKE_ANGRY, UnityEngine.Random.Range(1.1f, 1.3f));
				}
				else if (roll < 0.21f)
				{
					this.StartAnim(BodyAnim.POKE_SURPRISED, UnityEngine.Random.Range(0.8f, 1f));
				}
				else if (roll < 0.31f)
				{
					this.StartAnim(BodyAnim.POKE_SAD, UnityEngine.Random.Range(1.7f, 1.9f));
				}
				else if (roll < 0.39f)
				{
					this.StartAnim(BodyAnim.POKE_NOT_IMPRESSED, UnityEngine.Random.Range(1.3f, 1.5f));
				}
				else if (roll < 0.47f)
				{
					this.StartAnim(BodyAnim.POKE_TICKLED, UnityEngine.Random.Range(1.3f, 1.5f));
				}
				else if (roll < 0.55f)
				{
					this.StartAnim(BodyAnim.POKE_ANGRY2, UnityEngine.Random.Range(1.3f, 1.4f));
				}
				else if (roll < 0.63f)
				{
					this.StartAnim(BodyAnim.POKE_SURPRISED2, UnityEngine.Random.Range(0.8f, 1f));
				}
				else if (roll < 0.72f)
				{
					this.StartAnim(BodyAnim.POKE_TICKLED2, UnityEngine.Random.Range(0.8f, 1f));
				}
				else if (roll < 0.81f)
				{
					this.StartAnim(BodyAnim.POKE_GIGGLE2, UnityEngine.Random.Range(1.1f, 1.3f));
				}
				else if (roll < 0.9f)
				{
					this.StartAnim(BodyAnim.POKE_MEOW, UnityEngine.Random.Range(1f, 1.1f));
				}
				else
				{
					this.StartAnim(BodyAnim.POKE_GIGGLE, UnityEngine.Random.Range(1.7f, 2f));
				}
				this.prev_poke_anim = roll;
				// Delays the next idle animation but caps the wait at a fresh random bound:
				// idle_timer 4 in GS_RATE becomes min(6, a value from 3–5).
				if (this.game.game_state == GameState.GS_RATE)
				{
					this.idle_timer = Mathf.Min(this.idle_timer + 2f, UnityEngine.Random.Range(3f, 5f));
				}
				else
				{
					this.idle_timer = Mathf.Min(this.idle_timer + 2.5f, UnityEngine.Random.Range(5f, 9f));
				}
			}
		}

		/// <summary>
		/// Switches the body animation, clears any face animation and sets the shared timer. −1
		/// suits STAND_DEFAULT, whose timer is not counted down. Each case sets oscillator rates,
		/// mouth and eye-white texture indices, and for reactions a cue pitched by type. Rates
		/// divided by def_sz slow as it grows: 4–5.5 with def_sz 2 gives 2–2.75 rad/s.
		/// </summary>
		public void StartAnim(BodyAnim new_anim, float timer = -1f)
		{
			this.body_anim = new_anim;
			this.face_anim = FaceAnim.NONE;
			this.other_anim_timer = timer;
			switch (this.body_anim)
			{
			case BodyAnim.STAND_DEFAULT:
				this.cy1_rate = UnityEngine.Random.Range(4f, 5.5f) / this.def_sz;
				// Keeps the mouth index if it is below 3, otherwise draws 0, 1 or 2, because
				// integer Random.Range excludes the upper bound.
				this.tex_mouth = ((this.tex_mouth < 3) ? this.tex_mouth : UnityEngine.Random.Range(0, 3));
				this.tex_eye_white = 23;
				break;
			case BodyAnim.STANDO_TELEPORT_OUT:
				this.poke_anim_ok = false;
				// Lets the fuse cue start once during this teleport-out; pokes stay blocked until
				// it ends.
				this.teleport_fuse = false;
				this.cy1_rate = UnityEngine.Random.Range(5.5f, 6.5f) / this.def_sz;
				this.tex_mouth = ((this.tex_mouth < 3) ? this.tex_mouth : UnityEngine.Random.Range(0, 3));
				this.tex_eye_white = 23;
				break;
			case BodyAnim.STANDO_IDLE_WAVE:
				this.cy1_rate = UnityEngine.Random.Range(4f, 5.5f) / this.def_sz;
				this.cy2_rate = UnityEngine.Random.Range(20f, 25f);
				this.tex_mouth = ((this.tex_mouth < 3) ? this.tex_mouth : UnityEngine.Random.Range(0, 3));
				this.tex_eye_white = 23;
				break;
			case BodyAnim.STAND0_IDLE_DANCE1:
				this.cy1_rate = UnityEngine.Random.Range(10f, 11f);
				// cy2 at half the rate of cy1 gives a slower second sway locked to the first.
				this.cy2_rate = this.cy1_rate * 0.5f;
				this.tex_mouth = UnityEngine.Random.Range(3, 6);
				this.tex_eye_white = 23;
				break;
			case BodyAnim.STAND0_IDLE_DANCE2:
				this.cy1_rate = UnityEngine.Random.Range(9f, 10f);
				this.cy2_rate = this.cy1_rate * 0.5f;
				this.tex_mouth = UnityEngine.Random.Range(2, 4);
				this.tex_eye_white = 23;
				break;
			case BodyAnim.STAND0_IDLE_DANCE3:
				this.cy1_rate = UnityEngine.Random.Range(15f, 16f);
				this.cy2_rate = this.cy1_rate * 0.3333f;
				this.tex_mouth = ((this.tex_mouth < 3) ? this.tex_mouth : UnityEngine.Random.Range(0, 3));
				this.tex_eye_white = 23;
				break;
			case BodyAnim.POKE_TELEPORT:
				this.tex_mouth = UnityEngine.Random.Range(2, 4);
				// This is the eye state that blink and sleep end in: ec and eb zeroed with
				// eye-white texture 16.
				this.ec_sy = (this.eb_sy = 0f);
				this.tex_eye_white = 16;
				break;
			case BodyAnim.POKE_ANGRY2:
				this.cy1_rate = UnityEngine.Random.Range(4f, 5.5f) / this.def_sz;
				this.tex_mouth = UnityEngine.Random.Range(5, 7);
				this.tex_eye_white = 20;
				this.game.audio.PlayCueCatUI(91, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_ANGRY:
				this.cy1_rate = UnityEngine.Random.Range(4f, 5.5f) / this.def_sz;
				this.tex_mouth = UnityEngine.Random.Range(7, 10);
				this.tex_eye_white = 18;
				this.game.audio.PlayCueCatUI(91, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_SURPRISED2:
				this.cy1_rate = UnityEngine.Random.Range(4f, 5.5f) / this.def_sz;
				this.tex_mouth = UnityEngine.Random.Range(3, 7);
				this.tex_eye_white = 21;
				this.game.audio.PlayCueCatUI(97, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_SURPRISED:
				this.cy1_rate = UnityEngine.Random.Range(4f, 5.5f) / this.def_sz;
				this.tex_mouth = UnityEngine.Random.Range(3, 6);
				this.tex_eye_white = 23;
				this.game.audio.PlayCueCatUI(97, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_MEOW:
				this.cy1_rate = UnityEngine.Random.Range(3f, 3.5f) / this.def_sz;
				this.tex_mouth = UnityEngine.Random.Range(2, 4);
				this.ec_sy = (this.eb_sy = 0f);
				this.tex_eye_white = 16;
				this.game.audio.PlayCueCatUI(83, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_SAD:
				this.cy1_rate = UnityEngine.Random.Range(4f, 5.5f) / this.def_sz;
				this.tex_mouth = UnityEngine.Random.Range(8, 10);
				this.tex_eye_white = 23;
				this.glance_dist = 0f;
				// Direction (0, −1) for the eased look in the POKE_SAD case.
				this.glance_dir.x = 0f;
				this.glance_dir.y = -1f;
				this.game.audio.PlayCueCatUI(83, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_NOT_IMPRESSED:
				this.cy1_rate = UnityEngine.Random.Range(4f, 5.5f) / this.def_sz;
				this.tex_mouth = UnityEngine.Random.Range(5, 8);
				this.tex_eye_white = 23;
				this.glance_dist = 0f;
				// The glance aims to a random side (x ±0.6), with y between 0.4 and 0.8.
				this.glance_dir.x = ((UnityEngine.Random.Range(0f, 1f) > 0.5f) ? 0.6f : -0.6f);
				this.glance_dir.y = UnityEngine.Random.Range(0.4f, 0.8f);
				this.game.audio.PlayCueCatUI(83, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_TICKLED2:
				this.cy1_rate = UnityEngine.Random.Range(35f, 40f);
				this.cy2_rate = UnityEngine.Random.Range(55f, 60f);
				this.tex_mouth = ((this.tex_mouth < 3) ? this.tex_mouth : UnityEngine.Random.Range(0, 3));
				this.tex_eye_white = 21;
				this.game.audio.PlayCueCatUI(86, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_TICKLED:
				this.cy1_rate = UnityEngine.Random.Range(7f, 8f);
				this.cy2_rate = UnityEngine.Random.Range(25f, 30f);
				this.tex_mouth = ((this.tex_mouth < 3) ? this.tex_mouth : UnityEngine.Random.Range(0, 2));
				this.tex_eye_white = 22;
				this.game.audio.PlayCueCatUI(86, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_GIGGLE2:
				this.cy2_rate = UnityEngine.Random.Range(30f, 35f);
				this.cy1_rate = UnityEngine.Random.Range(10f, 12f);
				this.tex_eye_white = 23;
				this.tex_mouth = 0;
				this.game.audio.PlayCueCatUI(89, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.POKE_GIGGLE:
				this.cy2_rate = UnityEngine.Random.Range(20f, 30f);
				this.cy1_rate = UnityEngine.Random.Range(7f, 8f);
				this.ec_sy = (this.eb_sy = 0f);
				this.tex_eye_white = 17;
				this.tex_mouth = 0;
				this.game.audio.PlayCueCatUI(89, this.game.k_general_pitch[(int)this.type], this.sound_x, 1f, false);
				break;
			case BodyAnim.STANDO_TELEPORT:
				// Blocks pokes during the appear animation.
				this.poke_anim_ok = false;
				// Phase π with rate 5π/3 rad/s; the STANDO_TELEPORT case in ProcessAnim explains
				// the 0.6 s timing.
				this.cy1_rate = 5.2359877f;
				this.cy1 = 3.14159274f;
				this.cy1_out = 0f;
				this.ResetBody();
				this.ResetFace();
				this.body_s = 0.75f;
				this.ew_sx = (this.ew_sy = (this.ec_sx = (this.ec_sy = (this.eb_sx = (this.eb_sy = this.body_s)))));
				// Recomputes the output fields now, so body_pos, body_sz and body_rot match the
				// reset pose before the next ProcessAnim.
				this.body_rot = this.body_r;
				this.body_sz = this.body_s * this.full_sz;
				this.body_pos.x = this.def_pos.x + this.body_ox * this.full_sz;
				this.body_pos.y = this.def_pos.y + this.body_oy * this.full_sz;
				this.tex_mouth = ((this.tex_mouth < 3) ? this.tex_mouth : UnityEngine.Random.Range(0, 3));
				break;
			}
		}

		/// <summary>
		/// Layers a face animation over the current body animation without changing body_anim. It
		/// reuses other_anim_timer, so it replaces any body countdown in progress.
		/// </summary>
		public void StartFaceAnim(FaceAnim new_anim, float timer)
		{
			this.face_anim = new_anim;
			this.other_anim_timer = timer;
			switch (this.face_anim)
			{
			case FaceAnim.NONE:
				break;
			case FaceAnim.BLINK_BOTH:
				this.tex_eye_white = 23;
				break;
			case FaceAnim.SLEEP:
				this.tex_eye_white = 23;
				// Slows the breathing for sleep; StartAnim(STAND_DEFAULT) redraws cy1_rate when
				// sleep ends.
				this.cy1_rate *= 0.7f;
				// Moves the mouth index up one, capped at 4.
				this.tex_mouth = Mathf.Min(this.tex_mouth + 1, 4);
				break;
			case FaceAnim.QUICK_GLANCE:
				// A random direction; glance_dist then eases to 0.018 / 0.3 = 0.06.
				this.glance_dir = this.game.RandomUnitVector();
				this.glance_dist = 0f;
				break;
			case FaceAnim.EAR_TWITCH:
				this.cy2_rate = UnityEngine.Random.Range(25f, 30f);
				this.glance_dist = 0f;
				this.glance_dir.x = 0f;
				this.glance_dir.y = -1f;
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Gate for PlayPokeAnim. It starts false, so pokes do nothing until the first animation
		/// times out into STAND_DEFAULT.
		/// </summary>
		public bool poke_anim_ok;

		/// <summary>
		/// Oscillator speeds in radians per second. cy1 and cy2 are phases in [0, 2π); cy1_out and
		/// cy2_out hold their sines for the current frame.
		/// </summary>
		public float cy1_rate;

		public float cy1;

		public float cy1_out;

		public float cy2_rate;

		public float cy2;

		public float cy2_out;

		/// <summary>
		/// Used as the hidden wait before appearing and as the standing wait before the next idle
		/// animation; frozen otherwise.
		/// </summary>
		public float idle_timer = 99f;

		/// <summary>
		/// Animated body angle; body_rot is its output copy, set at the end of ProcessAnim.
		/// </summary>
		public float body_r;

		public float body_rot;

		/// <summary>
		/// Body offsets from def_pos, in units of full_sz.
		/// </summary>
		public float body_ox;

		public float body_oy;

		/// <summary>
		/// Scale factor near 1; body_sz = body_s * full_sz is the output size.
		/// </summary>
		public float body_s;

		public float body_sz;

		/// <summary>
		/// Set only in Reset. It divides cycle rates and the teleport dip, so at 0 those become
		/// infinite.
		/// </summary>
		public float def_sz;

		public float full_sz;

		public Vector2 def_pos;

		public Vector2 body_pos;

		/// <summary>
		/// Limb and ear angles, eased toward 0 or small per-animation targets.
		/// </summary>
		public float armL_r;

		public float armR_r;

		public float legL_r;

		public float legR_r;

		public float earL_r;

		public float earR_r;

		/// <summary>
		/// The sy and d factors start at 1 in ResetBody; of these, only the ear sy and leg d values
		/// are animated here.
		/// </summary>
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

		/// <summary>
		/// Shrinks during teleport-out; ResetBody restores it to 1.
		/// </summary>
		public float tail_len = 1f;

		/// <summary>
		/// Eye offset set to glance_dir * glance_dist * full_sz while glancing; STAND_DEFAULT
		/// otherwise shrinks it by 0.8 each frame.
		/// </summary>
		public Vector2 eye_look;

		public Vector2 glance_dir;

		public float glance_dist;

		/// <summary>
		/// Scales for the three eye layers ew, ec and eb. The x and y values differ only where a
		/// case sets them separately.
		/// </summary>
		public float ew_sx;

		public float ew_sy;

		public float ec_sx;

		public float ec_sy;

		public float eb_sx;

		public float eb_sy;

		/// <summary>
		/// Texture indices, set from fixed constants and small random ranges in StartAnim,
		/// StartFaceAnim, ResetFace and the eye-closing steps.
		/// </summary>
		public int tex_eye_white;

		public int tex_mouth;

		/// <summary>
		/// Last accepted rolls; −1 disables the repeat check on the first roll.
		/// </summary>
		public float prev_poke_anim = -1f;

		public float prev_idle_anim = -1f;

		public BodyAnim body_anim;

		public FaceAnim face_anim;

		/// <summary>
		/// Seconds left in the current body or face animation.
		/// </summary>
		public float other_anim_timer;

		/// <summary>
		/// False while hidden; ProcessAnim then only counts down idle_timer.
		/// </summary>
		public bool teleported_in;

		public bool teleport_fuse;

		/// <summary>
		/// Set only in the last 2 s of teleport-out and cleared by ResetBody.
		/// </summary>
		public float shaking;

		public float shaking_flash;

		/// <summary>
		/// Position argument for every sound cue; SetBody copies it from body_pos.x.
		/// </summary>
		public float sound_x;

		public RGame game;

		public CatType type;

		/// <summary>
		/// Particle multipliers for the teleport effects, indexed by (int)type. The table has nine
		/// entries, so a type value of 9 or more throws IndexOutOfRangeException.
		/// </summary>
		public float[] exp_effect_type = new float[]
		{
			1.9f,
			1.55f,
			1.2f,
			1.3f,
			1.15f,
			1f,
			0.9f,
			1f,
			1.2f
		};

		/// <summary>
		/// Handle returned by the looping fuse cue and passed to StopSound when the cat vanishes.
		/// </summary>
		public int fuse_index;

		/// <summary>
		/// Streak size argument for the spark burst in TeleportOutEffects.
		/// </summary>
		private Vector2 streak = new Vector2(2.5f, 25f);

		private Vector2 grow = new Vector2(-0.003f, -0.005f);
	}
}
