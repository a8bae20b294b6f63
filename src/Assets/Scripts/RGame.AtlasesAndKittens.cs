using UnityEngine;
using System;

namespace Ralvelia
{		
	public partial class RGame
	{	
		/// <summary>
		/// Fills the 2048x2048 atlas with 26 sprite rectangles in texture pixels. Sprites are
		/// looked up by array index, so reordering entries changes what every numeric texture index
		/// draws.
		/// </summary>
		public void InitAtlas4(GameAtlas atlas)
		{
			// Rectangles below are absolute pixel positions on a texture of this size, separated
			// by small gutters: bg_gameplay_1 at L 1, W 436 ends at x 437, and wing_up2 starts at
			// 439.
			atlas.width = 2048;
			atlas.height = 2048;
			// The array length must equal the number of entries set below. Fields are written in
			// place on the new array, which works only because AtlasCoord elements already exist
			// after allocation as a value type, not as null references.
			atlas.coordinates = new AtlasCoord[26];
					
			// (gameuiatlas) arrow_head1: uv (L: 902, T: 534, W: 275, H: 252) on_texture (L: 902, T: 534, W: 275, H: 252)
			atlas.coordinates[0].left = 902;
			atlas.coordinates[0].top = 534;
			atlas.coordinates[0].width = 275;
			atlas.coordinates[0].height = 252;
			
			// (gameuiatlas) body_tailflower1: uv (L: 439, T: 534, W: 201, H: 322) on_texture (L: 439, T: 534, W: 201, H: 322)
			atlas.coordinates[1].left = 439;
			atlas.coordinates[1].top = 534;
			atlas.coordinates[1].width = 201;
			atlas.coordinates[1].height = 322;
			
			// (gameuiatlas) button_popup_newlevel_1: uv (L: 1441, T: 777, W: 275, H: 231) on_texture (L: 1441, T: 777, W: 275, H: 231)
			atlas.coordinates[2].left = 1441;
			atlas.coordinates[2].top = 777;
			atlas.coordinates[2].width = 275;
			atlas.coordinates[2].height = 231;
			
			// (gameuiatlas) leg1: uv (L: 902, T: 788, W: 270, H: 215) on_texture (L: 902, T: 788, W: 270, H: 215)
			atlas.coordinates[3].left = 902;
			atlas.coordinates[3].top = 788;
			atlas.coordinates[3].width = 270;
			atlas.coordinates[3].height = 215;
			
			// (gameuiatlas) eye2: uv (L: 1917, T: 298, W: 113, H: 100) on_texture (L: 1917, T: 298, W: 113, H: 100)
			atlas.coordinates[4].left = 1917;
			atlas.coordinates[4].top = 298;
			atlas.coordinates[4].width = 113;
			atlas.coordinates[4].height = 100;
			
			// (gameuiatlas) arm1: uv (L: 203, T: 792, W: 150, H: 210) on_texture (L: 203, T: 792, W: 150, H: 210)
			atlas.coordinates[5].left = 203;
			atlas.coordinates[5].top = 792;
			atlas.coordinates[5].width = 150;
			atlas.coordinates[5].height = 210;
			
			// (gameuiatlas) dot: uv (L: 1850, T: 431, W: 135, H: 242) on_texture (L: 1850, T: 431, W: 135, H: 242)
			atlas.coordinates[6].left = 1850;
			atlas.coordinates[6].top = 431;
			atlas.coordinates[6].width = 135;
			atlas.coordinates[6].height = 242;
			
			// (gameuiatlas) smoke1: uv (L: 203, T: 553, W: 220, H: 237) on_texture (L: 203, T: 553, W: 220, H: 237)
			atlas.coordinates[7].left = 203;
			atlas.coordinates[7].top = 553;
			atlas.coordinates[7].width = 220;
			atlas.coordinates[7].height = 237;
			
			// (gameuiatlas) button_pause_up1: uv (L: 1718, T: 777, W: 208, H: 228) on_texture (L: 1718, T: 777, W: 208, H: 228)
			atlas.coordinates[8].left = 1718;
			atlas.coordinates[8].top = 777;
			atlas.coordinates[8].width = 208;
			atlas.coordinates[8].height = 228;
			
			// (gameuiatlas) cat1: uv (L: 1567, T: 431, W: 281, H: 344) on_texture (L: 1567, T: 431, W: 281, H: 344)
			atlas.coordinates[9].left = 1567;
			atlas.coordinates[9].top = 431;
			atlas.coordinates[9].width = 281;
			atlas.coordinates[9].height = 344;
			
			// (gameuiatlas) arrow_head3: uv (L: 1179, T: 534, W: 260, H: 251) on_texture (L: 1179, T: 534, W: 260, H: 251)
			atlas.coordinates[10].left = 1179;
			atlas.coordinates[10].top = 534;
			atlas.coordinates[10].width = 260;
			atlas.coordinates[10].height = 251;
			
			// (gameuiatlas) wing_up2_i: uv (L: 1, T: 945, W: 153, H: 126) on_texture (L: 1, T: 945, W: 153, H: 126)
			atlas.coordinates[11].left = 1;
			atlas.coordinates[11].top = 945;
			atlas.coordinates[11].width = 153;
			atlas.coordinates[11].height = 126;
			
			// (gameuiatlas) button_pause_down_gray1: uv (L: 1, T: 553, W: 200, H: 246) on_texture (L: 1, T: 553, W: 200, H: 246)
			atlas.coordinates[12].left = 1;
			atlas.coordinates[12].top = 553;
			atlas.coordinates[12].width = 200;
			atlas.coordinates[12].height = 246;
			
			// (gameuiatlas) amigo: uv (L: 1567, T: 1, W: 348, H: 428) on_texture (L: 1567, T: 1, W: 348, H: 428)
			atlas.coordinates[13].left = 1567;
			atlas.coordinates[13].top = 1;
			atlas.coordinates[13].width = 348;
			atlas.coordinates[13].height = 428;
			
			// (gameuiatlas) button_r: uv (L: 642, T: 821, W: 228, H: 198) on_texture (L: 642, T: 821, W: 228, H: 198)
			atlas.coordinates[14].left = 642;
			atlas.coordinates[14].top = 821;
			atlas.coordinates[14].width = 228;
			atlas.coordinates[14].height = 198;
			
			// (gameuiatlas) arm2: uv (L: 1179, T: 787, W: 159, H: 219) on_texture (L: 1179, T: 787, W: 159, H: 219)
			atlas.coordinates[15].left = 1179;
			atlas.coordinates[15].top = 787;
			atlas.coordinates[15].width = 159;
			atlas.coordinates[15].height = 219;
			
			// (gameuiatlas) Icon-72: uv (L: 1129, T: 1, W: 436, H: 531) on_texture (L: 1129, T: 1, W: 436, H: 531)
			atlas.coordinates[16].left = 1129;
			atlas.coordinates[16].top = 1;
			atlas.coordinates[16].width = 436;
			atlas.coordinates[16].height = 531;
			
			// (gameuiatlas) bg_gameplay_1: uv (L: 1, T: 1, W: 436, H: 550) on_texture (L: 1, T: 1, W: 436, H: 550)
			atlas.coordinates[17].left = 1;
			atlas.coordinates[17].top = 1;
			atlas.coordinates[17].width = 436;
			atlas.coordinates[17].height = 550;
			
			// (gameuiatlas) wing_up2: uv (L: 439, T: 1, W: 688, H: 531) on_texture (L: 439, T: 1, W: 688, H: 531)
			atlas.coordinates[18].left = 439;
			atlas.coordinates[18].top = 1;
			atlas.coordinates[18].width = 688;
			atlas.coordinates[18].height = 531;
			
			// (gameuiatlas) pausegui: uv (L: 642, T: 534, W: 258, H: 285) on_texture (L: 642, T: 534, W: 258, H: 285)
			atlas.coordinates[19].left = 642;
			atlas.coordinates[19].top = 534;
			atlas.coordinates[19].width = 258;
			atlas.coordinates[19].height = 285;
			
			// (gameuiatlas) wing_up3_i: uv (L: 156, T: 1004, W: 153, H: 126) on_texture (L: 156, T: 1004, W: 153, H: 126)
			atlas.coordinates[20].left = 156;
			atlas.coordinates[20].top = 1004;
			atlas.coordinates[20].width = 153;
			atlas.coordinates[20].height = 126;
			
			// (gameuiatlas) tail1: uv (L: 1, T: 801, W: 138, H: 142) on_texture (L: 1, T: 801, W: 138, H: 142)
			atlas.coordinates[21].left = 1;
			atlas.coordinates[21].top = 801;
			atlas.coordinates[21].width = 138;
			atlas.coordinates[21].height = 142;
			
			// (gameuiatlas) bg_w: uv (L: 1987, T: 400, W: 58, H: 56) on_texture (L: 1987, T: 400, W: 58, H: 56)
			atlas.coordinates[22].left = 1987;
			atlas.coordinates[22].top = 400;
			atlas.coordinates[22].width = 58;
			atlas.coordinates[22].height = 56;
			
			// (gameuiatlas) eye1: uv (L: 1917, T: 193, W: 98, H: 103) on_texture (L: 1917, T: 193, W: 98, H: 103)
			atlas.coordinates[23].left = 1917;
			atlas.coordinates[23].top = 193;
			atlas.coordinates[23].width = 98;
			atlas.coordinates[23].height = 103;
			
			// (gameuiatlas) arrow_head2: uv (L: 355, T: 858, W: 202, H: 189) on_texture (L: 355, T: 858, W: 202, H: 189)
			atlas.coordinates[24].left = 355;
			atlas.coordinates[24].top = 858;
			atlas.coordinates[24].width = 202;
			atlas.coordinates[24].height = 189;
			
			// (gameuiatlas) body_tailflower_fin1: uv (L: 1917, T: 1, W: 121, H: 190) on_texture (L: 1917, T: 1, W: 121, H: 190)
			atlas.coordinates[25].left = 1917;
			atlas.coordinates[25].top = 1;
			atlas.coordinates[25].width = 121;
			atlas.coordinates[25].height = 190;
		}
		
