// Stand-in for the Unity engine (UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer): draws nothing,
// keeps its materials. As in Unity, reading material/materials first gives the renderer its own copies of the
// shared materials (named "<name> (Instance)") and returns those same copies afterwards; sharedMaterial(s)
// never copy. The materials array returned is a new array each time.
using System;

namespace UnityEngine {
	public class Renderer : Component {
		Material[] m_materials = new Material[0];

		public Material sharedMaterial {
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { SetFirst(value); }
		}
		public Material[] sharedMaterials {
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		public Material material {
			get { return m_materials.Length > 0 ? Own(0) : null; }
			set { SetFirst(value); }
		}
		public Material[] materials {
			get {
				for (int i = 0; i < m_materials.Length; i++) Own(i);
				return (Material[])m_materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		void SetFirst(Material m) {
			if (m_materials.Length == 0) m_materials = new Material[1];
			m_materials[0] = m;
		}
		Material Own(int i) {
			Material m = m_materials[i];
			if (m == null || ReferenceEquals(m.m_owner, this)) return m;
			Material copy = new Material(m) { name = m.name + " (Instance)", m_owner = this };
			return m_materials[i] = copy;
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
		Transform[] m_bones = new Transform[0];
		public Transform rootBone;
		public Mesh sharedMesh;
		public Transform[] bones {
			get { return (Transform[])m_bones.Clone(); }
			set { m_bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
		}
	}
}
