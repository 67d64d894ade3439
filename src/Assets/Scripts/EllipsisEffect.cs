/*
 * Animates trailing dots after originText: every 0.2 seconds one dot is added, and after
 * maxEllipsisAmount dots the text returns to plain originText. With the default of 3, a cycle
 * shows Text, Text., Text.., Text... and then Text again.
 */
using UnityEngine;
using UnityEngine.UI;

public class EllipsisEffect : MonoBehaviour {

    public int maxEllipsisAmount = 3;

    public string originText;
    private string currentText;
    private Text textComp;
    private float deltaTime;
    private int currentEllipsisAmount;

    void Start() {
        currentText = originText;
        textComp = GetComponent<Text>();
    }

    void Update() {

        // Without a Text component on this object, nothing runs.
        if (textComp) {

            deltaTime += Time.deltaTime;

            if (deltaTime >= 0.2f) {

                currentEllipsisAmount++;
                currentText += ".";

                if (currentEllipsisAmount > maxEllipsisAmount) {
                    currentEllipsisAmount = 0;
                    currentText = originText;
                }

                textComp.text = currentText;

                deltaTime = 0f;

            }
            

        }

    }

}