		/// <summary>
		/// Second UI atlas, with the same layout as InitAtlas4 and 42 entries. Names repeat across
		/// atlases with different slots and rectangles: eye1 is index 23 at (1917, 193) in the
		/// first and index 39 at (987, 1379) here. An index only means something together with its
		/// atlas.
		/// </summary>
		public void InitAtlas5(GameAtlas atlas)
		{
			atlas.width = 2048;
			atlas.height = 2048;
			// Length 42 covers indices 0 to 41; adding a sprite means raising this count too.
			atlas.coordinates = new AtlasCoord[42];
				
			// (gameuiatlas2) button_popup_closed1: uv (L: 987, T: 1235, W: 117, H: 142) on_texture (L: 987, T: 1235, W: 117, H: 142)
			atlas.coordinates[0].left = 987;
			atlas.coordinates[0].top = 1235;
			atlas.coordinates[0].width = 117;
			atlas.coordinates[0].height = 142;
			
			// (gameuiatlas2) arrow_neutral: uv (L: 1452, T: 1317, W: 117, H: 126) on_texture (L: 1452, T: 1317, W: 117, H: 126)
			atlas.coordinates[1].left = 1452;
			atlas.coordinates[1].top = 1317;
			atlas.coordinates[1].width = 117;
			atlas.coordinates[1].height = 126;
			
			// (gameuiatlas2) body_tailflower5: uv (L: 176, T: 952, W: 234, H: 244) on_texture (L: 176, T: 952, W: 234, H: 244)
			atlas.coordinates[2].left = 176;
			atlas.coordinates[2].top = 952;
			atlas.coordinates[2].width = 234;
			atlas.coordinates[2].height = 244;
			
			// (gameuiatlas2) body_tailflower4: uv (L: 412, T: 954, W: 234, H: 244) on_texture (L: 412, T: 954, W: 234, H: 244)
			atlas.coordinates[3].left = 412;
			atlas.coordinates[3].top = 954;
			atlas.coordinates[3].width = 234;
			atlas.coordinates[3].height = 244;
			
			// (gameuiatlas2) body_tailflower2: uv (L: 884, T: 989, W: 234, H: 244) on_texture (L: 884, T: 989, W: 234, H: 244)
			atlas.coordinates[4].left = 884;
			atlas.coordinates[4].top = 989;
			atlas.coordinates[4].width = 234;
			atlas.coordinates[4].height = 244;
			
			// (gameuiatlas2) body_tailflower3: uv (L: 648, T: 954, W: 234, H: 244) on_texture (L: 648, T: 954, W: 234, H: 244)
			atlas.coordinates[5].left = 648;
			atlas.coordinates[5].top = 954;
			atlas.coordinates[5].width = 234;
			atlas.coordinates[5].height = 244;
			
			// (gameuiatlas2) body_tailflower1: uv (L: 1120, T: 989, W: 234, H: 241) on_texture (L: 1120, T: 989, W: 234, H: 241)
			atlas.coordinates[6].left = 1120;
			atlas.coordinates[6].top = 989;
			atlas.coordinates[6].width = 234;
			atlas.coordinates[6].height = 241;
			
			// (gameuiatlas2) eye5: uv (L: 752, T: 1235, W: 233, H: 151) on_texture (L: 752, T: 1235, W: 233, H: 151)
			atlas.coordinates[7].left = 752;
			atlas.coordinates[7].top = 1235;
			atlas.coordinates[7].width = 233;
			atlas.coordinates[7].height = 151;
			
			// (gameuiatlas2) body_tailflower_fin3: uv (L: 1871, T: 1300, W: 106, H: 140) on_texture (L: 1871, T: 1300, W: 106, H: 140)
			atlas.coordinates[8].left = 1871;
			atlas.coordinates[8].top = 1300;
			atlas.coordinates[8].width = 106;
			atlas.coordinates[8].height = 140;
			
			// (gameuiatlas2) button_popup_openednew1: uv (L: 1797, T: 1065, W: 243, H: 233) on_texture (L: 1797, T: 1065, W: 243, H: 233)
			atlas.coordinates[9].left = 1797;
			atlas.coordinates[9].top = 1065;
			atlas.coordinates[9].width = 243;
			atlas.coordinates[9].height = 233;
			
			// (gameuiatlas2) muzzle_smile: uv (L: 1911, T: 617, W: 126, H: 147) on_texture (L: 1911, T: 617, W: 126, H: 147)
			atlas.coordinates[10].left = 1911;
			atlas.coordinates[10].top = 617;
			atlas.coordinates[10].width = 126;
			atlas.coordinates[10].height = 147;
			
			// (gameuiatlas2) eye6: uv (L: 773, T: 825, W: 117, H: 126) on_texture (L: 773, T: 825, W: 117, H: 126)
			atlas.coordinates[11].left = 773;
			atlas.coordinates[11].top = 825;
			atlas.coordinates[11].width = 117;
			atlas.coordinates[11].height = 126;
			
			// (gameuiatlas2) arm4: uv (L: 1914, T: 230, W: 113, H: 193) on_texture (L: 1914, T: 230, W: 113, H: 193)
			atlas.coordinates[12].left = 1914;
			atlas.coordinates[12].top = 230;
			atlas.coordinates[12].width = 113;
			atlas.coordinates[12].height = 193;
			
			// (gameuiatlas2) arm2: uv (L: 1914, T: 1, W: 116, H: 227) on_texture (L: 1914, T: 1, W: 116, H: 227)
			atlas.coordinates[13].left = 1914;
			atlas.coordinates[13].top = 1;
			atlas.coordinates[13].width = 116;
			atlas.coordinates[13].height = 227;
			
			// (gameuiatlas2) body_tailflower_fin2: uv (L: 752, T: 1388, W: 136, H: 128) on_texture (L: 752, T: 1388, W: 136, H: 128)
			atlas.coordinates[14].left = 752;
			atlas.coordinates[14].top = 1388;
			atlas.coordinates[14].width = 136;
			atlas.coordinates[14].height = 128;
			
			// (gameuiatlas2) arrow_happy: uv (L: 1588, T: 1266, W: 141, H: 145) on_texture (L: 1588, T: 1266, W: 141, H: 145)
			atlas.coordinates[15].left = 1588;
			atlas.coordinates[15].top = 1266;
			atlas.coordinates[15].width = 141;
			atlas.coordinates[15].height = 145;
			
			// (gameuiatlas2) button_popup_closeddark1: uv (L: 271, T: 1200, W: 249, H: 211) on_texture (L: 271, T: 1200, W: 249, H: 211)
			atlas.coordinates[16].left = 271;
			atlas.coordinates[16].top = 1200;
			atlas.coordinates[16].width = 249;
			atlas.coordinates[16].height = 211;
			
			// (gameuiatlas2) button_joystick_bg1: uv (L: 1497, T: 816, W: 298, H: 264) on_texture (L: 1497, T: 816, W: 298, H: 264)
			atlas.coordinates[17].left = 1497;
			atlas.coordinates[17].top = 816;
			atlas.coordinates[17].width = 298;
			atlas.coordinates[17].height = 264;
			
			// (gameuiatlas2) flame1: uv (L: 522, T: 1200, W: 228, H: 206) on_texture (L: 522, T: 1200, W: 228, H: 206)
			atlas.coordinates[18].left = 522;
			atlas.coordinates[18].top = 1200;
			atlas.coordinates[18].width = 228;
			atlas.coordinates[18].height = 206;
			
			// (gameuiatlas2) body_tailflower10: uv (L: 176, T: 665, W: 216, H: 285) on_texture (L: 176, T: 665, W: 216, H: 285)
			atlas.coordinates[19].left = 176;
			atlas.coordinates[19].top = 665;
			atlas.coordinates[19].width = 216;
			atlas.coordinates[19].height = 285;
			
			// (gameuiatlas2) flame_leaf1: uv (L: 604, T: 606, W: 167, H: 346) on_texture (L: 604, T: 606, W: 167, H: 346)
			atlas.coordinates[20].left = 604;
			atlas.coordinates[20].top = 606;
			atlas.coordinates[20].width = 167;
			atlas.coordinates[20].height = 346;
			
			// (gameuiatlas2) eye4: uv (L: 1, T: 665, W: 173, H: 325) on_texture (L: 1, T: 665, W: 173, H: 325)
			atlas.coordinates[21].left = 1;
			atlas.coordinates[21].top = 665;
			atlas.coordinates[21].width = 173;
			atlas.coordinates[21].height = 325;
			
			// (gameuiatlas2) bg_heart: uv (L: 1, T: 1198, W: 268, H: 224) on_texture (L: 1, T: 1198, W: 268, H: 224)
			atlas.coordinates[22].left = 1;
			atlas.coordinates[22].top = 1198;
			atlas.coordinates[22].width = 268;
			atlas.coordinates[22].height = 224;
			
			// (gameuiatlas2) muzzle_smile2: uv (L: 1588, T: 1082, W: 180, H: 182) on_texture (L: 1588, T: 1082, W: 180, H: 182)
			atlas.coordinates[23].left = 1588;
			atlas.coordinates[23].top = 1082;
			atlas.coordinates[23].width = 180;
			atlas.coordinates[23].height = 182;
			
			// (gameuiatlas2) body_balling_fin1: uv (L: 1120, T: 1232, W: 142, H: 162) on_texture (L: 1120, T: 1232, W: 142, H: 162)
			atlas.coordinates[24].left = 1120;
			atlas.coordinates[24].top = 1232;
			atlas.coordinates[24].width = 142;
			atlas.coordinates[24].height = 162;
			
			// (gameuiatlas2) kp: uv (L: 1264, T: 1317, W: 186, H: 138) on_texture (L: 1264, T: 1317, W: 186, H: 138)
			atlas.coordinates[25].left = 1264;
			atlas.coordinates[25].top = 1317;
			atlas.coordinates[25].width = 186;
			atlas.coordinates[25].height = 138;
			
			// (gameuiatlas2) bg_w: uv (L: 394, T: 856, W: 93, H: 87) on_texture (L: 394, T: 856, W: 93, H: 87)
			atlas.coordinates[26].left = 394;
			atlas.coordinates[26].top = 856;
			atlas.coordinates[26].width = 93;
			atlas.coordinates[26].height = 87;
			
			// (gameuiatlas2) flame_leaf2: uv (L: 773, T: 606, W: 154, H: 217) on_texture (L: 773, T: 606, W: 154, H: 217)
			atlas.coordinates[27].left = 773;
			atlas.coordinates[27].top = 606;
			atlas.coordinates[27].width = 154;
			atlas.coordinates[27].height = 217;
			
			// (gameuiatlas2) ball_bg1: uv (L: 1497, T: 461, W: 412, H: 353) on_texture (L: 1497, T: 461, W: 412, H: 353)
			atlas.coordinates[28].left = 1497;
			atlas.coordinates[28].top = 461;
			atlas.coordinates[28].width = 412;
			atlas.coordinates[28].height = 353;
			
			// (gameuiatlas2) body_tailflower7: uv (L: 1497, T: 1, W: 415, H: 458) on_texture (L: 1497, T: 1, W: 415, H: 458)
			atlas.coordinates[29].left = 1497;
			atlas.coordinates[29].top = 1;
			atlas.coordinates[29].width = 415;
			atlas.coordinates[29].height = 458;
			
			// (gameuiatlas2) flame_leaf3: uv (L: 604, T: 1, W: 329, H: 603) on_texture (L: 604, T: 1, W: 329, H: 603)
			atlas.coordinates[30].left = 604;
			atlas.coordinates[30].top = 1;
			atlas.coordinates[30].width = 329;
			atlas.coordinates[30].height = 603;
			
			// (gameuiatlas2) body_tailflower8: uv (L: 1, T: 1, W: 601, H: 662) on_texture (L: 1, T: 1, W: 601, H: 662)
			atlas.coordinates[31].left = 1;
			atlas.coordinates[31].top = 1;
			atlas.coordinates[31].width = 601;
			atlas.coordinates[31].height = 662;
			
			// (gameuiatlas2) Icon-76: uv (L: 935, T: 1, W: 560, H: 492) on_texture (L: 935, T: 1, W: 560, H: 492)
			atlas.coordinates[32].left = 935;
			atlas.coordinates[32].top = 1;
			atlas.coordinates[32].width = 560;
			atlas.coordinates[32].height = 492;
			
			// (gameuiatlas2) Icon-72: uv (L: 935, T: 495, W: 560, H: 492) on_texture (L: 935, T: 495, W: 560, H: 492)
			atlas.coordinates[33].left = 935;
			atlas.coordinates[33].top = 495;
			atlas.coordinates[33].width = 560;
			atlas.coordinates[33].height = 492;
			
			// (gameuiatlas2) fragment2: uv (L: 1356, T: 1082, W: 230, H: 233) on_texture (L: 1356, T: 1082, W: 230, H: 233)
			atlas.coordinates[34].left = 1356;
			atlas.coordinates[34].top = 1082;
			atlas.coordinates[34].width = 230;
			atlas.coordinates[34].height = 233;
			
			// (gameuiatlas2) button_r: uv (L: 1, T: 992, W: 159, H: 163) on_texture (L: 1, T: 992, W: 159, H: 163)
			atlas.coordinates[35].left = 1;
			atlas.coordinates[35].top = 992;
			atlas.coordinates[35].width = 159;
			atlas.coordinates[35].height = 163;
			
			// (gameuiatlas2) button_popup_newlevel_1: uv (L: 1797, T: 816, W: 242, H: 247) on_texture (L: 1797, T: 816, W: 242, H: 247)
			atlas.coordinates[36].left = 1797;
			atlas.coordinates[36].top = 816;
			atlas.coordinates[36].width = 242;
			atlas.coordinates[36].height = 247;
			
			// (gameuiatlas2) eye2: uv (L: 1731, T: 1300, W: 138, H: 142) on_texture (L: 1731, T: 1300, W: 138, H: 142)
			atlas.coordinates[37].left = 1731;
			atlas.coordinates[37].top = 1300;
			atlas.coordinates[37].width = 138;
			atlas.coordinates[37].height = 142;
			
			// (gameuiatlas2) dot: uv (L: 489, T: 856, W: 58, H: 56) on_texture (L: 489, T: 856, W: 58, H: 56)
			atlas.coordinates[38].left = 489;
			atlas.coordinates[38].top = 856;
			atlas.coordinates[38].width = 58;
			atlas.coordinates[38].height = 56;
			
			// (gameuiatlas2) eye1: uv (L: 987, T: 1379, W: 98, H: 103) on_texture (L: 987, T: 1379, W: 98, H: 103)
			atlas.coordinates[39].left = 987;
			atlas.coordinates[39].top = 1379;
			atlas.coordinates[39].width = 98;
			atlas.coordinates[39].height = 103;
			
			// (gameuiatlas2) flame_head1: uv (L: 394, T: 665, W: 202, H: 189) on_texture (L: 394, T: 665, W: 202, H: 189)
			atlas.coordinates[40].left = 394;
			atlas.coordinates[40].top = 665;
			atlas.coordinates[40].width = 202;
			atlas.coordinates[40].height = 189;
			
			// (gameuiatlas2) body_tailflower_fin4: uv (L: 1914, T: 425, W: 121, H: 190) on_texture (L: 1914, T: 425, W: 121, H: 190)
			atlas.coordinates[41].left = 1914;
			atlas.coordinates[41].top = 425;
			atlas.coordinates[41].width = 121;
			atlas.coordinates[41].height = 190;
		}
		
