/*
 * Merges meshes at runtime in two ways. CobminTest, run from Start, bakes the static meshes under
 * this object into one multi-submesh mesh on its own MeshFilter and hides the source objects.
 * Combine folds every SkinnedMeshRenderer under a given root into a single skinned mesh on that
 * root. It offsets bone indices, concatenates bindposes, packs the parts' main textures into one
 * atlas and rewrites the UVs into it, then destroys the source renderer objects.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]

public class CombineMesher : MonoBehaviour {
	void Start () {
		CobminTest();
	}

	public void CobminTest()
	{
		// The object's own renderer and mesh filter join the combine, first, only while its
		// MeshFilter holds a mesh.
		bool ownMesh = GetComponent<MeshFilter>().sharedMesh != null;
		Renderer[] renderArray = System.Array.FindAll(GetComponentsInChildren <Renderer>(), part => ownMesh || part.gameObject != gameObject);
		Material[] materialArray = new Material[renderArray.Length];
		int a;
		for(a = 0; a < renderArray.Length; a ++)
		{
			materialArray[a] = renderArray[a].sharedMaterial;
		}
		MeshFilter[] meshFilterArray = System.Array.FindAll(GetComponentsInChildren<MeshFilter>(), part => ownMesh || part.gameObject != gameObject);
		print (meshFilterArray.Length);
		CombineInstance[] combineInstanceArray = new CombineInstance[meshFilterArray.Length];

		for(var i = 0; i < meshFilterArray.Length; i ++)
		{
			print(meshFilterArray[i].gameObject.name);
			combineInstanceArray[i].mesh = meshFilterArray[i].sharedMesh;
			combineInstanceArray[i].transform = meshFilterArray[i].transform.localToWorldMatrix;
			// Disabling the sources leaves only the combined mesh visible; when this object is
			// itself a source it is disabled here too and re-enabled once the mesh is built.
			meshFilterArray[i].gameObject.SetActive(false);
		}

		transform.GetComponent<MeshFilter> ().mesh = new Mesh();
		// With mergeSubMeshes false each combine instance becomes its own submesh, and submesh i
		// is drawn with the material at index i of materialArray.
		transform.GetComponent<MeshFilter> ().mesh.CombineMeshes(combineInstanceArray, false);
		transform.gameObject.SetActive(true);
		transform.GetComponent<Renderer>().sharedMaterials = materialArray;
	}

	public Transform Combine(Transform root) {
		float time = Time.realtimeSinceStartup;
		List<CombineInstance> list = new List<CombineInstance>();
		Material material = null;

		List<Transform> boneList = new List<Transform>();
		Transform[] nodes = root.GetComponentsInChildren<Transform>();

		List<Texture2D> texList= new List<Texture2D>();
		int totalWidth = 0;
		int totalHeight = 0;
		int totalUVCount = 0;
		List<Vector2[]> allUVs = new List<Vector2[]>();
		List<int> uvRects = new List<int>();
		List<BoneWeight> weightList = new List<BoneWeight>();
		List<Matrix4x4> bindposeList = new List<Matrix4x4>();

		foreach (SkinnedMeshRenderer smr in root.GetComponentsInChildren<SkinnedMeshRenderer>()) {
			if (material == null) {
				// The first renderer's material is copied and later receives the atlas as its main
				// texture; the other parts' materials are not carried over.
				material = Instantiate (smr.sharedMaterial);
			}

			for (int m = 0; m < smr.sharedMesh.subMeshCount; ++m) {
				CombineInstance ci = new CombineInstance ();
				ci.mesh = smr.sharedMesh;
				ci.subMeshIndex = m;
				list.Add (ci);
				// Each instance copies the whole mesh, so its UV set and bone weights are added once per
				// submesh; the UVs go to this renderer's atlas rect below, the bone indices past the
				// bones of the parts before it.
				allUVs.Add (smr.sharedMesh.uv);
				totalUVCount += smr.sharedMesh.uv.Length;
				uvRects.Add (texList.Count);
				foreach (BoneWeight w in smr.sharedMesh.boneWeights) {
					BoneWeight bw = w;
					// Example: if the renderers before this one added 12 bones, a weight on local
					// bone 2 now points at bone 14 in the combined bone list.
					bw.boneIndex0 += boneList.Count; bw.boneIndex1 += boneList.Count;
					bw.boneIndex2 += boneList.Count; bw.boneIndex3 += boneList.Count;
					weightList.Add (bw);
				}
			}
			bindposeList.AddRange (smr.sharedMesh.bindposes);

			if (smr.sharedMaterial.mainTexture != null) {
				texList.Add (
					smr.GetComponent<Renderer> ().sharedMaterial.mainTexture as Texture2D);
				totalWidth += smr.GetComponent<Renderer> ().sharedMaterial.mainTexture.width;
				totalHeight += smr.GetComponent<Renderer> ().sharedMaterial.mainTexture.height;
			} else {
				// A part without a texture is drawn white, as Unity draws it, from its own atlas rect.
				texList.Add (Texture2D.whiteTexture);
			}

			// Bones are matched by name against the root's hierarchy, taking the first transform
			// with that name.
			foreach (Transform bone in smr.bones) {
				foreach (Transform node in nodes) {
					if (node.name != bone.name) {
						continue;
					}
					boneList.Add (node);
					break;
				}
			}

			// Destroy takes effect at the end of the frame, so the meshes and materials read above
			// stay usable for the rest of this call.
			Destroy (smr.gameObject);
		}

		SkinnedMeshRenderer r = root.gameObject.GetComponent<SkinnedMeshRenderer> ();
		if (!r) {
			r = root.gameObject.AddComponent<SkinnedMeshRenderer> ();
		}
		r.sharedMesh = new Mesh ();
		// Submeshes are merged into one and useMatrices is false, so vertices keep each source
		// mesh's own coordinates.
		r.sharedMesh.CombineMeshes (list.ToArray (), true, false);
		r.sharedMesh.boneWeights = weightList.ToArray ();
		r.sharedMesh.bindposes = bindposeList.ToArray ();
		r.bones = boneList.ToArray ();
		r.material = material;
			
		Texture2D readTex = new Texture2D (1024, 512);
		// PackTextures resizes readTex to fit and returns one normalized rect per input texture,
		// in texList order, which is the order uvRects indexes.
		Rect[] r0Array = readTex.PackTextures (texList.ToArray(), 0);

		Vector2[] allUV = new Vector2[totalUVCount];
		int count = 0;
		for(int i = 0; i < allUVs.Count; ++i) {
			Rect R = r0Array [uvRects [i]];
			foreach(Vector2 uv in allUVs[i]) {
				// Example: with an atlas rect spanning x 0.5 to 1.0, a source u of 0.5 becomes
				// 0.75.
				allUV[count].x = Mathf.Lerp (R.xMin, R.xMax, uv.x);
				allUV[count].y = Mathf.Lerp (R.yMin, R.yMax, uv.y);
				++count;
			}
		}
		r.sharedMaterial.mainTexture = readTex;
		r.sharedMesh.uv = allUV;
		Debug.Log ("combine meshes takes : " + (Time.realtimeSinceStartup - time) * 1000 + " ms");
		return root;
	}		
}
