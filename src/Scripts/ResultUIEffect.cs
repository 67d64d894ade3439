/*
 * Animates a result panel each time it is enabled: its width grows from 30 to the enabled size,
 * then the text shows and the image fades from opaque white to transparent. Three seconds after
 * enabling, fadeOut flips, so Update shrinks the width back toward 30, restores the full size and
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultUIEffect : MonoBehaviour
{
    Image resultImage;
    Color resultColor;
    Color targetColor;
    RectTransform rectTrans;
    Vector2 currentSize;
    Vector2 targetSize;
    Vector2 fadeOutSize;
    Vector2 fadeInSize;
    Text resultText;
    bool fadeOut;

    void Update() {
        if (fadeOut) {
            if (rectTrans) {
                resultText.enabled = false;
                currentSize = Vector2.Lerp(currentSize, fadeOutSize, Time.deltaTime * 8);
                rectTrans.sizeDelta = currentSize;
            }
            // Lerp only approaches its target, so a 5-unit margin ends the shrink. The full size
            // is restored so that the next OnEnable reads it again as its target.
            if (currentSize.x <= fadeOutSize.x + 5) {
                rectTrans.sizeDelta = fadeInSize;
                gameObject.SetActive(false);
            }
        }
        else {
            if (rectTrans) {
                currentSize = Vector2.Lerp(currentSize, targetSize, Time.deltaTime * 8);
                rectTrans.sizeDelta = currentSize;
            }
            if (resultImage && currentSize.x >= targetSize.x - 1) {
                resultText.enabled = true;
                resultColor = Color.Lerp(resultColor, targetColor, Time.deltaTime * 10);
                resultImage.color = resultColor;
            }
        }
    }

    void OnEnable() {
        fadeOut = false;
        resultText = transform.Find("Text").GetComponent<Text>();
        resultText.enabled = false;
        resultImage = transform.Find("Image").GetComponent<Image>();
        resultColor = new Color(1, 1, 1, 1);
        targetColor = new Color(1, 1, 1, 0);
        rectTrans = GetComponent<RectTransform>();
        // The full size is read from sizeDelta on enable, so a 200×50 panel starts at 30×50 and
        // grows back to 200×50.
        currentSize = new Vector2(30, rectTrans.sizeDelta.y);
        fadeOutSize = currentSize;
        fadeInSize = rectTrans.sizeDelta;
        targetSize = rectTrans.sizeDelta;
        rectTrans.sizeDelta = currentSize;
        Invoke("ResultUIFadeOut", 3);
    }

    void ResultUIFadeOut() {
        fadeOut = true;
    }
}
