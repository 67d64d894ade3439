/*
 * Deactivates its own GameObject at Start when running as an Android or iOS player.
 */
using UnityEngine;

public class HideInMoblie : MonoBehaviour
{
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameObject.SetActive(false);
        }
    }
}
