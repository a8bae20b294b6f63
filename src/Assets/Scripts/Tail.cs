/*
 * Animates a five-point tail held as direction vectors, meant to be advanced once per frame
 * through ProcessTail. Each call eases an offset away from tail_dir and drags each segment toward
 * its predecessor. Segment 0 is then set from the softened offset's angle turned by pi, plus a
 * cosine wiggle. The non-kitten path wraps the wiggle phase and re-rolls wiggle speed and
 * amplitude through ResetTailWiggle.
 */
using System;
using UnityEngine;

namespace Ralvelia {
	public class Tail {
		public UnityEngine.Vector2[] tail_pos = new UnityEngine.Vector2[TAIL_SEGMENTS];
		public float tail_angle_pulse, tail_angle_wiggle, tail_angle_secondary;
		public float tail_angle_wiggle_multiplier = 0.65f;
		public float tail_angle_wiggle_m_goal = 0.65f;
		public float tail_angle_offset;
		public UnityEngine.Vector2 tail_offset;
		public UnityEngine.Vector2 tail_offset_soften = UnityEngine.Vector2.zero;
		public float tail_wiggle_speed = 4f;
		/// <summary>
		/// Each new/old pair sums to 1 (0.08 + 0.92, 0.03 + 0.97), so every blend is a weighted
		/// average that moves 8% or 3% of the way toward its target per call.
		/// </summary>
		public float tail_stiff_new = 0.08f;
		public float tail_stiff_old = 0.92f;
		public float tail_stiff_offset_new = 0.03f;
		public float tail_stiff_offset_old = 0.97f;
		public UnityEngine.Vector2 tail_tip = UnityEngine.Vector2.zero;
		public float TAIL_OFFSET  = 0.8f;
		public const int TAIL_SEGMENTS = 5;

		public RGame game;

		public Tail(RGame g)
		{
			game = g;
		}

		public void ProcessTail(UnityEngine.Vector2 tail_dir, bool fast, bool kitten = false)
		{
			UnityEngine.Vector2 vector;
			if ((tail_dir != UnityEngine.Vector2.zero))
			{
				vector = tail_dir;
				// Directions shorter than 1 are normalised, while longer ones keep their length
				// and push the offset harder. A zero direction skips the whole block.
				if ((tail_dir.sqrMagnitude < 1f))
				{
					vector.Normalize();
				}
				// Subtracting leans the offset away from tail_dir. It is normalised before
				// blending into tail_offset_soften, then scaled to length TAIL_OFFSET (0.8) for
				// the next call's blend.
				tail_offset.x = (((tail_offset.x * tail_stiff_offset_old) - (vector.x * tail_stiff_offset_new)));
				tail_offset.y = (((tail_offset.y * tail_stiff_offset_old) - (vector.y * tail_stiff_offset_new)));
				tail_offset.Normalize();
				tail_offset_soften.x = (((tail_offset_soften.x * tail_stiff_old) + (tail_offset.x * tail_stiff_new)));
				tail_offset_soften.y = (((tail_offset_soften.y * tail_stiff_old) + (tail_offset.y * tail_stiff_new)));
				tail_offset = (tail_offset * TAIL_OFFSET);
			}
			// Running from the last segment down lets each segment read its predecessor's previous
			// value before that value is overwritten. Segment 0 is written afterwards.
			for (int i = (TAIL_SEGMENTS - 1);i > 0; i--)
			 {
				tail_pos[i].x = (((tail_pos[(i - 1)].x * tail_stiff_new) + (tail_pos[i].x * tail_stiff_old)));
				tail_pos[i].y = (((tail_pos[(i - 1)].y * tail_stiff_new) + (tail_pos[i].y * tail_stiff_old)));
			 }
			if (kitten) {
				// fast doubles the phase speed. This branch never wraps tail_angle_pulse, so the
				// phase keeps growing.
				tail_angle_pulse = ((tail_angle_pulse + (RGame.FRAMETIME_ACTUAL * (fast ? ((tail_wiggle_speed * 2f)) : tail_wiggle_speed))));
				tail_angle_wiggle = ((((float)(Math.Cos(tail_angle_pulse)) * tail_angle_wiggle_multiplier)));
				// Adding pi points the tail opposite the softened offset.
				tail_angle_offset = ((game.VectorToAngle(tail_offset_soften) + 3.1415927f));
				tail_pos[0] = game.AngleToVector(((tail_angle_offset + tail_angle_wiggle)));
			} else {
				float prev_wiggle = tail_angle_pulse;
				tail_angle_pulse = ((tail_angle_pulse + (RGame.FRAMETIME_ACTUAL * tail_wiggle_speed)));
				// The phase wraps at 2π. Combined with the π crossing below, new speed and
				// amplitude are rolled twice per cycle, at the cosine's extremes.
				if ((tail_angle_pulse >= 6.2831855f))
				 {
					tail_angle_pulse -= 6.2831855f;
					ResetTailWiggle(fast);
				 }
				else if ((tail_angle_pulse >= 3.1415927f && prev_wiggle < 3.1415927f))
				 {
					ResetTailWiggle(fast);
				 }
				// The amplitude eases 3% toward its goal per call, so a new goal fades in
				// gradually.
				tail_angle_wiggle_multiplier = ((tail_angle_wiggle_multiplier * 0.97f) + (tail_angle_wiggle_m_goal * 0.03f));
				tail_angle_wiggle = (((float)(Math.Cos(tail_angle_pulse)) * tail_angle_wiggle_multiplier));
				tail_angle_offset = ((game.VectorToAngle(tail_offset_soften) + 3.1415927f));
				// Only this branch adds tail_angle_secondary; ProcessTail never sets it.
				tail_pos[0] = game.AngleToVector(((tail_angle_offset + tail_angle_wiggle + tail_angle_secondary)));
			}
		}

		/// <summary>
		/// Fast ranges are higher: speed 4 to 6 and amplitude 0.5 to 0.95, against 1.5 to 3.5 and
		/// 0.3 to 0.7.
		/// </summary>
		public void ResetTailWiggle(bool fast)
		{
			if (fast)
			 {
				tail_wiggle_speed = UnityEngine.Random.Range(4f, 6f);
				tail_angle_wiggle_m_goal = UnityEngine.Random.Range(0.5f, 0.95f);
			 }
			else
			 {
				tail_wiggle_speed = UnityEngine.Random.Range(1.5f, 3.5f);
				tail_angle_wiggle_m_goal = UnityEngine.Random.Range(0.3f, 0.7f);
			 }
		}
	}
}
