/*
 * Holds the logo scene's objects for UIEvent: the button that takes the touch to go on, and the
 * fade-out shown when it is touched.
 */
using UnityEngine;

public class StaticData2 : MonoBehaviour
{
	public static StaticData2 instance;

	public GameObject InLobbyButton;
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
