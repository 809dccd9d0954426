/*
 * Records a SkinnedMeshRenderer's root bone and bone names with get, and later rebinds them by
 * name, either to the scene's BonesHolder with set or, through the static SetBones, to transforms
 * under a given object. Start chooses between the two paths by AutoSetBones. Because get sets that
 * flag to true, a component that has just recorded its bones will rebind them on a later Start.
 */
using UnityEngine;

public class BonesLoader : MonoBehaviour
{
    public string rootBoneName;
    public string[] bonesNames;
    public GameObject runtimeBonesObj;

    public bool AutoSetBones = false;

    private void Start()
    {
        if (AutoSetBones)
        {
            // Destroy takes effect at the end of the frame, so set() still runs, and the component
            // removes itself after a single rebind.
            Destroy(this);
            set();
        }
        else
        {
            get();
        }
    }

    public void set()
    {
        // Uses the first BonesHolder found. If none exists, the next call throws a null reference.
        var bonesHolder = FindObjectOfType<BonesHolder>();
        bonesHolder.SetBones(rootBoneName, bonesNames,GetComponent<SkinnedMeshRenderer>());
    }

    public string[] get()
    {
        AutoSetBones = true;
        var skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer.rootBone != null)
        {
            rootBoneName = skinnedMeshRenderer.rootBone.name;
        }
        var bones = skinnedMeshRenderer.bones;
        bonesNames = new string[bones.Length];
        for (var i = 0; i < bonesNames.Length; i++)

        {
            // Null bone slots leave a null name, so bonesNames lines up index for index with the
            // renderer's bones.
            if (bones[i] != null)
            {
                bonesNames[i] = bones[i].name;
            }
        }

        return bonesNames;
    }

    public static void SetBones(string rootBone, string[] boneNames, SkinnedMeshRenderer skinnedMeshRenderer, GameObject rootBoneObj)
    {
        var bones = new Transform[boneNames.Length];
        var boneTrans = rootBoneObj.GetComponentsInChildren<Transform>(true);
        // Each name is found by a linear scan. A name with no match leaves its bone slot null, and
        // an unmatched root name leaves rootBone unchanged.
        if (!string.IsNullOrEmpty(rootBone))
        {
            foreach (var t in boneTrans)
            {
                if (t.name == rootBone)
                {
                    skinnedMeshRenderer.rootBone = t;
                    break;
                }
            }
        }
        for (var i = 0; i < boneNames.Length; i++)
        {
            foreach (var t in boneTrans)
            {
                if (t.name == boneNames[i])
                {
                    bones[i] = t;
                    break;
                }
            }
        }

        skinnedMeshRenderer.bones = bones;
    }
}
