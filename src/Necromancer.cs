/*
 * A boss enemy that summons help and fires tracing bullets. Start loads its stats, collects its
 * summon templates from privateFriendRoot's children, and starts a one-second loop that spawns
 * them near the player while the boss lives and fewer than 10 enemies exist. The state machine
 * chases the player, sometimes switches to CALL_FRIENDS and fires a volley, and rushes after being
 * hit. Death also calls KillAllEnemy to clear the other enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Necromancer : AIBase
{
	/// <summary>
	/// Parent whose children become the summon templates in privateFriend.
	/// </summary>
	public GameObject privateFriendRoot;

	/// <summary>
	/// Template instantiated for each tracing bullet.
	/// </summary>
	public GameObject TraceBullet;

	/// <summary>
	/// Refilled by GetEnemys and passed to MakeEnemyNearPlayer.
	/// </summary>
	public List<GameObject> privateFriend = new List<GameObject>();

	private IEnumerator Start()
	{
		base.Start();
		yield return null;
		Type = MONSTERTYPE.BOSS_NECROMANCER;
		EnemySeed seed = EnemyMaker.instance.GetMonsterState(Type, Level);
		Hp = seed.Hp_Rate;
		Speed = seed.Speed_Rate;
		OriginalSpeed = Speed;
		Power = seed.Power_Rate;
		Exp = seed.Exp_Rate;
		MaxHp = Hp;
		PlayAni("idle", WrapMode.Loop);
		// The templates must be collected before the summon loop first reads privateFriend.
		GetEnemys();
		StartCoroutine(processCallFriend());
	}

	private IEnumerator makeBullet()
	{
		// Fires four bullets, one a frame after the coroutine starts and the rest about 0.5 s
		// apart. Each bullet uses the boss's facing and position at the moment it spawns.
		for (int i = 0; i < 4; i++)
		{
			yield return null;
			GameObject obj = Object.Instantiate(TraceBullet);
			Bullet ins = obj.GetComponent<Bullet>();
			ins.transform.parent = EffectManager.instance.FXEffectRoot.transform;
			ins.direct = base.transform.forward;
			// Each bullet deals a tenth of Power; for example, Power 40 gives 4 per bullet.
			ins.damage = Power / 10f;
			ins.trace = true;
			ins.slow = true;
			ins.transform.position = base.transform.position;
			obj.active = true;
			yield return new WaitForSeconds(0.5f);
		}
	}

	private IEnumerator processCallFriend()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			// rate is above zero only while Hp is above zero, given a positive MaxHp. The 10-child
			// check counts everything under InsMonsters, summons included.
			float rate = Hp / MaxHp;
			if (rate > 0f && EnemyMaker.instance.InsMonsters.transform.GetChildCount() < 10)
			{
				EnemyMaker.instance.MakeEnemyNearPlayer(privateFriend);
			}
			// The exit check comes after the spawn check, so the loop always ends within a second
			// of death.
			if (Hp <= 0f)
			{
				break;
			}
		}
	}

	private void GetEnemys()
	{
		// privateFriendRoot must be assigned. The list is cleared first, so repeated calls do not
		// duplicate entries.
		int childCount = privateFriendRoot.transform.GetChildCount();
		privateFriend.Clear();
		for (int i = 0; i < childCount; i++)
		{
			privateFriend.Add(privateFriendRoot.transform.GetChild(i).gameObject);
		}
	}

	public override void Hit()
	{
		// Lethal hits switch to DIE, start the die clip and disable the collider.
		base.Hit();
		if (Hp <= 0f)
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			GetComponent<Collider>().enabled = false;
		}
	}

	private IEnumerator Teleport()
	{
		yield return new WaitForSeconds(0.8f);
		while (true)
		{
			float distRange = Mathf.Sqrt(AttackLength);
			float x = Random.Range(-distRange, distRange);
			float z = Random.Range(-distRange, distRange);
			Vector3 moveto = PlayerControl.instance.transform.position;
			moveto.x += x;
			moveto.z += z;
			if (DynamicMapMaker.instance.CheckOnNavMesh(moveto))
			{
				base.transform.position = moveto;
				break;
			}
			yield return null;
		}
	}

	private void ProcessAI()
	{
		// Only MOVE_PLAYER and MOVE_RUSH move the boss; both face and steer toward the player
		// every frame.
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
		{
			base.transform.LookAt(PlayerControl.instance.transform);
			Vector3 moveVec = base.transform.position - PlayerControl.instance.transform.position;
			moveVec.y = 0f;
			moveVec = moveVec.normalized;
			Vector3 pos = base.transform.position;
			pos -= moveVec * Speed * Time.deltaTime;
			Move(pos);
			break;
		}
		case AISEGMENT.MOVE_RSIDE:
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			break;
		case AISEGMENT.MOVE_RUSH:
		{
			base.transform.LookAt(PlayerControl.instance.transform);
			Vector3 moveVec = base.transform.position - PlayerControl.instance.transform.position;
			moveVec.y = 0f;
			moveVec = moveVec.normalized;
			Vector3 pos = base.transform.position;
			// A rush is the same homing step at twice Speed; with Speed 3 and deltaTime 0.02 it
			// covers 0.12 per frame.
			pos -= moveVec * Speed * Time.deltaTime * 2f;
			Move(pos);
			break;
		}
		case AISEGMENT.SHORT_ATTACK:
			break;
		case AISEGMENT.TELEPORT:
			break;
		}
	}

	private void ProcessFinish()
	{
		leftTime = 0f;
		// random ranges from 0 to 99 and is used only when a chase ends.
		int random = Random.Range(0, 100);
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
			AIState = AISEGMENT.IDLE;
			break;
		case AISEGMENT.DIE:
			Die();
			EmptyBox.instance.AddObject(base.gameObject);
			// Besides removing itself, a dead boss clears every remaining enemy.
			EnemyMaker.instance.KillAllEnemy();
			break;
		case AISEGMENT.HIT:
			// A hit leads to a rush, and ball hits during the rush skip the HIT state.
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
			// A 25 in 100 chance to cast, which also launches the four-bullet volley; after the
			// cast it idles, then chases again.
			if (random < 25)
			{
				AIState = AISEGMENT.CALL_FRIENDS;
				StartCoroutine(makeBullet());
				break;
			}
			AIState = AISEGMENT.MOVE_PLAYER;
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
			// Restores the collider disabled by the player contact.
			GetComponent<Collider>().enabled = true;
			break;
		case AISEGMENT.TELEPORT:
			AIState = AISEGMENT.MOVE_PLAYER;
			break;
		}
	}

	public void Update()
	{
		// ProcessAni runs after ProcessFinish so the new state's clip starts at once.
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
		// This also zeroes leftTime, so calls from Hit and OnCollisionEnter reset it too, not only
		// the call after ProcessFinish.
		leftTime = 0f;
		switch (AIState)
		{
		case AISEGMENT.APPEAR:
			PlayAni("idle", WrapMode.Loop);
			break;
		case AISEGMENT.STUN:
			PlayAni("idle", WrapMode.Loop);
			break;
		case AISEGMENT.CALL_FRIENDS:
			PlayAni("cast magic spell 01, curse", WrapMode.Once);
			break;
		case AISEGMENT.DIE:
			PlayAni("die", WrapMode.Once);
			break;
		case AISEGMENT.HIT:
			PlayAni("hit", WrapMode.Once);
			break;
		case AISEGMENT.IDLE:
			PlayAni("idle", WrapMode.Loop);
			break;
		case AISEGMENT.KNOCKBACK:
			PlayAni("takedamage", WrapMode.Once);
			break;
		case AISEGMENT.LONG_ATTACK:
			PlayAni("melee attack with wand", WrapMode.Once);
			break;
		case AISEGMENT.MOVE_BACK:
			PlayAni("walk", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_LSIDE:
			PlayAni("walk", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_PLAYER:
			PlayAni("walk", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RSIDE:
			PlayAni("walk", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUNAWAY:
			PlayAni("run", WrapMode.Loop);
			break;
		case AISEGMENT.MOVE_RUSH:
			PlayAni("run", WrapMode.Loop);
			break;
		case AISEGMENT.SHORT_ATTACK:
			PlayAni("melee attack with wand", WrapMode.Once);
			break;
		case AISEGMENT.TELEPORT:
			PlayAni("cast magic spell 01, curse", WrapMode.Once);
			break;
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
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
			// During a rush, ball hits deal damage and flash without switching to HIT, so the rush
			// continues; no slow is applied on this path.
			if (AIState == AISEGMENT.MOVE_RUSH)
			{
				BallControl control = PlayerControl.instance.Weapon;
				if (control != null)
				{
					Hit(control, collision.contacts[0].point);
				}
				SetWhite();
			}
			else
			{
				// Outside a rush, the first hit enters HIT; later hits keep the clip and still
				// deal damage.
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
			}
		}
		else if (collision.gameObject.tag.Equals("Player") && AIState != AISEGMENT.SHORT_ATTACK && AIState != AISEGMENT.APPEAR && PlayerControl.instance.itemState != Item.TYPE.Unbeatable)
		{
			// One contact per attack: the collider stays off until SHORT_ATTACK finishes.
			GetComponent<Collider>().enabled = false;
			AIState = AISEGMENT.SHORT_ATTACK;
			ProcessAni();
			PlayerControl.instance.AddDamage(Power);
			// The arguments all come from Power and MoveTime. Example: Power 30 and MoveTime 1.5
			// give AddSPDamage(10, 3, 0.5).
			PlayerControl.instance.AddSPDamage(Power / (MoveTime * 2f), MoveTime * 2f, MoveTime / 3f);
		}
	}

	public void Hit(BallControl control, Vector3 position)
	{
		// Weapon hits that drop Hp to zero or below end in DIE; the finished DIE state then also
		// calls KillAllEnemy.
		base.Hit(control, position);
		if (Hp <= 0f)
		{
			AIState = AISEGMENT.DIE;
			ProcessAni();
			GetComponent<Collider>().enabled = false;
		}
	}
}
