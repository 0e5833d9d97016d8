/*
 * Spawns effect prefabs at world positions under FXEffectRoot and keeps a pool of 30 floating
 * damage texts. Most Make methods register the ParticleSystem on the clone's first child in
 * listEffectHit. Each frame, Update checks that list, and once a system stops playing it hands the
 * system's parent object to EmptyBox, which deactivates it and later destroys it. Effects that are
 * not registered (coins, teleports, status markers, criticals) are never recycled here. The static
 * instance is set by the first Start and cleared on destroy, and the Make methods read some
 * prefabs through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{	
	/// <summary>
	/// Singleton set by the first EffectManager to run Start; MakeBoomEffect and the element
	/// explosion read their prefabs through this reference rather than through this.
	/// </summary>
	public static EffectManager instance = null;
	private float width;
	private float height;
	private float heightScale;
	private float widthScale;
	public GameObject HitNone;
	public GameObject HitNoneCritical;
	
	public GameObject StunEffect;
	public GameObject SlowEffect;
	public GameObject RootEffect;
	public GameObject SleepEffect;
	public GameObject BleedingNoneEffect;
	public GameObject BleedingFireEffect;
	public GameObject BleedingElectricEffect;
	
	public GameObject[] DeadEffect;
	
	public GameObject LevelUPEffect;
	
	public GameObject CoinDelEffect;

	public GameObject AttackAllEffect;
	public GameObject KillAllEffect;
	
	public GameObject FXEffectRoot;
	
	//make effect (attack effect)
	public GameObject BoomNone;
	public GameObject BoomIce;
	public GameObject BoomFire;
	public GameObject BoomElectric;
	public GameObject BoomDark;
	
	//make effect (explosion effect)
	public GameObject Explosion;
	public Boom	ExplosionBoom;
	public GameObject ExplosionNone;
	public GameObject ExplosionIce;
	public GameObject ExplosionFire;
	public GameObject ExplosionElectric;
	public GameObject ExplosionDark;

	//make effect
	public GameObject TeleportStart;
	public GameObject TeleportEnd;
	public GameObject Slow;
	public GameObject Poision;
	public GameObject TurnUndead;
	public GameObject DeadUndead;
	public GameObject DeadDevil;

	public GameObject Rain;
	public GameObject RainBlack;
	public GameObject Snow;
	public GameObject SnowRed;
	
	public GameObject Fall1;
	public GameObject Fall2;
	
	//class Sub
	public Thunder thunder;
	
	/// <summary>
	/// Systems watched by Update. Each entry must be the first child of a spawned effect, because
	/// its parent is the object that gets recycled.
	/// </summary>
	public List<ParticleSystem> listEffectHit = new List<ParticleSystem>();
	public List<GameObject> listWeaponEffect = new List<GameObject>();
	/// <summary>
	/// Critical prefabs indexed by the ELEMENT enum's integer value, so the order of the list must
	/// match the enum.
	/// </summary>
	public List<GameObject> listCriticals = new List<GameObject>();
	
	public GameObject Coin;
	
	public HUDText TextOriginal;
	/// <summary>
	/// listTexts[i] and listUFT[i] come from the same clone made in Start; a slot is free only
	/// while that UIFollowTarget has no target.
	/// </summary>
	public List<HUDText> listTexts;
	public List<UIFollowTarget> listUFT;
	
	static Dictionary<string,int> tb;
	
	void Destroy()
	{
		instance = null;
	}
	// Use this for initialization
	void Start ()
	{
		if(instance == null)
		{
			instance = this;
		}
		
		width = Screen.width;
		height = Screen.height;
		
		// Expresses the screen in a 600-unit-high frame. For example, a 1200-pixel-high screen
		// gives heightScale 0.5, and a 1920-pixel width gives widthScale 960.
		heightScale = 600.0f / height;
		widthScale = width * heightScale;
		// Clones TextOriginal 30 times under its own parent. GetHudObject loops over exactly 30
		// slots, so the two counts must change together.
		for(int i = 0; i < 30; ++i)
		{
			GameObject text = (GameObject)Instantiate(TextOriginal.gameObject);
			text.transform.parent = TextOriginal.transform.parent;
			text.transform.localPosition = Vector3.zero;
			text.transform.localScale = Vector3.one;
			
			HUDText temp = text.GetComponent<HUDText>();
			UIFollowTarget tempF = text.GetComponent<UIFollowTarget>();
			
			listTexts.Add(temp);
			listUFT.Add(tempF);
		}
	}
	
	/// <summary>
	/// Returns the first pooled HUDText whose follow target is null, or null when all 30 are in
	/// use.
	/// </summary>
	public HUDText GetHudObject()
	{
		HUDText temp = null;
		for(int i = 0; i < 30; ++i)
		{
			if(listUFT[i].target == null)
			{
				temp = listTexts[i];
				break;
			}
		}
		
		return temp;
	}
	
	public void OnDestroy()
    {
        instance = null;
    }
	
	/// <summary>
	/// Chooses the attack prefab by string code. An unmatched code leaves temp null, and then
	/// nothing is spawned or tracked.
	/// </summary>
	public void MakeBoomEffect(Vector3 position,string code)
	{
		GameObject temp = null;
		switch(code)
		{
			case "Dark":
				temp = (GameObject)Instantiate(instance.BoomDark);
				break;
			case "Electric":
				temp = (GameObject)Instantiate(instance.BoomElectric);
				break;
			case "Fire":
				temp = (GameObject)Instantiate(instance.BoomFire);
				break;
			case "Ice":
				temp = (GameObject)Instantiate(instance.BoomIce);
				break;
			case "None":
				temp = (GameObject)Instantiate(instance.BoomNone);
				break;
		}
		
		if(temp != null)
		{
			temp.transform.position = position;
			// Registering the first child's system lets Update recycle the whole clone once that
			// system stops playing.
			listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
			temp.gameObject.active = true;
			// Assigning Transform.parent keeps the world position, so the position set above stays
			// where it is.
			temp.transform.parent = FXEffectRoot.transform;
		}
	}
	
	/// <summary>
	/// Damage is written to ExplosionBoom before Instantiate runs, and the sound is always played
	/// as the Fire element.
	/// </summary>
	public void MakeExplosionEffect(Vector3 position, float Damage)
	{
		ExplosionBoom.fAttack = Damage;
		GameObject temp = null;
		
		temp = (GameObject)Instantiate(instance.Explosion);
		
		temp.transform.position = position;
		listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
		
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
		
		SoundControl.instance.MakeExplosionEffect(position,ELEMENT.Fire);
	}
	
	/// <summary>
	/// After spawning, looks for a Boom on the clone's first child and gives that instance the
	/// damage, so each explosion keeps its own value.
	/// </summary>
	public void MakeExplosionEffect(Vector3 position, ELEMENT code, float Damage)
	{
		GameObject temp = null;
		switch(code)
		{
			case ELEMENT.Dark:
				temp = (GameObject)Instantiate(instance.ExplosionDark);
				break;
			case ELEMENT.Electric:
				temp = (GameObject)Instantiate(instance.ExplosionElectric);
				break;
			case ELEMENT.Fire:
				temp = (GameObject)Instantiate(instance.ExplosionFire);
				break;
			case ELEMENT.Ice:
				temp = (GameObject)Instantiate(instance.ExplosionIce);
				break;
			case ELEMENT.None:
				temp = (GameObject)Instantiate(instance.ExplosionNone);
				break;
		}
		
		temp.transform.position = position;
		listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
		
		SoundControl.instance.MakeExplosionEffect(position,code);
		
		// If the first child has no Boom component, the clone is still spawned and tracked, but no
		// damage is set.
		Boom effectBoom = temp.transform.GetChild(0).gameObject.GetComponent<Boom>();
		
		if(effectBoom != null)
		{
			effectBoom.fAttack = Damage;
		}
	}
	
	public void MakeHit(Vector3 position)
	{
		GameObject temp = null;
		// The integer Range excludes its upper bound, so 0 and 1 each have an even chance, which
		// gives a 50/50 choice between the two hit prefabs.
		int Rand = UnityEngine.Random.Range(0,2);
		if(Rand == 0)
		{
			temp = (GameObject)Instantiate(HitNone);
		}
		else
		{
			temp = (GameObject)Instantiate(HitNoneCritical);
		}
		
		temp.transform.position = position;
		listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}
	
	public void MakeCritical(Vector3 position, ELEMENT element)
	{
		if(element == ELEMENT.Electric)
		{
			Lightning.instance.SetKrrr();
		}
		
		// Uses the enum's integer value as the list index. Criticals are not added to
		// listEffectHit.
		int index = (int)element;
		GameObject temp = null;
		temp = (GameObject)Instantiate(listCriticals[index]);
		
		temp.transform.position = position;
		temp.gameObject.active = true;
		
		temp.transform.parent = FXEffectRoot.transform;
	}
	
	/// <summary>
	/// Only None, Fire and Electric have bleeding prefabs. SetScale then multiplies particle size
	/// and speed by the magnitude of the clone's localScale; for example, a scale of (1,1,1) gives
	/// about 1.73.
	/// </summary>
	public void MakeBleeding(Vector3 position, ELEMENT type)
	{
		GameObject temp = null;
		switch(type)
		{
			case ELEMENT.None:
				temp = (GameObject)Instantiate(BleedingNoneEffect);
				break;
			case ELEMENT.Fire:
				temp = (GameObject)Instantiate(BleedingFireEffect);
				break;
			case ELEMENT.Electric:
				temp = (GameObject)Instantiate(BleedingElectricEffect);
				break;
		}
		
		temp.transform.position = position;
		listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
		SetScale(temp.transform.localScale.magnitude,temp);
	}
	
	public void MakeCoin(Vector3 position)
	{
		// Lifts the coin one unit above the given point. The coin is not tracked for recycling.
		position.y += 1;
		GameObject temp = null;
		temp = (GameObject)Instantiate(Coin);
		
		temp.transform.position = position;
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}
	
	public void MakeCoinDead(Vector3 position)
	{
		GameObject temp = null;
		temp = (GameObject)Instantiate(CoinDelEffect);
		
		temp.transform.position = position;
		listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}
	
	public void MakeTeleportStart(Vector3 position)
	{
		// Here y is replaced, not offset, so the marker appears at the same fixed height whatever
		// the caller's y.
		position.y = 1;
		GameObject temp = null;
		temp = (GameObject)Instantiate(TeleportStart);
		
		temp.transform.position = position;
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}
	
	public void MakeTeleportEnd(Vector3 position)
	{
		position.y = 1;
		GameObject temp = null;
		temp = (GameObject)Instantiate(TeleportEnd);
		
		temp.transform.position = position;
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}

	public void MakeTurnUndead(Vector3 position)
	{
		position.y = 0.66f;
		GameObject temp = null;
		temp = (GameObject)Instantiate(TurnUndead);
		
		temp.transform.position = position;
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}
	
	public void MakeSlow(Vector3 position)
	{
		position.y = 1.0f;
		GameObject temp = null;
		temp = (GameObject)Instantiate(Slow);
		
		temp.transform.position = position;
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}
	
	public void MakePoision(Vector3 position)
	{
		position.y = 1.5f;
		GameObject temp = null;
		temp = (GameObject)Instantiate(Poision);
		
		temp.transform.position = position;
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}

	public void MakeDeadUndead(Vector3 position)
	{
		position.y = 1;
		GameObject temp = null;
		temp = (GameObject)Instantiate(DeadUndead);
		
		temp.transform.position = position;
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}

	public void MakeDeadDevil(Vector3 position)
	{
		position.y = 1;
		GameObject temp = null;
		temp = (GameObject)Instantiate(DeadDevil);
		
		temp.transform.position = position;
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}
	
	public void MakeAttackAll(Vector3 position)
	{
		GameObject temp = null;
		
		temp = (GameObject)Instantiate(AttackAllEffect);
		
		temp.transform.position = position;
		listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
		
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}

	public void MakeKillAll(Vector3 position)
	{
		GameObject temp = null;
		
		temp = (GameObject)Instantiate(KillAllEffect);
		
		temp.transform.position = position;
		listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
		
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
	}
	
	/// <summary>
	/// Picks a random DeadEffect (the integer Range never returns Length) and scales it by 85% of
	/// scale; for example, scale 2 gives 1.7. DeadEffect needs at least one entry.
	/// </summary>
	public void MakeDead(Vector3 position, float scale)
	{
		int Rand = UnityEngine.Random.RandomRange(0,DeadEffect.Length);
		GameObject temp = null;
		temp = (GameObject)Instantiate(DeadEffect[Rand]);
		
		temp.transform.position = position;
		listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
		
		temp.gameObject.active = true;
		temp.transform.parent = FXEffectRoot.transform;
		SetScale(scale * 0.85f,temp);
	}
	
	/// <summary>
	/// Parents the effect to the player and sets localPosition after parenting, so the effect sits
	/// at the player's origin and moves with it.
	/// </summary>
	public void MakeLevelUP()
	{
		GameObject temp = null;
		
		temp = (GameObject)Instantiate(LevelUPEffect);
		
		listEffectHit.Add(temp.transform.GetChild(0).GetComponent<ParticleSystem>());
		
		temp.gameObject.active = true;
		temp.transform.parent = StaticObjectBridge.instance.Player.transform;
		temp.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Walks the whole hierarchy, multiplying startSize and startSpeed of every ParticleSystem by
	/// rate. Calling it again on the same object compounds the factor.
	/// </summary>
	private void SetScale(float rate, GameObject obj)
	{
		if(obj.GetComponent<ParticleSystem>() != null)
		{
			obj.GetComponent<ParticleSystem>().startSize *= rate;
			obj.GetComponent<ParticleSystem>().startSpeed *= rate;
		}
		
		for(int i = 0; i < obj.transform.childCount; ++i)
		{
			SetScale(rate, obj.transform.GetChild(i).gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// After Remove, i-- makes the loop check the same index again, which now holds the next
		// entry, so no entry is skipped.
		for(int i = 0; i < listEffectHit.Count; ++i)
		{
			if(null !=  listEffectHit[i] && listEffectHit[i].isPlaying == false)
			{
				// The tracked system is the first child, so its parent is the spawned root that
				// EmptyBox disables and queues.
				GameObject temp = listEffectHit[i].transform.parent.gameObject;
				listEffectHit.Remove(listEffectHit[i]);
				EmptyBox.instance.AddObject(temp);
				i--;
			}
		}
	}
}
