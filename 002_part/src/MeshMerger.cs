using UnityEngine;
public class MeshMerger : MonoBehaviour
{
	public MeshFilter[] meshFilters;
	public Material material;
	
	// Get mesh filters and combine them into one SkinnedMeshRenderer
	void Start() {
		// If there aren't any available filters then search for them
		if(meshFilters.Length == 0) {
			// Avoid problems with filters
			Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
			meshFilters = new MeshFilter[filters.Length];
			int i = 0;
			foreach(Component filter in filters) {
				meshFilters[i] = (MeshFilter)filter;
				++i;
			}
		}
		
		int vertexCount = 0, normalCount = 0, triangleCount = 0, uvCount = 0;
		foreach(MeshFilter filter in meshFilters) {
			vertexCount += filter.mesh.vertices.Length;
			normalCount += filter.mesh.normals.Length;
			triangleCount += filter.mesh.triangles.Length;
			uvCount += filter.mesh.uv.Length;
			if (material == null) {
				// For now we've used the first material of the first filter object
				material = filter.gameObject.renderer.material;
			}
		}
		
		Vector3[] vertex = new Vector3[vertexCount];
		Vector3[] normal = new Vector3[normalCount];
		Transform[] bones = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		BoneWeight[] boneWeights = new BoneWeight[vertexCount];
		int[] triangle = new int[triangleCount];
		Vector2[] uv = new Vector2[uvCount];
		int vertexOffset = 0, normalOffset = 0, triangleOffset = 0, uvOffset = 0, boneCount = 0;
		foreach(MeshFilter filter in meshFilters) {
			// The vertices for the current triangle are added using the
			// triangle index and the vertex offset between the meshes
			foreach(int tri in filter.mesh.triangles) {
				// Vertices of all meshes are stored one after another, so each index is shifted
				// past the earlier meshes' vertices, e.g. index 0 of a mesh after 24 vertices
				// becomes 24. This must run before the vertex loop advances vertexOffset.
				triangle[triangleOffset++] = tri + vertexOffset;
			}
			
			// Also we need to get the boneIndex of every vertex
			// in order to reconstruct the object in its right place
			bones[boneCount] = filter.transform;
			// An identity bind pose places the mesh-local vertices with the child transform as it
			// stands.
			bindPoses[boneCount] = Matrix4x4.identity;
			foreach(Vector3 vert in filter.mesh.vertices) {
				boneWeights[vertexOffset].weight0 = 1;
				// Each vertex is fully bound to its own filter's transform, so it keeps following
				// that child.
				boneWeights[vertexOffset].boneIndex0 = boneCount;
				vertex[vertexOffset++] = vert;
			}
			
			// Normals and uv vertices
			foreach(Vector3 norm in filter.mesh.normals) {
				normal[normalOffset++] = norm;
			}
			foreach(Vector2 coord in filter.mesh.uv) {
				uv[uvOffset++] = coord;
			}
			++boneCount;
			
			// We dismiss the real objects that build the final prefab because they won't
			// be rendered to the screen
			MeshRenderer meshRenderer = filter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			// Only the renderer is disabled; the transforms stay because they act as bones.
			if (meshRenderer) {
				meshRenderer.enabled = false;
			}
		}
		
		// The final mesh is created
		Mesh mesh = new Mesh();
		mesh.name = gameObject.name;
		mesh.vertices = vertex;
		mesh.normals = normal;
		mesh.boneWeights = boneWeights;
		mesh.uv = uv;
		// Set after the vertices, because Unity checks triangle indices against the current vertex
		// count.
		mesh.triangles = triangle;
		mesh.bindposes = bindPoses;
		
		// Now a skinned mesh renderer is attached to the prefab
		// so the whole object is displayed correctly
		SkinnedMeshRenderer skinMesh = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		skinMesh.sharedMesh = mesh;
		skinMesh.bones = bones;
		renderer.material = material;
	}
}
