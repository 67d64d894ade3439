/*
 * Each frame, enables the unit's name label only while this object projects in front of the main
 * camera and inside the screen rectangle.
 */
using UnityEngine;

public class PlayerNameRender : MonoBehaviour
{
    [HideInInspector]
    public UnitSync unitSyncScript;

    Vector3 screenPos;

    void Update()
    {
        if (!unitSyncScript || !unitSyncScript.playerNameScript)
        {
            return;
        }

        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        unitSyncScript.playerNameScript.playerName.enabled = screenPos.z > 0 && screenPos.x >= 0 && screenPos.x <= Screen.width && screenPos.y >= 0 && screenPos.y <= Screen.height;
    }
}
