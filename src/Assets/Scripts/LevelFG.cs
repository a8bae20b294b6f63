using UnityEngine;
using System.IO;

namespace Ralvelia
{
public class LevelFG
{
	public const int MAX_DECORATORS	= 20;
	
	public const int NUM_LAYERS = 2;
	
	public RenderGeometry bg_geometry;
	public int bg_num_decs;
	public int bg_next_dec;
	public Decorator[] bg_dec;
	
	public RenderGeometry fg_geometry;
	public int fg_num_decs;
	public int fg_next_dec;
	public Decorator[] fg_dec;
	
	public FloaterType floater;
	
	public RGame game;
	
	public const int QUAD_TAG = 4223;
	public const int PROP_TAG = 2223;
	
	public const int FG_TAG = 2226;
	public const int FG_VERSION = 4;
	public string fg_editor_name = "level_default";
	
	public LevelFG(RGame g)
	{
		game = g;
		
		bg_geometry = new RenderGeometry(game);
		fg_geometry = new RenderGeometry(game);
		
		fg_dec = new Decorator[MAX_DECORATORS];
		bg_dec = new Decorator[MAX_DECORATORS];
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			fg_dec[i] = new Decorator();
			bg_dec[i] = new Decorator();
		}
		
		InitLevel();
	}
	
	public static string PROP_DIR = Application.dataPath+"/Resources/Props/";
	public static string FG_DIR = Application.dataPath+"/Resources/Levels/";
	
