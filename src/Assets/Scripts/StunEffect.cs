/*
 * Spins the effect one full turn per second and makes each sphere drift toward a target height.
 * The target is re-rolled every 0.3 s within −0.5 to 0.5 in local y, keeping x and z.
 */
using UnityEngine;

public class StunEffect : MonoBehaviour {

        public Transform[] sphere;
        Vector3[] targetPos;
        Transform selfTrans;

        // Use this for initialization
        void Start () {
                // Start keeps running after the object is deactivated, and with an empty array all
                // the loops simply do nothing.
                if (sphere.Length <= 0) gameObject.SetActive(false);

                selfTrans = transform;
                targetPos = new Vector3[sphere.Length];
                for (int i = 0; i < sphere.Length; i ++)
                {
                        targetPos[i] = sphere[i].localPosition;
                }
                InvokeRepeating("ChangeTargetPos", 0.05f, 0.3f);
        }
	
	// Update is called once per frame
	void Update () {
                selfTrans.Rotate(Vector3.up * Time.deltaTime * 360);
                for (int i = 0; i < sphere.Length; i ++)
                {
                        // Each frame moves only a small fraction of the remaining distance, so the
                        // spheres ease toward a target that often changes before they reach it.
                        sphere[i].localPosition = Vector3.Lerp(sphere[i].localPosition, targetPos[i], Time.deltaTime * 0.5f);
                }
        }

        void ChangeTargetPos ()
        {
                for (int i = 0; i < targetPos.Length; i ++)
                {
                        targetPos[i] = new Vector3(targetPos[i].x, Random.Range(-0.5f, 0.5f), targetPos[i].z);
                }
        }
}
