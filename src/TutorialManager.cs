/*
 * Runs a step-by-step tutorial. The first instance picks the Korean root or the other root by
 * system language, collects the root's children that carry a TutorialValue in child order, and
 * starts the Appear fade. Input is ignored while Appear is active. After that, each key press
 * advances the current TutorialValue, and once the list is used up the Disappear object is shown.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Facebook;
using LitJson;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager instance;

	public GameObject[] tutorialRoot;
	
	public List<TutorialValue> listTutorials;

	public int nowAddress;

	public GameObject Disappear;
	public GameObject Appear;

	private bool touch = false;
	void Start ()
	{
		if(instance == null)
		{
			nowAddress = 0;
			listTutorials = new List<TutorialValue>();

			instance = this;

			GameObject root = null;
			if(Application.systemLanguage == SystemLanguage.Korean)
			{
				root = tutorialRoot[0];
				root.active = true;
			}
			else
			{
				root = tutorialRoot[1];
				root.active = true;
			}
				

			for(int i=0; i<root.transform.GetChildCount(); i++)
			{
				TutorialValue val = root.transform.GetChild(i).gameObject.GetComponent<TutorialValue>();
				
				if(val != null)
					listTutorials.Add(val);
			}
			
			TweenAlpha alpha = Appear.GetComponent<TweenAlpha>();
			alpha.enabled = true;
		}
	}
	
	void Update ()
	{
		if(Appear.active)
			return;

		if(Input.anyKeyDown)
		{
			// When NextStep returns false that tutorial is finished, so it is hidden and the next
			// one is shown. After the last tutorial, the following key press activates Disappear.
			if(nowAddress < listTutorials.Count)
			{
				if(!listTutorials[nowAddress].NextStep())
				{
					listTutorials[nowAddress++].gameObject.active = false;

					if(nowAddress < listTutorials.Count)
						listTutorials[nowAddress].gameObject.active = true;
				}
			}
			else
			{
				Disappear.active = true;
			}
		}
	}

	public void EndAppear()
	{
		Appear.active = false;
	}

	public void GoLobby()
	{
		// Records the tutorial as done before loading the lobby scene.
		PlayerPrefs.SetInt("TUTORIAL", 1);
		Application.LoadLevel("lobby");
	}
}
