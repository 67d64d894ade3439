/*
 * Deactivates its own GameObject at Start in the Windows editor or the Windows player.
 */
using UnityEngine;

public class HideInPC : MonoBehaviour
{
    void Start()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            gameObject.SetActive(false);
        }
    }
}
