/*
 * Shows a row of pet models, one per child object, and slides the row to the pet the player picks.
 * Start matches each child's name to a model name in PlayerValues' pet list, places it at local x
 * = -2 times that list index and starts a random looping clip. Left and Right step NowID within
 * the list. Each frame processSelect eases the row toward x = -2 times NowID and calls
 * PetShop.instance.Reflash once it settles, and on each later frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimalCrood : MonoBehaviour {

	public static AnimalCrood instance = null;

	public int PreID;
	public int NowID;
	// Use this for initialization
	void Start () {
		if (instance == null) {
			instance = this;

			if(InGameData.instance != null)
			{
				NowID = InGameData.instance.data.selectPet;
			}

			int n = transform.GetChildCount();
			
			for(int i=0;i<n;i++)
			{
				bool bMatch = false;
				for(int j=0;j<PlayerValues.instance.listPetValue.Count;j++)
				{
					if(transform.GetChild(i).gameObject.name ==  PlayerValues.instance.listPetValue[j].modelname)
					{
						GameObject target = transform.GetChild(i).gameObject;
						bMatch = true;
						Vector3 pos = Vector3.zero;
						pos.x-=j*2;
						target.active = true;
						target.transform.localPosition = pos;
						Animation anim = target.GetComponent<Animation>();
						// Random.Range with int bounds excludes the upper one, so values 0 to 5
						// pick one of the six clips.
						int randAnim = Random.Range(0,6);
						
						if(randAnim == 0)
							anim.CrossFade("idle_01");
						else if(randAnim == 1)
							anim.CrossFade("idle_02");
						else if(randAnim == 2)
							anim.CrossFade("idle_03");
						else if(randAnim == 3)
							anim.CrossFade("wash");
						else if(randAnim == 4)
							anim.CrossFade("shaking");
						else if(randAnim == 5)
							anim.CrossFade("digging");
						
						anim.wrapMode = WrapMode.Loop;
					}
				}
			}

			StartCoroutine(postStart());
		}
	}


	IEnumerator postStart()
	{
		// Waiting one frame lets Reflash run after every object's Start in this frame.
		yield return null;

		PetShop.instance.Reflash();
	}

	public void Left()
	{
		NowID--;
		if(NowID <0)
		{
			NowID = 0;
		}
		PetShop.instance.Reflash();
	}
	
	public void Right()
	{
		NowID++;
		if(NowID >= PlayerValues.instance.listPetValue.Count)
		{
			NowID = PlayerValues.instance.listPetValue.Count-1;
		}
		PetShop.instance.Reflash();
	}
	
	void processSelect()
	{
		if(PreID != NowID)
		{
			float targetX = -NowID * 2;
			Vector3 pos = transform.position;
			float offsetX = targetX - pos.x;
			// Moves a share of the remaining gap each frame: from x = 0 toward NowID 3 (target -6)
			// at deltaTime 0.02, the first step is -6 * 0.02 * 4 = -0.48.
			pos.x += offsetX*Time.deltaTime* 4.0f;
			transform.position = pos;
			
			if(Mathf.Abs(offsetX)<0.005f)
			{
				PreID = NowID;
				PetShop.instance.Reflash();
			}
		}
		
		else
		{
			Vector3 pos = transform.position;
			pos.x = -NowID * 2;
			transform.position = pos;
			
			PreID = NowID;
			PetShop.instance.Reflash();
		}
	}
	
	// Update is called once per frame
	void Update () {
		int n = transform.GetChildCount();
		
		for(int i=0;i<n;i++)
		{
			transform.GetChild(i).transform.Rotate(Vector3.up, 60 * Time.deltaTime);
		}
		
		processSelect();
	}
		
	public void Buy()
	{
	}
	
	public void Select()
	{
	}
	
	void OnDestroy()
	{
		instance = null;
	}
}
