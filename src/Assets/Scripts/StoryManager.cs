/*
 * Builds and plays timed story pages. StartPage picks a story from game.story_index and runs that
 * story's page script, which calls InitPage and then appends panels, sound cues and visual effects
 * to fixed-size parallel arrays. AddPanel pushes game.story_timer_max forward by its delay, and
 * each later AddSFX or AddVFX is timed from that value, so cues follow the most recent panel. Draw
 * compares game.story_timer with these start times to animate panels, draw or trigger effects, and
 * play each sound once. The arrays and counters persist between calls, so a page must be fully
 * scheduled before it is drawn.
 */
using UnityEngine;

#region StoryManager
namespace Ralvelia
{
	public class StoryManager
	{
		/// <summary>
		/// Page scripts must stay within these counts, because every Add method writes at the index
		/// given by the running count without a bounds check.
		/// </summary>
		public const int MAX_PANELS = 10;
		public const int MAX_SFX = 20;
		public const int MAX_VFX = 20;

		/// <summary>
		/// Source of the page timers, story and page indices, palette colours, audio and the draw
		/// calls used below.
		/// </summary>
		RGame		game;
		/// <summary>
		/// Count of the entries in use in each group of parallel arrays; InitPage resets them, and
		/// the Add methods increment them.
		/// </summary>
		public int			num_panels;
		public int			num_sfx;
		public int			num_vfx;
		/// <summary>
		/// Prefix of the texture enum names built in AddPanel; StartPage sets it before running the
		/// page script, which reads it.
		/// </summary>
		public string		story_name;

		/// <summary>
		/// Absolute timer values, not delays: each is game.story_timer_max after that panel's delay
		/// has been added.
		/// </summary>
		public float[]		panel_start;
		public Vector2[]	panel_pos;
		public PanelType[]	panel_type;
		public int[]		panel_tex;

		public float[]		sfx_start;
		public bool[]		sfx_played;
		public int[]		sfx_sound;
		public float[]		sfx_vol;
		public float[]		sfx_pitch;

		public float[]		vfx_start;
		public bool[]		vfx_played;
		public int[]		vfx_tex;
		public Vector2[]	vfx_pos;
		public Color[]		vfx_c1;
		public Color[]		vfx_c2;
		public float[]		vfx_scl;
		public VFXType[]	vfx_type;

		/// <summary>
		/// Allocates every array once at full capacity; later pages reuse them, and entries past
		/// the current counts keep stale data but are never read, since each loop stops at its
		/// count.
		/// </summary>
		public StoryManager( RGame g )
		{
			game = g;
			panel_start = new float[MAX_PANELS];
			panel_pos = new Vector2[MAX_PANELS];
			panel_type = new PanelType[MAX_PANELS];
			panel_tex = new int[MAX_PANELS];

			sfx_start = new float[MAX_SFX];
			sfx_played = new bool[MAX_SFX];
			sfx_sound = new int[MAX_SFX];
			sfx_vol = new float[MAX_SFX];
			sfx_pitch = new float[MAX_SFX];

			vfx_start = new float[MAX_VFX];
			vfx_played = new bool[MAX_VFX];
			vfx_type = new VFXType[MAX_VFX];
			vfx_pos = new Vector2[MAX_VFX];
			vfx_scl = new float[MAX_VFX];
			vfx_c1 = new Color[MAX_VFX];
			vfx_c2 = new Color[MAX_VFX];
			vfx_tex = new int[MAX_VFX];
		}

		/// <summary>
		/// Sets the name and page count before the script runs, because AddPanel reads story_name.
		/// A story_index other than 0–2 matches no case and leaves the previous page's data in
		/// place.
		/// </summary>
		public void StartPage( int pg )
		{

			switch( game.story_index )
			{
			case 0:
				story_name = "INTRO";
				game.story_page_max = 5;
				StartIntro(pg);
				break;

			case 1:
				story_name = "MID";
				game.story_page_max = 3;
				StartMid(pg);
				break;

			case 2:
				story_name = "END";
				game.story_page_max = 3;
				StartEnd(pg);
				break;
			}
		}

		public void Draw()
		{
			DoPanels();
		}

		#region pages

		#region Wind Princess

