/*
 * When DataBase.Commander is true at Start, disables every active MeshRenderer on this object and
 * its children; otherwise it does nothing.
 */
using UnityEngine;

public class UnRender : MonoBehaviour
{
        // Use this for initialization
        void Start ()
        {
                if (DataBase.Commander)
                {
                        MeshRenderer[] meshs = GetComponentsInChildren<MeshRenderer>();
                        foreach (MeshRenderer mesh in meshs)
                        {
                                mesh.enabled = false;
                        }
                }
        }
}
