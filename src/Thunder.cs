/*
 * Plays random thunder. Two looping coroutines roll a chance at fixed intervals, play a sound at
 * the player's position, then flash the light, and Update fades the light back down. Start
 * registers only the first instance and records the light's resting intensity. Later instances
 * skip this setup.
 */
using UnityEngine;
using System.Collections;

public class Thunder : MonoBehaviour 
{
	public static Thunder instance = null;
	public Light light;

	public float intensity;
	void Start () 
	{
		if(instance == null)
		{
			instance = this;


			light = GetComponent<Light>();
			intensity = light.intensity;
			StartCoroutine(processLong());
			StartCoroutine(processShort());
			
			
		}
	}
	
	IEnumerator processLong()
	{
		while(true)
		{
			yield return new WaitForSeconds(Mathf.PI);
			if(this.enabled == false)
				break;
			int seed = Random.Range(0, 100);
			// About a 55% chance every π seconds. The short loop uses a 25% chance every 1.3333
			// seconds.
			if(seed < 55)
			{
				SoundControl.instance.MakeThunderBig(PlayerControl.instance.transform.position);
				yield return new WaitForSeconds(0.25f);
				SetKrrrr();
			}
		}
	}


	IEnumerator processShort()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.33330f);
			if(this.enabled == false)
				break;
			int seed = Random.Range(0, 100);
			if(seed < 25)
			{
				SoundControl.instance.MakeThunderSmall(PlayerControl.instance.transform.position);
				yield return new WaitForSeconds(0.15f);
				SetKrrr();
			}
		}
	}

	public void OnDestroy()
	{
		instance = null;
	}

	void Update ()
	{
		// Fades at 0.33 per second, and once at or below the resting value it snaps back to it.
		if(intensity < light.intensity)
		{
			light.intensity -= 0.33f * Time.deltaTime;
		}
		else
		{
			light.intensity = intensity;
		}
	}

	public void SetKrrrr()
	{
		light.intensity = 1.10f;
	}

	public void SetKrrr()
	{
		light.intensity = 0.75f;
	}


}
