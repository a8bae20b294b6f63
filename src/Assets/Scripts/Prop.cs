/*
 * Models a breakable physics object backed by a Farseer body. Create resets the reused slot, sets
 * material stats from PropType, then calls SetInitialPhysics and AttachFixture, which build the
 * body and derive size and hit points from its mass. Collision events run CollisionPreReaction,
 * which records velocity, and then CollisionReaction, which turns the impulse or velocity change
 * into ApplyDamage calls. Update copies position and rotation from the body each frame, counts
 * down the death delay and the debris lifetime, and calls Destroy when should_die is set. Destroy
 * spawns debris props, smoke, gems and sound for non-debris props, then decrements the manager's
 * prop count and removes the body from the world.
 */
using Microsoft.Xna.Framework;
using System;
using System.Linq;
using UnityEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;

namespace Ralvelia
{
    public class Prop : PhysObj
    {
        public UnityEngine.Color rock_gems = HSBColor.ConvertToColor(0.1f, 0.6f, 0.95f);
        public UnityEngine.Color rock_default = HSBColor.ConvertToColor(0.1f, 0.9f, 0.75f);
        public UnityEngine.Color metal_default = HSBColor.ConvertToColor(0.6f, 0.1f, 0.75f);
        /// <summary>
        /// Scales hit points in SetInitialPhysics as sqrt(mass) * hp_multiplier * 5; set per
        /// material in Create and boosted randomly for debris.
        /// </summary>
        public float hp_multiplier;

        /// <summary>
        /// Seconds left after hit points drop below zero before should_die is set. Create
        /// randomizes it to 0.07-0.12, and ApplyDamage may shorten it.
        /// </summary>
        public float damage_die_delay;
        /// <summary>
        /// Multiplies the delay passed to ApplyDamage when a hit takes hit points below zero.
        /// </summary>
        public float death_delay_mod;
        /// <summary>
        /// When true before SetInitialPhysics, the body gets fixed rotation; UnReset restores
        /// FixedRotation from this value and SendFlying skips the random spin.
        /// </summary>
        public bool no_rotation;
        /// <summary>
        /// Set per material in Create: 1 by default, 3 for hard or imp rock, 5 for all metal types.
        /// </summary>
        public float smashing_power;

        /// <summary>
        /// Multiplier on the unscaled coll_hull vertices, applied in AttachFixture and compounded
        /// by ReScale.
        /// </summary>
        public float scale;
        /// <summary>
        /// While stuck, damage drains this value; once it goes below zero, ApplyDamage makes the
        /// body dynamic and sends it flying.
        /// </summary>
        public float stuck_points;
        /// <summary>
        /// Spin range per point of damage when a stuck prop is released: the range is stuck_spin *
        /// damage.
        /// </summary>
        public float stuck_spin;
        public bool stuck;

        public float anim_rotation;
        /// <summary>
        /// Debris lifetime in seconds, set to 3-5 in Create and counted down in Update.
        /// </summary>
        public float timer;
        public ExplosionType exp_type;
        public PropType type;

        public Quad quad;
        public RenderGeometry geometry;
        /// <summary>
        /// Slot index of this prop in the manager; stored in the body's user data so collisions can
        /// be mapped back to the prop.
        /// </summary>
        public int prop_num;
        public bool debris;
        /// <summary>
        /// Set by Update on death or debris timeout and cleared by Destroy in the same Update call.
        /// </summary>
        public bool should_die;
        public string prop_name;
        /// <summary>
        /// Unscaled copy of the collision vertices, kept so ReScale can rebuild the shape at a new
        /// scale.
        /// </summary>
        public Vector2[] coll_hull;
        public SaveProperty save_property;
        public UnityEngine.Color color_smoke;
        /// <summary>
        /// Limits crush damage to one hit per frame; incremented in CollisionReaction and reset at
        /// the end of Update.
        /// </summary>
        public int crush_count;

        /// <summary>
        /// Linear velocity captured when a contact begins; CollisionReaction compares the
        /// post-solve velocity against it.
        /// </summary>
        private Microsoft.Xna.Framework.FVector2 pre_velocity;

