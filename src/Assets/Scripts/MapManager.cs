/*
 * Holds the world-map layout as a fixed pool of MapTile objects, which LoadMapData fills at
 * construction through the three Create methods. Each Create call writes into the next free slot
 * and advances num_tiles. Tiles sit on an integer grid where y grows downward, and each carries
 * four open flags unpacked from a bit mask: 1 up, 2 down, 4 left, 8 right. Those flags drive every
 * neighbour lookup. PostLoadUpdate and UpdateWillUnlock turn completion state into unlocked and
 * will_unlock flags on neighbouring tiles, setting anim values as they go. The remaining methods
 * scan all MAX_TILES slots, filter on alive, and answer lookups or progress counts.
 */
using UnityEngine;

namespace Ralvelia
{
    /// <summary>
    /// Lookups return the tile[i] objects themselves, so changes made through a returned tile or
    /// through the public array are seen by every other method here.
    /// </summary>
    public class MapManager
    {
        /// <summary>
        /// Capacity of the pool. Each Create call uses one slot, and no call checks this bound, so
        /// a call after the 250th indexes past the array and throws IndexOutOfRangeException. The
        /// layout in LoadMapData must stay within this count.
        /// </summary>
        public const int MAX_TILES = 250;

        /// <summary>
        /// Next free slot and the number of tiles created so far. Scans do not stop here; they walk
        /// all MAX_TILES slots and rely on each tile's alive flag.
        /// </summary>
        public int num_tiles;

        /// <summary>
        /// Allocated once in the constructor, so slots past num_tiles still hold MapTile objects
        /// rather than null. The scans decide which slots are part of the map by testing alive.
        /// </summary>
        public MapTile[] tile;

        /// <summary>
        /// Passed to every MapTile and used here for DebugLog when an unlock finds no tile at a
        /// neighbouring position.
        /// </summary>
        public RGame game;

        public MapManager(RGame g)
        {
            game = g;

            // Every slot gets an object up front, with its slot number, so the Create methods only
            // assign fields and never allocate.
            tile = new MapTile[MAX_TILES];

            for (int i = 0; i < MAX_TILES; ++i)
            {
                tile[i] = new MapTile(game, i);
            }

            // Must be zero before LoadMapData runs, because each Create call writes to
            // tile[num_tiles].
            num_tiles = 0;

            // LoadMapData sets layout fields and the initial unlocked flags only. Turning progress
            // fields such as complete or played into unlocks is left to PostLoadUpdate.
            LoadMapData();
        }

        /// <summary>
        /// Fills the next free slot as a LEVEL tile. For example, open_bits 8 | 2 = 10 sets
        /// open_right and open_down, so UnlockNextTiles and UpdateWillUnlock will look at (x+1, y)
        /// and (x, y+1). Fields not assigned here, such as stars or played, keep whatever the slot
        /// already holds.
        /// </summary>
        public void CreateLevelTile(int x, int y, int idx, LevelType l_type, int l_world, int l_num, bool unlocked, int open_bits, CatType c_type)
        {
            tile[num_tiles].alive = true;
            tile[num_tiles].pos_x = x;
            tile[num_tiles].pos_y = y;
            tile[num_tiles].index = idx;

            tile[num_tiles].level_type = l_type;
            tile[num_tiles].level_world = l_world;
            tile[num_tiles].level_num = l_num;

            tile[num_tiles].unlocked = unlocked;

            // Bit 1 is up (y - 1), bit 2 is down (y + 1), bit 4 is left (x - 1) and bit 8 is right
            // (x + 1). Higher bits are ignored.
            tile[num_tiles].open_up = (open_bits & 1) > 0;
            tile[num_tiles].open_down = (open_bits & 2) > 0;
            tile[num_tiles].open_left = (open_bits & 4) > 0;
            tile[num_tiles].open_right = (open_bits & 8) > 0;
            
            tile[num_tiles].cat_type = c_type;

            // Only RUSH tiles get a starting life here. AddRushLives and PostLoadUpdate later keep
            // the value at or below 2.
            if (l_type == LevelType.RUSH)
            {
                tile[num_tiles].lives = 1;
            }

            tile[num_tiles].type = TileType.LEVEL;

            // The counter advances only after the slot is fully written, so num_tiles never counts
            // a half-filled slot.
            num_tiles++;
        }

        /// <summary>
        /// Fills the next slot as a CAT_PIC tile. Only position, index, cat type and unlocked are
        /// set; open flags, level_world and level_num are not written by this method.
        /// </summary>
        public void CreateCatPicTile(int x, int y, int idx, CatType c_type, bool unlocked)
        {
            tile[num_tiles].alive = true;
            tile[num_tiles].pos_x = x;
            tile[num_tiles].pos_y = y;
            // Keeps only idx modulo 4, so 14 becomes 2 and 16 becomes 0. Several pictures
            // therefore share an index. A negative idx would keep its sign under the C# remainder,
            // so -1 stays -1.
            tile[num_tiles].index = idx % 4;

            tile[num_tiles].type = TileType.CAT_PIC;
            tile[num_tiles].cat_type = c_type;

            tile[num_tiles].unlocked = unlocked;

            num_tiles++;
        }

        /// <summary>
        /// Fills the next slot with a non-level tile of the given type; LoadMapData uses BONUS,
        /// STARLOCK, STORY and CATLOCK. Level fields, cat_type and lives are left as the slot holds
        /// them. The open mask is decoded with the same bits as in CreateLevelTile.
        /// </summary>
        public void CreateOtherTile(int x, int y, TileType type, int idx, bool unlocked, int open_bits)
        {
            tile[num_tiles].alive = true;
            tile[num_tiles].pos_x = x;
            tile[num_tiles].pos_y = y;
            tile[num_tiles].type = type;
            tile[num_tiles].index = idx;

            tile[num_tiles].unlocked = unlocked;

            tile[num_tiles].open_up = (open_bits & 1) > 0;
            tile[num_tiles].open_down = (open_bits & 2) > 0;
            tile[num_tiles].open_left = (open_bits & 4) > 0;
            tile[num_tiles].open_right = (open_bits & 8) > 0;

            num_tiles++;
        }

        /// <summary>
        /// Builds a seven-tile layout: a chain of five DAY tiles plus one DASH and one RELAY
        /// branch. It appends at num_tiles like any other Create call, so after the constructor
        /// these tiles follow LoadMapData's. At the coordinates (1,2) and (2,2), which LoadMapData
        /// already uses, GetTileByPos keeps returning the earlier tile.
        /// </summary>
        public void LoadTilesTemp()
        {
            CreateLevelTile(0, 0, 1, LevelType.DAY, 0, 0, true, 8, CatType.SHORTHAIR);
            CreateLevelTile(1, 0, 2, LevelType.DAY, 0, 1, false, 2, CatType.NONE);
            CreateLevelTile(1, 1, 3, LevelType.DAY, 0, 2, false, 2, CatType.NONE);
            CreateLevelTile(1, 2, 4, LevelType.DAY, 0, 3, false, 8, CatType.NONE);
            // Mask 10 is 8 | 2, so this tile opens right to the DASH at (3,2) and down to the
            // RELAY at (2,3).
            CreateLevelTile(2, 2, 5, LevelType.DAY, 0, 4, false, 10, CatType.NONE);

            CreateLevelTile(3, 2, 6, LevelType.DASH, 0, 0, false, 8, CatType.NONE);
            CreateLevelTile(2, 3, 7, LevelType.RELAY, 0, 0, false, 8, CatType.NONE);
        }

