/*
 * Keeps the object at its starting offset from the main camera, following the camera's position
 * but not its rotation.
 */
using UnityEngine;

public class FlareEffect : MonoBehaviour {

    private Transform selfTrans;
    private Transform cameraTrans;
    private Vector3 posOffset = Vector3.zero;

	// Use this for initialization
	void Start ()
    {
        selfTrans = transform;
        // The starting world position is used as the offset from the camera.
        posOffset = selfTrans.position;
        cameraTrans = Camera.main.transform;
	}

    void Update()
    {
        selfTrans.position = cameraTrans.position + posOffset;
    }
}
