/*
 * Keeps progress for 45 achievements in parallel arrays indexed by id. The constructor fills each
 * id's name, unit label, goal and gem reward through Set. Gameplay code then raises achieve_value
 * by adding, by keeping a maximum, or by counting distinct items, and every such change runs
 * CheckComplete. An id completes once: it is flagged, and its name, gems and id go to the game.
 * UpdateAchievementTypes recounts the shared statics for how many achievements are listed and
 * done.
 */
using System;

namespace Ralvelia
{
	public class AchievementManager
	{
		public const int NUM_ACHIEVEMENTS = 45;
		public const int NUM_SHOWN = 42;	//the last 3 (4-sun) show with show_4_stars

		public static int ACHIEVE_TYPES = NUM_SHOWN;
		public static int ACHIEVE_DONE = 0;

		/// <summary>
		/// Every per-id array has NUM_ACHIEVEMENTS entries, so an id outside 0..44 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public string[] achieve_names = new string[NUM_ACHIEVEMENTS];
		public string[] achieve_desc = new string[NUM_ACHIEVEMENTS];
		public long[] achieve_goal = new long[NUM_ACHIEVEMENTS];
		public long[] achieve_value = new long[NUM_ACHIEVEMENTS];
		public int[] achieve_gems = new int[NUM_ACHIEVEMENTS];
		public bool[] achieve_complete = new bool[NUM_ACHIEVEMENTS];

		//distinct things done, for the variety achievements
		public bool[] variety_every_boost = new bool[(int)ModifierType.NUM_MODIFIER_TYPES];
		public bool[] variety_use_every_power = new bool[(int)PowerType.NUM_POWER_TYPES];
		public bool[] variety_upgrade_powers = new bool[(int)PowerType.NUM_POWER_TYPES];
		public bool[] variety_upgrade_cats = new bool[(int)UnlockTypes.NUM_UNLOCKS];

		public RGame game;

		public AchievementManager(RGame g)
		{
			this.game = g;

			// Ids are given as plain numbers or as AID casts; AchieveVariety depends on 18, 20 and
			// 22 being the power-use, power-upgrade and cat-upgrade varieties, and PowerManager
			// adds to 34 and 35.
			Set(0, "SAVE 100 KITTENS", "KITTENS", 100, 100);
			Set(1, "COLLECT 500 SUNS", "SUNS", 500, 100);
			Set((int)AID.TOTAL_GEMS_COLLECTED, "COLLECT 25,000 GEMS", "GEMS", 25000, 250);
			Set(3, "MAKE CATS JUMP 1,000 TIMES", "JUMPS", 1000, 100);
			Set(4, "DETONATE 250 BOMBS", "BOMBS", 250, 100);
			Set(5, "CRUSH 50 BUBBLE CAGES", "BUBBLE CAGES", 50, 100);
			Set(6, "HIT 250 BUMPERS", "BUMPERS", 250, 100);
			Set((int)AID.ROCK_CRUSH, "DESTROY 250 ROCKS", "ROCKS", 250, 100);
			Set(8, "BREAK 250 PEGS", "PEGS", 250, 100);
			Set((int)AID.LEVEL_COMPLETED, "COMPLETE 100 LEVELS", "LEVELS", 100, 200);
			Set((int)AID.FIRST_3_STARS, "3-SUN A LEVEL", "TIMES", 1, 25);
			Set((int)AID.LEVELS_DONE, "COMPLETE 30 DAY LEVELS", "DAY LEVELS", 30, 150);
			Set((int)AID.NIGHT_COMPLETED, "COMPLETE 50 NIGHT LEVELS", "NIGHT LEVELS", 50, 200);
			Set((int)AID.FIRST_5_STARS, "5-SUN A LEVEL", "TIMES", 1, 50);
			Set(14, "BUY 10 COSTUMES", "COSTUMES", 10, 100);
			Set((int)AID.NIGHTS_DONE, "COMPLETE 15 DIFFERENT NIGHTS", "NIGHTS", 15, 200);
			// A variety goal is its flag array's length, so it completes when every flag is set;
			// with PowerManager's seven boost names this goal is 7.
			Set(16, "BUY EVERY BOOST", "BOOSTS", variety_every_boost.Length, 150);
			Set((int)AID.ALL_GEM_NIGHTS, "GET ALL GEMS IN 10 NIGHTS", "NIGHTS", 10, 200);
			Set(18, "USE EVERY POWER", "POWERS", variety_use_every_power.Length, 100);
			Set((int)AID.DONE_MISSION, "COMPLETE 25 MISSIONS", "MISSIONS", 25, 150);
			Set(20, "UPGRADE EVERY POWER", "POWERS", variety_upgrade_powers.Length, 200);
			Set(21, "UNLOCK EVERY CAT", "CATS", (int)UnlockTypes.NUM_UNLOCKS, 200);
			Set(22, "UPGRADE EVERY CAT", "CATS", variety_upgrade_cats.Length, 250);
			Set((int)AID.SOME_STARS, "EARN 300 SUNS ON THE MAP", "SUNS", 300, 150);
			Set(24, "BREAK A STARLOCK", "TIMES", 1, 25);
			Set(25, "BREAK THE SECOND STARLOCK", "TIMES", 1, 50);
			Set(26, "PLAY A LEVEL 25 TIMES", "TIMES", 25, 50);
			Set((int)AID.DASH_DONE, "COMPLETE 10 DASHES", "DASHES", 10, 150);
			Set((int)AID.CHAL_DONE, "WIN 10 CHALLENGES", "CHALLENGES", 10, 150);
			Set((int)AID.CHALX_DONE, "WIN 5 EXTREME CHALLENGES", "CHALLENGES", 5, 200);
			Set((int)AID.CAT_CHALLENGE_DONE, "WIN A CHALLENGE WITH EVERY CAT", "CATS", 7, 250);
			Set((int)AID.RELAY_DONE, "COMPLETE 10 RELAYS", "RELAYS", 10, 150);
			Set((int)AID.DISTANCE_TIMES, "FLY 50,000P IN RELAYS", "P", 50000, 200);
			Set((int)AID.RUSH_DONE, "GET ALL GEMS IN 5 GEM RUSHES", "GEM RUSHES", 5, 200);
			Set(34, "USE POWERS 50 TIMES", "POWERS", 50, 100);
			Set(35, "USE UPGRADED POWERS 25 TIMES", "POWERS", 25, 150);
			Set(36, "HIT 50 BURSTERS", "BURSTERS", 50, 100);
			Set(37, "PLAY 50 DIFFERENT LEVELS", "LEVELS", 50, 150);
			Set(38, "CLEAR 25 LEVELS USING A BOOST", "LEVELS", 25, 100);
			Set(39, "PLAY ON 7 DAYS", "DAYS", 7, 100);
			Set(40, "WATCH THE CREDITS", "TIMES", 1, 25);
			Set(41, "POKE A CAT 50 TIMES", "POKES", 50, 50);
			Set((int)AID.FIRST_4_STARS, "4-SUN A LEVEL", "TIMES", 1, 100);
			Set((int)AID.FOUR_STAR_DASH_DONE, "4-SUN 5 DASHES", "DASHES", 5, 250);
			Set((int)AID.FOUR_STAR_RELAY_DONE, "4-SUN 5 RELAYS", "RELAYS", 5, 250);
		}