        /// <summary>
        /// Hit flash strength up to 1.25, raised by ApplyDamage and decayed in Update at 4 per
        /// second.
        /// </summary>
        public float damage_flash;

        /// <summary>
        /// Builds an empty pool slot; the prop stays inactive (alive false) until Create fills it.
        /// </summary>
        public Prop(RGame g, int b_num)
        {
            game = g;
            prop_num = b_num;
            alive = false;
        }

        /// <summary>
        /// Rebuilds the mask from scratch so that flags which were cleared do not linger from an
        /// earlier encode.
        /// </summary>
        public void EncodeSaveProperty()
        {
            save_property = SaveProperty.NONE;
            save_property |= (invulnerable) ? SaveProperty.INVULNERABLE : 0;
            save_property |= (stationary) ? SaveProperty.STATIONARY : 0;
            save_property |= (stuck) ? SaveProperty.STUCK : 0;
        }

        /// <summary>
        /// Sets only the three bool fields and leaves the body untouched; the int overload below
        /// also applies them to the body.
        /// </summary>
        public void DecodeSaveProperty()
        {
            invulnerable = ((save_property & SaveProperty.INVULNERABLE) == SaveProperty.INVULNERABLE);
            stationary = ((save_property & SaveProperty.STATIONARY) == SaveProperty.STATIONARY);
            stuck = ((save_property & SaveProperty.STUCK) == SaveProperty.STUCK);
        }

        /// <summary>
        /// Writes to body.BodyType, so it must run after Create has built the body. stuck_points
        /// must already hold the saved value, because SetStuck is passed the current field.
        /// </summary>
        public void DecodeSaveProperty(int save_props)
        {
            save_property = (SaveProperty)save_props;
            DecodeSaveProperty();

            if (stuck)
            {
                SetStuck(stuck, stuck_points);
            }
            if (stationary)
            {
                SetStationary(stationary);
            }
        }

