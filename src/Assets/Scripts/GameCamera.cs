/*
 * Tracks the gameplay camera's centre, zoom scale and a summed shake offset, and keeps the view
 * inside a rectangular level area. Each Update sums the active shakes, clamps centre and scale
 * against the real_* bounds, then sends the shaken centre to the camera script and the unshaken
 * centre to audio. UpdateCameraBorders turns screen_center and scale into the screen_tl/screen_br
 * corners that every clamp test reads, so it must run after any change to either.
 * LimitTheoreticalCamera runs the same clamp on a caller's view and then restores the live state.
 */
using UnityEngine;

namespace Ralvelia
{
public class GameCamera
{
	private const float DEFAULT_STRENGTH = 1f;
	public const int MAX_ACTIVE_SHAKES = 10;
	/// <summary>
	/// Ring-buffer write index for PlayShake; it wraps after slot 9, so the eleventh shake
	/// overwrites slot 0 whether or not that shake is still active.
	/// </summary>
	public int next_shake;
	
	public CameraShakeType[] shake_type;
	public float[] shake_time;
	public float[] shake_strength;
	public bool[] shake_active;
	
	/// <summary>
	/// One row per CameraShakeType value, read by GetCameraShakeStrength as (time, strength) pairs
	/// in rising time, with a negative time ending the row. Row 0 reads as strength 1 at time 0,
	/// 0.2 at 0.1 and 0 at 0.2, then the -1 terminator.
	/// </summary>
	public float[,] camera_shake = new float[,] {
		{0f,1f,0.1f,0.2f,0.2f,0f,-1f,0f,-1f}, //0
		{0f,1f,0.2f,0.2f,0.4f,0f,-1f,0f,-1f}, //1
		{0f,1f,0.3f,0.2f,0.6f,0f,-1f,0f,-1f}, //2
		{0f,1f,0.4f,0.2f,0.8f,0f,-1f,0f,-1f}, //3
		
		{0f,1f,0.1f,0.6f,0.2f,0f,-1f,0f,-1f}, //4
		{0f,1f,0.2f,0.6f,0.4f,0f,-1f,0f,-1f}, //5
		{0f,1f,0.3f,0.6f,0.6f,0f,-1f,0f,-1f}, //6
		{0f,1f,0.4f,0.6f,0.8f,0f,-1f,0f,-1f}, //7

		{0f,1f,0.1f,0.4f,0.2f,0f,-1f,0f,-1f}, //8
		{0f,1f,0.2f,0.4f,0.4f,0f,-1f,0f,-1f}, //9
		{0f,1f,0.3f,0.4f,0.6f,0f,-1f,0f,-1f}, //10
		{0f,1f,0.4f,0.4f,0.8f,0f,-1f,0f,-1f}, //11

		{0f,1f,0.1f,0.4f,0.2f,0f,-1f,0f,-1f}, //12
		{0f,1f,0.2f,0.4f,0.4f,0f,-1f,0f,-1f}, //13
		{0f,1f,0.3f,0.4f,0.6f,0f,-1f,0f,-1f}, //14
		{0f,1f,0.4f,0.4f,0.8f,0f,-1f,0f,-1f}, //15
	};

	/// <summary>
	/// Top is the smaller y, matching screen_tl.y being centre minus the half height. The clamps
	/// read the real_* copies that RealLimits builds from these.
	/// </summary>
	public float limit_top = -60f;
	public float limit_bottom = 60f;
	public float limit_left = -100f;
	public float limit_right = 100f;
	
	public float real_top = -60f;
	public float real_bottom = 60f;
	public float real_left = -100f;
	public float real_right = 100f;
	
	/// <summary>
	/// A larger scale shows less of the level. The fit loops raise limit_zoom_out, and nothing in
	/// this class lowers it again.
	/// </summary>
	public float limit_zoom_in = 1.55f;
	public float limit_zoom_out = 0.3f;
	
	/// <summary>
	/// Half height and half width at scale 1; width/height is 1.5 here, 1.775 for the i5 pair and
	/// about 1.333 for the 43 pair.
	/// </summary>
	public const float SH = 32f;
	public const float SW = 48f;
	
