/*
 * Keeps the object at its parent's origin and enables its collider only while it moves at least 15
 * units per second in world space.
 */
using UnityEngine;

public class FixBall : MonoBehaviour
{

	public Vector3 prePosition;
	// Use this for initialization
	void Start ()
	{
		prePosition = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.localPosition = Vector3.zero;
		
		
		// The threshold scales with frame time; for example, at 0.02 seconds a frame the object
		// must move 0.3 units.
		if((prePosition - transform.position).magnitude < 15f * Time.deltaTime)
		{
			GetComponent<Collider>().enabled = false;
		}
		else
		{
			GetComponent<Collider>().enabled = true;
		}

		prePosition = transform.position;
	}
}
