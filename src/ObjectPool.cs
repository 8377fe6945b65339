/*
 * Keeps instances of one prefab, created inactive under this object, and hands out any that is not
 * active in the hierarchy. Occupy builds a new list of pooledAmount copies, Clear destroys them,
 * and callers mark an object taken by activating it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
	public GameObject pooledObject;
	public int pooledAmount = 20;
	public bool willGrow = true;
	List<GameObject> pooledObjects;
	
	// Filled on Awake, before any Start can clean up or spawn from the pool.
	void Awake()
	{
		Occupy();
	}
	
	public void Clear()
	{
		for(int i = 0; i < pooledObjects.Count; i++)
		{
			Destroy(pooledObjects[i]);
		}
		pooledObjects.Clear();
	}
	
	public void Occupy()
	{
		pooledObjects = new List<GameObject>();
		for(int i = pooledObjects.Count; i < pooledAmount; i++)
		{
			GameObject obj = Instantiate(pooledObject) as GameObject;
			obj.transform.parent = transform;
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}
	
	public List<GameObject> GetActiveInHierarchy()
	{
		List<GameObject> active = new List<GameObject>();
		for(int i = 0; i < pooledObjects.Count; i++)
		{
			if(pooledObjects[i].activeInHierarchy) { active.Add(pooledObjects[i]); }
		}
		return active;
	}
	
	/// <summary>
	/// Returns null if Occupy has not built the list yet.
	/// </summary>
	public GameObject GetPooledObject()
	{
		if(pooledObjects == null){
			return null;
		}

		for(int i = 0; i < pooledObjects.Count; i++)
		{
			if(!pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}
		// Once every instance is active, willGrow adds a new instance to the list; otherwise the
		// caller gets null.
		if (willGrow) {
			var obj = Instantiate(pooledObject) as GameObject;
			pooledObjects.Add(obj);
			return obj;
		}
		return null;
	}	
	
}