		/// <summary>
		/// Draws one item as a kitten: tail strip, tail-tip sparks, the body and face via
		/// DrawKittenPure, then a spark halo while shaking. Mutates itm.rotation, the physics
		/// body's rotation and itm.tail_tip.
		/// </summary>
		public void DrawKitten(Item itm)
		{
			Vector2 pos, inner_pos;
			Vector2 body_pos = itm.position;
			float amt = 0;
			float amt_b = 0;
			// With body_sz_out 1 and k_size 1 this gives 2.25. This size only places the tail and
			// the halo; the body itself is drawn at scale 1.
			float body_sz = 1.125f * 2f * itm.body_sz_out * k_size[itm.sub_type];
			float body_rot = itm.rotation;
			float sin = Mathf.Sin(body_rot);
			float cos = Mathf.Cos(body_rot);
			
			// Only kittens shake, and only while timer is below 2. amt rises linearly from 0 at
			// timer 2 to 0.25 at timer 0, e.g. 0.125 at timer 1; a negative timer pushes it past
			// 0.25.
			if(itm.type == ItemType.KITTEN && itm.timer < 2f)
			{
				amt = (2 - itm.timer)*0.125f;
				
				body_pos.x += UnityEngine.Random.Range(-amt, amt);
				body_pos.y += UnityEngine.Random.Range(-amt, amt);
				// The position jitter is local to this frame. The rotation jitter is written back
				// to itm.rotation and the physics body, so it accumulates from frame to frame
				// instead of resetting.
				itm.rotation += UnityEngine.Random.Range(-amt*0.3f, amt*0.3f);
				
				itm.body.Rotation = itm.rotation;
				
				// Alternates the flash strength by frame: with amt 0.125 it is 0.1875 when
				// frame_counter_2 is 0 and 0.5 otherwise. Color.Lerp clamps, so values above 1
				// give the full spark colour.
				amt_b = (frame_counter_2 == 0) ? amt*1.5f : amt*4f;
			}
	
			Color c_body = k_color_body[itm.sub_type], c_spark;
			// amt stays 0 unless the shake branch ran, so non-kittens and calm kittens keep the
			// plain body colour.
			if(amt > 0)
			{
				c_spark = Color.Lerp(C_cat_spark1, C_cat_spark2, UnityEngine.Random.Range(0f, 1f));
				c_body = Color.Lerp(c_body, c_spark, amt_b);			// blink
			}
			
			// draw the tail
			pos = body_pos + (itm.tail_offset * (body_sz * 0.6f));
			
			// d is the tail scale: 1 when timer equals timer_default, 0.55 at half, down to 0.1 at
			// timer 0. Cages keep d at 1. Expects timer_default to be nonzero.
			float d = 1f;
			if(itm.type != ItemType.CAGE)
			{
				d *= 0.1f + 0.9f * (itm.timer / itm.timer_default);
			}
			
			// The returned tip is stored on the item before the sparks below read it, so this call
			// must come first.
			itm.tail_tip = DrawFullTailStrip2(3, pos, itm.tail_pos, 0.65f, (itm.type == ItemType.CAGE ? 0.5f : 0.9f)*d, c_body, k_tail_tex[itm.sub_type] );
	
			if(itm.type != ItemType.CAGE)
			{				
				// Tip spark size grows as the tail shrinks: d 1 gives 0.64, d 0.1 gives 1.36.
				float md = 0.8f * (1.8f - d);
				
				// Two stacked quads at the tip: a 1.5x outer one, then an inner one whose colour
				// is picked at random between two spark colours each frame.
				DrawQuadUI(itm.tail_tip, md*1.5f, md*1.5f, C_cat_spark1, UnityEngine.Random.Range(0.75f, 1.05f), 4);
				
				c_spark = Color.Lerp(C_cat_spark2, C_cat_spark4, UnityEngine.Random.Range(0f, 1f));
				DrawQuadUI(itm.tail_tip, md, md, c_spark, UnityEngine.Random.Range(0.75f, 1.05f), 6);
			}
			// Passes itm.position rather than the jittered body_pos, and scale 1. Neither
			// body_sz_out nor the position jitter affects the body; the rotation jitter does,
			// through itm.rotation.
			DrawKittenPure(itm.position, itm.rotation, 1f, itm.sub_type, c_body, itm.blink, itm.tex_mouth);
			
			// blink spark around
			if(amt > 0)
			{
				// body_rot is the rotation read before this frame's jitter was applied. The halo
				// strength is amt*3.5, e.g. 0.4375 at amt 0.125.
				float rad_spark = body_sz * 1.5f;		
				c_spark = Color.Lerp(C_cat_spark1, C_cat_spark4, UnityEngine.Random.Range(0f, 1f));
				DrawQuadUIRotated(body_pos, rad_spark, rad_spark, body_rot, c_spark, amt*3.5f , 62);
			}			
		}
		
