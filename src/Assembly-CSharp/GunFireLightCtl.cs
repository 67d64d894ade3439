/*
 * Flashes a Light each time the object is enabled: OnEnable lights it at intensity 1 if the
 * graphics level reaches targetGraphics, and Update fades it to zero, then disables it.
 */
using UnityEngine;

public class GunFireLightCtl : MonoBehaviour
{
    
    /// <summary>
    /// Lowest graphicsLevel that shows the flash.
    /// </summary>
    public int targetGraphics;
    
    private Light lightComponent;		//cached light component

    private float lightIntensity;
	
    private void Update()
    {

        if (lightComponent.enabled)
        {
            // Drops 5 per second, so the flash lasts about 0.2 seconds.
            if (lightIntensity > 0f)
            {
                //fade out light
                lightIntensity -= Time.deltaTime * 5f;
                lightComponent.intensity = lightIntensity;
            }
            else
            {
                //disable component
                lightIntensity = 0f;
                lightComponent.intensity = lightIntensity;
                lightComponent.enabled = false;
            }
        }
    }

    private void OnEnable()
    {
        if (!lightComponent)
        {
            lightComponent = GetComponent<Light>();
        }
      
        // Otherwise the light stays off and Update skips it.
        if (DataBase.dataBaseScript.graphicsLevel >= targetGraphics)
        {
           
            lightComponent.enabled = true;
            lightIntensity = 1f;
            lightComponent.intensity = lightIntensity;
        }        
        else
        {

            lightComponent.enabled = false;
        }
    }
}
