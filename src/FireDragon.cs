/*
 * Drives a dragon boss through a state machine over AIState. Each frame, Update runs the base
 * update and then either calls ProcessFinish and ProcessAni when CheckFinish reports the action
 * done, or ProcessAI for movement. The main cycle goes from IDLE to a straight charge in
 * MOVE_RUSH, then to CALL_FRIENDS, whose end fires a volley of tracing bullets before returning to
 * IDLE. A ball hit only deals damage and flashes, while Knockback and player contact lead into
 * KNOCKBACK and SHORT_ATTACK. Stats come from EnemyMaker.GetMonsterState after one frame.
 */
using UnityEngine;
using System.Collections;

public class FireDragon : AIBase
{
	/// <summary>
	/// Prefab cloned once for each bullet in makeBullet.
	/// </summary>
	public GameObject TraceBullet;

	IEnumerator Start ()
	{
		base.Start ();
		yield return null;
		Type = MONSTERTYPE.BOSS_DRAGON;
		EnemySeed seed = EnemyMaker.instance.GetMonsterState ( Type, Level );
		Hp = seed.Hp_Rate;
		Speed = seed.Speed_Rate;
		OriginalSpeed = Speed;
		Power = seed.Power_Rate;
		Exp = seed.Exp_Rate;
		MaxHp = Hp;
		PlayAni ("Idle", WrapMode.Loop);
	}

