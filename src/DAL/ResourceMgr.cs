using System.Collections.Generic;
using UnityEngine;

namespace DAL{
	/// <summary>
	/// Cache of resources by id. An id is the path under the Resources root: prefabs ("top_01"),
	/// materials ("dirtface"), voice clips ("c/eat-chew_001"). Missing resources give null.
	/// </summary>
	public static class ResourceMgr {

		private static Dictionary<string, GameObject> s_m_prefabs = new Dictionary<string, GameObject>();
		private static Dictionary<string, Material> s_m_materials = new Dictionary<string, Material>();
		private static Dictionary<string, AudioClip> s_m_audios = new Dictionary<string, AudioClip>();

		/// <summary>
		/// Resources are loaded on first use, so Load has nothing to do.
		/// </summary>
		public static void Load(){
		}

		public static int LoadedResourcesCount(){
			return s_m_prefabs.Count + s_m_materials.Count + s_m_audios.Count;
		}

		private static T Get<T>(Dictionary<string, T> cache, string id) where T : Object
		{
			if (string.IsNullOrEmpty(id)) return null;
			T res;
			if (cache.TryGetValue(id, out res) && res != null) return res;
			res = Resources.Load<T>(id);
			// Misses are not cached (callers report them), so a resource added later is found.
			if (res != null) cache[id] = res;
			return res;
		}

		public static GameObject GetResourceById(string resourceId){
			return Get(s_m_prefabs, resourceId);
		}

		public static Material GetMaterialById(string resourceId){
			return Get(s_m_materials, resourceId);
		}

		public static void FreeMaterialById(string resourceId){
			if (resourceId != null) s_m_materials.Remove(resourceId);
		}

		public static AudioClip GetAudioById(string audioId){
			return Get(s_m_audios, audioId);
		}
	}
}
