using System.IO;
#if NETFX_CORE
#endif
using UnityEngine;

namespace Ralvelia
{
	// Level Background
	public class LevelBG
	{
		public const int NUM_LAYERS = 3;	// The number of rendered layers the background has
		public const int BG_TAG = 2225;
		public Color  color;				// Background color
		
		public FloaterType floater;	
		public RGame     game;
		
		public float[]        layer_speed = new float[NUM_LAYERS];
		public RenderGeometry[] layer_geometry = new RenderGeometry[NUM_LAYERS];
		
		
		public Vector2[]      layer_offset = new Vector2[NUM_LAYERS];
		public float[]        layer_scale = new float[NUM_LAYERS];
		public string         bg_editor_name = "bg_default";
				
		public LevelBG(RGame g)
		{
			game = g;
			for (int i=0; i < NUM_LAYERS; i++)
			{
				layer_geometry[i] = new RenderGeometry(game);
				layer_speed[i] = 0.0f + 0.25f * (float)(i);
				layer_offset[i] = Vector2.zero;
				layer_scale[i] = 1.0f;
			}
			
			color = HSBColor.ConvertToColor(0.6f, 0.35f, 1.0f);
		}
		
		public static string BG_DIR = Application.dataPath + "/Resources/BG/";
		
		public void UpdateOffsets(Vector2 cam_pos, float cam_scale)
		{
			for (int i=0; i < NUM_LAYERS; i++)
			{
				layer_offset[i] = (1.0f - layer_speed[i]) * cam_pos;
				layer_scale[i] = (1.0f - layer_speed[i]) / cam_scale + 1.0f * layer_speed[i];
			}
		}
		
		public void NextFloater()
		{
			floater = (FloaterType)(((int)floater + 1) % 7); 	
			
		}
		
		public void PrevFloater()
		{
			floater = (FloaterType)(((int)floater + 7 - 1) % 7); 
		}
		
		public void LoadBGDialog()
		{
#if UNITY_EDITOR
			string file_name = UnityEditor.EditorUtility.OpenFilePanel("Load background", BG_DIR, "bytes");
			if (file_name.Length > 0)
			{
				bg_editor_name = Path.GetFileNameWithoutExtension(file_name);
				LoadBG(bg_editor_name);
			}
#endif
		}
		
		public void LoadBG(string short_file_name)
		{
			TextAsset mi = (TextAsset) Resources.Load("BG" + RGame.DIR_SEP + short_file_name, typeof(TextAsset));
		
			if (mi != null)
			{
				System.IO.Stream stream = new System.IO.MemoryStream(mi.bytes);
				
				BinaryReader br = new BinaryReader(stream);
				
				int tag = br.ReadInt32();
				
				if (tag == BG_TAG)
				{
					floater = (FloaterType)br.ReadUInt32();	
					color.r = br.ReadSingle();
					color.g = br.ReadSingle();
					color.b = br.ReadSingle();
					color.a = br.ReadSingle();
				
					for (int i=0; i < LevelBG.NUM_LAYERS; i++)
					{
						layer_speed[i] = br.ReadSingle();
						
						layer_geometry[i].tex_name = br.ReadString();
						
						game.LoadRenderGeometry(br, layer_geometry[i]);
					}
				}
				br.Close();
			}
			else
			{
				game.DebugLog("BG FILE NOT FOUND " + short_file_name, false);
			}
		}
		
		public void SaveBGDialog()
		{
#if UNITY_EDITOR
			string file_name = UnityEditor.EditorUtility.SaveFilePanel("Save background", BG_DIR, bg_editor_name, "bytes");
			if (file_name.Length > 0)
			{
				bg_editor_name = Path.GetFileNameWithoutExtension(file_name);
				SaveBG(file_name);
			}
#endif
		}
		public void SaveBG(string file_name)
		{
			BinaryWriter bw;
			bw = new BinaryWriter(File.Open(file_name, FileMode.OpenOrCreate));
			
			bw.Write(BG_TAG);
			bw.Write((int)floater);
			bw.Write(color.r);
			bw.Write(color.g);
			bw.Write(color.b);
			bw.Write(color.a);
			
			for (int i=0; i < LevelBG.NUM_LAYERS; i++)
			{
				bw.Write(layer_speed[i]);
				bw.Write(layer_geometry[i].tex_name);
				game.SaveRenderGeometry(bw, layer_geometry[i]);
			}
			bw.Close();
		}
	}
}
