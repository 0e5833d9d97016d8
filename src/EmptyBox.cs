/*
 * Collects finished effects: AddObject deactivates and queues them. The coroutine started in Start
 * destroys the queue, waits a frame, forces a garbage collection and repeats every 3.33 seconds.
 * Clear does the same at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EmptyBox : MonoBehaviour
{
	public static EmptyBox instance;
	
	public List<GameObject> listGameObj = new List<GameObject>();
	
	void Destroy()
	{
		instance = null;
	}
	// Use this for initialization
	void Start ()
	{
		if(instance == null)
		{
			instance = this;
		}
		
		StartCoroutine(GcCaller());
	}
	
	public void OnDestroy()
    {
        instance = null;
    }
	
	public void AddObject(GameObject obj)
	{
		obj.gameObject.active = false;
		listGameObj.Add(obj);
	}
	
	public void Clear()
	{
		int i = 0;
		//destroy Effect Objects in the list
		for(; i < listGameObj.Count; ++i)
		{
			GameObject.Destroy(listGameObj[i]);
		}
		
		listGameObj.Clear();
		System.GC.Collect();
	}
	
	//garbage Collector call Coroutine
	IEnumerator GcCaller()
	{
		while(true)
		{
			int i = 0;
			
			//destroy Effect Objects in the list
			for(; i < listGameObj.Count; ++i)
			{
				GameObject.Destroy(listGameObj[i]);
			}
			
			listGameObj.Clear();
			
			// The one-frame wait lets the queued Destroy calls finish before GC.Collect runs.
			yield return null;
			
			System.GC.Collect();
			
			yield return new WaitForSeconds(3.33f);
		}
	}
}
