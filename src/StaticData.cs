/*
 * Holds the scene objects UIEvent's credits and start-game handlers switch: the menu buttons
 * hidden while the credits show, the credits popup and its close button, and the fade-out
 * (a TweenColor) that runs before the stage loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticData : MonoBehaviour
{
	public static StaticData instance;

	public List<GameObject> lobbyButtons = new List<GameObject>();
	public AnimationMaker PopupCredits;
	public GameObject CreditsBtn;
	public GameObject FadeOut;

	void Start()
	{
		if(instance == null)
		{
			instance = this;
		}
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
}
