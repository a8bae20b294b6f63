using UnityEngine;
using System.IO;

namespace Ralvelia
{
	public class GeometryEditor
	{
		public const int QUAD_TAG = 4223;
		public const int PROP_TAG = 2223;
		public const int GEOMETRY_TAG = 2224;
		public const float VERT_TOL_SQ = 0.01f;

		public const int MESH_TAG = 2221;
		public const int MESH_VERSION = 2;

		public const int MAX_VERTS = 1024;

		public string g_editor_name = "geometry";
		RGame game;
		public RenderGeometry geometry;
		public Quad ge_quad;
		public bool use_quad;
		public Vector2[] coll_verts = new Vector2[2];
		public bool coll_outline;

		public PropType prop_type;

		public GeometryEditor(RGame g)
		{
			game = g;
			geometry = new RenderGeometry (game);
			ge_quad = new Quad ();
			prop_type = PropType.ROCK;
			coll_outline = false;
			use_quad = false;
		}

		public static string PROP_DIR = Application.dataPath+"/Resources/Props/";
		public static string MESH_DIR = "C:\\Users\\devuser\\Documents\\Unity\\Bombcats\\Meshes\\";

		// Adjust the dimensions of edge and polygon geometry in the editor only.
		public void AdjustOffset(Vector2 offset)
		{
			geometry.Offset (offset);
			ge_quad.pos += offset;
			for (int i = 0; i < coll_verts.Length; i++) {
				coll_verts [i] += offset;
			}
		}
		public void AdjustScale(Vector2 offset)
		{
			float amt = Mathf.Max(0.5f,1f + offset.x*0.005f);
			geometry.Scale (amt);
			ge_quad.scl *= amt;
			if (use_quad) {
				for (int i = 0; i < coll_verts.Length; i++) {
					Vector2 diff = coll_verts [i] - ge_quad.pos;
					coll_verts [i] = ge_quad.pos + diff*amt;
				}
			} else {
				for (int i = 0; i < coll_verts.Length; i++) {
					coll_verts [i] *= amt;
				}
			}
		}
		public void AdjustRotation(Vector2 offset)
		{
			float amt = offset.x * 0.02f;
			geometry.Rotate (amt);
			ge_quad.rot += amt;
			float sin = Mathf.Sin(amt);
			float cos = Mathf.Cos(amt);
			Vector2 diff;
			if (use_quad) {
				for (int i = 0; i < coll_verts.Length; i++) {
					diff = coll_verts [i] - ge_quad.pos;
					coll_verts [i].x = ge_quad.pos.x + diff.x*cos-diff.y*sin;
					coll_verts [i].y = ge_quad.pos.y + diff.y*cos+diff.x*sin;
				}
			} else {
				for (int i = 0; i < coll_verts.Length; i++) {
					diff = coll_verts [i];
					coll_verts [i].x = diff.x*cos-diff.y*sin;
					coll_verts [i].y = diff.y*cos+diff.x*sin;
				}
			}
		}

