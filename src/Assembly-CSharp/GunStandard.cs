/*
 * A networked weapon stand takes a gun object from a pool named after the weapon, places it at the
 * stand's position under the player control object, spins it each frame, and removes it when
 * flagged. The server picks the weapon, either at random or as set by SetTargetWeapon, and records
 * the position, both as synced fields. Clients read those fields and build their own copy after a
 * half-second delay. DestroyThis sets the synced flag, and each peer's Update then deactivates its
 * copy; only the server drops the stand from DataTemp's list and destroys the network object a
 * second later.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
public class GunStandard : NetworkBehaviour
{
    /// <summary>
    /// Each synced field has a dirty bit (startPos 1, weaponName 2, willDestroy 4) and changes only
    /// through its Network property so the change is sent.
    /// </summary>
    [SyncVar]
    private Vector3 startPos;
    [SyncVar]
    private string weaponName;
    [SyncVar]
    private bool willDestroy;
    
    GameObject gun;
    Guns gunScript;
    Transform gunTrans;
    bool destroying;
    bool randomWeapon = true;
    int randomIndex;

    void Start()
    {

        if (isServer)
        {
            NetworkstartPos = transform.position;



            // A chosen weapon only sticks if SetTargetWeapon ran before Start; otherwise the int
            // overload of Random.Range excludes its maximum, so randomIndex runs from 0 to
            // weapons.Length-1.
            if (randomWeapon == true)
            {
                randomIndex = UnityEngine.Random.Range(0, WeaponsManager.weaponsManagerScript.weapons.Length);
                NetworkweaponName = WeaponsManager.weaponsManagerScript.weapons[randomIndex].name;
            }

            // The pool is found by path from the synced name, so weaponName must match a child of
            // ObjectPool.
            gun = GameObject.Find("/ObjectPool/" + weaponName).GetComponent<ObjectPool>().GetObject();
            gunScript = gun.GetComponent<Guns>();
            gunScript.StartWeaponUnitDetect(weaponName);
            gunScript.SendGunStandardClass(this);

            gunTrans = gun.transform;
            gunTrans.position = startPos;
            gunTrans.rotation = Quaternion.identity;
            gunTrans.SetParent(PlayerControl.singleton.transform);


            gun.SetActive(true);


            DataTemp.dataTemp.gunStandard.Add(this);
        }
        else
        {
            //不加延时的话应该无法发送GunStandardClass到Guns脚本
            Invoke("CreatGunClient", 0.5f);
        }


    }

    // Update is called once per frame 
    void Update()
    {


        if (gun && gun.activeInHierarchy)
        {
            RotateGun();
            
        }

        // The destroying guard makes this branch run once per peer, even though willDestroy stays
        // true.
        if (willDestroy == true && destroying == false)
        {
           
            destroying = true;

            // gunScript is still null on a client whose delayed CreatGunClient hasn't run yet;
            // cancelling it stops a gun being taken from the pool after the stand is gone.
            if(gunScript)
            {
                gunScript.StopWeaponUnitDetect();
                gun.SetActive(false);
                
            }
            else
            {
                CancelInvoke("CreatGunClient");
            }

            if (isServer)
            {
                DataTemp.dataTemp.gunStandard.Remove(this);
                // The one-second delay lets the willDestroy change reach clients first, so their
                // Update can deactivate their gun copy.
                Invoke("DestroyDelay", 1f);
            }
            

        }

       
    }

    /// <summary>
    /// Client counterpart of the server branch in Start; it relies on startPos and weaponName
    /// having already arrived from the server.
    /// </summary>
    void CreatGunClient()
    {
        
        gun = GameObject.Find("/ObjectPool/" + weaponName).GetComponent<ObjectPool>().GetObject(); 
        gunScript = gun.GetComponent<Guns>();
        gunScript.StartWeaponUnitDetect(weaponName);
        gunScript.SendGunStandardClass(this);
        gunTrans = gun.transform;
        gunTrans.position = startPos;
        gunTrans.rotation = Quaternion.identity;
        gunTrans.SetParent(PlayerControl.singleton.transform);


        gun.SetActive(true);
    }

    void RotateGun()
    {
        // Turns one degree per frame about local Y, so the spin speed follows the frame rate.
        gunTrans.Rotate(Vector3.up);
    }

    public void DestroyThis()
    {
        NetworkwillDestroy = true;
    }

    void DestroyDelay()
    {
        NetworkServer.Destroy(gameObject);
    }
    /// <summary>
    /// Returns the synced flag, not the local destroying guard, so on the server it is true as soon
    /// as DestroyThis runs.
    /// </summary>
    public bool GetDestroying
    {
        get
        {
            return willDestroy;
        }
    }
    /// <summary>
    /// Has no effect on clients; on the server it only matters if called before Start picks a
    /// weapon.
    /// </summary>
    public void SetTargetWeapon(string _weaponName)
    {
        if (isServer)
        {
            randomWeapon = false;
            NetworkweaponName = _weaponName;
        }
    }
    private void UNetVersion()
    {
    }

    public Vector3 NetworkstartPos
    {
        get
        {
            return this.startPos;
        }
        [param: In]
        set
        {
            // SetSyncVar stores the value and marks bit 1 dirty when it changes.
            base.SetSyncVar<Vector3>(value, ref this.startPos, 1u);
        }
    }
    
    public string NetworkweaponName
    {
        get
        {
            return this.weaponName;
        }
        [param: In]
        set
        {
            base.SetSyncVar<string>(value, ref this.weaponName, 2u);
        }
    }

    public bool NetworkwillDestroy
    {
        get
        {
            return this.willDestroy;
        }
        [param: In]
        set
        {
            base.SetSyncVar<bool>(value, ref this.willDestroy, 4u);
        }
    }

    /// <summary>
    /// A full write sends all three fields with no mask. A delta write sends the dirty mask once,
    /// before the first changed field, then each changed field in bit order; for example, mask 5
    /// writes the mask, startPos, then willDestroy. With nothing dirty it still writes the mask but
    /// returns false.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.Write(this.startPos);
            writer.Write(this.weaponName);
            writer.Write(this.willDestroy);
            return true;
        }
        bool wroteDirtyBits = false;
        if ((base.syncVarDirtyBits & 1u) != 0u)
        {
            if (!wroteDirtyBits)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                wroteDirtyBits = true;
            }
            writer.Write(this.startPos);
        }
        if ((base.syncVarDirtyBits & 2u) != 0u)
        {
            if (!wroteDirtyBits)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                wroteDirtyBits = true;
            }
            writer.Write(this.weaponName);
        }
        if ((base.syncVarDirtyBits & 4u) != 0u)
        {
            if (!wroteDirtyBits)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                wroteDirtyBits = true;
            }
            writer.Write(this.willDestroy);
        }
        if (!wroteDirtyBits)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return wroteDirtyBits;
    }
    /// <summary>
    /// Must read in the same order OnSerialize writes: all three fields for the initial state,
    /// otherwise the mask and then only the flagged fields.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            this.startPos = reader.ReadVector3();
            this.weaponName = reader.ReadString();
            this.willDestroy = reader.ReadBoolean();
            return;
        }
        int dirtyBits = (int)reader.ReadPackedUInt32();
        if ((dirtyBits & 1) != 0)
        {
            this.startPos = reader.ReadVector3();
        }
        if ((dirtyBits & 2) != 0)
        {
            this.weaponName = reader.ReadString();
        }
        if ((dirtyBits & 4) != 0)
        {
            this.willDestroy = reader.ReadBoolean();
        }
    }
}
