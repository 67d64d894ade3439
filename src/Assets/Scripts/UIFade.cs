/*
 * Animates a marker that fades and grows at the screen position of followPos. Enabling it resets
 * alpha to 1 and size to 10×10. Each frame alpha drops 0.05 and each side grows by 4, so after
 * about 20 frames it is near 90×90 and disables itself. OnDisable restores the starting state.
 */
using UnityEngine;

public class UIFade : MonoBehaviour
{
	CanvasGroup fadeCanvasGroup;
	RectTransform rectTrans;
	Vector2 sizeIncrease;
	Transform selfTrans;
	[HideInInspector]
	public Vector3 followPos;

	void OnEnable()
	{
		if(!fadeCanvasGroup)
		{
			fadeCanvasGroup = GetComponent<CanvasGroup>();
		}

		if(!rectTrans)
		{
			rectTrans = GetComponent<RectTransform>();
		}

		fadeCanvasGroup.alpha = 1f;
		rectTrans.sizeDelta = new Vector2(10f, 10f);
		sizeIncrease = new Vector2(4f, 4f);
		selfTrans = transform;
	}

	void Update()
	{
		fadeCanvasGroup.alpha -= 0.05f;
		rectTrans.sizeDelta += sizeIncrease;

		if(fadeCanvasGroup.alpha <= 0f)
		{
			this.gameObject.SetActive(false);
		}

		// followPos is a world position, converted to screen space each frame through the main
		// camera.
		selfTrans.position = Camera.main.WorldToScreenPoint(followPos);
	}

	void OnDisable()
	{
		fadeCanvasGroup.alpha = 1f;
		rectTrans.sizeDelta = new Vector2(10f, 10f);
	}
}
