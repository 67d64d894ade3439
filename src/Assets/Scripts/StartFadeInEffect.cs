/*
 * Fades a full-screen Image out after startup. The screen is cleared to black, then after 0.5 s
 * the color eases toward transparent black at deltaTime*5 per frame for 0.3 s, and then the object
 * deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartFadeInEffect : MonoBehaviour
{
	Image panelImage;
	Color targetColor;
	bool startFade;
	public bool enableLerp = true;

	void Start()
	{
		GL.Clear(false, true, Color.black);
		panelImage = GetComponent<Image>();
		targetColor = new Color(0f, 0f, 0f, 0f);
		startFade = false;
		Invoke("StartFade", 0.5f);
	}

	void Update()
	{
		if(startFade && enableLerp)
		{
			panelImage.color = Color.Lerp(panelImage.color, targetColor, Time.deltaTime * 5f);
		}
	}

	void StartFade()
	{
		startFade = true;
		Invoke("StopFade", 0.3f);
	}

	void StopFade()
	{
		startFade = false;
		this.gameObject.SetActive(false);
	}
}
