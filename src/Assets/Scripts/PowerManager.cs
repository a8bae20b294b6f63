/*
 * Holds the three powers and seven boosts: what is owned, unlocked, bought and active, plus the
 * effect values play reads. Activating a power counts it for missions and achievements, gives its
 * one-off effect to the active cat and recomputes the effect fields. Toggling a boost recomputes
 * the boost values in EnableModifiers, which must then call SetPowerEffects, since arc_extend adds
 * the boost's arc to the power's. The reset methods differ in what they clear between levels, cats
 * and relay hand-offs.
 */
namespace Ralvelia
{
	public class PowerManager
	{
		public const int NUM_POWERS = (int)PowerType.NUM_POWER_TYPES;
		public const int NUM_MODS = (int)ModifierType.NUM_MODIFIER_TYPES;
		public const float SLOW_MO = 0.5f;
		public const int ARC_EXTEND = 10;//dots, ARROW_DOTS_DEFAULT 20, max 40

		public static int MOD_SLOTS = 1;
		public static int MOD_USED = 0;

		public RGame game;

		//powers
		public string[] pows_name = new string[NUM_POWERS]{"SLOW-MO", "LONGTAIL", "MEGACAT"};
		public string[] pows_desc = new string[NUM_POWERS]{"SLOWS DOWN TIME FOR THIS CAT", "EXTRA JUMP, LONGER FUSE & AIM", "SUPER-SIZED CAT & EXPLOSION"};
		public string[] pows_desc2 = new string[NUM_POWERS]{"TIME NEARLY STOPS WHILE AIMING", "2 EXTRA JUMPS & EVEN LONGER FUSE", "EVEN BIGGER CAT & STRONGER JUMPS"};
		public int[] pows_icon = new int[NUM_POWERS]{64, 63, 62};
		public int[] pows_cost = new int[NUM_POWERS]{5000, 7500, 10000};//PLUS upgrade
		public int[] pows_amt = new int[NUM_POWERS];
		public bool[] pows_unlocked = new bool[NUM_POWERS];
		public bool[] pows_upgraded = new bool[NUM_POWERS];
		public bool[] pows_upgrade_unlocked = new bool[NUM_POWERS];
		public bool[] pows_active = new bool[NUM_POWERS];
		/// <summary>
		/// Unlike pows_active, these flags survive DeactivatePowers and are cleared only by
		/// ResetPowers and NextCatReset.
		/// </summary>
		public bool[] pows_used_by_cat = new bool[NUM_POWERS];
		public int[] buy_power_amt = new int[]{5, 15, 50};
		public int[] buy_power_cost = new int[]{500, 1250, 3500};
		public string last_activated_name = string.Empty;
		int pows_cat = -1;//cat the powers were given to

		//boosts
		public string[] mods_name = new string[NUM_MODS]{"LONG ARC", "TRACER", "GEMIFIED", "DAMAGE", "FORCE", "HEAVY CAT", "LONG FUSE"};
		public string[] mods_desc = new string[NUM_MODS]{"LONGER AIMING ARC", "SHOWS THE PATH OF THE LAST CAT", "+50 GEMS PER LEVEL|CATS PULL IN NEARBY GEMS", "EXPLOSIONS DO MORE DAMAGE", "EXPLOSIONS PUSH HARDER", "HEAVIER CATS|CRUSH BUBBLE CAGES", "CATS START WITH A LONGER FUSE"};
		public int[] mods_icon = new int[NUM_MODS]{111, 110, 106, 109, 108, 105, 107};
		public int[] mods_cost = new int[NUM_MODS]{1000, 1500, 1500, 2500, 2500, 3500, 3500};
		public bool[] mods_unlocked = new bool[NUM_MODS];
		public bool[] mods_bought = new bool[NUM_MODS];
		public bool[] mods_active = new bool[NUM_MODS];
		public bool slot2_unlocked, slot3_unlocked, slot4_unlocked;
		public bool slot2_bought, slot3_bought, slot4_bought;
		public int prev_mod1 = -1;//last equipped
		public int prev_mod2 = -1;
		public int prev_mod3 = -1;

		//effects read by play
		public float slow_mo_factor = 1f;
		public bool freeze_pusher;
		public float blast_factor = 1f;
		public int arc_extend;
		int arc_boost;
		public bool tracer;
		public bool gem_magnet;
		public bool explode_kittens;//no power sets it
		public float exp_dmg = 1f;
		public float exp_force = 1f;
		public float cat_density = 1f;
		public float fuse_extend;

		public PowerManager(RGame g)
		{
			game = g;
		}

		public void ActivatePower(int idx)
		{
			// The active flag is set before SetPowerEffects reads it, and pows_cat records the
			// receiving cat so RelayUpdate can spot a hand-off.
			game.PowerUse(1, (PowerType)idx);
			pows_active[idx] = true;
			pows_used_by_cat[idx] = true;
			last_activated_name = pows_name[idx];
			pows_cat = game.active_cat;
			GiveToCat(idx);
			SetPowerEffects();

			// Every activation counts for any-power missions and achievement 34 and marks this
			// power for the use-every-power variety; upgraded powers also count for 35.
			MissionManager mm = game.mission_manager;
			mm.m_use_any_power++;
			game.achieve_manager.AchieveVariety(18, idx);
			game.achieve_manager.AchieveAdd(34);
			if (pows_upgraded[idx])
			{
				mm.m_use_any_upgraded_power++;
				game.achieve_manager.AchieveAdd(35);
			}
			if (idx == mm.m_use_power_type)
			{
				mm.m_use_power++;
			}
		}

