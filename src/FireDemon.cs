/*
 * Drives a boss through a state machine over AIState. Each frame, Update runs the base update and
 * then either advances the state when CheckFinish reports the current action done (ProcessFinish,
 * then ProcessAni) or performs the state's movement (ProcessAI). A ball collision deals damage and
 * usually switches to HIT, and touching the player starts a melee attack. Stats come from
 * EnemyMaker.GetMonsterState after a one-frame wait. Once Hp drops below three quarters, a
 * coroutine summons helpers near the player, and on death KillAllEnemy is called on the remaining
 * monsters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireDemon : AIBase
{
	public GameObject privateFriendRoot;
	/// <summary>
	/// Prefabs cloned by processCallFriend, filled from privateFriendRoot's children.
	/// </summary>
	public List<GameObject> privateFriend = new List<GameObject> ();

	IEnumerator Start () 
	{
		base.Start ();
		yield return null;
		Type = MONSTERTYPE.BOSS_DEMON;
		EnemySeed seed = EnemyMaker.instance.GetMonsterState ( Type, Level );
		Hp = seed.Hp_Rate;
		Speed = seed.Speed_Rate;
		OriginalSpeed = Speed;
		Power = seed.Power_Rate;
		Exp = seed.Exp_Rate;
		// MaxHp keeps the starting Hp, which processCallFriend uses as the base of its threshold.
		MaxHp = Hp;
		PlayAni ("Idle", WrapMode.Loop);
		GetEnemys ();
		StartCoroutine ( processCallFriend () );
	}

	IEnumerator processCallFriend()
	{
		while(true)
		{
			yield return new WaitForSeconds( 1.0f );
			// Checked once a second. For example, MaxHp 350 and Hp 250 give 0.71, which is under
			// 0.75, so one helper spawns if fewer than 10 objects sit under InsMonsters; when
			// spawned by MakeBoss, that count includes this boss.
			float rate = Hp / MaxHp;
			if( rate < 0.75f && EnemyMaker.instance.InsMonsters.transform.GetChildCount() < 10 )
			{
				EnemyMaker.instance.MakeEnemyNearPlayer( privateFriend );
			}
			if(Hp <= 0)
			{
				break;
			}
		}
	}

	void GetEnemys( )
	{
		int count = privateFriendRoot.transform.GetChildCount ();
		privateFriend.Clear ();
		for ( int i = 0; i < count; i ++ )
		{
			privateFriend.Add( privateFriendRoot.transform.GetChild(i).gameObject );
		}
	}

	public override void Hit()
	{
		base.Hit ();
		if (Hp <= 0) 
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			// With the collider off, no further ball or player contact is handled while dying.
			collider.enabled = false;
		}
	}

	/// <summary>
	/// Picks a random point in a square of half-width sqrt(AttackLength) around the player,
	/// retrying each frame until it is on the nav mesh, then moves there.
	/// </summary>
	IEnumerator Teleport()
	{
		yield return new WaitForSeconds( 0.8f );
		while(true)
		{
			float length = Mathf.Sqrt(AttackLength);
			float x = Random.Range ( -length, length );
			float z = Random.Range ( -length, length );
			Vector3 position = PlayerControl.instance.transform.position;
			position.x += x;
			position.z += z;
			if(DynamicMapMaker.instance.CheckOnNavMesh( position ))
			{
				transform.position = position;
				break;
			}
			yield return null;
		}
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
			transform.LookAt( PlayerControl.instance.transform );
			// Points from the player to the demon with height removed, so subtracting it steps
			// toward the player at Speed units per second.
			Vector3 direct = transform.position - PlayerControl.instance.transform.position;
			direct.y = 0;
			direct = direct.normalized;
			Vector3 position = transform.position;
			position -= direct * Speed * Time.deltaTime;
			Move( position );
			break;
		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			break;
		case AISEGMENT.MOVE_RUSH:
			transform.LookAt( PlayerControl.instance.transform );
			Vector3 Rush = transform.position - PlayerControl.instance.transform.position;
			Rush.y = 0;
			Rush = Rush.normalized;
			Vector3 RushPosition = transform.position;
			// The rush uses the same direction at twice the speed.
			RushPosition -= Rush * Speed * Time.deltaTime * 2.0f;
			Move( RushPosition );
			break;
		case AISEGMENT.SHORT_ATTACK:
			break;
		case AISEGMENT.TELEPORT:
			break;
		}
	}

	void ProcessFinish ()
	{
		leftTime = 0;
		// seed runs from 0 to 99, and only MOVE_PLAYER reads it.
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
			break;
		case AISEGMENT.DIE:
			Die ();
			EmptyBox.instance.AddObject ( gameObject );
			// Clears the remaining monsters, which lets EnemyMaker's boss-stage loop find
			// InsMonsters empty.
			EnemyMaker.instance.KillAllEnemy ();
			break;
		case AISEGMENT.HIT:
			AIState = AISEGMENT.MOVE_RUSH;
			break;
		case AISEGMENT.IDLE:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.KNOCKBACK:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.LONG_ATTACK:
			AIState = AISEGMENT.IDLE;
			break;
		case AISEGMENT.MOVE_BACK:
			break;
		case AISEGMENT.MOVE_LSIDE:
			break;
		case AISEGMENT.MOVE_PLAYER:
			// 25 of the 100 seed values drop to IDLE; otherwise the chase continues.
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
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.MOVE_RUSH:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		case AISEGMENT.SHORT_ATTACK:
			AIState = AISEGMENT.MOVE_PLAYER;
			// Turns back on the collider that OnCollisionEnter switched off when the attack began.
			collider.enabled = true;
			break;
		case AISEGMENT.TELEPORT:
			AIState = AISEGMENT.MOVE_PLAYER;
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
		leftTime = 0;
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
			PlayAni ("ShockwaveAttack", WrapMode.ClampForever );
			break;
		case AISEGMENT.MOVE_BACK:
			PlayAni ("Walk", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_LSIDE:
			PlayAni ("Walk", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_PLAYER:
			PlayAni ("Walk", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_RSIDE:
			PlayAni ("walk", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			PlayAni ("Run", WrapMode.Loop );
			break;
		case AISEGMENT.MOVE_RUSH:
			PlayAni ("Run", WrapMode.Loop );
			break;
		case AISEGMENT.SHORT_ATTACK:
			// A sign test on a uniform value picks either melee clip with equal odds.
			float random = Random.RandomRange ( -1.0f, 1.0f );
			if ( random < 0 )
			{
				PlayAni ( "MeleeAttack01", WrapMode.ClampForever );
			}
			else
			{
				PlayAni ( "MeleeAttack02", WrapMode.ClampForever );
			}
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
			// While rushing, a hit deals damage and flashes but does not interrupt the rush.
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
			// If already in HIT, the animation is not restarted, but damage still applies.
			if( AIState != AISEGMENT.HIT )
			{
				AIState = AISEGMENT.HIT;
				ProcessAni();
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
				// The collider stays off for the attack so contact is not repeated. For example,
				// MoveTime 0.6 passes Power/1.2, 1.2 and 0.2 to AddSPDamage.
				collider.enabled = false;
				AIState = AISEGMENT.SHORT_ATTACK;
				ProcessAni();
				PlayerControl.instance.AddDamage( Power );
				PlayerControl.instance.AddSPDamage( Power / (MoveTime * 2.0f), MoveTime * 2.0f, MoveTime / 3.0f );
			}
		}
	}

	public void Hit( BallControl control, Vector3 position )
	{
		base.Hit (control, position);
		// Handles death for ball hits the same way as the parameterless Hit.
		if (Hp <= 0) 
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			collider.enabled = false;
		}
	}
}