	public void InitLevel()
	{
		bg_geometry.InitGeometry();
		fg_geometry.InitGeometry();
		fg_num_decs = 0;
		bg_num_decs = 0;
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			fg_dec[i].InitDecorator();
			bg_dec[i].InitDecorator();
		}
	}
	
	public void DeleteDecorator(bool fg, int dec_num)
	{
		if (fg) fg_dec[dec_num].alive = false;
		else bg_dec[dec_num].alive = false;
		
		game.obj_selected = -1;
	}

	public void AddDecorator(bool fg, Vector2 pos, Vector2 scl, float rot, string tex_name, int tex_index)
	{
		Decorator d = fg ? fg_dec[fg_next_dec] : bg_dec[bg_next_dec];
		
		d.tex_name = tex_name;
		d.tex_index = tex_index;
		d.pos = pos;
		d.scl = scl;
		d.rot = rot;
		d.alive = true;

		if (game.game_state == GameState.GS_EDITOR_LEVEL)
		{
			game.obj_selected = fg ? fg_next_dec : bg_next_dec;
		}
		
		if (fg)
		{
			++fg_num_decs;
			fg_next_dec = NextFGDec();
		}
		else
		{
			++bg_num_decs;
			bg_next_dec = NextBGDec();
		}
	}
	
	public int NextFGDec()
	{
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			if (!fg_dec[i].alive) return i;
		}
		
		return 0;
	}
	
	public int NextBGDec()
	{
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			if (!bg_dec[i].alive) return i;
		}
		
		return 0;
	}
	
	public void DecoratorTextureNext(bool fg, int dec_num, bool next=true)
	{
		if (fg)
		{
			int tex = fg_dec[dec_num].tex_index;
			tex = (tex + RGame.DEC_TEXTURES + (next ? 1 : -1)) % RGame.DEC_TEXTURES;
			fg_dec[dec_num].tex_index = tex;
		}
		else
		{
			int tex = bg_dec[dec_num].tex_index;
			tex = (tex + RGame.DEC_TEXTURES + (next ? 1 : -1)) % RGame.DEC_TEXTURES;
			bg_dec[dec_num].tex_index = tex;
		}
	}
	
	public void NextFloater()
	{
		floater = (FloaterType)(((int)floater+1)%7);
	}
	
	public void PrevFloater()
	{
		floater = (FloaterType)(((int)floater+7-1)%7);
	}
	
	public void ModifyDecorator(int dec_num, Vector2 offset, Vector2 scl, float rot)
	{
		if (dec_num > -1)
		{
			Decorator d = game.decorator_fg ? fg_dec[dec_num] : bg_dec[dec_num];
			
			if (offset != Vector2.zero)
			{
				d.pos += offset;
			}
			
			if (scl != Vector2.one)
			{
				d.scl.x *= scl.x;
				d.scl.y *= scl.y;
			}
			
			if (rot != 0.0f)
			{
				d.rot += rot;
			}
		}
	}
	
	public void ResetDecorator(bool fg, int dec_num)
	{
		if (dec_num > -1)
		{
			Decorator d = fg ? fg_dec[dec_num] : bg_dec[dec_num];
		
			d.scl = Vector2.one;	
			d.rot = 0.0f;
		}	
	}
	
	public int ActualBGDecCount()
	{
		int count = 0;
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			if (bg_dec[i].alive) count += 1;
		}
		
		return count;
	}
	
	public int ActualFGDecCount()
	{
		int count = 0;
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			if (fg_dec[i].alive) count += 1;
		}
		
		return count;
	}

	public void FlipDecorator(bool fg, int dec_num)
	{
		if (dec_num > -1)
		{
			Decorator d = fg ? fg_dec[dec_num] : bg_dec[dec_num];
			
			d.flip = !d.flip;
		}	
	}
	
	public void SelectDecorator(Vector2 position)
	{
		
		float closest1 = 999999.0f;
		int bg_closest = -1;
		float dist;
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			if (!bg_dec[i].alive) continue;
			dist = (bg_dec[i].pos - position).sqrMagnitude;
			
			if (dist < closest1)
			{
				closest1 = dist;
				bg_closest = i;
			}
		}
		
		
		float closest2 = 999999.0f;
		int fg_closest = -1;
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			if (!fg_dec[i].alive) continue;
			dist = (fg_dec[i].pos - position).sqrMagnitude;
			
			if (dist < closest2)
			{
				closest2 = dist;
				fg_closest = i;
			}
		}
		
		if (closest1 < closest2)
		{	
			game.decorator_fg = false;
			game.obj_selected = bg_closest;
		}
		else
		{
			game.decorator_fg = true;
			game.obj_selected = fg_closest;
		}
	}
	
	public void DuplicateDecorator(bool fg, int num, Vector2 pos)
	{
		if (num > -1)
		{
			Decorator d = fg ? fg_dec[num] : bg_dec[num];
			
			AddDecorator(fg, pos, d.scl, d.rot, d.tex_name, d.tex_index);
		}	
	}
	
	public void DeleteDecorator(bool fg)
	{
	}

	
	
	public void ExportFGDialog(bool fg)
	{
#if UNITY_EDITOR
		string file_name = UnityEditor.EditorUtility.SaveFilePanel("Export level geometry", PROP_DIR, fg_editor_name, "bytes");
		if (file_name.Length > 0)
		{
			ExportFG(file_name, fg);
		}
#endif
	}
	
	public void ExportFG(string file_name, bool fg)
	{
		BinaryWriter writer = new BinaryWriter(File.Open(file_name, FileMode.OpenOrCreate));
	
		game.g_editor.ExportRenderGeometry(writer, fg ? fg_geometry : bg_geometry);
		
		// there are no decorators to save in geometry mode
		writer.Write(false);
		
		writer.Close();
		
	}
	
	public void SaveFGDialog()
	{
#if UNITY_EDITOR
		string file_name = UnityEditor.EditorUtility.SaveFilePanel("Save level", FG_DIR, fg_editor_name, "bytes");
		if (file_name.Length > 0)
		{
			fg_editor_name = Path.GetFileNameWithoutExtension(file_name);
			SaveFG(file_name);
		}
#endif
	}
	
	
	public void SaveFG(string file_name)
	{
		BinaryWriter writer = new BinaryWriter(File.Open(file_name, FileMode.OpenOrCreate));
		
		writer.Write (FG_TAG);
		writer.Write(FG_VERSION);
		
		
		writer.Write(bg_geometry.tex_name);
		game.SaveRenderGeometry(writer, bg_geometry);
		
		writer.Write(fg_geometry.tex_name);
		game.SaveRenderGeometry(writer, fg_geometry);
		
		// save decorators
		writer.Write(ActualBGDecCount());
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			if (bg_dec[i].alive)
			{
				writer.Write(bg_dec[i].tex_name);
				writer.Write(bg_dec[i].tex_index);
				writer.Write(bg_dec[i].pos.x);
				writer.Write(bg_dec[i].pos.y);
				writer.Write(bg_dec[i].scl.x);
				writer.Write(bg_dec[i].scl.y);
				writer.Write(bg_dec[i].rot);
				writer.Write(bg_dec[i].flip);
			}
		}
		
		writer.Write(ActualFGDecCount());
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			if (fg_dec[i].alive)
			{
				writer.Write(fg_dec[i].tex_name);
				writer.Write(fg_dec[i].tex_index);
				writer.Write(fg_dec[i].pos.x);
				writer.Write(fg_dec[i].pos.y);
				writer.Write(fg_dec[i].scl.x);
				writer.Write(fg_dec[i].scl.y);
				writer.Write(fg_dec[i].rot);
				writer.Write(fg_dec[i].flip);
			}
		}
		
		
		// save props
		PropManager p = game.prop_manager;
		p.UpdateCount();
		
		writer.Write(p.num_props);
		
		for (int i = 0; i < PropManager.MAX_PROPS; ++i)
		{
			if (p.prop[i].alive)
			{
				writer.Write(p.prop[i].prop_name);
				writer.Write(p.prop[i].position.x);
				writer.Write(p.prop[i].position.y);
				writer.Write(p.prop[i].scale);
				writer.Write(p.prop[i].rotation);
				writer.Write(p.prop[i].stuck_points);
				writer.Write(p.prop[i].anim_rotation);
				p.prop[i].EncodeSaveProperty();
				writer.Write((int)p.prop[i].save_property);
				writer.Write((int)p.prop[i].filter);
			}
		}
		
		// save items
		ItemManager im = game.item_manager;
		im.UpdateCount();
		
		writer.Write(im.num_items);
		
		for (int i = 0; i < ItemManager.MAX_ITEMS; ++i)
		{
			if (im.item[i].alive)
			{
				writer.Write((int)im.item[i].type);
				writer.Write(im.item[i].position.x);
				writer.Write(im.item[i].position.y);
				writer.Write(im.item[i].rotation);
				writer.Write(im.item[i].sub_type);
				writer.Write((int)im.item[i].filter);
			}
		}
	
	    // save cats
		CatManager c = game.cat_manager;
		c.UpdateCount();
		
		writer.Write(c.num_cats);
		
		for (int i = 0; i < CatManager.MAX_CATS; ++i)
		{
			if (c.cat[i].alive)
			{
				writer.Write((int)c.cat[i].type);
				writer.Write(c.cat[i].position.x);
				writer.Write(c.cat[i].position.y);
				writer.Write(c.cat[i].order);
				writer.Write((int)c.cat[i].filter);
			}
		}
	
		// save lines
		LineManager l = game.line_manager;
		l.UpdateCount();
		
		writer.Write(l.num_lines);
		
		for (int i = 0; i < 1000; ++i)
		{
			if (l.line[i].alive)
			{
				writer.Write(l.line[i].active);
				writer.Write(l.line[i].p1.x);
				writer.Write(l.line[i].p1.y);
				writer.Write(l.line[i].p2.x);
				writer.Write(l.line[i].p2.y);
			}
		}
		
		// save camera
		writer.Write(game.camera.limit_top);
		writer.Write(game.camera.limit_left);
		writer.Write(game.camera.limit_bottom);
		writer.Write(game.camera.limit_right);
		
		// keyframes
		writer.Write(game.keyframe_manager.enabled[0]);
		if (game.keyframe_manager.enabled[0])
		{
			for (int i = 0; i < 5; ++i)
			{
				writer.Write(game.keyframe_manager.enabled[i]);
				writer.Write(game.keyframe_manager.pos[i].x);
				writer.Write(game.keyframe_manager.pos[i].y);
				writer.Write(game.keyframe_manager.scale[i]);
				writer.Write((int)game.keyframe_manager.fade[i]);
				writer.Write(game.keyframe_manager.time[i]);
			}
		}
		game.DebugLog("Wrote "+p.num_props+" Props, "+im.num_items+" Items, and "+c.num_cats+" Cats", false);
		
		writer.Close();
	}
	
	public void LoadFGDialog()
	{
#if UNITY_EDITOR
		string file_name = UnityEditor.EditorUtility.OpenFilePanel("Load level", FG_DIR, "bytes");
		if (file_name.Length > 0)
		{
			fg_editor_name = Path.GetFileNameWithoutExtension(file_name);
			game.ClearLevel();
			LoadFG(fg_editor_name);
			PostLoadFG();
		}
#endif
	}
	
	public void PostLoadFG()
	{
		if (game.game_state == GameState.GS_EDITOR_LEVEL)
		{	
			game.g_editor.geometry.InitGeometry();
			game.g_editor.coll_verts = new Vector2[2];	
		}
	}
	
	public void LoadFG(string short_file_name)
	{
		TextAsset t1 = Resources.Load("Levels"+RGame.DIR_SEP+short_file_name, typeof(TextAsset)) as TextAsset;
		TextAsset t2 = Resources.Load("LevelsTest"+RGame.DIR_SEP+short_file_name, typeof(TextAsset)) as TextAsset;
		Stream s;
		if (t1 != null)
		{
			s = new MemoryStream(t1.bytes);
		}
		else if (t2 != null)
		{
			s = new MemoryStream(t2.bytes);
		}
		else 
		{
			game.DebugLog("FG LEVEL FILE NOT FOUND "+short_file_name, true);
			return;
		}
		
		BinaryReader reader = new BinaryReader(s);
		
		int fg_tag = reader.ReadInt32();
		
		if (fg_tag == FG_TAG)
		{
			int fg_version = reader.ReadInt32();
			
	
			bg_geometry.tex_name = reader.ReadString();
			game.LoadRenderGeometry(reader, bg_geometry);
			
			fg_geometry.tex_name = reader.ReadString();
			game.LoadRenderGeometry(reader, fg_geometry);
			
			if (bg_geometry.tex_name == "GAMEATLAS0")
			{
				bg_geometry.ResetUVs();
			}
			
			if (fg_geometry.tex_name == "GAMEATLAS0")
			{
				fg_geometry.ResetUVs();
			}
			
			if (fg_version < 4)
			{
				int ct_list = reader.ReadInt32();
				
				for (int i = 0; i < ct_list; ++i)
				{	
					string tex_name = reader.ReadString();
				}
			}
			
			bg_num_decs = reader.ReadInt32();
			
			for (int i = 0; i < bg_num_decs; ++i)
			{
				bg_dec[i].tex_name = reader.ReadString();
				
				//use the texture directly
				bg_dec[i].tex_index = reader.ReadInt32();
				
				bg_dec[i].pos.x = reader.ReadSingle();
				bg_dec[i].pos.y = reader.ReadSingle();
				bg_dec[i].scl.x = reader.ReadSingle();
				bg_dec[i].scl.y = reader.ReadSingle();
				bg_dec[i].rot = reader.ReadSingle();
				bg_dec[i].flip = reader.ReadBoolean();
				bg_dec[i].alive = true;	
				bg_dec[i].hide_4th = false;
			}
			
			Hide4thSunMarker();
			
			fg_num_decs = reader.ReadInt32();
			
			for (int i = 0; i < fg_num_decs; ++i)
			{
				fg_dec[i].tex_name = reader.ReadString();
				
				//use the texture directly
				fg_dec[i].tex_index = reader.ReadInt32();
				
				fg_dec[i].pos.x = reader.ReadSingle();
				fg_dec[i].pos.y = reader.ReadSingle();
				fg_dec[i].scl.x = reader.ReadSingle();
				fg_dec[i].scl.y = reader.ReadSingle();
				fg_dec[i].rot = reader.ReadSingle();
				fg_dec[i].flip = reader.ReadBoolean();
				fg_dec[i].alive = true;	
			}
			
			if (fg_version < 4)
			{
				fg_num_decs = 0;
				bg_num_decs = 0;
				
				for (int j = 0; j < MAX_DECORATORS; ++j)
				{	
					bg_dec[j].alive =  false;
					fg_dec[j].alive =  false;
				}
			}
			
			fg_next_dec = NextFGDec();
			bg_next_dec = NextBGDec();
			
			PropManager p = game.prop_manager;
			
			int num_props = reader.ReadInt32();
			
			int filter;
			
			string prop_name;
			Vector2 pos;
			float scale;
			float rot;
			float stuck_points;
			float anim_rot;
			int save_property;
			int index = 0;
			
			for (int i = 0; i < num_props; ++i)
			{
				prop_name = reader.ReadString();
				pos.x = reader.ReadSingle();
				pos.y = reader.ReadSingle();
				scale = reader.ReadSingle();
				rot = reader.ReadSingle();
				stuck_points = reader.ReadSingle();
				anim_rot = reader.ReadSingle();
				save_property = reader.ReadInt32();
				
				if (prop_name != string.Empty)
				{
					index = p.AddPropFromFile(prop_name, pos, scale, rot, stuck_points, anim_rot, save_property);
				}
				
				// the filter is stored even for props without a name
				if (fg_version >= 3)
				{
					filter = reader.ReadInt32();
					
					if (prop_name != string.Empty && index > -1)
					{
						p.prop[index].filter = (LevelFilter)filter;
					}
				}
			}
			
			// load items
			ItemManager im = game.item_manager;
			
			num_props = reader.ReadInt32();
			
			ItemType item_type;
			int sub_type;
			
			for (int i = 0; i < num_props; ++i)
			{
				item_type = (ItemType)reader.ReadInt32();
				pos.x = reader.ReadSingle();
				pos.y = reader.ReadSingle();
				rot = reader.ReadSingle();
				sub_type = reader.ReadInt32();
				
				if (game.AllowedByMode(item_type))
				{
					index = im.CreateItem(pos, item_type, rot, sub_type);
					
					if (fg_version >= 3)
					{
						filter = reader.ReadInt32();
						im.item[index].filter = (LevelFilter)filter;
					}
				}
				else 
				{
					if (fg_version >= 3)
					{
						filter = reader.ReadInt32();
					}
				}
			}
			
			
			// load cats
			CatManager cm = game.cat_manager;
			
			num_props = reader.ReadInt32();
			
			CatType cat_type;
			int order;
			
			for (int i = 0; i < num_props; ++i)
			{
				cat_type = (CatType)reader.ReadInt32();
				pos.x = reader.ReadSingle();
				pos.y = reader.ReadSingle();
				order = reader.ReadInt32();
				index = cm.CreateCat(pos, cat_type, order);
				
				if (fg_version >= 3)
				{
					filter = reader.ReadInt32();
					cm.cat[index].filter = (LevelFilter)filter;
				}
			}
			
			// load lines
			LineManager l = game.line_manager;
			
			num_props = reader.ReadInt32();
			
			bool active;
			
			for (int i = 0; i < num_props; ++i)
			{
				active = reader.ReadBoolean();
				
				pos.x = reader.ReadSingle();
				pos.y = reader.ReadSingle();
				Vector2 p2;
				p2.x = reader.ReadSingle();
				p2.y = reader.ReadSingle();
				
				l.CreateLine(pos, p2, active);
			}
			
			// load camera
			game.camera.limit_top = reader.ReadSingle();
			game.camera.limit_left = reader.ReadSingle();
			game.camera.limit_bottom = reader.ReadSingle();
			game.camera.limit_right = reader.ReadSingle();	
			game.camera.RealLimits();
			
			if (fg_version >= 2)
			{
				active = reader.ReadBoolean();
				if (active)
				{
					game.keyframe_manager.ResetData();
					
					for (int i = 0; i < 5; ++i)
					{
						game.keyframe_manager.enabled[i] = reader.ReadBoolean();	
						game.keyframe_manager.pos[i].x = reader.ReadSingle();	
						game.keyframe_manager.pos[i].y = reader.ReadSingle();	
						game.keyframe_manager.scale[i] = reader.ReadSingle();	
						game.keyframe_manager.fade[i] = (KeyframeFade)reader.ReadInt32();	
						game.keyframe_manager.time[i] = reader.ReadSingle();	
					}
				}
			}
			
				
		}
		
		reader.Close();

				
	}

	public void OffsetAll(Vector2 v)
	{
		bg_geometry.Offset(v);
		fg_geometry.Offset(v);
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			bg_dec[i].pos += v;
		}
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			fg_dec[i].pos += v;
		}
	}
	
	public void Hide4thSunMarker()
	{
		bool found = false;
		int max_idx = -1;
		float max = 0.0f;
		
		for (int i = 0; i < MAX_DECORATORS; ++i)
		{
			if (bg_dec[i].alive)
			{
				switch (game.world_num)
				{
				case 0:
					found = bg_dec[i].tex_index == 42;
					break;
				case 1:
					found = bg_dec[i].tex_index == 27;
					break;
				case 2:
					found = bg_dec[i].tex_index == 25;
					break;
				case 3:
					found = bg_dec[i].tex_index == 41;
					break;
				}
				
				if (found)
				{
					if (bg_dec[i].pos.x > max)
					{
						max = bg_dec[i].pos.x;
						max_idx = i;
					} 
				}
			}
		}
		
		if (max_idx > -1) 
		{
			bg_dec[max_idx].hide_4th = true;
		}
	}
	
	public void SunMarkerSnap(int idx)
	{	
		if (idx > -1)
		{	
			float cat_x = bg_dec[idx].pos.x - game.cat_manager.cat[game.cat_manager.FindFirstAliveCat()].position.x;
			
			cat_x = Mathfx.SnapTo(cat_x, 10);
			
			bg_dec[idx].pos.x = cat_x + game.cat_manager.cat[game.cat_manager.FindFirstAliveCat()].position.x;
			bg_dec[idx].scl = Vector2.one * 0.035f;	
			bg_dec[idx].rot = 0.0f;
		}
	}
}

public class Decorator
{
	public string tex_name;
	public int tex_index;
	public Vector2 pos;
	public Vector2 scl;
	public float rot;
	public bool flip;
	public bool alive;
	public bool hide_4th;
	
	public Decorator()
	{
		
	}
	
	public void InitDecorator()
	{
		tex_name = string.Empty;
		tex_index = -1;
		pos = Vector2.zero;
		scl = Vector2.one;
		rot = 0.0f;
		flip = false;
		alive = false;
		hide_4th = false;
	}
	
	public void Copy(Decorator d)
	{
		tex_name = d.tex_name;
		tex_index = d.tex_index;
		pos = d.pos;
		scl = d.scl;
		rot = d.rot;
		flip = d.flip;
	}
}

public struct PhysicsUserData
{
	public int obj_type;
	public int obj_num;
	
	public void Set(int type, int num)
	{
		obj_type = type;
		obj_num = num;
	}
}

}
