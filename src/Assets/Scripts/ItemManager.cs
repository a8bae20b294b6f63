/*
 * Manages a fixed pool of MAX_ITEMS Item objects allocated once, where each slot's alive flag
 * marks it as in use. CreateItem fills the slot at next_item and then searches for the next free
 * slot, while DestroyAll and UpdateCount reset or recount num_items. All remaining methods scan
 * every slot to move, push or query items, mixing UnityEngine.Vector2 positions with physics body
 * velocities.
 */
using UnityEngine;
using System.IO;
using Microsoft.Xna.Framework;

namespace Ralvelia {
	public class ItemManager {
		public static int MAX_ITEMS = 100;
		public const int GEM_TYPES = 2;
		/// <summary>
		/// num_items is the running count of live items. next_item is the slot CreateItem fills
		/// next, or -1 when FindNextItem sees a full pool.
		/// </summary>
		public int num_items, next_item;
		public Item[] item;
		public RGame game;
		public ItemManager(RGame g){
			game = g;
			// Slots are reused through Create and Destroy rather than reallocated.
			item = new Item[ItemManager.MAX_ITEMS];

			for (int i = 0; i < MAX_ITEMS; i++) {
				item[i] = new Item(game, i);
			}
		}
		/// <summary>
		/// Recounts num_items from the alive flags instead of relying on the running counter.
		/// </summary>
		public void UpdateCount() {
			num_items = 0;
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive) {
					num_items++;
				}
			}
		}
		/// <summary>
		/// After clearing every live slot, slot 0 becomes the next one to fill.
		/// </summary>
		public void DestroyAll() {
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive) {
					item[i].Destroy(true);
				}
			}
			num_items = 0;
			next_item = 0;
		}
		/// <summary>
		/// It refuses once num_items reaches MAX_ITEMS - 1, so with 100 slots the counter stops at
		/// 99. It returns the filled slot index, or -1 when refused, and relies on next_item
		/// already pointing at a free slot.
		/// </summary>
		public int CreateItem(UnityEngine.Vector2 pos, ItemType it, float rot = 0f, int st = 0) {
			if (num_items < MAX_ITEMS - 1) {
				item[next_item].Create(pos, it, rot, st);
				num_items++;
				int retval = next_item;
				FindNextItem();
				return retval;
			}
			return -1;
		}

		public int NumItemType(ItemType type) {
			int retval = 0;
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive && item[i].type == type) {
					retval++;
				}
			}
			return retval;
		}

		/// <summary>
		/// Picks the lowest-index dead slot. If num_items has reached MAX_ITEMS, next_item becomes
		/// -1.
		/// </summary>
		public void FindNextItem()
		{
			if (num_items < MAX_ITEMS) {
				for (int i = 0; i < MAX_ITEMS; i++) {
					if (!item[i].alive) {
						next_item = i;
						return;
					}
				}
			} else {
				next_item = -1;
			}
		}
		public void Update()
		{
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive) {
					item[i].Update();
				}
			}
		}
		public void DeleteClosest(UnityEngine.Vector2 pos)
		{
			// The search radius is fixed at 5 units.
			int close = ClosestItem(pos, 5f);
			if ((close > -1))
			 {
				item[close].Destroy(true);
			 }
		}
		
		/// <summary>
		/// Only the source item's type is copied, with rotation 0 and sub-type 0. An index of -1 is
		/// returned unchanged.
		/// </summary>
		public int Duplicate(int num, UnityEngine.Vector2 pos) {
			if (num > -1) {
				Item it = item[num];
				return CreateItem(pos, it.type, 0f, 0);
			}
			return num;
		}
		/// <summary>
		/// Compares squared distances against range squared (range 5 gives 25). Because the test is
		/// strictly less-than, ties keep the lower index. It returns -1 when nothing lies inside
		/// range.
		/// </summary>
		public int ClosestItem(UnityEngine.Vector2 pos, float range)
		{
			int retval = -1;
			float close_dist = (range * range);
			for (int i = 0;i < MAX_ITEMS; i++)
			 {
				Item it = item[i];
				if ((it.alive))
				 {
					UnityEngine.Vector2 tmp = (it.position - pos);
					float dist = tmp.sqrMagnitude;
					if ((dist < close_dist))
					 {
						retval = i;
						close_dist = dist;
					 }
				 }
			 }
			return retval;
		}
		/// <summary>
		/// It does nothing for index -1 or a dead slot. A zero offset or zero rotation leaves that
		/// property untouched.
		/// </summary>
		public void ModifyGeneral(int i, UnityEngine.Vector2 offset,
		                         float rot)
		{
			if ((i > -1 && item[i].alive))
			 {
				if ((offset != UnityEngine.Vector2.zero))
				 {
					item[i].SetPosition((item[i].position + offset));
				 }
				if ((rot != 0))
				 {
					item[i].OffsetRotation(rot);
				 }
			 }
		}
		/// <summary>
		/// Each sub-type cycles within its own count. Adding the count before the modulo keeps
		/// small negative steps positive: a cage at 0 with mod -1 gives (0 - 1 + 7) % 7 = 6. This
		/// holds for mod no lower than minus the count.
		/// </summary>
		public void ModifySubType(int i, int mod)
		{
			if ((i > -1 && item[i].alive))
			 {
				switch(item[i].type){
					case  ItemType.BOOST:
						// Nada
						break;
						
					case  ItemType.PROX_BOMB:
					     // Nada
				           break;
					case  ItemType.CAGE:
						item[i].sub_type = (((item[i].sub_type + mod + 7)) % 7);
                        break;
                    case ItemType.GEM:
                        item[i].sub_type = (((item[i].sub_type + mod + 2)) % 2);
                        // Gems rebuild their physics after the sub-type changes.
                        item[i].RecreatePhysics();
                        break;
					case ItemType.BUMPER:
					case ItemType.FLAT_BUMP:
						item[i].sub_type = (((item[i].sub_type + mod + 2)) % 2);
						break;
                    case ItemType.POWERUP:
                        item[i].sub_type = (((item[i].sub_type + mod + 3)) % 3);
                        break;
				 }
			 }
		}
		/// <summary>
		/// Each live, non-stationary item within range gets linear falloff perc, from 1 at the
		/// centre to 0 at the edge. With range 10 and an item at distance 4, perc is 0.6 and fc is
		/// 0.6 × force × exp_push. Its existing velocity is first scaled by 1 - over × perc. The
		/// direction divides by a distance clamped to at least 1, so items closer than 1 get a push
		/// shorter than fc. Damage scales by perc squared, which is 0.36 here.
		/// </summary>
		public void Explosion(UnityEngine.Vector2 pos, float range, float force, float over, float damage = 0f)
		{
			UnityEngine.Vector2 vec;
			float range_sq = (range * range);
			for (int i = 0;i < MAX_ITEMS; i++) {
				Item it = item[i];
				if ((it.alive)) {
					vec = (it.position - pos);
					float dist_sq = vec.sqrMagnitude;
					if (dist_sq < range_sq && !it.stationary) {
						float dist = UnityEngine.Mathf.Sqrt(dist_sq);
						float perc = ((range - dist) / range);
						float fc = (perc * force * it.exp_push);
						dist = UnityEngine.Mathf.Max(1f, dist);
						vec.x = ((((vec.x / dist)) * fc));
						vec.y = ((((vec.y / dist)) * fc));
						it.body.LinearVelocity *= ((1f - (over * perc)));
						it.SendFlying(vec, ((0.1f * fc)), false);
						if ((damage > 0)) {
							it.ApplyDamage((((perc * perc)) * damage), (perc * perc));
						}
					}
				}
			}
		}
		/// <summary>
		/// It returns true for any live item with negative hit points, or for any live black hole
		/// or kitten. Otherwise it defers to the prop manager.
		/// </summary>
		public bool SomethingIsDying()
		{
			for (int i = 0;i < MAX_ITEMS; i++)
			 {
				if ((item[i].alive && (((item[i].hit_points < 0f || item[i].type == ItemType.BLACK_HOLE) || item[i].type == ItemType.KITTEN)))) {
					return true;
				}
			 }
			return game.prop_manager.SomethingHeavyMoving();
		}

        /// <summary>
        /// Returns the sub-type of the lowest-index live cage. With none, it returns -1 or 6, the
        /// top of the 0 to 6 range ModifySubType keeps cages in.
        /// </summary>
        public int GetFirstAliveCageType(bool negative = false) {
            for (int i = 0; i < MAX_ITEMS; i++) {
                if (item[i].alive && item[i].type == ItemType.CAGE) {
                    return item[i].sub_type;
                }
            }
            return (negative ? -1 : 6);
        }

		/// <summary>
		/// dist_sq is compared directly, so callers pass an already squared distance.
		/// </summary>
		public bool KittensNear(UnityEngine.Vector2 pos, float dist_sq) {
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive) {
					UnityEngine.Vector2 tmp;
					if (((item[i].type == ItemType.KITTEN || item[i].type == ItemType.CAGE))) {
						tmp = (pos - item[i].position);
						if ((tmp.sqrMagnitude < dist_sq)) {
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Only cages strictly between min_dist and max_dist count, and the nearest of them wins.
		/// Vector2.zero is returned when none qualifies.
		/// </summary>
		public UnityEngine.Vector2 NearestCagePos(float min_dist, float max_dist, UnityEngine.Vector2 pos){
			UnityEngine.Vector2 tmp;
			UnityEngine.Vector2 retval = UnityEngine.Vector2.zero;
			float close_dist = (max_dist * max_dist);
			float min__dist_sq = (min_dist * min_dist);
			for (int i = 0; i < MAX_ITEMS; i++) {
				if ((item[i].alive && item[i].type == ItemType.CAGE)) {
					tmp = (pos - item[i].position);
					float dist = tmp.sqrMagnitude;
					if (((dist < close_dist && dist > min__dist_sq))) {
						close_dist = dist;
						retval = item[i].position;
					}
				}
			}
			return retval;
		}
		public bool NearACage(float max_dist, UnityEngine.Vector2 pos){
			UnityEngine.Vector2 tmp;
			float close_dist = (max_dist * max_dist);
			for (int i = 0; i < MAX_ITEMS; i++) {
				if ((item[i].alive && item[i].type == ItemType.CAGE)) {
					tmp = (pos - item[i].position);
					float dist = tmp.sqrMagnitude;
					if (((dist < close_dist))) {
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// The test point is moved 0.3 × velocity ahead first; a velocity of (10, 0) shifts it 3
		/// units along x.
		/// </summary>
		public bool NearACage2(float max_dist, UnityEngine.Vector2 pos, FVector2 vel){
			UnityEngine.Vector2 tmp;
			float close_dist = (max_dist * max_dist);
			pos.x += ((vel.X * 0.3f));
			pos.y += ((vel.Y * 0.3f));
			for (int i = 0; i < MAX_ITEMS; i++) {
				if ((item[i].alive && item[i].type == ItemType.CAGE)) {
					tmp = (pos - item[i].position);
					float dist = tmp.sqrMagnitude;
					if (((dist < close_dist))) {
						return true;
					}
				}
			}
			return false;
		}
		public void KillMomentumAll()
		{
			for (int i = 0;i < MAX_ITEMS; i++)
			 {
				if ((item[i].alive))
				 {
					item[i].KillMomentum();
				 }
			 }
		}

		/// <summary>
		/// Any live kitten makes this false, whatever its motion.
		/// </summary>
		public bool NoFlyingKittens()
		{
			for (int i = 0; i < MAX_ITEMS; i++)
			 {
				if ((item[i].alive && item[i].type == ItemType.KITTEN))
				 {
					return false;
				 }
			 }
			return true;
		}

        public void OffsetAll(UnityEngine.Vector2 v) {
            for (int i = 0; i < MAX_ITEMS; i++) {
                if ((item[i].alive)) {
                    item[i].SetPosition((item[i].position + v));
                }
            }
        }

        public bool AllGemsGone() {
            for (int i = 0; i < MAX_ITEMS; i++) {
                if ((item[i].alive && item[i].type == ItemType.GEM)) {
                    return false;
                }
            }
            return true;
        }

        public bool AllGemsStarsGone() {
            for (int i = 0; i < MAX_ITEMS; i++) {
                if ((item[i].alive && (item[i].type == ItemType.GEM || item[i].type == ItemType.STAR))) {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Sums each live gem's points by sub-type, which ModifySubType keeps at 0 or 1.
        /// </summary>
        public int GemsTotal() {
            int retval = 0;
            for (int i = 0; i < MAX_ITEMS; i++) {
                if ((item[i].alive && item[i].type == ItemType.GEM)) {
                    retval += Item.gem_points[item[i].sub_type];
                }
            }
            return retval;
        }
        public bool BombMoving(){
			for (int i = 0; i < MAX_ITEMS; i++) {
				if ((item[i].alive)) {
					if (item[i].type == ItemType.BOMB_SMALL || item[i].type == ItemType.BOMB_LARGE || item[i].type == ItemType.PROX_BOMB) {
						// A squared speed above 0.1 means a speed above roughly 0.316. An active
						// bomb counts as moving even when still.
						if (((item[i].body.LinearVelocity.LengthSquared() > 0.1f) || item[i].bomb_active)) {
							return true;
						}
					}
				}
			}
			return false;
		}
		public bool BlackHoleGems(){
			bool ge = false;
			bool bh = false;
			for (int i = 0; i < MAX_ITEMS; i++) {
				if ((item[i].alive)) {
					if ((item[i].type == ItemType.BLACK_HOLE)) {
						bh = true;
					}
					if ((item[i].type == ItemType.GEM || item[i].type == ItemType.STAR)) {
						ge = true;
					}
				}
			}
			return ge && bh;
		}
		/// <summary>
		/// The threshold 0.01 on squared speed corresponds to a speed of 0.1.
		/// </summary>
		public bool CageMoving() {
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive && item[i].type == ItemType.CAGE) {
					if (item[i].body.LinearVelocity.LengthSquared() > 0.01f) {
						return true;
					}
				}
			}
			return false;
		}
		public void KittensInCagesSad() {
			for (int i = 0; i < MAX_ITEMS;i++)
			 {
				if ((item[i].alive && item[i].type == ItemType.CAGE))
				 {
					item[i].tex_mouth = 2;
				 }
			 }
		}
		/// <summary>
		/// The alive flag is not checked. The highest-index CAT_FOCUS slot wins, and the result is
		/// 0 when there is none.
		/// </summary>
		public float FocalPointX()
		{
			float retval = 0f;
			for (int i = 0; i < MAX_ITEMS; i++)
			 {
				if ((item[i].type == ItemType.CAT_FOCUS))
				 {
					retval = item[i].position.x;
				 }
			 }
			return retval;
		}
		/// <summary>
		/// Returns slot idx's position only when that slot's type is CAT_WARP, without checking
		/// alive, and zero otherwise.
		/// </summary>
		public UnityEngine.Vector2 CatPosition(int idx){
			for (int i = 0; i < MAX_ITEMS; i++) {
				if ((item[i].type == ItemType.CAT_WARP && i == idx)) {
					return item[i].position;
				}
			}
			return UnityEngine.Vector2.zero;
		}
	}
}
