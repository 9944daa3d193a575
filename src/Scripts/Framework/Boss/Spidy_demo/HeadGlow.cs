/*
 * Draws a flat square glow mesh that follows a transform. Create stores the transform and
 * material, then builds an empty mesh on a new renderer object. Each Update rebuilds that quad
 * around the transform's current position from four vertices, two triangles and four UVs.
 */
using UnityEngine;
using System.Collections.Generic;


public class HeadGlow {
	
	Mesh spidyGlowMesh;
	Material material;
	Transform transform;
	/// <summary>
	/// Half the side of the quad: with 2 the square spans 4 units in x and in y.
	/// </summary>
	float WidthGlow = 2f;
	
	public HeadGlow() {}
	
	/// <summary>
	/// The material must be stored before CreateMesh, which assigns it to the new renderer.
	/// </summary>
	public void Create(Transform transform, Material material) {
		this.transform = transform;
		this.material = material;
		CreateMesh();
	}
	
	/// <summary>
	/// Does nothing until Create has run, since the mesh and the transform are both null before
	/// that.
	/// </summary>
	public void Update() {
		if (spidyGlowMesh != null && transform != null) {
			CreateGlow(spidyGlowMesh, WidthGlow);
		}
	}
	
	private void CreateMesh() {
		spidyGlowMesh = new Mesh();
		GameObject spidyGlowGO = new GameObject("SpidyGlowRender");
		
		MeshRenderer mshRendererGlow = spidyGlowGO.AddComponent<MeshRenderer>();
		MeshFilter mshFilterGlow = spidyGlowGO.AddComponent<MeshFilter>();
		mshRendererGlow.material = material;
		mshFilterGlow.mesh = spidyGlowMesh;
	}
	
	
	
	/// <summary>
	/// The mesh is cleared first so the new arrays replace the old ones, and vertices are set
	/// before triangles so every index refers to an existing vertex.
	/// </summary>
	private void CreateGlow(Mesh mesh, float width) {
		if (mesh != null){
			mesh.Clear();
			
			List<Vector3> vertices = new List<Vector3>();
			List<int> triangles = new List<int>();
			List<Vector2> UVs = new List<Vector2>();
			int startVertice;
			
			
			startVertice = 0;
			Vector3 center = transform.position;
			CreateQuadVertices(vertices, center, width);
			CreateQuadTriangles(triangles, startVertice);
			CreateQuaddUVs(UVs);
			
			// Assign data to mesh sections
			mesh.vertices  = vertices.ToArray();
			mesh.uv = UVs.ToArray();
			mesh.triangles = triangles.ToArray();
		}
	}
	
	/// <summary>
	/// Triangles 0-1-2 and 2-3-0 share the diagonal from corner 2 to corner 0, which matches the
	/// corner order from CreateQuadVertices.
	/// </summary>
	private void CreateQuadTriangles(List<int> triangles, int startVertice) {
		triangles.Add(startVertice+ 0); 
		triangles.Add(startVertice+ 1); 
		triangles.Add(startVertice+ 2); 
		
		triangles.Add(startVertice+ 2);
		triangles.Add(startVertice+ 3);
		triangles.Add(startVertice + 0);
	}
	
	private void CreateQuaddUVs(List<Vector2> UVs) {
		UVs.Add(new Vector2(0,0)); 
		UVs.Add(new Vector2(1,0)); 
		UVs.Add(new Vector2(1,1)); 
		UVs.Add(new Vector2(0,1));
	}
	
	/// <summary>
	/// Corners run counterclockwise from the bottom-left in the xy plane at the center's z. A
	/// center of (1,1,0) with width 2 gives (-1,-1), (3,-1), (3,3) and (-1,3).
	/// </summary>
	private void CreateQuadVertices(List<Vector3> vertices, Vector3 center, float width){
		Vector3 p0 = new Vector3(center.x - width, center.y - width, center.z);
		Vector3 p1 = new Vector3(center.x + width, center.y - width, center.z);
		Vector3 p2 = new Vector3(center.x + width, center.y + width, center.z);
		Vector3 p3 = new Vector3(center.x - width, center.y + width, center.z);
		vertices.Add(p0);
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
	}
}