		/// <summary>
		/// Pages 0–4. Worked timing for page 0: panels start at 0.5, 4.3 (0.5+3.8), 6.3 and 8.05;
		/// the WAND_SPARKS effect starts at 8.25; the final += 3.2 leaves story_timer_max at 11.25.
		/// </summary>
		public void StartIntro( int pg )
		{

			switch( pg )
			{
			case 0:
				// Music is started before InitPage; the reset does not touch audio, so this order
				// has no effect on the timeline.
				game.audio.PlayMusic(5);
				InitPage();
				AddPanel(0.5f,978,327, PanelType.SLOW_FADE);
				AddSFX(0,  100, 0.6f,0.2f);
				AddSFX(0,  099, 0.6f,-0.3f);
				AddPanel(3.8f,396,903, PanelType.FADE);
				AddSFX(0.5f,162, 1f,0);
				AddPanel(	2,960,888, PanelType.FADE);
				AddVFX(0.2f,VFXType.GLOW_FADED,	1052,725, 1f, game.C_cat_spark0,game.C_cat_spark1, 30);
				AddSFX(0.25f,163,1f,0);
				AddPanel(1.75f,1593,881, PanelType.POP_MINOR);
				AddVFX(0.2f,VFXType.GLOW,		1635,713, 1.5f,game.C_cat_spark1,game.C_cat_spark2, 30);
				AddVFX(0.5f,VFXType.GLOW,		1635,713, 0.5f,game.C_cat_spark2,game.C_cat_spark4, 31);
				AddVFX(0.2f,VFXType.WAND_SPARKS,1587,753, 0.45f,game.C_cat_spark2,game.C_cat_spark4,41);
				AddSFX(0.8f,164,1f,0);
				AddSFX(0.7f,101,0.9f,0.2f);
				game.story_timer_max +=3.2f;
				break;
				
			case 1:
				InitPage();
				AddPanel(0.5f,488,321);
				AddSFX(0,46, 0.9f,0.05f);
				AddSFX(0.2f,49, 0.8f,-0.05f );
				AddSFX(0.4f,46, 0.7f,-0.05f );
				AddSFX(0.6f,49, 0.6f,0.05f);
				AddPanel(1.5f,1228,358, PanelType.POP_MINOR);
				AddSFX(0.1f,165,1f,0);
				AddPanel(1.5f,1714,352, PanelType.ZOOM);
				AddVFX(0.5f,VFXType.GLOW_FADED,1747,397, 1f, game.C_cat_spark0,game.C_cat_spark1, 29);
				AddSFX(0,52,1f,0.2f);
				AddPanel(2.6f,347,945, PanelType.POP);
				AddSFX(0,51,0.9f,0);
				// In C#, a leading zero does not make a literal octal, so 01 is cue 1 and 089
				// later on is cue 89.
				AddSFX(0.1f,01,0.8f,-0.3f);
				AddPanel(1,905,945, PanelType.SLOW_FADE);
				AddSFX(0.5f,166,1f,0);
				AddPanel(2.5f,1384,815, PanelType.POP);
				AddSFX(0,05,1f,0.05f);
				AddSFX(0.1f,109,0.6f,0.2f);
				AddSFX(0.4f,167,0.8f,0);
				AddPanel(0.75f,1736,824, PanelType.POP);
				AddSFX(0,51,1f,0.05f);
				AddSFX(0.1f,01,0.7f,-0.25f);
				AddPanel(0.7f,1382,1094, PanelType.POP);
				AddSFX(0,05,1f,0.1f);
				AddSFX(0.1f,109,0.6f,0.2f);
				AddSFX(0.4f,50,0.7f,-0.1f);
				AddPanel(0.65f,1736,1118, PanelType.POP);
				AddSFX(0,51,1f,0.05f);
				AddSFX(0.1f,01,0.7f,-0.25f);
				game.story_timer_max +=1.5f;
				break;

			case 2:
				InitPage();
				AddPanel(0.5f,340,348, PanelType.POP_MINOR);
				AddSFX(0,05,1f,0.1f);
				AddSFX(0.1f,109,1f,0);
				AddSFX(0.5f,167,0.9f,0.05f);
				AddPanel(1.8f,985,347, PanelType.FADE);
				AddSFX(0.1f,168,1f,0);
				AddPanel(1.8f,1611,346, PanelType.FADE);
				AddSFX(0.25f,169,1f,0);
				AddPanel(1.9f,974,998, PanelType.SLOW_FADE);
				AddSFX(0.5f,089,0.9f,-0.15f);
				AddSFX(0.8f,99,0.9f,0.1f);
				game.story_timer_max +=2.5f;
				break;

			case 3:
				InitPage();
				AddPanel(0.5f,488,323);
				AddSFX(0,46, 0.8f,0.05f);
				AddSFX(0.2f,47, 0.8f,0.1f );
				AddSFX(0.4f,48, 0.8f,0.05f );
				AddSFX(0.8f,49, 0.8f,0.1f);
				AddSFX(1.1f,50, 0.8f,0.05f);
				AddPanel(2.5f,1045,198, PanelType.SLAM);
				AddSFX(0,170,1f,0);
				AddPanel(0.7f,1350,203, PanelType.SLAM);
				AddSFX(0,171,1f,0);
				AddPanel(0.6f,1068,477, PanelType.SLAM);
				AddSFX(0,172,1f,0);
				AddPanel(0.5f,1355,472, PanelType.SLAM);
				AddSFX(0,173,1f,0);
				AddPanel(0.5f,1709,329, PanelType.SLOW_FADE);
				AddVFX(0.4f,VFXType.GLOW_FADED,		1729,304, 0.8f,game.C_cat_spark0,game.C_cat_spark1, 30 );
				AddVFX(0.7f,VFXType.WAND_CRACK1,	1724,417, 0.5f,game.C_cat_spark0,game.C_cat_spark1, 42 );
				AddVFX(0.9f,VFXType.WAND_CRACK1,	1738,292, 0.5f,game.C_cat_spark1,game.C_cat_spark2, 43 );
				AddVFX(1.45f,VFXType.FLASH_GLOW,	1711,445, 0.4f,game.C_cat_spark0,game.C_cat_spark1, 30 );
				AddVFX(1.4f,VFXType.WAND_CRACK1,	1724,417, 0.5f,game.C_cat_spark1,game.C_cat_spark3, 42 );
				AddVFX(1.6f,VFXType.WAND_CRACK1,	1738,292, 0.5f,game.C_cat_spark0,game.C_cat_spark1, 43 );
				AddVFX(1.8f,VFXType.WAND_CRACK1,	1724,417, 0.5f,game.C_cat_spark0,game.C_cat_spark1, 42 );
				AddVFX(2,VFXType.WAND_CRACK1,		1724,417, 0.5f,game.C_cat_spark2,game.C_cat_spark4, 42 );
				AddVFX(2.05f,VFXType.FLASH_GLOW,	1711,445, 0.6f,game.C_cat_spark3,game.C_cat_spark4, 29 );
				AddSFX(0,174,1f,0);
				AddPanel(2.5f,974,988, PanelType.SLOW_FADE );
				AddSFX(0.5f,100, 0.7f,-0.1f );
				// Cues may be added out of time order, because each is matched against the timer
				// on its own, so this one plays before the 0.5 cue above.
				AddSFX(0.25f,090, 1f,0.05f );
				game.story_timer_max +=3.5f;
				break;
			
			case 4:
				InitPage();
				AddPanel(0.5f,432,332);
				AddSFX(0,175,1f,0);
				AddPanel(2.25f,1150,353, PanelType.SLOW_FADE );
				AddVFX(0.3f,VFXType.WAND_CRACK2,	1144,331, 0.5f,game.C_cat_spark0,game.C_cat_spark2, 44);
				AddVFX(0.9f,VFXType.WAND_CRACK1,	1144,331, 0.5f,game.C_cat_spark2,game.C_cat_spark3, 44);
				AddVFX(1.35f,VFXType.WAND_CRACK1,	1144,331, 0.5f,game.C_cat_spark1,game.C_cat_spark3, 44);
				AddVFX(1.7f,VFXType.WAND_CRACK1,	1144,331, 0.5f,game.C_cat_spark2,game.C_cat_spark3, 44);
				AddVFX(2.1f,VFXType.WAND_CRACK1,	1144,331, 0.5f,game.C_cat_spark2,game.C_cat_spark3, 44);
				// These cracks start earlier than the ones added before them; DoPanels checks
				// every entry on every call, so the order in which they are added does not matter.
				AddVFX(0.2f,VFXType.WAND_CRACK2,	1071,481, 0.5f,game.C_cat_spark1,game.C_cat_spark3, 45);
				AddVFX(1f,VFXType.WAND_CRACK1,		1071,481, 0.5f,game.C_cat_spark2,game.C_cat_spark4, 45);
				AddVFX(1.3f,VFXType.WAND_CRACK1,	1071,481, 0.5f,game.C_cat_spark3,game.C_cat_spark4, 45);
				AddVFX(1.4f,VFXType.WAND_CRACK1,	1071,481, 0.5f,game.C_cat_spark3,game.C_cat_spark4, 45);
				AddVFX(1.8f,VFXType.WAND_CRACK1,	1071,481, 0.5f,game.C_cage_sparks2,game.C_cage_sparks3, 45);
				AddVFX(1.85f,VFXType.FLASH_GLOW,	1063,521, 0.9f,game.C_cage_sparks2,game.C_cage_sparks3, 30);
				AddVFX(2,VFXType.WAND_CRACK1,		1071,481, 0.5f,game.C_cage_sparks3,game.C_cage_sparks4, 45);
				AddVFX(2.05f,VFXType.FLASH_GLOW,	1063,521, 1.5f,game.C_cage_sparks3,game.C_cage_sparks4, 30);
				AddVFX(0.5f,VFXType.GLOW_FADED,	1157,303, 2f,game.C_cat_spark0,game.C_cat_spark1, 30);
				AddVFX(0.8f,VFXType.GLOW,	1063,521, 0.8f,game.C_cat_spark2,game.C_cat_spark3, 29);
				AddSFX(0,176,1f,0);
				AddSFX(0.5f,107, 1f,-0.5f);
				// Only the start time matters for MUSIC_FADE; its position, scale, colours and
				// texture are never read. With panels at 0.5 and 2.75, it fires at 3.75.
				AddVFX(1,VFXType.MUSIC_FADE, 0f,0f, 0f, game.C_white,game.C_white, 0);
				AddPanel(2,1653,354, PanelType.SLOW_FADE );
				AddSFX(0,177,1f,0);
				AddPanel(3.5f,973,907, PanelType.SLAM );
				AddVFX(0.5f,VFXType.FLASH_WIDE,1009,1069, 4.5f,game.C_cat_spark4,game.C_white, 30);
				AddVFX(0.6f,VFXType.WIDE_GLOW,1009,1039, 2f,game.C_white,game.C_cat_spark4, 31);
				AddSFX(0.5f,178,1f,0);
				game.story_timer_max +=5;
				break;
			}
		}
		#endregion Wind Princess 1

