/*
 * Sways the object about its local up axis at two degrees per second, reversing whenever its yaw
 * drifts more than ten degrees either side of the yaw ResetQuaternion records.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour 
{
    Transform selfTrans;
    float startRotation;

    int rotateDir = 1;

    void Awake()
    {
        ResetQuaternion();
    }

    void Update()
    {
        Quaternion temp = selfTrans.rotation;
        // DeltaAngle wraps around, so a start of 355 and a yaw of 6 gives 11.
        if (Mathf.DeltaAngle(startRotation, temp.eulerAngles.y) > 10)
        {
            rotateDir = -1;
        }
        else if (Mathf.DeltaAngle(startRotation, selfTrans.rotation.eulerAngles.y) < -10)
        {
            rotateDir = 1;
        }

        selfTrans.Rotate(Vector3.up * Time.deltaTime * rotateDir * 2f);
    }

    public void ResetQuaternion()
    {
        selfTrans = transform;
        startRotation = selfTrans.rotation.eulerAngles.y;
    }
}
