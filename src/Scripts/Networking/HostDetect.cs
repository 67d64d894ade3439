using UnityEngine;
using UnityEngine.Networking;

public class HostDetect : MonoBehaviour
{
    void Start()
    {
        NetworkManager manager = GetComponent<NetworkManager>();
        if (!manager)
        {
            manager = NetworkManager.singleton;
        }

        if (DataBase.dataBaseScript.networkInfo.isServer)
        {
            manager.StartHost();
        }
        else
        {
            manager.networkAddress = DataBase.dataBaseScript.networkInfo.address;
            manager.StartClient();
        }
    }
}