		#region Ordinary Girl
		/// <summary>
		/// Pages 0–2, starting music track 6 on the first page.
		/// </summary>
		public void StartMid( int pg )
		{
			switch( pg )
			{
			case 0:
				game.audio.PlayMusic(6);
				InitPage();
				AddPanel(0.5f,957,297, PanelType.SLOW_FADE );
				AddSFX(0.6f,087, 1f,-0.1f);
				AddSFX(0.9f,089, 1f,0.1f);
				AddSFX(1.2f,094, .3f,0);
				AddSFX(1.7f,096, .3f,0.1f);
				AddSFX(1.9f,090, .2f,0);
				AddSFX(2.3f,097, 0.25f,0.1f);
				AddSFX(0.2f,100, .15f,-0.1f);
				
				AddPanel(2.5f,971,921, PanelType.SLOW_FADE);
				AddSFX(0,099, 1f,-0.1f);
				AddSFX(0.7f,100, .8f,0.1f);
				game.story_timer_max +=5f;
				break;
			
			case 1:
				InitPage();
				AddPanel(0.5f,569,319);
				AddSFX(0.6f,095, 1f,-0.15f);
				AddPanel(2.5f,1483,343, PanelType.SLOW_FADE);
				AddSFX(0.5f,098, 1f,-0.1f);
				AddPanel(3f,959,939);
				AddSFX(0.5f,094, 1f,-0.05f);
				AddSFX(1,097, 1f,0);
				AddSFX(1.5f,098, 1f,0.1f);
				AddSFX(2,096, 1f,0.05f);
				AddVFX(3,VFXType.MUSIC_FADE, 0f,0f, 0f, game.C_white,game.C_white, 0);
				game.story_timer_max +=4.5f;
				break;

			case 2:
				InitPage();
				// SLOW_ZOOM is used only here; at 0.4 per second it needs 2.5 s to reach full
				// alpha and full scale.
				AddPanel(0.5f,979,619, PanelType.SLOW_ZOOM );
				AddSFX(0,179,1f,0);
				game.story_timer_max +=7f;
				break;
			}
		}

