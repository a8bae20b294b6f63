/*
 * Keeps per-unlock state in parallel arrays indexed by UnlockTypes: gem cost, name, description,
 * icon, and the available and complete flags. The constructor fills defaults from the enum names,
 * then gives the seven cat unlocks their costs, names, icons and a shared description. It also
 * totals every cost into the static UNLOCK_TOTAL_COST. The CatType methods map each cat to its
 * unlock slot to read or set those flags, and MakeCatAvailable reports the new available count to
 * the achievement manager.
 */
using UnityEngine;

namespace Ralvelia
{
public class UnlockManager
{
	/// <summary>
	/// These are static, so every instance shares them and each constructor rewrites them.
	/// </summary>
	public static int UNLOCK_TYPES = 0; 
	public static int UNLOCK_DONE = 0;
	public static int UNLOCK_TOTAL_COST = 0;
	
	public RGame game;

	public bool[] unlock_complete = new bool[(int)UnlockTypes.NUM_UNLOCKS];
	public int[]  unlock_gems     = new int[(int)UnlockTypes.NUM_UNLOCKS];
	public string[] unlock_name   = new string[(int)UnlockTypes.NUM_UNLOCKS];
	public string[] unlock_desc   = new string[(int)UnlockTypes.NUM_UNLOCKS];
	public int[]  unlock_icon     = new int[(int)UnlockTypes.NUM_UNLOCKS];
	public bool[]  unlock_available     = new bool[(int)UnlockTypes.NUM_UNLOCKS];
	
	public UnlockManager(RGame gm)
	{
		game = gm;
		
		UNLOCK_TYPES = (int)UnlockTypes.NUM_UNLOCKS;
		for (int i = 0; i < (int)UnlockTypes.NUM_UNLOCKS; ++i)
		{
			unlock_complete[i] = false;
			unlock_available[i] = false;
			unlock_gems[i] = 0;
			unlock_name[i] = ((UnlockTypes)i).ToString();
			// Non-cat unlocks keep these defaults, along with a cost of 0 and icon 0.
			unlock_desc[i] = "DESCRIPTION OF " + unlock_name[i];
		}
		
		// Shorthair
		int uniconidx;
		// All seven cats share this one description.
		string strdesc = "EXTRA JUMP, LONGER FUSE, AND|STRONGER EXPLOSION";
		
		uniconidx = (int)UnlockTypes.CAT_SHORTHAIR;
		unlock_gems[uniconidx] = 3000;
		unlock_name[uniconidx] = game.GetCatName(CatType.SHORTHAIR);
		unlock_desc[uniconidx] = strdesc;
		unlock_icon[uniconidx] = game.GetCatIcon(CatType.SHORTHAIR);
		
		uniconidx = (int)UnlockTypes.CAT_BOBCAT;
		unlock_gems[uniconidx] = 3000;
		unlock_name[uniconidx] = game.GetCatName(CatType.BOBCAT);
		unlock_desc[uniconidx] = strdesc;
		unlock_icon[uniconidx] = game.GetCatIcon(CatType.BOBCAT);
		
		uniconidx = (int)UnlockTypes.CAT_CHEETAH;
		unlock_gems[uniconidx] = 4000;
		unlock_name[uniconidx] = game.GetCatName(CatType.CHEETAH);
		unlock_desc[uniconidx] = strdesc;
		unlock_icon[uniconidx] = game.GetCatIcon(CatType.CHEETAH);
		
		uniconidx = (int)UnlockTypes.CAT_TIGER;
		unlock_gems[uniconidx] = 4000;
		unlock_name[uniconidx] = game.GetCatName(CatType.TIGER);
		unlock_desc[uniconidx] = strdesc;
		unlock_icon[uniconidx] = game.GetCatIcon(CatType.TIGER);
		
		uniconidx = (int)UnlockTypes.CAT_SNOW_LEOPARD;
		unlock_gems[uniconidx] = 5000;
		unlock_name[uniconidx] = game.GetCatName(CatType.SNOW_LEOPARD);
		unlock_desc[uniconidx] = strdesc;
		unlock_icon[uniconidx] = game.GetCatIcon(CatType.SNOW_LEOPARD);

		uniconidx = (int)UnlockTypes.CAT_PANTHER;
		unlock_gems[uniconidx] = 5000;
		unlock_name[uniconidx] = game.GetCatName(CatType.PANTHER);
		unlock_desc[uniconidx] = strdesc;
		unlock_icon[uniconidx] = game.GetCatIcon(CatType.PANTHER);
		
		uniconidx = (int)UnlockTypes.CAT_LION;
		unlock_gems[uniconidx] = 8000;
		unlock_name[uniconidx] = game.GetCatName(CatType.LION);
		unlock_desc[uniconidx] = strdesc;
		unlock_icon[uniconidx] = game.GetCatIcon(CatType.LION);

		// With only the cat costs set, the total is 3000+3000+4000+4000+5000+5000+8000 = 32000.
		UNLOCK_TOTAL_COST = 0;
		for (int i = 0; i < UNLOCK_TYPES; ++i)
		{
			UNLOCK_TOTAL_COST += unlock_gems[i];
		}
	}
	
