/*
 * Walks the agent to goal, then a coroutine keeps comparing its position with goal's position
 * and, on arrival, plays idle and retargets a random waypoint.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class move : MonoBehaviour {

	public Transform[] destinations;
	public Transform goal;
	public static bool rand;

	NavMeshAgent agent;


	void Start () {
		agent = GetComponent<NavMeshAgent> ();
		agent.destination = goal.position;
		GetComponent<Animation> ().Play ("HUMAN_WALK");
		rand = true;
		StartCoroutine (randomDestination());
	}


	private IEnumerator randomDestination() {
		while (rand) {
			yield return new WaitForSeconds(0);
			Debug.Log("randomDestination");
			if (transform.position == goal.position) {

				GetComponent<Animation> ().Play ("HUMAN_IDLE");
				// Integer Range excludes 4, so destinations needs at least four entries.
				int n = UnityEngine.Random.Range (0, 4);
				goal = destinations [n];
				agent.destination = goal.position;
				Debug.Log ("destination = "+n);
			}
		}

			}
}