		/// <summary>
		/// Draws a kitten body and face, layered in call order: fur, base, overlay, shine, eyes,
		/// mouth. Later quads cover earlier ones. anim_state 0 is the normal face, where blink or
		/// tex_mouth picks variants. States 1 to 3 are poses driven by kp_anim_amt; any other value
		/// draws no eyes.
		/// </summary>
		public void DrawKittenPure(Vector2 position, float rotation, float scale, int sub_type, Color c_body, bool blink = false, int tex_mouth = 0, int anim_state = 0 )
		{
			Vector2 pos, inner_pos;
			Vector2 body_pos = position;
			float amt = 0;
			float amt_b = 0;
			float body_sz = 1.125f * 2f * scale * k_size[sub_type];
			float body_rot = rotation;
			float sin = Mathf.Sin(body_rot);
			float cos = Mathf.Cos(body_rot);
			
			// A colour with zero or negative alpha, such as default(Color), means use the
			// sub-type's body colour, so a fully transparent body cannot be requested.
			if(c_body.a <= 0f)
			{
				c_body = k_color_body[sub_type];
			}
			
			// State 1 jitters the position by up to 0.05*kp_anim_amt*scale per axis; state 2
			// pulses the size instead.
			if(anim_state == 1)
			{
				float a_amt = 0.05f*kp_anim_amt;
					
				body_pos.x += scale*UnityEngine.Random.Range(-a_amt, a_amt);
				body_pos.y += scale*UnityEngine.Random.Range(-a_amt, a_amt);
			}else if(anim_state == 2)
			{
				body_sz *= Mathfx.Sinerp(1f, 1.02f, kp_anim_amt);
			}
			
			// -1 marks a sub-type without fur.
			if(k_fur_tex[sub_type] > -1)
			{
				DrawQuadUIRotated(body_pos, body_sz*1.03f, body_sz*1.03f, body_rot, c_body, 1f, k_fur_tex[sub_type]);	
			}
			
			// The base is 6.5% wider than tall. After it, body_sz is divided by 1.15 (2.25 becomes
			// about 1.957), so overlay, shine, eye offsets and mouth all use the smaller size.
			DrawQuadUIRotated(body_pos, body_sz*1.065f, body_sz, body_rot, c_body, 1f, 28);
			body_sz/=1.15f;
			
			Color c_new = k_color_overlay[sub_type];
			if(amt > 0)
			{
				c_new = Color.Lerp(c_new, C_cat_spark3, amt_b);
			}
			// Overlay opacity is 90% of the overlay colour's own alpha.
			DrawQuadUIRotated(body_pos, body_sz*1.01f, body_sz*1.01f, body_rot, c_new, k_color_overlay[sub_type].a*0.9f, k_overlay[sub_type]);
			
			c_new = k_color_shine[sub_type];
			if(amt > 0)
			{
				c_new = Color.Lerp(c_new, C_cat_spark4, amt_b);
			}
			
			// Rotation 0 keeps the shine fixed on screen while the body turns.
			DrawQuadUIRotated(body_pos, body_sz*0.98f, body_sz*0.98f, 0f, c_new, 0.9f, 82);
			
			// inner_pos is (0, EYE2_Y) and pos is (EYE2_X, 0), each rotated by body_rot. Eyes sit
			// at body_pos + inner_pos ± pos, mirrored across the body's vertical axis.
			inner_pos.x = -sin*body_sz*EYE2_Y;
			inner_pos.y = cos*body_sz*EYE2_Y;
			pos.x = cos*body_sz*EYE2_X;
			pos.y = sin*body_sz*EYE2_X;
			
			float bsz_eye = body_sz;
			float bsz_eye_way = body_sz*1.07f;
			
			Vector2 p2 = Vector2.zero;
			float a1 = 0.15f;
			float a2 = 0.25f;
			float a3 = 0f;
			
			if(anim_state == 0)
			{
				// Blink uses the closed-eye sprite 16 on both sides; the second copy is the
				// flipped variant with the mirrored angle.
				if(blink)
				{
					// the eyes only
					DrawQuadUIRotated(body_pos + inner_pos + pos, cs_eye1.x*bsz_eye, cs_eye1.y*bsz_eye, body_rot-a1, C_white, 1f, 16);
					DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos, cs_eye1.x*bsz_eye, cs_eye1.y*bsz_eye, body_rot+a1, C_white, 1f, 16, true);
				}else{
					if(tex_mouth == 2)
					{
						bsz_eye *= 1.04f;
						bsz_eye_way *= 1.08f;
						// a3 wobbles by ±0.02 with pulse and pushes the pupils further along the
						// up axis. It is cut to a quarter afterwards, before it offsets the mouth.
						a3 = 0.02f*Mathf.Sin(pulse*15);
				
						DrawQuadUIRotated(body_pos + inner_pos + pos + p2*0.2f, cs_eye2.x*bsz_eye_way, cs_eye2.y*bsz_eye_way, body_rot - a2, C_white, 1f, 21);
						DrawQuadUIRotated(body_pos + inner_pos + pos + p2*0.4f, cs_eye2.x*bsz_eye, cs_eye2.y*bsz_eye, body_rot-a1, C_white, 1f, 14);
						DrawQuadUIRotated(body_pos + inner_pos*(1.35f + a3) + pos + p2, cs_eye2.x*bsz_eye*0.45f, cs_eye2.y*bsz_eye*0.35f, body_rot, C_white, 1f, 56);
						
						DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos + p2*0.2f, cs_eye2.x*bsz_eye_way, cs_eye2.y*bsz_eye_way, body_rot+a2, C_white, 1f, 21, true);
						DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos + p2*0.4f, cs_eye2.x*bsz_eye, cs_eye2.y*bsz_eye, body_rot+a1, C_white, 1f, 14, true);
						DrawQuadUIRotated(body_pos + inner_pos*(1.35f + a3) - pos + p2, cs_eye2.x*bsz_eye*0.45f, cs_eye2.y*bsz_eye*0.35f, body_rot, C_white, 1f, 56);
						
						a3 *= 0.25f;
					}else{
						DrawQuadUIRotated(body_pos + inner_pos + pos + p2*0.2f, cs_eye2.x*bsz_eye_way, cs_eye2.y*bsz_eye_way, body_rot-a2, C_white, 1f, 23);
						DrawQuadUIRotated(body_pos + inner_pos + pos + p2*0.4f, cs_eye2.x*bsz_eye, cs_eye2.y*bsz_eye, body_rot-a1, C_white, 1f, 14);
						DrawQuadUIRotated(body_pos + inner_pos*1.35f + pos + p2, cs_eye2.x*bsz_eye*0.45f, cs_eye2.y*bsz_eye*0.35f, body_rot, C_white, 1f, 56);
						
						DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos + p2*0.2f, cs_eye2.x*bsz_eye_way, cs_eye2.y*bsz_eye_way, body_rot+a2, C_white, 1f, 23, true);
						DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos + p2*0.4f, cs_eye2.x*bsz_eye, cs_eye2.y*bsz_eye, body_rot+a1, C_white, 1f, 14, true);
						DrawQuadUIRotated(body_pos + inner_pos*1.35f - pos + p2, cs_eye2.x*bsz_eye*0.45f, cs_eye2.y*bsz_eye*0.35f, body_rot, C_white, 1f, 56);	
					}
				}
			}else if(anim_state == 1)
			{
				// At kp_anim_amt 1 the eyes shrink to 0.84 and the outer eye layer to 0.98 of the
				// base size.
				bsz_eye *= 1.04f-0.2f*kp_anim_amt;
				
				bsz_eye_way *= 1.08f-0.1f*kp_anim_amt;
				a3 = 0.01f*Mathf.Sin(pulse*15);
				
				DrawQuadUIRotated(body_pos + inner_pos + pos + p2*0.2f, cs_eye2.x*bsz_eye_way, cs_eye2.y*bsz_eye_way, body_rot-a2, C_white, 1f, 18);
				DrawQuadUIRotated(body_pos + inner_pos + pos + p2*0.4f, cs_eye2.x*bsz_eye, cs_eye2.y*bsz_eye, body_rot-a1, C_white, 1f, 14);
				DrawQuadUIRotated(body_pos + inner_pos*(1.35f + a3) + pos + p2, cs_eye2.x*bsz_eye*0.45f, cs_eye2.y*bsz_eye*0.35f, body_rot, C_white, 1f, 56);
				
				DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos + p2*0.2f, cs_eye2.x*bsz_eye_way, cs_eye2.y*bsz_eye_way, body_rot+a2, C_white, 1f, 18, true);
				DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos + p2*0.4f, cs_eye2.x*bsz_eye, cs_eye2.y*bsz_eye, body_rot+a1, C_white, 1f, 14, true);
				DrawQuadUIRotated(body_pos + inner_pos*(1.35f + a3) - pos + p2, cs_eye2.x*bsz_eye*0.45f, cs_eye2.y*bsz_eye*0.35f, body_rot, C_white, 1f, 56);	
				a3 *= 0.25f;
				
				// Forces the mouth sprite for this pose: 27 - 1 = 26.
				tex_mouth = 1;
			}else if(anim_state == 2)
			{
				bsz_eye *= 1.04f-Mathfx.Sinerp(0f, 0.4f, kp_anim_amt);
				
				bsz_eye_way *= 1.08f-0.15f*kp_anim_amt;
				a3 = 0.015f*Mathf.Sin(pulse*15);
				
				DrawQuadUIRotated(body_pos + inner_pos + pos + p2*0.2f, cs_eye2.x*bsz_eye_way, cs_eye2.y*bsz_eye_way, body_rot-a2, C_white, 1f, 23);
				DrawQuadUIRotated(body_pos + inner_pos + pos + p2*0.4f, cs_eye2.x*bsz_eye, cs_eye2.y*bsz_eye, body_rot-a1, C_white, 1f, 14);
				DrawQuadUIRotated(body_pos + inner_pos*(1.35f + a3) + pos + p2, cs_eye2.x*bsz_eye*0.45f, cs_eye2.y*bsz_eye*0.35f, body_rot, C_white, 1f, 56);
				
				DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos + p2*0.2f, cs_eye2.x*bsz_eye_way, cs_eye2.y*bsz_eye_way, body_rot+a2, C_white, 1f, 23, true);
				DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos + p2*0.4f, cs_eye2.x*bsz_eye, cs_eye2.y*bsz_eye, body_rot+a1, C_white, 1f, 14, true);
				DrawQuadUIRotated(body_pos + inner_pos*(1.35f + a3) - pos + p2, cs_eye2.x*bsz_eye*0.45f, cs_eye2.y*bsz_eye*0.35f, body_rot, C_white, 1f, 56);	
				a3 *= 0.35f;
			}else if(anim_state == 3)
			{
				// Closed eyes as in a blink, shrinking slightly as kp_anim_amt grows.
				bsz_eye *= 1.04f-0.05f*kp_anim_amt;
				a3 = 0.01f*Mathf.Sin(pulse*15);
				// the eyes only
				DrawQuadUIRotated(body_pos + inner_pos + pos, cs_eye1.x*bsz_eye, cs_eye1.y*bsz_eye, body_rot-a1, C_white, 1f, 16);
				DrawQuadUIRotatedMaybeFlip(body_pos + inner_pos - pos, cs_eye1.x*bsz_eye, cs_eye1.y*bsz_eye, body_rot+a1, C_white, 1f, 16, true);
				a3 *= 0.25f;
			}
			
			// mouth
			inner_pos.x = body_pos.x - sin*body_sz*(MOUTH2_Y + a3);
			// inner_pos is reused here as an absolute point. The mouth sprite index is 27 -
			// tex_mouth (0 gives 27, 2 gives 25). a3 both moves the mouth and stretches its
			// height.
			inner_pos.y = body_pos.y + cos*body_sz*(MOUTH2_Y + a3);
			DrawQuadUIRotated(inner_pos, cs_mouth2.x*body_sz, (cs_mouth2.y + a3)*body_sz, body_rot, c_body, 1f, 27 - tex_mouth);
		}
		
		/// <summary>
		/// Draws a posed cat from ca. Body layers use ca.body_sz, while ears, arms, legs, nose,
		/// mouth and the halo use def_sz, so squashing the body does not resize them; costumes use
		/// def_sz*ca.body_s. Layers go in this order: body base, overlay, shine, eyes, ears, arms,
		/// legs, nose, mouth, costumes, halo.
		/// </summary>
		public void DrawCatPure(CatAnimDrawData ca, int sub_type, float def_sz, float shaking = 0f, float shaking_flash = 0f, bool no_costumes = false)
		{
			Vector2 pos;
		
			float sin = Mathf.Sin(ca.body_rot);
			float cos = Mathf.Cos(ca.body_rot);
			
			// draw the main body colour as this will be underneath all the others
			Color c_cat = k_color_body[sub_type];
			if(shaking_flash > 0)
			{
				Color c_spark = Color.Lerp(C_cat_spark1, C_cat_spark2, UnityEngine.Random.Range(0f, 1f));
				c_cat = Color.Lerp(c_cat, c_spark, shaking_flash);
			}
			
			if(k_fur_tex[sub_type] > -1)
			{
				DrawQuadUIRotated(ca.body_pos, ca.body_sz*cs_mane.x*k_fur_scale[sub_type], ca.body_sz*cs_mane.y*k_fur_scale[sub_type], ca.body_rot, c_cat, 1f, k_fur_tex[sub_type]);	
			}
			
			DrawQuadUIRotated(ca.body_pos, ca.body_sz, ca.body_sz, ca.body_rot, c_cat, 1f, 24);	// body base
			
			// overlay draw on top
			Color c_overlay = k_color_overlay[sub_type];
			
			// Tinting requires shaking > 0 but takes its strength from shaking_flash. Shaking with
			// no flash leaves the overlay, shine and eye colours unchanged.
			if(shaking > 0)
			{
				c_overlay = Color.Lerp(c_overlay, C_cat_spark3, shaking_flash);
			}
			
			// Like fur, an overlay index of -1 means the sub-type has none.
			if(k_overlay[sub_type] > -1)
			{	
				DrawQuadUIRotated(ca.body_pos, ca.body_sz, ca.body_sz, ca.body_rot, c_overlay, k_color_overlay[sub_type].a, k_overlay[sub_type]);	// body overlay
			}
			
			Color c_bodyin = k_color_shine[sub_type];
			
			if(shaking > 0)
			{
				c_bodyin = Color.Lerp(c_bodyin, C_cat_spark4, shaking_flash);
			}
			
			// Unrotated, so the highlight stays fixed while the body turns.
			DrawQuadUIRotated(ca.body_pos, ca.body_sz*0.95f, ca.body_sz*0.95f, 0f, c_bodyin, 0.9f, 82);	// draw shine
			
			pos.x = -sin*ca.body_sz*EYE1_Y;
			pos.y = cos*ca.body_sz*EYE1_Y;
			float xx_p = cos*ca.body_sz*EYE1_X;
			float yy_p = sin*ca.body_sz*EYE1_X;
	
			Color c_eye = k_color_eye[sub_type];
			
			if(shaking > 0)
			{
				c_eye = Color.Lerp(c_eye, C_cat_spark3, shaking_flash);
			}
			// eyes
			DrawEyes(ca, def_sz, sin, cos, c_eye, C_white, no_costumes);
			
			// ears
			float a1 = EAR_ROT + ca.earL_r + ca.body_rot;
			// Parts sit at body_pos + (sin a, -cos a) * body_sz * dist * per-side factor, so angle
			// 0 places a part along -y. The right side's base angles are literals (0.55 here, 1.75
			// and 2.68 below). Changing EAR_ROT, ARM_ROT or LEG_ROT moves only the left side.
			float a2 = 0.55f + ca.earR_r + ca.body_rot;
			
			pos.x = ca.body_pos.x + Mathf.Sin(a1)*ca.body_sz*EAR_DIST*ca.earL_d;
			pos.y = ca.body_pos.y - Mathf.Cos(a1)*ca.body_sz*EAR_DIST*ca.earL_d;
			
			
			Vector2 pos2 = new Vector2(ca.body_pos.x + Mathf.Sin(a2)*ca.body_sz*EAR_DIST*ca.earR_d, ca.body_pos.y - Mathf.Cos(a2)*ca.body_sz*EAR_DIST*ca.earR_d);
			// Width uses def_sz only; the per-side factor stretches just the height. The right
			// copy uses the flipped variant of the same sprite.
			DrawQuadUIRotated(pos, cs_ear.x*def_sz, cs_ear.y*def_sz*ca.earL_sy, a1, c_cat, 1f, k_ear_tex[sub_type]);
			DrawQuadUIRotatedFlip(pos2, cs_ear.x*def_sz, cs_ear.y*def_sz*ca.earR_sy, a2, c_cat, 1f, k_ear_tex[sub_type]);
			
			// arms
			a1 = ARM_ROT + ca.armL_r + ca.body_rot;
			a2 = 1.75f + ca.armR_r + ca.body_rot;
			
			pos.x = ca.body_pos.x + Mathf.Sin(a1)*ca.body_sz*ARM_DIST*ca.armL_d;
			pos.y = ca.body_pos.y - Mathf.Cos(a1)*ca.body_sz*ARM_DIST*ca.armL_d;
			
			pos2.x = ca.body_pos.x + Mathf.Sin(a2)*ca.body_sz*ARM_DIST*ca.armR_d;
			pos2.y = ca.body_pos.y - Mathf.Cos(a2)*ca.body_sz*ARM_DIST*ca.armR_d;
			
			DrawQuadUIRotated(pos, cs_arm.x*def_sz, cs_arm.y*def_sz*ca.armL_sy, a1, c_cat, 1f, k_arm_tex[sub_type]);
			DrawQuadUIRotatedFlip(pos2, cs_arm.x*def_sz, cs_arm.y*def_sz*ca.armR_sy, a2, c_cat, 1f, k_arm_tex[sub_type]);
		
			// legs
			a1 = LEG_ROT + ca.legL_r + ca.body_rot;
			a2 = 2.68f + ca.legR_r + ca.body_rot;
			
			pos.x = ca.body_pos.x + Mathf.Sin(a1)*ca.body_sz*LEG_DIST*ca.legL_d;
			pos.y = ca.body_pos.y - Mathf.Cos(a1)*ca.body_sz*LEG_DIST*ca.legL_d;
			
			pos2.x = ca.body_pos.x + Mathf.Sin(a2)*ca.body_sz*LEG_DIST*ca.legR_d;
			pos2.y = ca.body_pos.y - Mathf.Cos(a2)*ca.body_sz*LEG_DIST*ca.legR_d;
			
			DrawQuadUIRotated(pos, cs_leg.x*def_sz, cs_leg.y*def_sz*ca.legL_sy, a1, c_cat, 1f, k_leg_tex[sub_type]);
			DrawQuadUIRotatedFlip(pos2, cs_leg.x*def_sz, cs_leg.y*def_sz*ca.legR_sy, a2, c_cat, 1f, k_leg_tex[sub_type]);
	
			// nose & mouth
			pos.x = ca.body_pos.x - sin*def_sz*NOSE_Y;
			pos.y = ca.body_pos.y + cos*def_sz*NOSE_Y;
			DrawQuadUIRotated(pos, cs_nose.x*def_sz, cs_nose.y*def_sz, ca.body_rot, c_cat, 1f, k_nose_tex[sub_type]);
			
			pos.x = ca.body_pos.x - sin*def_sz*MOUTH_Y;
			pos.y = ca.body_pos.y + cos*def_sz*MOUTH_Y;
			// Mouth sprites start at index 118; ca.tex_mouth selects among them.
			DrawQuadUIRotatedMaybeFlip(pos, cs_mouth.x*def_sz, cs_mouth.y*def_sz, ca.body_rot, c_cat, 1f, 118  + ca.tex_mouth );

			// Costumes are drawn after the face, so they lie over it.
			if(!no_costumes)
			{
				DrawCostumes(ca.body_pos, def_sz*ca.body_s, ca.body_rot, sin, cos);
			}
				
			
			if(shaking > 0)
			{
				float rad_spark = def_sz * 1.5f;		
				Color c_spark = Color.Lerp(C_cat_spark1, C_cat_spark4, UnityEngine.Random.Range(0f, 1f));
				// The halo strength is shaking*4.5, e.g. 0.45 at shaking 0.1. It is drawn last,
				// over everything.
				DrawQuadUIRotated(ca.body_pos, rad_spark, rad_spark, ca.body_rot, c_spark, shaking*4.5f , 62);
			}
		}
	}
}
