/*
 * Plays its clip once through the AudioSource on the same object, which must be present.
 */
using UnityEngine;

public class AudioPlayOneShot : MonoBehaviour
{
    public AudioClip clip;

    public void play()
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
