using UnityEngine;

public class DecalObject : MonoBehaviour
{
    // Guns places the projector just off the surface, facing away from it (forward = surface normal).
    float checkDistance = 0.1f;

    RaycastHit hit;

    public bool DecalCheck
    {
        get
        {
            if (Physics.Raycast(transform.position, -transform.forward, out hit, checkDistance, 1 << 11))
            {
                return !hit.collider.CompareTag("AirWall");
            }
            return false;
        }
    }
}