        /// <summary>
        /// Does nothing unless alive, so a second call has no effect. quick=true skips every effect
        /// and only frees the slot and the body.
        /// </summary>
        public void Destroy(bool quick=false)
        {
            if (alive)
            {
                if (!quick)
                {
                    if (!debris)
                    {
                        PropManager pm = game.prop_manager;
                        Vector2 pos;
                        // Debris count starts at size+1 and is then capped by how much debris
                        // already exists and by the device tier. Example: size 2.4 gives 3; with
                        // debris_count 5 the cap is 3 when ipowerful >= 2 (result 3) or 2
                        // otherwise (result 2).
                        int kpcount = (int)size + 1;

                        if (game.prop_manager.debris_count > 10)
                        {
                            kpcount = Mathf.Min(UnityManager.ipowerful < 2 ? 0 : 1, kpcount);
                        }
                        else if (game.prop_manager.debris_count > 7)
                        {
                            kpcount = Mathf.Min(UnityManager.ipowerful < 2 ? 1 : 2, kpcount);
                        }
                        else if (game.prop_manager.debris_count > 4)
                        {
                            kpcount = Mathf.Min(UnityManager.ipowerful < 2 ? 2 : 3, kpcount);
                        }
                        else
                        {
                            kpcount = Mathf.Min(UnityManager.ipowerful < 2 ? 3 : 4, kpcount);
                        }

                        for (int k = 0; k < kpcount; k++)
                        {
                            // Random direction with length 4.5-8.5. The spawn offset is that
                            // vector times 0.05*size, and the impulse is twice the vector plus
                            // half the parent's velocity, so pieces scatter outward while keeping
                            // some momentum.
                            pos = game.RandomUnitVector() * UnityEngine.Random.Range(4.5f, 8.5f);
                            // Cycles through three shared debris shapes with k % 3; the scale
                            // grows with parent size, from 0.1+0.05*size up to 0.15+0.1*size.
                            int pn = pm.CreateProp(position + pos * (0.05f * size), PropType.ROCK_DEBRIS,
                                pm.d_rock_rg[k % 3], pm.d_rock_q[k % 3], pm.d_rock_cv[k % 3], "",
                                UnityEngine.Random.Range(0.1f + (size * 0.05f), 0.15f + (size * 0.1f)));
                            pm.prop[pn].ApplySpin(UnityEngine.Random.Range(-10f, 10f));
                            pm.prop[pn].ApplyImpulse(pos * 2f + MathHelper.ToUVec(body.LinearVelocity) * 0.5f);
                        }
                        // The running total feeds the caps above, so fewer pieces spawn while much
                        // debris is alive.
                        game.prop_manager.debris_count += kpcount;

                        game.pm_main.RadialSmoke(7, position, 1 + (int)(size * 0.6f * RGame.p_explode), 0.15f, 0.22f, -0.010f, 0f, 0.0045f, size * 0.65f, size * 0.85f, 0.004f,
                            color_smoke, 0.90f, 0.75f, 0.95f);
                        game.pm_main.RadialSmoke(7, position, 2 + (int)(size * 1.0f * RGame.p_explode), 0.25f, 0.3f, -0.010f, 0f, 0.0045f, size * 0.45f, size * 0.65f, 0.004f,
                            color_smoke, 0.90f, 0.85f, 1.05f);
                        // Gem count comes from the body mass through MassToGems, which randomizes
                        // it.
                        game.AddGems(MassToGems(body.Mass), position, false, rock_gems);

                        game.mission_manager.m_destroy_rocks++;
                        game.achieve_manager.AchieveAdd(AID.ROCK_CRUSH);

                        // Cooldown gating keeps many rocks breaking at once from stacking the same
                        // cue.
                        if (game.audio.SoundFXCooldown(58, 0.4f))
                        {
                            game.audio.PlayCuePos(58, position, 0.3f - size * 0.1f, UnityEngine.Random.Range(0.8f, 1f));
                        }
                    }
                    else
                    {
                        //smoke burst.
                        game.pm_main.RadialSmoke(7, position, 1 + (int)(size * 0.5f * RGame.p_explode), 0.05f, 0.12f, -0.010f, 0f, 0.0035f, size * 0.65f, size * 0.85f, 0.006f,
                            color_smoke, 0.90f, 0.90f, 1.10f);
                        game.pm_main.RadialSmoke(7, position, 2 + (int)(size * 1.0f * RGame.p_explode), 0.1f, 0.15f, -0.010f, 0f, 0.0035f, size * 0.45f, size * 0.65f, 0.006f,
                            color_smoke, 0.90f, 1.00f, 1.30f);

                        if (game.audio.SoundFXCooldown(62, 0.4f))
                        {
                            game.audio.PlayCuePos(62, position, size * -0.1f, UnityEngine.Random.Range(0.3f, 0.5f));
                        }
                    }
                }

                // Runs for both quick and full destruction, so the slot can be reused by Create.
                alive = false;
                should_die = false;
                game.prop_manager.num_props--;

                // The body may be null here if the slot never ran SetInitialPhysics.
                if (body != null)
                {
                    game.world.RemoveBody(body);
                }
            }
        }

        /// <summary>
        /// Scales mass by a random 0.3-1.2 and then buckets it into 1-4 gems. Example: mass 80 with
        /// factor 0.5 gives 40, which falls under 60 and returns 2.
        /// </summary>
        public int MassToGems(float m)
        {
            m *= UnityEngine.Random.Range(0.3f, 1.2f);

            if (m < 30f)
            {
                return 1;
            }
            else if (m < 60f)
            {
                return 2;
            }
            else if (m < 120f)
            {
                return 3;
            }
            else
            {
                return 4;
            }
        }

