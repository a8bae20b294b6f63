using UnityEngine;

// One layer of quads (4 vertices each) that the game fills between StartDrawing and EndDrawing.
public class UnityRenderLayer : MonoBehaviour
{
	// which camera draws the layer
	public const int GAME_LAYER = 0;
	public const int OVERLAY_LAYER = 1;
	public const int SKY_LAYER = 2;
	public const int STORY_LAYER = 3;

	// the layer holds X_QUADS_MIN quads and X_STEPS more steps of X_QUADS_STEP quads
	public int X_QUADS_MIN;
	public int X_QUADS_STEP;
	public int X_STEPS;

	public Vector3[] MXvertices;
	public Vector2[] MXUVs;
	public Color[] MXcolors;
	public int MXnumQuads;

	public Material material;
	public int atlas_index;
	public int tile_index;
	public bool ui_layer;
	public int layer;

	Mesh mesh;
	MeshRenderer mesh_renderer;
	int num_drawn;

	public void InitRenderLayer(int index)
	{
		mesh = AddComponent<MeshFilter>().mesh;
		// The material must be assigned before this; the copy gives each layer its own, so setting
		// one layer's texture leaves the others alone.
		material = new Material(material);
		material.name = "Layer" + index;
		mesh_renderer = AddComponent<MeshRenderer>();
		// Capacity is fixed at the largest size, e.g. 100 + 50 x 2 = 200 quads, 800 vertices.
		SetSize(X_QUADS_MIN + X_QUADS_STEP * X_STEPS);
	}

	public void SetGameLayer()
	{
		layer = GAME_LAYER;
	}

	public void SetOverlayLayer()
	{
		layer = OVERLAY_LAYER;
	}

	public void SetSkyLayer()
	{
		layer = SKY_LAYER;
	}

	public void SetStoryLayer()
	{
		layer = STORY_LAYER;
	}

	// Hands this frame's quads to the mesh, and the material to the renderer; quads left from a fuller frame collapse to nothing.
	public void EndDrawing2(int num_quads)
	{
		// Only the quads between this frame's count and the last frame's are zeroed, e.g. 10 then
		// 6 zeroes vertices 24..39; num_quads must not exceed MXnumQuads.
		for (int i = num_quads * 4; i < num_drawn * 4; i++)
		{
			MXvertices[i] = Vector3.zero;
		}
		num_drawn = num_quads;
		mesh.vertices = MXvertices;
		mesh.uv = MXUVs;
		mesh.colors = MXcolors;
		mesh.RecalculateBounds();
		mesh_renderer.material = material;
	}

	void SetSize(int num_quads)
	{
		MXnumQuads = num_quads;
		MXvertices = new Vector3[num_quads * 4];
		MXUVs = new Vector2[num_quads * 4];
		MXcolors = new Color[num_quads * 4];
		// Two triangles per quad, 0-1-2 and 0-2-3, e.g. quad 1 gives 4,5,6 and 4,6,7.
		int[] triangles = new int[num_quads * 6];
		for (int i = 0; i < num_quads; i++)
		{
			triangles[i * 6] = i * 4;
			triangles[i * 6 + 1] = i * 4 + 1;
			triangles[i * 6 + 2] = i * 4 + 2;
			triangles[i * 6 + 3] = i * 4;
			triangles[i * 6 + 4] = i * 4 + 2;
			triangles[i * 6 + 5] = i * 4 + 3;
		}
		// Cleared first, so the old triangles never index past the new vertex arrays.
		mesh.Clear();
		mesh.vertices = MXvertices;
		mesh.uv = MXUVs;
		mesh.colors = MXcolors;
		mesh.triangles = triangles;
		// Nothing is drawn yet, so the first EndDrawing2 has no stale quads to zero.
		num_drawn = 0;
	}
}
