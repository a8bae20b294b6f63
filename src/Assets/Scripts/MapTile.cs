using UnityEngine;


namespace Ralvelia
{
public class MapTile
{
	/// <summary>
	/// Keeps the game reference and number, then calls ResetTile so every other field starts from
	/// the same defaults.
	/// </summary>
	public MapTile(RGame g, int n)
	{
		game = g;
		num = n;
		ResetTile();
	}

	
	/// <summary>
	/// Clears all per-tile state but leaves num and game untouched; best starts at -1 and lives at
	/// 5.
	/// </summary>
	public void ResetTile()
	{
		alive = false;
		pos_x = 0;
		pos_y = 0;
		type = TileType.LEVEL;
		index = 0;
		level_type = LevelType.DAY;
		level_world = 0;
		level_num = 0;
		complete = false;
		unlocked = false;
		passed = false;
		moved = false;
		stars = 0;
		best = -1;
		all_gems = false;
		lives = 5;
		played = 0;
		tutorial_complete = false;
		will_unlock = false;
		open_up = false;
		open_down = false;
		open_left = false;
		open_right = false;
		anim = TileAnim.NONE;
		anim_timer = 0f;
		cat_type = CatType.NONE;
		chal_tries = 0;
	}

	
	/// <summary>
	/// Overwrites six booleans from a bit mask (1 unlocked, 2 complete, 4 passed, 8 all_gems, 16
	/// tutorial_complete, 32 moved); other bits are ignored. For example, 5 sets unlocked and
	/// passed and clears the rest.
	/// </summary>
	public void ProcessFlags(int flags)
	{
		unlocked = (flags & 1) > 0;
		complete = (flags & 2) > 0;
		passed = (flags & 4) > 0;
		all_gems = (flags & 8) > 0;
		tutorial_complete = (flags & 16) > 0;
		moved = (flags & 32) > 0;
	}

	
	/// <summary>
	/// Same bits as ProcessFlags, but OR-merged: a set bit turns a flag on, a clear bit never turns
	/// one off.
	/// </summary>
	public void ProcessOrFlags(int flags)
	{
		unlocked |= (flags & 1) > 0;
		complete |= (flags & 2) > 0;
		passed |= (flags & 4) > 0;
		all_gems |= (flags & 8) > 0;
		tutorial_complete |= (flags & 16) > 0;
		moved |= (flags & 32) > 0;
	}

	
	/// <summary>
	/// Inverse of ProcessFlags: unlocked plus complete gives 1 + 2 = 3, and feeding that back
	/// restores the same six flags.
	/// </summary>
	public int GetFlags()
	{
		int a = 0;
		a += ((!unlocked) ? 0 : 1);
		a += ((!complete) ? 0 : 2);
		a += ((!passed) ? 0 : 4);
		a += ((!all_gems) ? 0 : 8);
		a += ((!tutorial_complete) ? 0 : 16);
		a += ((!moved) ? 0 : 32);
		return a;
	}

	
	public int num;

	public bool alive;

	public int pos_x;

	public int pos_y;

	public TileType type;

	public int index;

	public LevelType level_type;

	public int level_world;

	public int level_num;

	public bool unlocked;

	public bool complete;

	public bool passed;

	public bool moved;

	public bool all_gems;

	public int stars;

	public int best;

	public int lives;

	public int played;

	public bool tutorial_complete;

	public bool will_unlock;

	public bool open_up;

	public bool open_down;

	public bool open_left;

	public bool open_right;

	public TileAnim anim;

	public float anim_timer;

	public CatType cat_type;

	public int chal_tries;

	public RGame game;
}
}
