/*
 * Persistent singleton that, on WebGL only, picks a target resolution from the stored graphics
 * level and applies it fullscreen 0.1 seconds after startup. Copies created by later scene loads
 * destroy themselves. SetScreenResolution can be called again after the graphics level changes.
 */
using UnityEngine;

public class SetResolution : MonoBehaviour
{
    public static SetResolution setResolutionScript;

    int scaleWidth;
    int scaleHeight;
    int designWidth = 960;
    int designHeight = 640;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        if (setResolutionScript)
        {
            Destroy(gameObject);
        }
        else
        {
            setResolutionScript = this;
            Invoke("SetDelay", 0.1f);
        }
    }

    void SetDelay()
    {
        SetScreenResolution();
    }

    public void SetScreenResolution()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            int width = Screen.currentResolution.width;
            int height = Screen.currentResolution.height;

            if (DataBase.dataBaseScript.graphicsLevel == 0)
            {
                designWidth = 960;
                designHeight = 640;
            }
            else if (DataBase.dataBaseScript.graphicsLevel == 1)
            {
                designWidth = 1280;
                designHeight = 720;
            }
            else if (DataBase.dataBaseScript.graphicsLevel == 2)
            {
                designWidth = 1280;
                designHeight = 720;
            }
            else if (DataBase.dataBaseScript.graphicsLevel == 3)
            {
                designWidth = 1920;
                designHeight = 1080;
            }

            // If the screen is smaller than the design size in either dimension, the method leaves
            // the resolution unchanged.
            if (width < designWidth || height < designHeight)
            {
                return;
            }

            float designAspect = (float)designWidth / designHeight;
            float screenAspect = (float)width / height;

            // The design size is widened or heightened to match the screen's aspect ratio. For
            // example, 1280x720 on a 2560x1080 screen (aspect about 2.37) becomes floor(720 *
            // 2.37) = 1706 by 720.
            if (designAspect < screenAspect)
            {
                designWidth = Mathf.FloorToInt(designHeight * screenAspect);
            }
            else if (designAspect > screenAspect)
            {
                designHeight = Mathf.FloorToInt(designWidth / screenAspect);
            }

            // After the size check and the flooring above, the adjusted width does not exceed the
            // screen width, so the adjusted design size is what gets applied.
            float scale = (float)designWidth / width;
            if (scale <= 1)
            {
                scaleWidth = designWidth;
                scaleHeight = designHeight;
            }

            Screen.SetResolution(scaleWidth, scaleHeight, true);
        }
    }
}
