/*
 * Exposes this component statically from Awake, holding the AI main and waypoint references.
 */
using UnityEngine;


public class AISystem : MonoBehaviour
{
    public static AISystem aiSystemSript;
    public AIMain aiMain;
    public AIWayPoint aiWayPoint;

    private void Awake()
    {
        aiSystemSript = this;
    }

    void Start()
    {

    }
}
