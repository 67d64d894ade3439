/*
 * Collects this object's child Transforms as a waypoint array in Awake, skipping the first entry,
 * the object's own Transform.
 */
using UnityEngine;

public class AIWayPoint : MonoBehaviour
{
    public Transform[] wayPointTrans;
    Transform[] aiWayPointObj;

    private void Awake()
    {
        aiWayPointObj = GetComponentsInChildren<Transform>();
        wayPointTrans = new Transform[aiWayPointObj.Length - 1];
        for (int i = 0; i < wayPointTrans.Length; i++)
        {
            wayPointTrans[i] = aiWayPointObj[i + 1];
        }
    }
}
