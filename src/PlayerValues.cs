/*
 * The game's tuning table: what each level of a skill or upgrade adds, the characters' base stats
 * and the pet table. One instance lives across scenes (the first one wins); it is set in Awake
 * because the pet shop and the stage read it in their Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerValues : MonoBehaviour
{
	public static PlayerValues instance;

	// Upgrade shop levels go up to this (UpgradeManager has ten costs, 0..9).
	public int LevelLimit = 10;

	public List<Pet> listPetValue = new List<Pet>();

	// Added per level.
	public float SpeedLevelUP = 0.25f;
	public float BoomerangLevelUP = 0.5f;
	public float BoomerangDefaultTime = 4f;			// attackTime: above 2 the ball chases, then returns
	public float BallSpeedLevelUP = 0.5f;
	public float BallSpeedLevelDown = 0.25f;
	public float BallSlowLevelUP = 10f;				// percent chance per level
	public float BallStunLevelUP = 5f;				// percent chance per level
	public float BalanceLevelUP = 0.03f;
	public float BalanceLevelDown = 0.02f;
	public float AllAttackLevelUP = 0.5f;			// share of a hit per level
	public float TimeSlowLevelUP = 0.5f;			// seconds
	public float ShieldLevelUP = 10f;
	public float HugeModeLevelUP = 1f;				// seconds
	public float HugeModeDefaultTime = 5f;
	public float HpLevelUP = 10f;
	public float HpRecoverLevelUP = 0.2f;
	public float HealingLevelUP = -0.15f;			// a heal is MaxHP / (default + levelUP × level): 20 % at first, more per level
	public float HealingDefaultValue = 5f;
	public float AtomicChargeLevelUP = 0.1f;
	public float AtomicLevelUP = 1f;				// seconds of atomic mode
	public float AntiSlowLevelUP = 0.1f;			// share resisted per level
	public float AntiPoisionLevelUP = 0.1f;
	public float PetCoolTimeHeal = 10f;				// seconds between two heals of a pet
	public float MagnetLength = 5f;					// a coin-collecting pet pulls coins this near

	// By (int)PlayerControl.Type: the paladin (much HP, slow), the pierrot (hits hard, fast),
	// the barbarian (moody: wide damage range, more criticals), the viking (good with the weapon),
	// the alien.
	PlayerValue[] players =
	{
		Stats(150f, 1.5f, 4f, 10f, 0.1f, 0.1f, 0.02f, 0.5f, 9f, 3f),
		Stats(90f, 1f, 6f, 12f, 0.12f, 0.1f, 0.02f, 0.4f, 11f, 3f),
		Stats(120f, 1f, 5f, 12f, 0.1f, 0.15f, 0.03f, 0.3f, 10f, 3f),
		Stats(110f, 1f, 5f, 11f, 0.12f, 0.12f, 0.02f, 0.6f, 10f, 3f),
		Stats(100f, 1f, 5.5f, 10f, 0.1f, 0.1f, 0.02f, 0.5f, 10f, 4f),
	};

	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		ReInit();
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	public PlayerValue GetPlayerValue(PlayerControl.Type type)
	{
		return players[(int)type];
	}

	// Builds the pet table again, its names and texts in the current language.
	public void ReInit()
	{
		listPetValue.Clear();
		AddPet(0, "Cat", 0f, 0, 0, 0);
		AddPet(1, "Puppy", 1000f, 1, 0, 0);
		AddPet(2, "Happy", 1000f, 1, 0, 0);
		AddPet(3, "Piggy", 1500f, 0, 1, 0);
		AddPet(4, "Cow", 1500f, 0, 0, 1);
		AddPet(5, "CattyCat", 2000f, 0, 0, 1);
		AddPet(6, "Chicken", 2000f, 0, 1, 0);
		AddPet(7, "UglyDuckling", 2500f, 1, 0, 0);
		AddPet(8, "Pony", 2500f, 0, 0, 0);
		AddPet(9, "Lamb", 3000f, 1, 0, 0);
		AddPet(10, "Goat", 3000f, 0, 0, 1);
		AddPet(11, "Butterfly", 3500f, 0, 1, 0);
		AddPet(12, "Loolo", 4000f, 1, 0, 0);
		AddPet(13, "Dog", 4000f, 1, 0, 0);
		AddPet(14, "Petboy", 4500f, 0, 1, 0);
		AddPet(15, "Littlebull", 4500f, 0, 0, 1);
		AddPet(16, "StreetCat", 5000f, 0, 0, 1);
		AddPet(17, "CrazyChicken", 5000f, 0, 1, 0);
		AddPet(18, "Duck", 5500f, 1, 0, 0);
		AddPet(19, "Jeppy", 7000f, 0, 1, 0);
		AddPet(20, "Sheep", 8000f, 1, 0, 1);
		AddPet(21, "BillyGoat", 8000f, 0, 0, 1);
		AddPet(22, "AllMightyCat", 15000f, 1, 1, 1);
		AddPet(23, "InvisibleDragon", 30000f, 1, 1, 1);
	}

	// Pet n's name is Language string 94 + n, its text 118 + n.
	void AddPet(int n, string modelname, float cost, int autoGold, int boosterGold, int autoHeal)
	{
		Pet pet = new Pet();
		pet.name = Language.Instance.GetString(94 + n);
		pet.expl = Language.Instance.GetString(118 + n);
		pet.modelname = modelname;
		pet.cost = cost;
		pet.autoGold = autoGold;
		pet.boosterGold = boosterGold;
		pet.autoHeal = autoHeal;
		listPetValue.Add(pet);
	}

	static PlayerValue Stats(float hp, float hpRecover, float speed, float damage, float skillDamage,
		float critical, float criticalRate, float balance, float ballSpeed, float timeSlow)
	{
		PlayerValue v = new PlayerValue();
		v.HP = hp;
		v.HPRecover = hpRecover;
		v.Speed = speed;
		v.Damage = damage;
		v.SkillDamage = skillDamage;
		v.Critical = critical;
		v.CriticalRate = criticalRate;
		v.Balance = balance;
		v.BallSpeed = ballSpeed;
		v.TimeSlow = timeSlow;
		return v;
	}
}
