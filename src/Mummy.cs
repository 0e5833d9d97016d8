/*
 * A mummy enemy driven by the same state-machine pattern. Start loads stats one frame after base
 * setup and marks it Undead. Update alternates between per-frame behaviour in ProcessAI and, when
 * CheckFinish reports a state ended, the next-state choice in ProcessFinish followed by its clip
 * in ProcessAni. Unlike a rushing enemy, a finished HIT sends it straight back to chasing. A
 * player contact also applies AddSPDamage alongside the Power damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mummy : AIBase
{

	private IEnumerator Start()
	{
		base.Start();
		yield return null;

		Type = MONSTERTYPE.MUMMY;
		EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);
		Hp = seed.Hp_Rate;
		Speed = seed.Speed_Rate;
		OriginalSpeed = Speed;
		Power = seed.Power_Rate;
		Exp = seed.Exp_Rate;
		MaxHp = Hp;
		PlayAni("mummy_idle", WrapMode.Loop);
		// Undead is set after the stats, one frame after spawn, so it is false during the first
		// frame.
		Undead = true;
	}

	public override void Hit()
	{
		// At or below zero Hp after base.Hit, it enters DIE, starts the die clip and disables the
		// collider to block further contacts.
		base.Hit();
		if (Hp <= 0f)
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			GetComponent<Collider>().enabled = false;
		}
	}

	public override void Knockback()
	{
		// Uses base.Hit for the damage, then sets the KnockBack timer from BindTime and switches
		// to KNOCKBACK.
		base.Hit();
		KnockBack = BindTime;
		AIState = AISEGMENT.KNOCKBACK;
		ProcessAni();
	}

	private void ProcessAI()
	{
		// Only KNOCKBACK and MOVE_PLAYER do anything per frame; MOVE_RUSH stays in place here.
		switch (AIState)
		{
		case AISEGMENT.APPEAR:
			break;
		case AISEGMENT.STUN:
			break;
		case AISEGMENT.CALL_FRIENDS:
			break;
		case AISEGMENT.DIE:
			break;
		case AISEGMENT.HIT:
			break;
		case AISEGMENT.IDLE:
			break;
		case AISEGMENT.KNOCKBACK:
			processKnockback();
			break;
		case AISEGMENT.LONG_ATTACK:
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
		{
			// Steps toward the player on the horizontal plane at Speed per second. Example: mummy
			// at (0,0,10), player at the origin, Speed 2, deltaTime 0.05, step 0.1 along -z, new z
			// 9.9.
			Vector3 dir = base.transform.position - PlayerControl.instance.transform.position;
			dir.y = 0f;
			dir = dir.normalized;
			Vector3 position = base.transform.position;
			position -= dir * Speed * Time.deltaTime;
			Move(position);
			base.transform.LookAt(PlayerControl.instance.transform);
			break;
		}
		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			break;
		case AISEGMENT.MOVE_RUSH:
			break;
		case AISEGMENT.SHORT_ATTACK:
			break;
		case AISEGMENT.TELEPORT:
			break;
		}
	}

	private void ProcessFinish()
	{
		leftTime = 0f;
		// rate ranges from 0 to 99 and matters only for MOVE_PLAYER.
		int rate = Random.Range(0, 100);
		switch (AIState)
		{
		case AISEGMENT.APPEAR:
			SetOriginal();
			AIState = AISEGMENT.IDLE;
			GetComponent<Collider>().enabled = true;
			break;
		case AISEGMENT.STUN:
			break;
		case AISEGMENT.CALL_FRIENDS:
			break;
		case AISEGMENT.DIE:
			Die();
			EmptyBox.instance.AddObject(base.gameObject);
			break;
		case AISEGMENT.HIT:
			// After a hit the mummy resumes the chase directly, with no rush.
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.IDLE:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.KNOCKBACK:
			// A knockback ends in a chase if Hp remains, otherwise in DIE with the collider off.
			if (Hp > 0f)
			{
				AIState = AISEGMENT.MOVE_PLAYER;
				break;
			}
			AIState = AISEGMENT.DIE;
			GetComponent<Collider>().enabled = false;
			break;
		case AISEGMENT.LONG_ATTACK:
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
			// A 25 in 100 chance (0 to 24) to pause in IDLE; IDLE then returns to MOVE_PLAYER.
			if (rate < 25)
			{
				AIState = AISEGMENT.IDLE;
			}
			else
			{
				AIState = AISEGMENT.MOVE_PLAYER;
			}
			break;
		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			break;
		case AISEGMENT.MOVE_RUSH:
			break;
		case AISEGMENT.SHORT_ATTACK:
			AIState = AISEGMENT.MOVE_PLAYER;
			// Restores the collider that was disabled on player contact.
			GetComponent<Collider>().enabled = true;
			break;
		case AISEGMENT.TELEPORT:
			break;
		}
	}

	public void Update()
	{
		// ProcessAni follows ProcessFinish so the new state's clip starts the same frame.
		base.Update();
		if (!CheckFinish())
		{
			ProcessAI();
		}
		else
		{
			ProcessFinish();
			ProcessAni();
		}
	}

	private void ProcessAni()
	{
		// Movement states share the run loop; attack, hit and die clips play once.
		switch (AIState)
		{
		case AISEGMENT.APPEAR:
			PlayAni("mummy_idle", WrapMode.Loop);
			break;
		case AISEGMENT.STUN:
			PlayAni("mummy_idle", WrapMode.Loop);
			break;
		case AISEGMENT.CALL_FRIENDS:
			PlayAni("mummy_atk", WrapMode.Once);
			break;
		case AISEGMENT.DIE:
			PlayAni("mummy_die", WrapMode.Once);
			break;
		case AISEGMENT.HIT:
			PlayAni("mummy_hit", WrapMode.Once);
			break;
		case AISEGMENT.IDLE:
			PlayAni("mummy_idle", WrapMode.Loop);
			break;
		case AISEGMENT.KNOCKBACK:
			PlayAni("mummy_hit", WrapMode.Once);
			break;
		case AISEGMENT.LONG_ATTACK:
			PlayAni("mummy_atk", WrapMode.Once);
			break;
		case AISEGMENT.MOVE_BACK:
			PlayAni("mummy_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_LSIDE:
			PlayAni("mummy_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_PLAYER:
			PlayAni("mummy_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RSIDE:
			PlayAni("mummy_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			PlayAni("mummy_run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUSH:
			PlayAni("mummy_run", WrapMode.Loop);
			break;
		case AISEGMENT.SHORT_ATTACK:
			PlayAni("mummy_atk", WrapMode.Once);
			break;
		case AISEGMENT.TELEPORT:
			PlayAni("mummy_idle", WrapMode.Once);
			break;
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		// A dying mummy ignores all contacts.
		if (AIState == AISEGMENT.DIE)
		{
			return;
		}
		if (collision.gameObject.tag.Equals("Ball"))
		{
			if (AIState == AISEGMENT.APPEAR)
			{
				return;
			}
			// Entering HIT restarts the hit clip only once; hits during HIT still apply damage.
			if (AIState != AISEGMENT.HIT)
			{
				AIState = AISEGMENT.HIT;
				ProcessAni();
			}
			SetWhite();
			BallControl control = PlayerControl.instance.Weapon;
			if (control != null)
			{
				Hit(control, collision.contacts[0].point);
			}
			// processSlow runs even when Weapon is null and no damage was dealt.
			processSlow(control);
		}
		else if (collision.gameObject.tag.Equals("Player") && AIState != AISEGMENT.SHORT_ATTACK && AIState != AISEGMENT.APPEAR && PlayerControl.instance.itemState != Item.TYPE.Unbeatable)
		{
			// Blocked while attacking, while appearing, or while the player holds Unbeatable;
			// turning the collider off limits this to one hit per attack.
			GetComponent<Collider>().enabled = false;
			AIState = AISEGMENT.SHORT_ATTACK;
			ProcessAni();
			PlayerControl.instance.AddDamage(Power);
			// The third argument scales with MoveTime; with MoveTime 1.5 the call is
			// AddSPDamage(0, 0, 3).
			PlayerControl.instance.AddSPDamage(0f, 0f, MoveTime * 2f);
		}
	}

	public void Hit(BallControl control, Vector3 position)
	{
		// Weapon hits that drop Hp to zero or below end in DIE with the collider off.
		base.Hit(control, position);
		if (Hp <= 0f)
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			GetComponent<Collider>().enabled = false;
		}
	}
}
