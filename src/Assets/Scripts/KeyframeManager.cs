/*
 * Holds up to five editable camera keyframes and plays them back as a camera path. ResetTimeLine
 * must run before Update: it records the clamped start view, lays keyframes end to end in
 * total_time and builds play_scale for the current screen. Update advances cur_time and
 * interpolates cur_pos and cur_scale toward the next enabled keyframe or back to the start.
 * EndAnim restores the start view and sets camera_limiting.
 */
using UnityEngine;

namespace Ralvelia
{
public class KeyframeManager
{
	public Vector2[] pos = new Vector2[MAX_KEYFRAMES];
	public float[] scale = new float[MAX_KEYFRAMES];
	public KeyframeFade[] fade = new KeyframeFade[MAX_KEYFRAMES];
	public bool[] enabled = new bool[MAX_KEYFRAMES];
	public float[] time  = new float[MAX_KEYFRAMES];
	public float[] total_time  = new float[MAX_KEYFRAMES];
	private float[] play_scale = new float[MAX_KEYFRAMES];

	public float cur_time; // seconds
	
	public Vector2 start_pos;
	public float start_scale;
	public Vector2 cur_pos;
	public float cur_scale;
	public bool camera_limiting;
	public bool done;
	
	public RGame game;

	public const int MAX_KEYFRAMES = 5;
	public const float INC = 0.5f;
	public const float INC_INV = 2f;
	public const float MIN = 0.25f;
	public const float MAX = 5f;

	public KeyframeManager(RGame g)
	{
		game = g;
		ResetData();
	}

	public void ResetData()
	{
		cur_time = 0f;
		done = false;
		for (int i = 0; i < MAX_KEYFRAMES; ++i)
		{
			enabled[i] = false;
			pos[i] = Vector2.zero;
			scale[i] = 1f;
			fade[i] = KeyframeFade.LINEAR;
			time[i] = 2.5f;
		}
	}
	
	public void SetEditKeyframeCamera(int idx, Vector2 p, float s)
	{
		if (idx >= 0 && idx < MAX_KEYFRAMES)
		{
			pos[idx] = p;
			// The scale is stored divided by PlatformScale and multiplied back in ResetTimeLine.
			// Example: s = 2 on a wide screen is stored as about 1.5 and replays as 2 there, or
			// about 1.69 on a default screen.
			scale[idx] = s / PlatformScale();
			enabled[idx] = true;
		}
	}	
	
	public float PlatformScale()
	{
		if (UnityManager.screen_narrow)
		{
			return 1f;
		}
		else if (UnityManager.screen_wide)
		{
			return 1.33333f;
		}
		else
		{
			return 1.125f;
		}
	}
	
	public void ToggleEnable(int idx)
	{
		if (idx >= 0 && idx < MAX_KEYFRAMES)
		{
			enabled[idx] = !enabled[idx];
		}
	}
	
	public void CycleFade(int idx)
	{
		if (idx >= 0 && idx < MAX_KEYFRAMES)
		{
			fade[idx] = (KeyframeFade)(((int)fade[idx] + 1) % (int)KeyframeFade.NUM_KEYFRAME_FADES);
		}
	}
	
	public void TimeIncrease(int idx)
	{
		if (idx >= 0 && idx < MAX_KEYFRAMES)
		{
			// Snaps to the 0.5 grid, then steps up. Example: 2.5 gives int(5.01) = 5, then 6 × 0.5
			// = 3.0; 2.3 gives 4, then 2.5. The 0.01 stops float error from losing a step.
			time[idx] = INC * ((int)(time[idx]*INC_INV + 0.01f) + 1);
			time[idx] = Mathf.Min(MAX, time[idx]);
		}
	}
	
	public void TimeDecrease(int idx)
	{
		if (idx >= 0 && idx < MAX_KEYFRAMES)
		{
			time[idx] = INC * ((int)(time[idx]*INC_INV + 0.01f) - 1);
			// Example: 0.5 gives int(1.01) − 1 = 0, so 0, which is then raised to MIN 0.25.
			time[idx] = Mathf.Max(MIN, time[idx]);
		}
	}	

	public void ResetTimeLine(Vector2 p, float scl)
	{
		SetStart(p, scl);
		done = false;
		cur_time = 0f;
		camera_limiting = false;
		
		float total_time_c = 0f;
		// total_time is each slot's start in seconds, disabled slots included. With the default
		// 2.5 s times this gives 0, 2.5, 5, 7.5 and 10.
		for (int i = 0; i < MAX_KEYFRAMES; ++i)
		{
			total_time[i] = total_time_c;
			total_time_c += time[i];
			play_scale[i] = scale[i] * PlatformScale();
		}
		
		if (enabled[0])
		{
			cur_pos = pos[0];
			cur_scale = play_scale[0];
		}
	}
	
	public void SetStart(Vector2 p, float scl)
	{
		start_pos = p;
		start_scale = scl * PlatformScale();
		game.camera.LimitTheoreticalCamera(ref start_pos, ref start_scale);
	}

	public void Update()
	{
		cur_time += RGame.FRAMETIME_ACTUAL;

		int prev_frame = GetPrevFrame(cur_time);
		if (prev_frame >= MAX_KEYFRAMES)
		{
			EndAnim();
			return;
		}

		int next_frame = prev_frame + 1;
		// A disabled next slot ends the path, so this segment heads back to start_pos and
		// start_scale.
		if (next_frame < MAX_KEYFRAMES && !enabled[next_frame])
		{
			next_frame = MAX_KEYFRAMES; // Next is start 
		}
		
		// Example: slots 0 and 1 enabled at 2.5 s each and cur_time 3 give prev_frame 1 and rel =
		// (3 − 2.5)/2.5 = 0.2.
		float rel = (cur_time - total_time[prev_frame]) / time[prev_frame];
		Vector2 p2 = (next_frame < MAX_KEYFRAMES) ? pos[next_frame] : start_pos;
		float s2 = (next_frame < MAX_KEYFRAMES) ? play_scale[next_frame] : start_scale;
		cur_pos.x = Interp(fade[prev_frame], pos[prev_frame].x, p2.x, rel);
		cur_pos.y = Interp(fade[prev_frame], pos[prev_frame].y, p2.y, rel);
		cur_scale  = Interp(fade[prev_frame], play_scale[prev_frame], s2, rel);
	}
	
	public void EndAnim()
	{
		cur_pos = start_pos;
		cur_scale = start_scale;
		done = true;
		camera_limiting = true;
	}

	public float Interp(KeyframeFade kf, float f1, float f2, float rel)
	{
		switch (kf)
		{
			case KeyframeFade.FADE_BOTH:
				return Mathfx.Hermite(f1, f2, rel);
			case KeyframeFade.FADE_NEXT:
				return Mathfx.Sinerp(f1, f2, rel);
			case KeyframeFade.FADE_THIS:
				return Mathfx.Coserp(f1, f2, rel);
		}
		return Mathfx.Lerp(f1, f2, rel);
	}
	
	/// <summary>
	/// Returns the first enabled slot whose end time lies after t, or MAX_KEYFRAMES when there is
	/// none, which makes Update call EndAnim.
	/// </summary>
	public int GetPrevFrame(float t)
	{
		for (int i = 0; i < MAX_KEYFRAMES; ++i)
		{
			if (enabled[i] && (total_time[i] + time[i]) > t)
			{
				return i;
			}
		}
		
		return MAX_KEYFRAMES;
	}


}
}