	public const float SHi5 = 32f;
	public const float SWi5 = 56.8f;

	public const float SH43 = 32f;
	public const float SW43 = 42.66656f;
	
	public const float IPAD_LIMIT_BUFFER = 2f;
	public const float IPHONE5_LIMIT_BUFFER = 4f;

	public Vector2 screen_tl = Vector2.zero;
	public Vector2 screen_br = Vector2.zero;

	public Vector2 shake;

	public Vector2 screen_center;
	private Vector2 v = Vector2.zero;
	public float scale;
	public RGame game;
	
	public GameCamera(RGame g)
	{
		game = g;
		shake_type = new CameraShakeType[MAX_ACTIVE_SHAKES];
		shake_strength = new float[MAX_ACTIVE_SHAKES];
		shake_time = new float[MAX_ACTIVE_SHAKES];
		shake_active = new bool[MAX_ACTIVE_SHAKES];
		
		next_shake = 0;
		scale = 1f;
	}
	
	public void InitializeCamera(Vector2 sc, float s)
	{
		screen_center = sc;
	}
	
	/// <summary>
	/// Shakes and the clamped centre must be computed before they are sent out.
	/// </summary>
	public void Update()
	{
		CalculateShakes();
		CalculateCenter();

		game.game_manager.camera_script.UpdateCamera(screen_center + shake, scale);
	
		game.audio.UpdateCamera(screen_center);
	}
	
	/// <summary>
	/// Starts from limit_* each time so buffers never stack. Example: on a narrow screen, top -60
	/// and bottom 60 become -62 and 62, while left and right stay at ±100.
	/// </summary>
	public void RealLimits()
	{
		real_top = limit_top;
		real_bottom = limit_bottom;
		real_left = limit_left;
		real_right = limit_right;
		
		if (UnityManager.screen_narrow)
		{
			real_top -= IPAD_LIMIT_BUFFER;
			real_bottom += IPAD_LIMIT_BUFFER;
		}
		else if (UnityManager.screen_wide)
		{
			real_left -= IPHONE5_LIMIT_BUFFER;
			real_right += IPHONE5_LIMIT_BUFFER;
		}
	}
	
	/// <summary>
	/// Only acts in gameplay. Per axis, it either zooms in until the view fits inside the bounds or
	/// measures how far one edge pokes out. Shifts are applied only while
	/// keyframe_manager.camera_limiting is set.
	/// </summary>
	public void CalculateCenter()
	{
		// CAMERA CENTER CLAMP
		if (game.game_state == GameState.GS_GAMEPLAY)
		{
			scale = Mathf.Clamp(scale, limit_zoom_out, limit_zoom_in);

			UpdateCameraBorders();
			float shift_x = 0f;
			float shift_y = 0f;

			// Example: at the default aspect and scale 0.3, the half width is 48/0.3 = 160, so the
			// width of 320 exceeds the 200 between ±100. The loop multiplies scale by 1.0025 until
			// 96/scale ≤ 200 (scale ≥ 0.48), and limit_zoom_out keeps that value.
			if (screen_br.x - screen_tl.x > real_right - real_left) // too wide
			{
				float old_center_x = screen_center.x;
				screen_center.x = (real_left + real_right) * 0.5f;
				shift_x = old_center_x - screen_center.x;
				screen_center.x += shift_x;
				do
				{
					limit_zoom_out = scale * 1.0025f;
					scale = limit_zoom_out;
					UpdateCameraBorders();
				} while (screen_br.x - screen_tl.x > real_right - real_left);
			}
			else if (screen_tl.x < real_left)
			{
				// The shift is negative when the left edge is out, so subtracting it later moves
				// the centre right by exactly the overshoot.
				shift_x = screen_tl.x - real_left;
			} 
			else if (screen_br.x > real_right)
			{
				shift_x = screen_br.x - real_right;
			}
			
			if (screen_br.y - screen_tl.y > real_bottom - real_top) // too high
			{
				float old_center_y = screen_center.y;
				screen_center.y = (real_top + real_bottom) * 0.5f;
				shift_y = old_center_y - screen_center.y;
				screen_center.y += shift_y;
				do
				{
					limit_zoom_out = scale * 1.0025f;
					scale = limit_zoom_out;
					UpdateCameraBorders();
				} while (screen_br.y - screen_tl.y > real_bottom - real_top);
			}
			else if (screen_tl.y < real_top)
			{
				shift_y = screen_tl.y - real_top;
			} 
			else if (screen_br.y > real_bottom)
			{
				shift_y = screen_br.y - real_bottom;
			}
			
			// Copied before the shift below, so mouse_blast_level keeps the unshifted position.
			game.mouse_blast_level = game.mouse_position_level;

			// If shifted...
			if (game.keyframe_manager.camera_limiting)
			{
				// Mouse position and scroll_offset move with the centre so they stay aligned with
				// the view, and the corners are recomputed to match.
				if (shift_x != 0f || shift_y != 0f)
				{
					screen_center.x -= shift_x;
					game.mouse_position_level.x -= shift_x;
					game.scroll_offset.x -= shift_x;
					screen_center.y -= shift_y;
					game.mouse_position_level.y -= shift_y;
					game.scroll_offset.y -= shift_y;
					UpdateCameraBorders();
				}
			}
		}
	}

