/*
 * Puts a pooled radar marker under this object for each unit added through the singleton.
 * RadarUnit then tracks the unit relative to cameraTransform.
 */
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
    public static Radar radarScript;

    public ObjectPool radarUnitPool;
    public Transform cameraTransform;

    void Awake()
    {
        radarScript = this;
    }

    public void AddRadarUnit(GameObject unit, bool isHuman)
    {
        GameObject obj = radarUnitPool.GetObject();
        // If the pool gives no object, the unit gets no marker.
        if (!obj)
        {
            return;
        }

        obj.transform.SetParent(transform, false);

        // Hidden until RadarUnit places it (its first sync is 2 s later).
        obj.GetComponent<Image>().enabled = false;

        obj.SetActive(true);
        obj.GetComponent<RadarUnit>().Inital(unit, isHuman, cameraTransform);
    }
}
