/*
 * Holds the stage scene's shared references (set by the scene), so scripts reach them through one
 * instance: the hero, the weapon root the balls hang under, the level-up banner, the skill-list
 * icons and texts, and the fade shown when leaving for the lobby. PlayerMove is written by
 * PlayerControl every frame and read by the balls for their friction.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticObjectBridge : MonoBehaviour
{
	public static StaticObjectBridge instance;

	public PlayerControl Player;
	public GameObject WeaponRoot;
	public GameObject FirstBall;
	public bool PlayerMove;
	public GameObject BlindFade;
	public AnimationMaker LevelUpRoot;

	public List<GameObject> listSelectSkill = new List<GameObject>();
	public List<GameObject> listSkillUpBTN = new List<GameObject>();
	public UILabel labelContent1;
	public UILabel labelContent2;
	public UILabel labelContent3;

	// Awake, because the balls reparent under WeaponRoot in their own Start.
	void Awake()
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
