/*
 * Polls the shared sound setting every 0.1 seconds and starts or stops this object's AudioSource
 * only when that setting differs from the state it last applied.
 */
using UnityEngine;

public class AmbientSound : MonoBehaviour
{
    AudioSource audioSource;
    bool isPlaying;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        InvokeRepeating("SoundEnableCheck", 0.1f, 0.1f);
    }

    void SoundEnableCheck()
    {
        if (DataBase.dataBaseScript.sound != isPlaying)
        {
            if (DataBase.dataBaseScript.sound)
            {
                audioSource.Play();
            }
            else
            {
                audioSource.Stop();
            }

            isPlaying = DataBase.dataBaseScript.sound;
        }
    }
}
