/*
 * Runs a three-slot mission system in which each slot holds a mission type, a goal, a gem reward,
 * a display name and a completion flag, all kept in parallel arrays indexed by slot. Gameplay
 * counters in the m_ fields are read through GetMissionAmount. MarkMissionsDone compares them with
 * the goals, pays the reward and refills a finished slot through SelectNextMission. That method
 * draws a new type at random from the per-type weights in the mt_ arrays, after WeightMT zeroes
 * any type that clashes with the current slots or needs more stars than the player has.
 * AddMissionType then picks a goal and reward tier from the per-type tables by how often that type
 * was completed, and zeroes its counter.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Linq;
using System.Security.Cryptography;
using Ralvelia;

namespace Ralvelia
{
	public class MissionManager 
	{
		/// <summary>
		/// Number of slots; the slot arrays are sized by it, but WeightMT checks exactly slots 0, 1
		/// and 2 by literal index.
		/// </summary>
		public const int NUM_MISSIONS = 3;
		
		/// <summary>
		/// Target count per slot; a slot counts as done once its amt reaches this value.
		/// </summary>
		public int[] goal = new int[NUM_MISSIONS];
		/// <summary>
		/// Last progress read from the slot's counter; MarkMissionsDone and UpdateMissionAmounts
		/// refresh it, and AddMissionType zeroes it.
		/// </summary>
		public int[] amt = new int[NUM_MISSIONS];
		public int[] gems = new int[NUM_MISSIONS];
		/// <summary>
		/// Set once a slot's goal is met, so the reward is paid only one time; AddMissionType
		/// clears it when the slot is refilled.
		/// </summary>
		public bool[] completed = new bool[NUM_MISSIONS];
		public MissionType[] type = new MissionType[NUM_MISSIONS];
		public string[] name = new string[NUM_MISSIONS];
		public int[] sub_type = new int[NUM_MISSIONS];//used for powers/boosts
		public float[] flash = new float[NUM_MISSIONS];
				
		/// <summary>
		/// Game object used here for rewards, notifications, achievements, the star total and power
		/// data.
		/// </summary>
		public RGame game;

		/// <summary>
		/// Progress counters, one per mission type rather than per slot: GetMissionAmount returns
		/// the one matching a slot's type, and each Add method zeroes its own counter when a
		/// mission of that type starts. Two slots of one type would read the same counter, which
		/// WeightMT rules out for randomly drawn missions.
		/// </summary>
		public int m_collect_gems;
		public int m_collect_stars;
		public int m_collect_stars_exp;
		public int m_collect_stars_ind;
		public int m_comp_boost;
		/// <summary>
		/// Boost index chosen by AddCompBoost; it holds the same value written to that slot's
		/// sub_type and indexes game.power_manager.mods_name.
		/// </summary>
		public int m_comp_boost_type;
		public int m_comp_costume_eye;
		public int m_comp_costume_hat;
		public int m_comp_level;
		public int m_play_level;
    public int m_allgem_level;
		public int m_comp_upgraded_cat;
		public int m_crush_cage;
		public int m_detonate_bomb;
		public int m_do_blast;
		public int m_hit_buzzsaw;
		public int m_hit_bumper;
		public int m_destroy_rocks;
		public int m_destroy_pegs;
		public int m_travel_distance;
		public int m_saved_kittens;
		public int m_0star_levels;
		public int m_1star_levels;
		public int m_2star_levels;
		public int m_3star_levels;
		public int m_4star_levels;
		public int m_5star_levels;
		public int m_top_speed;
		public int m_use_any_power;
		public int m_use_any_upgraded_power;
		public int m_use_power;
		/// <summary>
		/// Power index 0 to 2 picked by AddUsePower, used to index game.power_manager.pows_name.
		/// </summary>
		public int m_use_power_type;

		/// <summary>
		/// Per-type settings indexed by (int)MissionType: mt_freq is the base weight and floor for
		/// random selection, mt_score the running weight that grows while a type goes unpicked,
		/// mt_times the completion count that selects the difficulty tier, mt_star the minimum
		/// game.stars_total, mt_name1 and mt_name2 the text placed around the goal number, and
		/// mt_cat a group whose nonzero members can't be active together.
		/// </summary>
		public float[] mt_freq = new float[(int)MissionType.NUM_MISSION_TYPES];
		public float[] mt_score = new float[(int)MissionType.NUM_MISSION_TYPES];
		public int[] mt_times = new int[(int)MissionType.NUM_MISSION_TYPES];
		public int[] mt_star = new int[(int)MissionType.NUM_MISSION_TYPES];
		public string[] mt_name1 = new string[(int)MissionType.NUM_MISSION_TYPES];
		public string[] mt_name2 = new string[(int)MissionType.NUM_MISSION_TYPES];
		public int[] mt_cat = new int[(int)MissionType.NUM_MISSION_TYPES];

		/// <summary>
		/// Tier tables: each x_goal array is paired with an x_gems array of the same length and
		/// indexed by t = min(mt_times, goal length - 1). Because only the goal array's length
		/// bounds t, a gems array shorter than its goal array would be read out of range.
		/// </summary>
		public int[] cg_goal = new int[5] { 200, 400, 600, 800, 1000 };
		public int[] cg_gems = new int[5] { 50, 75, 100, 150, 200 };
		public int[] cs_goal = new int[4] { 20, 30, 40, 50 };
		public int[] cs_gems = new int[4] { 100, 150, 200, 250 };
		public int[] csx_goal = new int[4] { 2, 3, 4, 5 };
		public int[] csx_gems = new int[4] { 100, 150, 200, 250 };
		public int[] csi_goal = new int[4] { 5, 10, 15, 20 };
		public int[] csi_gems = new int[4] { 100, 150, 200, 250 };
		public int[] cb_goal = new int[5] { 2, 3, 4, 5, 6 };
		public int[] cb_gems = new int[5] { 100, 125, 150, 175, 200 };
		public int[] cce_goal = new int[4] { 2, 3, 4, 5 };
		public int[] cce_gems = new int[4] { 150, 200, 250, 300 };
		public int[] cch_goal = new int[4] { 2, 3, 4, 5 };
		public int[] cch_gems = new int[4] { 150, 200, 250, 300 };
		public int[] cl_goal = new int[5] { 5, 7, 10, 15, 20 };
		public int[] cl_gems = new int[5] { 100, 125, 150, 175, 200 };
		public int[] pl_goal = new int[5] { 5, 7, 10, 15, 20 };
		public int[] pl_gems = new int[5] { 50, 75, 100, 125, 150 };
    public int[] agl_goal = new int[5] { 4, 6, 8, 10,12 };
    public int[] agl_gems = new int[5] { 75, 100, 150, 200, 250 };
    public int[] cuc_goal = new int[5] { 3, 5, 7, 10, 15 };
		public int[] cuc_gems = new int[5] { 50, 75, 75, 100, 100 };
		public int[] ccg_goal = new int[5] { 3, 5, 7, 10, 15 };
		public int[] ccg_gems = new int[5] { 50, 50, 75, 75, 100 };
		public int[] detb_goal = new int[5] { 10, 20, 30, 40, 50};
		public int[] detb_gems = new int[5] { 50, 75, 100, 125, 150 };
		public int[] db_goal = new int[5] { 20, 40, 60, 80, 100 };
		public int[] db_gems = new int[5] { 100, 125, 150, 175, 200 };
		public int[] hbz_goal = new int[4] { 2, 3, 4, 5 };
		public int[] hbz_gems = new int[4] { 100, 125, 150, 200 };
		public int[] hb_goal = new int[6] { 10, 15, 20, 30, 40, 50 };
		public int[] hb_gems = new int[6] { 100, 125, 150, 175, 200, 250 };
		public int[] dr_goal = new int[5] { 25, 50, 75, 100, 150 };
		public int[] dr_gems = new int[5] { 100, 125, 150, 200, 250 };
		public int[] dp_goal = new int[5] { 20, 40, 60, 80, 100 };
		public int[] dp_gems = new int[5] { 100, 125, 150, 175, 200 };
		public int[] td_goal = new int[7] { 2000, 3000, 4000, 5000, 6000, 8000, 10000 };
		public int[] td_gems = new int[7] { 100, 125, 150, 175, 200, 250, 300 };
		public int[] sk_goal = new int[8] { 5, 10, 15, 20, 25, 30, 40, 50 };
		public int[] sk_gems = new int[8] { 100, 150, 150, 200, 200, 250, 250, 300 };
		public int[] s0_goal = new int[6] { 2, 3, 4, 6, 8, 10 };
		public int[] s0_gems = new int[6] { 75, 100, 125, 150, 175, 200 };
		public int[] s1_goal = new int[6] { 2, 3, 4, 6, 8, 10 };
		public int[] s1_gems = new int[6] { 50, 75, 75, 100, 125, 150 };
		public int[] s2_goal = new int[6] { 2, 3, 4, 6, 8, 10 };
		public int[] s2_gems = new int[6] { 50, 75, 75, 100, 125, 150 };
		public int[] s3_goal = new int[7] { 3, 4, 5, 6, 8, 10, 12 };
		public int[] s3_gems = new int[7] { 50, 50, 75, 75, 100, 125, 150 };
		public int[] s4_goal = new int[6] { 2, 3, 4, 6, 8, 10 };
		public int[] s4_gems = new int[6] { 50, 75, 100, 125, 150, 175 };
		public int[] s5_goal = new int[6] { 2, 3, 4, 6, 8, 10 };
		public int[] s5_gems = new int[6] { 50, 75, 100, 125, 150, 175 };
		public int[] ts_goal = new int[8] { 40, 42, 44, 46, 48, 50, 52, 55 };
		public int[] ts_gems = new int[8] { 50, 50, 75, 75, 75, 100, 125, 150 };
		public int[] uap_goal = new int[6] { 3, 4, 5, 6, 8, 10 };
		public int[] uap_gems = new int[6] { 100, 125, 150, 175, 200, 250 };
		public int[] uaup_goal = new int[6] { 3, 4, 5, 6, 8, 10 };
		public int[] uaup_gems = new int[6] { 150, 200, 250, 300, 350, 400 };
		public int[] up_goal = new int[5] { 2, 3, 4, 5, 6 };
		public int[] up_gems = new int[5] { 50, 75, 100, 125, 150 };

		/// <summary>
		/// Builds the per-type tables, then fills the slots with three fixed starting missions; the
		/// placeholders set in the first loop (goal 1, 10 gems) are overwritten by
		/// SetFirstMissionsDefault at the end.
		/// </summary>
		public MissionManager(RGame g)
		{
			this.game = g;

			//init missions to do nothing
			for (int i = 0; i < NUM_MISSIONS; i++)
			{
				goal[i] = 1;
				amt[i] = 0;
				gems[i] = 10;
				completed[i] = false;
				type[i] = MissionType.COLLECT_GEM;
				name[i] = string.Empty;
				sub_type[i] = 0;
				flash[i] = 0;
			}
			// Types not configured below keep mt_star 0 (no star requirement) and mt_cat 0 (no
			// category clash).
			for (int i = 0; i < (int)MissionType.NUM_MISSION_TYPES; i++)
			{
				mt_times[i] = 0;
				mt_star[i] = 0;
        mt_cat[i] = 0;
      }
      
      // Entry 0 is addressed by number, not by an enum member, so these settings belong to
      // whichever MissionType has the value 0.
      int j = 0;
			mt_freq[j] = 0.8f;
      mt_star[j] = 40;
			mt_name1[j] = "USE ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 1;//use cat (not upgrade)

			j = (int)MissionType.USE_ANY_POWER;
			mt_freq[j] = 0.7f;
			mt_star[j] = 60;
			mt_name1[j] = "USE ANY POWER ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 1;//use cat (not upgrade)

			j = (int)MissionType.USE_ANY_UPGRADED_POWER;
			mt_freq[j] = 0.7f;
			mt_star[j] = 450;
			mt_name1[j] = "USE ANY UPGRADED POWER ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 1;//use cat (not upgrade)

			j = (int)MissionType.SAVE_KITTEN;
			mt_freq[j] = 1.0f;
			mt_name1[j] = "SAVE ";
			mt_name2[j] = " KITTENS";

			j = (int)MissionType.DETONATE_BOMB;
			mt_freq[j] = 0.8f;
      mt_star[j] = 40;
			mt_name1[j] = "DETONATE ";
			mt_name2[j] = " BOMBS";

			j = (int)MissionType.CRUSH_CAGE;
			mt_freq[j] = 0.8f;
			mt_name1[j] = "CRUSH ";
			mt_name2[j] = " BUBBLE CAGES";

			j = (int)MissionType.COLLECT_GEM;
			mt_freq[j] = 1.0f;
			mt_name1[j] = "COLLECT ";
			mt_name2[j] = " GEMS";

			j = (int)MissionType.COLLECT_STAR;
			mt_freq[j] = 0.8f;
			mt_name1[j] = "COLLECT ";
			mt_name2[j] = " SUNS";
			mt_cat[j] = 2;//collect suns

			j = (int)MissionType.DO_BLAST;
			mt_freq[j] = 1.0f;
			mt_name1[j] = "MAKE A CAT JUMP ";
			mt_name2[j] = " TIMES";

			j = (int)MissionType.COMPLETE_LEVEL;
			mt_freq[j] = 0.8f;
			mt_name1[j] = "COMPLETE ";
			mt_name2[j] = " LEVELS";

			j = (int)MissionType.COMPLETE_COSTUME_EYE;
			mt_freq[j] = 0.3f;
      mt_star[j] = 150;
			mt_name1[j] = "CLEAR LEVEL WITH EYEWEAR ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 3;//costume

			j = (int)MissionType.COMPLETE_COSTUME_HAT;
			mt_freq[j] = 0.3f;
      mt_star[j] = 250;
			mt_name1[j] = "CLEAR LEVEL WITH HEADWEAR ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 3;//costume

			j = (int)MissionType.COMPLETE_UPGRADED_CAT;
			mt_freq[j] = 0.8f;
			mt_star[j] = 200;
			mt_name1[j] = "USE ANY UPGRADED CAT  ";
			mt_name2[j] = " TIMES";

			// Category 3 is shared with the two costume types, so WeightMT won't offer a boost
			// mission while a costume mission is active, or the reverse.
			j = (int)MissionType.COMPLETE_BOOST;
			mt_freq[j] = 0.8f;
      mt_star[j] = 300;
			mt_name1[j] = "CLEAR LEVEL USING ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 3;//costume

			j = (int)MissionType.HIT_BUMPER;
			mt_freq[j] = 1.0f;
      mt_star[j] = 50;
			mt_name1[j] = "HIT ";
			mt_name2[j] = " BUMPERS";

			j = (int)MissionType.DESTROY_ROCKS;
			mt_freq[j] = 1.0f;
      mt_star[j] = 75;
			mt_name1[j] = "DESTROY ";
			mt_name2[j] = " ROCKS";

			j = (int)MissionType.TOP_SPEED;
			mt_freq[j] = 0.5f;
			mt_name1[j] = "REACH SPEED OF ";
			mt_name2[j] = " PPS";

			j = (int)MissionType.TRAVEL_DISTANCE;
			mt_freq[j] = 0.8f;
			mt_name1[j] = "FLY ";
			mt_name2[j] = "P TOTAL";

			j = (int)MissionType.COLLECT_STAR_EXPLOSIVELY;
			mt_freq[j] = 1.0f;
			mt_name1[j] = "COLLECT ";
			mt_name2[j] = " SUNS EXPLOSIVELY";
			mt_cat[j] = 2;//collect suns

			j = (int)MissionType.COLLECT_STAR_INDIRECTLY;
			mt_freq[j] = 1.0f;
			mt_name1[j] = "COLLECT ";
			mt_name2[j] = " SUNS INDIRECTLY";
			mt_cat[j] = 2;//collect suns

			j = (int)MissionType.HIT_BUZZSAW;
			mt_freq[j] = 0.4f;
      mt_star[j] = 200;
			mt_name1[j] = "HIT ";
			mt_name2[j] = " BURSTERS";

			j = (int)MissionType.DESTROY_PEGS;
			mt_freq[j] = 0.6f;
      mt_star[j] = 150;
			mt_name1[j] = "BREAK ";
			mt_name2[j] = " PEGS";

			j = (int)MissionType.PLAY_LEVELS;
			mt_freq[j] = 0.8f;
			mt_name1[j] = "PLAY ";
			mt_name2[j] = " LEVELS";

			j = (int)MissionType.ALL_GEMS_LEVEL;
			mt_freq[j] = 1.0f;
			mt_name1[j] = "GET ALL GEMS IN A LEVEL ";
			mt_name2[j] = " TIMES";

			//0 star
			j = (int)MissionType.ZERO_STAR_LEVEL;
			mt_freq[j] = 0.3f;
			mt_name1[j] = "0-SUN A LEVEL ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 4;//star level

			// The one- to five-sun entries are reached with j++, so they rely on ONE_STAR_LEVEL
			// through FIVE_STAR_LEVEL directly following ZERO_STAR_LEVEL in the enum.
			j++;
			mt_freq[j] = 0.4f;
			mt_name1[j] = "1-SUN A LEVEL ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 4;//star level

			j++;
			mt_freq[j] = 0.5f;
			mt_name1[j] = "2-SUN A LEVEL ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 4;//star level

			j++;
			mt_freq[j] = 0.8f;
			mt_name1[j] = "3-SUN A LEVEL ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 4;//star level

			j++;
			mt_freq[j] = 0.8f;
      mt_star[j] = 100;
			mt_name1[j] = "4-SUN A LEVEL ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 4;//star level

			j++;
			mt_freq[j] = 0.8f;
			mt_star[j] = 300;
			mt_name1[j] = "5-SUN A LEVEL ";
			mt_name2[j] = " TIMES";
			mt_cat[j] = 4;//star level

      // Starting weights equal the base frequencies, so the first draw grows from mt_freq in
      // SelectNextMission.
      for (int i = 0; i < (int)MissionType.NUM_MISSION_TYPES; i++)
				mt_score[i] = mt_freq[i];

			//set it to these 3
			SetFirstMissionsDefault();
		}

		//mission category
		public int Category(int t)
		{
			// Out-of-range values return 0 (no category) instead of indexing mt_cat, so WeightMT
			// can pass any slot type.
			if (t > -1 && t < (int)MissionType.NUM_MISSION_TYPES)
				return mt_cat[t];

			return 0;
		}

		//check if done
		public void MarkMissionsDone()
		{		
			// Nothing is checked or paid while game.show_wlm_missions is false; the counters keep
			// their values until a later call.
			if (game.show_wlm_missions)
			{
				for (int i = 0; i < NUM_MISSIONS; i++)
				{
					amt[i] = GetMissionAmount(i);

					// The completed test stops a slot that stays at or above its goal from paying
					// again on later calls.
					if (amt[i] >= goal[i] && completed[i] == false)
					{
						completed[i] = true;
						// mt_times is raised before SelectNextMission, so the draw already sees
						// the higher count (smaller new-type bonus), and a later mission of this
						// type uses the next tier. type[i] still holds the finished type during
						// the draw, so WeightMT keeps it from being picked again for this slot.
						mt_times[(int)type[i]]++;
						game.achieve_manager.AchieveAdd((int)AID.DONE_MISSION);
						game.MissionComplete(name[i], gems[i]);
						game.AddGemsSimple(gems[i]);
						// The slot is refilled in place with completed cleared, and the loop moves
						// on, so the new mission's progress is first checked on the next call.
						SelectNextMission(i);
					}
				}
			}
		}

		/// <summary>
		/// Refreshes displayed progress for every slot without testing goals or paying rewards.
		/// </summary>
		public void UpdateMissionAmounts()
		{
			for (int i = 0; i < NUM_MISSIONS; i++)
				amt[i] = GetMissionAmount(i);
		}

		/// <summary>
		/// Draws a weighted random type for slot, fills it through AddMissionType, then announces
		/// it through game.MissionAddNew with the new name and reward.
		/// </summary>
		public void SelectNextMission(int slot)
		{			
			//get weights
			for (int i = 0; i < (int)MissionType.NUM_MISSION_TYPES; i++)
			{
				// Each call adds 0.1 to every type's weight, floored at its base frequency, so
				// types skipped over several draws become likelier; a type with 0 or 1 completions
				// also gets 0.2 or 0.1 more, which accumulates too. Example: freq 0.8, never
				// completed, starting at 0.8: max(0.9, 0.8) + 0.2 = 1.1, then on the next call
				// max(1.2, 0.8) + 0.2 = 1.4.
				mt_score[i] = Mathf.Max(mt_score[i] + 0.1f, mt_freq[i]);

				if (mt_times[i] == 0)
					mt_score[i] += 0.2f;
				else if (mt_times[i] == 1)
					mt_score[i] += 0.1f;
			}
			// A type zeroed here is lifted back to its base frequency by the Max above on the next
			// call, since every configured frequency is at least 0.1.
			WeightMT();

			//get sum of distributions
			float[] dist = new float[(int)MissionType.NUM_MISSION_TYPES];
			// dist holds running totals, so type i owns the range from dist[i-1] up to dist[i].
			// Example: scores 1.0, 0, 0.5 give dist 1.0, 1.0, 1.5; r = 1.2 selects index 2, and
			// the zero-weight index 1 is never chosen because index 0 matches any r below 1.0.
			float sum = 0;
			for (int i = 0; i < (int)MissionType.NUM_MISSION_TYPES; i++)
			{
				sum += mt_score[i];
				dist[i] = sum;
			}

			//select mission
			float r = UnityEngine.Random.Range(0.0f, sum);
			// m stays -1 when no range holds r: when every score is 0 (sum 0, r 0), or when r
			// equals sum, since the float Random.Range can return its upper bound. AddMissionType
			// turns -1 into COLLECT_GEM.
			int m = -1;
			for (int i = 0; i < (int)MissionType.NUM_MISSION_TYPES; i++)
			{
				if (r < dist[i])
				{
					m = i;
					break;
				}
			}

			//add mission
			AddMissionType(slot, (MissionType)m);

			//add to achievement
			game.MissionAddNew(name[slot], gems[slot], -1, 0);
		}

		/// <summary>
		/// Starts the three fixed missions in slots 0 to 2; these three counters are also zeroed
		/// inside the matching Add methods.
		/// </summary>
		public void SetFirstMissionsDefault()
		{
			m_saved_kittens = 0;
			m_do_blast = 0;
			m_collect_gems = 0;
			AddMissionType(0, MissionType.SAVE_KITTEN);
			AddMissionType(1, MissionType.DO_BLAST);
			AddMissionType(2, MissionType.COLLECT_GEM);
		}

		/// <summary>
		/// Maps a slot's type to its counter; a type with no case reads as 0 progress.
		/// </summary>
		public int GetMissionAmount(int slot)
		{			
			switch (type[slot])
			{
			case MissionType.SAVE_KITTEN:
				return m_saved_kittens;
			case MissionType.DO_BLAST:
				return m_do_blast;
			case MissionType.COLLECT_GEM:
				return m_collect_gems;
			case MissionType.CRUSH_CAGE:
				return m_crush_cage;
			case MissionType.DETONATE_BOMB:
				return m_detonate_bomb;
			case MissionType.COLLECT_STAR:
				return m_collect_stars;
			case MissionType.COMPLETE_LEVEL:
				return m_comp_level;
			case MissionType.PLAY_LEVELS:
				return m_play_level;
      case MissionType.ALL_GEMS_LEVEL:
        return m_allgem_level;
			case MissionType.COMPLETE_COSTUME_EYE:
				return m_comp_costume_eye;
			case MissionType.COMPLETE_COSTUME_HAT:
				return m_comp_costume_hat;
			case MissionType.COMPLETE_BOOST:
				return m_comp_boost;
			case MissionType.COMPLETE_UPGRADED_CAT:
				return m_comp_upgraded_cat;
			case MissionType.HIT_BUMPER:
				return m_hit_bumper;
			case MissionType.DESTROY_ROCKS:
				return m_destroy_rocks;
			case MissionType.TOP_SPEED:
				return m_top_speed;
			case MissionType.TRAVEL_DISTANCE:
				return m_travel_distance;
			case MissionType.COLLECT_STAR_EXPLOSIVELY:
				return m_collect_stars_exp;
			case MissionType.COLLECT_STAR_INDIRECTLY:
				return m_collect_stars_ind;
			case MissionType.HIT_BUZZSAW:
				return m_hit_buzzsaw;
			case MissionType.DESTROY_PEGS:
				return m_destroy_pegs;
			case MissionType.ZERO_STAR_LEVEL:
				return m_0star_levels;
			case MissionType.ONE_STAR_LEVEL:
				return m_1star_levels;
			case MissionType.TWO_STAR_LEVEL:
				return m_2star_levels;
			case MissionType.THREE_STAR_LEVEL:
				return m_3star_levels;
			case MissionType.FOUR_STAR_LEVEL:
				return m_4star_levels;
			case MissionType.FIVE_STAR_LEVEL:
				return m_5star_levels;
			case MissionType.USE_ANY_POWER:
				return m_use_any_power;
			case MissionType.USE_ANY_UPGRADED_POWER:
				return m_use_any_upgraded_power;
			case MissionType.USE_POWER:
				return m_use_power;
			}

			return 0;
		}

		//================
		// MISSIONS     ==
		//================

		public bool AddMissionType(int slot, MissionType mt)
		{
			// Progress is cleared before the new type is set, so a refilled slot doesn't inherit
			// the finished mission's state.
			completed[slot] = false;
			amt[slot] = 0;

			// Negative values, such as the -1 that SelectNextMission passes when nothing was
			// drawn, become COLLECT_GEM.
			if ((int)mt < 0 || (int)mt > (int)MissionType.NUM_MISSION_TYPES)
				mt = MissionType.COLLECT_GEM;
			type[slot] = mt;

			// Each case sets goal, gems and name from its tier tables and zeroes that type's
			// counter; a type with no case leaves those fields unchanged and returns false.
			switch (mt)
			{
			case MissionType.COLLECT_GEM:
				return AddCollectGems(slot);
			case MissionType.COLLECT_STAR:
				return AddCollectStars(slot);
			case MissionType.COLLECT_STAR_EXPLOSIVELY:
				return AddCollectStarsExp(slot);
			case MissionType.COLLECT_STAR_INDIRECTLY:
				return AddCollectStarsInd(slot);
			case MissionType.COMPLETE_BOOST:
				return AddCompBoost(slot);
			case MissionType.COMPLETE_COSTUME_EYE:
				return AddCompCostumeEye(slot);
			case MissionType.COMPLETE_COSTUME_HAT:
				return AddCompCostumeHat(slot);
			case MissionType.COMPLETE_LEVEL:
				return AddCompLevel(slot);
			case MissionType.PLAY_LEVELS:
				return AddPlayLevel(slot);
      case MissionType.ALL_GEMS_LEVEL:
      	return AddAllGemLevel(slot);
      case MissionType.COMPLETE_UPGRADED_CAT:
				return AddCompUpgradedCat(slot);
			case MissionType.CRUSH_CAGE:
				return AddCrushCage(slot);
			case MissionType.DESTROY_ROCKS:
				return AddDestroyRocks(slot);
			case MissionType.DESTROY_PEGS:
				return AddDestroyPegs(slot);
			case MissionType.DETONATE_BOMB:
				return AddDetonateBomb(slot);
			case MissionType.DO_BLAST:
				return AddDoBlast(slot);
			case MissionType.HIT_BUMPER:
				return AddHitBumper(slot);
			case MissionType.HIT_BUZZSAW:
				return AddHitBuzzsaw(slot);
			case MissionType.SAVE_KITTEN:
				return AddSaveKitten(slot);
			case MissionType.ZERO_STAR_LEVEL:
				return Add0StarLevel(slot);
			case MissionType.ONE_STAR_LEVEL:
				return Add1StarLevel(slot);
			case MissionType.TWO_STAR_LEVEL:
				return Add2StarLevel(slot);
			case MissionType.THREE_STAR_LEVEL:
				return Add3StarLevel(slot);
			case MissionType.FOUR_STAR_LEVEL:
				return Add4StarLevel(slot);
			case MissionType.FIVE_STAR_LEVEL:
				return Add5StarLevel(slot);
			case MissionType.TOP_SPEED:
				return AddTopSpeed(slot);
			case MissionType.TRAVEL_DISTANCE:
				return AddTravelDistance(slot);
			case MissionType.USE_ANY_UPGRADED_POWER:
				return AddUseAnyUpgradedPower(slot);
			case MissionType.USE_ANY_POWER:
				return AddUseAnyPower(slot);
			case MissionType.USE_POWER:
				return AddUsePower(slot);
			}

			return false;
		}

		//===========
		//	add
		//===========

		public bool AddCollectGems(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], cg_goal.Length - 1);

			goal[slot] = cg_goal[t];
			gems[slot] = cg_gems[t];
			name[slot] = mt_name1[m] + game.ConvertToScore(goal[slot]) + mt_name2[m];

			//reset progress
			m_collect_gems = 0;
			return true;
		}

		public bool AddCollectStars(int slot)
		{
			int m = (int)type[slot];
			// Four tiers, so from the fourth mission of this type on it asks for 50 suns for 250
			// gems.
			int t = Mathf.Min(mt_times[m], cs_goal.Length - 1);
			
			goal[slot] = cs_goal[t];
			gems[slot] = cs_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_collect_stars = 0;
			return true;
		}

		public bool AddCollectStarsExp(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], csx_goal.Length - 1);

			goal[slot] = csx_goal[t];
			gems[slot] = csx_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_collect_stars_exp = 0;
			return true;
		}

		public bool AddCollectStarsInd(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], csi_goal.Length - 1);

			goal[slot] = csi_goal[t];
			gems[slot] = csi_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_collect_stars_ind = 0;
			return true;
		}

		public bool AddCompBoost(int slot)
		{
			// The integer Random.Range excludes its upper bound, so the boost index is 0 to 6; the
			// same value goes to sub_type and m_comp_boost_type and names the boost in the mission
			// text.
			sub_type[slot] = m_comp_boost_type = UnityEngine.Random.Range(0, 7);
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], cb_goal.Length - 1);

			goal[slot] = cb_goal[t];
			gems[slot] = cb_gems[t];
			name[slot] = mt_name1[m] + game.power_manager.mods_name[m_comp_boost_type]+ " " + goal[slot].ToString() + mt_name2[m];

			m_comp_boost = 0;
			return true;
		}

		public bool AddCompCostumeEye(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], cce_goal.Length - 1);

			goal[slot] = cce_goal[t];
			gems[slot] = cce_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_comp_costume_eye = 0;
			return true;
		}
		
		public bool AddCompCostumeHat(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], cch_goal.Length - 1);

			goal[slot] = cch_goal[t];
			gems[slot] = cch_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_comp_costume_hat = 0;
			return true;
		}

		public bool AddCompLevel(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], cl_goal.Length - 1);

			goal[slot] = cl_goal[t];
			gems[slot] = cl_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_comp_level = 0;
			return true;
		}

		public bool AddPlayLevel(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], pl_goal.Length - 1);

			goal[slot] = pl_goal[t];
			gems[slot] = pl_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_play_level = 0;
			return true;
		}

    public bool AddAllGemLevel(int slot)
    {
      int m = (int)type[slot];
      int t = Mathf.Min(mt_times[m], agl_goal.Length - 1);

      goal[slot] = agl_goal[t];
      gems[slot] = agl_gems[t];
      name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

      m_allgem_level = 0;
      return true;
    }

    public bool AddCompUpgradedCat(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], cuc_goal.Length - 1);

			goal[slot] = cuc_goal[t];
			gems[slot] = cuc_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_comp_upgraded_cat = 0;
			return true;
		}

		public bool AddCrushCage(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], ccg_goal.Length - 1);

			goal[slot] = ccg_goal[t];
			gems[slot] = ccg_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_crush_cage = 0;
			return true;
		}

		public bool AddDetonateBomb(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], detb_goal.Length - 1);

			goal[slot] = detb_goal[t];
			gems[slot] = detb_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_detonate_bomb = 0;
			return true;
		}

		/// <summary>
		/// Slot 1 starts with this mission; with mt_times at 0 the first tier is 20 jumps for 100
		/// gems.
		/// </summary>
		public bool AddDoBlast(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], db_goal.Length - 1);

			goal[slot] = db_goal[t];
			gems[slot] = db_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_do_blast = 0;
			return true;
		}

		public bool AddHitBuzzsaw(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], hbz_goal.Length - 1);

			goal[slot] = hbz_goal[t];
			gems[slot] = hbz_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_hit_buzzsaw = 0;
			return true;
		}

		public bool AddHitBumper(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], hb_goal.Length - 1);

			goal[slot] = hb_goal[t];
			gems[slot] = hb_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_hit_bumper = 0;
			return true;
		}

		public bool AddDestroyRocks(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], dr_goal.Length - 1);

			goal[slot] = dr_goal[t];
			gems[slot] = dr_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_destroy_rocks = 0;
			return true;
		}

		public bool AddDestroyPegs(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], dp_goal.Length - 1);

			goal[slot] = dp_goal[t];
			gems[slot] = dp_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_destroy_pegs = 0;
			return true;
		}

		/// <summary>
		/// Goals run from 2000 to 10000 over seven tiers and are formatted with game.ConvertToScore
		/// like the gem goals.
		/// </summary>
		public bool AddTravelDistance(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], td_goal.Length - 1);

			goal[slot] = td_goal[t];
			gems[slot] = td_gems[t];
			name[slot] = mt_name1[m] + game.ConvertToScore(goal[slot]) + mt_name2[m];

			m_travel_distance = 0;
			return true;
		}

		/// <summary>
		/// Slot 0 starts with this mission; its eight tiers rise from 5 kittens for 100 gems to 50
		/// kittens for 300.
		/// </summary>
		public bool AddSaveKitten(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], sk_goal.Length - 1);

			goal[slot] = sk_goal[t];
			gems[slot] = sk_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_saved_kittens = 0;
			return true;
		}

		public bool Add0StarLevel(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], s0_goal.Length - 1);

			goal[slot] = s0_goal[t];
			gems[slot] = s0_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_0star_levels = 0;
			return true;
		}

		public bool Add1StarLevel(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], s1_goal.Length - 1);

			goal[slot] = s1_goal[t];
			gems[slot] = s1_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_1star_levels = 0;
			return true;
		}

		public bool Add2StarLevel(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], s2_goal.Length - 1);

			goal[slot] = s2_goal[t];
			gems[slot] = s2_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_2star_levels = 0;
			return true;
		}

		public bool Add3StarLevel(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], s3_goal.Length - 1);

			goal[slot] = s3_goal[t];
			gems[slot] = s3_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_3star_levels = 0;
			return true;
		}

		public bool Add4StarLevel(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], s4_goal.Length - 1);

			goal[slot] = s4_goal[t];
			gems[slot] = s4_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_4star_levels = 0;
			return true;
		}

		public bool Add5StarLevel(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], s5_goal.Length - 1);

			goal[slot] = s5_goal[t];
			gems[slot] = s5_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_5star_levels = 0;
			return true;
		}

		/// <summary>
		/// The counter is zeroed, so only a speed recorded after this mission starts can reach the
		/// goal.
		/// </summary>
		public bool AddTopSpeed(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], ts_goal.Length - 1);

			goal[slot] = ts_goal[t];
			gems[slot] = ts_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_top_speed = 0;
			return true;
		}

		public bool AddUseAnyPower(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], uap_goal.Length - 1);

			goal[slot] = uap_goal[t];
			gems[slot] = uap_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_use_any_power = 0;
			return true;
		}

		public bool AddUseAnyUpgradedPower(int slot)
		{
			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], uaup_goal.Length - 1);

			goal[slot] = uaup_goal[t];
			gems[slot] = uaup_gems[t];
			name[slot] = mt_name1[m] + goal[slot].ToString() + mt_name2[m];

			m_use_any_upgraded_power = 0;
			return true;
		}

		public bool AddUsePower(int slot)
		{
			// Index 0 to 2 (upper bound excluded). Powers 1 and 2 fall back to 0 when
			// game.power_manager.pows_unlocked marks them locked, so power 0 is favored whenever
			// another power is locked.
			m_use_power_type = UnityEngine.Random.Range(0, 3);
			if (m_use_power_type == 2)
			{
				if (!game.power_manager.pows_unlocked[2])
					m_use_power_type = 0;
			}
			else if (m_use_power_type == 1)
			{
				if (!game.power_manager.pows_unlocked[1])
					m_use_power_type = 0;
			}
			// Records the chosen power for the slot; the same value stays in m_use_power_type.
			sub_type[slot] = m_use_power_type;

			int m = (int)type[slot];
			int t = Mathf.Min(mt_times[m], up_goal.Length - 1);

			goal[slot] = up_goal[t];
			gems[slot] = up_gems[t];
			name[slot] = mt_name1[m] + game.power_manager.pows_name[m_use_power_type] + " " + goal[slot].ToString() + mt_name2[m];

			m_use_power = 0;
			return true;
		}

		//update probability
		public void WeightMT()
		{			
			for (int i = 0; i < (int)MissionType.NUM_MISSION_TYPES; i++)
			{
				//remove duplicate mission
				if ((int)type[0] == i || (int)type[1] == i || (int)type[2] == i)
					mt_score[i] = 0;

				//remove duplicate mission type
				if (Category(i) > 0)
				{
					if (Category((int)type[0]) == Category(i) || Category((int)type[1]) == Category(i) || Category((int)type[2]) == Category(i))
						mt_score[i] = 0;
				}

				//must meet minmum star req
				if (mt_star[i] > game.stars_total)
					mt_score[i] = 0;
			}
		}
	}
}
