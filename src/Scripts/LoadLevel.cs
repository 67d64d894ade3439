/*
 * Loads the "Lab" scene as soon as this object starts, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
	void Start()
    {
        SceneManager.LoadScene("Lab");
	}
}
