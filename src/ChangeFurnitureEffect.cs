/*
 * On Start, plays the change-furniture interactive animation once if the static IsChanged flag is
 * set and the pet is awake, then clears the flag. PlayNow plays the same animation with only the
 * sleeping check.
 */
using UnityEngine;
using DAL;

public class ChangeFurnitureEffect : MonoBehaviour
{ 
    public static bool IsChanged = false;

    public string[] AnimationClipNames = new string[]
    {
        "default-changefurniture_001"
    };
    public string[] SoundClipNames = new string[]
    {
      "c/default-changefurniture_001"
    };

    private void Play()
    {
        if (!IsChanged  || DALPetInfo.IsSleeping())
        {
            return;
        }

        PlayNow();

        IsChanged = false;
    }

    // Use this for initialization
    void Start()
    {
        Play();
    }

    /// <summary>
    /// FindObjectOfType returns null when the scene has no GLAniController, and the call below then
    /// throws.
    /// </summary>
    public void PlayNow()
    {
        if (DALPetInfo.IsSleeping())
        {
            return;
        }

        FindObjectOfType<GLAniController>().MStartInteractiveAnimation(AnimationClipNames, SoundClipNames, false);
    }
}
