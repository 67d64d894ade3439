/*
 * Keeps reusable inactive copies of one prefab, created in Awake, and hands one out per GetObject
 * call once a cooldown counted down in Update has run out. With none inactive it adds one copy, or
 * with forceUpdate reuses the oldest tracked object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
	public GameObject poolObject;
	public int amount = 5;	// 初始物件數量
	public bool willGrow = true;	//物件數量不足時是否會增加，想增加物件數量的話記得amount要設小一點
	public bool forceUpdate;	//物件數量不足時強制更新時間最久的物件
	public float getCD;
	public List<GameObject> pool;	// 物件池
	public List<GameObject> forceUpdatePool;	// 用在forceUpdate的list
	GameObject forceUpdateObj;
	float currentCD;

	void Awake ()
	{
		pool = new List<GameObject>();
		for (int i = 0; i < amount; i++)
		{
			GameObject obj = Instantiate(poolObject);
			obj.SetActive(false);
			pool.Add(obj);
		}

		currentCD = getCD;
	}

	void Update()
	{
		//減少CD
		if(currentCD > 0)
		{
			currentCD -= Time.deltaTime;
		}
		else
		{
			currentCD = 0;
		}
	}

	/// <summary>
	/// Returns null while the cooldown runs or when amount is zero or less; otherwise it restarts
	/// the cooldown before searching, so a call that finds nothing still uses up the cooldown.
	/// </summary>
	public GameObject GetObject()
	{
		//是否有CD
		if(currentCD > 0 || amount <= 0)
		{
			//有
			return null;
		}

		//沒有，重置CD後繼續
		currentCD = getCD;


		//是否有延遲更新的物件(有的話表示設定為延遲更新，需要強制更新物件時會調用到的kill)
		if(forceUpdate)
		{
			//有。程式再確認裡面有沒有已經被關閉的物件
			//重新撈裡面仍然還開啟物件
			for(int i =0; i < forceUpdatePool.Count;i ++)
			{
				if(!forceUpdatePool[i].activeSelf)//如果不是開啟狀態
				{
					forceUpdatePool.Remove(forceUpdatePool[i]);//移除
					// Stepping back keeps the index on the element that shifted into the removed
					// slot.
					i--;
				}
			}
		}


		//遍歷額池裡面每個物件
		for (int i = 0; i < pool.Count; i++)
		{
			//取關閉的小一個物件
			if (!pool[i].activeSelf)
			{
				//撈到的加到更新池。有使用forceUpdate才有作用
				if(forceUpdate)
				{
					forceUpdatePool.Add(pool[i]);
				}
				//返回物件
				return pool[i];
			}
		}


		//如果物件數量不足的話，繼續掃描是否持續添加
		if (willGrow)
		{
			GameObject obj = Instantiate(poolObject);
			// Copies added here never enter forceUpdatePool, so forceUpdate cannot reuse them.
			pool.Add(obj);//只會增加一次，需要持續增加請大幅提高amount數量
			return obj;
		}

		//完全不夠用的狀況
		//使用強制更新
		if(forceUpdate && forceUpdatePool.Count > 0 && forceUpdatePool[0])
		{
			// Moving the head to the tail rotates the list, for example [A,B,C] becomes [B,C,A],
			// so the next forced reuse takes B.
			forceUpdateObj = forceUpdatePool[0];
			forceUpdatePool.Remove(forceUpdateObj);
			forceUpdatePool.Add(forceUpdateObj);
			forceUpdateObj.SetActive(false);//設定位置之前先關一次，過Unity崩潰問題，不確定有沒有用
			
			return forceUpdateObj;
		}
		return null;
	}
}
