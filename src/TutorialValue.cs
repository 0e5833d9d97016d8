/*
 * Shows the object's children as tutorial steps in child order, one per NextStep call;
 * startAddress is the shown step's index, -1 before any.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialValue : MonoBehaviour {

	public int startAddress;
	public List<GameObject> listStepObjects;

	public void Start(){
		listStepObjects = new List<GameObject> ();
		startAddress = -1;
		for (int i = 0; i < transform.childCount; i++) {
			listStepObjects.Add (transform.GetChild(i).gameObject);
		}

	}
	public bool NextStep(){
		if (startAddress == -1) {
			startAddress = 0;
			listStepObjects [startAddress].active = true;
			return true;
			} else if(startAddress +1 < listStepObjects.Count){
				listStepObjects [startAddress++].active = false;
				listStepObjects [startAddress].active = true;
			return true;
		} else {
			return false;
		}
	}
}