        /// <summary>
        /// Slots are reused, so every per-prop field is reset here before the type switch overrides
        /// the material values. The order matters: stats first, then the body, then render data.
        /// </summary>
        public void Create(UnityEngine.Vector2 pos, PropType pt, RenderGeometry rg, Quad q, UnityEngine.Vector2[] coll_verts, string pn, float scl)
        {
            position = pos;
            type = pt;
            alive = true;
            should_die = false;
            invulnerable = false;
            prop_name = pn;
            rotation = 0f;
            anim_rotation = 0f;
            scale = scl;
            filter = game.level_filter;

            // The copy is kept in coll_hull for ReScale; an empty input only logs.
            if (coll_verts.Length > 0)
            {
                coll_hull = new Vector2[coll_verts.Length];
                for (int k = 0; k < coll_verts.Length; k++)
                {
                    coll_hull[k] = coll_verts[k];
                }
            }
            else
            {
                game.DebugLog("NO COLLISION FOR PROP!", false);
            }

            size = 1f;
            density = 1f;
            bounce = 0.8f;
            stationary = false;
            exp_push = 1f;
            impulse = Vector2.zero;
            hp_multiplier = 1f;
            hit_points = 100;
            debris = false;
            no_rotation = false;
            damage_die_delay = UnityEngine.Random.Range(0.07f, 0.12f);
            death_delay_mod = 0.1f;
            angular_damping = 0.1f;
            smashing_power = 1f;
            stuck_spin = 0.3f;
            damage_flash = 0f;

            max_impulse = 0f;
            max_impulse2 = 0f;
            debug_text1 = "";
            debug_text2 = "";
            debug_text3 = "";

            // Smoke color is chosen by dark mode and indexed by world_num.
            color_smoke = game.mode_dark ? game.C_smoke2[game.world_num] : game.C_smoke1[game.world_num];

            // Per-material stats. The debris flag is set inside each case before exp_push reads
            // it, so debris pieces get the weaker explosion push.
            switch (type)
            {
                case PropType.ROCK:
                case PropType.ROCK_DEBRIS:
                    bounce = 0.1f;
                    friction = 0.8f;
                    angular_damping = 0.5f;
                    density = (!debris && scale > 2f) ? 2f : 1f;
                    toss_push = 0.7f;
                    hp_multiplier = 1.0f;
                    if (type == PropType.ROCK_DEBRIS)
                    {
                        debris = true;
                    };
                    exp_push = (debris ? 0.3f : 1f);
                    break;
                case PropType.ROCK_IMP:
                case PropType.ROCK_HARD:
                    bounce = 0.02f;
                    friction = 0.7f;
                    angular_damping = 0.6f;
                    exp_push = 0.6f;
                    density = 1.5f;
                    smashing_power = 3f;
                    hp_multiplier = 1.5f;
                    toss_push = 0.6f;
                    if (type == PropType.ROCK_IMP)
                    {
                        invulnerable = true;
                    };
                    break;
                case PropType.WOOD:
                case PropType.WOOD_DEBRIS:
                    bounce = 0.15f;
                    friction = 0.8f;
                    angular_damping = 0.4f;
                    density = 0.5f;
                    hp_multiplier = 0.5f;
                    toss_push = 1.0f;
                    if (type == PropType.WOOD_DEBRIS)
                    {
                        debris = true;
                    };
                    exp_push = debris ? 0.5f : 1.5f;
                    break;
                case PropType.METAL_IMP:
                case PropType.METAL_HARD:
                case PropType.METAL_DEBRIS:
                    bounce = 0.05f;
                    friction = 0.6f;
                    angular_damping = 0.65f;
                    density = 2f;
                    smashing_power = 5f;
                    hp_multiplier = 2f;
                    toss_push = 0.8f;
                    if (type == PropType.METAL_DEBRIS)
                    {
                        debris = true;
                    };
                    if (type == PropType.METAL_IMP)
                    {
                        invulnerable = true;
                    };
                    exp_push = debris ? 0.2f : 0.6f;
                    break;
            }

            // Debris gets a much tougher random hp (1.5x-10.5x), a lighter density (0.3x) and a
            // 3-5 second lifetime.
            if (debris)
            {
                hp_multiplier *= UnityEngine.Random.Range(1.5f, 10.5f);
                density *= 0.3f;
                timer = UnityEngine.Random.Range(3f, 5f);
            }

            // Must follow the stat setup, because the body reads bounce, friction and density, and
            // size and hit_points are derived from the resulting mass.
            SetInitialPhysics(coll_hull);

            // A set quad takes precedence and clears geometry; otherwise the RenderGeometry is
            // used and quad is null.
            if ((q != null) && q.set)
            {
                geometry = null;
                quad = q;
                SetQuadColor();
            }
            else
            {
                quad = null;
                geometry = rg;
            }
        }