		public void Set(int id, string name, string desc, long goal, int gems)
		{
			achieve_names[id] = name;
			achieve_desc[id] = desc;
			achieve_goal[id] = goal;
			achieve_gems[id] = gems;
		}

		public void AchieveAdd(int id)
		{
			AchieveAddValue(id, 1);
		}

		/// <summary>
		/// Values add with no cap; passing the goal again later does nothing, because CheckComplete
		/// stops at the complete flag.
		/// </summary>
		public void AchieveAddValue(int id, long v)
		{
			achieve_value[id] += v;
			CheckComplete(id);
		}

		//keep the highest
		public void AchieveMax(int id, long v)
		{
			// A smaller v leaves the value unchanged, so a reported best, such as a distinct
			// count, never lowers progress.
			achieve_value[id] = Math.Max(achieve_value[id], v);
			CheckComplete(id);
		}

		public void AchieveAdd(AID id) { AchieveAdd((int)id); }
		public void AchieveAddValue(AID id, long v) { AchieveAddValue((int)id, v); }
		public void AchieveMax(AID id, long v) { AchieveMax((int)id, v); }

		//mark item done, count the distinct ones
		public void AchieveVariety(int id, int item)
		{
			// Any id other than 18, 20 or 22 marks a boost, so the id alone picks what is counted.
			bool[] done = variety_every_boost;
			if (id == 18)
				done = variety_use_every_power;
			else if (id == 20)
				done = variety_upgrade_powers;
			else if (id == 22)
				done = variety_upgrade_cats;

			// Marking an item already marked changes nothing, so marking item 2 twice and item 0
			// once gives a count of 2; an item outside the picked array throws.
			done[item] = true;
			int count = 0;
			for (int i = 0; i < done.Length; i++)
			{
				if (done[i])
					count++;
			}
			AchieveMax(id, count);
		}

		//goal reached: complete once, award gems, show ACHIEVEMENT_ADD
		public void CheckComplete(int id)
		{
			// Returns early for an id already complete or still under goal; a goal of 100
			// completes when the value reaches exactly 100.
			if (achieve_complete[id] || achieve_value[id] < achieve_goal[id])
				return;

			achieve_complete[id] = true;
			// save_priority_total rises by 5 before the game is told of the achievement.
			game.save_priority_total += 5;
			game.NewAchievement(achieve_names[id], achieve_gems[id], id);
		}

		//counts for the goals column
		public void UpdateAchievementTypes()
		{
			ACHIEVE_TYPES = 0;
			ACHIEVE_DONE = 0;
			for (int i = 0; i < NUM_ACHIEVEMENTS; i++)
			{
				// Both counts restart at zero each call. Ids 0..41 always count; the last three
				// count only with game.show_4_stars set or once complete, so ACHIEVE_TYPES is 42
				// up to 45.
				if (achieve_complete[i] || i < NUM_SHOWN || game.show_4_stars)
					ACHIEVE_TYPES++;
				if (achieve_complete[i])
					ACHIEVE_DONE++;
			}
		}
	}
}
