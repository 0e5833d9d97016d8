/*
 * Spawns the selected pet's model beside the player, keeps it following, and heals the player when
 * health runs low. Start picks the pet data and model from the saved selection, postStart
 * teleports the pet in behind the player, and Update runs the follow and heal logic each frame.
 */
using UnityEngine;
using System.Collections;

public class PetManager : MonoBehaviour {
	public static PetManager instance;
	public Pet petValue;
	public GameObject animalroot;
	public GameObject model;
	public bool run;
	public Animation ani;
	public float coolTimeHeal;

	// Use this for initialization
	void Start () {
		if(instance == null)
		{
			instance = this;
			if(InGameData.instance != null)
			{
				petValue = PlayerValues.instance.listPetValue[InGameData.instance.data.selectPet];
				string modelName = PlayerValues.instance.listPetValue[InGameData.instance.data.selectPet].modelname;
				// The matching child is moved under this object before animalroot is destroyed, so
				// only the chosen model survives; if no child matches, model stays null and
				// animation calls are skipped.
				for(int i = 0; i < animalroot.transform.GetChildCount(); i++)
				{
					GameObject go = animalroot.transform.GetChild(i).gameObject;

					if(modelName == go.name)
					{
						model = go;
						go.transform.parent = this.gameObject.transform;
						go.transform.localPosition = Vector3.zero;
						ani = go.GetComponent<Animation>();
						model.active = false;
						break;
					}
				}
				Destroy (animalroot);
				animalroot = null;
				StartCoroutine(postStart());
			}
		}
	}
	public void OnDestroy()
	{
		instance = null;
	}
	
	IEnumerator postStart()
	{
		// The spot is 1.5 units behind the player and one unit lower; the pet appears there half a
		// second after the teleport effect.
		yield return new WaitForSeconds(2.5f);
		Vector3 pos = PlayerControl.instance.transform.position + PlayerControl.instance.transform.forward * -1.5f;
		pos -= Vector3.up;
		EffectManager.instance.MakeTeleportEnd (pos);
		yield return new WaitForSeconds (0.5f);
		this.transform.position = pos;
		if(model != null)
		{
			ani.CrossFade("idle_01");
			ani.wrapMode = WrapMode.Loop;
			model.active = true;
		}
	}
	// Update is called once per frame
	void Update () {
		Vector3 position = (this.transform.position - PlayerControl.instance.transform.position);
		coolTimeHeal -= Time.deltaTime;
		// Two thresholds keep the pet from switching state every frame: it starts running beyond 5
		// units and stops only inside 2.
		if(position.magnitude > 5f)
		{
			if(!run)
			{
				run = true;
				if(model != null)
				{
					ani.CrossFade("run");
				}
			}
		}else if(position.magnitude < 2f && run)
		{
			run = false;
			if(model != null)
			{
				ani.CrossFade("idle_01");
			}
		}
		if(run)
		{
			if(model != null)
			{
				ani.CrossFade("run");
			}
			transform.LookAt (PlayerControl.instance.transform);
			// Moves at 1.1 times the player's speed so it can close the gap.
			Vector3 pos = transform.forward * Time.deltaTime * PlayerControl.instance.speed * 1.1f;
			transform.position += pos;
		}
		// Heals only when the pet has autoHeal set to 1, the cooldown has run out and HP is under
		// a third of max. For example, 30 of 100 HP triggers a heal, and the cooldown then
		// restarts from PetCoolTimeHeal.
		if(petValue.autoHeal == 1 && coolTimeHeal < 0f)
		{
			float hpRate = PlayerControl.instance.HP / PlayerControl.instance.MaxHP;
			if(hpRate < 0.33f)
			{
				PlayerControl.instance.Healing();
				coolTimeHeal = PlayerValues.instance.PetCoolTimeHeal;
			}
		}
	}
}