		public void LoadPropDialog() {
#if UNITY_EDITOR
			string file_name = UnityEditor.EditorUtility.OpenFilePanel ("Load prop", PROP_DIR, "bytes");
			if (file_name.Length > 0) {
				g_editor_name = Path.GetFileNameWithoutExtension (file_name);
				LoadProp (g_editor_name);
			}
#endif
		}
		public void LoadProp(string short_file_name)
		{
			TextAsset asset  = Resources.Load("Props"+RGame.DIR_SEP+short_file_name, typeof(TextAsset)) as TextAsset;
			if (asset != null) { 
			} else {
				return;
			}
			Stream stream = new MemoryStream (asset.bytes);
			BinaryReader reader = new BinaryReader (stream);

			LoadGeometry (reader, geometry, ge_quad);
		}
		public void LoadGeometry (BinaryReader r,RenderGeometry rg,Quad q)
		{
			int test = r.ReadInt32();
			if (test == PROP_TAG) {
				game.LoadRenderGeometry(r,rg);
				use_quad = false;
			} else if (test == QUAD_TAG) {
				game.LoadQuad (r, q);
				use_quad = true;
			}

			int num_verts;
			num_verts = r.ReadInt32 ();
			coll_verts = new Vector2[num_verts];
			for (int i = 0; i < num_verts; i++) {
				coll_verts [i].x = r.ReadSingle ();
				coll_verts [i].y = r.ReadSingle ();
			}
			if (test == PROP_TAG || test == QUAD_TAG) {
				prop_type = (PropType)r.ReadInt32 ();
			}
		}
		public void SavePropDialog() {
#if UNITY_EDITOR
			string file_name = UnityEditor.EditorUtility.SaveFilePanel ("Save prop", PROP_DIR, g_editor_name, "bytes");
			if (file_name.Length > 0) {
				g_editor_name = Path.GetFileNameWithoutExtension (file_name);
				SaveProp (file_name);
			}
#endif
		}
		public void SaveProp(string file_name) {
			BinaryWriter w = new BinaryWriter (File.Open (file_name, FileMode.OpenOrCreate));

			if (use_quad) {
				SaveQuad (w, QUAD_TAG, ge_quad);
			} else {
				SaveGeometry (w, PROP_TAG, geometry);
			}
		}
		public void SaveGeometry(BinaryWriter w, int tag, RenderGeometry rg)
		{
			w.Write (tag);
			game.SaveRenderGeometry (w, rg);
				
			int num_verts;

			num_verts = coll_verts.Length;
			w.Write (num_verts);
			for (int i = 0; i < num_verts; i++) {
				w.Write (coll_verts [i].x);
				w.Write (coll_verts [i].y);
			}
			if (tag == PROP_TAG) {
				w.Write ((int)prop_type);
			}

			w.Close ();
		}
		public void SaveQuad(BinaryWriter w, int tag, Quad q)
		{
			w.Write (tag);
			game.SaveQuad (w, q);

			int num_verts;

			num_verts = coll_verts.Length;
			w.Write (num_verts);
			for (int i = 0; i < num_verts; i++) {
				w.Write (coll_verts [i].x);
				w.Write (coll_verts [i].y);
			}
			if (tag == QUAD_TAG) {
				w.Write ((int)prop_type);
			}
			w.Close ();
		}
		public void ExportRenderGeometry(BinaryWriter w, RenderGeometry rg)
		{
			w.Write (MESH_TAG);
			w.Write (MESH_VERSION);

			int num_verts = 0;
			Vector2[] verts = new Vector2[MAX_VERTS];

			Vector2 diff;
			int[] poly_lookup = new int[rg.num_polys*4];
			int[][] edge_lookup = new int[rg.num_edges][];
			int num_poly_dups = 0;
			bool skip;

			if (rg.num_polys == 0) {
				Vector2 test;
				float mag;
				for (int i = 0; i < 1000; i++) {
					Line l = game.line_manager.line [i];
					if (l.alive) {
						test = l.p1;
						skip = false;
						for (int j = 0; j < num_verts; j++) {
							diff = test - verts [j];
							mag = diff.sqrMagnitude;
							if (mag < 0.02f) {
								skip = true;
							}
						}
						if (!skip) {
							verts [num_verts] = test;
							num_verts++;
						}
						test = l.p2;
						skip = false;
						for (int j = 0; j < num_verts; j++) {
							diff = test - verts [j];
							mag = diff.sqrMagnitude;
							if (mag < 0.02f) {
								skip = true;
							}
						}
						if (!skip) {
							verts [num_verts] = test;
							num_verts++;
						}
					}
				}
				float edge = 10f;

				Vector2 p = Vector2.right * (game.camera.limit_left - edge) + Vector2.up * (game.camera.limit_top - edge);
				verts [num_verts] = p;
				p.y = game.camera.limit_bottom + edge;
				verts [num_verts + 1] = p;
				p.x = game.camera.limit_right + edge;
				verts [num_verts + 2] = p;
				p.y = game.camera.limit_top - edge;
				verts [num_verts + 3] = p;
				num_verts += 4;
			} else {
				for (int i = 0; i < (rg.num_polys) * 4; i++) {
					skip = false;
					for (int j = 0; j < num_verts; j++) {
						diff = rg.poly_verts [i] - verts [j];
						if (diff.SqrMagnitude () < GeometryEditor.VERT_TOL_SQ) {
							poly_lookup [i] = j;
							num_poly_dups++;
							skip = true;
							break;
						}
					}
					if (!skip) {
						verts [num_verts] = rg.poly_verts [i];
						poly_lookup [i] = num_verts;
						num_verts++;
					}
				}
			}
				// Copy edge verts into verts
				for (int i = 0; i < rg.num_edges; i++) {
					edge_lookup [i] = new int[rg.edges [i].num_verts];
					for (int j = 0; j < rg.edges [i].num_verts; j++) {
						for (int k = 0; k < num_verts; k++) {
							diff = rg.edges [i].position [j] - verts [k];
							if (diff.SqrMagnitude () < GeometryEditor.VERT_TOL_SQ) {
								edge_lookup [i] [j] = k;
								break;
							}
						}
						verts [num_verts] = rg.edges [i].position [j];
						edge_lookup [i] [j] = num_verts;
						num_verts++;
					}
				}
			// Write vertices
			w.Write (false);
			int tmp;
			tmp = num_verts;
			w.Write (tmp);
			tmp = rg.num_polys ;
			w.Write(tmp);
			tmp = rg.num_edges;
			w.Write(tmp);

			for (int i = 0; i < num_verts; i++) {
				w.Write (i);
				w.Write(verts[i].x);
				w.Write(verts[i].y);

			}
			for (int i = 0; i < rg.num_polys; i++) {
				w.Write(i);
				w.Write(rg.poly_quad[i]);
				for (int j = 0; j < 4; j++) {
					w.Write(poly_lookup[i*4+j]);
				}
				for (int j = 0; j < 4; j++) {
					w.Write(rg.poly_colors[i * 4 + j].r);
					w.Write(rg.poly_colors[i * 4 + j].g);
					w.Write(rg.poly_colors[i * 4 + j].b);
					w.Write(rg.poly_colors[i * 4 + j].a);
				}
			}

			float corner_mag;
			for (int i = 0; i < rg.num_edges; i++) {
				w.Write(i);
				w.Write(rg.edges[i].num_verts);
				for (int j = 0; j < rg.edges[i].num_verts; j++) {
					w.Write(edge_lookup[i][j]);
					corner_mag = rg.edges[i].corner[j].magnitude;
					w.Write(corner_mag);
					w.Write(rg.edges[i].corner[j].x);
					w.Write(rg.edges[i].corner[j].y);
					w.Write(rg.edges[i].color[j].r);
					w.Write(rg.edges[i].color[j].g);
					w.Write(rg.edges[i].color[j].b);
					w.Write(rg.edges[i].color[j].a);
					w.Write(rg.edges[i].uv_tiles[j]);
				}
				w.Write (rg.edges [i].tex_name);

			}
			w.Write (rg.edge_uv.x);
			w.Write (rg.edge_uv.y);
			w.Write (false);
		}
		public void ImportPropFromMSHDialog() {
			string file_name = ImportGeometryFromMSHDialog (geometry);
			if (file_name.Length > 0) {
				g_editor_name = Path.GetFileNameWithoutExtension (file_name);
			}
		}
		public string ImportGeometryFromMSHDialog(RenderGeometry g)
		{
#if UNITY_EDITOR
			string file_name = UnityEditor.EditorUtility.OpenFilePanel ("Import MSH", MESH_DIR, "msh");
			if (file_name.Length > 0) {
				ImportPropFromMSH (file_name, g, ge_quad);
			}
			return file_name;
#else
			return string.Empty;
#endif
		}
		public void ImportPropFromMSH(string file_name,RenderGeometry rg,Quad q) {
			if (!File.Exists (file_name)) {
				return;
			}
			BinaryReader reader = new BinaryReader (File.Open (file_name, FileMode.Open));
			int i, v;
			bool is_quad = false;

			v = reader.ReadInt32 ();
			if (v == MESH_TAG) {
				// This is a mesh file
				Vector2[] verts = new Vector2[MAX_VERTS];
				float sx, sy;
				int ver = reader.ReadInt32 ();
				if (ver > 0) {
					is_quad = reader.ReadBoolean ();
				}
				if (is_quad) {
					use_quad = true;
					q.pos.x = reader.ReadSingle ();
					q.pos.y = reader.ReadSingle ();
					q.scl.x = reader.ReadSingle ();
					q.scl.y = reader.ReadSingle ();
					q.rot = reader.ReadSingle ();
					q.color.r = reader.ReadSingle ();
					q.color.g = reader.ReadSingle ();
					q.color.b = reader.ReadSingle ();
					q.color.a = reader.ReadSingle ();
					q.flip = reader.ReadBoolean ();
					q.tex_index = reader.ReadInt32 ();
					q.tex_name = reader.ReadString ();
					q.set = true;
					q.tex_index = game.ConvertTextureNameToIndex (q.tex_name);

					int num_verts;

					num_verts = reader.ReadInt32 ();
					for (i = 0; i < num_verts; i++) {
						v = reader.ReadInt32 ();
						sx = reader.ReadSingle ();
						sy = reader.ReadSingle ();
					}
				} else {
					use_quad = false;
					int num_verts;

					num_verts = reader.ReadInt32 ();
					rg.num_polys = reader.ReadInt32 ();
					rg.num_edges = reader.ReadInt32 ();
					for (i = 0; i < num_verts; i++) {
						v = reader.ReadInt32 ();
						sx = reader.ReadSingle ();
						sy = reader.ReadSingle ();
						verts [v].x = sx;
						verts [v].y = sy;
					}
					rg.InitPolys (rg.num_polys);
					for (i = 0; i < rg.num_polys; i++) {
						v = reader.ReadInt32 ();
						rg.poly_quad [i] = reader.ReadBoolean ();
						for (int j = 0; j < 4; j++) {
							v = reader.ReadInt32 ();
							rg.poly_verts [i * 4 + j].x = verts [v].x;
							rg.poly_verts [i * 4 + j].y = verts [v].y;
						}
						for (int j = 0; j < 4; j++) {
							rg.poly_colors [i * 4 + j].r = reader.ReadSingle ();
							rg.poly_colors [i * 4 + j].g = reader.ReadSingle ();
							rg.poly_colors [i * 4 + j].b = reader.ReadSingle ();
							rg.poly_colors [i * 4 + j].a = reader.ReadSingle ();
						}
					}
					rg.InitEdges (rg.num_edges);
					for (i = 0; i < rg.num_edges; i++) {
						v = reader.ReadInt32 ();
						if (ver >= 3) {
							reader.ReadBoolean ();
						}
						rg.edges [i].num_verts = reader.ReadInt32 ();
						rg.edges [i].InitEdge (rg.edges [i].num_verts,game);
						for (int j = 0; j < rg.edges [i].num_verts; j++) {
							v = reader.ReadInt32 ();
							rg.edges [i].position [j].x = verts [v].x;
							rg.edges [i].position [j].y = verts [v].y;
							sx = reader.ReadSingle ();
							rg.edges [i].corner [j].x = reader.ReadSingle ();
							rg.edges [i].corner [j].y=reader.ReadSingle ();
							rg.edges [i].color [j].r = reader.ReadSingle ();
							rg.edges [i].color [j].g = reader.ReadSingle ();
							rg.edges [i].color [j].b = reader.ReadSingle ();
							rg.edges [i].color [j].a = reader.ReadSingle ();
							rg.edges [i].uv_tiles [j] = reader.ReadSingle ();
							is_quad = reader.ReadBoolean ();
						}
						rg.edges [i].CalculateOuterEdge ();
						rg.edges [i].tex_name = reader.ReadString ();
						rg.edges [i].ConvertTexNameToIndex ();
					}
					rg.edge_uv.x = reader.ReadSingle ();
					rg.edge_uv.y = reader.ReadSingle ();
					is_quad = reader.ReadBoolean ();
					if (is_quad) {
						rg.tex_name = reader.ReadString ();
						for (i = 0; i < rg.num_polys; i++) {
							v = reader.ReadInt32 ();
							for (int j = 0; j < 4; j++) {
								rg.poly_uvs [i * 4 + j].x = reader.ReadSingle ();
								rg.poly_uvs [i * 4 + j].y = reader.ReadSingle ();
							}
						}
						sx = reader.ReadSingle ();
						sx = reader.ReadSingle ();
						sx = reader.ReadSingle ();
						sx = reader.ReadSingle ();
						sx = reader.ReadSingle ();

					} else {
						rg.tex_name = "GAMEATLAS0";
						for (i = 0; i < rg.num_polys; i++) {
							rg.poly_uvs [i*4].x = game.atlas [0].left_top [0].x;
							rg.poly_uvs [i*4 + 1].x = game.atlas [0].left_top [0].x;
							rg.poly_uvs [i*4 + 2].x =  game.atlas [0].right_bottom [0].x;
							rg.poly_uvs [i*4 + 3].x =  game.atlas [0].right_bottom [0].x;

							rg.poly_uvs [i*4].y = game.atlas [0].left_top [0].y;
							rg.poly_uvs [i*4 + 1].y = game.atlas [0].right_bottom [0].y;
							rg.poly_uvs [i*4 + 2].y = game.atlas [0].right_bottom [0].y;
							rg.poly_uvs [i*4 + 3].y = game.atlas [0].left_top [0].y;
						}
					}
				}
				is_quad = reader.ReadBoolean ();
				if (is_quad) {
					coll_outline = reader.ReadBoolean ();
					int num = reader.ReadInt32 ();
					if (!coll_outline) {
						num--;
					}
					coll_verts = new Vector2[num];
					for (i = 0; i < num; i++) {
						coll_verts [i].x = reader.ReadSingle ();
						coll_verts [i].y = reader.ReadSingle ();
					}
					if (!coll_outline) {
						sx = reader.ReadSingle ();
						sy = reader.ReadSingle ();
					}
				}
				prop_type = PropType.ROCK;
			}
			reader.Close ();
		}
		public void NextPropType() {
			prop_type = (PropType)(((int)prop_type+1)%9);
		}
		public void PrevPropType() {
			prop_type = (PropType)(((int)prop_type-1+9)%9);
		}
	}
}
