/*
 * Plays fireClip once on the AudioSource of the same object each time FireSound is called; Awake
 * caches that source.
 */
using UnityEngine;

public class GunsFireingSound : MonoBehaviour
{
    public AudioClip fireClip;

    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void FireSound()
    {
        audioSource.PlayOneShot(fireClip);
    }
}