		#endregion Ordinary Girl

		#region Wind Princess 2

		/// <summary>
		/// Pages 0–2, starting music track 7 on the first page.
		/// </summary>
		public void StartEnd( int pg )
		{
			switch( pg )
			{
			case 0:
				game.audio.PlayMusic(7);
				InitPage();
				AddPanel(0.5f,488,322, PanelType.SLOW_FADE );
				AddSFX(0.25f,099,1f,0);
				AddSFX(0.65f,100,1f,-0.1f);
				AddPanel(4f,1160,347,PanelType.POP_MINOR);
				AddSFX(0.25f,180,1f,0);
				AddPanel(1f,1645,355,PanelType.POP );
				AddSFX(0.5f,181,1f,0);
				AddSFX(0,005,0.8f,0);
				AddSFX(0.1f,109,0.8f,0);
				AddPanel(2.5f,327,948 );
				AddSFX(0.5f,182,1f,0);
				AddPanel(3f,956,958 );
				AddSFX(0.5f,183,1f,0);
				AddPanel(2,1573,976,PanelType.POP_MINOR);
				AddVFX(0.5f,VFXType.GLOW_FADED,1507,857, 0.9f,game.C_cat_spark2,game.C_cat_spark3, 2);
				AddVFX(0.3f,VFXType.FLASH_GLOW,1507,857, 1.4f,game.C_cat_spark4,game.C_cat_spark3, 2);
				AddSFX(0.3f,184, 1f,0);
				AddSFX(0.3f,069, 1f,-0.2f);
				game.story_timer_max +=3.5f;
				break;

			case 1:
				InitPage();
				AddPanel(0.5f,415,297 );
				AddSFX(0.5f,185, 1f,0);
				AddPanel(3f,1203,303,PanelType.POP_MINOR );
				AddSFX(0.5f,091, 1f,0);
				AddSFX(1f,092, 1f,0.2f);
				AddSFX(0.7f,093, 1f,0);
				AddSFX(0.3f,092, 1f,-0.2f);
				AddSFX(1.3f,091, 1f,-0.25f);
				AddPanel(3.5f,1737,303 );
				AddVFX(0.25f,VFXType.GLOW_FADED,	1736,233, 1f,game.C_cat_spark1,game.C_cat_spark2, 2);
				AddVFX(0.75f,VFXType.GLOW_FADED,	1736,233, 0.8f,game.C_cat_spark2,game.C_cat_spark3, 2);
				AddVFX(1.25f,VFXType.GLOW,			1736,233, 0.6f,game.C_cat_spark4,game.C_white, 2);
				AddSFX(0.3f,186, 1f,0 );
				AddVFX(1f,VFXType.MUSIC_FADE, 0f,0f, 0f, game.C_white,game.C_white, 0);
				AddPanel(4f,391,913,PanelType.POP );
				AddSFX(0.3f,187, 1f,0 );
				AddPanel(3f,1047,913,PanelType.POP_MINOR );
				AddSFX(0.25f,188, 1f,0 );
				AddPanel(2f,1600,921,PanelType.POP_MINOR );
				AddSFX(0.5f,189, 1f,0 );
				AddSFX(1.5f,049, 1f,0 );
				game.story_timer_max +=3.5f;
				break;

			case 2:
				InitPage();
				AddPanel(0.5f,937,609,PanelType.SLOW_SLAM );
				AddSFX(0.5f,190, 1f,00);
				AddSFX(0,099, 0.25f,0);
				AddSFX(0.7f,100, 0.45f,0.15f);
				AddSFX(1.5f,101, 0.8f,0);
				AddSFX(2,102, 0.8f,0.2f );
				AddSFX(2.5f,103, 0.8f,0 );
				AddSFX(3.5f,101, 0.8f,0.2f );
				AddSFX(3,102, 0.8f,-0.05f);
				// Holds the last panel for 11.5 s after its start.
				game.story_timer_max +=5+6.5f;
				break;
			}
		}
		#endregion Wind Princess 2
		#endregion pages

