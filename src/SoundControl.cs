/*
 * The stage's sounds. Nothing is heard here: each request is written to the log as the sound it
 * would play (effects at their position, the map's music, the rain loop).
 */
using UnityEngine;

public class SoundControl : MonoBehaviour
{
	public static SoundControl instance;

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

	public void MakeEffectHit(Vector3 position)
	{
		Play("hit", position);
	}

	public void MakeExplosionEffect(Vector3 position, ELEMENT element)
	{
		Play("explosion " + element, position);
	}

	public void MakeEffectMonsterDie(Vector3 position)
	{
		Play("monster die", position);
	}

	public void MakeEffectSwing(Vector3 position)
	{
		Play("swing", position);
	}

	public void MakeEffectItemGet(Vector3 position)
	{
		Play("item get", position);
	}

	public void MakeThunderBig(Vector3 position)
	{
		Play("thunder big", position);
	}

	public void MakeThunderSmall(Vector3 position)
	{
		Play("thunder small", position);
	}

	public void SetBGM(MAPTYPE type)
	{
		Debug.Log("sound: music " + type);
	}

	public void SetRain()
	{
		Debug.Log("sound: rain");
	}

	void Play(string sound, Vector3 position)
	{
		Debug.Log("sound: " + sound + " at " + position.x.ToString("0.0") + ", " + position.z.ToString("0.0"));
	}
}
