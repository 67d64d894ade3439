/*
 * Spawns networked gun pickups on the server, either one at a given point or a set number spread
 * over the AI waypoints.
 */
using UnityEngine;
using UnityEngine.Networking;
public class WeaponsManager : MonoBehaviour
{
    public static WeaponsManager weaponsManagerScript;
    public GameObject gunStandard;
    public GameObject[] weapons;

    void Awake()
    {
        weaponsManagerScript = this;
    }

    //初始化函数
    void Start()
    {

    }

    public void CreatGunStandard(string weaponName, Vector3 spawnPos)
    {
        // Clients do nothing here; only the server creates and spawns the gun.
        if (NetworkPlayerCtrl.networkCtrl.isServer)
        {
            GameObject _gun = Instantiate(gunStandard, new Vector3(spawnPos.x, spawnPos.y, spawnPos.z), Quaternion.identity);
            NetworkServer.Spawn(_gun);

            // An empty name leaves the target weapon unset; when a name is given, it is applied
            // after Spawn.
            if (weaponName != string.Empty)
            {
                _gun.GetComponent<GunStandard>().SetTargetWeapon(weaponName);
            }
        }
    }

    public void SystemSpawnWeapon()
    {
        int _rand;
        int _weaponSpawn = RulesMenu.singleton.weaponSpawn;

        // Walks the waypoints in order and stops once the count is used up; if there are more guns
        // than waypoints, each waypoint gets one.
        for (int i = 0; i < AISystem.aiSystemSript.aiWayPoint.wayPointTrans.Length; i++)
        {
            if (_weaponSpawn <= 0)
            {
                break;
            }

            // While more waypoints remain than guns, each waypoint gets a gun with 3-in-4 odds,
            // since Random.Range(0, 4) gives 0 to 3. Once the counts match, every remaining
            // waypoint gets one. For example, with 10 waypoints and 3 guns still unplaced at i =
            // 7, waypoints 7, 8 and 9 are filled.
            if (AISystem.aiSystemSript.aiWayPoint.wayPointTrans.Length - i > _weaponSpawn)
            {
                _rand = Random.Range(0, 4);
                if (_rand != 0)
                {
                    // Guns appear 2 units above the waypoint.
                    CreatGunStandard(string.Empty, new Vector3(AISystem.aiSystemSript.aiWayPoint.wayPointTrans[i].position.x, AISystem.aiSystemSript.aiWayPoint.wayPointTrans[i].position.y + 2.0f, AISystem.aiSystemSript.aiWayPoint.wayPointTrans[i].position.z));
                    _weaponSpawn--;
                }
            }
            else
            {
                CreatGunStandard(string.Empty, new Vector3(AISystem.aiSystemSript.aiWayPoint.wayPointTrans[i].position.x, AISystem.aiSystemSript.aiWayPoint.wayPointTrans[i].position.y + 2.0f, AISystem.aiSystemSript.aiWayPoint.wayPointTrans[i].position.z));
                _weaponSpawn--;
            }
        }
    }
}