		#region display
		/// <summary>
		/// The delay counts from the previous panel and moves the page clock forward, so effects
		/// and sounds added after this call are timed from this panel. The texture comes from an
		/// enum name: INTRO on game.story_page 0 with two panels already added gives "INTRO1_03".
		/// It uses game.story_page, not the script's pg, so the two must agree. Enum.Parse throws
		/// if the name does not exist.
		/// </summary>
		public void AddPanel( float time, float px, float py, PanelType pt = PanelType.FADE )
		{
			game.story_timer_max+= time;
			panel_start[num_panels] = game.story_timer_max;
			// Coordinates are shifted by (960, 640), so stored positions are offsets from that
			// point.
			panel_pos[num_panels].x = px-960;
			panel_pos[num_panels].y = py-640;
			panel_type[num_panels] = pt;
			string str = story_name+(game.story_page+1) +"_0"+(num_panels+1);
			switch( game.story_index )
			{
			case 0: panel_tex[num_panels] = (int)(System.Enum.Parse(typeof(AtlasIndex10), str)); break;
			case 1: panel_tex[num_panels] = (int)(System.Enum.Parse(typeof(AtlasIndex11), str)); break;
			case 2: panel_tex[num_panels] = (int)(System.Enum.Parse(typeof(AtlasIndex12), str)); break;
			}
			num_panels++;
		}
		
