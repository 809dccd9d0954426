/*
 * Indexes every transform under this object by name, inactive ones included, and rebinds a
 * SkinnedMeshRenderer's root bone and bone array to those transforms by name. Init runs in Start,
 * or earlier from SetBones if that is called first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonesHolder : MonoBehaviour
{
    public Transform[] Bones;

    public bool IsInited = false;

    private Dictionary<string, Transform> dict_bones = new Dictionary<string, Transform>();

    void Awake()
    {

    }

    void Start ()
    {
        Init();
    }

    void Init()
    {
        Bones = GetComponentsInChildren<Transform>(true);
        dict_bones.Clear();
        foreach (var t in Bones)
        {
            // If several transforms share a name, the one found last wins.
            dict_bones[t.name] = t;
        }
        IsInited = true;
    }

    Transform GetBoneTransform(string boneName)
    {
        // A name that is not under this object throws KeyNotFoundException.
        return dict_bones[boneName];
    }

    public void SetBones(string rootBone, string[] boneNames, SkinnedMeshRenderer skinnedMeshRenderer)
    {
        if (!IsInited)
        {
            Init();
        }
        var bones = skinnedMeshRenderer.bones;
        // The array returned by the renderer is reused when its length matches. Only the
        // assignment at the end applies the new bones to the renderer.
        if (bones == null || bones.Length != boneNames.Length)
        {
            bones = new Transform[boneNames.Length];
        }

        if (!string.IsNullOrEmpty(rootBone))
        {
            skinnedMeshRenderer.rootBone = GetBoneTransform(rootBone);
        }
        for (var i = 0; i < boneNames.Length; i++)
        {
            bones[i] = GetBoneTransform(boneNames[i]);
        }

        skinnedMeshRenderer.bones = bones;
    }
}
