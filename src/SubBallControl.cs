/*
 * Spawns copies of a template object as children of this object and keeps them orbiting it in a
 * ring. Add clones and registers them, and a coroutine waits one frame before spacing them evenly
 * by angle. Update then spins each one every frame. Both steps use the shared StaticObjectBridge
 * transform as a scratch rotator to turn a yaw angle into a direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubBallControl : MonoBehaviour {

	public GameObject OriginalSubObject;
	public List<GameObject> listSubs;

	public int subNumber;

	public float speed;
	
	void Start ()
	{
		
	}

	public void Add(int addnumber)
	{
		for(int a = 0; a < addnumber; ++a)
		{
			GameObject newObject = (GameObject)GameObject.Instantiate(OriginalSubObject);
			newObject.active = true;
			newObject.transform.parent = transform;
			newObject.transform.localPosition = Vector3.zero;

			listSubs.Add(newObject);

			subNumber++;
		}

		StartCoroutine(postAdd());
	}

	IEnumerator postAdd()
	{
		yield return null;

		for(int a = 0; a < subNumber; ++a)
		{
			listSubs[a].transform.position = transform.position;

			Vector3 t_point = transform.position;
			t_point.y = -0.5f;

			// Even spacing: with 4 subs the angle is 90, so the subs get yaws of 0, 90, 180 and
			// 270.
			float angle = 360.0f / (float)subNumber;

			Vector3 vecAngle = listSubs[a].transform.localEulerAngles;
			vecAngle.y = angle * (float)a;
			vecAngle.y %= 360;
			listSubs[a].transform.localEulerAngles = vecAngle;

			StaticObjectBridge.instance.transform.position = Vector3.zero;
			StaticObjectBridge.instance.transform.localEulerAngles = vecAngle;

			// The rotated scratch transform's right axis gives the direction at that yaw, scaled
			// to a radius of 1.5.
			Vector3 newPosition = StaticObjectBridge.instance.transform.right * 1.5f;
			
			
			listSubs[a].transform.position = newPosition + t_point;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		for(int a = 0; a < subNumber; ++a)
		{
			listSubs[a].transform.position = transform.position;

			Vector3 t_point = transform.position;
			t_point.y = -0.5f;

			float angle = 360.0f / (float)subNumber;

			Vector3 vecAngle = listSubs[a].transform.localEulerAngles;
			// Adds 450 degrees per second (360 × 1.25) to each yaw, wrapped back under 360.
			vecAngle.y += 360.0f * Time.deltaTime * 1.25f;
			vecAngle.y %= 360;
			listSubs[a].transform.localEulerAngles = vecAngle;

			StaticObjectBridge.instance.transform.position = Vector3.zero;
			StaticObjectBridge.instance.transform.localEulerAngles = vecAngle;
			
			Vector3 newPosition = StaticObjectBridge.instance.transform.right * 1.5f;
			
			listSubs[a].transform.position = newPosition + t_point;
		}

	}


}
