using UnityEngine;

namespace Ralvelia
{
	// Stores geometry for rendering background or platform terrain
	public class RenderGeometry
	{
		// POLYS
		//   Foreground polys are drawn in the foreground with the character,
		//   and interact with the character collision detection.
		//   They also spawn EDGES.
		//   Background polys are drawn behind the character with lower preference
		
		
		//    [] [8 - 11] [12]     13 may be flipped depending on orientation
		//    8  [ 0  ]    1                          -
		//    [] [ 0  ] [   ]                         |
		//       [   ]                                y  
		//    11 [   ]     2                           |
		//    [] [10 ] [13   ]                         - 
		//             14                           
		//    [] [9  ] [   ]      |......x...........|
		//    7  [ 3  ]    6
		//    [] [4-5] [15   ]
		//            15
		
		// The UV semitransparent center square of the texture ("The Gem")
		
		public int num_polys;									// The number of polys in the array
		public bool[] poly_quad;								// True if the poly is a polygon. False if it's a triangle.
		public Vector2[] poly_verts;							// Vertex positions. Polys store 4 points.
		public Vector2[] poly_uvs;								// Vertex texture coordinates.
		public Color[] poly_colors;							// The vertex tint color.
		
		public string tex_name = string.Empty;					// The name of texture
	
		public Vector2 edge_uv;									// UV offset from polys to draw on the edges
		
		public int num_edges;									// Number of edges
		public EdgeGeometry[] edges;							// The edge geometry data
		private RGame game;
		
		public RenderGeometry(RGame g)
		{
			game = g;
			InitGeometry();
		}
		
		public void InitGeometry()
		{
			num_polys = 0;
			num_edges = 0;
		}
		
		public void InitPolys(int num)
		{
			num_polys = num;
			poly_quad = new bool[num];
			poly_verts = new Vector2[num * 4];
			poly_uvs = new Vector2[num * 4];
			poly_colors = new Color[num * 4];
		}
		
		public void InitEdges(int num)
		{
			num_edges = num;
			edges = new EdgeGeometry[num];
		}
		
		public void Copy(RenderGeometry rg)
		{
			InitPolys(rg.num_polys);
			InitEdges(rg.num_edges);
			
			tex_name = rg.tex_name;
			
			for (int p=0; p < num_polys; p++)
			{
				poly_quad[p] = rg.poly_quad[p];
				for (int v=0; v < 4; v++)
				{
					poly_verts[p * 4 + v] = rg.poly_verts[p * 4 + v];
					poly_uvs[p * 4 + v] = rg.poly_uvs[p * 4 + v];
					poly_colors[p * 4 + v] = rg.poly_colors[p * 4 + v];
				}
			}
			for (int e=0; e < rg.num_edges; e++)
			{
				edges[e].InitEdge(rg.edges[e].num_verts, game);
				edges[e].tex_name = rg.edges[e].tex_name;
				edges[e].tex_index = rg.edges[e].tex_index;
				for (int ev= 0; ev < rg.edges[e].num_verts; ev++)
				{
					edges[e].position[ev] = rg.edges[e].position[ev];
					edges[e].corner[ev] = rg.edges[e].corner[ev];
					edges[e].color[ev] = rg.edges[e].color[ev];
					edges[e].uv_tiles[ev] = rg.edges[e].uv_tiles[ev];
				}
				edges[e].CalculateOuterEdge();
			}
			
		}
		
		public void Offset(Vector2 offset)
		{
			for (int p=0; p < num_polys * 4; p++)
			{
				poly_verts[p] += offset;
			}
			for (int e=0; e < num_edges; e++)
			{
				for (int ev=0; ev < edges[e].num_verts; ev++)
				{
					edges[e].position[ev] += offset;
				}
			}
		}
		