        /// <summary>
        /// Derives map state from the per-tile progress flags. In one pass over all slots it
        /// unlocks the open neighbours of every complete tile, caps RUSH lives at 2, and sets moved
        /// on tiles that have progress or a low index. It then marks will_unlock on locked
        /// neighbours of unlocked tiles, without animation. Unlocking first matters: tiles unlocked
        /// in the pass are skipped by MarkTileWillUnlock, and their own open neighbours get marked
        /// instead.
        /// </summary>
        public void PostLoadUpdate()
        {
            for (int i = 0; i < MAX_TILES; ++i)
            {
                // Goes through UnlockTile, so a neighbour that was locked gets anim
                // BECOME_UNLOCKED here, even though the later will_unlock step passes false for
                // its animation.
                if (tile[i].alive && tile[i].complete)
                {
                    UnlockNextTiles(tile[i]);
                }

                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL))
                {
                    if (tile[i].level_type == LevelType.RUSH)
                    {
                        // Only lowers the value: a RUSH tile with 5 lives becomes 2, and one with
                        // 0 stays 0.
                        tile[i].lives = Mathf.Min(tile[i].lives, 2);
                    }
                }

                // This test does not check alive, so a slot outside the map also gets moved if its
                // fields pass. Index numbering restarts per tile type. Every STARLOCK (0 to 7),
                // STORY (0 to 2), CATLOCK (0 to 3) and CAT_PIC (0 to 3) tile created by
                // LoadMapData passes, as do BONUS 0 to 9 and level tiles 1 to 9, whatever their
                // progress.
                if (tile[i].passed || tile[i].complete || tile[i].played > 0 || tile[i].index < 10)
                {
                    tile[i].moved = true;
                }
            }

