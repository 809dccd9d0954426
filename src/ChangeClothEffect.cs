/*
 * On Start, plays a change-cloth interactive animation through GLAniController if the static
 * IsChanged flag is set and the pet is not sleeping. PlayNow plays the same animation with only
 * the sleeping check. PlayChangeStar is separate: it restarts a star particle and spins girlTran
 * one full turn before hiding the particle.
 */
using UnityEngine;
using System.Collections;
using DAL;

public class ChangeClothEffect : MonoBehaviour
{
	/// <summary>
	/// Play reads this flag in Start and clears it once the animation has been requested.
	/// </summary>
	public static bool IsChanged = false;

    public ParticleSystem starParticle;
	public Transform girlTran;

    public string[] AnimationClipNames = new string[]
    {
       "default-changecloth_001"
    };
    public string[] SoundClipNames = new string[]
    {
       "c/default-changecloth_001"
    };

    private void Play()
    {
        if (!IsChanged || DALPetInfo.IsSleeping())
        {
            return;
        }
        
        PlayNow();

        IsChanged = false;
    }

    // Use this for initialization
    void Start ()
	{
        Play();
    }

    public void PlayNow()
    {
        if (DALPetInfo.IsSleeping())
        {
            return;
        }

        FindObjectOfType<GLAniController>().MStartInteractiveAnimation(AnimationClipNames, SoundClipNames, false);
    }

    public void PlayChangeStar()
    {
        // Stopping the running coroutine and toggling the object off and on restarts both the spin
        // and the particle from their start when calls come quickly.
        StopAllCoroutines();
        starParticle.gameObject.SetActive(false);
        starParticle.gameObject.SetActive(true);
        starParticle.Play();

	   StartCoroutine(HideParticle());
    }
	IEnumerator HideParticle()
	{
		float time=0;
		girlTran.eulerAngles =Vector3.zero;
		while (time < 1.0f) {
			// Unscaled time keeps the spin running while timeScale is 0. For example, time 0.5
			// gives 180 degrees, and Lerp clamps at one full turn after about a second.
			time += Time.unscaledDeltaTime * 1.0f;
			this.girlTran.localEulerAngles = Vector3.Lerp (Vector3.zero, Vector3.up * 360, time);
			yield return 0;
		}
		this.girlTran.eulerAngles =Vector3.zero;
		yield return new WaitForSeconds (1);
		starParticle.gameObject.SetActive (false);
	}
}