		public void Scale(float scl)
		{
			for (int p=0; p < num_polys * 4; p++)
			{
				poly_verts[p] *= scl;
			}
			for (int e=0; e < num_edges; e++)
			{
				for (int ev=0; ev < edges[e].num_verts; ev++)
				{
					edges[e].position[ev] *= scl;
					edges[e].corner[ev] *= scl;
				}
			}
		}
		
		public void ScaleEdgeThickness(float scl)
		{
			for (int e=0; e < num_edges; e++)
			{
				for (int ev=0; ev < edges[e].num_verts; ev++)
				{
					edges[e].corner[ev] *= scl;
				}
			}
		}
		
		public void Rotate(float rot)
		{
			float cos_rot = Mathf.Sin(rot);
			float sin_rot = Mathf.Cos(rot);
			
			Vector2 temp;
			for (int p=0; p < num_polys * 4; p++)
			{
				temp = poly_verts[p];
				poly_verts[p].x = temp.x * sin_rot - temp.y * cos_rot;
				poly_verts[p].y = temp.y * sin_rot + temp.x * cos_rot;
			}
			for (int e=0; e < num_edges; e++)
			{
				for (int ev=0; ev < edges[e].num_verts; ev++)
				{
					temp = edges[e].position[ev];
					edges[e].position[ev].x = temp.x * sin_rot - temp.y * cos_rot;
					edges[e].position[ev].y = temp.y * sin_rot + temp.x * cos_rot;
					
					temp = edges[e].corner[ev];
					edges[e].corner[ev].x = temp.x * sin_rot - temp.y * cos_rot;
					edges[e].corner[ev].y = temp.y * sin_rot + temp.x * cos_rot;
				}
			}
			
		}
		
		public void ResetUVs()
		{
			for (int p=0; p < num_polys; p++)
			{
				for (int v=0; v < 4; v++)
				{
					poly_uvs[p * 4 + v] = RGame.SOLID_BOX_CENTER;
				}
			}
		}
	}
	// Stores geometry for the platformer terrain edges
	// Edges wrap around the foreground polys, and slightly overlap
	public struct EdgeGeometry
	{
		public int num_verts;					// The number of vertices in the edge
		public Vector2[] position;				// The position of the center of the thick part of the edge.
		                                 		// // It should be inline with the polys verts.
		public Vector2[] corner;				// Corners of the edge, pointing along the normal and thickness
		public Vector2[] corner2;				// Corners of the edge, pointing alon the normal and fading
												// // calculated from the corner[].normalize() * 0.25 + position[] 
		public Color[] color;					// The color of the center of the edge. Edges blend colors.
		public float[] uv_tiles;				// The number of times the texture is tiled per unit.
		
		public string tex_name;					// Name of the texture
		public int    tex_index;				// Int index of the texture

		public RGame game;
#if NETFX_CORE
		public void InitEdge(int num, RGame g)
		{
			game = g;
			num_verts = num;
			position = new Vector2[num];
			corner = new Vector2[num];
			corner2 = new Vector2[num];
			color = new Color[num];
			uv_tiles = new float[num];
			tex_index = 0;
			tex_name = string.Empty;
		}
#else
		public void InitEdge(int num, RGame g)
		{
			game = g;
			num_verts = num;
			position = new Vector2[num];
			corner = new Vector2[num];
			corner2 = new Vector2[num];
			color = new Color[num];
			uv_tiles = new float[num];
			tex_index = 0;
			tex_name = string.Empty;
		}
#endif	
		
		public void CalculateOuterEdge()
		{
			for (int v=0; v < num_verts; v++)
			{
				corner2[v] = corner[v];
				corner2[v].Normalize();
				corner2[v] *= 0.25f;
				corner2[v] += position[v];
			}
		}
		
		public void ConvertTexNameToIndex()
		{
			tex_index = game.ConvertTextureNameToIndex(tex_name);
		}
		
		public void ConvertTexIndexToName()
		{
			tex_name = game.ConvertTextureIndexToName(tex_index);
		}
	}
}
