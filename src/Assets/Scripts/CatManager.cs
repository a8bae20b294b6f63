/*
 * Keeps a fixed pool of Cat objects that the constructor builds once; the rest of the code reuses
 * them through each cat's alive flag. Slots are addressed by index. game.active_cat holds the
 * index of the cat being controlled, or -1, and each cat's order field ranks a launch sequence
 * that cats_used walks through. CreateCat fills the next_cat slot and then FindNextCat chooses the
 * slot for the following call, so num_cats and next_cat have to stay in step with the alive flags.
 * The blast helpers change velocities on the cats' physics bodies, count blasts against each cat's
 * limit and destroy a cat once it reaches that limit.
 */
using System;
using UnityEngine;
using Microsoft.Xna.Framework;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Vector2 = UnityEngine.Vector2;

namespace Ralvelia
{
	public class CatManager
	{
		public const float ACTIVE_DIST = 40f;
		/// <summary>
		/// Squared so that distance checks can compare against sqrMagnitude without a square root;
		/// 40 squared is 1600.
		/// </summary>
		public const float ACTIVE_DIST_SQ = ACTIVE_DIST * ACTIVE_DIST;
		public const float BLAST_MAX = 16f;
		public const float BLAST_MIN = 2f;

		public const float PUSH_BUFFER = 9f - 4.5f;
		public const float PUSH_BUFFER_IPHONE = 7f;

		/// <summary>
		/// Sizes the array in the constructor and bounds every loop here, so the array length and
		/// the loop limit only agree while this value stays the same after construction.
		/// </summary>
		public static int MAX_CATS = 10;

		/// <summary>
		/// Count of alive cats, raised by CreateCat and cleared by DestroyAll; UpdateCount rebuilds
		/// it from the alive flags.
		/// </summary>
		public int num_cats;
		/// <summary>
		/// Slot that the next CreateCat fills; FindNextCat sets it to the lowest slot that is not
		/// alive, or to -1 once num_cats reaches MAX_CATS.
		/// </summary>
		public int next_cat;

		public Cat[] cat;
		public RGame game;
		/// <summary>
		/// Strength from the last ShowActiveCat call, which SendActiveCatFlying reuses to get the
		/// same slow-down factor.
		/// </summary>
		public float exp_amt = 0;
		
		public CatManager(RGame g) {
			game = g;
			cat = new Cat[MAX_CATS];
			for (int i = 0; i<MAX_CATS; i++)
				cat[i] = new Cat(game, i);
		}
		
		public void UpdateCount() {
			num_cats = 0;
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive)
					num_cats++;
		}
		
