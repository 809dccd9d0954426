// Stand-in for the Unity engine (UnityEngine.Mesh, MeshFilter, CombineInstance, BoneWeight): mesh data only
// (vertices, uv, triangles per submesh, bone weights and bind poses as set). CombineMeshes appends the given
// meshes' (sub)meshes, moving vertices by each instance's matrix when useMatrices, into one submesh or one
// submesh per instance.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct CombineInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	// A vertex's up to four bones (indices into the renderer's bones) and their weights.
	public struct BoneWeight {
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	public class Mesh : Object {
		Vector3[] m_vertices = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		int[][] m_subMeshes = { new int[0] };
		BoneWeight[] m_boneWeights = new BoneWeight[0];
		Matrix4x4[] m_bindposes = new Matrix4x4[0];

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
		// One per vertex; the bind pose at each index belongs to the bone with the same index.
		public BoneWeight[] boneWeights { get { return (BoneWeight[])m_boneWeights.Clone(); } set { m_boneWeights = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_bindposes.Clone(); } set { m_bindposes = (Matrix4x4[])value.Clone(); } }
		public int subMeshCount { get { return m_subMeshes.Length; } }
		// All submeshes' triangles; setting makes one submesh.
		public int[] triangles {
			get {
				List<int> all = new List<int>();
				foreach (int[] s in m_subMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set { m_subMeshes = new[] { (int[])value.Clone() }; }
		}

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) {
			List<Vector3> verts = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance ci in combine) {
				Mesh m = ci.mesh;
				if (m == null) continue;
				int baseIndex = verts.Count;
				foreach (Vector3 v in m.m_vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
				for (int i = 0; i < m.m_vertices.Length; i++) uvs.Add(i < m.m_uv.Length ? m.m_uv[i] : Vector2.zero);
				int[] src = ci.subMeshIndex >= 0 && ci.subMeshIndex < m.m_subMeshes.Length ? m.m_subMeshes[ci.subMeshIndex] : new int[0];
				int[] tris = new int[src.Length];
				for (int i = 0; i < src.Length; i++) tris[i] = src[i] + baseIndex;
				if (mergeSubMeshes) merged.AddRange(tris); else subs.Add(tris);
			}
			m_vertices = verts.ToArray();
			m_uv = uvs.ToArray();
			m_subMeshes = mergeSubMeshes ? new[] { merged.ToArray() } : subs.Count > 0 ? subs.ToArray() : new[] { new int[0] };
		}
	}

	// mesh and sharedMesh are the same mesh here (no per-filter copy).
	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}
}
