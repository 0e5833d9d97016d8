/*
 * Shows a two-digit wave number that fades out, then hides itself and stops updating once its
 * alpha tween ends.
 */
using UnityEngine;

public class WaveManager : MonoBehaviour 
{
	public static WaveManager instance;

	public UISprite root;
	public UISprite number0;
	public UISprite number00;

	public TweenAlpha alpha;

	void Start () 
	{
		if(instance == null)
			instance = this;
	}
	
	public void OnDestroy()
	{
		instance = null;
	}

	void Update()
	{
		if(alpha.enabled == false)
		{
			root.gameObject.active = false;
			this.enabled = false;
		}
	}

	public void SetWave(int stage)
	{
		if(stage > 10)
			return;

		this.enabled = true;

		// Splits the stage into digits: stage 7 gives ones 7 and tens 0, and stage 10 gives ones 0
		// and tens 1.
		int ones = stage % 10;
		int tens = stage / 10;
				
		number0.spriteName = "wave_num" + ones.ToString();
		number00.spriteName = "wave_num" + tens.ToString();
		
		alpha.enabled = true;
		alpha.ResetToBeginning();
		alpha.Play();
		
		root.gameObject.active = true;
	}
	
}