	/// <summary>
	/// Uses the live fields as scratch. It saves them, clamps pos/scl like CalculateCenter but
	/// always applies the shift, and returns the result through the ref parameters. It then
	/// restores centre, scale and corners, but not limit_zoom_out.
	/// </summary>
	public void LimitTheoreticalCamera(ref Vector2 pos, ref float scl)
	{
		Vector2 o_center = screen_center;
		float o_scale = scale;
		
		Vector2 o_tl = screen_tl;
		Vector2 o_br = screen_br;

		screen_center = pos;
		scale = scl;

		scale = Mathf.Clamp(scale, limit_zoom_out, limit_zoom_in);

		UpdateCameraBorders();
		if (screen_br.x - screen_tl.x > real_right - real_left) // too wide
		{
			screen_center.x = (real_left + real_right) * 0.5f;
			do
			{
				limit_zoom_out = scale * 1.0025f;
				scale = limit_zoom_out;
				UpdateCameraBorders();
			} while (screen_br.x - screen_tl.x > real_right - real_left);
		}
		if (screen_br.y - screen_tl.y > real_bottom - real_top) // too high
		{
			screen_center.y = (real_top + real_bottom) * 0.5f;
			do
			{
				limit_zoom_out = scale * 1.0025f;
				scale = limit_zoom_out;
				UpdateCameraBorders();
			} while (screen_br.y - screen_tl.y > real_bottom - real_top);
		}

		float shift_x = 0f;
		float shift_y = 0f;
		
		if (screen_tl.x < real_left)
		{
			shift_x = screen_tl.x - real_left;
		} 
		else if (screen_br.x > real_right)
		{
			shift_x = screen_br.x - real_right;
		}
		
		if (screen_tl.y < real_top)
		{
			shift_y = screen_tl.y - real_top;
		} 
		else if (screen_br.y > real_bottom)
		{
			shift_y = screen_br.y - real_bottom;
		}
		
		if (shift_x != 0f || shift_y != 0f)
		{
			screen_center.x -= shift_x;
			screen_center.y -= shift_y;
		}
		
		pos = screen_center;
		scl = scale;

		screen_center = o_center;
		scale = o_scale;
		screen_tl = o_tl;
		screen_br = o_br;
	}

	/// <summary>
	/// Example: default aspect, centre (0,0) and scale 2 give tl (-24,-16) and br (24,16). A scale
	/// of 0 would make the corners infinite.
	/// </summary>
	public void UpdateCameraBorders()
	{
		if (UnityManager.screen_narrow)
		{
			screen_tl.x = screen_center.x - SW43 / scale;
			screen_tl.y = screen_center.y - SH43 / scale;
			screen_br.x = screen_center.x + SW43 / scale;
			screen_br.y = screen_center.y + SH43 / scale;
		}
		else if (UnityManager.screen_wide)
		{
			screen_tl.x = screen_center.x - SWi5 / scale;
			screen_tl.y = screen_center.y - SHi5 / scale;
			screen_br.x = screen_center.x + SWi5 / scale;
			screen_br.y = screen_center.y + SHi5 / scale;
		}
		else
		{
			screen_tl.x = screen_center.x - SW / scale;
			screen_tl.y = screen_center.y - SH / scale;
			screen_br.x = screen_center.x + SW / scale;
			screen_br.y = screen_center.y + SH / scale;
		}
	}
	
