/*
 * Places the camera at a random child transform of target at startup, then resets CameraRotate to
 * that pose.
 */
using UnityEngine;

public class CameraRandomPos : MonoBehaviour 
{
	public GameObject target;
	public Transform[] posList;

	void Start()
	{
        posList = target.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren returns target's own transform at index 0, so starting the range
        // at 1 skips it. The upper bound is exclusive.
        int rdNum = Random.Range(1, posList.Length);

		transform.position = posList[rdNum].position;
		transform.rotation = posList[rdNum].rotation;

		GetComponent<CameraRotate>().ResetQuaternion();
	}
}
