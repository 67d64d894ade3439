/*
 * Locks the Dropdown on the same object when DataBase reports allFeaturesTmp as false; with no
 * Dropdown it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureLimit : MonoBehaviour {

    private Dropdown dropDown;

    void Start() {

        dropDown = GetComponent<Dropdown>();

        if (dropDown && !DataBase.dataBaseScript.allFeaturesTmp) {
            dropDown.interactable = false;
        }

        
    }

}