        /// <summary>
        /// Metal types get metal_default and every other type gets rock_default; quad must be
        /// non-null.
        /// </summary>
        public void SetQuadColor()
        {
            switch (type)
            {
                case PropType.METAL_IMP:
                case PropType.METAL_HARD:
                case PropType.METAL_DEBRIS:
                    quad.color = metal_default;
                    break;
                default:
                    quad.color = rock_default;
                    break;
            }
        }

        /// <summary>
        /// The fixture is attached before mass is read. Mass is density times polygon area, so size
        /// is half the square root of the area. Example: area 4 gives size 1; with density 1 and
        /// hp_multiplier 1, mass 4 gives hit_points sqrt(4)*1*5 = 10.
        /// </summary>
        public void SetInitialPhysics(Vector2[] coll_verts)
        {
            body = BodyFactory.CreateBody(game.world, MathHelper.ToFVec(position));

            if (no_rotation)
            {
                body.FixedRotation = true;
            }

            AttachFixture(coll_verts);

            // Disables continuous collision detection between this fixture and every category.
            fixture.IgnoreCCDWith = FarseerPhysics.Dynamics.Category.All;

            body.BodyType = (stationary) ? FarseerPhysics.Dynamics.BodyType.Static : FarseerPhysics.Dynamics.BodyType.Dynamic;
            body.Restitution = bounce;
            body.Friction = friction;
            body.AngularDamping = angular_damping;
            // Non-debris bodies take the stored rotation; debris bodies keep the body's default
            // rotation.
            if (!debris)
            {
                body.Rotation = rotation;
            }
            PhysicsUserData pud = new PhysicsUserData();
            // Tags the body as a PROP with this slot index; other bodies' handlers read the tag,
            // and GetSmashFromPUD reads it in CollisionReaction.
            pud.Set((int)PhysObjType.PROP, prop_num);
            body.UserData = pud;
            size = 0.5f * Mathf.Sqrt(body.Mass / density);
            hit_points = Mathf.Sqrt(body.Mass) * hp_multiplier * 5f;
        }
        
