/*
 * The lobby's character line-up: UIEvent hides listPlayers while the credits show, shows them
 * again and calls Reset, which selects the saved character once more.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSelecter : MonoBehaviour
{
	public static PlayerSelecter instance;

	public List<GameObject> listPlayers = new List<GameObject>();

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

	public void Reset()
	{
		Lobby.Instance.SelectCharacter((int)InGameData.instance.data.type);
	}
}
