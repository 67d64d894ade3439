/*
 * Shows and hides a helicopter object through the singleton set in Awake. CreateHelicopter
 * activates it and restarts its Animator's flyState from time 0, while DestroyHelicopter only
 * deactivates it.
 */
using UnityEngine;

public class HelicopterAnimCtrl : MonoBehaviour
{
    public static HelicopterAnimCtrl singleton;

    public GameObject helicopter;
    public string flyState = "Fly";

    void Awake()
    {
        singleton = this;
    }

    public void CreateHelicopter()
    {
        helicopter.SetActive(true);

        Animator animator = helicopter.GetComponent<Animator>();
        if (animator)
        {
            animator.Play(flyState, -1, 0);
        }
    }

    public void DestroyHelicopter()
    {
        helicopter.SetActive(false);
    }
}
