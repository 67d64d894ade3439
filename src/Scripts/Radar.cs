using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
    public static Radar radarScript;

    public ObjectPool radarUnitPool;
    public Transform cameraTransform;
    public Color humanColor = new Color(0.2f, 0.8f, 1f, 1f);
    public Color zombieColor = new Color(1f, 0.2f, 0.2f, 1f);

    void Awake()
    {
        radarScript = this;
    }

    public void AddRadarUnit(GameObject unit, bool isHuman)
    {
        GameObject obj = radarUnitPool.GetObject();
        if (!obj)
        {
            return;
        }

        obj.transform.SetParent(transform, false);

        // Hidden until RadarUnit places it (its first sync is 2 s later).
        Image unitImage = obj.GetComponent<Image>();
        unitImage.color = isHuman ? humanColor : zombieColor;
        unitImage.enabled = false;

        obj.SetActive(true);
        obj.GetComponent<RadarUnit>().Inital(unit, isHuman, cameraTransform);
    }
}
