/*
 * Runs a button cooldown. SetCD restarts the timer, and Update fills the image from 0 to 1,
 * keeping the button disabled until the time has passed. Common buttons play a standby sound when
 * their cooldown ends.
 */
using UnityEngine;
using UnityEngine.UI;
public class Cooling : MonoBehaviour
{
    public Image image;
    public float cdTime = 1.0f;
    [HideInInspector]
    public bool isInCD;
    float currentTime;
    public bool isCommon;
    Button selfButton;
    bool CDTemp;

    void Start()
    {
        // Starting full means the button can be used right away.
        currentTime = cdTime;
        selfButton = GetComponent<Button>();
    }

    void Update()
    {
        if(!gameObject.activeInHierarchy)
        {
            return;
        }

        if (currentTime < cdTime)
        {
            currentTime += Time.deltaTime;
            image.fillAmount = currentTime / cdTime;

            selfButton.interactable = false;
            isInCD = true;
        }
        else
        {
            currentTime = cdTime;
            image.fillAmount = 1.0f;

            selfButton.interactable = true;
            isInCD = false;
        }

        // CDTemp holds last frame's state, so the sound fires once per change.
        if(CDTemp != isInCD)
        {
            if(!isInCD && isCommon)
            {
                RadioSound.radioSound.PlayStandby();
            }
            CDTemp = isInCD;
        }
    }

    public void SetCD()
    {
        if(isCommon)
        {
            cdTime = DataTemp.dataTemp.currentCDTime;
            // Each common use lengthens the next common cooldown: a 10 s cooldown now makes the
            // next one 13 s.
            DataTemp.dataTemp.currentCDTime += 3.0f;
        }
        currentTime = 0.0f;
    }
}
