/*
 * Drives a region picker where regionsIP and regionsName are parallel arrays sharing one index.
 * Picking an index stores it in DataBase.dataBaseScript.fastestIpIndex and updates the title.
 * Start finds ConnectionToMaster by scene path before SwitchServer or Connected use it.
 */
using UnityEngine;
using Barebones.MasterServer;
using UnityEngine.UI;


public class RegionUI : MonoBehaviour
{
    public static RegionUI singleton;
    public string[] regionsIP;
    public string[] regionsName;
    public Text title;
    ConnectionToMaster connectionToMaster;

    void Awake()
    {
        singleton = this;
    }

    void Start() {
        connectionToMaster = GameObject.Find("/ConnectionToMaster").GetComponent<ConnectionToMaster>();
        if (DataBase.dataBaseScript) {
            title.text = "Region: " + regionsName[DataBase.dataBaseScript.fastestIpIndex];
        }
    }

    public void ChangeRegion(int _index) {
        DataBase.dataBaseScript.fastestIpIndex = _index;
        title.text = "REGION: " + regionsName[_index];
    }

    /// <summary>
    /// Unlike ChangeRegion, this also reconnects to regionsIP[_index]. Without a found connection,
    /// nothing changes, not even the stored index.
    /// </summary>
    public void SwitchServer(int _index) {
        if (connectionToMaster) {
            connectionToMaster.SwitchServer(regionsIP[_index]);
			DataBase.dataBaseScript.fastestIpIndex = _index;
			title.text = "REGION: " + regionsName[_index];
        }
    }

    public bool Connected {
        get { return connectionToMaster && connectionToMaster.GetConnection().IsConnected; }
    }
}
