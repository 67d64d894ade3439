/*
 * Activates or deactivates every direct child of this object as a group and records which state
 * was last requested.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstaclesManager : MonoBehaviour
{
	public static ObstaclesManager	singleton;

	List<GameObject>	obstacles;

	bool	hasActived;


	void Awake ()
	{
		singleton = this;
	}

	void Start ()
	{
		// Built in Start, so the toggle methods must not run before Start.
		obstacles = new List<GameObject>();
		foreach(Transform _obstacle in transform)
		{
			obstacles.Add(_obstacle.gameObject);
		}
	}

	public void ActiveObstacles ()
	{
		for(int i=0; i<obstacles.Count; i++)
		{
			obstacles[i].SetActive(true);
		}
		hasActived = true;
	}

	public void InactiveObstacles ()
	{
		for(int i=0; i<obstacles.Count; i++)
		{
			obstacles[i].SetActive(false);
		}
		hasActived = false;
	}

	/// <summary>
	/// False until ActiveObstacles first runs.
	/// </summary>
	public bool GetActive
	{
		get {return hasActived;}
	}
}
