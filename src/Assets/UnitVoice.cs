/*
 * Plays unit voice clips. Soldiers play reload and death sounds when asked, while mutants repeat a
 * random voice line on a timer as long as they are alive. No clip plays when the sound setting is
 * off or the object is inactive.
 */
using UnityEngine;
using UnityEngine.Networking;
public class UnitVoice : MonoBehaviour
{
    public UnitType unitType;
    public enum UnitType
    {
        Soldier,
        Mutant,
    }

    public AudioClip huTeleport;
    public AudioClip huDead;
    public AudioClip[] huReload;
    public AudioClip[] muVoice;

    AudioSource audioSource;
    int clip;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        if(unitType == UnitType.Mutant)
        {
            // The int overload of Random.Range returns 6 to 9 and is picked once here, so each
            // mutant keeps one fixed interval, such as 7 s. "MutantVoice" is invoked by name.
            InvokeRepeating("MutantVoice", 1.0f, Random.Range(6, 10));
        }
    }

    public void HuReloadSpeak()
    {
        if(!DataBase.dataBaseScript.sound)
        {
            return;
        }

        if (gameObject.activeInHierarchy)
        {
            clip = Random.Range(0, huReload.Length);
            audioSource.PlayOneShot(huReload[clip]);
        }
    }
    public void HuDeadSound()
    {
        if (!DataBase.dataBaseScript.sound)
        {
            return;
        }

        if (gameObject.activeInHierarchy)
        {
            audioSource.PlayOneShot(huDead);
        }
    }

    void MutantVoice()
    {
        if (!DataBase.dataBaseScript.sound)
        {
            return;
        }

        if (gameObject.activeInHierarchy)
        {
            // Needs an EnemyState on the same object; dead mutants stay silent.
            if (gameObject.GetComponent<EnemyState>().hp > 0)
            {
                clip = Random.Range(0, muVoice.Length);
                audioSource.PlayOneShot(muVoice[clip]);
            }
        }
    }

    void OnEnable()
    {

    }
}