        /// <summary>
        /// Vertices are added in reverse order and multiplied by scale; ReScale writes them back in
        /// the same reversed order.
        /// </summary>
        public void AttachFixture(UnityEngine.Vector2[] coll_verts)
        {
            FarseerPhysics.Common.Vertices v = new FarseerPhysics.Common.Vertices();
            for (int k = coll_verts.Length - 1; k >= 0; k--)
            {
                v.Add(MathHelper.ToFVec(coll_verts[k] * scale));
            }

            fixture = FixtureFactory.AttachPolygon(v, density, body);

            // Debris sits in Cat4 and collides with every category except Cat3 and Cat7; other
            // props sit in Cat1 and collide with every category except Cat7.
            if (debris)
            {
                fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat4;
                fixture.CollidesWith = (FarseerPhysics.Dynamics.Category.Cat1 | FarseerPhysics.Dynamics.Category.Cat2
                                      | FarseerPhysics.Dynamics.Category.Cat4 | FarseerPhysics.Dynamics.Category.Cat5
                                      | FarseerPhysics.Dynamics.Category.Cat6 | FarseerPhysics.Dynamics.Category.Cat8
                                      | FarseerPhysics.Dynamics.Category.Cat9 | FarseerPhysics.Dynamics.Category.Cat10
                                      | FarseerPhysics.Dynamics.Category.Cat11 | FarseerPhysics.Dynamics.Category.Cat12
                                      | FarseerPhysics.Dynamics.Category.Cat13 | FarseerPhysics.Dynamics.Category.Cat14
                                      | FarseerPhysics.Dynamics.Category.Cat15 | FarseerPhysics.Dynamics.Category.Cat16
                                      | FarseerPhysics.Dynamics.Category.Cat17 | FarseerPhysics.Dynamics.Category.Cat18
                                      | FarseerPhysics.Dynamics.Category.Cat19 | FarseerPhysics.Dynamics.Category.Cat20
                                      | FarseerPhysics.Dynamics.Category.Cat21 | FarseerPhysics.Dynamics.Category.Cat22
                                      | FarseerPhysics.Dynamics.Category.Cat23 | FarseerPhysics.Dynamics.Category.Cat24
                                      | FarseerPhysics.Dynamics.Category.Cat25 | FarseerPhysics.Dynamics.Category.Cat26
                                      | FarseerPhysics.Dynamics.Category.Cat27 | FarseerPhysics.Dynamics.Category.Cat28
                                      | FarseerPhysics.Dynamics.Category.Cat29 | FarseerPhysics.Dynamics.Category.Cat30
                                      | FarseerPhysics.Dynamics.Category.Cat31);
            }
            else
            {
                fixture.CollisionCategories = FarseerPhysics.Dynamics.Category.Cat1;
                fixture.CollidesWith = (FarseerPhysics.Dynamics.Category.Cat1 | FarseerPhysics.Dynamics.Category.Cat2
                                          | FarseerPhysics.Dynamics.Category.Cat3 | FarseerPhysics.Dynamics.Category.Cat4
                                          | FarseerPhysics.Dynamics.Category.Cat5 | FarseerPhysics.Dynamics.Category.Cat6
                                          | FarseerPhysics.Dynamics.Category.Cat8 | FarseerPhysics.Dynamics.Category.Cat9
                                          | FarseerPhysics.Dynamics.Category.Cat10 | FarseerPhysics.Dynamics.Category.Cat11
                                          | FarseerPhysics.Dynamics.Category.Cat12 | FarseerPhysics.Dynamics.Category.Cat13
                                          | FarseerPhysics.Dynamics.Category.Cat14 | FarseerPhysics.Dynamics.Category.Cat15
                                          | FarseerPhysics.Dynamics.Category.Cat16 | FarseerPhysics.Dynamics.Category.Cat17
                                          | FarseerPhysics.Dynamics.Category.Cat18 | FarseerPhysics.Dynamics.Category.Cat19
                                          | FarseerPhysics.Dynamics.Category.Cat20 | FarseerPhysics.Dynamics.Category.Cat21
                                          | FarseerPhysics.Dynamics.Category.Cat22 | FarseerPhysics.Dynamics.Category.Cat23
                                          | FarseerPhysics.Dynamics.Category.Cat24 | FarseerPhysics.Dynamics.Category.Cat25
                                          | FarseerPhysics.Dynamics.Category.Cat26 | FarseerPhysics.Dynamics.Category.Cat27
                                          | FarseerPhysics.Dynamics.Category.Cat28 | FarseerPhysics.Dynamics.Category.Cat29
                                          | FarseerPhysics.Dynamics.Category.Cat30 | FarseerPhysics.Dynamics.Category.Cat31);
            }

            // The OnCollision handler records the velocity before the solve, and the
            // AfterCollision handler computes damage from the result.
            fixture.AfterCollision += new AfterCollisionEventHandler(CollisionReaction);
            fixture.OnCollision += new OnCollisionEventHandler(CollisionPreReaction);
        }
        
        /// <summary>
        /// Compounds the scale, so ReScale(2) twice gives 4x. The existing polygon vertices are
        /// rewritten in place from coll_hull, which assumes the shape still has coll_hull.Length
        /// vertices.
        /// </summary>
        public void ReScale(float scl)
        {
            scale *= scl;
            FarseerPhysics.Collision.Shapes.PolygonShape psh = ((FarseerPhysics.Collision.Shapes.PolygonShape)fixture.Shape);
            int l = coll_hull.Length;
            for (int k = 0; k < l; k++)
            {
                psh.Vertices[k] = MathHelper.ToFVec(coll_hull[l - k - 1] * scale);
            }
        }

        /// <summary>
        /// A stuck prop becomes a static body. SetStationary writes the same BodyType, so the last
        /// call decides.
        /// </summary>
        public void SetStuck(bool stk, float stk_pts)
        {
            stuck = stk;
            stuck_points = stk_pts;
            body.BodyType = (stuck) ? FarseerPhysics.Dynamics.BodyType.Static : FarseerPhysics.Dynamics.BodyType.Dynamic;
        }

        public void SetStationary(bool stt)
        {
            stationary = stt;
            body.BodyType = (stationary) ? FarseerPhysics.Dynamics.BodyType.Static : FarseerPhysics.Dynamics.BodyType.Dynamic;
        }