            // Passing false selects TileAnim.NONE for tiles newly marked here, so state rebuilt at
            // this point does not play BECOME_VISIBLE.
            UpdateWillUnlock(false);
        }

        /// <summary>
        /// Unlocks each grid neighbour that cur_tile's open flags point to, using GetTileByPos, so
        /// only alive tiles are found. For the start tile at (0,2) with mask 8 | 2, it unlocks tile
        /// 2 at (1,2) and the SHORTHAIR picture at (0,3). It does not check cur_tile's own state;
        /// PostLoadUpdate tests complete before calling it.
        /// </summary>
        public void UnlockNextTiles(MapTile cur_tile)
        {
            // This local hides the tile array field inside this method only; GetTileByPos still
            // scans the array.
            MapTile tile;
            if (cur_tile.open_up)
            {
                tile = GetTileByPos(cur_tile.pos_x, cur_tile.pos_y - 1);

                // The direction text appears only in the debug message written when no tile exists
                // at that position.
                UnlockTile(tile, "UP");
            }
            if (cur_tile.open_down)
            {
                tile = GetTileByPos(cur_tile.pos_x, cur_tile.pos_y + 1);

                UnlockTile(tile, "DOWN");
            }
            if (cur_tile.open_left)
            {
                tile = GetTileByPos(cur_tile.pos_x - 1, cur_tile.pos_y);

                UnlockTile(tile, "LEFT");
            }
            if (cur_tile.open_right)
            {
                tile = GetTileByPos(cur_tile.pos_x + 1, cur_tile.pos_y);

                UnlockTile(tile, "RIGHT");
            }
        }

        /// <summary>
        /// Sets unlocked on mt. Only when mt was locked before does it also set anim to
        /// BECOME_UNLOCKED, so a repeat call on an unlocked tile leaves its anim untouched.
        /// will_unlock is not cleared here. A null mt, which GetTileByPos returns for an empty
        /// position, only produces a debug line through game.
        /// </summary>
        public void UnlockTile(MapTile mt, string s = "?")
        {
            if (mt != null)
            {                
                if (mt.unlocked == false)
                {
                    mt.anim = TileAnim.BECOME_UNLOCKED;
                }

                mt.unlocked = true;
            }
            else
            {
                //These can all match off-grid positions -- no problem
                game.DebugLog("NO " + s + " TILE FOUND", true);
            }
        }

        /// <summary>
        /// Marks as will_unlock the locked neighbours reachable from every alive unlocked tile,
        /// forming the frontier of tiles about to open. anim is passed through, so a call with true
        /// gives BECOME_VISIBLE to tiles not already marked. This method only sets will_unlock and
        /// never clears it. For example, the STORY tile at (0,1) opens down onto tile 1, which
        /// starts unlocked, so it marks nothing.
        /// </summary>
        public void UpdateWillUnlock(bool anim)
        {
            for (int i = 0; i < MAX_TILES; ++i)
            {
                // Being unlocked is enough here; a tile need not be complete. UnlockNextTiles, as
                // PostLoadUpdate uses it, instead needs complete.
                if ((tile[i].alive) && (tile[i].unlocked))
                {
                    if (tile[i].open_up)
                    {
                        MarkTileWillUnlock(tile[i].pos_x, tile[i].pos_y - 1, anim);
                    }
                    if (tile[i].open_down)
                    {
                        MarkTileWillUnlock(tile[i].pos_x, tile[i].pos_y + 1, anim);
                    }
                    if (tile[i].open_left)
                    {
                        MarkTileWillUnlock(tile[i].pos_x - 1, tile[i].pos_y, anim);
                    }
                    if (tile[i].open_right)
                    {
                        MarkTileWillUnlock(tile[i].pos_x + 1, tile[i].pos_y, anim);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first slot at (x, y) and sets will_unlock if that tile is alive, locked and
        /// not complete. Unlike GetTileByPos, the position test ignores alive. The method returns
        /// after the first match whatever the outcome, so any later slot at the same position is
        /// never examined. A position with no tile changes nothing.
        /// </summary>
        public void MarkTileWillUnlock(int x, int y, bool anim)
        {
            for (int i = 0; i < MAX_TILES; ++i)
            { 
                if((tile[i].pos_x == x) && (tile[i].pos_y == y))
                {
                    MapTile t = tile[i];

                    if((t.alive) && (t.unlocked == false) && (t.complete == false))
                    {
                        // anim is set only the first time a tile is marked, so calls from several
                        // unlocked neighbours do not restart its animation.
                        if (t.will_unlock == false)
                        {
                            t.anim = (anim ? TileAnim.BECOME_VISIBLE : TileAnim.NONE);
                        }

                        t.will_unlock = true;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the largest map index among alive, unlocked DAY level tiles, with a floor of 1,
        /// because a tile must beat the current best to count. If tiles 1 to 5 are unlocked, the
        /// result is 5. The value is the map index, not level_num, so world 1's first DAY tile
        /// gives 27, not 0.
        /// </summary>
        public int HighestDayLevelIndex()
        {
            int highest = 1;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && 
                    (tile[i].type == TileType.LEVEL) && 
                    (tile[i].level_type == LevelType.DAY) &&
                    (tile[i].index > highest) &&
                    (tile[i].unlocked))
                {
                    highest = tile[i].index;
                }
            }
            return highest;
        }

        /// <summary>
        /// Linear search for the first alive LEVEL tile with this map index; returns null when none
        /// matches. Map indices are separate from level_world and level_num.
        /// </summary>
        public MapTile GetLevelTileByIndex(int idx)
        {
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].index == idx))
                {
                    return tile[i];
                }
            }
            return (null);
        }

        /// <summary>
        /// Same search for any tile type. An index identifies a tile only within its type, so BONUS
        /// 0 and STARLOCK 0 are different tiles. Because CAT_PIC indices repeat after the modulo, a
        /// CAT_PIC query for 0 returns the SNOW_LEOPARD picture at (37,1), the first one created
        /// with remainder 0.
        /// </summary>
        public MapTile GetTypeTileByIndex(TileType tt, int idx)
        {
            for(int i = 0; i < MAX_TILES; ++i)
            {
                if((tile[i].alive) && (tile[i].type == tt) && (tile[i].index == idx))
                {
                    return tile[i];
                }
            }
            return (null);
        }

        /// <summary>
        /// Returns the first alive NIGHT level tile with the given level_world and level_num, or
        /// null. For example, (1, 3) finds the tile at (81,3) with map index 129.
        /// </summary>
        public MapTile GetPartnerByWorldLevel(int w, int ln)
        {
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if (                    
                    (tile[i].alive) && 
                    (tile[i].type == TileType.LEVEL) && 
                    (tile[i].level_type == LevelType.NIGHT) &&
                    (tile[i].level_world == w) && 
                    (tile[i].level_num == ln)
                    )
                {
                    return tile[i];
                }
            }
            return (null);
        }

        /// <summary>
        /// Returns the first alive CAT_PIC tile whose level_world and level_num equal w and ln, or
        /// null. CreateCatPicTile itself does not assign those two fields.
        /// </summary>
        public MapTile GetTripleSkip(int w, int ln)
        {
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if (
                    (tile[i].alive) &&
                    (tile[i].type == TileType.CAT_PIC) &&
                    (tile[i].level_world == w) &&
                    (tile[i].level_num == ln)
                    )
                {
                    return tile[i];
                }
            }
            return (null);
        }

        /// <summary>
        /// Among mt's open-side neighbours that are LEVEL or STARLOCK tiles, picks the one with the
        /// smallest index, checking up, down, left, then right. Returns null if none qualifies. mt
        /// must not be null, since its flags are read directly.
        /// </summary>
        public MapTile GetNextLevelTile(MapTile mt)
        {
            // Starts above every index LoadMapData uses (the highest is 194), so the first
            // qualifying neighbour in a later direction is always accepted.
            int small = 9999;
            MapTile to_ret = null;
            MapTile temp;
            if(mt.open_up)
            {
                temp = GetTileByPos(mt.pos_x, mt.pos_y - 1);
                if(temp != null)
                {
                    // The up neighbour is taken without comparison. Later ones need a strictly
                    // smaller index, so on a tie the earlier direction wins. Level and STARLOCK
                    // indices are compared on one scale: for the RELAY at (19,1), index 25, up is
                    // CHALLENGE 26 and down is STARLOCK 0, so the starlock is returned.
                    if ((temp.type == TileType.LEVEL) || (temp.type == TileType.STARLOCK))
                    {
                        to_ret = temp;
                        small = temp.index;
                    }
                }
            }
            if (mt.open_down)
            {
                temp = GetTileByPos(mt.pos_x, mt.pos_y + 1);
                if (temp != null)
                {
                    if ((temp.type == TileType.LEVEL) || (temp.type == TileType.STARLOCK))
                    {
                        if (temp.index < small)
                        {
                            to_ret = temp;
                            small = temp.index;
                        }
                    }
                }
            }
            if (mt.open_left)
            {
                temp = GetTileByPos(mt.pos_x - 1, mt.pos_y);
                if (temp != null)
                {
                    if ((temp.type == TileType.LEVEL) || (temp.type == TileType.STARLOCK))
                    {
                        if (temp.index < small)
                        {
                            to_ret = temp;
                            small = temp.index;
                        }
                    }
                }
            }
            if (mt.open_right)
            {
                temp = GetTileByPos(mt.pos_x + 1, mt.pos_y);
                if (temp != null)
                {
                    if ((temp.type == TileType.LEVEL) || (temp.type == TileType.STARLOCK))
                    {
                        if (temp.index < small)
                        {
                            to_ret = temp;
                            small = temp.index;
                        }
                    }
                }
            }
            return (to_ret);
        }

        /// <summary>
        /// Returns the first alive tile at (x, y) in creation order, or null, including for
        /// coordinates off the layout. Each call scans up to MAX_TILES slots, and UnlockNextTiles
        /// and GetNextLevelTile make up to four calls per tile.
        /// </summary>
        public MapTile GetTileByPos(int x, int y)
        {
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if (tile[i].alive)
                {
                    if ((tile[i].pos_x == x) && (tile[i].pos_y == y))
                    {
                        return (tile[i]);
                    }
                }
            }
            return (null);
        }
        
        /// <summary>
        /// Counts alive DASH level tiles whose complete flag is set. The counters below follow the
        /// same pattern, each over one LevelType and one flag.
        /// </summary>
        public int CompletedDashes()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.DASH) && (tile[i].complete == true))
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Counts only an exact stars value of 4 and does not require complete. A DASH with 3
        /// stars, or any other value, is left out.
        /// </summary>
        public int FourStarDashes()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.DASH) && (tile[i].stars == 4))
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Same completion count for RELAY tiles.
        /// </summary>
        public int CompletedRelays()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.RELAY) && (tile[i].complete == true))
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Same exact stars == 4 test as FourStarDashes, applied to RELAY tiles.
        /// </summary>
        public int FourStarRelays()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.RELAY) && (tile[i].stars == 4))
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Counts completed DAY tiles. HighestDayLevelIndex looks at unlocked instead.
        /// </summary>
        public int CompletedDays()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.DAY) && (tile[i].complete == true))
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Counts completed NIGHT tiles, the same set of tiles that GetPartnerByWorldLevel
        /// searches.
        /// </summary>
        public int CompletedNights()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.NIGHT) && (tile[i].complete == true))
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Counts CHALLENGE tiles only. CHAL_XTREME tiles are counted by the next method, and
        /// CompletedCatsChallenges merges both types.
        /// </summary>
        public int CompletedChallenges()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.CHALLENGE) && (tile[i].complete == true))
                {
                    count++;
                }
            }
            return (count);
        }

        public int CompletedChalXtremes()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.CHAL_XTREME) && (tile[i].complete == true))
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Counts distinct cat types among completed CHALLENGE and CHAL_XTREME tiles, not the tiles
        /// themselves. Completing two SHORTHAIR challenges and one LION extreme gives 2. The flag
        /// array is indexed by the enum's integer value, so a completed tile whose cat_type casts
        /// outside 0 to 6 throws IndexOutOfRangeException.
        /// </summary>
        public int CompletedCatsChallenges()
        {
            bool[] id = new bool[7]; //cat-types

            for (int i = 0; i < 7; ++i) { id[i] = false; }

            for (int i = 0; i < MAX_TILES; ++i)
            {
                if((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.CHALLENGE || tile[i].level_type == LevelType.CHAL_XTREME))
                {
                    if (tile[i].complete)
                    {
                        // Setting a flag instead of incrementing is what makes repeated cat types
                        // count once.
                        id[(int)tile[i].cat_type] = true;
                    }
                }
            }

            int to_ret = 0;
            // Adds one per set flag, so the result lies between 0 and 7.
            for (int i = 0; i < 7; ++i) 
            {
                to_ret += (id[i] ? 1 : 0); 
            }

            return (to_ret);
        }

        /// <summary>
        /// Counts NIGHT tiles with all_gems set; complete is not checked.
        /// </summary>
        public int AllGemNights()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.NIGHT) && (tile[i].all_gems == true))
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Same all_gems count for RUSH tiles.
        /// </summary>
        public int AllGemRush()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.RUSH) && (tile[i].all_gems == true))
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Counts alive LEVEL tiles that show any sign of play: a positive played count, any
        /// positive stars, or passed. A tile matching several of these still counts once.
        /// </summary>
        public int PlayedLevels()
        {
            int count = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL))
                {
                    if(tile[i].played > 0 || tile[i].stars > 0 || tile[i].passed)
                    {
                        count++;
                    }
                }
            }
            return (count);
        }

        /// <summary>
        /// Largest played value over alive LEVEL tiles. It starts at 0, so it returns 0 when none
        /// is positive, and negative values never lower it.
        /// </summary>
        public int PlayedLevelMax()
        {
            int to_ret = 0;
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].played > to_ret))
                {
                    to_ret = tile[i].played;
                }
            }
            return (to_ret);
        }
        
        /// <summary>
        /// Gives each RUSH tile one more life, capped at 2: 0 becomes 1, 1 becomes 2, and 2 stays
        /// 2. A tile holding 3 becomes 2, because Min takes the incremented value.
        /// </summary>
        public void AddRushLives()
        {
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if ((tile[i].alive) && (tile[i].type == TileType.LEVEL) && (tile[i].level_type == LevelType.RUSH))
                {
                    tile[i].lives = Mathf.Min(2, tile[i].lives + 1);
                }
            }
        }

        /// <summary>
        /// Clears tutorial_complete on every alive tile of any type.
        /// </summary>
        public void ResetTutorials()
        {
            for (int i = 0; i < MAX_TILES; ++i)
            {
                if (tile[i].alive)
                {
                    tile[i].tutorial_complete = false;
                }
            }
        }

        /// <summary>
        /// Declares the fixed map as a sequence of Create calls. Slot order is call order, not map
        /// index order, and lookups return the first match in slot order, so reordering calls can
        /// change which tile a lookup with repeated keys returns. Only the start tile and the STORY
        /// tile at (0,1) begin unlocked. Every other tile is reached through a neighbour's open
        /// mask, so a tile's coordinates and its neighbour's mask must agree for the path to
        /// connect.
        /// </summary>
        public void LoadMapData()
        {
            // Mask 8 | 2 gives the start tile its two exits, to the right and downward.
            CreateLevelTile(0, 2, 1, LevelType.DAY, 0, 0, true, 8 | 2, CatType.SHORTHAIR);

            CreateLevelTile(1, 2, 2, LevelType.DAY, 0, 1, false, 8, CatType.NONE);
            // Mask 1 turns the path upward, from (2,2) to DAY tile 4 at (2,1).
            CreateLevelTile(2, 2, 3, LevelType.DAY, 0, 2, false, 1, CatType.NONE);
            CreateLevelTile(2, 1, 4, LevelType.DAY, 0, 3, false, 8, CatType.NONE);
            CreateLevelTile(4, 1, 5, LevelType.DAY, 0, 4, false, 8, CatType.NONE);

            // The RELAY at (8,1) and the DASH at (7,2) are not reached from the DAY chain
            // directly. BONUS 18 at (7,1), created further down with mask 10, opens down to the
            // DASH and right to this RELAY.
            CreateLevelTile(8, 1, 9, LevelType.RELAY, 0, 0, false, 2, CatType.NONE);

            CreateLevelTile(7, 2, 8, LevelType.DASH, 0, 0, false, 8, CatType.NONE);
            // CHALLENGE tiles get mask 0, so completing one unlocks nothing and it never marks
            // neighbours for will_unlock. This one is reached from the RELAY at (13,2), whose mask
            // opens down.
            CreateLevelTile(13, 3, 16, LevelType.CHALLENGE, 0, 0, false, 0 | 0, CatType.BOBCAT);

            // Bonus tiles sit inside the paths. DAY tile 4 at (2,1) opens right onto this BONUS at
            // (3,1), which opens right to DAY tile 5 at (4,1), so PostLoadUpdate continues the
            // chain only once this bonus tile is complete.
            CreateOtherTile(3, 1, TileType.BONUS, 0, false, 8);

            CreateLevelTile(5, 1, 6, LevelType.DAY, 0, 5, false, 8, CatType.NONE);
            // Mask 1 | 8 branches the path: up to BONUS 13 at (6,0) and right to BONUS 18 at
            // (7,1).
            CreateLevelTile(6, 1, 7, LevelType.DAY, 0, 6, false, 1 | 8, CatType.NONE);
            CreateLevelTile(9, 2, 10, LevelType.DAY, 0, 7, false, 1 | 8, CatType.BOBCAT);
            CreateLevelTile(10, 2, 11, LevelType.DAY, 0, 8, false, 8, CatType.NONE);
            CreateLevelTile(11, 2, 12, LevelType.DAY, 0, 9, false, 8, CatType.NONE);
            CreateLevelTile(12, 0, 14, LevelType.CHALLENGE, 0, 0, false, 0, CatType.SHORTHAIR);
            CreateLevelTile(13, 2, 15, LevelType.RELAY, 0, 1, false, 1 | 2, CatType.NONE);

            CreateLevelTile(24, 1, 33, LevelType.CHALLENGE, 0, 0, false, 0, CatType.TIGER);

            CreateLevelTile(12, 1, 13, LevelType.DASH, 0, 1, false, 1 | 8, CatType.NONE);
            CreateOtherTile(13, 1, TileType.BONUS, 1, false, 8);

            // STARLOCK 0 opens right to BONUS 5 at (20,2) and down to BONUS 14 at (19,3).
            // GetNextLevelTile treats starlocks like level tiles.
            CreateOtherTile(19, 2, TileType.STARLOCK, 0, false, 8 | 2);

            // The second tile that starts unlocked. Its mask points down at the start tile, which
            // UpdateWillUnlock skips because it is already unlocked.
            CreateOtherTile(0, 1, TileType.STORY, 0, true, 2);

            CreateLevelTile(14, 1, 17, LevelType.DAY, 0, 10, false, 8, CatType.NONE);
            CreateLevelTile(15, 1, 18, LevelType.DAY, 0, 11, false, 8, CatType.NONE);
            CreateLevelTile(16, 1, 19, LevelType.DAY, 0, 12, false, 8, CatType.NONE);
            CreateLevelTile(17, 1, 20, LevelType.DAY, 0, 13, false, 8, CatType.NONE);
            CreateLevelTile(18, 1, 21, LevelType.DAY, 0, 14, false, 8 | 2, CatType.NONE);
            CreateLevelTile(19, 1, 25, LevelType.RELAY, 0, 2, false, 1 | 2, CatType.NONE);

            CreateLevelTile(18, 3, 24, LevelType.CHALLENGE, 0, 0, false, 0, CatType.CHEETAH);

            CreateLevelTile(18, 2, 22, LevelType.DASH, 0, 2, false, 2 | 4 | 8, CatType.NONE);
            CreateOtherTile(8, 2, TileType.BONUS, 2, false, 8);

            CreateLevelTile(19, 0, 26, LevelType.CHALLENGE, 0, 1, false, 0, CatType.CHEETAH);

            // level_world 1 begins here, at map index 27 with level_num 0. level_num restarts for
            // each world while the map index keeps climbing.
            CreateLevelTile(21, 2, 27, LevelType.DAY, 1, 0, false, 8 | 2, CatType.CHEETAH);

            // NIGHT tiles sit at x 71 and beyond. GetPartnerByWorldLevel finds them by level_world
            // and level_num, here world 0, number 0.
            CreateLevelTile(71, 2, 107, LevelType.NIGHT, 0, 0, false, 1 | 2, CatType.NONE);
            CreateLevelTile(71, 3, 108, LevelType.NIGHT, 0, 1, false, 2 | 8, CatType.NONE);
            CreateLevelTile(71, 4, 109, LevelType.NIGHT, 0, 2, false, 8, CatType.NONE);

            // CHAL_XTREME tiles also use mask 0, and CompletedCatsChallenges counts them together
            // with CHALLENGE tiles.
            CreateLevelTile(73, 4, 123, LevelType.CHAL_XTREME, 0, 3, false, 0, CatType.BOBCAT);

            CreateLevelTile(72, 4, 110, LevelType.NIGHT, 0, 3, false, 1 | 8, CatType.NONE);
            CreateLevelTile(72, 3, 111, LevelType.NIGHT, 0, 4, false, 8, CatType.NONE);

            CreateLevelTile(73, 3, 112, LevelType.NIGHT, 0, 5, false, 1 | 2 | 8, CatType.NONE);

            CreateLevelTile(76, 0, 125, LevelType.CHAL_XTREME, 0, 3, false, 0, CatType.SHORTHAIR);

            CreateLevelTile(73, 2, 113, LevelType.NIGHT, 0, 6, false, 8, CatType.NONE);
            CreateLevelTile(74, 2, 114, LevelType.NIGHT, 0, 7, false, 1 | 8, CatType.NONE);
            CreateLevelTile(74, 3, 115, LevelType.NIGHT, 0, 8, false, 1 | 8, CatType.NONE);

            CreateLevelTile(22, 2, 28, LevelType.DAY, 1, 1, false, 2, CatType.NONE);
            CreateLevelTile(22, 3, 29, LevelType.DAY, 1, 2, false, 8, CatType.NONE);
            CreateLevelTile(23, 3, 30, LevelType.DAY, 1, 3, false, 8, CatType.NONE);
            CreateLevelTile(24, 3, 31, LevelType.DAY, 1, 4, false, 1 | 8, CatType.NONE);

            CreateLevelTile(24, 2, 32, LevelType.DASH, 1, 0, false, 1 | 8, CatType.NONE);

            CreateLevelTile(26, 2, 36, LevelType.DAY, 1, 5, false, 1, CatType.NONE);
            CreateLevelTile(26, 1, 37, LevelType.DAY, 1, 6, false, 8, CatType.NONE);
            CreateLevelTile(27, 1, 38, LevelType.DAY, 1, 7, false, 8, CatType.NONE);
            CreateLevelTile(28, 1, 39, LevelType.DAY, 1, 8, false, 8, CatType.NONE);
            CreateLevelTile(29, 1, 40, LevelType.DAY, 1, 9, false, 8 | 2 | 1, CatType.TIGER);

            CreateLevelTile(30, 1, 41, LevelType.DASH, 1, 1, false, 2 | 1, CatType.NONE);

            CreateLevelTile(31, 0, 45, LevelType.DAY, 1, 10, false, 8, CatType.NONE);
            CreateLevelTile(32, 0, 46, LevelType.DAY, 1, 11, false, 8, CatType.NONE);
            CreateLevelTile(33, 0, 47, LevelType.DAY, 1, 12, false, 2, CatType.NONE);
            CreateLevelTile(33, 1, 48, LevelType.DAY, 1, 13, false, 8, CatType.NONE);
            CreateLevelTile(34, 1, 49, LevelType.DAY, 1, 14, false, 8 | 2, CatType.NONE);
            CreateLevelTile(34, 2, 50, LevelType.DASH, 1, 2, false, 4 | 8, CatType.NONE);
            CreateOtherTile(35, 2, TileType.STARLOCK, 1, false, 2 | 8);

            // BONUS 5 at (20,2) links STARLOCK 0 at (19,2) to the first world-1 DAY tile at
            // (21,2).
            CreateOtherTile(20, 2, TileType.BONUS, 5, false, 8);
            CreateOtherTile(25, 2, TileType.BONUS, 3, false, 8);
            CreateOtherTile(30, 0, TileType.BONUS, 4, false, 8);

            CreateLevelTile(17, 2, 23, LevelType.CHALLENGE, 0, 1, false, 0, CatType.SHORTHAIR);

            // Reached from STARLOCK 1 at (35,2) through BONUS 6 at (36,2), each opening right.
            CreateLevelTile(37, 2, 54, LevelType.DAY, 2, 0, false, 1 | 8, CatType.SNOW_LEOPARD);

            CreateLevelTile(38, 2, 55, LevelType.DAY, 2, 1, false, 1, CatType.NONE);
            CreateLevelTile(38, 1, 56, LevelType.DAY, 2, 2, false, 8, CatType.NONE);
            CreateLevelTile(39, 1, 57, LevelType.DAY, 2, 3, false, 8, CatType.NONE);
            CreateLevelTile(40, 1, 58, LevelType.DAY, 2, 4, false, 8 | 2, CatType.NONE);
            
            CreateLevelTile(41, 1, 59, LevelType.DASH, 2, 0, false, 1 | 2, CatType.NONE);

            CreateLevelTile(42, 2, 63, LevelType.DAY, 2, 5, false, 2 | 8, CatType.PANTHER);

            CreateLevelTile(30, 2, 42, LevelType.CHALLENGE, 0, 1, false, 0, CatType.BOBCAT);

            CreateLevelTile(25, 3, 34, LevelType.RELAY, 1, 0, false, 1 | 2, CatType.NONE);
            CreateLevelTile(29, 0, 43, LevelType.RELAY, 1, 1, false, 4 | 8, CatType.NONE);
            CreateLevelTile(35, 1, 52, LevelType.RELAY, 1, 2, false, 1 | 2, CatType.NONE);

            CreateLevelTile(25, 4, 35, LevelType.CHALLENGE, 0, 2, false, 0, CatType.TIGER);

            CreateLevelTile(35, 0, 53, LevelType.CHALLENGE, 0, 2, false, 0, CatType.BOBCAT);
            CreateLevelTile(33, 2, 51, LevelType.CHALLENGE, 0, 2, false, 0, CatType.CHEETAH);
            CreateLevelTile(28, 0, 44, LevelType.CHALLENGE, 0, 2, false, 0, CatType.SHORTHAIR);

            // BONUS 12 sits at (107,2), between STARLOCK 7 and STORY 2 in the last NIGHT area,
            // showing that creation order need not follow map position.
            CreateOtherTile(107, 2, TileType.BONUS, 12, false, 8);

            CreateLevelTile(43, 2, 64, LevelType.DAY, 2, 6, false, 8, CatType.NONE);
            CreateLevelTile(44, 2, 65, LevelType.DAY, 2, 7, false, 2, CatType.NONE);
            CreateLevelTile(44, 3, 66, LevelType.DAY, 2, 8, false, 8, CatType.NONE);
            CreateLevelTile(45, 3, 67, LevelType.DAY, 2, 9, false, 2 | 8, CatType.NONE);

            CreateLevelTile(46, 3, 68, LevelType.DASH, 2, 1, false, 1 | 2, CatType.NONE);

            CreateLevelTile(47, 4, 71, LevelType.DAY, 2, 10, false, 8, CatType.NONE);
            CreateLevelTile(48, 4, 72, LevelType.DAY, 2, 11, false, 8, CatType.NONE);
            CreateLevelTile(49, 4, 73, LevelType.DAY, 2, 12, false, 1, CatType.NONE);
            CreateLevelTile(49, 3, 74, LevelType.DAY, 2, 13, false, 8, CatType.NONE);
            CreateLevelTile(50, 3, 75, LevelType.DAY, 2, 14, false, 1 | 8, CatType.NONE);

            CreateLevelTile(50, 2, 76, LevelType.DASH, 2, 2, false, 1 | 8, CatType.NONE);

            CreateOtherTile(51, 2, TileType.STARLOCK, 2, false, 8);
            
            CreateLevelTile(40, 2, 61, LevelType.RELAY, 2, 0, false, 2 | 8, CatType.NONE);
            CreateLevelTile(45, 4, 69, LevelType.RELAY, 2, 1, false, 4 | 8, CatType.NONE);

            CreateOtherTile(36, 2, TileType.BONUS, 6, false, 8);
            CreateOtherTile(41, 2, TileType.BONUS, 7, false, 8);
            CreateOtherTile(46, 4, TileType.BONUS, 8, false, 8);

            CreateLevelTile(51, 3, 78, LevelType.RELAY, 2, 2, false, 1 | 2, CatType.NONE);

            CreateLevelTile(41, 0, 60, LevelType.CHALLENGE, 0, 3, false, 0, CatType.TIGER);
            CreateLevelTile(40, 3, 62, LevelType.CHALLENGE, 0, 4, false, 0, CatType.PANTHER);
            // Mask 0 makes BONUS 13 a dead end, reached from DAY tile 7 at (6,1).
            CreateOtherTile(6, 0, TileType.BONUS, 13, false, 0);
            CreateLevelTile(44, 4, 70, LevelType.CHALLENGE, 0, 4, false, 0, CatType.BOBCAT);
            CreateLevelTile(50, 1, 77, LevelType.CHALLENGE, 0, 4, false, 0, CatType.SHORTHAIR);
            CreateLevelTile(51, 4, 79, LevelType.CHALLENGE, 0, 4, false, 0, CatType.SNOW_LEOPARD);

            // The first world-3 DAY tile is reached from STARLOCK 2 at (51,2) through BONUS 9 at
            // (52,2).
            CreateLevelTile(53, 2, 80, LevelType.DAY, 3, 0, false, 1 | 8, CatType.LION);
            CreateLevelTile(54, 2, 81, LevelType.DAY, 3, 1, false, 8, CatType.NONE);
            CreateLevelTile(55, 2, 82, LevelType.DAY, 3, 2, false, 2, CatType.NONE);
            CreateLevelTile(55, 3, 83, LevelType.DAY, 3, 3, false, 8, CatType.NONE);
            CreateLevelTile(56, 3, 84, LevelType.DAY, 3, 4, false, 8 | 2, CatType.NONE);

            CreateLevelTile(56, 4, 85, LevelType.DASH, 3, 0, false, 4 | 8, CatType.NONE);

            CreateLevelTile(58, 4, 89, LevelType.DAY, 3, 5, false, 8, CatType.NONE);
            CreateLevelTile(59, 4, 90, LevelType.DAY, 3, 6, false, 8, CatType.NONE);
            CreateLevelTile(60, 4, 91, LevelType.DAY, 3, 7, false, 1, CatType.NONE);
            CreateLevelTile(60, 3, 92, LevelType.DAY, 3, 8, false, 1, CatType.NONE);
            CreateLevelTile(60, 2, 93, LevelType.DAY, 3, 9, false, 1 | 8, CatType.NONE);

            CreateLevelTile(61, 2, 94, LevelType.DASH, 3, 1, false, 1 | 2, CatType.NONE);

            CreateLevelTile(62, 1, 98, LevelType.DAY, 3, 10, false, 8, CatType.NONE);
            CreateLevelTile(63, 1, 99, LevelType.DAY, 3, 11, false, 8, CatType.NONE);
            CreateLevelTile(64, 1, 100, LevelType.DAY, 3, 12, false, 8, CatType.NONE);
            CreateLevelTile(65, 1, 101, LevelType.DAY, 3, 13, false, 8, CatType.NONE);
            CreateLevelTile(66, 1, 102, LevelType.DAY, 3, 14, false, 2 | 8, CatType.NONE);

            CreateLevelTile(66, 2, 103, LevelType.DASH, 3, 2, false, 2 | 8, CatType.NONE);

            // STARLOCK 3, BONUS 11, STORY 1 and CATLOCK 0 form a straight chain along y = 2, each
            // opening right. The chain ends at the first NIGHT tile at (71,2).
            CreateOtherTile(67, 2, TileType.STARLOCK, 3, false, 8);
            CreateOtherTile(69, 2, TileType.STORY, 1, false, 8);
            CreateOtherTile(70, 2, TileType.CATLOCK, 0, false, 8);


            CreateOtherTile(52, 2, TileType.BONUS, 9, false, 8);
            CreateOtherTile(57, 4, TileType.BONUS, 10, false, 8);
            CreateOtherTile(68, 2, TileType.BONUS, 11, false, 8);

            CreateLevelTile(57, 3, 87, LevelType.RELAY, 3, 0, false, 1 | 2, CatType.NONE);
            CreateLevelTile(60, 1, 96, LevelType.RELAY, 3, 1, false, 4 | 8, CatType.NONE);
            CreateLevelTile(67, 1, 105, LevelType.RELAY, 3, 2, false, 2 | 1, CatType.NONE);

            CreateLevelTile(57, 2, 88, LevelType.CHALLENGE, 0, 5, false, 0, CatType.SHORTHAIR);
            CreateLevelTile(55, 4, 86, LevelType.CHALLENGE, 0, 5, false, 0, CatType.SNOW_LEOPARD);
            CreateLevelTile(59, 1, 97, LevelType.CHALLENGE, 0, 5, false, 0, CatType.CHEETAH);
            CreateLevelTile(61, 3, 95, LevelType.CHALLENGE, 0, 4, false, 0, CatType.LION);
            CreateLevelTile(66, 3, 104, LevelType.CHALLENGE, 0, 5, false, 0, CatType.PANTHER);
            CreateLevelTile(67, 0, 106, LevelType.CHALLENGE, 0, 5, false, 0, CatType.LION);

            CreateLevelTile(75, 3, 116, LevelType.NIGHT, 0, 9, false, 1, CatType.NONE);
            CreateLevelTile(75, 2, 117, LevelType.NIGHT, 0, 10, false, 1 | 8, CatType.NONE);
            CreateLevelTile(75, 1, 118, LevelType.NIGHT, 0, 11, false, 4 | 8, CatType.NONE);
            CreateLevelTile(76, 1, 119, LevelType.NIGHT, 0, 12, false, 1 | 2, CatType.NONE);
            CreateLevelTile(76, 2, 120, LevelType.NIGHT, 0, 13, false, 2 | 8, CatType.NONE);
            CreateLevelTile(77, 2, 121, LevelType.NIGHT, 0, 14, false, 8, CatType.NONE);
            // This RUSH tile opens right to STARLOCK 4 at (79,2) and down to the RUSH tile at
            // (78,3). CreateLevelTile gives it one life.
            CreateLevelTile(78, 2, 122, LevelType.RUSH, 0, 0, false, 2 | 8, CatType.NONE);

            CreateLevelTile(92, 2, 164, LevelType.CHAL_XTREME, 0, 1, false, 0, CatType.SNOW_LEOPARD);
            CreateLevelTile(93, 4, 166, LevelType.CHAL_XTREME, 0, 2, false, 0, CatType.SNOW_LEOPARD);


            CreateLevelTile(74, 1, 124, LevelType.CHAL_XTREME, 0, 5, false, 0, CatType.BOBCAT);

            CreateOtherTile(79, 2, TileType.STARLOCK, 4, false, 8);
            // CATLOCK 1 opens up to the NIGHT tile at (80,1) and right to the one at (81,2), so
            // completing it unlocks both.
            CreateOtherTile(80, 2, TileType.CATLOCK, 1, false, 1 | 8);


            CreateLevelTile(80, 1, 126, LevelType.NIGHT, 1, 0, false, 4 | 8, CatType.NONE);
            CreateLevelTile(81, 1, 127, LevelType.NIGHT, 1, 1, false, 1 | 2, CatType.NONE);
            CreateLevelTile(81, 2, 128, LevelType.NIGHT, 1, 2, false, 2 | 8, CatType.NONE);


            CreateLevelTile(85, 4, 146, LevelType.CHAL_XTREME, 0, 4, false, 0, CatType.TIGER);

            CreateLevelTile(81, 3, 129, LevelType.NIGHT, 1, 3, false, 2 | 8, CatType.NONE);
            CreateLevelTile(82, 3, 130, LevelType.NIGHT, 1, 4, false, 1 | 8, CatType.NONE);
            CreateLevelTile(82, 2, 131, LevelType.NIGHT, 1, 5, false, 8, CatType.NONE);
            CreateLevelTile(83, 2, 132, LevelType.NIGHT, 1, 6, false, 1 | 2 | 8, CatType.NONE);
            CreateLevelTile(83, 3, 133, LevelType.NIGHT, 1, 7, false, 8 | 2, CatType.NONE);
            CreateLevelTile(83, 4, 134, LevelType.NIGHT, 1, 8, false, 8, CatType.NONE);
            CreateLevelTile(84, 4, 135, LevelType.NIGHT, 1, 9, false, 1 | 8, CatType.NONE);
            CreateLevelTile(84, 3, 136, LevelType.NIGHT, 1, 10, false, 1, CatType.NONE);
            CreateLevelTile(84, 2, 137, LevelType.NIGHT, 1, 11, false, 1 | 8, CatType.NONE);
            CreateLevelTile(84, 1, 138, LevelType.NIGHT, 1, 12, false, 1 | 4 | 8, CatType.NONE);
            CreateLevelTile(85, 1, 139, LevelType.NIGHT, 1, 13, false, 2 | 8, CatType.NONE);
            CreateLevelTile(85, 2, 140, LevelType.NIGHT, 1, 14, false, 8, CatType.NONE);
            CreateLevelTile(86, 2, 141, LevelType.RUSH, 1, 0, false, 2 | 8, CatType.NONE);

            CreateOtherTile(87, 2, TileType.STARLOCK, 5, false, 8);
            CreateOtherTile(88, 2, TileType.CATLOCK, 2, false, 8);

            CreateLevelTile(84, 0, 145, LevelType.CHAL_XTREME, 0, 1, false, 0, CatType.TIGER);
            CreateLevelTile(81, 0, 142, LevelType.CHAL_XTREME, 0, 3, false, 0, CatType.CHEETAH);
            CreateLevelTile(83, 1, 144, LevelType.CHAL_XTREME, 0, 4, false, 0, CatType.CHEETAH);
            CreateLevelTile(81, 4, 143, LevelType.CHAL_XTREME, 0, 5, false, 0, CatType.TIGER);

            CreateLevelTile(89, 2, 147, LevelType.NIGHT, 2, 0, false, 2 | 8, CatType.NONE);
            CreateLevelTile(89, 3, 148, LevelType.NIGHT, 2, 1, false, 4 | 8, CatType.NONE);
            CreateLevelTile(90, 3, 149, LevelType.NIGHT, 2, 2, false, 1 | 8, CatType.NONE);
            CreateLevelTile(90, 2, 150, LevelType.NIGHT, 2, 3, false, 8, CatType.NONE);
            CreateLevelTile(91, 2, 151, LevelType.NIGHT, 2, 4, false, 1 | 2 | 8, CatType.NONE);
            CreateLevelTile(91, 3, 152, LevelType.NIGHT, 2, 5, false, 2 | 8, CatType.NONE);
            CreateLevelTile(91, 4, 153, LevelType.NIGHT, 2, 6, false, 8, CatType.NONE);
            CreateLevelTile(92, 4, 154, LevelType.NIGHT, 2, 7, false, 1 | 8, CatType.NONE);
            CreateLevelTile(92, 3, 155, LevelType.NIGHT, 2, 8, false, 1 | 8, CatType.NONE);
            CreateLevelTile(93, 3, 156, LevelType.NIGHT, 2, 9, false, 1 | 8 | 2, CatType.NONE);
            CreateLevelTile(93, 2, 157, LevelType.NIGHT, 2, 10, false, 1 | 8, CatType.NONE);
            CreateLevelTile(93, 1, 158, LevelType.NIGHT, 2, 11, false, 1 | 8, CatType.NONE);
            CreateLevelTile(94, 1, 159, LevelType.NIGHT, 2, 12, false, 2 | 8, CatType.NONE);
            CreateLevelTile(94, 2, 160, LevelType.NIGHT, 2, 13, false, 8, CatType.NONE);
            CreateLevelTile(95, 2, 161, LevelType.NIGHT, 2, 14, false, 1 | 2 | 8, CatType.NONE);
            CreateLevelTile(96, 2, 162, LevelType.RUSH, 2, 0, false, 1 | 8, CatType.NONE);
            CreateOtherTile(97, 2, TileType.STARLOCK, 6, false, 8);

            CreateOtherTile(98, 2, TileType.CATLOCK, 3, false, 1 | 2);

            CreateLevelTile(91, 1, 163, LevelType.CHAL_XTREME, 0, 1, false, 0, CatType.PANTHER);
            CreateLevelTile(94, 3, 167, LevelType.CHAL_XTREME, 0, 3, false, 0, CatType.PANTHER);
            CreateLevelTile(93, 0, 165, LevelType.CHAL_XTREME, 0, 2, false, 0, CatType.PANTHER);
            CreateLevelTile(95, 1, 168, LevelType.CHAL_XTREME, 0, 3, false, 0, CatType.SNOW_LEOPARD);
            CreateLevelTile(100, 4, 186, LevelType.CHAL_XTREME, 0, 0, false, 0, CatType.LION);

            CreateLevelTile(98, 1, 169, LevelType.NIGHT, 3, 0, false, 8, CatType.NONE);
            CreateLevelTile(99, 1, 170, LevelType.NIGHT, 3, 1, false, 8, CatType.NONE);
            CreateLevelTile(100, 1, 171, LevelType.NIGHT, 3, 2, false, 1 | 2, CatType.NONE);
            CreateLevelTile(98, 3, 172, LevelType.NIGHT, 3, 3, false, 8, CatType.NONE);
            CreateLevelTile(99, 3, 173, LevelType.NIGHT, 3, 4, false, 8, CatType.NONE);
            CreateLevelTile(100, 3, 174, LevelType.NIGHT, 3, 5, false, 1 | 2, CatType.NONE);
            CreateLevelTile(100, 2, 175, LevelType.NIGHT, 3, 6, false, 8, CatType.NONE);
            CreateLevelTile(101, 2, 176, LevelType.NIGHT, 3, 7, false, 1 | 2 | 8, CatType.NONE);
            CreateLevelTile(102, 2, 177, LevelType.NIGHT, 3, 8, false, 2 | 1 | 8, CatType.NONE);
            CreateLevelTile(102, 3, 178, LevelType.NIGHT, 3, 9, false, 8 | 2, CatType.NONE);
            CreateLevelTile(102, 4, 179, LevelType.NIGHT, 3, 10, false, 8, CatType.NONE);
            CreateLevelTile(103, 4, 180, LevelType.NIGHT, 3, 11, false, 1 | 8, CatType.NONE);
            // Mask 0, so completing this NIGHT tile unlocks nothing. The next NIGHT tile, at
            // (103,2), is reached from (102,2), whose mask includes right.
            CreateLevelTile(103, 3, 181, LevelType.NIGHT, 3, 12, false, 0, CatType.NONE);
            CreateLevelTile(103, 2, 182, LevelType.NIGHT, 3, 13, false, 8, CatType.NONE);
            CreateLevelTile(104, 2, 183, LevelType.NIGHT, 3, 14, false, 1 | 8, CatType.NONE);
            CreateLevelTile(105, 2, 184, LevelType.RUSH, 3, 0, false, 2 | 8, CatType.NONE);
            CreateOtherTile(106, 2, TileType.STARLOCK, 7, false, 8);

            // STORY 2 has mask 0 and ends the rightward chain from STARLOCK 7 through BONUS 12.
            CreateOtherTile(108, 2, TileType.STORY, 2, false, 0);

            CreateLevelTile(102, 1, 189, LevelType.CHAL_XTREME, 0, 0, false, 0, CatType.PANTHER);
            CreateLevelTile(100, 0, 185, LevelType.CHAL_XTREME, 0, 0, false, 0, CatType.SNOW_LEOPARD);
            CreateLevelTile(104, 4, 190, LevelType.CHAL_XTREME, 0, 2, false, 0, CatType.LION);
            CreateLevelTile(101, 3, 188, LevelType.CHAL_XTREME, 0, 1, false, 0, CatType.LION);
            CreateLevelTile(101, 1, 187, LevelType.CHAL_XTREME, 0, 3, false, 0, CatType.LION);
            
            // BONUS 14 to 16 have mask 0 and end their branches. BONUS 17 to 19 open onward: 17 to
            // the DAY tile at (62,1), 18 and 19 into the world-0 branches.
            CreateOtherTile(19, 3, TileType.BONUS, 14, false, 0);
            CreateOtherTile(35, 3, TileType.BONUS, 15, false, 0);
            CreateOtherTile(46, 2, TileType.BONUS, 16, false, 0);
            CreateOtherTile(61, 1, TileType.BONUS, 17, false, 8);
            CreateOtherTile(7, 1, TileType.BONUS, 18, false, 10);
            // Mask 9 is 8 | 1: right to the RELAY at (13,2) and up to the DASH at (12,1).
            CreateOtherTile(12, 2, TileType.BONUS, 19, false, 9);

            // Cat pictures get no open mask, so each ends its branch. The tile next to each one
            // opens onto it, as the DAY tile at (9,2) opens up onto (9,1). After the modulo, the
            // indices in this list come out as 2, 1, 3, 3, 0, 2, 0, 0, 2, 0, 1, 3, 2, 0.
            CreateCatPicTile(0, 3, 2, CatType.SHORTHAIR, false);
            CreateCatPicTile(9, 1, 1, CatType.BOBCAT, false);
            CreateCatPicTile(21, 3, 3, CatType.CHEETAH, false);
            CreateCatPicTile(29, 2, 3, CatType.TIGER, false);
            CreateCatPicTile(37, 1, 0, CatType.SNOW_LEOPARD, false);
            CreateCatPicTile(42, 3, 2, CatType.PANTHER, false);
            CreateCatPicTile(53, 1, 4, CatType.LION, false);
            CreateCatPicTile(71, 1, 0, CatType.SHORTHAIR, false);
            CreateCatPicTile(76, 3, 14, CatType.BOBCAT, false);
            CreateCatPicTile(79, 1, 0, CatType.CHEETAH, false);
            CreateCatPicTile(86, 1, 13, CatType.TIGER, false);
            CreateCatPicTile(88, 3, 15, CatType.SNOW_LEOPARD, false);
            CreateCatPicTile(95, 3, 14, CatType.PANTHER, false);
            CreateCatPicTile(104, 1, 16, CatType.LION, false);

            // RUSH SPECIALS
            CreateLevelTile(78, 3, 191, LevelType.RUSH, 0, 1, false, 0, CatType.NONE);
            // Like the tile before it, these RUSH tiles have mask 0 and level_num 1. Each is
            // reached from the main RUSH tile of the same world: (86,2) opens down, (96,2) opens
            // up and (105,2) opens down.
            CreateLevelTile(86, 3, 192, LevelType.RUSH, 1, 1, false, 0, CatType.NONE);
            CreateLevelTile(96, 1, 193, LevelType.RUSH, 2, 1, false, 0, CatType.NONE);
            CreateLevelTile(105, 3, 194, LevelType.RUSH, 3, 1, false, 0, CatType.NONE);
        }
    }
}