		public void AddVFX( float time, VFXType vt, float px, float py, float scl, Color c1, Color c2, int tex )
		{
			// Times from the latest panel's start and does not move the clock. For example, 0.2
			// after a panel at 6.3 starts at 6.5.
			vfx_start[num_vfx] = game.story_timer_max+time;
			vfx_type[num_vfx] = vt;
			vfx_pos[num_vfx].x = px-960;
			vfx_pos[num_vfx].y = py-640;
			// Starting scale only: WIDE_GLOW and WAND_SPARKS add to this stored value while they
			// play.
			vfx_scl[num_vfx] = scl;
			vfx_c1[num_vfx] = c1;
			vfx_c2[num_vfx] = c2;
			vfx_tex[num_vfx] = tex;
			vfx_played[num_vfx] = false;
			num_vfx++;
		}
		
		public void AddSFX( float time, int sfx, float vol = 1, float pitch = 0 )
		{
			// Same timing rule as AddVFX; the played flag is cleared so that the cue fires once in
			// DoPanels.
			sfx_start[num_sfx] = game.story_timer_max+time;
			sfx_sound[num_sfx] = sfx;
			sfx_vol[num_sfx] = vol;
			sfx_pitch[num_sfx] = pitch;
			sfx_played[num_sfx] = false;
			num_sfx++;
		}

		/// <summary>
		/// Must run before any Add call on a page; otherwise entries append to the previous page's
		/// and are timed from its clock. The arrays themselves are not cleared.
		/// </summary>
		public void InitPage()
		{
			game.story_timer_max = 0;
			num_panels = 0;
			num_sfx = 0;
			num_vfx = 0;
		}