        /// <summary>
        /// The body can be null before SetInitialPhysics; in that case only the stored rotation
        /// changes, and SetInitialPhysics applies it for non-debris props.
        /// </summary>
        public void OffsetRotation(float rot)
        {
            rotation += rot;
            if (body != null)
            {
                body.Rotation = rotation;
            }
        }

        public void SetRotation(float rot)
        {
            rotation = rot;
            if (body != null)
            {
                body.Rotation = rotation;
            }
        }

        /// <summary>
        /// Reads body state directly, so it must only run on props whose body exists.
        /// </summary>
        public void Update()
        {
            position = MathHelper.ToUVec(body.Position);
            rotation = body.Rotation;

            // At 4 per second, a full 1.25 flash fades in about 0.31 seconds.
            damage_flash = Mathf.Max(0f, damage_flash - RGame.FRAMETIME_ACTUAL * 4);

            // Once hit points are negative, the death delay counts down; when it reaches zero the
            // prop is marked to die.
            if (hit_points < 0f)
            {
                damage_die_delay -= RGame.FRAMETIME_ACTUAL;
                if (damage_die_delay <= 0)
                {
                    should_die = true;
                }
            }

            if (debris)
            {
                timer -= RGame.FRAMETIME_ACTUAL;
                if (timer <= 0f)
                {
                    should_die = true;
                }
            }

            // Destruction happens in the same frame that should_die is set.
            if (should_die)
            {
                Destroy();
            }

            debug_fade = Mathf.Max(0f, debug_fade - RGame.FRAMETIME_ACTUAL * 2f);


            // Resetting once per frame allows at most one crush damage per frame.
            crush_count = 0;
        }

        /// <summary>
        /// Returning true keeps the contact enabled.
        /// </summary>
        public bool CollisionPreReaction(Fixture f1, Fixture f2, Contact contact)
        {
            pre_velocity = body.LinearVelocity;

            return true;
        }

        /// <summary>
        /// Measures hit strength two ways and takes the larger: the largest normal impulse times
        /// InvMass and the smash factor (a velocity change), and the actual velocity change since
        /// CollisionPreReaction.
        /// </summary>
        public void CollisionReaction(Fixture f1, Fixture f2, Contact contact)
        {
            debug_fade = 1f;

            float m1 = f1.Body.Mass;
            float m2 = f2.Body.Mass;

            max_impulse = 0f;

            for (int k = contact.Manifold.PointCount, j = 0; j < k; j++)
            {
                max_impulse = Mathf.Max(max_impulse, Mathf.Abs(contact.Manifold.Points[j].NormalImpulse));
            }

            float smsh = 1f;
            if (f2.Body.UserData != null)
            {
                PhysicsUserData pud = (PhysicsUserData)f2.Body.UserData;

                smsh = game.GetSmashFromPUD(pud);

                // For robot hits with relative speed above 5, the smash factor is multiplied by
                // speed*0.2. Example: relative speed 10 doubles it.
                if (pud.obj_type == (int)PhysObjType.ROBOT) //if hit by robot, adjust smash by velocity of contact.
                {
                    Microsoft.Xna.Framework.FVector2 d_vel = body.LinearVelocity - f2.Body.LinearVelocity;
                    float dv_len = d_vel.Length();
                    if (dv_len > 5f)
                    {
                        smsh *= dv_len * 0.2f;
                        if (type == PropType.METAL_IMP && game.audio.SoundFXCooldown(78, 0.5f))
                        {
                            game.audio.PlayCuePos(78, position, 0.1f - size * 0.03f, Mathf.Clamp01(smsh*0.3f));
                        }
                    }
                }
            }

            max_impulse *= body.InvMass * smsh;
            
            Microsoft.Xna.Framework.FVector2 dif = body.LinearVelocity - pre_velocity;
            // Resetting makes a later AfterCollision in the same step measure from this velocity
            // rather than counting the change twice.
            pre_velocity = body.LinearVelocity;
            max_impulse2 = dif.Length();

            float mx = Mathf.Max(max_impulse, max_impulse2);

            if (debris)
            {
                mx *= 0.75f;
            }

            // Invulnerable metal plays cue 79 for hits above 15 and cue 81 for hits from 5 to 15,
            // with volume growing with strength.
            if (type == PropType.METAL_IMP && mx > 5f && game.audio.SoundFXCooldown(79, 0.3f))
            {
                if (mx > 15f)
                {
                    game.audio.PlayCuePos(79, position, -size * 0.03f, Mathf.Clamp01(mx * 0.03f));
                }
                else
                {
                    game.audio.PlayCuePos(81, position, -size * 0.03f, Mathf.Clamp01(mx * 0.04f));
                }
            }

            // Damage is (mx - 10) * 0.5 and the push follows the velocity change. Example: mx 25
            // gives 7.5 damage; the threshold of 15 means a crush deals at least 2.5.
            if (mx > 15f && crush_count < 1)
            {
                float dif2 = mx - 10f;
                dif2 *= 0.5f;
                // Skipping ApplyDamage for invulnerable props also keeps crushes from draining
                // stuck_points.
                if (!invulnerable)
                {
                    ApplyDamage(dif2, 0f, MathHelper.ToUVec(dif));
                }

                crush_count++;
            }
            else if (crush_count < 1)
            {
            }
        }

