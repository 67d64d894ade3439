/*
 * Run shows the CanvasGroup fully opaque and holds for startFadeTime seconds. It then lowers alpha
 * by 0.05 every 0.1 s until the group is transparent, which takes about two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WordsAlpha : MonoBehaviour
{
    private CanvasGroup fadeCanvasGroup;
    private float alpha;
    public float startFadeTime = 3f;

    void Start()
    {
        if (!fadeCanvasGroup)
        {
            fadeCanvasGroup = GetComponent<CanvasGroup>();
        }
    }

    public void Run()
    {
        // Cancels any pending hold or fade, so a repeated Run restarts the timing.
        StopCoroutine("Delay");
        CancelInvoke("Fade");

        alpha = 1f;
        fadeCanvasGroup.alpha = alpha;

        StartCoroutine("Delay");
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(startFadeTime);
        InvokeRepeating("Fade", 0.001f, 0.1f);
    }

    private void Fade()
    {
        alpha -= 0.05f;
        if (alpha < 0)
        {
            alpha = 0;
            fadeCanvasGroup.alpha = alpha;
            CancelInvoke("Fade");
        }
        else
        {
            fadeCanvasGroup.alpha = alpha;
        }
    }

    public void GetCanvasGroup()
    {
        fadeCanvasGroup = GetComponent<CanvasGroup>();
    }
}
