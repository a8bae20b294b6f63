/*
 * Persists RGame's progress, options and manager state as key/value pairs in PreviewLabs
 * PlayerPrefs, which is aliased over Unity's class of the same name. LoadFromDevice reads the keys
 * back one by one, and SaveToDevice writes the same key set and then flushes. For almost every
 * key, loading passes the in-memory value as the default, so a missing key leaves that field as it
 * was. MaybeSaveToDevice adds up priority until a threshold is reached and then sets a flag, and
 * UpdateSaving performs the actual save when that flag is set. The cloud methods store nothing and
 * return their default, or zero. A value only round-trips if load and save use the same key string
 * and the same array bound.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using System;


using System.Text;



using Hashtable = System.Collections.Hashtable;
using Ralvelia;

using System.Xml.XPath;





using PreviewLabs;


using Random = UnityEngine.Random;
using PlayerPrefs = PreviewLabs.PlayerPrefs;




namespace Ralvelia
{
public partial class RGame
{
 /// <summary>
 /// Restores saved state into the fields of RGame and its managers. Keys are built as a prefix plus
 /// an index, so arrays indexed with fixed bounds (45, 7, 3, 31, 5, 4, 30, 14, 6) must be at least
 /// that long.
 /// </summary>
 public void LoadFromDevice()
 {
  // CLEAR_LOCAL defaults to false. When it is set, none of the normal keys are read. Only the
  // cloud-sync option is restored, from CLOUD_WAS_ON, and SaveToDevice then writes the current
  // in-memory values over every saved key.
  bool clr_local = LocalGetBool("CLEAR_LOCAL", false);

  if (clr_local)
  {
   option_cloud_sync = LocalGetBool("CLOUD_WAS_ON", false);
   // The flag is cleared before SaveToDevice runs, so that method's final LocalFlush also persists
   // false. The next launch then takes the normal loading path.
   LocalSetBool("CLEAR_LOCAL", false);
   SaveToDevice();
   
  }
  else
  {

   DebugLog("Loading Data", false);
  
   // 45 achievement slots are stored as "AV0".."AV44" (long values) and "AC0".."AC44" (bools). The
   // current value is passed as the default, so an absent key keeps it.
   for (int i = 0; i < 45; i++)
   {
    achieve_manager.achieve_value[i] = LocalGetLong("AV" + i, achieve_manager.achieve_value[i]);
    achieve_manager.achieve_complete[i] = LocalGetBool("AC" + i, achieve_manager.achieve_complete[i]);
   }

   // variety achievements

   for (int i = 0; i < achieve_manager.variety_every_boost.Length; i++)
   {
    // The variety loops are bounded by each array's Length rather than a fixed count. For example,
    // a 5-element array reads VEB0..VEB4, and any higher keys left from a longer array are
    // ignored.
    achieve_manager.variety_every_boost[i] = LocalGetBool("VEB" + i, achieve_manager.variety_every_boost[i]);
   }
  
   for (int i = 0; i < achieve_manager.variety_upgrade_cats.Length; i++)
   {
    achieve_manager.variety_upgrade_cats[i] = LocalGetBool("VUC" + i, achieve_manager.variety_upgrade_cats[i]);
   }
 
   for (int i = 0; i < achieve_manager.variety_upgrade_powers.Length; i++)
   {
    achieve_manager.variety_upgrade_powers[i] = LocalGetBool("VUP" + i, achieve_manager.variety_upgrade_powers[i]);
   }
  
   for (int i = 0; i < achieve_manager.variety_use_every_power.Length; i++)
   {
    achieve_manager.variety_use_every_power[i] = LocalGetBool("VUEP" + i, achieve_manager.variety_use_every_power[i]);
   }

   option_music = LocalGetBool("OM", option_music);
   option_sfx = LocalGetBool("OFX", option_sfx);
   option_cloud_sync = LocalGetBool("OIC", option_cloud_sync);
   option_blast_left = LocalGetBool("OBL", option_blast_left); 

   opt_notify_days = LocalGetBool("OND", opt_notify_days);
   opt_notify_skips = LocalGetBool("ONS", opt_notify_skips);


   // These quality indices are static fields on UnityManager, so loading them changes them for
   // every user of that class, not just this instance.
   UnityManager.itexture = LocalGetInt("UMIT", UnityManager.itexture);
   UnityManager.itexture_ui = LocalGetInt("UMITU", UnityManager.itexture_ui);
   UnityManager.iparticle = LocalGetInt("UMIP", UnityManager.iparticle);

   iap_enabled = LocalGetBool("IE", iap_enabled);
   crush_ready = LocalGetBool("RR", crush_ready);

   more_games_version = LocalGetInt("MGV", more_games_version);

   worlds_unlocked = LocalGetInt("GWU", worlds_unlocked);

   old_school_mode = LocalGetBool("OSM", old_school_mode);

   gems_total = LocalGetLong("GGEMS", gems_total);
   gems_gotten = LocalGetLong("GGEMS_G", gems_gotten);
   gems_spent = LocalGetLong("GGEMS_S", gems_spent);



   skips_left = LocalGetInt("GSKL", skips_left);


   // skips_next_time is stored as six separate int components, and each one defaults to the
   // matching part of the current value. Milliseconds are not stored, so the rebuilt time is whole
   // seconds only.
   int secs = LocalGetInt("GSKT1", skips_next_time.Second);
   int mins = LocalGetInt("GSKT2", skips_next_time.Minute);
   int hours = LocalGetInt("GSKT3", skips_next_time.Hour);
   int days = LocalGetInt("GSKT4", skips_next_time.Day);
   int months = LocalGetInt("GSKT5", skips_next_time.Month);
   int years = LocalGetInt("GSKT6", skips_next_time.Year);
   // If only some components were stored, the mix of stored and current parts can form an invalid
   // date, such as day 31 with month 2. In that case this constructor throws
   // ArgumentOutOfRangeException. The result has Unspecified Kind.
   skips_next_time = new DateTime(years, months, days, hours, mins, secs);

   move_current_level = LocalGetInt("MVC", move_current_level);

   show_wlm_buttons = LocalGetBool("WLM_B", show_wlm_buttons);
   show_wlm_can_skip = LocalGetBool("WLM_CS", show_wlm_can_skip);
   show_wlm_missions = LocalGetBool("WLM_M", show_wlm_missions);
   show_wlm_replay = LocalGetBool("WLM_R", show_wlm_replay);

   // show_wlm_store is set to true on every normal load, even though SaveToDevice writes it under
   // WLM_S.
   show_wlm_store = true;

   // Each tile uses keys of the form "Z" + index + letter, for example "Z12S" for the stars of
   // tile 12. The letter suffix keeps tile 1 and tile 12 from colliding. Tile flags are packed
   // into a single int through GetFlags and applied again through ProcessFlags.
   for (int i = 0; i < MapManager.MAX_TILES; i++)
   {
    map_manager.tile[i].ProcessFlags(LocalGetInt("Z" + i + "F", map_manager.tile[i].GetFlags()));
    map_manager.tile[i].stars = LocalGetInt("Z" + i + "S", map_manager.tile[i].stars);
    map_manager.tile[i].best = LocalGetInt("Z" + i + "B", map_manager.tile[i].best);
    map_manager.tile[i].lives = LocalGetInt("Z" + i + "L", map_manager.tile[i].lives);
    map_manager.tile[i].played = LocalGetInt("Z" + i + "Y", map_manager.tile[i].played);
	
   }
                                                       
   day_yesterday = LocalGetInt("CH_DY", day_yesterday);
   days_in_a_row = LocalGetInt("CH_DIR", days_in_a_row);
	
	// Seven unlock entries, each with a complete flag and an available flag.
	for (int i = 0; i < 7; i++)
	{
		unlock_manager.unlock_complete[i] = LocalGetBool("ULC" + i, unlock_manager.unlock_complete[i]);
		unlock_manager.unlock_available[i] = LocalGetBool("ULA" + i, unlock_manager.unlock_available[i]);
	}
 
   // There are three powers. pows_gotten and pows_used live on RGame, while amounts and the unlock
   // and upgrade flags live on power_manager, but all of them share the same index.
   for (int i = 0; i < 3; i++)
   {
    pows_gotten[i] = LocalGetInt("KG_PG" + i, pows_gotten[i]);
    pows_used[i] = LocalGetInt("KG_PU" + i, pows_used[i]);
    power_manager.pows_amt[i] = LocalGetInt("KPA" + i, power_manager.pows_amt[i]);
    power_manager.pows_unlocked[i] = LocalGetBool("KPUL" + i, power_manager.pows_unlocked[i]);
    power_manager.pows_upgraded[i] = LocalGetBool("KPU" + i, power_manager.pows_upgraded[i]);
    power_manager.pows_upgrade_unlocked[i] = LocalGetBool("KPUU" + i, power_manager.pows_upgrade_unlocked[i]);

   }
   
   // Seven mods, each with unlocked, bought and active flags. The slot and prev_mod values that
   // follow are single keys, not arrays.
   for (int i = 0; i < 7; i++)
   {
    power_manager.mods_unlocked[i] = LocalGetBool("KMU" + i, power_manager.mods_unlocked[i]);
    power_manager.mods_bought[i] = LocalGetBool("KMB" + i, power_manager.mods_bought[i]);
    power_manager.mods_active[i] = LocalGetBool("KMA" + i, power_manager.mods_active[i]);
   }
    power_manager.slot2_unlocked = LocalGetBool("KS2U", power_manager.slot2_unlocked);
    power_manager.slot3_unlocked = LocalGetBool("KS3U", power_manager.slot3_unlocked);
    power_manager.slot4_unlocked = LocalGetBool("KS4U", power_manager.slot4_unlocked);
    power_manager.slot2_bought = LocalGetBool("KS2B", power_manager.slot2_bought);
    power_manager.slot3_bought = LocalGetBool("KS3B", power_manager.slot3_bought);
    power_manager.slot4_bought = LocalGetBool("KS4B", power_manager.slot4_bought);
    power_manager.prev_mod1 = LocalGetInt("KPM1", power_manager.prev_mod1);
    power_manager.prev_mod2 = LocalGetInt("KPM2", power_manager.prev_mod2);
    power_manager.prev_mod3 = LocalGetInt("KPM3", power_manager.prev_mod3);
   

    // 31 costumes, each with a bought flag and an enabled flag. The 5 category unlock flags follow
    // in the next loop.
    for (int i = 0; i < 31; i++)
    {
     costume_manager.bought[i] = LocalGetBool("COSB" + i, costume_manager.bought[i]);
     costume_manager.enabled[i] = LocalGetBool("COSE" + i, costume_manager.enabled[i]);
    
    }
 
    for (int i = 0; i < 5; i++)
    {    
     costume_manager.category_unlocked[i] = LocalGetBool("COCA" + i, costume_manager.category_unlocked[i]);
    }
    

    // Four purchase entries. The purchase count is loaded everywhere, including in the editor.
    for (int i = 0; i < 4; i++)
    {
            iap_manager.iap_purchase_count[i] = LocalGetInt("X4_PC" + i, iap_manager.iap_purchase_count[i]);
            // Price strings are only loaded outside the editor, so in the editor the in-memory
            // strings stay as they are. SaveToDevice still writes them in every case.
            if (!Application.isEditor)
            {
             iap_manager.iap_price_string[i] = LocalGetString("X4_PS" + i, iap_manager.iap_price_string[i]);
            }
    }
    
    IAPManager.GEMS_BOUGHT = LocalGetInt("TTS_GB", IAPManager.GEMS_BOUGHT);
    
    for (int i = 0; i < 30; i++)
    {
     
     // 30 entries with a float score and an int count each; scores go through the float helpers.
     mission_manager.mt_score[i]      = LocalGetFloat("ITYS" + i, mission_manager.mt_score[i]);
     mission_manager.mt_times[i]      = LocalGetInt("ITYT" + i, mission_manager.mt_times[i]);

    }
   
    for (int i = 0; i < 3; i++)
    {
     
     mission_manager.amt[i]      = LocalGetInt("IAM" + i, mission_manager.amt[i]);
     mission_manager.gems[i]      = LocalGetInt("IGE" + i, mission_manager.gems[i]);
     mission_manager.goal[i]      = LocalGetInt("IGO" + i, mission_manager.goal[i]);
     mission_manager.sub_type[i]        = LocalGetInt("IST" + i, mission_manager.sub_type[i]);
     // The mission type is stored as its underlying int and cast back. C# does not check that the
     // int matches a defined MissionType member.
     mission_manager.type[i]      = (MissionType)LocalGetInt("IMT" + i, (int)mission_manager.type[i]);

     // Strings go through LocalGetString, which hands the default value straight to
     // PlayerPrefs.GetString.
     mission_manager.name[i]      = LocalGetString("INM" + i, mission_manager.name[i]);
    }
    
    
    // Mission counters are single keys with a "Y" prefix. Each one must keep exactly the same key
    // here and in SaveToDevice, otherwise it silently keeps its in-memory value.
    mission_manager.m_3star_levels = LocalGetInt("Y3SL", mission_manager.m_3star_levels);
    mission_manager.m_collect_gems = LocalGetInt("YCG", mission_manager.m_collect_gems);
    mission_manager.m_collect_stars = LocalGetInt("YCS", mission_manager.m_collect_stars);
    mission_manager.m_comp_boost = LocalGetInt("YCB", mission_manager.m_comp_boost);
    mission_manager.m_comp_boost_type = LocalGetInt("YCBT", mission_manager.m_comp_boost_type);
    mission_manager.m_comp_costume_eye = LocalGetInt("YCCE", mission_manager.m_comp_costume_eye);
    mission_manager.m_comp_costume_hat = LocalGetInt("YCCH", mission_manager.m_comp_costume_hat);
    mission_manager.m_comp_level = LocalGetInt("YCL", mission_manager.m_comp_level);
    mission_manager.m_comp_upgraded_cat = LocalGetInt("YCUC", mission_manager.m_comp_upgraded_cat);
    mission_manager.m_crush_cage = LocalGetInt("YCCG", mission_manager.m_crush_cage);
    mission_manager.m_destroy_rocks = LocalGetInt("YDR", mission_manager.m_destroy_rocks);
    mission_manager.m_detonate_bomb = LocalGetInt("YDETB", mission_manager.m_detonate_bomb);
    mission_manager.m_do_blast = LocalGetInt("YDB", mission_manager.m_do_blast);

    mission_manager.m_hit_bumper = LocalGetInt("YHB", mission_manager.m_hit_bumper);
    mission_manager.m_saved_kittens = LocalGetInt("YSK", mission_manager.m_saved_kittens);
    mission_manager.m_top_speed = LocalGetInt("YTS", mission_manager.m_top_speed);
    mission_manager.m_travel_distance = LocalGetInt("YTD", mission_manager.m_travel_distance);
    mission_manager.m_use_any_power = LocalGetInt("YUAP", mission_manager.m_use_any_power);
    mission_manager.m_use_any_upgraded_power = LocalGetInt("YUAUP", mission_manager.m_use_any_upgraded_power);
    mission_manager.m_use_power = LocalGetInt("YUP", mission_manager.m_use_power);
    mission_manager.m_use_power_type= LocalGetInt("YUPT", mission_manager.m_use_power_type);
    mission_manager.m_0star_levels= LocalGetInt("Y0SL", mission_manager.m_0star_levels);
    mission_manager.m_1star_levels = LocalGetInt("Y1SL", mission_manager.m_1star_levels);
    mission_manager.m_2star_levels = LocalGetInt("Y2SL", mission_manager.m_2star_levels);
    mission_manager.m_4star_levels = LocalGetInt("Y4SL", mission_manager.m_4star_levels);
    mission_manager.m_5star_levels = LocalGetInt("Y5SL", mission_manager.m_5star_levels);
    mission_manager.m_play_level = LocalGetInt("YPL", mission_manager.m_play_level);
    mission_manager.m_allgem_level = LocalGetInt("YAGL", mission_manager.m_allgem_level);
    mission_manager.m_collect_stars_exp = LocalGetInt("YCSX", mission_manager.m_collect_stars_exp);
    mission_manager.m_collect_stars_ind = LocalGetInt("YCSI", mission_manager.m_collect_stars_ind);
    mission_manager.m_destroy_pegs = LocalGetInt("YDP", mission_manager.m_destroy_pegs);
    mission_manager.m_hit_buzzsaw = LocalGetInt("YHBZ", mission_manager.m_hit_buzzsaw);

    // rtg_level_min and rate_the_game_done are stored under the RTG_T and RTG_D keys.
    rtg_level_min = LocalGetInt("RTG_T", rtg_level_min);
    rate_the_game_done = LocalGetBool("RTG_D", rate_the_game_done);
   

    // 14 tutorial completion flags, stored as "TC0".."TC13".
    for (int i = 0; i < 14; i++)
    {
     tutorial_complete[i] = LocalGetBool("TC" + i, tutorial_complete[i]);
    }
    
    // The index of the active customisation slot is stored separately from the six slots'
    // contents.
    cm_slot_active      = LocalGetInt("CMSA",cm_slot_active);
    
    // Each of the six slots stores 13 ints, with the slot index appended to the key. For example,
    // the body texture of slot 3 is "CMTB3" and the thickness of slot 0 is "CMST0".
    for (int i = 0; i < 6; i++)
	{
		cm_slots[i].cm_tex_body		=	LocalGetInt("CMTB"  +i,cm_slots[i].cm_tex_body	        );
		cm_slots[i].cm_tex_pattern	=	LocalGetInt("CMTO"  +i,cm_slots[i].cm_tex_pattern	    );
		cm_slots[i].cm_tex_whiskers	=	LocalGetInt("CMTW"  +i,cm_slots[i].cm_tex_whiskers	    );
		cm_slots[i].cm_tex_tail		=	LocalGetInt("CMTT"  +i,cm_slots[i].cm_tex_tail	        );
		cm_slots[i].cm_tex_ears		=	LocalGetInt("CMTE"  +i,cm_slots[i].cm_tex_ears	        );
		cm_slots[i].cm_tex_paws		=	LocalGetInt("CMTP"  +i,cm_slots[i].cm_tex_paws	        );
		
		cm_slots[i].cm_cidx_body	=	LocalGetInt("CMIB"  +i,cm_slots[i].cm_cidx_body	        );
		cm_slots[i].cm_cidx_pattern	=	LocalGetInt("CMIO"  +i,cm_slots[i].cm_cidx_pattern	    );
		cm_slots[i].cm_cidx_eyes	=	LocalGetInt("CMIE"  +i,cm_slots[i].cm_cidx_eyes        	);
			
		cm_slots[i].cm_sz_body		=	LocalGetInt("CMSB"  +i,cm_slots[i].cm_sz_body	        );
		cm_slots[i].cm_sz_fur		=	LocalGetInt("CMSF"  +i,cm_slots[i].cm_sz_fur	        );
		cm_slots[i].cm_sz_length	=	LocalGetInt("CMSL"  +i,cm_slots[i].cm_sz_length        	);
		cm_slots[i].cm_sz_thick		=	LocalGetInt("CMST"  +i,cm_slots[i].cm_sz_thick	        );
	}
	
	
   
    // UpdateStarTotals only runs on the normal path, after the tile stars and every other value
    // have been loaded. The CLEAR_LOCAL path skips it.
    UpdateStarTotals();

  }


 }

 /// <summary>
 /// Has an empty body, so nothing is read from or merged with any cloud source.
 /// </summary>
 public void LoadAndMergeCloud()
 {
 }

 /// <summary>
 /// Priorities accumulate across calls; for example, 4 and then 7 gives 11, which reaches the
 /// threshold of 10. The save itself is deferred: this only marks it ready and sets the visual
 /// values. The total keeps growing until SaveToDevice resets it to 0.
 /// </summary>
 public void MaybeSaveToDevice(int priority)
 {  
    save_priority_total += priority;
    
    if (save_priority_total >= 10)
    {
        save_fade = 1;
        // Mathf.Max raises overbrighten to at least 1 without lowering a larger value that is
        // already set.
        overbrighten = Mathf.Max(1, overbrighten);
        ready_to_save = true;
        
    }
 }
 
 /// <summary>
 /// This is the only method here that acts on ready_to_save. It performs at most one save per call
 /// and clears the flag after SaveToDevice returns.
 /// </summary>
 public void UpdateSaving()
 {
    if (ready_to_save)
    {
        save_fade = 1;
        overbrighten = Mathf.Max(1, overbrighten);
        SaveToDevice();   
        ready_to_save = false;
    }
 }
 
 /// <summary>
 /// Resets the priority total first, so pending requests count toward the next threshold from zero.
 /// It then writes every key that LoadFromDevice reads, using the same prefixes and bounds, plus
 /// WLM_S.
 /// </summary>
 public void SaveToDevice()
 {
  save_priority_total = 0;
  DebugLog("Saving Data", true);

  // Writes the same 45 achievement slots that are read at load.
  for (int i = 0; i < 45; i++)
  {
   LocalSetLong("AV" + i, achieve_manager.achieve_value[i]);
   LocalSetBool("AC" + i, achieve_manager.achieve_complete[i]);
  }

  for (int i = 0; i < achieve_manager.variety_every_boost.Length; i++)
  {
   LocalSetBool("VEB" + i, achieve_manager.variety_every_boost[i]);
  }
  
  for (int i = 0; i < achieve_manager.variety_upgrade_cats.Length; i++)
  {
   LocalSetBool("VUC" + i, achieve_manager.variety_upgrade_cats[i]);
  }
 
  for (int i = 0; i < achieve_manager.variety_upgrade_powers.Length; i++)
  {
   LocalSetBool("VUP" + i, achieve_manager.variety_upgrade_powers[i]);
  }
  
  for (int i = 0; i < achieve_manager.variety_use_every_power.Length; i++)
  {
   LocalSetBool("VUEP" + i, achieve_manager.variety_use_every_power[i]);
  }

  LocalSetBool("OM", option_music);
  LocalSetBool("OFX", option_sfx);
  LocalSetBool("OIC", option_cloud_sync);
  LocalSetBool("OBL", option_blast_left);
  LocalSetBool("OND", opt_notify_days);
  LocalSetBool("ONS", opt_notify_skips);

  LocalSetInt("UMIT", UnityManager.itexture);
  LocalSetInt("UMITU", UnityManager.itexture_ui);
  LocalSetInt("UMIP", UnityManager.iparticle);

  LocalSetBool("IE", iap_enabled);
  LocalSetBool("RR", crush_ready);


  LocalSetInt("MGV", more_games_version);

  LocalSetInt("GWU", worlds_unlocked);

  LocalSetBool("OSM", old_school_mode);

  LocalSetLong("GGEMS", gems_total);
  LocalSetLong("GGEMS_G", gems_gotten);
  LocalSetLong("GGEMS_S", gems_spent);

  LocalSetInt("GSKL", skips_left);


  // The DateTime is split into six ints from seconds up to year, which mirrors the order in which
  // they are rebuilt on load.
  LocalSetInt("GSKT1", skips_next_time.Second);
  LocalSetInt("GSKT2", skips_next_time.Minute);
  LocalSetInt("GSKT3", skips_next_time.Hour);
  LocalSetInt("GSKT4", skips_next_time.Day);
  LocalSetInt("GSKT5", skips_next_time.Month);
  LocalSetInt("GSKT6", skips_next_time.Year);

  LocalSetInt("MVC", move_current_level);

  LocalSetBool("WLM_B", show_wlm_buttons);
  LocalSetBool("WLM_CS", show_wlm_can_skip);
  LocalSetBool("WLM_M", show_wlm_missions);
  LocalSetBool("WLM_R", show_wlm_replay);
  // WLM_S is written here, but LoadFromDevice never reads it.
  LocalSetBool("WLM_S", show_wlm_store);

  // Writes the tile keys in the same "Z" + index + letter form that is used on load, with flags
  // packed through GetFlags.
  for (int i = 0; i < MapManager.MAX_TILES; i++)
  {
   LocalSetInt("Z" + i + "F", map_manager.tile[i].GetFlags());
   LocalSetInt("Z" + i + "S", map_manager.tile[i].stars);
   LocalSetInt("Z" + i + "B", map_manager.tile[i].best);
   LocalSetInt("Z" + i + "L", map_manager.tile[i].lives);
   LocalSetInt("Z" + i + "Y", map_manager.tile[i].played);

  }


  LocalSetInt("CH_DY", day_yesterday);
  LocalSetInt("CH_DIR",days_in_a_row);

		// The seven unlock entries, written under ULC and ULA to match the load side.
		for (int i = 0; i < 7; i++)
		{
			LocalSetBool("ULC" + i, unlock_manager.unlock_complete[i]);
			LocalSetBool("ULA" + i, unlock_manager.unlock_available[i]);
		}

  	// Power counters are ints and power flags are bools, matching the helper that each key is read
  	// back with.
  	for (int i = 0; i < 3; i++)
   	{
    	LocalSetInt("KG_PG" + i,pows_gotten[i]);
    	LocalSetInt("KG_PU" + i,pows_used[i]);
    
    	LocalSetInt("KPA" + i,power_manager.pows_amt[i]);
    	LocalSetBool("KPUL" + i,power_manager.pows_unlocked[i]);
    	LocalSetBool("KPU" + i,power_manager.pows_upgraded[i]);

    	LocalSetBool("KPUU" + i,power_manager.pows_upgrade_unlocked[i]);
   	}
   	// The seven mod entries plus the slot and prev_mod keys, matching the load side.
   	for (int i = 0; i < 7; i++)
   	{
    	LocalSetBool("KMU" + i,power_manager.mods_unlocked[i]);
    	LocalSetBool("KMB" + i,power_manager.mods_bought[i]);
    	LocalSetBool("KMA" + i,power_manager.mods_active[i]);
   	}
    LocalSetBool("KS2U",power_manager.slot2_unlocked);
    LocalSetBool("KS3U",power_manager.slot3_unlocked);
    LocalSetBool("KS4U",power_manager.slot4_unlocked);
    LocalSetBool("KS2B",power_manager.slot2_bought);
    LocalSetBool("KS3B",power_manager.slot3_bought);
    LocalSetBool("KS4B",power_manager.slot4_bought);
    LocalSetInt("KPM1",power_manager.prev_mod1);
    LocalSetInt("KPM2",power_manager.prev_mod2);
    LocalSetInt("KPM3",power_manager.prev_mod3);

    // Writes the 31 costume flags and then the 5 category flags.
    for (int i = 0; i < 31; i++)
    {
     LocalSetBool("COSB" + i,costume_manager.bought[i]);
     LocalSetBool("COSE" + i,costume_manager.enabled[i]);
 
    }
 
    for (int i = 0; i < 5; i++)
    {    
     LocalSetBool("COCA" + i,costume_manager.category_unlocked[i]);
    }

    for (int i = 0; i < 4; i++)
    {
            LocalSetInt("X4_PC" + i, iap_manager.iap_purchase_count[i]);
            // Price strings are written in every environment, including the editor, where load
            // skips them.
            LocalSetString("X4_PS" + i, iap_manager.iap_price_string[i]);

    }
    
    
    // GEMS_BOUGHT is a static on IAPManager, so its value is shared rather than held per instance.
    LocalSetInt("TTS_GB", IAPManager.GEMS_BOUGHT);
    
    // Scores are written as floats to match LocalGetFloat on load.
    for (int i = 0; i < 30; i++)
    {
     
     LocalSetFloat("ITYS" + i, mission_manager.mt_score[i]);
     LocalSetInt("ITYT" + i, mission_manager.mt_times[i]);
     
    }

    for (int i = 0; i < 3; i++)
    {
     LocalSetInt("IAM" + i, mission_manager.amt[i]);
     LocalSetInt("IGE" + i, mission_manager.gems[i]);
     LocalSetInt("IGO" + i, mission_manager.goal[i]);
     LocalSetInt("IST" + i, mission_manager.sub_type[i]);
     // Stores the enum as an int; the load side casts it back.
     LocalSetInt("IMT" + i, (int)mission_manager.type[i]);

     LocalSetString("INM" + i, mission_manager.name[i]);
    }
    
    
    // Writes the mission counters under the same "Y" keys that LoadFromDevice reads.
    LocalSetInt("Y3SL", mission_manager.m_3star_levels);
    LocalSetInt("YCG", mission_manager.m_collect_gems);
    LocalSetInt("YCS", mission_manager.m_collect_stars);
    LocalSetInt("YCB", mission_manager.m_comp_boost);
    LocalSetInt("YCBT", mission_manager.m_comp_boost_type);
    LocalSetInt("YCCE", mission_manager.m_comp_costume_eye);
    LocalSetInt("YCCH", mission_manager.m_comp_costume_hat);
    LocalSetInt("YCL", mission_manager.m_comp_level);
    LocalSetInt("YCUC", mission_manager.m_comp_upgraded_cat);
    LocalSetInt("YCCG", mission_manager.m_crush_cage);
    LocalSetInt("YDR", mission_manager.m_destroy_rocks);
    LocalSetInt("YDETB", mission_manager.m_detonate_bomb);
    LocalSetInt("YDB", mission_manager.m_do_blast);

    LocalSetInt("YHB", mission_manager.m_hit_bumper);
    LocalSetInt("YSK", mission_manager.m_saved_kittens);
    LocalSetInt("YTS", mission_manager.m_top_speed);
    LocalSetInt("YTD", mission_manager.m_travel_distance);
    LocalSetInt("YUAP", mission_manager.m_use_any_power);
    LocalSetInt("YUAUP", mission_manager.m_use_any_upgraded_power);
    LocalSetInt("YUP", mission_manager.m_use_power);
    LocalSetInt("YUPT", mission_manager.m_use_power_type);
    LocalSetInt("Y0SL", mission_manager.m_0star_levels);
    LocalSetInt("Y1SL", mission_manager.m_1star_levels);
    LocalSetInt("Y2SL", mission_manager.m_2star_levels);
    LocalSetInt("Y4SL", mission_manager.m_4star_levels);
    LocalSetInt("Y5SL",mission_manager.m_5star_levels);
    LocalSetInt("YPL",mission_manager.m_play_level);
    LocalSetInt("YAGL",mission_manager.m_allgem_level);
    LocalSetInt("YCSX",mission_manager.m_collect_stars_exp);
    LocalSetInt("YCSI",mission_manager.m_collect_stars_ind);
    LocalSetInt("YDP",mission_manager.m_destroy_pegs);
    LocalSetInt("YHBZ",mission_manager.m_hit_buzzsaw);
    
    // Writes rtg_level_min and rate_the_game_done under RTG_T and RTG_D.
    LocalSetInt("RTG_T", rtg_level_min);
    LocalSetBool("RTG_D", rate_the_game_done);

    // Writes the 14 tutorial flags.
    for (int i = 0; i < 14; i++)
    {
     LocalSetBool("TC" + i, tutorial_complete[i]);
    }
    // Writes the active slot index and then the six customisation slots, with 13 ints each.
    LocalSetInt("CMSA",cm_slot_active);

    for (int i = 0; i < 6; i++)
   	{
   	LocalSetInt("CMTB"  +i,cm_slots[i].cm_tex_body	    );
   	LocalSetInt("CMTO"  +i,cm_slots[i].cm_tex_pattern	    );
   	LocalSetInt("CMTW"  +i,cm_slots[i].cm_tex_whiskers	);
   	LocalSetInt("CMTT"  +i,cm_slots[i].cm_tex_tail	    );
   	LocalSetInt("CMTE"  +i,cm_slots[i].cm_tex_ears	    );
   	LocalSetInt("CMTP"  +i,cm_slots[i].cm_tex_paws	    );
   	
   	LocalSetInt("CMIB"  +i,cm_slots[i].cm_cidx_body	    );
   	LocalSetInt("CMIO"  +i,cm_slots[i].cm_cidx_pattern	);
   	LocalSetInt("CMIE"  +i,cm_slots[i].cm_cidx_eyes    	);
    	
   	LocalSetInt("CMSB"  +i,cm_slots[i].cm_sz_body	    );
   	LocalSetInt("CMSF"  +i,cm_slots[i].cm_sz_fur	    );
   	LocalSetInt("CMSL"  +i,cm_slots[i].cm_sz_length    	);
   	LocalSetInt("CMST"  +i,cm_slots[i].cm_sz_thick	    );
   	}
   
   // Flushes once, after all the Set calls. The individual Local setters never flush, so this
   // single call persists the whole batch.
   LocalFlush();
  }

 /// <summary>
 /// Has an empty body, so no data is sent anywhere.
 /// </summary>
 public void SaveToCloud()
 {
 }

 /// <summary>
 /// The one place in this class that calls PlayerPrefs.Flush. SaveToDevice reaches it at the end of
 /// every save, including the save on the CLEAR_LOCAL path.
 /// </summary>
 public void LocalFlush()
 {
  PlayerPrefs.Flush();
 }


 /// <summary>
 /// Deliberately does nothing, as its own comment states.
 /// </summary>
 public void CloudFlush()
 {
  // don't flush the cloud
 }

 /// <summary>
 /// Returns the caller's default, whatever key is passed.
 /// </summary>
 public long CloudGetLong (string s, long default_value)
 {

  return default_value;
 }

 /// <summary>
 /// Returns 0 regardless of the key or the default supplied.
 /// </summary>
 public long CloudGetLongRaw(string s, long default_value)
 {

 
  return 0;
 }

 /// <summary>
 /// Returns 0 for every key.
 /// </summary>
 public int CloudGetIntRaw(string s)
 {

  return 0;
 }
 
  /// <summary>
  /// Returns the caller's default unchanged.
  /// </summary>
  public int CloudGetInt (string s, int default_value)
 {

  return default_value;
 }
 /// <summary>
 /// Returns the caller's default unchanged.
 /// </summary>
 public float CloudGetFloat (string s, float default_value)
 {

  return default_value;
 }
 
  /// <summary>
  /// Returns the caller's default unchanged.
  /// </summary>
  public float CloudGetFloatLOW (string s, float default_value)
 {

  return default_value;
 }
 
 /// <summary>
 /// Returns the caller's default unchanged.
 /// </summary>
 public string CloudGetStringNoCompare (string s, string default_value)
 {
  
  
  return default_value;
 }

 /// <summary>
 /// Returns the caller's default unchanged.
 /// </summary>
 public bool CloudGetBool (string s, bool default_value)
 {
	
  return default_value;

 }

 /// <summary>
 /// Discards the value; all of the cloud setters have empty bodies.
 /// </summary>
 public void CloudSetLong(string s, long new_value)
 {

 }

 public void CloudSetInt (string s, int new_value)
 {

 }

 public void CloudSetFloat (string s, float new_value)
 {

 }

 public void CloudSetString (string s, string new_value)
 {

 }
 public void CloudSetBool (string s, bool new_value)
 {

 }


 /// <summary>
 /// Checks HasKey first, so an absent key yields the caller's default rather than whatever GetLong
 /// would return for a missing entry. LoadFromDevice depends on this to keep in-memory values for
 /// keys that were never saved.
 /// </summary>
 public long LocalGetLong(string s, long default_value)
 {
  if (PlayerPrefs.HasKey(s))
   return PlayerPrefs.GetLong(s);

  return default_value;
 }

 /// <summary>
 /// Follows the same HasKey-then-read pattern as LocalGetLong, for ints.
 /// </summary>
 public int LocalGetInt(string s, int default_value)
 {
  if (PlayerPrefs.HasKey(s))
   return PlayerPrefs.GetInt(s);

  return default_value;
 }

 /// <summary>
 /// Follows the same pattern for floats; the mission scores are read through it.
 /// </summary>
 public float LocalGetFloat(string s, float default_value)
 {
  if (PlayerPrefs.HasKey(s))
   return PlayerPrefs.GetFloat(s);

  return default_value;
 }
 
	/// <summary>
	/// Unlike the other getters, it does no HasKey check and passes the default straight to
	/// GetString.
	/// </summary>
	public string LocalGetString (string s, string default_value)
 {
  return PlayerPrefs.GetString(s, default_value);
 }

 /// <summary>
 /// Follows the same HasKey pattern for bools, so a missing flag keeps its in-memory value instead
 /// of reading as false.
 /// </summary>
 public bool LocalGetBool (string s, bool default_value)
 {
  if (PlayerPrefs.HasKey(s))
   return PlayerPrefs.GetBool(s);

  return default_value;

 }

 /// <summary>
 /// The setters write without flushing; persisting the values depends on a later LocalFlush, as
 /// SaveToDevice does at its end.
 /// </summary>
 public void LocalSetLong(string s, long new_value)
 {
  PlayerPrefs.SetLong(s, new_value);
 }

 public void LocalSetInt(string s, int new_value)
 {
  PlayerPrefs.SetInt(s, new_value);
 }

 public void LocalSetFloat(string s, float new_value)
 {
  PlayerPrefs.SetFloat(s, new_value);
 }
 
 public void LocalSetString (string s, string new_value)
 {
  PlayerPrefs.SetString(s, new_value);
 }
 /// <summary>
 /// Uses the PreviewLabs SetBool, which the aliased PlayerPrefs class provides alongside SetLong.
 /// </summary>
 public void LocalSetBool(string s, bool new_value)
 {
  PlayerPrefs.SetBool(s, new_value);
 }
}

}
