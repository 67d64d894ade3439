/*
 * Moves the camera along wayPoints at constant speed, one segment at a time. Every 0.16 seconds it
 * also sets the "aimming" flag on the next Animator from animObjects. At least two waypoints are
 * needed for any movement, and the camera comes to rest on the last waypoint.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour 
{
    public float speed = 1f;
	public Transform[] wayPoints;
    public GameObject[] animObjects;

    Transform cameraTrans;
    Animator[] animator;
    int pointIndex;
    float startTime;
    float totalDistance;
    float currentDistance;
    float distancePercent;
    int animatorIndex;

    void Start()
    {
        pointIndex = 0;
        startTime = Time.time;
        cameraTrans = GetComponent<Transform>();

        animator = new Animator[animObjects.Length];
        for (int i = 0; i < animator.Length; i++)
        {
            animator[i] = animObjects[i].GetComponent<Animator>();
        }

        if (wayPoints.Length > 1)
        {
            totalDistance = Vector3.Distance(wayPoints[pointIndex].position, wayPoints[pointIndex + 1].position);
        }

        InvokeRepeating("ChangeAnimatorState", 0.1f, 0.16f);
    }

    void Update()
    {
        if (wayPoints.Length > 1)
        {
            currentDistance = (Time.time - startTime) * speed;
            // Progress is the elapsed time on this segment times speed, divided by the segment
            // length. For example, a 10-unit segment at speed 2 finishes in 5 seconds, and Lerp
            // clamps anything past 1 to the segment end.
            distancePercent = currentDistance / totalDistance;

            cameraTrans.position = Vector3.Lerp(wayPoints[pointIndex].position, wayPoints[pointIndex + 1].position, distancePercent);

            // The pointIndex + 2 check ensures a following segment exists. On the last segment,
            // the camera keeps holding at the final waypoint.
            if (distancePercent >= 1 && pointIndex + 2 < wayPoints.Length)
            {
                pointIndex++;
                startTime = Time.time;
                currentDistance = 0;

                totalDistance = Vector3.Distance(wayPoints[pointIndex].position, wayPoints[pointIndex + 1].position);
            }
        }
    }

    void ChangeAnimatorState()
    {
        // Animators are switched one per call in array order. After the last one, the repeating
        // invoke keeps firing but does nothing.
        if (animatorIndex < animator.Length)
        {
            animator[animatorIndex].SetBool("aimming", true);
            animatorIndex++;
        }
    }
}