		public int UnusedCats() {
			int num = 0;
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive && !cat[i].flying)
					num++;
			return num;
		}
		
		/// <summary>
		/// Also true when the active index points at a slot whose cat is no longer alive.
		/// </summary>
		public bool NoAliveActiveCat() {
			if (game.active_cat == -1)
				return true;
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive && i == game.active_cat)
					return false;
			return true;
		}
		
		public bool NoFlyingCats() {
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive && cat[i].flying)
					return false;
			return true;
		}
		
		public bool NoAliveCats() {
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive)
					return false;
			return true;
		}
		
		public void DestroyAll() {
			for (int i=0; i<MAX_CATS; i++) {
				cat[i].was_alive = false;
				if (cat[i].alive)
					cat[i].Destroy(true);
			}
			num_cats = 0;
			next_cat = 0;
		}
		
		public int CreateCat(Vector2 pos, CatType ct, int order = -1) {
			// Refuses once num_cats reaches MAX_CATS - 1 and returns -1; with the default of 10,
			// this path stops at 9 cats.
			if (num_cats < (MAX_CATS - 1)) {
				cat[next_cat].Create(pos, ct, order);
				num_cats++;
				int result = next_cat;
				FindNextCat();
				return result;
			}	
			return -1;
		}
		
		public void FindNextCat() {
			if (num_cats < MAX_CATS) {
				for (int i=0; i<MAX_CATS; i++) {
					if (!cat[i].alive) {
						next_cat = i;
						return;
					}
				}
			} else {
				next_cat = -1;
			}
		}
		
		/// <summary>
		/// Returns the first alive cat with the given order, or -1. As a side effect it stores that
		/// cat's current x in original_x, so every lookup also resets that field.
		/// </summary>
		public int FindCatWithOrder(int order) {
			for (int i=0; i<MAX_CATS; i++) {
				if (cat[i].alive && cat[i].order == order) {
					cat[i].original_x = cat[i].position.x;
					return i;
				}
			}
			return -1;
		}
		
		public int FindFirstAliveCat() {
			for (int i=0; i<MAX_CATS; i++) {
				if (cat[i].alive) {
					return i;
				}
			}
			return -1;
		}
		
		public bool TwoCats() {
			int cnt = 0;
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive)
					cnt++;
			if (cnt == 2)
				return true;
			return false;
		}
		
		/// <summary>
		/// NUM_CAT_TYPES acts as the not-found value when no alive cat has order 0; SecondCatType
		/// does the same for order 1.
		/// </summary>
		public CatType FirstCatType() {
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive && cat[i].order == 0)
					return cat[i].type;
			return CatType.NUM_CAT_TYPES;
		}
		
		public CatType SecondCatType() {
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive && cat[i].order == 1)
					return cat[i].type;
			return CatType.NUM_CAT_TYPES;
		}
		
		/// <summary>
		/// Sends the active cat to the back of the order. Every other alive cat drops one place,
		/// and the active cat takes the highest order those cats held before the decrement. For
		/// example, others at orders 1 and 2 become 0 and 1, and the active cat becomes 2. The
		/// active index then moves to the cat now holding order cats_used, or to -1 if no cat holds
		/// it.
		/// </summary>
		public bool CatSkip() {
			Cat ac = ActiveCat();
			if (ac != null) {
				int new_max = 0;
				for (int j=0; j<MAX_CATS; j++)
					if (cat[j].alive && cat[j] != ac) {
						new_max = Mathf.Max(cat[j].order, new_max);
						cat[j].order--;
					}
				ac.order = new_max;
				game.active_cat = FindCatWithOrder(game.cats_used);
				return true;
			}
			return false;
		}
		
		public void Update2() {
			for (int i=0; i<MAX_CATS; i++)
			{
				if (cat[i].alive)
				    cat[i].Update2();
				else if (cat[i].was_alive) {
					cat[i].timer -= RGame.FRAMETIME_ACTUAL;
					if (cat[i].timer <= 0.0f) {
						Vector2 pos = game.item_manager.CatPosition(game.cat_pos_idx);
						cat[i].Create(pos, cat[i].type, cat[i].order);
						cat[i].body.BodyType = BodyType.Dynamic;
						cat[i].teleport_timer = UnityEngine.Random.Range(0.05f, 0.1f);
						cat[i].teleported_in = false;
						// Adds 5 to 10 seconds to whatever value timer holds after Create.
						cat[i].timer += UnityEngine.Random.Range(5f, 10f);
						// The integer Random.Range excludes its upper bound, so the spawn index
						// moves on by 1 or 2 and wraps around; with 5 positions, index 4 plus a
						// step of 2 becomes 1.
						game.cat_pos_idx = (game.cat_pos_idx + UnityEngine.Random.Range(1, 3)) % game.num_cat_pos;
					}
				}
			}
		}
		
		public void Update() {
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive)
				    cat[i].Update();
		}
		
		/// <summary>
		/// Copies only the type of cat num into a new slot at pos. Returns the new index, -1 when
		/// CreateCat refuses, or num itself when num is negative.
		/// </summary>
		public int Duplicate(int num, Vector2 pos) {
			if (num > -1) {
				Cat orig = cat[num];
				int idx = CreateCat(pos, orig.type);
				return idx;
			}
			return num;
		}
		
		public void ModifyGeneral(int i, Vector2 offset) {
			// Ignores negative indices, dead cats and a zero offset.
			if ((i > -1) && (cat[i].alive) && (offset != Vector2.zero))
					cat[i].SetPosition(cat[i].position + offset);
		}
		
		/// <summary>
		/// Puts cat num at order 0 and moves each alive cat ranked ahead of it with a matching
		/// filter down one place, so they keep their relative order. For example, moving the cat at
		/// order 3 turns orders 0, 1, 2 into 1, 2, 3.
		/// </summary>
		public void MakeCat1st(int num) {
			int ct = cat[num].order;
			cat[num].order = 0;
			for (int i=0; i<MAX_CATS; i++) {
				if (cat[i].alive && (num != i) && !game.NonMatchingFilters(cat[num].filter, cat[i].filter) && cat[i].order < ct)
					cat[i].order++;
			}
		}
		
		/// <summary>
		/// Gives cat num the order cats_used and moves the cats ranked ahead of it down one place.
		/// It then deactivates the previous active cat, makes num active, records the camera centre
		/// and sets a half-second jump timer.
		/// </summary>
		public void MakeCatNext(int num) {
			int ct = cat[num].order;
			cat[num].order = game.cats_used;
			for (int i=0; i<MAX_CATS; i++) {
				if (cat[i].alive && (num != i) && cat[i].order < ct)
					cat[i].order++;
			}
			if (game.active_cat > -1)
				cat[game.active_cat].Deactivate();
			game.active_cat = num;
			game.scroll_by_player = false;
			game.old_cam_center = game.camera.screen_center;
			game.jump_to_cat_timer = 0.5f;
		}
		
		public void DeleteClosest(Vector2 pos) {
			// Removes a cat only if one lies within 5 units.
			int c = ClosestCat(pos, 5f);
			if (c > -1)
				cat[c].Destroy(true);
		}
		
		public int ClosestCat(Vector2 pos, float range) {
			int result = -1;
			// Starting from the squared range means only cats strictly inside the range count.
			// Each closer hit shrinks the bound so the nearest cat wins, and on a tie the lower
			// index stays.
			float dist_sq = range*range;
			for (int i=0; i<MAX_CATS; i++) {
				Cat c = cat[i];
				if (c.alive) {
					Vector2 d = c.position - pos;
					float cat_dist = d.sqrMagnitude;
					if (cat_dist < dist_sq) {
					  result = i;
					  dist_sq = cat_dist;
				  }
				}
			}
			return result;
		}
		
		public Cat ActiveCat() {
			if (game.active_cat < 0)
				return null;
			return cat[game.active_cat];
		}
		
		/// <summary>
		/// With no active cat, prefers the cat with order cats_used and falls back to cats_used +
		/// 1. Both lookups go through FindCatWithOrder, so each also resets original_x.
		/// </summary>
		public Cat MaybeNextActiveCat() {
			if (game.active_cat < 0) {
				int i = FindCatWithOrder(game.cats_used);
				if (i > -1 && cat[i].alive)
					return cat[i];
				// check for cat being activated
				i = FindCatWithOrder(game.cats_used + 1);
				if (i == -1)
					return null;
				return cat[i];
			}
			return cat[game.active_cat];
		}
		
		public bool TooCloseToScroll(Vector2 pos) {
			if (game.active_cat > -1) {
				Vector2 v = cat[game.active_cat].position - pos;
				// Positive only when pos is closer than CAT_REALLY_ACTIVE_DIST to the active cat.
				float dist = RGame.CAT_REALLY_ACTIVE_DIST - v.magnitude;
				if (dist > 0f)
					return true;
			}
			return false;
		}
		
		public float CloseToActiveCatModifier(Vector2 pos) {
			if (game.active_cat > -1) {
				Vector2 v = cat[game.active_cat].position - pos;
				if (v.sqrMagnitude < RGame.CAT_REALLY_ACTIVE_DIST * RGame.CAT_REALLY_ACTIVE_DIST) {
					return RGame.CAT_REALLY_ACTIVE_MOD;
				}
			}
			// Away from the active cat the modifier is 1, or 0.25 while jump_to_cat_show_button is
			// set.
			return game.jump_to_cat_show_button ? 0.25f : 1f;
		}
		
		public bool ShowActiveCat(Vector2 pos) {
			if (game.active_cat > -1) {
				Cat c = cat[game.active_cat];
				exp_amt = CalculateStrength(pos, c.position, c.size);
				Vector2 diff = c.position - pos;
				diff.Normalize();
				// Moves the last two blast vectors down one place before writing the new one,
				// keeping a three-step history.
				game.active_cat_blast3 = game.active_cat_blast2;
				game.active_cat_blast2 = game.active_cat_blast;
				game.active_cat_blast = diff * exp_amt;
				float slow_factor = game.MapRange(BLAST_MAX, BLAST_MIN, exp_amt, 0.4f, 0.5f);
				// The predicted velocity matches what SendActiveCatFlying applies: the damped body
				// velocity plus the scaled blast.
				c.predict_vel = MathHelper.ToUVec(c.body.LinearVelocity * slow_factor) + game.active_cat_blast * (c.exp_push * 1.8f);
				return true;
			}
			return false;
		}
		
		public float CalculateStrength(Vector2 pos, Vector2 cat_pos, float c_size)
		{
			// Position and size play no part; the result is 16 times the blast factor, so a factor
			// of 1.5 gives 24.
			return BLAST_MAX * game.power_manager.blast_factor;
		}
		
		public void SendActiveCatFlying() {
			if (game.active_cat > -1) {
				Cat c = cat[game.active_cat];
				// Pushes only while blasts is below blast_limit - 1. With a limit of 3, the first
				// two calls launch the cat, and the third raises blasts to 3 and destroys it
				// without launching it.
				if (c.blasts < c.blast_limit - 1) {
					float slow_factor = game.MapRange(BLAST_MAX, BLAST_MIN, exp_amt, 0.4f, 0.5f);
					c.body.LinearVelocity *= slow_factor;
					if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {
						c.SendFlying(game.active_cat_blast * (c.exp_push * 1.8f), true);
					} else {
						c.SendFlying(game.active_cat_blast * (c.exp_push * 1.8f), true);
					}
				}
				if (!c.active)
					c.active = true;
				c.inv_timer = 0.1f;
				c.blasts++;

				// Rewards and the jump motion apply only to blasts that leave the cat alive.
				if (c.blasts < c.blast_limit) {
					game.achieve_manager.AchieveAdd(3);
					game.mission_manager.m_do_blast++;
					c.JumpMotion();
					if (c.type == CatType.LION) {
						c.MinorExplosion(0.8f);
					}
				}
				
				if (c.blasts >= c.blast_limit) {
				    c.Destroy(false);
				}
			}
		}

		/// <summary>
		/// Uses up a blast without launching. Reaching limit - 1 starts the flying-ready pose, and
		/// reaching the limit destroys the cat.
		/// </summary>
		public void ReduceActiveCatBlasts() {
		    if (game.active_cat > -1) {
				Cat c = cat[game.active_cat];
				c.inv_timer = 0.1f;
				c.blasts++;
				if (c.blasts == c.blast_limit - 1) {
					c.StartBodyAnim(BodyAnim.FLYING_READY, false, true, 0.1f, false);
				} else if (c.blasts >= c.blast_limit) {
					c.Destroy(false);
				}
			}
		}
		
		/// <summary>
		/// Allows one more blast and adds two seconds to the cat's timer.
		/// </summary>
		public void CalmActiveCatBlasts() {
			if (game.active_cat > -1) {
				Cat c = cat[game.active_cat];
				c.blast_limit++;
				c.timer += 2f;
			}
		}
		
		public void AllCatsCheer() {
			for (int i=0; i<MAX_CATS; i++) {
				if (cat[i].alive && cat[i].a_body_default == BodyAnim.STAND_DEFAULT) {
					cat[i].StartBodyAnim(BodyAnim.STANDO_WHOA, true, false, UnityEngine.Random.Range(1f, 3f), false);
				}
			}
		}
		
		/// <summary>
		/// Makes every alive cat's body dynamic so physics moves them together; FallSimulateOff
		/// makes them static again.
		/// </summary>
		public void FallSimulateOn() {
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive && cat[i].body != null)
					cat[i].body.BodyType = BodyType.Dynamic;
		}
		
		public void FallSimulateOff() {
			for (int i=0; i<MAX_CATS; i++)
				if (cat[i].alive && cat[i].body != null)
					cat[i].body.BodyType = BodyType.Static;
		}
		
		public bool CatRequirements(PowerRequirements cpr)
		{
			switch(cpr) {
			case PowerRequirements.NONE:
				return true;
			case PowerRequirements.ALIVE:
				// Reads num_cats as stored rather than recounting, so it is only as current as the
				// last update to that field.
				return num_cats > 0;
			case PowerRequirements.ACTIVE:
				Cat c = ActiveCat();
				return c != null;
			case PowerRequirements.FLYING:
				c = ActiveCat();
			    return (c != null && c.flying);
			default:
				return false;
			}
		}
		
		public void AddExtraBlasts(int b, float t)
		{
			Cat c = ActiveCat();
			if (c != null) {
				// Unlike CalmActiveCatBlasts, this also extends timer_default by t.
				c.blast_limit += b;
				c.timer += t;
				c.timer_default += t;
			}
		}
		
		public void PoofActiveCat(float sz, float exp_sz)
		{
			Cat c = ActiveCat();
			if (c != null) {
				c.SizeScale(sz, exp_sz);
			}
		}
		
		public void OffsetAll(Vector2 v) {
			for (int i=0; i<MAX_CATS; i++) {
				if (cat[i].alive)
					cat[i].SetPosition(cat[i].position + v);
			}
		}
		
		/// <summary>
		/// Slots at or above num_cat_types are cleared, including was_alive, so Update2 never
		/// respawns them. Lower alive slots get teleport delays staggered by index, so slot 2 waits
		/// 2.5 to 3.5 seconds.
		/// </summary>
		public void SkipTeleport(int num_cat_types) {
			for (int i=0; i<MAX_CATS; i++) {
				if (i >= num_cat_types) {
					if (cat[i].alive) {
						cat[i].Destroy(true);
					}
					cat[i].alive = false;
					cat[i].was_alive = false;
				} else if (cat[i].alive) {
					cat[i].teleport_timer = i + UnityEngine.Random.Range(0.5f, 1.5f);
					cat[i].timer += UnityEngine.Random.Range(0f, 10f);
					cat[i].body.BodyType = BodyType.Dynamic;
					cat[i].body.FixedRotation = true;
				}
			}
		}
		
		public void BlastCat(int idx, Vector2 diff) {
			if (cat[idx].alive) {
				// Halves the current velocity before the push so that the new direction dominates.
				cat[idx].body.LinearVelocity *= 0.5f;
				cat[idx].SendFlying(diff, true);
				cat[idx].JumpMotion();
			}
		}
		
		public void BlastAllCats(Vector2 pos, float strength, float range) {
			// The reach is fixed at BLAST_MAX + 14, which is 30 units.
			float d = (BLAST_MAX + 14f);
			for (int i=0; i<MAX_CATS; i++) {
				if (cat[i].alive) {
				    Vector2 diff = cat[i].position - pos;
                    float mag = diff.magnitude;
                    if (mag < d) {
    					// Falloff is linear and scales the offset without normalising it. A cat 15
    					// units away gets amt 0.5, so its push is 7.5 times strength, pointing
    					// away from pos.
    					float amt = (d - mag) / d;
						BlastCat(i, diff * (amt * strength));
					}
				}
			}
		}
	}
}
