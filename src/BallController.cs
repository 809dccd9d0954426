/*
 * Plays the ground clip once through the audio source each time this object collides with an
 * object tagged Plane.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
    public AudioSource _audio;
    public AudioClip groundClip;
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Plane")
        {
            PlayAudio(groundClip);
        }
    }
    public void PlayAudio(AudioClip _clip)
    {
        _audio.PlayOneShot(_clip);
    }
}
