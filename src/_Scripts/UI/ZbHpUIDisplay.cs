/*
 * Keeps this display visible while an AIGroup is assigned; otherwise clears the Name label and
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZbHpUIDisplay : MonoBehaviour
{
    [HideInInspector] public AIGroup aiGroupScript;

    private Text nameText;

	// Use this for initialization
	void Start ()
    {
        // Needs a direct child named Name that carries a Text.
        nameText = transform.Find("Name").GetComponent<Text>();
    }

    void Update()
    {
        if (aiGroupScript)
        {
            gameObject.SetActive(true);
        }
        else
        {
            nameText.text = string.Empty;
            gameObject.SetActive(false);
        }
    }
}
