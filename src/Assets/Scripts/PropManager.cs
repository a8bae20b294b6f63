using UnityEngine;
using System.Xml.Serialization;
using System.IO;

namespace Ralvelia
{
    public class PropManager
    {
        //Properties
        public static int MAX_PROPS = 100;
        public int num_props = 0;
        public int next_prop = 0;
        public Prop[] prop;
        public RGame game;
        public int debris_count = 0;
        public string prop_name = string.Empty;

        public const int DEBRIS_VARIANTS = 3;
        public const float ENERGY_TOL = 1;

        //Debris library
        public string[] d_rock_names = new string[] { "quad_rock1", "quad_rock3", "quad_rock6" };
        public RenderGeometry[] d_rock_rg = new RenderGeometry[DEBRIS_VARIANTS];
        public Quad[] d_rock_q = new Quad[DEBRIS_VARIANTS];
        public Vector2[][] d_rock_cv = new Vector2[DEBRIS_VARIANTS][];
        
        //Loading
        public Quad temp_quad;
        public RenderGeometry temp_geom;
        public Vector2[] temp_coll;
        public PropType temp_type;
        
        public PropManager(RGame g)
        {
            game = g;
            prop = new Prop[MAX_PROPS];
            for(int i = 0; i < MAX_PROPS; i++)
                prop[i] = new Prop(game, i);
        }

        public void UpdateCount()
        {
            num_props = 0;
            for(int i=0;i<MAX_PROPS;i++)
                if(prop[i].alive==true)
                    num_props++;
        }

        //Actions
        public void DestroyAll()
        {
            for(int i=0;i<MAX_PROPS;i++)
                if(prop[i].alive==true)
                    prop[i].Destroy(true);
            num_props = 0;
        }
        public int CreateProp(Vector2 pos, PropType pt, RenderGeometry rg, Quad q, Vector2[] cv, string prop_name, float scl = 1)
        {
            if (num_props < MAX_PROPS - 1)
            {
                prop[next_prop].Create(pos, pt, rg, q, cv, prop_name, scl);
                num_props++;
                int tmp = next_prop;
                FindNextProp();
                return tmp;
            }
            return -1;
        }
        public void FindNextProp()
        {
            if (num_props < MAX_PROPS)
            {
                for (int i = 0; i < MAX_PROPS; i++)
                {
                    if (prop[i].alive == false)
                    {
                        next_prop = i;
                        return;
                    }
                }
            }
            else
                next_prop = -1;
        }

        public void Update()
        {
            debris_count = 0;
            for (int i = 0; i < MAX_PROPS; i++)
            {
                if (prop[i].alive == true)
                {
                    prop[i].Update();
                    if (prop[i].debris == true)
                        debris_count++;
                }
            }
        }

        public void ModifyGeneral(int i, Vector2 offset, float rot, float scl = 1f)
        {
            if (i > -1 && prop[i].alive == true)
            {
                if(offset!=Vector2.zero)
                    prop[i].SetPosition(prop[i].position + offset);
                if (rot != 0)
                    prop[i].OffsetRotation(rot);
                if (scl != 1)
                    prop[i].ReScale(scl);
            }
        }

        public void ToggleStuck(int i)
        {
            if (i > -1 && prop[i].alive == true)
            {
                prop[i].SetStuck(!prop[i].stuck,prop[i].stuck_points);
                prop[i].stationary = false;
            }
        }
        public void ModifyStuckPoints(int i, float amount)
        {
            if (i > -1 && prop[i].alive == true && prop[i].stuck == true)
            {
                prop[i].stuck_points += amount;
            }
        }

        public void ModifyAnimRotation(int i, float amount)
        {
            if (i > -1 && prop[i].alive == true)
            {
                prop[i].anim_rotation += amount;
                prop[i].body.AngularDamping = 1;
            }
        }
        public void ResetAnimRotation(int i)
        {
            if (i > -1 && prop[i].alive == true)
                {
                prop[i].anim_rotation = 0;
                prop[i].body.AngularDamping = prop[i].angular_damping;
            }
        }

        public void TogglePlatform(int i)
        {
            if (i > -1 && prop[i].alive == true)
            {
                prop[i].SetStationary(!prop[i].stationary);
                prop[i].invulnerable = prop[i].stationary;
                prop[i].stuck = false;
            }
        }

        public int Duplicate(int num, Vector2 pos)
        {
            if (num > -1)
            {
                Prop old = prop[num];
                int new_num = CreateProp(pos,old.type,old.geometry,old.quad,old.coll_hull,old.prop_name,old.scale);
                if (new_num < 0)
                    return new_num;
                prop[new_num].SetRotation(old.rotation);
                prop[new_num].stuck_points = old.stuck_points;
                prop[new_num].anim_rotation = old.anim_rotation;
                if(old.anim_rotation!=0)
                    prop[new_num].body.AngularDamping = 1;
                return new_num;
            }
            return num;
        }