        /// <summary>
        /// Stops spin, locks rotation, and wraps the angle into about -pi to pi. C# % keeps the
        /// sign of the dividend, so negative angles go through the loop. Example: -4 becomes 2.283,
        /// and 7 becomes 0.717.
        /// </summary>
        public void StopRotating()
        {
            body.AngularVelocity = 0f;
            body.FixedRotation = true;

            float rt = body.Rotation % MathHelper.TwoPi;

            if (rt > MathHelper.Pi)
            {
                rt -= MathHelper.TwoPi;
            }
            else
            {
                for (; rt < -MathHelper.Pi; rt += MathHelper.TwoPi) ;
            }

            body.Rotation = rt;

            body.Friction = friction_standing;
        }
        /// <summary>
        /// UnReset first restores rotation freedom and friction. The impulse is push times mass, so
        /// push acts as a direct velocity change whatever the mass.
        /// </summary>
        public void SendFlying(UnityEngine.Vector2 push, float rotation_range)
        {
            UnReset();
            if (!no_rotation)
            {
                body.AngularVelocity = UnityEngine.Random.Range(-rotation_range, rotation_range);
            }
            else
            {
            }
            body.ApplyLinearImpulse(MathHelper.ToFVec(push * body.Mass));
        }

        public void UnReset()
        {
            body.FixedRotation = no_rotation;

            body.Friction = friction;
        }

        /// <summary>
        /// Sets both the body and the cached field, so position is correct before the next Update.
        /// </summary>
        public void SetPosition(UnityEngine.Vector2 pos)
        {
            body.Position = MathHelper.ToFVec(pos);
            position = pos;
        }

        /// <summary>
        /// Hit points are only reduced while they are non-negative, so later hits on a dying prop
        /// do nothing. A delay of 0, as crushes pass, drops the death delay to 0, so the prop dies
        /// on the next Update.
        /// </summary>
        public void ApplyDamage(float damage, float delay, UnityEngine.Vector2 push)
        {
            if (!invulnerable)
            {
                if (hit_points >= 0f)
                {
                    hit_points -= damage;

                    // The flash never drops because of a hit: it becomes damage*0.1 if that is
                    // higher, capped at 1.25. Example: damage 5 raises a 0.2 flash to 0.5.
                    damage_flash = Mathf.Clamp(damage * 0.1f, damage_flash, 1.25f);

                    if (hit_points < 0f)
                    {
                        damage_die_delay = Mathf.Min(damage_die_delay, delay * death_delay_mod);
                    }
                }
            }
            else if (type == PropType.METAL_IMP && damage > 10f && game.audio.SoundFXCooldown(78, 0.5f))
            {
                game.audio.PlayCuePos(78, position, 0.1f - size * 0.03f, Mathf.Clamp01(damage * 0.02f));
            }

            // Runs even for invulnerable props, so direct damage can still knock them loose.
            if (stuck && stuck_points >= 0f)
            {
                stuck_points -= damage;
                if (stuck_points < 0f)
                {
                    body.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
                    SendFlying(push, stuck_spin * damage);
                }
            }
        }
    }
}
