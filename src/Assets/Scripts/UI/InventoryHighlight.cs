/*
 * Pulses the alpha of an attached Outline while AdsManager reports an ad ready, and holds it at
 * zero otherwise. DisableHighlight switches the pulse off for good, since hasDisabled is never
 * cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryHighlight : MonoBehaviour
{
    private Outline outLine;
    Color effectColor;

    float alphaValue;
    bool fadeOut;

    bool hasDisabled;

    void Start()
    {
        // Only alpha is changed later, so the outline keeps the RGB cached here.
        outLine = GetComponent<Outline>();
        if(outLine)
        effectColor = outLine.effectColor;
    }
	
	void Update()
    {
        if(outLine)
        {
            if(hasDisabled)
            {
                return;
            }

            if(AdsManager.singleton.CheckReady)
            {
                if (fadeOut)
                {
                    // The rate is 2 per second: a fade from 1 to 0 takes about 0.5 s, so one full
                    // pulse cycle lasts about 1 s; any overshoot is clamped to the end value.
                    alphaValue -= Time.deltaTime * 2;
                    if (alphaValue <= 0)
                    {
                        alphaValue = 0;
                        fadeOut = false;
                    }
                }
                else
                {
                    alphaValue += Time.deltaTime * 2;
                    if (alphaValue >= 1)
                    {
                        alphaValue = 1;
                        fadeOut = true;
                    }
                }

                effectColor.a = alphaValue;
                // Color is a struct; the outline changes only when the modified copy is assigned
                // back.
                outLine.effectColor = effectColor;
            }
            else
            {
                alphaValue = 0;
                fadeOut = false;

                effectColor.a = alphaValue;
                outLine.effectColor = effectColor;
            }
        }
	}

    public void DisableHighlight()
    {
        alphaValue = 0;
        fadeOut = false;

        effectColor.a = alphaValue;
        outLine.effectColor = effectColor;
        hasDisabled = true;
    }
}
