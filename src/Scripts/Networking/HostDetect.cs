using UnityEngine;
using UnityEngine.Networking;

public class HostDetect : MonoBehaviour
{
    
}
