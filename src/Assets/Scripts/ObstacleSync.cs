/*
 * Places one networked obstacle on the server and every client and removes it everywhere once the
 * server's copy goes inactive. The server fills the synced type, position and rotation through
 * SendObstacleInfo; each peer then waits briefly in CreatObstacle, takes a matching object from a
 * named pool and places it. Sentry-type obstacles are linked back to this component so their shots
 * can be shown on clients through the RPCs. The server polls its own pooled object and, once it
 * deactivates, tells clients to hide theirs before destroying this network object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class ObstacleSync : NetworkBehaviour
{
	/// <summary>
	/// Synced obstacle kind; -2 matches no branch in CreatObstacle, so nothing is spawned unless
	/// SendObstacleInfo ran before the delay ended.
	/// </summary>
	[SyncVar] private int obstacleType = -2;
	[SyncVar] private Vector3 obstaclePos = Vector3.zero;
	[SyncVar] private Quaternion obstacleRot = Quaternion.identity;
	[SyncVar] public Quaternion sentry1Rot;
	[SyncVar] public Quaternion sentry2Rot;

	/// <summary>
	/// Shared by the create, check and hide steps; also null-checked before use.
	/// </summary>
	private GameObject obstacleObj;//store for destroy command
	/// <summary>
	/// Set only for types -1 and 3; the fire RPCs do nothing while it is null.
	/// </summary>
	private SentryGun sentryGun;

	void Start ()
	{
        if (NetworkPlayerCtrl.networkCtrl.isServer)//server
        {
            StartCoroutine(CreatObstacle(0.1f));

            InvokeRepeating("CheckExist", 0.2f, 0.1f);//check if it has been destroyed,will invoke rpc
        }
        else//clients:0.5 seconds to execute CreatObstacle
        {
            StartCoroutine(CreatObstacle(0.5f));//If this obstacle is too close to us,we may see it gen.at([0,0,0]) and translate to new position
        }
	}

#region CreatObstacle

	//create props **************************************************************************************************
	IEnumerator CreatObstacle (float timeDelay)
	{
		yield return new WaitForSeconds(timeDelay);

		// Types -1 and 3 differ from 0–2 only in the pool they use and in wiring a SentryGun to
		// this component.
		if(obstacleType == -1)
		{
			obstacleObj = GameObject.Find("/ObjectPool/ObstacleMVP").GetComponent<ObjectPool>().GetObject();
			obstacleObj.transform.position = obstaclePos;
			obstacleObj.transform.rotation = obstacleRot;

		    sentryGun = obstacleObj.GetComponent<SentryGun>();
		    sentryGun.Initialize(this);

            obstacleObj.SetActive(true);
		}
		else if(obstacleType == 0)
		{
			obstacleObj = GameObject.Find("/ObjectPool/Barrier").GetComponent<ObjectPool>().GetObject();
			obstacleObj.transform.position = obstaclePos;
			obstacleObj.transform.rotation = obstacleRot;

            obstacleObj.SetActive(true);
		}
		else if(obstacleType == 1)
		{
			obstacleObj = GameObject.Find("/ObjectPool/Wall").GetComponent<ObjectPool>().GetObject();
			obstacleObj.transform.position = obstaclePos;
			obstacleObj.transform.rotation = obstacleRot;

            obstacleObj.SetActive(true);
		}
		else if(obstacleType == 2)
		{
			obstacleObj = GameObject.Find("/ObjectPool/Spikeweed").GetComponent<ObjectPool>().GetObject();
			obstacleObj.transform.position = obstaclePos;
			obstacleObj.transform.rotation = obstacleRot;

            obstacleObj.SetActive(true);
		}
		else if(obstacleType == 3)
		{
			obstacleObj = GameObject.Find("/ObjectPool/SentryGun").GetComponent<ObjectPool>().GetObject();
			obstacleObj.transform.position = obstaclePos;
			obstacleObj.transform.rotation = obstacleRot;

		    sentryGun = obstacleObj.GetComponent<SentryGun>();
		    sentryGun.Initialize(this);

            obstacleObj.SetActive(true);
        }
	}

	public void SendObstacleInfo (int _type, Vector3 _position, Quaternion _rotation)
	{
		obstacleType = _type;
		obstaclePos = _position;
		obstacleRot = _rotation;
	}
#endregion

#region Check&Destroy
	//Destroy all the clients dynamic props when server destroy this prop ************************************
	void CheckExist ()
	{
		// Deactivation of the server's pooled object is the signal that the obstacle is gone.
		if(obstacleObj && !obstacleObj.activeInHierarchy)
		{
			RpcDestroyMsg();
			// Leaves one second between the RPC and the network destroy, and the polling stops so
			// the RPC fires once.
			Invoke("DestroyDelay", 1.0f);
			CancelInvoke("CheckExist");
		}
	}
		
	void DestroyDelay()
	{
		NetworkServer.Destroy(gameObject);
    }

    [ClientRpc]
	void RpcDestroyMsg ()
	{
		// The host skips this, since its copy is already inactive.
		if(!NetworkPlayerCtrl.networkCtrl.isServer && obstacleObj)
		{
			obstacleObj.SetActive(false);
		}
	}
#endregion

    [ClientRpc]
    public void RpcVisualizeFire(Vector3 _hitPos, Vector3 _hitNor, byte _hitType)
    {
        if (sentryGun)
        {
            sentryGun.FireVisual(_hitPos, _hitNor, _hitType);
        }
    }

    [ClientRpc]
    public void RpcVisualizeFireSecondary()
    {
        if (sentryGun)
        {
            sentryGun.FireSecondaryVisual();
        }
    }

    /// <summary>
    /// Server-side entry points pass the arguments in a closure to SendRPCInternal instead of
    /// calling the RPC directly.
    /// </summary>
    public void CallRpcVisualizeFire(Vector3 _hitPos, Vector3 _hitNor, byte _hitType)
    {
        SendRPCInternal(() => RpcVisualizeFire(_hitPos, _hitNor, _hitType));
    }

    public void CallRpcVisualizeFireSecondary()
    {
        SendRPCInternal(() => RpcVisualizeFireSecondary());
    }

    public Quaternion Networksentry1Rot
    {
        get { return sentry1Rot; }
        // Each rotation uses its own dirty bit (8 and 16) so it is sent separately from the other
        // synced fields.
        set { SetSyncVar(value, ref sentry1Rot, 8u); }
    }

    public Quaternion Networksentry2Rot
    {
        get { return sentry2Rot; }
        set { SetSyncVar(value, ref sentry2Rot, 16u); }
    }
}
