/*
 * Compares the object's required graphics level with the player's setting at start: a light above
 * the setting loses its shadows, and any other object above it is deactivated.
 */
using UnityEngine;

public class GraphicsLevelCtl : MonoBehaviour {

    public int targetGraphics = 0;

	// Use this for initialization
	void Start () {
        //检查是否是光源
        Light _light = GetComponent<Light>();

        if(_light)
        {
            // Equal levels keep the shadows; target 2 with setting 1 removes them.
            if(targetGraphics > DataBase.dataBaseScript.graphicsLevel)
            {
                _light.shadows = LightShadows.None;
            }
        }
        else if(targetGraphics > DataBase.dataBaseScript.graphicsLevel)
        {
            gameObject.SetActive(false);
        }
	}
}
