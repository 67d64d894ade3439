/*
 * Counts frames until at least one second of frame time has built up, then shows that count in the
 * Text and starts again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsDisplay : MonoBehaviour {

    public GameObject ui;
    private int fps;
    private float deltaTime;
    private Text fpsText;

	// Use this for initialization
	void Start () {
        fpsText = ui.GetComponent<Text>();

        // Deactivating the object also stops Update, so nothing is counted when the setting is
        // off.
        if(!DataBase.dataBaseScript.showFps)
        {
            gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
        deltaTime += Time.deltaTime;
        fps++;

        if(deltaTime >= 1)
        {
            // Resetting to zero drops any time beyond one second, so each window runs slightly
            // longer than a second.
            deltaTime = 0;
            fpsText.text = fps.ToString();
            fps = 0;
        }
	}
}
