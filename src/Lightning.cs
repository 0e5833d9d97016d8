/*
 * Keeps a light at its starting intensity; SetKrrrr and SetKrrr raise it to a fixed flash value,
 * and Update fades it back.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {
	public static Lightning instance;

	public Light light;
	public float intensity;

	// Use this for initialization
	void Start () {
		if(instance == null)
		{
			instance = this;
			light = GetComponent<Light>();
			intensity = light.intensity;
		}
	}
	public void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}

	// Update is called once per frame
	void Update () {
		// Fades at 0.33 per second and snaps to the baseline once reached; from 1.1 back to 0.5
		// takes about 1.8 seconds.
		if(intensity < light.intensity)
		{
			light.intensity -= 0.33f * Time.deltaTime;
		}else {
			light.intensity = intensity;
		}
	}
	public void SetKrrrr()
	{
		light.intensity = 1.1f;
	}
	public void SetKrrr()
	{
		light.intensity = 0.65f;
	}
}
