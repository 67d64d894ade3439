/*
 * Animates a build line effect. StartBuild and CancelBuild flip a flag, and Update eases the line
 * width toward that flag's target of 2 or 0.1. Each call also toggles the secondary line and
 * particle objects at once, then schedules the main line to appear after 2 seconds or to vanish
 * after 0.5 seconds. A call made while already in the requested state returns early.
 */
using UnityEngine;
using System.Collections;

public class BuildEffect : MonoBehaviour
{
    public GameObject lineMain;
    public GameObject lineOthers;
    public GameObject lineParticles;
    public LineRenderer lineRenderer;
    bool isStart;
    float lineWidth = 0.1f;

    void Update()
    {
        if (isStart)
        {
            // A lerp factor of Time.deltaTime * 15 is about 0.25 at 60 fps, so each frame closes
            // roughly a quarter of the remaining gap and the width approaches 2 without exactly
            // reaching it.
            lineWidth = Mathf.Lerp(lineWidth, 2, Time.deltaTime * 15);
            lineRenderer.startWidth = lineWidth;
            lineRenderer.endWidth = lineWidth;
        }
        else
        {
            lineWidth = Mathf.Lerp(lineWidth, 0.1f, Time.deltaTime * 15);
            lineRenderer.startWidth = lineWidth;
            lineRenderer.endWidth = lineWidth;
        }
    }

    public void StartBuild()
    {
        if (isStart)
        {
            return;
        }

        isStart = true;
        lineOthers.SetActive(true);
        lineParticles.SetActive(true);

        // Both delay coroutines are stopped by name first, so a pending show from an earlier start
        // cannot fire after a cancel, and a pending hide cannot fire after a restart.
        StopCoroutine("StartBuildDelay");
        StopCoroutine("CancelBuildDelay");
        StartCoroutine("StartBuildDelay");
    }
    public void CancelBuild()
    {
        if (!isStart)
        {
            return;
        }

        isStart = false;
        lineOthers.SetActive(false);
        lineParticles.SetActive(false);

        StopCoroutine("StartBuildDelay");
        StopCoroutine("CancelBuildDelay");
        StartCoroutine("CancelBuildDelay");
    }

    IEnumerator StartBuildDelay()
    {
        yield return new WaitForSeconds(2);
        lineMain.SetActive(true);
        // The width is reset to 0.1 when the main line appears, so it visibly grows from thin
        // again.
        lineWidth = 0.1f;
    }

    IEnumerator CancelBuildDelay()
    {
        yield return new WaitForSeconds(0.5f);
        lineMain.SetActive(false);
    }
}
