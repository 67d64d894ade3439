/*
 * Plays named sound effects through this object's single AudioSource, and only while
 * DataBase.dataBaseScript.sound is true. Awake stores the instance in a static field, while
 * audioSource is fetched only in Start. Every key except "nuke" replaces the source's clip and
 * calls Play, which cuts off whatever was playing. "bullet" is throttled to at most one play per
 * 0.2 s by a cooldown flag that Invoke clears.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour
{
        /// <summary>
        /// This holds the most recent instance whose Awake has run.
        /// </summary>
        public static SoundEffects singleton;

        public AudioClip meleeClip;
        public AudioClip spawnClip;
        public AudioClip deSpawnClip;
        public AudioClip bulletClip;
        public AudioClip damagedClip;
        public AudioClip aimClip;
        public AudioClip capturedClip;
        public AudioClip mainButtonClip;
        public AudioClip normalButtonClip;
        public AudioClip nukeEffectClip;
        AudioSource audioSource;
        /// <summary>
        /// While this is true, further "bullet" requests are dropped, not queued. ResetBulletCD
        /// clears it 0.2 s after the last bullet sound.
        /// </summary>
        bool bulletCD = false;

        void Awake()
        {
                singleton = this;
        }

        void Start ()
        {
                audioSource = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Keys are matched exactly and are case-sensitive. An unknown key does nothing.
        /// </summary>
        public void PlaySoundEffect(string sound)
        {
                if (DataBase.dataBaseScript.sound && sound != null)
                {
                        switch(sound)
                        {
                                case "melee":
                                        audioSource.clip = meleeClip;
                                        audioSource.Play();
                                        break;
                                case "spawn":
                                        audioSource.clip = spawnClip;
                                        audioSource.Play();
                                        break;
                                case "deSpawn":
                                        audioSource.clip = deSpawnClip;
                                        audioSource.Play();
                                        break;
                                case "bullet":
                                        if (bulletCD == false)
                                        {
                                                audioSource.clip = bulletClip;
                                                audioSource.Play();
                                                bulletCD = true;
                                                // Invoke calls the method by name, so renaming
                                                // ResetBulletCD means updating this string.
                                                Invoke("ResetBulletCD", 0.2f);
                                        }
                                        break;
                                case "damaged":
                                        audioSource.clip = damagedClip;
                                        audioSource.Play();
                                        break;
                                case "aim":
                                        audioSource.clip = aimClip;
                                        audioSource.Play();
                                        break;
                                case "captured":
                                        audioSource.clip = capturedClip;
                                        audioSource.Play();
                                        break;
                                case "mainButton":
                                        audioSource.clip = mainButtonClip;
                                        audioSource.Play();
                                        break;
                                case "normalButton":
                                        audioSource.clip = normalButtonClip;
                                        audioSource.Play();
                                        break;
                                case "nuke":
                                        // PlayOneShot leaves audioSource.clip unchanged and layers
                                        // the nuke sound over whatever is already playing.
                                        audioSource.PlayOneShot(nukeEffectClip);
                                        break;
                        }
                }
        }

        void ResetBulletCD ()
        {
                bulletCD = false;
        }
}
