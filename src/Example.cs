/*
 * Sends installed, level-up (15) and buyer (100.0) events through SocketManager after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Example : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(lateStart());
    }

    IEnumerator lateStart()
    {
        // Sending waits half a second after Start.
        yield return new WaitForSeconds(0.5f);

		SocketManager.instance.SendInstalled ();
		SocketManager.instance.SendLevelUp (15);
		SocketManager.instance.SendBuyer (100.0f);
	}
}
