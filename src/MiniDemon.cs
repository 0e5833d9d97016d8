/*
 * Drives a small flying demon with the same Update, ProcessAI, ProcessFinish and ProcessAni state
 * machine, loading DEMON stats and setting Devil. In MOVE_PLAYER the horizontal distance to the
 * player picks the action: within half of AttackLength it rushes forward, within AttackLength it
 * fires one straight bullet, and beyond that it flies closer. A ball hit puts it in HIT, and when
 * HIT ends it teleports near the player. Knockback runs through processKnockback each frame, and
 * touching the player deals Power once per contact.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class MiniDemon : AIBase
{
	/// <summary>
	/// Prefab cloned by makeBullet; it must carry a Bullet component.
	/// </summary>
	public GameObject bullet = null;

	private IEnumerator Start()
	{
		base.Start();

		// Stats are set one frame after base.Start, so Hp and MaxHp hold the base's values during
		// the first frame.
		yield return null;
		this.Type = MONSTERTYPE.DEMON;
		EnemySeed seed = EnemyMaker.instance.GetMonsterState(this.Type, this.Level);
		this.Hp = seed.Hp_Rate;
		this.Speed = seed.Speed_Rate;
		this.OriginalSpeed = this.Speed;
		this.Power = seed.Power_Rate;
		this.Exp = seed.Exp_Rate;
		this.MaxHp = this.Hp;
		this.PlayAni("Idle", WrapMode.Loop);

		this.Devil = true;
 
		yield break;
	}

	public override void Hit()
	{
		base.Hit();

		if (this.Hp <= 0f)
		{
			this.AIState = AISEGMENT.DIE;
			this.ProcessAni();

			this.collider.enabled = false;
		}
	}

	/// <summary>
	/// Sets KNOCKBACK, applies the base damage step and loads KnockBack from BindTime. ProcessAI
	/// then calls processKnockback each frame, and when the state ends ProcessFinish chooses
	/// MOVE_PLAYER or DIE from Hp.
	/// </summary>
	public override void Knockback()
	{
		this.AIState = AISEGMENT.KNOCKBACK;
		base.Hit();
		this.KnockBack = this.BindTime;
		this.ProcessAni();
	}

	/// <summary>
	/// Shows the start effect and waits 0.8 s, then tries one random point per frame within
	/// ±sqrt(AttackLength) of the player on x and z. Once a point is on the nav mesh, it waits
	/// another 0.8 s, moves there and shows the end effect. The target is fixed before that second
	/// wait, so it doesn't follow the player's later moves.
	/// </summary>
	private IEnumerator Teleport()
	{
		EffectManager.instance.MakeTeleportStart(this.transform.position);
		yield return new WaitForSeconds(0.8f);
		while(true)
		{
			float length = Mathf.Sqrt(this.AttackLength);
			float randomx = UnityEngine.Random.Range(-length, length);
			float randomz = UnityEngine.Random.Range(-length, length);
			Vector3 newPosition = PlayerControl.instance.transform.position;
			newPosition.x += randomx;
			newPosition.z += randomz;
			
			if (DynamicMapMaker.instance.CheckOnNavMesh(newPosition))
			{
				yield return new WaitForSeconds(0.8f);
				base.transform.position = newPosition;
				EffectManager.instance.MakeTeleportEnd(this.transform.position);
				break;
			}
			yield return null;
		}
		yield break;
	}

	private void ProcessAI()
	{
		switch ( AIState )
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
				// 타겟을 바라본다.
				this.transform.LookAt(PlayerControl.instance.transform);
 
				// 타겟방향 벡터와 속력으로 이동
				Vector3 moveVec = base.transform.position - PlayerControl.instance.transform.position;
				moveVec.y=0;
				// For example, with AttackLength 8, a distance under 4 rushes, 4 up to 8 shoots,
				// and 8 or more walks.
				if (moveVec.magnitude < this.AttackLength / 2f)
				{
					this.AIState = AISEGMENT.MOVE_RUSH;
					this.ProcessAni();
				}
				else if (moveVec.magnitude < this.AttackLength)
				{
					this.AIState = AISEGMENT.LONG_ATTACK;
					this.ProcessAni();
					// The bullet fires only once, on the frame LONG_ATTACK begins, because
					// ProcessAI does nothing during LONG_ATTACK.
					this.makeBullet();
				}
				else
				{
					moveVec = moveVec.normalized;
					Vector3 pos = base.transform.position;
					pos -= moveVec * this.Speed * Time.deltaTime;
					this.Move(pos);
				}
			}
			break;

		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			break;
		case AISEGMENT.MOVE_RUSH:
			{
				Vector3 pos = this.transform.position;
				// The rush keeps the facing from the last LookAt in MOVE_PLAYER and moves at three
				// times Speed without turning.
				pos += this.transform.forward * this.Speed * Time.deltaTime* 3;
				this.Move(pos);
			}
			break;
		case AISEGMENT.SHORT_ATTACK:
			break;
		case AISEGMENT.TELEPORT:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Fires one bullet at full Power along the demon's facing from its position; trace and slow
	/// are not set here.
	/// </summary>
	private void makeBullet()
	{
		GameObject obj = UnityEngine.Object.Instantiate(this.bullet);
		Bullet ins = obj.GetComponent<Bullet>();
		ins.transform.parent = EffectManager.instance.FXEffectRoot.transform;
		ins.direct = base.transform.forward;
		ins.damage = this.Power;
		ins.transform.position = base.transform.position;
		obj.active = true;
	}

	/// <summary>
	/// Picks the next state when the current one ends. random is drawn each call but only
	/// MOVE_PLAYER reads it, and empty cases keep the state.
	/// </summary>
	private void ProcessFinish()
	{
		this.leftTime = 0f;
		int random = UnityEngine.Random.Range(0, 100);
		switch ( AIState )
		{
		case AISEGMENT.APPEAR:
			this.SetOriginal();
			this.AIState = AISEGMENT.IDLE;
			this.collider.enabled = true;
			break;
		case AISEGMENT.STUN:
			break;
		case AISEGMENT.CALL_FRIENDS:
			break;
		case AISEGMENT.DIE:
			this.Die();
			EmptyBox.instance.AddObject(this.gameObject);
			break;
		case AISEGMENT.HIT:
			// HIT ends in TELEPORT with the coroutine started and CastSpell played; when TELEPORT
			// finishes, the demon returns to MOVE_PLAYER.
			this.AIState = AISEGMENT.TELEPORT;
			this.StartCoroutine(this.Teleport());
			this.ProcessAni();
			break;
		case AISEGMENT.IDLE:
			this.AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.KNOCKBACK:
			// Knockback can be fatal, because Knockback itself never checks Hp; death is decided
			// here instead.
			if (Hp > 0f)
			{
				AIState = AISEGMENT.MOVE_PLAYER;
			}
			else
			{
				AIState = AISEGMENT.DIE;
				this.collider.enabled = false;
			}
			break;
		case AISEGMENT.LONG_ATTACK:
			this.AIState = AISEGMENT.IDLE;
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
			{
				// A roll of 0 to 24 returns to IDLE; otherwise the demon keeps chasing.
				if( random < 25 )
				{
					this.AIState = AISEGMENT.IDLE;
				}
				else
				{
					this.AIState = AISEGMENT.MOVE_PLAYER;
				}

				break;
			}
		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			this.AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.MOVE_RUSH:
			this.AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.SHORT_ATTACK:
			this.AIState = AISEGMENT.MOVE_PLAYER;
			// Re-enables the collider that was turned off when the contact attack began.
			this.collider.enabled = true;
			break;
		case AISEGMENT.TELEPORT:
			this.AIState = AISEGMENT.MOVE_PLAYER;
			break;
		default:
			break;
		}
	}

	public void Update()
	{
		base.Update();
		if (!this.CheckFinish())
		{
			this.ProcessAI();
		}
		else
		{
			// ProcessAni follows ProcessFinish so the clip matches the newly chosen state.
			this.ProcessFinish();
			this.ProcessAni();
		}
	}

	private void ProcessAni()
	{
		// Resets leftTime and plays the clip for AIState; every movement state loops Fly.
		this.leftTime = 0f;
		switch (this.AIState)
		{
		case AISEGMENT.APPEAR:
			this.PlayAni("Idle", WrapMode.Loop);
			break;
		case AISEGMENT.STUN:
			this.PlayAni("Idle", WrapMode.Loop);
			break;
		case AISEGMENT.CALL_FRIENDS:
			this.PlayAni("ProjectileAttack", WrapMode.Once);
			break;
		case AISEGMENT.DIE:
			this.PlayAni("Die", WrapMode.Once);
			break;
		case AISEGMENT.HIT:
			this.PlayAni("TakeDamage", WrapMode.Once);
			break;
		case AISEGMENT.IDLE:
			this.PlayAni("Idle", WrapMode.Loop);
			break;
		case AISEGMENT.KNOCKBACK:
			this.PlayAni("TakeDamage", WrapMode.Once);
			break;
		case AISEGMENT.LONG_ATTACK:
			this.PlayAni("ProjectileAttack", WrapMode.Once);
			break;
		case AISEGMENT.MOVE_BACK:
			this.PlayAni("Fly", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_LSIDE:
			this.PlayAni("Fly", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_PLAYER:
			this.PlayAni("Fly", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RSIDE:
			this.PlayAni("Fly", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			this.PlayAni("Fly", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUSH:
			this.PlayAni("Fly", WrapMode.Loop);
			break;
		case AISEGMENT.SHORT_ATTACK:
			this.PlayAni("ProjectileAttack", WrapMode.Once);
			break;
		case AISEGMENT.TELEPORT:
			this.PlayAni("CastSpell", WrapMode.Once);
			break;
		default:
			break;
		}
	}

	public void OnCollisionEnter( Collision collision )
	{
		// 죽거나 생성 직후에만 피해가 없습니다.
		if (this.AIState == AISEGMENT.DIE)
			return;
 
		// 생성 중 또는 생성 직후는 무적입니다.
		if( collision.gameObject.tag.Equals( "Ball" ) )
		{
			// While appearing, ball hits are ignored.
			if (this.AIState == AISEGMENT.APPEAR)
				return;
  
			// Skips re-entering HIT so repeated hits don't restart TakeDamage.
			if (this.AIState != AISEGMENT.HIT)
			{
				this.AIState = AISEGMENT.HIT;
				this.ProcessAni();
			}
 
			this.SetWhite();
			BallControl control = PlayerControl.instance.Weapon;
			if( control != null )
				this.Hit( control, collision.contacts[0].point );

			// processSlow receives the weapon reference whether or not it is null.
			this.processSlow(control);
			return;
		}
 
		if( collision.gameObject.tag.Equals( "Player" ) )
		{
			// 짧은 공격 상태가 아니며, 플레이어와 잠시 부딫친 것으로 인정되어야합니다.
			// 짧은 공격 상태여도 무언가에 부딪히면 상태가 바뀌는 현상이 있으므로 방지
			if( this.AIState != AISEGMENT.SHORT_ATTACK &&
				this.AIState != AISEGMENT.APPEAR &&
				PlayerControl.instance.itemState != Item.TYPE.Unbeatable )
			{
				// The collider stays off until SHORT_ATTACK ends, so one contact damages once.
				this.collider.enabled = false;
				this.AIState = AISEGMENT.SHORT_ATTACK;
				this.ProcessAni();
					
				// Only direct Power damage is applied here; there is no SP damage call.
				PlayerControl.instance.AddDamage( this.Power );
			}
		}
	}

	/// <summary>
	/// Applies the base ball damage at the contact point, then switches to DIE, plays the clip and
	/// disables the collider once Hp is zero or below.
	/// </summary>
	public void Hit( BallControl control, Vector3 position )
	{
		base.Hit(control, position);
		if (this.Hp <= 0f)
		{
			this.AIState = AISEGMENT.DIE;
			this.ProcessAni();
			this.collider.enabled = false;
		}
	}
}