	/// <summary>
	/// With replace set, an active slot of the same type restarts at time 0 with the new strength
	/// and no new slot is used.
	/// </summary>
	public void PlayShake(CameraShakeType cst, float s, bool replace = false)
	{	
		if (replace)
		{
			for (int i = 0; i < MAX_ACTIVE_SHAKES; ++i)
			{
				if (cst == shake_type[i] && shake_active[i])
				{
					shake_time[i] = 0f;
					shake_strength[i] = s;
					return;
				}
			}			
		}
	
		shake_type[next_shake] = cst;
		shake_time[next_shake] = 0f;
		shake_strength[next_shake] = s;
		shake_active[next_shake] = true;
		
		next_shake = (next_shake + 1) % MAX_ACTIVE_SHAKES;
	}

	/// <summary>
	/// Each active slot adds its table strength at its elapsed time, times its own factor, then
	/// advances by RGame.FRAMETIME_ACTUAL. Past the row's last pair a slot adds 0, but nothing here
	/// clears shake_active.
	/// </summary>
	public void CalculateShakes()
	{
		shake = Vector2.zero;
		
		for (int idx = 0; idx < MAX_ACTIVE_SHAKES; ++idx)
		{
			if (shake_active[idx])
			{
				int i = (int)shake_type[idx];
				float time = shake_time[idx];
				float current_strength = GetCameraShakeStrength(i,time);
				current_strength *= shake_strength[idx];
				shake += ProcessShake(shake_type[idx], time, current_strength);

				shake_time[idx] += RGame.FRAMETIME_ACTUAL;
			}
		}
	}
	
	/// <summary>
	/// Exact time matches return that strength; a time below the current entry hands the previous
	/// and current times and strengths to game.MapRange; a negative entry returns 0. Example: row 0
	/// with t = 0.05 calls MapRange(0, 0.1, 0.05, 1, 0.2).
	/// </summary>
	public float GetCameraShakeStrength(int st, float t)
	{
		bool done = false;
		int j = 0;
		
		while (!done)
		{
			if (t == camera_shake[st,j])
			{
				return camera_shake[st,j+1];
			}
			else if (t < camera_shake[st,j])
			{
				return game.MapRange(camera_shake[st, j-2], camera_shake[st, j], t, camera_shake[st, j-1], camera_shake[st, j+1]);
			}
			else if (camera_shake[st, j] < 0f)
			{
				return 0f;
			}

			j += 2;
		}
		
		return 0f;
	}
	
	/// <summary>
	/// UPDOWN types jitter three times more vertically than horizontally, SIDEWAYS types the
	/// reverse, and others equally on both axes, with fresh random values every frame.
	/// </summary>
	public Vector2 ProcessShake(CameraShakeType st, float time, float current_strength)
	{
		switch (st)
		{
			case CameraShakeType.UPDOWN_0:
			case CameraShakeType.UPDOWN_1:
			case CameraShakeType.UPDOWN_2:
			case CameraShakeType.UPDOWN_3:
				v.x = current_strength * Random.Range(-0.5f,0.5f) * DEFAULT_STRENGTH;
				v.y = current_strength * Random.Range(-1.5f,1.5f) * DEFAULT_STRENGTH;
				return v;
			case CameraShakeType.SIDEWAYS_0:
			case CameraShakeType.SIDEWAYS_1:
			case CameraShakeType.SIDEWAYS_2:
			case CameraShakeType.SIDEWAYS_3:
				v.y = current_strength * Random.Range(-0.5f,0.5f) * DEFAULT_STRENGTH;
				v.x = current_strength * Random.Range(-1.5f,1.5f) * DEFAULT_STRENGTH;
				return v;
	
			default:
				v.x = current_strength * Random.Range(-1f,1f) * DEFAULT_STRENGTH;
				v.y = current_strength * Random.Range(-1f,1f) * DEFAULT_STRENGTH;
				return v;
		}
	}
}
}
