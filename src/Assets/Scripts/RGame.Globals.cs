/*
 * Gathers RGame members for bitmap-font metrics, display and leaderboard strings, per-level pickup
 * counters, level-to-UI coordinate mapping, music switching and startup setup, all working on
 * fields of the shared RGame instance. The pickup methods change counters and set flash values
 * capped at 1. PlayMusicTrack and MusicFadeWithScreen only set fade state. MaybePlayNextTrack
 * moves the volume each time it runs and starts the queued track once the volume reaches zero, so
 * a track switch depends on it being called repeatedly. InitializeGlobals clears tutorial flags,
 * loads saved data, runs UpdatePostLoad so the managers rebuild their state, then applies audio
 * options and builds the arrow colour ramp.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame
    {
        #region data & memory functions
        /// <summary>
        /// Fills a 256-entry glyph table with hard-coded atlas rectangles, offsets and advances.
        /// Every entry is zeroed first, then entries 32 to 91, 93, 95 and 169 are overwritten. Any
        /// other index therefore keeps zero width, height and advance. The loop writes indices 0 to
        /// 255, so font_info and its char_infos array must already exist with at least 256 slots;
        /// nothing here allocates them. Calling it again resets the table to the same values.
        /// </summary>
        public void InitCharInfo2(FontInfo font_info) {

            // Atlas size and line metrics shared by all glyphs. The rectangles below stay inside
            // the 512 by 512 area; for example, entry 47 spans x 435 to 503 and y 299 to 370.
            font_info.char_res_w = 512;
            font_info.char_res_h = 512;
            font_info.char_height = 78;
            font_info.char_base = 71;

            // super basic to start
            for (int i = 0; i < 256; i++) {

                // The reset gives unlisted indices a zero-sized rectangle and zero xadvance
                // instead of whatever the slots held before.
                font_info.char_infos[i].x = 0;
                font_info.char_infos[i].y = 0;
                font_info.char_infos[i].width = 0;
                font_info.char_infos[i].height = 0;
                font_info.char_infos[i].xoffset = 0;
                font_info.char_infos[i].yoffset = 0;
                font_info.char_infos[i].xadvance = 0;

            }

            // x is written as a sum, 411 + 79 = 490; with width 11 the rectangle ends at 501,
            // inside the 512 atlas width. This entry also has the largest yoffset in the table,
            // 65.
            font_info.char_infos[32].x = 411 + 79;
            font_info.char_infos[32].y = 0;
            font_info.char_infos[32].width = 11;
            font_info.char_infos[32].height = 11;
            font_info.char_infos[32].xoffset = -5;
            font_info.char_infos[32].yoffset = 65;
            font_info.char_infos[32].xadvance = 22;

            // From here each entry sets all seven fields in the same order. Width and xadvance are
            // independent values: entry 33 is 47 wide but advances 29. Entry 78 is the only one
            // with a negative yoffset, -1.
            font_info.char_infos[33].x = 48;
            font_info.char_infos[33].y = 233;
            font_info.char_infos[33].width = 47;
            font_info.char_infos[33].height = 74;
            font_info.char_infos[33].xoffset = -7;
            font_info.char_infos[33].yoffset = 3;
            font_info.char_infos[33].xadvance = 29;
            font_info.char_infos[34].x = 413;
            font_info.char_infos[34].y = 440;
            font_info.char_infos[34].width = 42;
            font_info.char_infos[34].height = 41;
            font_info.char_infos[34].xoffset = -3;
            font_info.char_infos[34].yoffset = 2;
            font_info.char_infos[34].xadvance = 28;
            font_info.char_infos[35].x = 66;
            font_info.char_infos[35].y = 379;
            font_info.char_infos[35].width = 62;
            font_info.char_infos[35].height = 71;
            font_info.char_infos[35].xoffset = -8;
            font_info.char_infos[35].yoffset = 7;
            font_info.char_infos[35].xadvance = 45;
            font_info.char_infos[36].x = 52;
            font_info.char_infos[36].y = 0;
            font_info.char_infos[36].width = 54;
            font_info.char_infos[36].height = 80;
            font_info.char_infos[36].xoffset = -7;
            font_info.char_infos[36].yoffset = 0;
            font_info.char_infos[36].xadvance = 40;
            font_info.char_infos[37].x = 126;
            font_info.char_infos[37].y = 304;
            font_info.char_infos[37].width = 69;
            font_info.char_infos[37].height = 72;
            font_info.char_infos[37].xoffset = -5;
            font_info.char_infos[37].yoffset = 5;
            font_info.char_infos[37].xadvance = 62;
            font_info.char_infos[38].x = 0;
            font_info.char_infos[38].y = 0;
            font_info.char_infos[38].width = 52;
            font_info.char_infos[38].height = 81;
            font_info.char_infos[38].xoffset = -6;
            font_info.char_infos[38].yoffset = 0;
            font_info.char_infos[38].xadvance = 41;
            font_info.char_infos[39].x = 455;
            font_info.char_infos[39].y = 438;
            font_info.char_infos[39].width = 39;
            font_info.char_infos[39].height = 41;
            font_info.char_infos[39].xoffset = -2;
            font_info.char_infos[39].yoffset = 1;
            font_info.char_infos[39].xadvance = 24;
            font_info.char_infos[40].x = 447;
            font_info.char_infos[40].y = 0;
            font_info.char_infos[40].width = 43;
            font_info.char_infos[40].height = 77;
            font_info.char_infos[40].xoffset = -2;
            font_info.char_infos[40].yoffset = 3;
            font_info.char_infos[40].xadvance = 34;
            font_info.char_infos[41].x = 0;
            font_info.char_infos[41].y = 81;
            font_info.char_infos[41].width = 43;
            font_info.char_infos[41].height = 77;
            font_info.char_infos[41].xoffset = -6;
            font_info.char_infos[41].yoffset = 3;
            font_info.char_infos[41].xadvance = 34;
            font_info.char_infos[42].x = 372;
            font_info.char_infos[42].y = 440;
            font_info.char_infos[42].width = 41;
            font_info.char_infos[42].height = 47;
            font_info.char_infos[42].xoffset = -4;
            font_info.char_infos[42].yoffset = 2;
            font_info.char_infos[42].xadvance = 29;
            font_info.char_infos[43].x = 283;
            font_info.char_infos[43].y = 444;
            font_info.char_infos[43].width = 47;
            font_info.char_infos[43].height = 54;
            font_info.char_infos[43].xoffset = -5;
            font_info.char_infos[43].yoffset = 16;
            font_info.char_infos[43].xadvance = 35;
            font_info.char_infos[44].x = 0;
            font_info.char_infos[44].y = 451;
            font_info.char_infos[44].width = 37;
            font_info.char_infos[44].height = 39;
            font_info.char_infos[44].xoffset = -9;
            font_info.char_infos[44].yoffset = 42;
            font_info.char_infos[44].xadvance = 24;
            font_info.char_infos[45].x = 91;
            font_info.char_infos[45].y = 450;
            font_info.char_infos[45].width = 39;
            font_info.char_infos[45].height = 33;
            font_info.char_infos[45].xoffset = -6;
            font_info.char_infos[45].yoffset = 28;
            font_info.char_infos[45].xadvance = 27;
            font_info.char_infos[46].x = 130;
            font_info.char_infos[46].y = 447;
            font_info.char_infos[46].width = 34;
            font_info.char_infos[46].height = 29;
            font_info.char_infos[46].xoffset = -5;
            font_info.char_infos[46].yoffset = 46;
            font_info.char_infos[46].xadvance = 30;
            font_info.char_infos[47].x = 435;
            font_info.char_infos[47].y = 299;
            font_info.char_infos[47].width = 68;
            font_info.char_infos[47].height = 71;
            font_info.char_infos[47].xoffset = -10;
            font_info.char_infos[47].yoffset = 6;
            font_info.char_infos[47].xadvance = 45;
            font_info.char_infos[48].x = 183;
            font_info.char_infos[48].y = 446;
            font_info.char_infos[48].width = 63;
            font_info.char_infos[48].height = 66;
            font_info.char_infos[48].xoffset = -6;
            font_info.char_infos[48].yoffset = 9;
            font_info.char_infos[48].xadvance = 50;
            font_info.char_infos[49].x = 419;
            font_info.char_infos[49].y = 226;
            font_info.char_infos[49].width = 48;
            font_info.char_infos[49].height = 73;
            font_info.char_infos[49].xoffset = -9;
            font_info.char_infos[49].yoffset = 6;
            font_info.char_infos[49].xadvance = 34;
            font_info.char_infos[50].x = 243;
            font_info.char_infos[50].y = 374;
            font_info.char_infos[50].width = 58;
            font_info.char_infos[50].height = 70;
            font_info.char_infos[50].xoffset = -12;
            font_info.char_infos[50].yoffset = 8;
            font_info.char_infos[50].xadvance = 40;
            font_info.char_infos[51].x = 382;
            font_info.char_infos[51].y = 299;
            font_info.char_infos[51].width = 53;
            font_info.char_infos[51].height = 72;
            font_info.char_infos[51].xoffset = -7;
            font_info.char_infos[51].yoffset = 6;
            font_info.char_infos[51].xadvance = 41;
            font_info.char_infos[52].x = 383;
            font_info.char_infos[52].y = 152;
            font_info.char_infos[52].width = 58;
            font_info.char_infos[52].height = 74;
            font_info.char_infos[52].xoffset = -8;
            font_info.char_infos[52].yoffset = 3;
            font_info.char_infos[52].xadvance = 42;
            font_info.char_infos[53].x = 344;
            font_info.char_infos[53].y = 0;
            font_info.char_infos[53].width = 54;
            font_info.char_infos[53].height = 77;
            font_info.char_infos[53].xoffset = -8;
            font_info.char_infos[53].yoffset = 2;
            font_info.char_infos[53].xadvance = 39;
            font_info.char_infos[54].x = 167;
            font_info.char_infos[54].y = 78;
            font_info.char_infos[54].width = 60;
            font_info.char_infos[54].height = 76;
            font_info.char_infos[54].xoffset = -8;
            font_info.char_infos[54].yoffset = 2;
            font_info.char_infos[54].xadvance = 47;
            font_info.char_infos[55].x = 261;
            font_info.char_infos[55].y = 153;
            font_info.char_infos[55].width = 62;
            font_info.char_infos[55].height = 74;
            font_info.char_infos[55].xoffset = -8;
            font_info.char_infos[55].yoffset = 5;
            font_info.char_infos[55].xadvance = 39;
            font_info.char_infos[56].x = 183;
            font_info.char_infos[56].y = 376;
            font_info.char_infos[56].width = 60;
            font_info.char_infos[56].height = 70;
            font_info.char_infos[56].xoffset = -7;
            font_info.char_infos[56].yoffset = 6;
            font_info.char_infos[56].xadvance = 49;
            font_info.char_infos[57].x = 128;
            font_info.char_infos[57].y = 376;
            font_info.char_infos[57].width = 55;
            font_info.char_infos[57].height = 71;
            font_info.char_infos[57].xoffset = -5;
            font_info.char_infos[57].yoffset = 6;
            font_info.char_infos[57].xadvance = 42;
            font_info.char_infos[58].x = 246;
            font_info.char_infos[58].y = 444;
            font_info.char_infos[58].width = 37;
            font_info.char_infos[58].height = 55;
            font_info.char_infos[58].xoffset = -5;
            font_info.char_infos[58].yoffset = 20;
            font_info.char_infos[58].xadvance = 28;
            font_info.char_infos[59].x = 467;
            font_info.char_infos[59].y = 226;
            font_info.char_infos[59].width = 42;
            font_info.char_infos[59].height = 61;
            font_info.char_infos[59].xoffset = -9;
            font_info.char_infos[59].yoffset = 20;
            font_info.char_infos[59].xadvance = 28;
            font_info.char_infos[60].x = 441;
            font_info.char_infos[60].y = 152;
            font_info.char_infos[60].width = 54;
            font_info.char_infos[60].height = 74;
            font_info.char_infos[60].xoffset = -5;
            font_info.char_infos[60].yoffset = 5;
            font_info.char_infos[60].xadvance = 38;
            font_info.char_infos[61].x = 330;
            font_info.char_infos[61].y = 442;
            font_info.char_infos[61].width = 42;
            font_info.char_infos[61].height = 49;
            font_info.char_infos[61].xoffset = -6;
            font_info.char_infos[61].yoffset = 19;
            font_info.char_infos[61].xadvance = 28;
            font_info.char_infos[62].x = 0;
            font_info.char_infos[62].y = 307;
            font_info.char_infos[62].width = 48;
            font_info.char_infos[62].height = 73;
            font_info.char_infos[62].xoffset = -7;
            font_info.char_infos[62].yoffset = 5;
            font_info.char_infos[62].xadvance = 35;
            font_info.char_infos[63].x = 227;
            font_info.char_infos[63].y = 77;
            font_info.char_infos[63].width = 50;
            font_info.char_infos[63].height = 76;
            font_info.char_infos[63].xoffset = -2;
            font_info.char_infos[63].yoffset = 3;
            font_info.char_infos[63].xadvance = 38;
            font_info.char_infos[64].x = 301;
            font_info.char_infos[64].y = 373;
            font_info.char_infos[64].width = 62;
            font_info.char_infos[64].height = 69;
            font_info.char_infos[64].xoffset = -7;
            font_info.char_infos[64].yoffset = 7;
            font_info.char_infos[64].xadvance = 48;
            font_info.char_infos[65].x = 131;
            font_info.char_infos[65].y = 155;
            font_info.char_infos[65].width = 66;
            font_info.char_infos[65].height = 74;
            font_info.char_infos[65].xoffset = -15;
            font_info.char_infos[65].yoffset = 3;
            font_info.char_infos[65].xadvance = 44;
            font_info.char_infos[66].x = 400;
            font_info.char_infos[66].y = 77;
            font_info.char_infos[66].width = 59;
            font_info.char_infos[66].height = 75;
            font_info.char_infos[66].xoffset = -7;
            font_info.char_infos[66].yoffset = 3;
            font_info.char_infos[66].xadvance = 44;
            font_info.char_infos[67].x = 262;
            font_info.char_infos[67].y = 301;
            font_info.char_infos[67].width = 61;
            font_info.char_infos[67].height = 72;
            font_info.char_infos[67].xoffset = -7;
            font_info.char_infos[67].yoffset = 3;
            font_info.char_infos[67].xadvance = 44;
            font_info.char_infos[68].x = 229;
            font_info.char_infos[68].y = 228;
            font_info.char_infos[68].width = 65;
            font_info.char_infos[68].height = 73;
            font_info.char_infos[68].xoffset = -7;
            font_info.char_infos[68].yoffset = 4;
            font_info.char_infos[68].xadvance = 48;
            font_info.char_infos[69].x = 162;
            font_info.char_infos[69].y = 0;
            font_info.char_infos[69].width = 59;
            font_info.char_infos[69].height = 78;
            font_info.char_infos[69].xoffset = -8;
            font_info.char_infos[69].yoffset = 3;
            font_info.char_infos[69].xadvance = 43;
            font_info.char_infos[70].x = 106;
            font_info.char_infos[70].y = 0;
            font_info.char_infos[70].width = 56;
            font_info.char_infos[70].height = 79;
            font_info.char_infos[70].xoffset = -7;
            font_info.char_infos[70].yoffset = 0;
            font_info.char_infos[70].xadvance = 37;
            font_info.char_infos[71].x = 106;
            font_info.char_infos[71].y = 79;
            font_info.char_infos[71].width = 61;
            font_info.char_infos[71].height = 76;
            font_info.char_infos[71].xoffset = -7;
            font_info.char_infos[71].yoffset = 2;
            font_info.char_infos[71].xadvance = 47;
            font_info.char_infos[72].x = 221;
            font_info.char_infos[72].y = 0;
            font_info.char_infos[72].width = 65;
            font_info.char_infos[72].height = 77;
            font_info.char_infos[72].xoffset = -8;
            font_info.char_infos[72].yoffset = 2;
            font_info.char_infos[72].xadvance = 47;
            font_info.char_infos[73].x = 323;
            font_info.char_infos[73].y = 152;
            font_info.char_infos[73].width = 60;
            font_info.char_infos[73].height = 74;
            font_info.char_infos[73].xoffset = -10;
            font_info.char_infos[73].yoffset = 4;
            font_info.char_infos[73].xadvance = 36;
            font_info.char_infos[74].x = 341;
            font_info.char_infos[74].y = 77;
            font_info.char_infos[74].width = 59;
            font_info.char_infos[74].height = 75;
            font_info.char_infos[74].xoffset = -7;
            font_info.char_infos[74].yoffset = 2;
            font_info.char_infos[74].xadvance = 39;
            font_info.char_infos[75].x = 43;
            font_info.char_infos[75].y = 81;
            font_info.char_infos[75].width = 63;
            font_info.char_infos[75].height = 76;
            font_info.char_infos[75].xoffset = -10;
            font_info.char_infos[75].yoffset = 4;
            font_info.char_infos[75].xadvance = 47;
            font_info.char_infos[76].x = 459;
            font_info.char_infos[76].y = 77;
            font_info.char_infos[76].width = 50;
            font_info.char_infos[76].height = 75;
            font_info.char_infos[76].xoffset = -11;
            font_info.char_infos[76].yoffset = 3;
            font_info.char_infos[76].xadvance = 33;
            font_info.char_infos[77].x = 48;
            font_info.char_infos[77].y = 307;
            font_info.char_infos[77].width = 78;
            font_info.char_infos[77].height = 72;
            font_info.char_infos[77].xoffset = -12;
            font_info.char_infos[77].yoffset = 6;
            font_info.char_infos[77].xadvance = 61;
            font_info.char_infos[78].x = 277;
            font_info.char_infos[78].y = 77;
            font_info.char_infos[78].width = 64;
            font_info.char_infos[78].height = 75;
            font_info.char_infos[78].xoffset = -9;
            font_info.char_infos[78].yoffset = -1;
            font_info.char_infos[78].xadvance = 44;
            font_info.char_infos[79].x = 363;
            font_info.char_infos[79].y = 372;
            font_info.char_infos[79].width = 67;
            font_info.char_infos[79].height = 68;
            font_info.char_infos[79].xoffset = -5;
            font_info.char_infos[79].yoffset = 6;
            font_info.char_infos[79].xadvance = 55;
            font_info.char_infos[80].x = 197;
            font_info.char_infos[80].y = 154;
            font_info.char_infos[80].width = 64;
            font_info.char_infos[80].height = 74;
            font_info.char_infos[80].xoffset = -7;
            font_info.char_infos[80].yoffset = 4;
            font_info.char_infos[80].xadvance = 48;
            font_info.char_infos[81].x = 195;
            font_info.char_infos[81].y = 302;
            font_info.char_infos[81].width = 67;
            font_info.char_infos[81].height = 72;
            font_info.char_infos[81].xoffset = -5;
            font_info.char_infos[81].yoffset = 6;
            font_info.char_infos[81].xadvance = 55;
            font_info.char_infos[82].x = 164;
            font_info.char_infos[82].y = 229;
            font_info.char_infos[82].width = 65;
            font_info.char_infos[82].height = 73;
            font_info.char_infos[82].xoffset = -8;
            font_info.char_infos[82].yoffset = 4;
            font_info.char_infos[82].xadvance = 50;
            font_info.char_infos[83].x = 0;
            font_info.char_infos[83].y = 158;
            font_info.char_infos[83].width = 54;
            font_info.char_infos[83].height = 75;
            font_info.char_infos[83].xoffset = -7;
            font_info.char_infos[83].yoffset = 3;
            font_info.char_infos[83].xadvance = 39;
            font_info.char_infos[84].x = 286;
            font_info.char_infos[84].y = 0;
            font_info.char_infos[84].width = 58;
            font_info.char_infos[84].height = 77;
            font_info.char_infos[84].xoffset = -4;
            font_info.char_infos[84].yoffset = 3;
            font_info.char_infos[84].xadvance = 41;
            font_info.char_infos[85].x = 357;
            font_info.char_infos[85].y = 226;
            font_info.char_infos[85].width = 62;
            font_info.char_infos[85].height = 73;
            font_info.char_infos[85].xoffset = -6;
            font_info.char_infos[85].yoffset = 1;
            font_info.char_infos[85].xadvance = 45;
            font_info.char_infos[86].x = 294;
            font_info.char_infos[86].y = 227;
            font_info.char_infos[86].width = 63;
            font_info.char_infos[86].height = 73;
            font_info.char_infos[86].xoffset = -3;
            font_info.char_infos[86].yoffset = 4;
            font_info.char_infos[86].xadvance = 43;
            font_info.char_infos[87].x = 54;
            font_info.char_infos[87].y = 157;
            font_info.char_infos[87].width = 77;
            font_info.char_infos[87].height = 74;
            font_info.char_infos[87].xoffset = -1;
            font_info.char_infos[87].yoffset = 4;
            font_info.char_infos[87].xadvance = 61;
            font_info.char_infos[88].x = 95;
            font_info.char_infos[88].y = 231;
            font_info.char_infos[88].width = 69;
            font_info.char_infos[88].height = 73;
            font_info.char_infos[88].xoffset = -9;
            font_info.char_infos[88].yoffset = 5;
            font_info.char_infos[88].xadvance = 48;
            font_info.char_infos[89].x = 0;
            font_info.char_infos[89].y = 380;
            font_info.char_infos[89].width = 66;
            font_info.char_infos[89].height = 71;
            font_info.char_infos[89].xoffset = -10;
            font_info.char_infos[89].yoffset = 5;
            font_info.char_infos[89].xadvance = 41;
            font_info.char_infos[90].x = 323;
            font_info.char_infos[90].y = 300;
            font_info.char_infos[90].width = 59;
            font_info.char_infos[90].height = 72;
            font_info.char_infos[90].xoffset = -8;
            font_info.char_infos[90].yoffset = 5;
            font_info.char_infos[90].xadvance = 41;

            #region brackets, fullstop...
            // Only 91, 93 and 95 are filled in this group; 94 is skipped as well, so it keeps the
            // zeroed values from the reset loop.
            font_info.char_infos[91].x = 398;
            font_info.char_infos[91].y = 0;
            font_info.char_infos[91].width = 49;
            font_info.char_infos[91].height = 77;
            font_info.char_infos[91].xoffset = -6;
            font_info.char_infos[91].yoffset = 3;
            font_info.char_infos[91].xadvance = 31;
            // 92 is blank

            font_info.char_infos[93].x = 0;
            font_info.char_infos[93].y = 233;
            font_info.char_infos[93].width = 48;
            font_info.char_infos[93].height = 74;
            font_info.char_infos[93].xoffset = -9;
            font_info.char_infos[93].yoffset = 5;
            font_info.char_infos[93].xadvance = 30;

            // Sits at the bottom-left of the atlas at y 451 beside entry 44, which ends at x 37
            // where this rectangle starts. Both use yoffset 42.
            font_info.char_infos[95].x = 37;
            font_info.char_infos[95].y = 451;
            font_info.char_infos[95].width = 54;
            font_info.char_infos[95].height = 38;
            font_info.char_infos[95].xoffset = -7;
            font_info.char_infos[95].yoffset = 42;
            font_info.char_infos[95].xadvance = 43;
            #endregion

            // The only entry above 95 that is filled; every index from 96 to 255 other than 169
            // stays zero.
            font_info.char_infos[169].x = 430;
            font_info.char_infos[169].y = 371;
            font_info.char_infos[169].width = 67;
            font_info.char_infos[169].height = 67;
            font_info.char_infos[169].xoffset = -6;
            font_info.char_infos[169].yoffset = 7;
            font_info.char_infos[169].xadvance = 55;
        }
        #endregion
        #region game object functions

        #region childhood wonderings

        #region what's in a name

        /// <summary>
        /// Maps world indices 0 to 4 to display names; any other value, negative included, falls
        /// through to the fallback string.
        /// </summary>
        public string GetWorldName(int w) {
            switch (w) {
                case 0:
                    return "WOODLAND";
                case 1:
                    return "GRASSLAND";
                case 2:
                    return "HIGHLAND";
                case 3:
                    return "RAINLAND";
                case 4:
                    return "BADLAND";
            }

            return "BOMBCATS";
        }

        /// <summary>
        /// Builds a leaderboard identifier from the active mode, checking speed run before relay,
        /// so if both flags are set the time-trial string wins. Numbers are appended with no
        /// separator: relay with world_num 0 and level_num 3 gives "MARATHON_14". With neither flag
        /// set it returns the invalid-mode string.
        /// </summary>
        public string GetGameCenterModeString() {

            if (this.mode_speed_run) {
                // sr_sub_level_start / 5 is integer division, so starts 0 to 4 give 1 and 5 to 9
                // give 2; world_num 1 with start 7 gives "TIME_TRIAL_" + "2" + "2".
                return "TIME_TRIAL_" + (this.world_num + 1).ToString() + (sr_sub_level_start / 5 + 1).ToString();
            }
            else if (this.mode_relay) {
                return "MARATHON_" + (this.world_num + 1).ToString() + (this.level_num + 1).ToString();
            }

            return "INVALID GC MODE";
        }

        public void ForcePreviousAchievements() {
        }

        /// <summary>
        /// Display name per cat type. A value not listed in the switch, such as an out-of-range int
        /// cast by the overload below, returns the error string rather than throwing.
        /// </summary>
        public string GetCatName(CatType ct) {
            switch (ct) {
                case CatType.SHORTHAIR: return "FUZZBALL";
                case CatType.BOBCAT: return "CLAWDIA";
                case CatType.CHEETAH: return "BOLT";
                case CatType.TIGER: return "TYGRA";
                case CatType.SNOW_LEOPARD: return "BOING";
                case CatType.PANTHER: return "MIDNIGHT";
                case CatType.LION: return "CRUSH";
                case CatType.FIRECAT: return "INFERNO";
            }
            return "BOMBCATS ERROR";
        }

        /// <summary>
        /// Same lookup shape as GetCatName, returning the species text with the same error
        /// fallback.
        /// </summary>
        public string GetCatSpecies(CatType ct) {
            switch (ct) {
                case CatType.SHORTHAIR: return "DOMESTIC";
                case CatType.BOBCAT: return "LYNX (RED)";
                case CatType.CHEETAH: return "CHEETAH";
                case CatType.TIGER: return "TIGER";
                case CatType.SNOW_LEOPARD: return "SNOW LEOPARD";
                case CatType.PANTHER: return "BLACK PANTHER";
                case CatType.LION: return "LION";
                case CatType.FIRECAT: return "VOLCANICAT";
            }
            return "BOMBCATS ERROR";
        }

        /// <summary>
        /// Same shape again for the ability description text, with the same fallback for unlisted
        /// values.
        /// </summary>
        public string GetCatDesc(CatType ct) {
            switch (ct) {
                case CatType.SHORTHAIR: return "REALLY SOFT FUR";
                case CatType.BOBCAT: return "SERIOUSLY STRONG GRIP";
                case CatType.CHEETAH: return "GOES FAST & FAR";
                case CatType.TIGER: return "TOUCHY, IN AN EXPLOSIVE WAY";
                case CatType.SNOW_LEOPARD: return "NEVER STOPS BOUNCING";
                case CatType.PANTHER: return "SEMI-STICKY & BLACKHOLE EXPLOSION";
                case CatType.LION: return "VERY CRUSHY & EXPLOSIVE JUMPING";
                case CatType.FIRECAT: return "IGNORES GRAVITY & FIREBALL EXPLOSION";
            }
            return "BOMBCATS ERROR";
        }

        /// <summary>
        /// Returns an icon number per cat type. SHORTHAIR, FIRECAT and any unlisted value all
        /// return 121, so an unknown type gets the same number as SHORTHAIR.
        /// </summary>
        public int GetCatIcon(CatType ct) {
            switch (ct) {
                case CatType.SHORTHAIR: return 121;
                case CatType.BOBCAT: return 116;
                case CatType.CHEETAH: return 115;
                case CatType.TIGER: return 119;
                case CatType.SNOW_LEOPARD: return 114;
                case CatType.PANTHER: return 118;
                case CatType.LION: return 117;
                case CatType.FIRECAT: return 121;
            }
            return 121;
        }

        /// <summary>
        /// Casting an int to CatType does not check that the value is a defined member, so
        /// out-of-range numbers reach the fallback branch of the enum overload.
        /// </summary>
        public string GetCatName(int c) {
            return GetCatName((CatType)c);
        }

        /// <summary>
        /// Remaps an index through a fixed permutation: 6→0, 5→1, 4→2, 1→3, 2→4, 3→5, 0→6, 8→7.
        /// Index 7 and anything else return 0. GetFixedCatOrderInverted undoes this for every
        /// listed input; for example, this method maps 1 to 3 and the inverted one maps 3 back to
        /// 1.
        /// </summary>
        public int GetFixedCatOrder(int idx) {
            switch (idx) {
                case 6: return 0;
                case 5: return 1;
                case 4: return 2;
                case 1: return 3;
                case 2: return 4;
                case 3: return 5;
                case 0: return 6;
                case 8: return 7;
            }
            return 0;
        }

        /// <summary>
        /// Inverse of GetFixedCatOrder over inputs 0 to 7: each case returns the index that
        /// GetFixedCatOrder maps to it, so 7 gives 8 here and GetFixedCatOrder maps 8 back to 7.
        /// Unlisted input returns 6, which GetFixedCatOrder maps to 0, matching that method's own
        /// fallback.
        /// </summary>
        public int GetFixedCatOrderInverted(int idx) {
            switch (idx) {
                case 0: return 6;
                case 1: return 5;
                case 2: return 4;
                case 3: return 1;
                case 4: return 2;
                case 5: return 3;
                case 6: return 0;
                case 7: return 8;
            }
            return 6;
        }

        #endregion

        #region a speck in time
        /// <summary>
        /// Outside speed-run mode every item type is allowed. In speed-run mode, gems and stars are
        /// refused and every other type is allowed.
        /// </summary>
        public bool AllowedByMode(ItemType it) {

            if (mode_speed_run == false) {
                return true;
            }
            else {
                switch (it) {
                    case ItemType.GEM: return false;
                    case ItemType.STAR: return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows a popup at pos with the count and colour, then adds the gems to the per-level
        /// total. It raises the flash by 0.2 per gem, capped at 1: 3 gems with flash at 0.5 gives
        /// min(1, 0.5 + 0.6) = 1. A negative count lowers both values.
        /// </summary>
        public void AddGems(int gems_new, Vector2 pos, bool can_be_tripled, Color c) {

            AddGemPopup(pos, gems_new, c);

            this.gems_level += gems_new;
            this.gems_flash = Mathf.Min(1f, this.gems_flash + 0.2f * gems_new);
        }

        /// <summary>
        /// Adds to the overall total through TotalGemsAdd and to gems_counting, then sets the flash
        /// to full. It reports gems_gotten to the achievement manager as a maximum; the report
        /// comes after TotalGemsAdd, so it sees whatever that call changed.
        /// </summary>
        public void AddGemsSimple(int gems_new) {
            TotalGemsAdd(gems_new);
            this.gems_counting += gems_new;
            this.gems_flash = 1.0f;
            achieve_manager.AchieveMax(2, gems_gotten);
        }

        public void ResetLevelGems() {
            gems_level = 0;
        }

        /// <summary>
        /// stars_level drops by one per call, and the achievement counter advances on every call.
        /// The cue plays only on the call that lands exactly on zero, so further calls push the
        /// count negative without replaying it.
        /// </summary>
        public void GotStar() {
            stars_level--;
            stars_flash = 1f;
            achieve_manager.AchieveAdd(1);

            if (stars_level == 0) {
                this.audio.PlayCue(73, 1f, 0f, false);
            }
        }

        /// <summary>
        /// Counts kittens_level down by one and sets its flash to full; unlike GotStar there is no
        /// zero check, sound or achievement.
        /// </summary>
        public void GotKitten() {
            kittens_level--;
            kittens_flash = 1.0f;
        }

        #endregion

        /// <summary>
        /// Converts a level-space point to UI space. It measures how far the point lies from the
        /// camera's bottom-right edge as a fraction of the visible span, scales that by UI_WIDTH
        /// and UI_HEIGHT, adds UI_LEFT and UI_TOP, and negates both axes.
        /// </summary>
        public Vector2 LevelToUI(Vector2 pos) {
            Vector2 r = Vector2.zero;

            // With screen_tl.x 0, screen_br.x 10 and pos.x 2.5, r.x = (10 - 2.5) / 10 = 0.75. A
            // point on screen_br gives 0 and one on screen_tl gives 1. If the two edges share a
            // coordinate, the divisor is zero and float division yields infinity or NaN.
            r.x = (this.camera.screen_br.x - pos.x) / (this.camera.screen_br.x - this.camera.screen_tl.x);
            r.y = (this.camera.screen_br.y - pos.y) / (this.camera.screen_br.y - this.camera.screen_tl.y);

            Vector2 width_height = Vector2.right * r.x * RGame.UI_WIDTH + Vector2.up * r.y * RGame.UI_HEIGHT;

            Vector2 return_pos = width_height + Vector2.right * RGame.UI_LEFT + Vector2.up * RGame.UI_TOP;
            // r is reused for the final value. Both axes are negated, so pos.x on screen_br maps
            // to -UI_LEFT and pos.x on screen_tl maps to -(UI_LEFT + UI_WIDTH).
            r = Vector2.right * -return_pos.x + Vector2.up * -return_pos.y;

            return r;
        }

        /// <summary>
        /// Leaves input inside [min, max] unchanged and raises any overshoot to the power 0.8, so
        /// the output keeps moving past the limit but more slowly. With min 0, input -32 gives 0 -
        /// 32^0.8 = -16. Overshoot below 1 grows instead, since 0.5^0.8 is about 0.57. Both sides
        /// agree at the limits, so there is no jump. If min exceeds max, inputs below min take the
        /// first branch before max is checked.
        /// </summary>
        public float SoftClamp(float input, float min, float max) {
            if (input < min) {
                return min - Mathf.Pow((min - input), 0.8f);
            }
            else if (input > max) {
                return max + Mathf.Pow((input - max), 0.8f);
            }
            else {
                return input;
            }
        }

        /// <summary>
        /// A different track while music is audible is only queued: music_next_track is set, a
        /// fade-out begins, and MaybePlayNextTrack starts it once the volume reaches zero. The same
        /// track, or any track while the fade amount is zero or below, plays at once at full
        /// volume.
        /// </summary>
        public void PlayMusicTrack(int track) {
            // Cleared first so a queued switch is not held back by an earlier screen-tied fade or
            // a wait flag; MaybePlayNextTrack only switches when both are false.
            this.music_out_with_screen = false;
            this.music_fade_wait = false;

            // The early return skips the immediate-play code, so the current track keeps playing
            // while it fades.
            if (this.music_cur_track != track) {
                if (this.music_fade_amt > 0f) {
                    this.music_next_track = track;
                    this.music_fade_out = true;
                    return;
                }
            }

            // Current and next track are made equal so MaybePlayNextTrack cannot later start an
            // older queued track.
            this.music_cur_track = track;
            this.music_next_track = this.music_cur_track;

            this.music_fade_amt = 1f;
            this.audio.AdjustMusicVolume(this.music_fade_amt, this.won_filter);

            this.music_fade_out = false;

            this.audio.PlayMusic(track);
        }

        /// <summary>
        /// Starts a fade-out whose volume follows overbrighten instead of a timed step; if a
        /// fade-out is already running it does nothing. No queued track is started while
        /// music_out_with_screen stays set, and PlayMusicTrack is what clears it.
        /// </summary>
        public void MusicFadeWithScreen() {
            if (!this.music_fade_out) {
                this.music_fade_amt = 1f;
                this.music_fade_out = true;
                this.music_out_with_screen = true;
                return;
            }
        }

        /// <summary>
        /// Advances music fades by one step per call. A fade-out runs first, and a pending fade-in
        /// then overrides it in the same call by clearing the fade-out and wait flags and raising
        /// the volume. When no fade-in is active and a timed fade has reached zero, the queued
        /// track starts at full volume unless music_fade_wait holds it.
        /// </summary>
        public void MaybePlayNextTrack() {
            if (this.music_fade_out) {
                if (this.music_out_with_screen) {
                    // Volume is 1 - overbrighten, so overbrighten 0.3 gives 0.7. The fade-out flag
                    // clears once overbrighten reaches 1 or more, leaving the volume at zero or
                    // below.
                    this.music_fade_amt = 1f - this.overbrighten;
                    if (this.music_fade_amt <= 0f) {
                        this.music_fade_out = false;
                    }
                }
                else {
                    // Each call removes a quarter of FRAMETIME_UI, so a fade from full volume
                    // takes 4 / FRAMETIME_UI calls, four times as many as a full fade-in. The
                    // result is floored at 0 so the zero check below can match.
                    this.music_fade_amt = Mathf.Max(0f, this.music_fade_amt - RGame.FRAMETIME_UI * 0.25f);
                }

                this.audio.AdjustMusicVolume(this.music_fade_amt, this.won_filter);
            }

            if (this.music_fade_in) {
                this.music_fade_out = false;
                this.music_fade_wait = false;
                // Capped at 1, so the fade-in flag clears on the call that reaches full volume.
                this.music_fade_amt = Mathf.Min(1f, this.music_fade_amt + RGame.FRAMETIME_UI);

                this.audio.AdjustMusicVolume(this.music_fade_amt, this.won_filter);

                if (this.music_fade_amt >= 1f) {
                    this.music_fade_in = false;
                }
            }
            else {
                // The switch needs volume at or below zero, a timed fade and no wait flag. It
                // resets the volume to 1 before starting, so this branch does not fire again on
                // the next call. If nothing was queued, music_next_track still equals the current
                // track and PlayMusic is called with that track again.
                if (this.music_fade_amt <= 0f && !this.music_out_with_screen) {
                    if (!this.music_fade_wait) {
                        this.music_fade_out = false;
                        this.music_fade_amt = 1f;

                        this.audio.AdjustMusicVolume(this.music_fade_amt, this.won_filter);

                        this.music_cur_track = this.music_next_track;
                        this.audio.PlayMusic(this.music_cur_track);
                    }
                }
            }
        }

        public void ResetSoundCounts() {
            this.sound_spawn = 0;
        }

        /// <summary>
        /// Tutorial flags are cleared before LoadFromDevice, so they start false whatever they held
        /// before the load. UpdatePostLoad then rebuilds manager state from the loaded data, and
        /// audio options are applied only after loading so the loaded settings take effect.
        /// </summary>
        public void InitializeGlobals() {

            // Assumes tutorial_complete already exists with at least 14 entries.
            for (int i = 0; i < 14; ++i) {
                tutorial_complete[i] = false;
            }

            LoadFromDevice();

            UpdatePostLoad();

            // Sound effects are either fully on or muted: option_sfx false gives volume 0 and true
            // gives 1.
            this.audio.volume_fx = (!(this.option_sfx)) ? (0f) : (1f);
            this.audio.music_enabled = this.option_music;

            // ARROW_DOTS_MAX must be at least 20, since the first loop writes indices 0 to 19
            // regardless. Those dots blend from C_arrow1 toward C_arrow2 with t = 2 * i /
            // ARROW_DOTS_MAX, which Color.Lerp clamps to 1. With 40 dots, dot 10 gets t = 0.5 and
            // dot 19 gets 0.95, and every dot from 20 on is C_arrow2.
            this.C_arrow = new Color[ARROW_DOTS_MAX];
            for (int i = 0; i < 20; ++i) {
                this.C_arrow[i] = Color.Lerp(this.C_arrow1, C_arrow2, 2 * ((float)i / ARROW_DOTS_MAX));
            }
            for (int i = 20; i < ARROW_DOTS_MAX; ++i) {
                this.C_arrow[i] = this.C_arrow2;
            }
        }

        /// <summary>
        /// Refreshes manager state that depends on loaded data in a fixed order, ending with the
        /// cat-maker slot load.
        /// </summary>
        public void UpdatePostLoad() {
            this.power_manager.MaybeShowPowers();
            this.costume_manager.EnableItems();

            this.map_manager.PostLoadUpdate();

            UpdateStarTotals();

            UpdateUpgradeTotals();

            // make sure this is done AFTER everything's been imported
            LoadCatMakerSlot(cm_slot_active);

            // Values of 0 or below are replaced by the map manager's highest day-level index; 1
            // and above are kept.
            if (move_current_level < 1) {
                move_current_level = map_manager.HighestDayLevelIndex();
            }
        }

        /// <summary>
        /// Sets every unlock flag shown here to true: all MAX_TILES map tiles, 7 power mods, slots
        /// 2 to 4, 3 powers with their upgrades, every unlock type and 5 costume categories. It
        /// only writes flags and does not call UpdatePostLoad or any save method itself. The fixed
        /// counts assume each array holds at least that many entries.
        /// </summary>
        public void CheatUnlockEverything() {

            for (int i = 0; i < MapManager.MAX_TILES; ++i) {
                map_manager.tile[i].unlocked = true;
            }

            for (int i = 0; i < 7; ++i) {
                power_manager.mods_unlocked[i] = true;
            }
            power_manager.slot2_unlocked = true;
            power_manager.slot3_unlocked = true;
            power_manager.slot4_unlocked = true;

            for (int i = 0; i < 3; ++i) {
                power_manager.pows_unlocked[i] = true;
                power_manager.pows_upgrade_unlocked[i] = true;
            }

            for (int i = 0; i < UnlockManager.UNLOCK_TYPES; ++i) {
                unlock_manager.unlock_available[i] = true;
            }

            for (int i = 0; i < 5; ++i) {
                costume_manager.category_unlocked[i] = true;
            }
        }
        #endregion
        #endregion
    }
}
