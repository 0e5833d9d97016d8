/*
 * Cooldowns of the seven skills. Each left* timer counts down in game time and the skill is usable
 * again once it is below zero (INUIEvent checks that). Starting a cooldown sets it to the skill's
 * running time at the hero's current level plus CoolTime, so a timed skill can not be started again
 * while it runs and every skill waits CoolTime seconds after it ends.
 */
using UnityEngine;

public class SkillCoolTimes : MonoBehaviour
{
	public static SkillCoolTimes instance;

	const float CoolTime = 10f;

	public float leftTimeSlow = -1f;
	public float leftAtomic = -1f;
	public float leftBoomerang = -1f;
	public float leftBigMode = -1f;
	public float leftAllAttack = -1f;
	public float leftShield = -1f;
	public float leftHealing = -1f;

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

	void Update()
	{
		float delta = Time.deltaTime;
		leftTimeSlow -= delta;
		leftAtomic -= delta;
		leftBoomerang -= delta;
		leftBigMode -= delta;
		leftAllAttack -= delta;
		leftShield -= delta;
		leftHealing -= delta;
	}

	public void TimeSlow()
	{
		PlayerValue pv = PlayerValues.instance.GetPlayerValue(PlayerControl.instance.type);
		leftTimeSlow = CoolTime + pv.TimeSlow + PlayerValues.instance.TimeSlowLevelUP * PlayerControl.instance.TimeSlowLevel;
	}

	public void Atomic()
	{
		leftAtomic = CoolTime + PlayerControl.instance.AtomicLength;
	}

	public void Boomerang()
	{
		leftBoomerang = CoolTime + PlayerValues.instance.BoomerangDefaultTime + PlayerValues.instance.BoomerangLevelUP * PlayerControl.instance.BoomerangLevel;
	}

	public void BigMode()
	{
		leftBigMode = CoolTime + PlayerValues.instance.HugeModeDefaultTime + PlayerValues.instance.HugeModeLevelUP * PlayerControl.instance.BigLevel;
	}

	public void AllAttack()
	{
		leftAllAttack = CoolTime;
	}

	public void Shield()
	{
		leftShield = CoolTime;
	}

	public void Healing()
	{
		leftHealing = CoolTime;
	}
}
