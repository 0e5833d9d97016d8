/*
 * The hero. Start builds it from the selected character (GameData.type): its base values from
 * PlayerValues.GetPlayerValue plus the levels bought in the upgrade shop, or, on a next stage, the
 * values INUIEvent.postNextStage saved. Update runs the stage clock, moves the hero by
 * ControlManager.moveValue, recovers HP, ticks poison, slow and the skills' running times, and
 * lets the camera zoom by the swing of each ball. Hits take the shield first, then HP; at HP 0
 * the fail popup opens and Replay revives. Exp fills up to NextExp for a level-up popup.
 * Hero timers run in the hero's own time (deltaTime / timeScale below 1, as the balls do), so time
 * slow slows all but the hero.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour
{
	public static PlayerControl instance;

	// In the lobby's order: the paladin (Archer), the pierrot (Clown), Barbarian, Viking, Alien.
	public enum Type
	{
		Archer, Clown, Barbarian, Viking, Alien
	}

	// The gauge fills by EPCharge × ChargeRate per second while a ball swings fast and drains by
	// DrainRate per second otherwise; a slow keeps SlowRate of the speed; big mode scales by BigScale.
	const float ChargeRate = 10f;
	const float DrainRate = 5f;
	const float SlowRate = 0.5f;
	const float TimeSlowScale = 0.5f;
	const float BigScale = 2f;
	const float NextExpRate = 1.2f;

	public Type type;
	public BallControl Weapon;
	public Item.TYPE itemState = Item.TYPE.None;
	public float speed;
	public float attackTime = -1f;
	public float LimitLength = 4f;
	public bool AtomicState;
	public bool VibrateState;
	public int WeaponNumber = 1;

	public float HP, MaxHP, HPRecover, MaxShield = 20f, EPCharge;
	public float AtomicNumber, AtomicMax = 100f, AtomicLength = 5f;
	public float Exp, NextExp = 100f;

	public int AtomicLevel, TimeSlowLevel, BoomerangLevel, BigLevel, AAttackLevel, ShieldLevel, HealingLevel;
	public int StunLevel, SlowLevel, AntiSlowEffectLevel, AntiPoisionLevel;
	public int HPLevel, HPRecoverLevel, EPLevel, SpeedLevel, AttackLevel, CriticalLevel, BalanceLevel;
	public int BasicLevel = 1;

	float shield;
	float poisonPerSec, poisonLeft, slowLeft;
	float timeSlowLeft, atomicLeft, bigLeft;
	bool bDie;
	Vector3 normalScale;

	// Awake, because other scripts reach the hero and its Weapon in their Start.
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

	void Start()
	{
		GameData data = InGameData.instance.data;
		PlayerValues values = PlayerValues.instance;
		type = data.type;
		int t = (int)type;
		PlayerValue pv = values.GetPlayerValue(type);

		normalScale = transform.localScale;
		VibrateState = PlayerPrefs.GetInt("Vibrate", 1) == 1;

		Weapon.fSkillDamage = pv.SkillDamage;
		Weapon.fCriticalRate = pv.CriticalRate;

		if(data.nextStage)
		{
			Weapon.fDamage = data.fDamage;
			Weapon.fCritical = data.fCritical;
			Weapon.fBalance = data.fBalance;
			Weapon.sizeLevel = data.sizeLevel;
			Weapon.speedLevel = data.speedLevel;
			Weapon.speed = data.speed;

			MaxHP = data.MaxHP;
			HPRecover = data.HPRecover;
			MaxShield = data.MaxShield;
			EPCharge = data.EPCharge;
			AtomicNumber = data.AtomicNumber;
			AtomicLength = data.AtomicLength;
			AtomicMax = data.AtomicMax;
			Exp = data.Exp;
			NextExp = data.NextExp;

			AtomicLevel = data.AtomicLevel;
			TimeSlowLevel = data.TimeSlowLevel;
			BoomerangLevel = data.BoomerangLevel;
			BigLevel = data.BigLevel;
			AAttackLevel = data.AAttackLevel;
			ShieldLevel = data.ShieldLevel;
			HealingLevel = data.HealingLevel;
			StunLevel = data.StunLevel;
			SlowLevel = data.SlowLevel;
			AntiSlowEffectLevel = data.AntiSlowEffectLevel;
			AntiPoisionLevel = data.AntiPoisionLevel;
			HPLevel = data.HPLevel;
			HPRecoverLevel = data.HPRecoverLevel;
			EPLevel = data.EPLevel;
			SpeedLevel = data.SpeedLevel;
			AttackLevel = data.AttackLevel;
			CriticalLevel = data.CriticalLevel;
			BalanceLevel = data.BalanceLevel;
			BasicLevel = data.BasicLevel;

			// The ball regrows to its saved size once its particles have registered.
			Weapon.StartCoroutine(Weapon.postStart());
			StartCoroutine(postStart());
		}
		else
		{
			MaxHP = pv.HP + data.HP[t] * values.HpLevelUP;
			HPRecover = pv.HPRecover + data.Recovery[t] * values.HpRecoverLevelUP;
			EPCharge = 1f + data.Atomic[t] * values.AtomicChargeLevelUP;

			Weapon.fDamage = pv.Damage * (1f + data.Attack[t] * pv.SkillDamage);
			Weapon.fCritical = pv.Critical + data.Critical[t] * pv.CriticalRate;
			Weapon.fBalance = pv.Balance + data.Balance[t] * values.BalanceLevelUP;
			Weapon.speed = pv.BallSpeed + data.BallSpeed[t] * values.BallSpeedLevelUP;
		}

		// The hero's speed is not saved: SpeedUP adds a step, and every Power, HP and EP level-up
		// (SpeedDown) takes half a step.
		speed = pv.Speed + (data.Speed[t] + SpeedLevel) * values.SpeedLevelUP
			- (AttackLevel + HPLevel + EPLevel) * values.SpeedLevelUP / 2f;

		HP = MaxHP;
		if(ShieldLevel > 0)
		{
			ReShield();
		}
	}

	// Next stage: once the level-up manager and the sub balls are up, the learned skills' buttons
	// and the atomic level's orbiting balls come back.
	IEnumerator postStart()
	{
		yield return null;

		LevelUPManager.instance.RenewSKillButton();
		AddSubBalls(AtomicLevel);
	}

	void Update()
	{
		float delta = Time.deltaTime;
		if(delta <= 0f)
		{
			return;
		}
		float tmpTime = Time.timeScale > 1f ? 1f : Time.timeScale;
		float heroDelta = delta / tmpTime;

		InGameData.instance.stageClearTime += delta;
		if(attackTime > -1f)
		{
			attackTime -= heroDelta;
		}

		UpdateSkills(heroDelta);

		if(bDie)
		{
			return;
		}

		if(poisonLeft > 0f)
		{
			float poisonTime = poisonLeft < heroDelta ? poisonLeft : heroDelta;
			poisonLeft -= heroDelta;
			if(itemState != Item.TYPE.Unbeatable)
			{
				Hurt(poisonPerSec * poisonTime);
			}
		}
		slowLeft -= heroDelta;

		float recover = HPRecover;
		if(InGameData.instance.recoveryUP)
		{
			recover *= 1.2f;
		}
		HP += recover * heroDelta;
		if(HP > MaxHP)
		{
			HP = MaxHP;
		}

		Move(heroDelta);
		UpdateCamera();
	}

	void Move(float heroDelta)
	{
		Vector3 move = Vector3.zero;
		if(ControlManager.instance != null && !bDie)
		{
			move = ControlManager.instance.moveValue;
		}

		StaticObjectBridge.instance.PlayerMove = move != Vector3.zero;
		if(StaticObjectBridge.instance.PlayerMove)
		{
			float tmpSpeed = speed;
			if(slowLeft > 0f)
			{
				tmpSpeed *= SlowRate;
			}
			transform.position += move * tmpSpeed * heroDelta;
			transform.LookAt(transform.position + move);
		}
	}

	// Counts the balls under WeaponRoot and lets each one's swing zoom the camera (not in big mode,
	// which holds the camera zoomed out).
	void UpdateCamera()
	{
		Transform root = StaticObjectBridge.instance.WeaponRoot.transform;
		int count = 0;
		for(int i = 0; i < root.childCount; i++)
		{
			if(root.GetChild(i).GetComponent<BallControl>() != null)
			{
				count++;
			}
		}
		if(count == 0)
		{
			return;
		}
		WeaponNumber = count;

		if(CameraControl.instance == null || bigLeft > 0f)
		{
			return;
		}
		for(int i = 0; i < root.childCount; i++)
		{
			BallControl ball = root.GetChild(i).GetComponent<BallControl>();
			if(ball != null)
			{
				CameraControl.instance.ProcessSwing(ball.GetVelocity().magnitude > ball.speed / 0.7f);
			}
		}
	}

	void UpdateSkills(float heroDelta)
	{
		if(timeSlowLeft > 0f)
		{
			timeSlowLeft -= heroDelta;
			if(timeSlowLeft <= 0f)
			{
				Time.timeScale = InGameData.defaultSpeed;
			}
		}

		if(AtomicState)
		{
			atomicLeft -= heroDelta;
			// The gauge shows the atomic time left.
			AtomicNumber = atomicLeft > 0f ? AtomicMax * atomicLeft / AtomicLength : 0f;
			if(atomicLeft <= 0f)
			{
				AtomicState = false;
			}
		}

		if(bigLeft > 0f)
		{
			bigLeft -= heroDelta;
			if(bigLeft <= 0f)
			{
				itemState = Item.TYPE.None;
				transform.localScale = normalScale;
				if(CameraControl.instance != null)
				{
					CameraControl.instance.SetState(false);
				}
			}
		}
	}

	public void AddDamage(float damage)
	{
		if(bDie || itemState == Item.TYPE.Unbeatable)
		{
			return;
		}

		if(VibrateState)
		{
			Handheld.Vibrate();
		}
		Hurt(damage);
	}

	// A monster's bullet hurts the hero by the damage its shooter gave it, and goes back to EmptyBox;
	// a coin the hero runs into is collected.
	void OnCollisionEnter(Collision collision)
	{
		Bullet bullet = collision.gameObject.GetComponent<Bullet>();
		if(bullet != null)
		{
			AddDamage(bullet.damage);
			EmptyBox.instance.AddObject(bullet.gameObject);
		}
		Coin coin = collision.gameObject.GetComponent<Coin>();
		if(coin != null)
		{
			coin.Collect();
		}
	}

	// Poison: perSec for duration, less the anti-poison share. Slow: slowTime, less the anti-slow
	// share; a longer slow already running is kept.
	public void AddSPDamage(float perSec, float duration, float slowTime)
	{
		if(bDie || itemState == Item.TYPE.Unbeatable)
		{
			return;
		}

		if(perSec > 0f && duration > 0f)
		{
			poisonPerSec = perSec * (1f - Resist(PlayerValues.instance.AntiPoisionLevelUP * AntiPoisionLevel));
			poisonLeft = duration;
		}

		float slow = slowTime * (1f - Resist(PlayerValues.instance.AntiSlowLevelUP * AntiSlowEffectLevel));
		if(slow > slowLeft)
		{
			slowLeft = slow;
		}
	}

	static float Resist(float share)
	{
		if(share < 0f)
		{
			return 0f;
		}
		return share > 1f ? 1f : share;
	}

	void Hurt(float damage)
	{
		if(shield > 0f)
		{
			if(shield >= damage)
			{
				shield -= damage;
				return;
			}
			damage -= shield;
			shield = 0f;
		}

		HP -= damage;
		if(HP <= 0f)
		{
			Die();
		}
	}

	// The ball stops and loses its effect and trail; Replay makes them again.
	void Die()
	{
		bDie = true;
		HP = 0f;
		poisonLeft = 0f;
		StaticObjectBridge.instance.PlayerMove = false;

		Weapon.SetVelocity(Vector3.zero);
		if(Weapon.tail != null)
		{
			Destroy(Weapon.tail.gameObject);
		}

		PopupManager.Instance.OpenGameFail();
	}

	public void Replay()
	{
		bDie = false;
		HP = MaxHP;
		slowLeft = 0f;
		if(ShieldLevel > 0)
		{
			ReShield();
		}

		Weapon.ReMake();
		Weapon.SetVelocity(Vector3.zero);
	}

	public void AddExp(float value)
	{
		if(bDie)
		{
			return;
		}

		Exp += value;
		// While a popup holds time (another level-up in the same frame) the level waits for the next kill.
		if(Exp < NextExp || Time.timeScale == 0f)
		{
			return;
		}

		Exp -= NextExp;
		NextExp *= NextExpRate;
		BasicLevel++;
		Weapon.LevelUP();

		if(StaticObjectBridge.instance.LevelUpRoot != null)
		{
			StartCoroutine(showLevelUp());
		}
		PopupManager.Instance.OpenLevelUP();
		// After the level-up popup, so a mission reward popup opens over it.
		MissionChecker.instance.unlockLevel(BasicLevel);
	}

	// The level-up banner stays while the choice popup holds time, then one more second.
	IEnumerator showLevelUp()
	{
		GameObject banner = StaticObjectBridge.instance.LevelUpRoot.gameObject;
		banner.active = true;

		while(Time.timeScale == 0f)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);

		banner.active = false;
	}

	public void AddAtomicNumber()
	{
		if(AtomicState)
		{
			return;
		}

		float charge = EPCharge * ChargeRate;
		if(InGameData.instance.chargeUP)
		{
			charge *= 1.2f;
		}
		AtomicNumber += charge * Time.deltaTime;
		if(AtomicNumber > AtomicMax)
		{
			AtomicNumber = AtomicMax;
		}
	}

	public void RemoveAtomicNumber()
	{
		if(AtomicState)
		{
			return;
		}

		AtomicNumber -= DrainRate * Time.deltaTime;
		if(AtomicNumber < 0f)
		{
			AtomicNumber = 0f;
		}
	}

	// Skills (INUIEvent checks the cooldown and the gauge first).
	public void StartAtomicMode()
	{
		AtomicState = true;
		atomicLeft = AtomicLength;
		Healing();

		// A push across the chain sets the ball spinning round the hero.
		Vector3 arm = Weapon.transform.position - transform.position;
		Vector3 side = new Vector3(-arm.z, 0f, arm.x);
		if(side == Vector3.zero)
		{
			side = transform.right;
		}
		Weapon.SetVelocity(side.normalized * Weapon.speed * 2f);
	}

	public void InTimeSlow()
	{
		PlayerValue pv = PlayerValues.instance.GetPlayerValue(type);
		timeSlowLeft = pv.TimeSlow + PlayerValues.instance.TimeSlowLevelUP * TimeSlowLevel;
		Time.timeScale = TimeSlowScale;
	}

	public void Big()
	{
		bigLeft = PlayerValues.instance.HugeModeDefaultTime + PlayerValues.instance.HugeModeLevelUP * BigLevel;
		itemState = Item.TYPE.Unbeatable;
		transform.localScale = normalScale * BigScale;
		if(CameraControl.instance != null)
		{
			CameraControl.instance.SetState(true);
		}
	}

	public void ReShield()
	{
		shield = MaxShield + PlayerValues.instance.ShieldLevelUP * ShieldLevel;
	}

	// Heals 1 / (HealingDefaultValue + HealingLevelUP × level) of MaxHP, the share the level-up
	// popup shows.
	public void Healing()
	{
		if(bDie)
		{
			return;
		}

		HP += MaxHP / (PlayerValues.instance.HealingDefaultValue + PlayerValues.instance.HealingLevelUP * HealingLevel);
		if(HP > MaxHP)
		{
			HP = MaxHP;
		}
	}

	// Level-up choices (LevelUPManager).
	public void SpeedDown()
	{
		speed -= PlayerValues.instance.SpeedLevelUP / 2f;
	}

	public void SpeedUP()
	{
		SpeedLevel++;
		speed += PlayerValues.instance.SpeedLevelUP;
	}

	public void HPUP()
	{
		HPLevel++;
		MaxHP += PlayerValues.instance.HpLevelUP;
		HP += PlayerValues.instance.HpLevelUP;
	}

	public void HPRecoverUP()
	{
		HPRecoverLevel++;
		HPRecover += PlayerValues.instance.HpRecoverLevelUP;
	}

	public void EPUP()
	{
		EPLevel++;
		EPCharge += PlayerValues.instance.AtomicChargeLevelUP;
	}

	public void ShieldUP()
	{
		ShieldLevel++;
		ReShield();
	}

	// Each atomic level adds a ball orbiting the weapon.
	public void AtomicUP()
	{
		AtomicLevel++;
		AtomicLength += PlayerValues.instance.AtomicLevelUP;
		AddSubBalls(1);
	}

	public void AntiSlowUP()
	{
		AntiSlowEffectLevel++;
	}

	public void AntiPoisionUP()
	{
		AntiPoisionLevel++;
	}

	void AddSubBalls(int number)
	{
		SubBallControl subBalls = (SubBallControl)FindObjectOfType(typeof(SubBallControl));
		if(subBalls != null && number > 0)
		{
			subBalls.Add(number);
		}
	}
}