	public override void Hit()
	{
		base.Hit ();
		if (Hp <= 0) 
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			collider.enabled = false;
		}
	}
	
	public override void Knockback()
	{
		// Applies base Hit damage, then sets KnockBack from BindTime and enters KNOCKBACK;
		// ProcessFinish later chooses between chasing and dying.
		base.Hit ();
		KnockBack = BindTime;
		AIState = AISEGMENT.KNOCKBACK;
		ProcessAni();
	}

	void ProcessAI ()
	{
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
			break;
		case AISEGMENT.LONG_ATTACK:
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
			// Steps toward the player and then turns to face them.
			Vector3 direct = transform.position - PlayerControl.instance.transform.position;
			direct.y = 0;
			direct = direct.normalized;
			Vector3 position = transform.position;
			position -= direct * Speed * Time.deltaTime;
			Move( position );
			transform.LookAt( PlayerControl.instance.transform );
			break;
		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			break;
		case AISEGMENT.MOVE_RUSH:
			Vector3 RushPosition = transform.position;
			// Moves along the facing set by LookAt when the rush began, so the charge runs in a
			// straight line and does not follow the player.
			RushPosition += transform.forward * Speed * Time.deltaTime;
			Move( RushPosition );
			break;
		case AISEGMENT.SHORT_ATTACK:
			break;
		case AISEGMENT.TELEPORT:
			break;
		}
	}

	IEnumerator makeBullet()
	{
		// Fires four bullets 0.5 s apart, each after one extra frame, each aimed along the
		// dragon's facing when spawned and dealing a tenth of Power.
		for ( int i = 0; i < 4; i ++ )
		{
			yield return null;
			GameObject obj = GameObject.Instantiate ( TraceBullet ) as GameObject;
			Bullet ins = obj.GetComponent<Bullet>();
			// Bullets go under the effect root rather than InsMonsters, so they are not counted as
			// monsters.
			ins.transform.parent = EffectManager.instance.FXEffectRoot.transform;
			ins.direct = transform.forward;
			ins.damage = Power / 10.0f;
			ins.trace = true;
			ins.slow = true;
			ins.transform.position = transform.position;
			obj.active = true;
			yield return new WaitForSeconds( 0.5f );
		}
	}

	void ProcessFinish ()
	{
		leftTime = 0;
		int seed = Random.Range (0, 100);
		switch (AIState)
		{
		case AISEGMENT.APPEAR:
			SetOriginal ();
			AIState = AISEGMENT.IDLE;
			collider.enabled = true;
			break;
		case AISEGMENT.STUN:
			break;
		case AISEGMENT.CALL_FRIENDS:
			AIState = AISEGMENT.IDLE;
			// Faces the player before the volley, so the first bullet is aimed at them.
			transform.LookAt( PlayerControl.instance.transform );
			StartCoroutine ( makeBullet () );
			break;
		case AISEGMENT.DIE:
			Die ();
			// Other monsters are left alive here.
			EmptyBox.instance.AddObject ( gameObject );
			break;
		case AISEGMENT.HIT:
			AIState = AISEGMENT.MOVE_RUSH;
			transform.LookAt( PlayerControl.instance.transform );
			break;
		case AISEGMENT.IDLE:
			AIState = AISEGMENT.MOVE_RUSH;
			transform.LookAt( PlayerControl.instance.transform );
			break;
		case AISEGMENT.KNOCKBACK:
			// Knockback damage can bring Hp to 0; death then starts here, and the ProcessAni that
			// Update calls next plays Die.
			if(Hp > 0)
			{
				AIState = AISEGMENT.MOVE_PLAYER;
			}
			else
			{
				AIState = AISEGMENT.DIE;
				collider.enabled = false;
			}
			break;
		case AISEGMENT.LONG_ATTACK:
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
			if( seed < 25 )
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
			// The end of a charge leads into the bullet cast.
			AIState = AISEGMENT.CALL_FRIENDS;
			break;
		case AISEGMENT.SHORT_ATTACK:
			AIState = AISEGMENT.MOVE_RUSH;
			// Turns back on the collider switched off on player contact, and charges again.
			collider.enabled = true;
			break;
		case AISEGMENT.TELEPORT:
			break;
		}
	}

	public void Update()
	{
		base.Update ();
		if(CheckFinish())
		{
			ProcessFinish();
			ProcessAni();
		}
		else
		{
			ProcessAI();
		}
	}

	void ProcessAni()
	{
		switch (AIState)
		{
		case AISEGMENT.APPEAR:
			PlayAni ("Idle", WrapMode.Loop );
			break;
		case AISEGMENT.STUN:
			PlayAni ("Idle", WrapMode.Loop );
			break;
		case AISEGMENT.CALL_FRIENDS:
			PlayAni ("CastSpell", WrapMode.ClampForever );
			break;
		case AISEGMENT.DIE:
			PlayAni ("Die", WrapMode.ClampForever );
			break;
		case AISEGMENT.HIT:
			PlayAni ("TakeDamage", WrapMode.ClampForever );
			break;
		case AISEGMENT.IDLE:
			PlayAni ("Idle", WrapMode.Loop );
			break;
		case AISEGMENT.KNOCKBACK:
			PlayAni ("TakeDamage", WrapMode.ClampForever );
			break;
		case AISEGMENT.LONG_ATTACK:
			PlayAni ("FireBreathAttacke", WrapMode.ClampForever );
			break;
		case AISEGMENT.MOVE_BACK:
			PlayAni ("Run", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_LSIDE:
			PlayAni ("Run", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_PLAYER:
			PlayAni ("Run", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_RSIDE:
			PlayAni ("Run", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			PlayAni ("Run", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_RUSH:
			PlayAni ("Run", WrapMode.Loop );
			break;
		case AISEGMENT.SHORT_ATTACK:
			PlayAni ("BiteAttack", WrapMode.ClampForever );
			break;
		case AISEGMENT.TELEPORT:
			PlayAni ("CastSpell", WrapMode.ClampForever );
			break;
		}
	}

	public void OnCollisionEnter( Collision collision )
	{
		if ( AIState == AISEGMENT.DIE )
		{
			return;
		}
		if (collision.gameObject.tag.Equals ("Ball")) 
		{
			if ( AIState == AISEGMENT.APPEAR )
			{
				return;
			}
			// Whether rushing or not, a ball hit only flashes and deals damage; the state stays
			// the same.
			if ( AIState == AISEGMENT.MOVE_RUSH )
			{
				BallControl control = PlayerControl.instance.Weapon;
				if ( control != null )
				{
					Hit ( control, collision.contacts[0].point );
				}
				SetWhite();
				return;
			}
			SetWhite();
			BallControl ball = PlayerControl.instance.Weapon;
			if ( ball != null )
			{
				Hit ( ball, collision.contacts[0].point );
			}
		}
		else if ( collision.gameObject.tag.Equals("Player") )
		{
			if( AIState != AISEGMENT.SHORT_ATTACK && AIState != AISEGMENT.APPEAR &&
			   PlayerControl.instance.itemState != Item.TYPE.Unbeatable)
			{
				// The collider stays off until SHORT_ATTACK finishes, so contact with the player
				// is not repeated.
				collider.enabled = false;
				AIState = AISEGMENT.SHORT_ATTACK;
				ProcessAni();
				PlayerControl.instance.AddDamage( Power );
				PlayerControl.instance.AddSPDamage( Power / (MoveTime * 2.0f), MoveTime * 2.0f, MoveTime / 3.0f ) ;
			}
		}
	}

	public void Hit( BallControl control, Vector3 position )
	{
		base.Hit (control, position);
		// A ball hit that brings Hp to 0 starts the death state and switches off the collider.
		if (Hp <= 0) 
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			collider.enabled = false;
		}
	}
}
