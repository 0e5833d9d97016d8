using UnityEngine;

public class VolumeControl : MonoBehaviour 
{

	public AudioSource listener;
	public TweenAlpha fadeOut;

	void Start () 
	{}

	// Update is called once per frame
	void Update() 
	{
		if(fadeOut.gameObject.active)
			listener.volume = 1 - fadeOut.alpha;
	}



}