		/// <summary>
		/// Runs three passes: panel animation, effects and sound triggers. For a time before an
		/// entry's start, the elapsed value is negative and clamps to 0, so panels are still drawn,
		/// but fully transparent.
		/// </summary>
		public void DoPanels()
		{
			float time = game.story_timer;
			float alpha = 0;
			// Every PanelType branch overwrites both values; a type that matches none would reuse
			// the previous panel's alpha and scale.
			float scl = 0.5f;
			for( int i = 0; i < num_panels; ++i )
			{
				if( panel_type[i] == PanelType.FADE )
				{
					// FADE example: 0.25 s after the start, alpha is 0.5 and the scale factor is
					// 0.25; alpha reaches 1 at 0.5 s and the scale factor reaches 1 at 1 s. The
					// result is halved, as in every branch.
					alpha = Mathf.Clamp01((time-panel_start[i])*2f);
					scl = Mathf.Clamp01(time-panel_start[i]);
					scl = 0.5f * Mathfx.Sinerp(0.98f,1f,scl);	
				}
				else if( panel_type[i] ==  PanelType.SLOW_FADE )
				{
					alpha = Mathf.Clamp01((time-panel_start[i])*0.75f);
					scl = Mathf.Clamp01((time-panel_start[i])*0.75f);
					scl = 0.5f * Mathfx.Sinerp(0.99f,1f,scl);	
				}
				else if( panel_type[i] ==  PanelType.ZOOM )
				{
					alpha = Mathf.Clamp01((time-panel_start[i])*0.5f);
					scl = Mathf.Clamp01((time-panel_start[i])*0.4f);
					scl = 0.5f * Mathfx.Sinerp(0.6f,1f,scl);	
				}
				else if( panel_type[i] ==  PanelType.SLOW_ZOOM )
				{
					alpha = Mathf.Clamp01((time-panel_start[i])*0.4f);
					scl = Mathf.Clamp01((time-panel_start[i])*0.4f);
					scl = 0.5f * Mathfx.Sinerp(0.8f,1f,scl);	
				}
				else if( panel_type[i] ==  PanelType.POP_MINOR )
				{
					alpha = Mathf.Clamp01((time-panel_start[i])*2f);
					scl = Mathf.Clamp01((time-panel_start[i])*1.5f);
					scl = 0.5f * Mathfx.Berp2(0.7f,1f,scl);	
				}
				else if( panel_type[i] ==  PanelType.POP )
				{
					alpha = Mathf.Clamp01((time-panel_start[i])*3f);
					scl = Mathf.Clamp01((time-panel_start[i])*2);
					scl = 0.5f * Mathfx.Berp2(0.2f,1f,scl);	
				}
				else if( panel_type[i] ==  PanelType.SLAM )
				{
					alpha = Mathf.Clamp01((time-panel_start[i])*2f);
					scl = Mathf.Clamp01((time-panel_start[i])*2);
					scl = 0.5f * Mathfx.Coserp(2f,1f,scl);	
				}
				else if( panel_type[i] ==  PanelType.SLOW_SLAM )
				{
					alpha = Mathf.Clamp01((time-panel_start[i])*0.5f);
					scl = Mathf.Clamp01((time-panel_start[i])*0.5f);
					scl = 0.5f * Mathfx.Coserp(1.5f,1f,scl);	
				}

				// A shadow is drawn first, offset by Vector2.up*5, so the panel covers it; its
				// alpha is alpha² × 0.4, so alpha 0.5 gives a shadow of 0.1.
				game.DrawSpriteUI( panel_pos[i] + Vector2.up*5, scl, scl, game.C_black, alpha*alpha*0.4f, panel_tex[i] );
				game.DrawSpriteUI( panel_pos[i], scl, scl, game.C_white, alpha, panel_tex[i] );
			}

			for( int i = 0; i < num_vfx; ++i )
			{
				Color c;
				switch( vfx_type[i] )
				{
				case VFXType.GLOW:
				case VFXType.WIDE_GLOW:
				case VFXType.GLOW_FADED:
					// The colour is picked at random between c1 and c2 on every call, which makes
					// it flicker.
					c = Color.Lerp(vfx_c1[i],vfx_c2[i],UnityEngine.Random.Range(0,1f));
					// GLOW fades in to 1 over one second, while WIDE_GLOW and GLOW_FADED cap at
					// 0.5. The effect stays visible for the rest of the page.
					alpha = Mathf.Clamp01(time-vfx_start[i])*(vfx_type[i] !=  VFXType.GLOW?0.5f:1f);
					// The base size is re-rolled between 200 and 250 on every call and multiplied
					// by the stored scale.
					scl = UnityEngine.Random.Range(200f,250f);
					if( alpha > 0 )
					{
						if( vfx_type[i] ==  VFXType.WIDE_GLOW )
						{
							// The stored scale grows by 0.3 × RGame.FRAMETIME_ACTUAL on each drawn
							// call and keeps growing until the page is rebuilt; the quad is twice
							// as wide as it is tall.
							vfx_scl[i] += RGame.FRAMETIME_ACTUAL*0.3f;
							game.DrawQuadUI( vfx_pos[i], scl*2f*vfx_scl[i],scl*vfx_scl[i], c, alpha, vfx_tex[i] );
						}
						else
							game.DrawQuadUI( vfx_pos[i], scl*vfx_scl[i],scl*vfx_scl[i], c, alpha, vfx_tex[i] );
					}
					break;
				case VFXType.FLASH_GLOW:
				case VFXType.FLASH_WIDE:
					c = Color.Lerp(vfx_c1[i],vfx_c2[i],UnityEngine.Random.Range(0,1f));
					// Zero before the start, then 1 falling to 0 over 2/3 s, times a random
					// 0.75–1. For example, 0.4 s in gives (1−0.6) × random = 0.3–0.4.
					alpha = time<vfx_start[i]?0:Mathf.Clamp01(1-(time-vfx_start[i])*1.5f)*UnityEngine.Random.Range(0.75f,1f);
					scl = UnityEngine.Random.Range(200f,250f);
					if( alpha > 0 )
					{
						if( vfx_type[i] ==  VFXType.FLASH_WIDE )
							game.DrawQuadUI( vfx_pos[i], scl*3f*vfx_scl[i],scl*vfx_scl[i], c, alpha, vfx_tex[i] );
						else
							game.DrawQuadUI( vfx_pos[i], scl*vfx_scl[i],scl*vfx_scl[i], c, alpha, vfx_tex[i] );
					}
					break;
				case VFXType.WAND_SPARKS:
					c = Color.Lerp(vfx_c1[i],vfx_c2[i],UnityEngine.Random.Range(0,1f));
					alpha = Mathf.Clamp01(time-vfx_start[i])*UnityEngine.Random.Range(0.75f,1f);
					if( alpha > 0)
					{
						// Sparks grow slowly, by 0.05 × RGame.FRAMETIME_ACTUAL per call, and are
						// drawn as a sprite rather than a quad.
						vfx_scl[i] += RGame.FRAMETIME_ACTUAL*0.05f;
						game.DrawSpriteUI( vfx_pos[i], vfx_scl[i],vfx_scl[i], c, alpha, vfx_tex[i] );
					}
					break;
				case VFXType.WAND_CRACK1:
					c = Color.Lerp(vfx_c1[i],vfx_c2[i],UnityEngine.Random.Range(0,1f));
					// Same short flash curve as FLASH_GLOW, but drawn at the fixed stored scale.
					alpha = time<vfx_start[i]?0:Mathf.Clamp01(1-(time-vfx_start[i])*1.5f)*UnityEngine.Random.Range(0.75f,1f);
					if( alpha > 0)
					{
						game.DrawSpriteUI( vfx_pos[i], vfx_scl[i],vfx_scl[i], c, alpha, vfx_tex[i] );
					}
					break;
				case VFXType.WAND_CRACK2:
					c = Color.Lerp(vfx_c1[i],vfx_c2[i],UnityEngine.Random.Range(0,1f));
					// Fades in over one second and then stays, flickering between half and full
					// alpha.
					alpha = Mathf.Clamp01(time-vfx_start[i])*UnityEngine.Random.Range(0.5f,1f);
					if( alpha > 0)
					{
						game.DrawSpriteUI( vfx_pos[i], vfx_scl[i],vfx_scl[i], c, alpha, vfx_tex[i] );
					}
					break;
				case VFXType.MUSIC_FADE:
					if( time > vfx_start[i] )
					{
						// Moves the start 50 later, so this branch runs once and does not set the
						// fade fields again on each following call.
						vfx_start[i] += 50;
						game.music_fade_amt = 1;
						game.music_fade_out = true;
						game.music_fade_wait = true;
						game.music_out_with_screen = false;
					}
					break;
				}
			}

			// Each cue fires the first time the timer reaches its start. If the timer skips past
			// several starts between calls, all of them play in the same call.
			for( int i = 0; i < num_sfx; ++i )
			{
				if( sfx_start[i] <= game.story_timer && !sfx_played[i] )
				{
					sfx_played[i] = true;
					game.audio.PlayCue(sfx_sound[i], sfx_vol[i],sfx_pitch[i], true );
				}
			}
		}

		#endregion display
	}
	#endregion StoryManager
}
