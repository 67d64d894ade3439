/*
 * Starts the scene's NetworkManager either as host or as a client of the stored address, according
 * to DataBase's networkInfo.
 */
using UnityEngine;
using UnityEngine.Networking;

public class HostDetect : MonoBehaviour
{
    void Start()
    {
        // on the map's NetworkManager
        NetworkManager manager = GetComponent<NetworkManager>();

        if (DataBase.dataBaseScript.networkInfo.isServer)
        {
            manager.StartHost();
        }
        else
        {
            // The address must be set before StartClient, which connects to it.
            manager.networkAddress = DataBase.dataBaseScript.networkInfo.address;
            manager.StartClient();
        }
    }
}
