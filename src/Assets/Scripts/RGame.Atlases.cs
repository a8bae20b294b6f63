/*
 * Fills GameAtlas objects with fixed rectangular regions. Each InitAtlasN method sets the sheet's
 * pixel width and height, allocates an AtlasCoord array of a fixed length, and writes left, top,
 * width and height for every index. The methods read no RGame field and write only to the atlas
 * passed in, so they can run in any order. Running one twice on the same atlas swaps in a new
 * array holding the same values. Regions carry no name, only an index, so inserting or reordering
 * entries changes what each index means to any code that reads them by number.
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class RGame
	{
		/// <summary>
		/// Sets up a 4096 by 4096 sheet with 46 regions, indices 0 to 45. Every rectangle ends
		/// inside the sheet; for example, entry 32 has left 3966 and width 128, so it ends at 4094,
		/// and entry 23 has top 3152 and height 551, so it ends at 3703.
		/// </summary>
		public void InitAtlas10 (GameAtlas atlas)
		{
			// Width and height are in the same pixel units as the rectangle values below, so they
			// must be changed together with them if the sheet is rebuilt at another size.
			atlas.width = 4096;
			atlas.height = 4096;
			// The array length must equal the highest index written below plus one, here 45 plus
			// 1. Adding a region means raising this count, or the new index is out of range.
			atlas.coordinates = new AtlasCoord[46];
			// Neighbouring regions are spaced at the previous one's start plus its size plus two.
			// Entry 0 covers columns 1 to 1866, and entry 16 begins at 1869, leaving columns 1867
			// and 1868 empty; the first column and row start at 1, not 0.
			atlas.coordinates[0].left	=    1;	atlas.coordinates[0].top 	= 2599;	atlas.coordinates[0].width	= 1866;	atlas.coordinates[0].height	=  579;		
			atlas.coordinates[1].left	= 1106;	atlas.coordinates[1].top 	=    1;	atlas.coordinates[1].width	=  727;	atlas.coordinates[1].height	=  732;		
			atlas.coordinates[2].left	=    1;	atlas.coordinates[2].top 	=    1;	atlas.coordinates[2].width	=  508;	atlas.coordinates[2].height	=  737;		
			atlas.coordinates[3].left	=  511;	atlas.coordinates[3].top 	=    1;	atlas.coordinates[3].width	=  593;	atlas.coordinates[3].height	=  736;		
			atlas.coordinates[4].left	= 1412;	atlas.coordinates[4].top 	= 1401;	atlas.coordinates[4].width	=  923;	atlas.coordinates[4].height	=  597;		
			atlas.coordinates[5].left	= 2345;	atlas.coordinates[5].top 	=  714;	atlas.coordinates[5].width	=  643;	atlas.coordinates[5].height	=  668;		
			atlas.coordinates[6].left	= 3592;	atlas.coordinates[6].top 	=  714;	atlas.coordinates[6].width	=  404;	atlas.coordinates[6].height	=  595;		
			atlas.coordinates[7].left	= 2345;	atlas.coordinates[7].top 	= 1384;	atlas.coordinates[7].width	=  608;	atlas.coordinates[7].height	=  606;		
			atlas.coordinates[8].left	=    1;	atlas.coordinates[8].top 	= 1393;	atlas.coordinates[8].width	=  596;	atlas.coordinates[8].height	=  598;		
			atlas.coordinates[9].left	= 3611;	atlas.coordinates[9].top 	= 1939;	atlas.coordinates[9].width	=  324;	atlas.coordinates[9].height	=  294;		
			atlas.coordinates[10].left	=    1;	atlas.coordinates[10].top 	= 1993;	atlas.coordinates[10].width	=  365;	atlas.coordinates[10].height	=  293;		
			atlas.coordinates[11].left	= 1070;	atlas.coordinates[11].top 	= 2004;	atlas.coordinates[11].width	=  323;	atlas.coordinates[11].height	=  264;		
			atlas.coordinates[12].left	=  697;	atlas.coordinates[12].top 	= 2004;	atlas.coordinates[12].width	=  371;	atlas.coordinates[12].height	=  291;		
			atlas.coordinates[13].left	= 1106;	atlas.coordinates[13].top 	=  735;	atlas.coordinates[13].width	=  601;	atlas.coordinates[13].height	=  654;		
			atlas.coordinates[14].left	= 2990;	atlas.coordinates[14].top 	= 1376;	atlas.coordinates[14].width	=  619;	atlas.coordinates[14].height	=  648;		
			atlas.coordinates[15].left	=    1;	atlas.coordinates[15].top 	=  740;	atlas.coordinates[15].width	=  617;	atlas.coordinates[15].height	=  651;		
			// Entry 16 sits to the right of entry 0 on the same top line, 2599. Entry 23 sits
			// directly below it: 2599 plus height 551 plus a two-pixel gap gives top 3152.
			atlas.coordinates[16].left	= 1869;	atlas.coordinates[16].top 	= 2599;	atlas.coordinates[16].width	= 1856;	atlas.coordinates[16].height	=  551;		
			atlas.coordinates[17].left	= 1412;	atlas.coordinates[17].top 	= 2000;	atlas.coordinates[17].width	=  923;	atlas.coordinates[17].height	=  597;		
			atlas.coordinates[18].left	= 3713;	atlas.coordinates[18].top 	= 1311;	atlas.coordinates[18].width	=  292;	atlas.coordinates[18].height	=  324;		
			atlas.coordinates[19].left	=  368;	atlas.coordinates[19].top 	= 2004;	atlas.coordinates[19].width	=  327;	atlas.coordinates[19].height	=  293;		
			atlas.coordinates[20].left	= 2946;	atlas.coordinates[20].top 	= 2026;	atlas.coordinates[20].width	=  226;	atlas.coordinates[20].height	=  260;		
			atlas.coordinates[21].left	= 3174;	atlas.coordinates[21].top 	= 2026;	atlas.coordinates[21].width	=  325;	atlas.coordinates[21].height	=  255;		
			atlas.coordinates[22].left	= 3693;	atlas.coordinates[22].top 	=    1;	atlas.coordinates[22].width	=  370;	atlas.coordinates[22].height	=  584;		
			atlas.coordinates[23].left	= 1869;	atlas.coordinates[23].top 	= 3152;	atlas.coordinates[23].width	= 1856;	atlas.coordinates[23].height	=  551;		
			atlas.coordinates[24].left	=  620;	atlas.coordinates[24].top 	= 1391;	atlas.coordinates[24].width	=  790;	atlas.coordinates[24].height	=  611;		
			atlas.coordinates[25].left	= 2990;	atlas.coordinates[25].top 	=  714;	atlas.coordinates[25].width	=  600;	atlas.coordinates[25].height	=  660;		
			atlas.coordinates[26].left	= 1835;	atlas.coordinates[26].top 	=  714;	atlas.coordinates[26].width	=  508;	atlas.coordinates[26].height	=  685;		
			atlas.coordinates[27].left	= 1835;	atlas.coordinates[27].top 	=    1;	atlas.coordinates[27].width	= 1856;	atlas.coordinates[27].height	=  711;		
			// Entries 28 to 40 follow a fixed sequence of sizes: 32x128, four 128x128, 192x192,
			// 32x32, two 100x400, 32x103, then three 128x128. The same sequence fills indices 0 to
			// 12 in InitAtlas11 and InitAtlas12, so a given entry here is at that index plus 28
			// compared with those two methods.
			atlas.coordinates[28].left	= 3998;	atlas.coordinates[28].top 	=  587;	atlas.coordinates[28].width	=   32;	atlas.coordinates[28].height	=  128;		
			// Entries 29 and 31 share top 2235 and are 130 apart in left (3501 and 3631), which is
			// 128 plus the two-pixel gap.
			atlas.coordinates[29].left	= 3501;	atlas.coordinates[29].top 	= 2235;	atlas.coordinates[29].width	=  128;	atlas.coordinates[29].height	=  128;		
			atlas.coordinates[30].left	= 3937;	atlas.coordinates[30].top 	= 2138;	atlas.coordinates[30].width	=  128;	atlas.coordinates[30].height	=  128;		
			atlas.coordinates[31].left	= 3631;	atlas.coordinates[31].top 	= 2235;	atlas.coordinates[31].width	=  128;	atlas.coordinates[31].height	=  128;		
			atlas.coordinates[32].left	= 3966;	atlas.coordinates[32].top 	= 1767;	atlas.coordinates[32].width	=  128;	atlas.coordinates[32].height	=  128;		
			atlas.coordinates[33].left	=  620;	atlas.coordinates[33].top 	= 1196;	atlas.coordinates[33].width	=  192;	atlas.coordinates[33].height	=  192;		
			// Entries 34 and 37 share left 4032 and are stacked: 587 plus height 103 plus 2 gives
			// top 692. Both end at column 4064, inside the 4096 width.
			atlas.coordinates[34].left	= 4032;	atlas.coordinates[34].top 	=  692;	atlas.coordinates[34].width	=   32;	atlas.coordinates[34].height	=   32;		
			atlas.coordinates[35].left	= 3611;	atlas.coordinates[35].top 	= 1311;	atlas.coordinates[35].width	=  100;	atlas.coordinates[35].height	=  400;		
			atlas.coordinates[36].left	= 1709;	atlas.coordinates[36].top 	=  735;	atlas.coordinates[36].width	=  100;	atlas.coordinates[36].height	=  400;		
			atlas.coordinates[37].left	= 4032;	atlas.coordinates[37].top 	=  587;	atlas.coordinates[37].width	=   32;	atlas.coordinates[37].height	=  103;		
			atlas.coordinates[38].left	=  814;	atlas.coordinates[38].top 	= 1196;	atlas.coordinates[38].width	=  128;	atlas.coordinates[38].height	=  128;		
			atlas.coordinates[39].left	= 3966;	atlas.coordinates[39].top 	= 1637;	atlas.coordinates[39].width	=  128;	atlas.coordinates[39].height	=  128;		
			atlas.coordinates[40].left	=  944;	atlas.coordinates[40].top 	= 1196;	atlas.coordinates[40].width	=  128;	atlas.coordinates[40].height	=  128;		
			atlas.coordinates[41].left	= 2337;	atlas.coordinates[41].top 	= 1992;	atlas.coordinates[41].width	=  607;	atlas.coordinates[41].height	=  536;		
			atlas.coordinates[42].left	= 3937;	atlas.coordinates[42].top 	= 1939;	atlas.coordinates[42].width	=  147;	atlas.coordinates[42].height	=  197;		
			atlas.coordinates[43].left	= 3693;	atlas.coordinates[43].top 	=  587;	atlas.coordinates[43].width	=  303;	atlas.coordinates[43].height	=  125;		
			atlas.coordinates[44].left	=  620;	atlas.coordinates[44].top 	=  739;	atlas.coordinates[44].width	=  469;	atlas.coordinates[44].height	=  455;		
			// Entry 45 is the last index, matching the array length of 46 set above.
			atlas.coordinates[45].left	= 3713;	atlas.coordinates[45].top 	= 1637;	atlas.coordinates[45].width	=  251;	atlas.coordinates[45].height	=  300;		
		}

		/// <summary>
		/// Sets up a 4096 by 2048 sheet with 19 regions. Indices 0 to 12 hold the same size
		/// sequence as indices 28 to 40 of InitAtlas10 and indices 0 to 12 of InitAtlas12, at
		/// different positions.
		/// </summary>
		public void InitAtlas11 (GameAtlas atlas)
		{
			atlas.width = 4096;
			// The height is half the width here, so a top value near 2048 would overflow the
			// sheet. The lowest edge below belongs to entry 13: 1322 plus 558 gives 1880.
			atlas.height = 2048;
			// Nineteen entries, indices 0 to 18. The count must stay in step with the last index
			// written.
			atlas.coordinates = new AtlasCoord[19];
			// Entry 0 has left 4057 and width 32, so it ends at column 4089, close to the 4096
			// edge.
			atlas.coordinates[0].left	= 4057;	atlas.coordinates[0].top 	=  521;	atlas.coordinates[0].width	=   32;	atlas.coordinates[0].height	=  128;		
			atlas.coordinates[1].left	= 3937;	atlas.coordinates[1].top 	=  261;	atlas.coordinates[1].width	=  128;	atlas.coordinates[1].height	=  128;		
			atlas.coordinates[2].left	= 3937;	atlas.coordinates[2].top 	=  391;	atlas.coordinates[2].width	=  128;	atlas.coordinates[2].height	=  128;		
			atlas.coordinates[3].left	= 3927;	atlas.coordinates[3].top 	=  521;	atlas.coordinates[3].width	=  128;	atlas.coordinates[3].height	=  128;		
			atlas.coordinates[4].left	= 3937;	atlas.coordinates[4].top 	=  131;	atlas.coordinates[4].width	=  128;	atlas.coordinates[4].height	=  128;		
			atlas.coordinates[5].left	= 3733;	atlas.coordinates[5].top 	=  403;	atlas.coordinates[5].width	=  192;	atlas.coordinates[5].height	=  192;		
			atlas.coordinates[6].left	= 3867;	atlas.coordinates[6].top 	=  597;	atlas.coordinates[6].width	=   32;	atlas.coordinates[6].height	=   32;		
			// Entries 7 and 8 are the two 100x400 regions, placed side by side on top 1. Entry 8
			// starts at 3733 and ends at 3833, and entry 7 starts at 3835, two pixels further.
			atlas.coordinates[7].left	= 3835;	atlas.coordinates[7].top 	=    1;	atlas.coordinates[7].width	=  100;	atlas.coordinates[7].height	=  400;		
			atlas.coordinates[8].left	= 3733;	atlas.coordinates[8].top 	=    1;	atlas.coordinates[8].width	=  100;	atlas.coordinates[8].height	=  400;		
			atlas.coordinates[9].left	= 3997;	atlas.coordinates[9].top 	=  651;	atlas.coordinates[9].width	=   32;	atlas.coordinates[9].height	=  103;		
			atlas.coordinates[10].left	= 3867;	atlas.coordinates[10].top 	=  651;	atlas.coordinates[10].width	=  128;	atlas.coordinates[10].height	=  128;		
			atlas.coordinates[11].left	= 3737;	atlas.coordinates[11].top 	=  597;	atlas.coordinates[11].width	=  128;	atlas.coordinates[11].height	=  128;		
			atlas.coordinates[12].left	= 3937;	atlas.coordinates[12].top 	=    1;	atlas.coordinates[12].width	=  128;	atlas.coordinates[12].height	=  128;		
			atlas.coordinates[13].left	= 1796;	atlas.coordinates[13].top 	= 1322;	atlas.coordinates[13].width	= 1856;	atlas.coordinates[13].height	=  558;		
			// Entry 14 starts at 1852, which is entry 18's left 1 plus its width 1849 plus 2. It
			// ends at 3731, and entry 8 begins two pixels later at 3733.
			atlas.coordinates[14].left	= 1852;	atlas.coordinates[14].top 	=    1;	atlas.coordinates[14].width	= 1879;	atlas.coordinates[14].height	=  664;		
			atlas.coordinates[15].left	= 2664;	atlas.coordinates[15].top 	=  667;	atlas.coordinates[15].width	= 1071;	atlas.coordinates[15].height	=  622;		
			atlas.coordinates[16].left	= 1852;	atlas.coordinates[16].top 	=  667;	atlas.coordinates[16].width	=  810;	atlas.coordinates[16].height	=  653;		
			atlas.coordinates[17].left	=    1;	atlas.coordinates[17].top 	= 1143;	atlas.coordinates[17].width	= 1793;	atlas.coordinates[17].height	=  598;		
			// Entry 18 is the largest region, 1849 by 1140, in the corner at 1,1. Entry 17 sits
			// under it at top 1143, which is 1 plus 1140 plus 2.
			atlas.coordinates[18].left	=    1;	atlas.coordinates[18].top 	=    1;	atlas.coordinates[18].width	= 1849;	atlas.coordinates[18].height	= 1140;		
		}

		/// <summary>
		/// Sets up a 4096 by 2048 sheet with 26 regions. The first 13 indices use the same size
		/// sequence as InitAtlas11, so code reading a fixed index from either sheet gets a region
		/// of the same size.
		/// </summary>
		public void InitAtlas12 (GameAtlas atlas)
		{
			atlas.width = 4096;
			atlas.height = 2048;
			// Twenty-six entries, indices 0 to 25. Raise this count when appending a region.
			atlas.coordinates = new AtlasCoord[26];
			// Entries 0, 9 and 6 share left 4045 and stack downward: top 1 plus 128 plus 2 gives
			// 131, and 131 plus 103 plus 2 gives 236.
			atlas.coordinates[0].left	= 4045;	atlas.coordinates[0].top 	=    1;	atlas.coordinates[0].width	=   32;	atlas.coordinates[0].height	=  128;		
			atlas.coordinates[1].left	= 3877;	atlas.coordinates[1].top 	=  999;	atlas.coordinates[1].width	=  128;	atlas.coordinates[1].height	=  128;		
			// Entries 2, 4, 3 and 12 form a column at left 1997 with tops 711, 841, 971 and 1101.
			// Each step is 130, which is 128 plus the two-pixel gap.
			atlas.coordinates[2].left	= 1997;	atlas.coordinates[2].top 	=  711;	atlas.coordinates[2].width	=  128;	atlas.coordinates[2].height	=  128;		
			atlas.coordinates[3].left	= 1997;	atlas.coordinates[3].top 	=  971;	atlas.coordinates[3].width	=  128;	atlas.coordinates[3].height	=  128;		
			atlas.coordinates[4].left	= 1997;	atlas.coordinates[4].top 	=  841;	atlas.coordinates[4].width	=  128;	atlas.coordinates[4].height	=  128;		
			atlas.coordinates[5].left	= 3877;	atlas.coordinates[5].top 	=  805;	atlas.coordinates[5].width	=  192;	atlas.coordinates[5].height	=  192;		
			atlas.coordinates[6].left	= 4045;	atlas.coordinates[6].top 	=  236;	atlas.coordinates[6].width	=   32;	atlas.coordinates[6].height	=   32;		
			// Entries 7 and 8 are the two 100x400 regions, stacked in one column here: top 1 plus
			// 400 plus 2 gives 403.
			atlas.coordinates[7].left	= 3943;	atlas.coordinates[7].top 	=    1;	atlas.coordinates[7].width	=  100;	atlas.coordinates[7].height	=  400;		
			atlas.coordinates[8].left	= 3943;	atlas.coordinates[8].top 	=  403;	atlas.coordinates[8].width	=  100;	atlas.coordinates[8].height	=  400;		
			atlas.coordinates[9].left	= 4045;	atlas.coordinates[9].top 	=  131;	atlas.coordinates[9].width	=   32;	atlas.coordinates[9].height	=  103;		
			atlas.coordinates[10].left	= 3877;	atlas.coordinates[10].top 	= 1259;	atlas.coordinates[10].width	=  128;	atlas.coordinates[10].height	=  128;		
			atlas.coordinates[11].left	= 3877;	atlas.coordinates[11].top 	= 1129;	atlas.coordinates[11].width	=  128;	atlas.coordinates[11].height	=  128;		
			atlas.coordinates[12].left	= 1997;	atlas.coordinates[12].top 	= 1101;	atlas.coordinates[12].width	=  128;	atlas.coordinates[12].height	=  128;		
			atlas.coordinates[13].left	=    1;	atlas.coordinates[13].top 	= 1091;	atlas.coordinates[13].width	=  935;	atlas.coordinates[13].height	=  619;		
			atlas.coordinates[14].left	= 3409;	atlas.coordinates[14].top 	=  667;	atlas.coordinates[14].width	=  466;	atlas.coordinates[14].height	=  651;		
			atlas.coordinates[15].left	= 2879;	atlas.coordinates[15].top 	=    1;	atlas.coordinates[15].width	=  528;	atlas.coordinates[15].height	=  689;		
			atlas.coordinates[16].left	= 2139;	atlas.coordinates[16].top 	=  703;	atlas.coordinates[16].width	=  575;	atlas.coordinates[16].height	=  636;		
			atlas.coordinates[17].left	= 2716;	atlas.coordinates[17].top 	=  703;	atlas.coordinates[17].width	=  632;	atlas.coordinates[17].height	=  628;		
			atlas.coordinates[18].left	=  938;	atlas.coordinates[18].top 	= 1091;	atlas.coordinates[18].width	=  605;	atlas.coordinates[18].height	=  590;		
			// Entry 19 ends lowest on this sheet: 1333 plus 571 gives 1904, within the 2048
			// height.
			atlas.coordinates[19].left	= 2716;	atlas.coordinates[19].top 	= 1333;	atlas.coordinates[19].width	=  786;	atlas.coordinates[19].height	=  571;		
			atlas.coordinates[20].left	= 1545;	atlas.coordinates[20].top 	= 1341;	atlas.coordinates[20].width	=  796;	atlas.coordinates[20].height	=  526;		
			atlas.coordinates[21].left	= 1653;	atlas.coordinates[21].top 	=  711;	atlas.coordinates[21].width	=  342;	atlas.coordinates[21].height	=  526;		
			atlas.coordinates[22].left	= 2139;	atlas.coordinates[22].top 	=    1;	atlas.coordinates[22].width	=  738;	atlas.coordinates[22].height	=  700;		
			atlas.coordinates[23].left	= 1653;	atlas.coordinates[23].top 	=    1;	atlas.coordinates[23].width	=  484;	atlas.coordinates[23].height	=  708;		
			atlas.coordinates[24].left	= 3409;	atlas.coordinates[24].top 	=    1;	atlas.coordinates[24].width	=  532;	atlas.coordinates[24].height	=  664;		
			// Entry 25 is the largest region, 1650 by 1088, at 1,1. Entry 23 starts at 1653 and
			// entry 13 at top 1091, each two pixels past its edge.
			atlas.coordinates[25].left	=    1;	atlas.coordinates[25].top 	=    1;	atlas.coordinates[25].width	= 1650;	atlas.coordinates[25].height	= 1088;		
		}

		/// <summary>
		/// Sets up a 2048 by 2048 sheet with 43 regions of many small sizes. Several sizes repeat
		/// in InitAtlas3; for example, 58x56, 98x103, 202x189, 121x190 and 138x142 appear here at
		/// indices 33, 34, 35, 42 and 8, and there at 24, 25, 26, 27 and 23.
		/// </summary>
		public void InitAtlas2 (GameAtlas atlas)
		{
			// Both sides are 2048, half of the three larger sheets above. Any region moved here
			// must fit within 2048 on each axis.
			atlas.width = 2048;
			atlas.height = 2048;
			// Forty-three entries, indices 0 to 42. The count must equal the last index written
			// plus one.
			atlas.coordinates = new AtlasCoord[43];
			// Entry 0 sits under entry 39: top 1 plus height 638 gives the first entry 40 bottom,
			// and entry 39 starts at 641.
			atlas.coordinates[0].left	=  413;	atlas.coordinates[0].top 	=  641;	atlas.coordinates[0].width	=  217;	atlas.coordinates[0].height	=  193;		
			atlas.coordinates[1].left	= 1416;	atlas.coordinates[1].top 	= 1176;	atlas.coordinates[1].width	=  227;	atlas.coordinates[1].height	=  113;		
			atlas.coordinates[2].left	= 1874;	atlas.coordinates[2].top 	=  948;	atlas.coordinates[2].width	=  170;	atlas.coordinates[2].height	=  139;		
			atlas.coordinates[3].left	= 1683;	atlas.coordinates[3].top 	=  948;	atlas.coordinates[3].width	=  189;	atlas.coordinates[3].height	=  178;		
			atlas.coordinates[4].left	= 1416;	atlas.coordinates[4].top 	= 1004;	atlas.coordinates[4].width	=  249;	atlas.coordinates[4].height	=  170;		
			atlas.coordinates[5].left	=  284;	atlas.coordinates[5].top 	= 1298;	atlas.coordinates[5].width	=  101;	atlas.coordinates[5].height	=   63;		
			atlas.coordinates[6].left	= 1747;	atlas.coordinates[6].top 	=  559;	atlas.coordinates[6].width	=  239;	atlas.coordinates[6].height	=  196;		
			atlas.coordinates[7].left	= 1774;	atlas.coordinates[7].top 	= 1233;	atlas.coordinates[7].width	=   95;	atlas.coordinates[7].height	=   86;		
			atlas.coordinates[8].left	= 1108;	atlas.coordinates[8].top 	=  622;	atlas.coordinates[8].width	=  138;	atlas.coordinates[8].height	=  142;		
			// Entries 9, 10 and 11 are all 105 by 135, placed at three separate spots. They are
			// distinct indices with equal sizes, not copies of one another in the array.
			atlas.coordinates[9].left	= 1108;	atlas.coordinates[9].top 	=  766;	atlas.coordinates[9].width	=  105;	atlas.coordinates[9].height	=  135;		
			atlas.coordinates[10].left	= 1874;	atlas.coordinates[10].top 	= 1089;	atlas.coordinates[10].width	=  105;	atlas.coordinates[10].height	=  135;		
			atlas.coordinates[11].left	= 1667;	atlas.coordinates[11].top 	= 1128;	atlas.coordinates[11].width	=  105;	atlas.coordinates[11].height	=  135;		
			atlas.coordinates[12].left	=  153;	atlas.coordinates[12].top 	= 1175;	atlas.coordinates[12].width	=  190;	atlas.coordinates[12].height	=  121;		
			atlas.coordinates[13].left	= 1988;	atlas.coordinates[13].top 	=  559;	atlas.coordinates[13].width	=   44;	atlas.coordinates[13].height	=   97;		
			atlas.coordinates[14].left	= 1868;	atlas.coordinates[14].top 	=    1;	atlas.coordinates[14].width	=   52;	atlas.coordinates[14].height	=  222;		
			atlas.coordinates[15].left	= 1645;	atlas.coordinates[15].top 	= 1265;	atlas.coordinates[15].width	=   85;	atlas.coordinates[15].height	=   77;		
			atlas.coordinates[16].left	= 1874;	atlas.coordinates[16].top 	= 1226;	atlas.coordinates[16].width	=  136;	atlas.coordinates[16].height	=  102;		
			atlas.coordinates[17].left	= 1108;	atlas.coordinates[17].top 	=  903;	atlas.coordinates[17].width	=  102;	atlas.coordinates[17].height	=   99;		
			atlas.coordinates[18].left	=  938;	atlas.coordinates[18].top 	= 1240;	atlas.coordinates[18].width	=  120;	atlas.coordinates[18].height	=   97;		
			atlas.coordinates[19].left	= 1060;	atlas.coordinates[19].top 	= 1240;	atlas.coordinates[19].width	=  152;	atlas.coordinates[19].height	=   92;		
			atlas.coordinates[20].left	= 1214;	atlas.coordinates[20].top 	= 1240;	atlas.coordinates[20].width	=  177;	atlas.coordinates[20].height	=   82;		
			atlas.coordinates[21].left	=  413;	atlas.coordinates[21].top 	=  836;	atlas.coordinates[21].width	=  223;	atlas.coordinates[21].height	=  153;		
			// Entry 22 is one of the larger regions, 523 by 351. Its left 413 is shared by entries
			// 0 and 21 above it, whose tops 641, 836 and 992 follow the previous top plus height
			// plus a gap.
			atlas.coordinates[22].left	=  413;	atlas.coordinates[22].top 	=  992;	atlas.coordinates[22].width	=  523;	atlas.coordinates[22].height	=  351;		
			atlas.coordinates[23].left	= 1747;	atlas.coordinates[23].top 	=  323;	atlas.coordinates[23].width	=  266;	atlas.coordinates[23].height	=  234;		
			atlas.coordinates[24].left	=  938;	atlas.coordinates[24].top 	= 1004;	atlas.coordinates[24].width	=  476;	atlas.coordinates[24].height	=  234;		
			atlas.coordinates[25].left	= 1747;	atlas.coordinates[25].top 	=    1;	atlas.coordinates[25].width	=  119;	atlas.coordinates[25].height	=  320;		
			atlas.coordinates[26].left	= 1250;	atlas.coordinates[26].top 	=  620;	atlas.coordinates[26].width	=  431;	atlas.coordinates[26].height	=  382;		
			atlas.coordinates[27].left	= 1250;	atlas.coordinates[27].top 	=    1;	atlas.coordinates[27].width	=  495;	atlas.coordinates[27].height	=  617;		
			atlas.coordinates[28].left	= 1887;	atlas.coordinates[28].top 	=  757;	atlas.coordinates[28].width	=  134;	atlas.coordinates[28].height	=  138;		
			atlas.coordinates[29].left	=    1;	atlas.coordinates[29].top 	= 1175;	atlas.coordinates[29].width	=  150;	atlas.coordinates[29].height	=  125;		
			atlas.coordinates[30].left	= 1526;	atlas.coordinates[30].top 	= 1291;	atlas.coordinates[30].width	=   70;	atlas.coordinates[30].height	=   69;		
			atlas.coordinates[31].left	= 1393;	atlas.coordinates[31].top 	= 1291;	atlas.coordinates[31].width	=  131;	atlas.coordinates[31].height	=   81;		
			atlas.coordinates[32].left	= 1922;	atlas.coordinates[32].top 	=  193;	atlas.coordinates[32].width	=  117;	atlas.coordinates[32].height	=  103;		
			atlas.coordinates[33].left	= 1683;	atlas.coordinates[33].top 	=  620;	atlas.coordinates[33].width	=   58;	atlas.coordinates[33].height	=   56;		
			atlas.coordinates[34].left	= 1774;	atlas.coordinates[34].top 	= 1128;	atlas.coordinates[34].width	=   98;	atlas.coordinates[34].height	=  103;		
			atlas.coordinates[35].left	= 1683;	atlas.coordinates[35].top 	=  757;	atlas.coordinates[35].width	=  202;	atlas.coordinates[35].height	=  189;		
			atlas.coordinates[36].left	=  153;	atlas.coordinates[36].top 	= 1298;	atlas.coordinates[36].width	=  129;	atlas.coordinates[36].height	=   70;		
			atlas.coordinates[37].left	=    1;	atlas.coordinates[37].top 	= 1011;	atlas.coordinates[37].width	=  357;	atlas.coordinates[37].height	=  162;		
			atlas.coordinates[38].left	=  681;	atlas.coordinates[38].top 	=    1;	atlas.coordinates[38].width	=  567;	atlas.coordinates[38].height	=  619;		
			atlas.coordinates[39].left	=    1;	atlas.coordinates[39].top 	=  641;	atlas.coordinates[39].width	=  410;	atlas.coordinates[39].height	=  368;		
			// Entry 40 is the largest region, 678 by 638, at 1,1. Entry 38 begins at 681, which is
			// 1 plus 678 plus 2.
			atlas.coordinates[40].left	=    1;	atlas.coordinates[40].top 	=    1;	atlas.coordinates[40].width	=  678;	atlas.coordinates[40].height	=  638;		
			atlas.coordinates[41].left	=  681;	atlas.coordinates[41].top 	=  622;	atlas.coordinates[41].width	=  425;	atlas.coordinates[41].height	=  368;		
			// Entry 42 ends at column 2043 (1922 plus 121), inside the 2048 width. It sits above
			// entry 32, whose top 193 is 1 plus 190 plus 2.
			atlas.coordinates[42].left	= 1922;	atlas.coordinates[42].top 	=    1;	atlas.coordinates[42].width	=  121;	atlas.coordinates[42].height	=  190;		
		}

		/// <summary>
		/// Sets up a 1024 by 1024 sheet with 28 regions, the smallest sheet here. Several regions
		/// fill nearly the full width; for example, entry 5 ends at column 1022, which is 961 plus
		/// 61.
		/// </summary>
		public void InitAtlas3 (GameAtlas atlas)
		{
			// At 1024 pixels per side, any region whose left plus width or top plus height passes
			// 1024 would fall outside the sheet. Entry 7 reaches 1007 (883 plus 124).
			atlas.width = 1024;
			atlas.height = 1024;
			// Twenty-eight entries, indices 0 to 27. The count must stay equal to the last index
			// plus one.
			atlas.coordinates = new AtlasCoord[28];
			atlas.coordinates[0].left	=  721;	atlas.coordinates[0].top 	=  220;	atlas.coordinates[0].width	=  261;	atlas.coordinates[0].height	=  208;		
			atlas.coordinates[1].left	=    1;	atlas.coordinates[1].top 	=  250;	atlas.coordinates[1].width	=  108;	atlas.coordinates[1].height	=  207;		
			atlas.coordinates[2].left	=  111;	atlas.coordinates[2].top 	=  446;	atlas.coordinates[2].width	=  184;	atlas.coordinates[2].height	=  185;		
			atlas.coordinates[3].left	=  836;	atlas.coordinates[3].top 	=    1;	atlas.coordinates[3].width	=  147;	atlas.coordinates[3].height	=  214;		
			atlas.coordinates[4].left	=  721;	atlas.coordinates[4].top 	=    1;	atlas.coordinates[4].width	=  113;	atlas.coordinates[4].height	=  217;		
			atlas.coordinates[5].left	=  961;	atlas.coordinates[5].top 	=  430;	atlas.coordinates[5].width	=   61;	atlas.coordinates[5].height	=  116;		
			atlas.coordinates[6].left	=  437;	atlas.coordinates[6].top 	=  734;	atlas.coordinates[6].width	=  124;	atlas.coordinates[6].height	=   73;		
			// Entries 7, 8 and 9 share the size 124 by 121. Entries 8 and 7 sit side by side on
			// top 621: 757 plus 124 plus 2 gives 883.
			atlas.coordinates[7].left	=  883;	atlas.coordinates[7].top 	=  621;	atlas.coordinates[7].width	=  124;	atlas.coordinates[7].height	=  121;		
			atlas.coordinates[8].left	=  757;	atlas.coordinates[8].top 	=  621;	atlas.coordinates[8].width	=  124;	atlas.coordinates[8].height	=  121;		
			atlas.coordinates[9].left	=  437;	atlas.coordinates[9].top 	=  611;	atlas.coordinates[9].width	=  124;	atlas.coordinates[9].height	=  121;		
			atlas.coordinates[10].left	=  634;	atlas.coordinates[10].top 	=  236;	atlas.coordinates[10].width	=   64;	atlas.coordinates[10].height	=  124;		
			atlas.coordinates[11].left	=    1;	atlas.coordinates[11].top 	=  738;	atlas.coordinates[11].width	=  127;	atlas.coordinates[11].height	=   73;		
			atlas.coordinates[12].left	=    1;	atlas.coordinates[12].top 	=  459;	atlas.coordinates[12].width	=   93;	atlas.coordinates[12].height	=  131;		
			atlas.coordinates[13].left	=  198;	atlas.coordinates[13].top 	=  633;	atlas.coordinates[13].width	=   81;	atlas.coordinates[13].height	=   71;		
			atlas.coordinates[14].left	=  101;	atlas.coordinates[14].top 	=  633;	atlas.coordinates[14].width	=   95;	atlas.coordinates[14].height	=  103;		
			atlas.coordinates[15].left	=  489;	atlas.coordinates[15].top 	=    1;	atlas.coordinates[15].width	=  230;	atlas.coordinates[15].height	=  233;		
			atlas.coordinates[16].left	=  489;	atlas.coordinates[16].top 	=  236;	atlas.coordinates[16].width	=  143;	atlas.coordinates[16].height	=  208;		
			atlas.coordinates[17].left	=  458;	atlas.coordinates[17].top 	=  446;	atlas.coordinates[17].width	=  159;	atlas.coordinates[17].height	=  163;		
			// Entries 18 and 22 are both 242 by 247 and sit side by side on top 1. Entry 22's left
			// 245 is 1 plus 242 plus 2.
			atlas.coordinates[18].left	=    1;	atlas.coordinates[18].top 	=    1;	atlas.coordinates[18].width	=  242;	atlas.coordinates[18].height	=  247;		
			atlas.coordinates[19].left	=  563;	atlas.coordinates[19].top 	=  622;	atlas.coordinates[19].width	=  117;	atlas.coordinates[19].height	=  114;		
			atlas.coordinates[20].left	=  111;	atlas.coordinates[20].top 	=  250;	atlas.coordinates[20].width	=  334;	atlas.coordinates[20].height	=  194;		
			// Entries 21 and 17 are both 159 by 163 on top 446. Entry 17's left 458 is 297 plus
			// 159 plus 2.
			atlas.coordinates[21].left	=  297;	atlas.coordinates[21].top 	=  446;	atlas.coordinates[21].width	=  159;	atlas.coordinates[21].height	=  163;		
			atlas.coordinates[22].left	=  245;	atlas.coordinates[22].top 	=    1;	atlas.coordinates[22].width	=  242;	atlas.coordinates[22].height	=  247;		
			atlas.coordinates[23].left	=  297;	atlas.coordinates[23].top 	=  611;	atlas.coordinates[23].width	=  138;	atlas.coordinates[23].height	=  142;		
			// Entries 10, 24 and the region above share left 634. Entry 24's top 362 is entry 10's
			// top 236 plus height 124 plus 2.
			atlas.coordinates[24].left	=  634;	atlas.coordinates[24].top 	=  362;	atlas.coordinates[24].width	=   58;	atlas.coordinates[24].height	=   56;		
			atlas.coordinates[25].left	=    1;	atlas.coordinates[25].top 	=  592;	atlas.coordinates[25].width	=   98;	atlas.coordinates[25].height	=  103;		
			atlas.coordinates[26].left	=  757;	atlas.coordinates[26].top 	=  430;	atlas.coordinates[26].width	=  202;	atlas.coordinates[26].height	=  189;		
			// Entry 27 is the last index, matching the length of 28, and ends at top 620 (430 plus
			// 190), beside entry 26 at left 757, which is 634 plus 121 plus 2.
			atlas.coordinates[27].left	=  634;	atlas.coordinates[27].top 	=  430;	atlas.coordinates[27].width	=  121;	atlas.coordinates[27].height	=  190;		
		}
	}
}