		void GiveToCat(int idx)
		{
			// Only EXTENSION and MEGACAT act on the cat; SLOW_MOTION acts only through
			// SetPowerEffects. Upgraded EXTENSION passes 2, 10 and 0.5 instead of 1, 5 and 0.25,
			// and is skipped with no active cat.
			bool plus = pows_upgraded[idx];
			if (idx == (int)PowerType.EXTENSION)
			{
				Cat c = game.cat_manager.ActiveCat();
				if (c != null)
				{
					c.AddBlastsAndTime(plus ? 2 : 1, plus ? 10f : 5f, plus ? 0.5f : 0.25f);
				}
			}
			else if (idx == (int)PowerType.MEGACAT)
			{
				game.cat_manager.PoofActiveCat(plus ? 3f : 2f, plus ? 2f : 1.5f);
			}
		}

		void SetPowerEffects()
		{
			// Rebuilt from scratch each call from the active and upgraded flags plus arc_boost;
			// the ARC_LENGTH boost equipped (arc_boost 10) with EXTENSION active gives arc_extend
			// 20, and upgraded MEGACAT active gives blast_factor 1.25.
			bool slow = pows_active[(int)PowerType.SLOW_MOTION];
			slow_mo_factor = slow ? SLOW_MO : 1f;
			freeze_pusher = slow && pows_upgraded[(int)PowerType.SLOW_MOTION];
			blast_factor = (pows_active[(int)PowerType.MEGACAT] && pows_upgraded[(int)PowerType.MEGACAT]) ? 1.25f : 1f;
			arc_extend = arc_boost + (pows_active[(int)PowerType.EXTENSION] ? ARC_EXTEND : 0);
		}

		//level start
		public void ResetPowers()
		{
			for (int i = 0; i < NUM_POWERS; i++)
			{
				pows_active[i] = false;
				pows_used_by_cat[i] = false;
			}
			pows_cat = -1;
			SetPowerEffects();
		}

		//the cat tele-sploded
		public void DeactivatePowers()
		{
			for (int i = 0; i < NUM_POWERS; i++)
			{
				pows_active[i] = false;
			}
			SetPowerEffects();
		}

		public void NextCatReset()
		{
			DeactivatePowers();
			for (int i = 0; i < NUM_POWERS; i++)
			{
				pows_used_by_cat[i] = false;
			}
		}

		//a relay that moves on to another cat keeps the powers on it
		public void RelayUpdate()
		{
			// Runs once per change to a valid active cat, re-giving each active power's cat
			// effect; effect fields need no recompute because no active flag changes.
			if (game.active_cat > -1 && game.active_cat != pows_cat)
			{
				pows_cat = game.active_cat;
				for (int i = 0; i < NUM_POWERS; i++)
				{
					if (pows_active[i])
					{
						GiveToCat(i);
					}
				}
			}
		}

		//powers got before their unlock (prizes) show their buttons
		public void MaybeShowPowers()
		{
			for (int i = 0; i < NUM_POWERS; i++)
			{
				if (pows_amt[i] > 0)
				{
					pows_unlocked[i] = true;
				}
			}
		}

		public void EnableModifiers()
		{
			// A boost whose flag is off falls back to a neutral value: a factor of 1 or an
			// addition of 0.
			arc_boost = mods_active[(int)ModifierType.ARC_LENGTH] ? ARC_EXTEND : 0;
			tracer = mods_active[(int)ModifierType.TRACER];
			gem_magnet = mods_active[(int)ModifierType.GEM_BONUS];
			exp_dmg = mods_active[(int)ModifierType.EXP_DAMAGE] ? 1.5f : 1f;
			exp_force = mods_active[(int)ModifierType.EXP_IMPULSE] ? 1.5f : 1f;
			cat_density = mods_active[(int)ModifierType.HEAVY_CAT] ? 2f : 1f;
			fuse_extend = mods_active[(int)ModifierType.FUSE_EXTEND] ? 2f : 0f;
			SetPowerEffects();
		}

		public void EnableDisableMod(int m)
		{
			// Toggles: an equipped boost is dropped, any other is equipped, possibly pushing one
			// out; totals and effects refresh either way.
			if (mods_active[m])
			{
				mods_active[m] = false;
			}
			else
			{
				EquipMod(m);
			}
			game.UpdateUpgradeTotals();
			EnableModifiers();
		}

		//just bought: equip if a slot is free
		public void MaybeEnableMod(int m)
		{
			// Because it toggles, calling this for a boost already equipped turns it off.
			if (MOD_USED < MOD_SLOTS)
			{
				EnableDisableMod(m);
			}
		}

		//slots full: the oldest equipped boost makes room
		void EquipMod(int m)
		{
			// A boost is pushed out only when slots are full; m then goes to the front of the
			// three-deep history.
			int old = OldestMod();
			if (MOD_USED >= MOD_SLOTS && old > -1)
			{
				mods_active[old] = false;
			}
			mods_active[m] = true;
			prev_mod3 = prev_mod2;
			prev_mod2 = prev_mod1;
			prev_mod1 = m;
		}

		int OldestMod()
		{
			// Prefers the lowest-index active boost missing from the history, then the oldest
			// still-active history entry, and last prev_mod1 as it stands, which can be -1. With
			// boost 2 alone in the history, equipping 4 returns 2, so at MOD_USED 1 and one slot
			// boost 2 goes off and the history becomes 4, 2, -1.
			for (int i = 0; i < NUM_MODS; i++)
			{
				if (mods_active[i] && i != prev_mod1 && i != prev_mod2 && i != prev_mod3)
				{
					return i;
				}
			}
			if (prev_mod3 > -1 && mods_active[prev_mod3])
			{
				return prev_mod3;
			}
			if (prev_mod2 > -1 && mods_active[prev_mod2])
			{
				return prev_mod2;
			}
			return prev_mod1;
		}
	}
}
