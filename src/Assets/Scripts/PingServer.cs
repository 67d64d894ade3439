/*
 * Pings each region address once, picks the one with the lowest reply time and switches RegionUI
 * to it, doing this only once per database session. For example, times 80, no reply, 45 give index
 * 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking.NetworkSystem;

public class PingServer : MonoBehaviour
{
	public static PingServer singleton;

	int fastestIpIndex = 0;
	Ping ping;
	int timeOut;
	bool pingFinished;

	/// <summary>
	/// Starting best time; any real reply under it wins.
	/// </summary>
	int timeTmp = 1000000;

	void Awake ()
	{ 
		singleton = this;
	}

	void Start ()
	{
		// With no connection, no regions or a ping already done, it is marked finished at once.
		if(Application.internetReachability != NetworkReachability.NotReachable && RegionUI.singleton && RegionUI.singleton.regionsIP.Length > 0 && !DataBase.dataBaseScript.hasPing)
		{
			StartCoroutine(StartPing());
		}
		else
		{
			pingFinished = true;
		}
	}


	IEnumerator StartPing ()
	{
		yield return new WaitForSeconds(0.5f);

		for(int i=0; i<RegionUI.singleton.regionsIP.Length; i++)
		{
			ping = new Ping(RegionUI.singleton.regionsIP[i]);

			// Waits up to 50 steps of 0.1 s, about 5 s; the 51st check breaks with timeOut above
			// 50, so a timed-out address is not considered below.
			while(!ping.isDone)
			{
				timeOut ++;
				if(timeOut > 50)
				{
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}

			// A negative time means no reply and is ignored; ties keep the earlier index.
			if(timeOut <= 50 && ping.time >= 0 && ping.time < timeTmp)
			{
				timeTmp = ping.time;
				fastestIpIndex = i;
			}
			timeOut = 0;
		}

		pingFinished = true;
		Debug.Log("Ping: " + timeTmp);

		// Setting hasPing makes later Start calls skip pinging.
		if(DataBase.dataBaseScript && !DataBase.dataBaseScript.hasPing)
		{
			RegionUI.singleton.ChangeRegion(fastestIpIndex);
			DataBase.dataBaseScript.hasPing = true;
		}
	}

	public bool IsFinished
	{
		get {return pingFinished;}
	}

	public int FastestIpIndex
	{
		get {return fastestIpIndex;}
	}
}