        public void DeleteClosest(Vector2 pos)
        {
            int i = ClosestProp(pos, 5);
            if (i > -1)
                prop[i].Destroy(true);

        }
        public int ClosestProp(Vector2 pos, float range)
        {
            int closest_prop = -1;

            float closest_dist = range * range;
            float dist_temp;
            Prop p;
            Vector2 temp;

            for (int i = 0; i < MAX_PROPS; i++)
            {
                p = prop[i];
                if (p.alive == true)
                {
                    temp = p.position - pos;
                    dist_temp = temp.sqrMagnitude;
                    if (dist_temp < closest_dist)
                    {
                        closest_prop = i;
                        closest_dist = dist_temp;
                    }
                }
            }
            return closest_prop;
        }
        public void Explosion(Vector2 pos, float range, float force, float over, float damage=0)
        {
            Prop p;
            Vector2 v;
            float vmag,vmult,push;
            float range_sq = range*range;

            for (int i = 0; i < MAX_PROPS; i++)
                {
                p = prop[i];
                if (p.alive == true)
                    {
                    v = p.position - pos;
                    vmag = v.sqrMagnitude;
                    if(vmag<range_sq && p.stationary==false)
                        {
                        vmag = Mathf.Sqrt(vmag);
                        vmult = (range - vmag)/range;
                        push = vmult*force*p.exp_push;

                        vmag = Mathf.Max(1,vmag);
                        v.x = v.x / vmag * push;
                        v.y = v.y / vmag * push;
                        
                        p.body.LinearVelocity *= (1 - over*vmult);
                        p.SendFlying(v, 0.1f*push);

                        if (damage > 0)
                            p.ApplyDamage(vmult * vmult * damage,vmult*vmult,v);
                        }
                    }
                }
        }

        public bool SomethingIsDying()
        {
            for (int i = 0; i < MAX_PROPS; i++)
                if (prop[i].alive && prop[i].hit_points<0)
                    return true;
            return false;
        }

        public bool NoRocks()
        {
            for (int i = 0; i < MAX_PROPS; i++)
                if (prop[i].alive && prop[i].debris==false)
                    return false;
            return true;
        }

        //Load
        public void LoadPropDialog()
        {
#if UNITY_EDITOR
            string file_name = UnityEditor.EditorUtility.OpenFilePanel("Load prop", LevelFG.PROP_DIR, "bytes");
            if (file_name.Length > 0)
            {
                game.obj_selected = AddPropFromFile(Path.GetFileNameWithoutExtension(file_name), game.camera.screen_center, 1f, 0f, 0f, 0f, 0);
            }
#endif
        }

        public bool LoadProp(string short_file_name, RenderGeometry tmp_geom, Quad tmp_quad)
        {
            TextAsset t = (TextAsset)Resources.Load("Props" + RGame.DIR_SEP + short_file_name, typeof(TextAsset));
            if (t != null)
            {
            }
            else
            {
                game.DebugLog("PROP FILE NOT FOUND " + short_file_name, false);
                return false;
            }

            Stream f = new MemoryStream(t.bytes);
            BinaryReader r = new BinaryReader(f);

            return LoadGeometry(r, tmp_geom, tmp_quad);
        }
        
        public bool LoadGeometry(BinaryReader r, RenderGeometry rg, Quad q)
        {
            int num_coll;
            int file_check=r.ReadInt32();
            if(file_check==4223)
                {
                game.LoadQuad(r, q);
                num_coll = r.ReadInt32();
                temp_coll = new Vector2[num_coll];
                for (int i = 0; i < num_coll; i++)
                    {
                    temp_coll[i].x = r.ReadSingle();
                    temp_coll[i].y = r.ReadSingle();
                    }

                if(file_check==4223)
                    {
                    temp_type = (PropType)r.ReadInt32();
                    }

                r.Close();
                return true;
                }
            else if(file_check==2223)
                {
                game.LoadRenderGeometry(r, rg);

                rg.ResetUVs();
                num_coll = r.ReadInt32();
                temp_coll = new Vector2[num_coll];
                for (int i = 0; i < num_coll; i++)
                {
                    temp_coll[i].x = r.ReadSingle();
                    temp_coll[i].y = r.ReadSingle();
                }

                if (file_check == 2223)
                {
                    temp_type = (PropType)r.ReadInt32();
                }

                r.Close();
                return true;
                }
            else
                {
                r.Close();
                return false;
                }

        }

        public int AddPropFromFile(string name, Vector2 pos, float scl, float rot, float stk_pts, float anim_rot, int save_props)
        {
            temp_geom = new RenderGeometry(game);
            temp_quad = new Quad();
            if (LoadProp(name, temp_geom, temp_quad))
            {
                int i = CreateProp(pos, temp_type, temp_geom, temp_quad, temp_coll, name, scl);
                if (i < 0)
                    return -1;
                prop[i].SetRotation(rot);
                prop[i].DecodeSaveProperty(save_props);
                prop[i].stuck_points = stk_pts;
                prop[i].anim_rotation = anim_rot;
                if (anim_rot != 0)
                    prop[i].body.AngularDamping = 1;
                return i;
            }
            return -1;
        }

        public void LoadDebrisGeometry()
        {
            for (int i = 0; i < DEBRIS_VARIANTS; i++)
            {
                d_rock_rg[i] = new RenderGeometry(game);
                d_rock_q[i] = new Quad();

                LoadProp(d_rock_names[i], d_rock_rg[i], d_rock_q[i]);
                if (temp_coll.Length > 2)
                {
                    d_rock_cv[i] = new Vector2[temp_coll.Length];
                    for (int j = 0; j < temp_coll.Length; j++)
                        d_rock_cv[i][j] = temp_coll[j];
                }
                else
                    game.DebugLog("DEBRIS PROP HAD NO COLLISION", false);
            }
        }

        public void KillMomentumAll()
        {
            for (int i = 0; i < MAX_PROPS; i++)
                if (prop[i].alive)
                    prop[i].KillMomentum();
        }

        public bool SomethingHeavyMoving()
        {
            for (int i = 0; i < MAX_PROPS; i++)
                if (prop[i].alive && prop[i].debris==false)
                {
                    if (prop[i].body.LinearVelocity.Length() * prop[i].body.Mass > ENERGY_TOL)
                        return true;
                }
            return false;
        }

        public void OffsetAll(Vector2 v)
        {
            for (int i = 0; i < MAX_PROPS; i++)
                if (prop[i].alive)
                    prop[i].SetPosition(prop[i].position+v);
        }
    }
}