	//**************//
	// NEW CAT UPGRADES
	public bool IsCatUpgraded(CatType ct)
	{
		// Types without an unlock slot, FIRECAT included, fall through to false.
		switch (ct)
		{
			case CatType.BOBCAT:
				return unlock_complete[(int)UnlockTypes.CAT_BOBCAT];
				
			case CatType.CHEETAH:
				return unlock_complete[(int)UnlockTypes.CAT_CHEETAH];
				
			case CatType.LION:
				return unlock_complete[(int)UnlockTypes.CAT_LION];
				
			case CatType.PANTHER:
				return unlock_complete[(int)UnlockTypes.CAT_PANTHER];
				
			case CatType.SHORTHAIR:
				return unlock_complete[(int)UnlockTypes.CAT_SHORTHAIR];
				
			case CatType.SNOW_LEOPARD:
				return unlock_complete[(int)UnlockTypes.CAT_SNOW_LEOPARD];
				
			case CatType.TIGER:
				return unlock_complete[(int)UnlockTypes.CAT_TIGER];
		}
		return false;
	}
	public void MakeCatAvailable(CatType ct)
	{
		switch (ct)
		{
		case CatType.BOBCAT:
			unlock_available[(int)UnlockTypes.CAT_BOBCAT] = true;
			break;
			
		case CatType.CHEETAH:
			unlock_available[(int)UnlockTypes.CAT_CHEETAH] = true;
			break;
			
		case CatType.FIRECAT:
			break;
			
		case CatType.LION:
			unlock_available[(int)UnlockTypes.CAT_LION] = true;
			break;
			
		case CatType.PANTHER:
			unlock_available[(int)UnlockTypes.CAT_PANTHER] = true;
			break;
			
		case CatType.SHORTHAIR:
			unlock_available[(int)UnlockTypes.CAT_SHORTHAIR] = true;
			break;
			
		case CatType.SNOW_LEOPARD:
			unlock_available[(int)UnlockTypes.CAT_SNOW_LEOPARD] = true;
			break;
			
		case CatType.TIGER:
			unlock_available[(int)UnlockTypes.CAT_TIGER] = true;
			break;
		}
		
		// Runs after every call, including FIRECAT and unlisted types that change no flag, so it
		// always gets the current count.
		game.achieve_manager.AchieveMax(21, CatsAvailable());
	}
	public int CatsAvailable() 
	{
		int count = 0;
		// Counts every unlock slot, not only cats; in this class only MakeCatAvailable sets these
		// flags.
		for (int i = 0; i < (int)UnlockTypes.NUM_UNLOCKS; ++i)
		{
			count += unlock_available[i] ? 1 : 0;
		}
		return count;
	}
	/// <summary>
	/// Draws an index below the available count and maps it through a fixed order that starts with
	/// SHORTHAIR. For example, with three cats available the result is SHORTHAIR, BOBCAT or
	/// CHEETAH.
	/// </summary>
	public CatType RandomUnlockedCat()
	{
		int cats = CatsAvailable();
		int idx = Random.Range(0,cats);
		
		switch (idx)
		{
		default:
		case 0:
			return CatType.SHORTHAIR;
		case 1:
			return CatType.BOBCAT;
		case 2:
			return CatType.CHEETAH;
		case 3:
			return CatType.TIGER;
		case 4:
			return CatType.SNOW_LEOPARD;
		case 5:
			return CatType.PANTHER;
		case 6:
			return CatType.LION;
		}
	}
	public bool IsCatAvailable(CatType ct)
	{
		switch (ct)
		{
		case CatType.BOBCAT:
			return unlock_available[(int)UnlockTypes.CAT_BOBCAT];
			
		case CatType.CHEETAH:
			return unlock_available[(int)UnlockTypes.CAT_CHEETAH];
			
		// FIRECAT is never available, while unlisted types return true, the opposite of
		// IsCatUpgraded's default.
		case CatType.FIRECAT:
			return false;
			
		case CatType.LION:
			return unlock_available[(int)UnlockTypes.CAT_LION];
			
		case CatType.PANTHER:
			return unlock_available[(int)UnlockTypes.CAT_PANTHER];
			
		case CatType.SHORTHAIR:
			return unlock_available[(int)UnlockTypes.CAT_SHORTHAIR];
		
		case CatType.SNOW_LEOPARD:
			return unlock_available[(int)UnlockTypes.CAT_SNOW_LEOPARD];
			
		case CatType.TIGER:
			return unlock_available[(int)UnlockTypes.CAT_TIGER];
		}
		return true;
	}
	/// <summary>
	/// Sums the costs of unlocks not yet complete into a long. Example with the constructor's costs
	/// and SHORTHAIR and BOBCAT complete: 32000 − 6000 = 26000.
	/// </summary>
	public long GetRemainingVPUnlocks()
	{
		long total = 0;
		for (int i = 0; i < (int)UnlockTypes.NUM_UNLOCKS; ++i)
		{
			if (!unlock_complete[i])
			{
				total += unlock_gems[i];
			}
		}
		return total;
	}
}
}
